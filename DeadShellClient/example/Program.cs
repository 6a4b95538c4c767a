// The game's start: plays the part of the engine's scene and of the host. It builds the canvas
// with its menus, shared objects and blank placeholders for art and sound, then reads input lines.
using System;
using System.Linq;
using System.Reflection;
using DeadShell.BusinessLogic;
using DeadShell.Client;
using UnityEngine;
using UnityEngine.UI;

public static class GameStart
{
    public static void Main()
    {
        MenuManager menuManager = Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(menuManager, line);
        }
    }

    /// <summary>
    /// `open MENU` opens a menu as the game's screens would; every other line goes to the engine.
    /// </summary>
    public static void Run(MenuManager menuManager, string line)
    {
        switch (line.Trim())
        {
            case "open OpenGoldboxMenu":
                menuManager.OpenMenu<OpenGoldboxMenu>();
                break;
            case "open QuestMenu":
                menuManager.OpenMenu<QuestMenu>();
                break;
            // The mercenary lookup succeeds with no stored progress: only the first MercType,
            // Soldier, defaults to unlocked, so First picks it. It throws if none is unlocked.
            case "open RaidMenu":
                // The screen that chooses a mercenary hands the first unlocked one on.
                menuManager.OpenMenu<RaidMenu>().SetMercenarie(Mercenaries.Instance.GetAll().First(m => !Mercenaries.Instance.IsMercenarieLocked(m.Type)));
                break;
            // Only the three open cases reach Engine.Frame below; any other line, including an
            // empty one, goes to Engine.Command and returns at once.
            default:
                Engine.Command(line);
                return;
        }
        Engine.Frame();
    }

    /// <summary>
    /// Builds the scene inactive, fills the serialized fields, then activates it as a loaded scene.
    /// </summary>
    public static MenuManager Build()
    {
        // Both roots start inactive so no component wakes while its serialized fields are still
        // null. Prefabs is never activated, so the menu prefabs under it never run OnEnable.
        // CommonMenu.OnEnable looks for a MenuManager parent, and Prefabs has none; the copies
        // made under the canvas do have one.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var canvas = new GameObject("Canvas");
        canvas.SetActive(false);

        // Card prefab for the gold box pool. Card.Awake reads the Button on the same object, so
        // Button must be added here with Card.
        GameObject card = Node("Card", prefabs, typeof(Card), typeof(Button), typeof(Image));
        Set(card.GetComponent<Card>(), "caption", Text(card, "caption", ""));

        var screenManager = Node("ScreenManager", canvas).AddComponent<ScreenManager>();
        GameObject worldMap = Node("WorldMapScreen", screenManager.gameObject, typeof(WorldMapScreen));
        worldMap.SetActive(false);
        // unitSprites gets one name per mercenary type and level 1 to 10, lower-cased, for example
        // "unit_soldier1" to "unit_medic10": 3 × 10 = 30 sprites.
        Set(worldMap.GetComponent<WorldMapScreen>(), "unit", Node("unit", worldMap, typeof(Image)).GetComponent<Image>(),
            "clickToStartHint", Text(worldMap, "clickToStartHint", "Click to start").gameObject,
            "unitSprites", Sprites(worldMap, "unitSprites", Enum.GetNames(typeof(Mercenarie.MercType)).SelectMany(m => Enumerable.Range(1, 10).Select(l => "unit_" + m.ToLower() + l))));
        // The world map screen is the only screen listed, and it stays inactive until something
        // shows it.
        Set(screenManager, "screens", new System.Collections.Generic.List<CommonScreen> { worldMap.GetComponent<WorldMapScreen>() });

        GameObject sound = Node("SoundManager", canvas, typeof(SoundManager), typeof(AudioSource));
        Set(sound.GetComponent<SoundManager>(), "source", sound.GetComponent<AudioSource>(), "goldboxOpen", new AudioClip("goldbox_open"),
            "slotRotate", new AudioClip("slot_rotate"), "slotSelected", new AudioClip("slot_selected"), "spin", new AudioClip("spin"));
        var ads = Node("AdsManager", canvas).AddComponent<AdsManager>();
        var blackboard = Node("Blackboard", canvas).AddComponent<Blackboard>();
        // Blackboard.GetObject<T> returns the first entry of type T, so each shared type is listed
        // once: the ads manager and the screen manager.
        Set(blackboard, "objects", new System.Collections.Generic.List<MonoBehaviour> { ads, screenManager });

        // MenuManager sits on the canvas itself. OpenMenu parents each copy to this object, so
        // copies are active once the canvas is.
        var menuManager = canvas.AddComponent<MenuManager>();
        // OpenMenu<T> takes the first prefab that is a T, so each menu type appears once in this
        // list.
        Set(menuManager, "blackboard", blackboard, "menuPrefabs", new System.Collections.Generic.List<CommonMenu>
        {
            GoldboxMenu(prefabs, card), QuestMenu(prefabs), RaidMenu(prefabs),
            BackMenu<ShopMenu>(prefabs), BackMenu<NoEnergyMenu>(prefabs), MonsterInfoMenu(prefabs)
        });
        // Activating the canvas wakes the menu manager, screens, sound and blackboard after every
        // field above is set.
        canvas.SetActive(true);
        return menuManager;
    }

    private static CommonMenu GoldboxMenu(GameObject prefabs, GameObject card)
    {
        var menu = Node("OpenGoldboxMenu", prefabs).AddComponent<OpenGoldboxMenu>();
        GameObject root = menu.gameObject;
        Image activeGoldbox = Image(root, "activeGoldbox");
        // The active gold box is placed 40 units below its parent's origin.
        activeGoldbox.transform.localPosition = new Vector3(0, -40);
        Image shine = Image(root, "shine");
        Image whitefade = Image(root, "whitefade");
        Image activeGoldboxFade = Image(activeGoldbox.gameObject, "activeGoldboxFade");
        shine.gameObject.SetActive(false);
        whitefade.gameObject.SetActive(false);
        // The chained assignment gives both fade images fully transparent white (alpha 0).
        whitefade.color = activeGoldboxFade.color = new Color(1, 1, 1, 0);
        Button getGoldboxes = Button(root, "getGoldboxesButton");
        var pool = Node("cardObjectPool", root).AddComponent<ObjectPool>();
        // The pool's prefab is the inactive card from Prefabs.
        Set(pool, "prefab", card);
        Set(menu, "backButton", Button(root, "backButton"), "getGoldboxesButton", getGoldboxes,
            "dragGoldbox", Node("dragGoldbox", root).AddComponent<DragGoldbox>(), "activeGoldbox", activeGoldbox,
            "shine", shine, "whitefade", whitefade, "activeGoldboxFade", activeGoldboxFade,
            "openGoldboxTip", Text(root, "openGoldboxTip", "goldbox.tip"), "getGoldboxCaption", Text(getGoldboxes.gameObject, "getGoldboxCaption", "goldbox.get"),
            "goldboxesCount", Text(root, "goldboxesCount", ""), "cardObjectPool", pool,
            "reversedCards", Enumerable.Range(1, 3).Select(i =>
            {
                GameObject back = Node("reversedCard" + i, root, typeof(ReversedCard), typeof(Button), typeof(Image));
                back.SetActive(false);
                return back.GetComponent<ReversedCard>();
            }).ToList(),
            "arrows", Enumerable.Range(1, 3).Select(i => Image(root, "arrow" + i)).ToList());
        return menu;
    }

    private static CommonMenu QuestMenu(GameObject prefabs)
    {
        var menu = Node("QuestMenu", prefabs).AddComponent<QuestMenu>();
        GameObject root = menu.gameObject;
        GameObject tutorial = Text(root, "tutorialQuest", "Open gold boxes to finish quests, then claim their rewards").gameObject;
        tutorial.SetActive(false);
        // Three quest panels, each with a hidden claim button. Quests.ActualQuests returns at most
        // three quests, one per panel.
        Set(menu, "buttonOk", Button(root, "buttonOk"), "tutorialQuest", tutorial, "questPanels", Enumerable.Range(1, 3).Select(i =>
        {
            var panel = Node("questPanel" + i, root).AddComponent<QuestPanel>();
            Button claim = Button(panel.gameObject, "claimButton");
            claim.gameObject.SetActive(false);
            Set(panel, "description", Text(panel.gameObject, "description", ""), "progress", Text(panel.gameObject, "progress", ""), "claimButton", claim);
            return panel;
        }).ToArray());
        return menu;
    }

    private static CommonMenu RaidMenu(GameObject prefabs)
    {
        var menu = Node("RaidMenu", prefabs).AddComponent<RaidMenu>();
        GameObject root = menu.gameObject;
        GameObject spin = Node("spin", root);
        GameObject start = Node("start", root);
        // Ten level sprites, sector1_mini to sector10_mini, one for each location id from 1 to 10.
        Set(menu, "levelSpriteHolder", Sprites(root, "levelSpriteHolder", Enumerable.Range(1, 10).Select(i => "sector" + i + "_mini")),
            "spin", spin, "spinButton", Button(spin, "spinButton"), "spinCost", Text(spin, "spinCost", ""),
            "start", start, "startRaidButton", Button(start, "startRaidButton"), "backButton", Button(root, "backButton"),
            "windowBackground", Image(root, "windowBackground"), "levelBackground", Image(root, "levelBackground"),
            "levelFade", Image(root, "levelFade"), "levelCaption", Text(root, "levelCaption", ""),
            "repeatSpinCost", new[] { 10, 20, 50 },
            "roomColors", Enumerable.Range(0, 10).Select(i => new Color(0.5f + i * 0.05f, 0.4f, 0.9f - i * 0.05f)).ToArray(),
            "slots", Enumerable.Range(1, 3).Select(i =>
            {
                GameObject slot = Node("slot" + i, root, typeof(RaidContentSlot), typeof(Button));
                GameObject notification = Text(slot, "notification", "New!").gameObject;
                notification.SetActive(false);
                // Each slot gets its own monster sprite holder, and its "New!" notification starts
                // hidden.
                Set(slot.GetComponent<RaidContentSlot>(), "icon", Image(slot, "icon"), "notification", notification, "spriteHolder", MonsterSprites(slot));
                return slot.GetComponent<RaidContentSlot>();
            }).ToList());
        return menu;
    }

    private static CommonMenu MonsterInfoMenu(GameObject prefabs)
    {
        // Built through BackMenu so it gets the backButton that Close listens on, then filled with
        // its own fields.
        MonsterInfoMenu menu = BackMenu<MonsterInfoMenu>(prefabs);
        GameObject root = menu.gameObject;
        Set(menu, "monsterName", Text(root, "monsterName", ""), "monsterImage", Image(root, "monsterImage"), "monsterSprites", MonsterSprites(root));
        return menu;
    }

    private static T BackMenu<T>(GameObject prefabs) where T : CommonMenu
    {
        // The object is named after the menu type, for example "ShopMenu".
        var menu = Node(typeof(T).Name, prefabs).AddComponent<T>();
        return Set(menu, "backButton", Button(menu.gameObject, "backButton"));
    }

    private static SpriteHolder MonsterSprites(GameObject parent)
    {
        // One sprite per MnType name, such as "Walker". MonsterInfoMenu.Init looks sprites up by
        // type.ToString(), so the names match.
        return Sprites(parent, "monsterSprites", Enum.GetNames(typeof(Monster.MnType)));
    }

    /// <summary>
    /// Blank placeholders stand for the art: a sprite has its name only.
    /// </summary>
    private static SpriteHolder Sprites(GameObject parent, string name, System.Collections.Generic.IEnumerable<string> names)
    {
        return Set(Node(name, parent).AddComponent<SpriteHolder>(), "sprites", names.Select(n => new Sprite(n)).ToList());
    }

    private static GameObject Node(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        // Passing false keeps the new node's local transform values instead of keeping its world
        // position under the new parent.
        go.transform.SetParent(parent.transform, false);
        foreach (Type t in components)
        {
            // Each listed component is added through the generic AddComponent, in the order given.
            typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
        }
        return go;
    }

    private static Text Text(GameObject parent, string name, string text)
    {
        var t = Node(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    private static Image Image(GameObject parent, string name)
    {
        return Node(name, parent).AddComponent<Image>();
    }

    private static Button Button(GameObject parent, string name)
    {
        // A button node also gets an Image.
        return Node(name, parent, typeof(Image)).AddComponent<Button>();
    }

    /// <summary>
    /// Fills serialized fields by name, as the engine does when it loads a scene.
    /// </summary>
    private static T Set<T>(T component, params object[] fieldsAndValues)
    {
        // The arguments come in name and value pairs. An odd count makes fieldsAndValues[i + 1]
        // run past the end and throw.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            Type t = component.GetType();
            FieldInfo f = null;
            // The loop climbs base types until a type declares the field, because GetField with
            // these flags does not return private fields of base classes. If no type declares the
            // name, t becomes null past object and the lookup throws.
            for (; f == null; t = t.BaseType)
            {
                f = t.GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // SetValue throws if the value's type does not fit the field.
            f.SetValue(component, fieldsAndValues[i + 1]);
        }
        return component;
    }
}
