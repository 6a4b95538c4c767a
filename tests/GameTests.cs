/*
 * Drives the built scene through text commands passed to GameStart.Run (open a menu, drag and
 * drop, click, press a key, wait seconds) and checks the results three ways: through named objects
 * found in the canvas tree, through the game's singletons, and through PlayerPrefs keys. The
 * MenuManager and its scene sit in one static field shared by every test, so the constructor
 * restores a new player's state before each test. The helpers find objects by name, and where
 * names repeat, the last one in tree order is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeadShell.BusinessLogic;
using DeadShell.Client;
using UnityEngine;
using UnityEngine.UI;

// The game's three jobs through its start, driven by a player's input lines, then the rules they rest on.
// Real time: cards show 0.55 s after the drop, the box returns 0.25 s after the last card; a raid roll takes 1.8 + 0.25 s.
public class GameTests
{
	// The engine's scene is static: built once, as the start builds it.
	static readonly MenuManager mm = GameStart.Build();

	// Each test: a new player, no menu open, the world map hidden and blank, no raid session.
	public GameTests()
	{
		// The shared scene outlives each test, so every menu these tests open is closed here;
		// otherwise a menu left open by one test would change what IsOpenedMenu reports in the
		// next.
		mm.CloseMenu<OpenGoldboxMenu>(); mm.CloseMenu<QuestMenu>(); mm.CloseMenu<RaidMenu>();
		mm.CloseMenu<ShopMenu>(); mm.CloseMenu<NoEnergyMenu>(); mm.CloseMenu<MonsterInfoMenu>();
		// With prefs empty, the game reads a new player: the tests below expect 3 gold boxes and
		// start the expected credits at 100.
		PlayerPrefs.DeleteAll();
		// RaidMenuUnderNoEnergyAndMonsterInfoMenus sets this flag to true, so it is put back here.
		PlayerProfile.EndlessEnergy = false;
		// Hiding the map and hint and clearing the unit sprite means RaidJob's checks that
		// starting a raid shows them and sets "unit_soldier1" cannot pass on an earlier test's
		// leftovers.
		Obj("WorldMapScreen").SetActive(false);
		Obj("clickToStartHint").SetActive(false);
		Obj("unit").GetComponent<Image>().sprite = null;
		// A null session is what RaidMenuUnderNoEnergyAndMonsterInfoMenus expects after a start
		// that fails for lack of energy.
		GameManager.Instance.InitSession(null);
	}

	static void Run(params string[] lines) { foreach (string l in lines) GameStart.Run(mm, l); }

	/// <summary>
	/// Lists every descendant of g, excluding g, in pre-order, so each child comes before its own
	/// subtree; a root with children A (holding A1) and B gives A, A1, B.
	/// </summary>
	static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.SelectMany(c => Tree(c.gameObject).Prepend(c.gameObject));

	// The last object of that name under root (the canvas by default), active or not: the topmost one.
	static GameObject Obj(string name, GameObject root = null) => Tree(root ?? mm.gameObject).Last(g => g.name == name);
	/// <summary>
	/// Uses activeInHierarchy, so a hidden ancestor makes this false even when the object itself is
	/// active.
	/// </summary>
	static bool On(string name, GameObject root = null) => Obj(name, root).activeInHierarchy;
	static string Txt(string name, GameObject root = null) => Obj(name, root).GetComponent<Text>().text;
	/// <summary>
	/// Gives null when the Image has no sprite, but throws when the object has no Image at all,
	/// since GetComponent then returns null.
	/// </summary>
	static string Art(string name, GameObject root = null) => Obj(name, root).GetComponent<Image>().sprite?.name;
	static string Loc(string key) => LocalizationManager.Instance.Get(key);
	static string[] Slots() => Enumerable.Range(1, 3).Select(i => Art("icon", Obj("slot" + i))).ToArray();
	/// <summary>
	/// Renders each of the three quest panels as "description progress" plus " claim" when its
	/// claim button shows, with the panels joined by " | ", which is the form the quest tests
	/// compare against.
	/// </summary>
	static string Panels() => string.Join(" | ", Enumerable.Range(1, 3).Select(i => Obj("questPanel" + i))
		.Select(p => Txt("description", p) + " " + Txt("progress", p) + (On("claimButton", p) ? " claim" : "")));
	/// <summary>
	/// Box holds the box and its arrows; Lobby adds the tip and the back and get-more buttons,
	/// which are the objects hidden while cards are dealt and shown again once the box returns.
	/// </summary>
	static readonly string[] Box = { "activeGoldbox", "arrow1", "arrow2", "arrow3" }, Lobby = Box.Concat(new[] { "openGoldboxTip", "backButton", "getGoldboxesButton" }).ToArray();
	/// <summary>
	/// Each caption is read under the back's goToUnscale object, which is the face card that
	/// clicking the back reveals.
	/// </summary>
	static List<string> Captions() => Enumerable.Range(1, 3).Select(i => Txt("caption", Obj("reversedCard" + i).GetComponent<ReversedCard>().goToUnscale)).ToList();

	[Fact]
	public void GoldboxJob()
	{
		Run("open OpenGoldboxMenu");
		Assert.Equal("3", Txt("goldboxesCount"));
		Assert.Equal("Drag the box up" + Environment.NewLine + "to open it", Txt("openGoldboxTip"));
		Assert.Equal("Get more" + Environment.NewLine + "gold boxes", Txt("getGoldboxCaption"));
		// A drag of 20 up passes the opening line; the wait of 0.8 s is longer than the 0.55 s
		// before the cards show.
		Run("drag dragGoldbox 0 20", "drop dragGoldbox", "wait 0.8");
		Assert.Equal(2, GlobalInventory.Instance.GoldBoxes);
		Assert.Equal(1, StatManager.Instance.TotalCasesOpened);
		Assert.All(Lobby, n => Assert.False(On(n)));
		List<ReversedCard> backs = Enumerable.Range(1, 3).Select(i => Obj("reversedCard" + i).GetComponent<ReversedCard>()).ToList();
		List<Card> cards = backs.Select(b => b.goToUnscale.GetComponent<Card>()).ToList();
		// The rarities are fixed in order, with one rare card first, and the card backs show it:
		// the first back's colour differs from the two matching common ones.
		Assert.Equal(new[] { Card.Rarity.Rare, Card.Rarity.Common, Card.Rarity.Common }, cards.Select(c => c.CardRarity));
		Color[] colours = backs.Select(b => b.GetComponent<Image>().color).ToArray();
		Assert.NotEqual(colours[0], colours[1]);
		Assert.Equal(colours[1], colours[2]);
		AssertRewards(Captions());
		foreach (ReversedCard b in backs)
		{
			// A face card stays at scale 0 until its back is clicked, which hides the back and
			// scales the face to 1.
			Assert.Equal(0, b.goToUnscale.transform.localScale.x);
			Run("click " + b.name);
			Assert.False(b.gameObject.activeSelf);
			Assert.Equal(1, b.goToUnscale.transform.localScale.x);
		}
		// Each click on "Card" removes one face card, so two clicks leave one; the last click plus
		// 0.4 s, more than the 0.25 s return delay, brings the lobby back.
		Run("click Card", "click Card", "wait 0.4");
		Assert.Single(cards, c => c.gameObject.activeSelf);
		Assert.False(On("activeGoldbox"));
		Run("click Card", "wait 0.4");
		Assert.All(Lobby, n => Assert.True(On(n)));
		Assert.Equal("2", Txt("goldboxesCount"));
	}

	// Each dealt card's reward, read from its caption, is in a new player's state, and nothing more.
	// Cards are random: each opening checks the kinds it dealt.
	static void AssertRewards(List<string> captions)
	{
		// Starts from the new player's 100 credits; each credits caption adds its first word, so
		// "25 credits" makes 125.
		int credits = 100;
		var ammo = new Dictionary<Weapon.AmType, int>();
		// Cases are tried in order; a caption that matches none must be the name of exactly one
		// mission from 2 to 10, whose unlocked pref must be 1, and Single throws if no mission
		// name matches.
		foreach (string c in captions)
		{
			string[] w = c.Split(' ');
			if (w[^1] == "credits") credits += int.Parse(w[0]);
			else if (Enum.TryParse(w[0], out Mercenarie.MercType m))
			{
				Assert.False(Mercenaries.Instance.IsMercenarieLocked(m));
				Assert.Equal(m == Mercenarie.MercType.Soldier ? "Soldier level 2" : m + " joins", c);
			}
			else if (Enum.TryParse(c, out Monster.MnType mn)) Assert.True(Monsters.Instance.IsNew(mn));
			else if (Enum.TryParse(c, out IngameItem.ItType it))
			{
				// Only ammo items are counted, each adding its ammo value to its ammo type; other
				// item kinds pass unchecked.
				if (IngameItem.GetItemKind(it) == IngameItem.ItKind.Ammo) Add(ammo, new IngameItem(it).GetAmmoType(), Items.Instance.GetAmmoValue(it));
			}
			else if (Enum.TryParse(c, out Weapon.WpType wp))
			{
				Weapon weapon = Weapons.Instance.GetAll().Single(x => x.Type == wp);
				Assert.Equal(1, PlayerPrefs.GetInt("GlobalInventory.weapon." + wp));
				// A weapon without endless ammo also grants one full load of its ammo type.
				if (!weapon.EndlessAmmo) Add(ammo, weapon.AmmoType, weapon.AmmoCapacity);
			}
			else Assert.Equal(1, PlayerPrefs.GetInt("Locations.unlocked." + Enumerable.Range(2, 9).Single(i => Loc("mission." + i + ".name") == c)));
		}
		Assert.Equal(credits, Credits.Instance.Value);
		// Every ammo type is compared, so a type the cards did not give must still read 0, which
		// GetValueOrDefault supplies for the expected side.
		foreach (Weapon.AmType t in Enum.GetValues(typeof(Weapon.AmType)))
			Assert.Equal(ammo.GetValueOrDefault(t), PlayerPrefs.GetInt("GlobalInventory.ammo." + t));
	}

	static void Add(Dictionary<Weapon.AmType, int> d, Weapon.AmType t, int n) => d[t] = d.GetValueOrDefault(t) + n;

	[Fact]
	public void GoldboxDragBelowTheLineSpringsBackAndTheLastBoxLocksTheBox()
	{
		PlayerPrefs.SetInt("GlobalInventory.goldBoxes", 1);
		// A drag of -11 is below the -10 line, so nothing opens and the box springs back to y -40,
		// checked here to one decimal place.
		Run("open OpenGoldboxMenu", "drag dragGoldbox 0 -11", "drop dragGoldbox", "wait 0.3");
		Assert.Equal(1, GlobalInventory.Instance.GoldBoxes);
		Assert.Equal(-40, Obj("activeGoldbox").transform.localPosition.y, 1);
		Assert.False(On("reversedCard1"));
		// Exactly at -10 opens; Escape is ignored while the box opens.
		Run("drag dragGoldbox 0 -10", "drop dragGoldbox", "key Escape");
		Assert.True(mm.IsOpenedMenu<OpenGoldboxMenu>());
		Assert.Equal(0, GlobalInventory.Instance.GoldBoxes);
		Run("wait 0.8");
		AssertRewards(Captions());
		// Opening the last box leaves the box and arrows hidden after the cards, and a further
		// drag opens nothing: the count and the cases opened both stay as they were.
		Run("click Card", "click Card", "click Card", "wait 0.4");
		Assert.Equal("0", Txt("goldboxesCount"));
		Assert.All(Box, n => Assert.False(On(n)));
		Assert.True(On("backButton") && On("openGoldboxTip"));
		Run("drag dragGoldbox 0 20", "drop dragGoldbox");
		Assert.Equal(0, GlobalInventory.Instance.GoldBoxes);
		Assert.Equal(1, StatManager.Instance.TotalCasesOpened);
		Run("key Escape");
		Assert.False(mm.IsOpenedMenu<OpenGoldboxMenu>());
	}

	[Fact]
	public void GoldboxMenuClosesByBackEscapeAndGetGoldboxes()
	{
		Run("open OpenGoldboxMenu", "click backButton");
		Assert.False(mm.IsOpenedMenu<OpenGoldboxMenu>());
		Run("open OpenGoldboxMenu", "key Escape");
		Assert.False(mm.IsOpenedMenu<OpenGoldboxMenu>());
		// Get more gold boxes swaps this menu for the shop rather than stacking on it.
		Run("open OpenGoldboxMenu", "click getGoldboxesButton");
		Assert.False(mm.IsOpenedMenu<OpenGoldboxMenu>());
		Assert.True(mm.IsOpenedMenu<ShopMenu>());
		Run("key Escape");
		Assert.False(mm.IsOpenedMenu<ShopMenu>());
	}

	[Fact]
	public void QuestJob()
	{
		Run("open QuestMenu");
		Assert.True(On("tutorialQuest"));
		// A new player sees quests for 1, 3 and 5 boxes, all at zero progress.
		Assert.Equal("Open 1 gold box 0/1 | Open 3 gold boxes 0/3 | Open 5 gold boxes 0/5", Panels());
		Run("click buttonOk");
		Assert.False(mm.IsOpenedMenu<QuestMenu>());
		Run("open OpenGoldboxMenu", "drag dragGoldbox 0 20", "drop dragGoldbox", "wait 0.8", "click Card", "click Card", "click Card", "wait 0.4", "key Escape");
		int credits = Credits.Instance.Value;
		Run("open QuestMenu");
		Assert.False(On("tutorialQuest"));
		// One opening counts toward every quest, but only the finished one offers a claim.
		Assert.Equal("Open 1 gold box 1/1 claim | Open 3 gold boxes 1/3 | Open 5 gold boxes 1/5", Panels());
		// Claiming pays 10, drops that quest, and appends the next target, 10.
		Run("click claimButton");
		Assert.Equal(credits + 10, Credits.Instance.Value);
		Assert.Equal("Open 3 gold boxes 1/3 | Open 5 gold boxes 1/5 | Open 10 gold boxes 1/10", Panels());
		Run("key Escape");
		Assert.False(mm.IsOpenedMenu<QuestMenu>());
	}

	[Fact]
	public void QuestProgressStopsAtTheTargetAndOnlyAFinishedUnclaimedQuestPays()
	{
		// Setting the statistic directly finishes the 1- and 3-box quests without opening any box.
		StatManager.Instance.TotalCasesOpened = 3;
		Run("open QuestMenu");
		Assert.Equal("Open 1 gold box 1/1 claim | Open 3 gold boxes 3/3 claim | Open 5 gold boxes 3/5", Panels());
		// Index 1 is the 3-box quest; claiming it takes the credits from 100 to 125.
		Quest claimed = Quests.Instance.ActualQuests[1];
		Run("click claimButton");
		Assert.Equal(125, Credits.Instance.Value);
		Assert.Equal("Open 1 gold box 1/1 claim | Open 5 gold boxes 3/5 | Open 10 gold boxes 3/10", Panels());
		// Paying the unfinished 5-box quest, now at index 1, or the already claimed one again adds
		// nothing, so credits stay at 125 and the unclaimed 1-box quest is kept.
		Quests.Instance.GainRewardForQuest(Quests.Instance.ActualQuests[1]);
		Quests.Instance.GainRewardForQuest(claimed);
		Assert.Equal(125, Credits.Instance.Value);
		Assert.Equal(new[] { 1, 5, 10 }, Quests.Instance.ActualQuests.Select(q => q.Target));
	}

	[Fact]
	public void RaidJob()
	{
		// With location 3 unlocked, the roll must land on 1 or 3.
		Locations.Instance.Unlock(3);
		Run("open RaidMenu");
		Assert.False(On("backButton") || On("start") || On("spin"));
		// 2.2 s covers the 1.8 + 0.25 s roll, after which back, start and spin show.
		Run("wait 2.2");
		string caption = Txt("levelCaption");
		int id = Enumerable.Range(1, 10).Single(i => Loc("mission." + i + ".name") == caption);
		Assert.Contains(id, new[] { 1, 3 });
		Assert.Equal("sector" + id + "_mini", Art("levelBackground"));
		string[] monsters = Slots();
		Assert.All(monsters, m => Assert.Contains(m, new[] { "Walker", "Runner", "Crawler" }));
		Assert.True(On("backButton") && On("start") && On("spin"));
		Assert.Equal("10", Txt("spinCost"));
		Run("click backButton");
		Assert.False(mm.IsOpenedMenu<RaidMenu>());
		// Reopening shows the same roll at once, with the same location, art and monsters, instead
		// of rolling again.
		Run("open RaidMenu");
		Assert.True(On("backButton"));
		Assert.Equal(caption, Txt("levelCaption"));
		Assert.Equal("sector" + id + "_mini", Art("levelBackground"));
		Assert.Equal(monsters, Slots());
		Run("click startRaidButton");
		Assert.False(mm.IsOpenedMenu<RaidMenu>());
		// One start leaves 4 energy, and the session takes the rolled location, monsters and the
		// Soldier.
		Assert.Equal(4, EnergyManager.Instance.Energy);
		RaidData session = GameManager.Instance.CurrentSession;
		Assert.Equal(id, session.Location.Id);
		Assert.Equal(Mercenarie.MercType.Soldier, session.Mercenarie.Type);
		Assert.Equal(monsters, session.Monsters.Select(p => p.Second.Type.ToString()));
		Assert.True(On("WorldMapScreen") && On("clickToStartHint"));
		Assert.Equal("unit_soldier1", Art("unit"));
		// After a raid has started, reopening the menu begins a new roll, so back is hidden again.
		Run("open RaidMenu");
		Assert.False(On("backButton"));
	}

	[Fact]
	public void RaidRerollCostsTenTwentyThenFiftyAndHidesWhenUnaffordable()
	{
		// Escape during a reroll is ignored; the first reroll costs 10, taking 100 to 90.
		Run("open RaidMenu", "wait 2.2", "click spinButton", "key Escape");
		Assert.Equal(90, Credits.Instance.Value);
		Assert.True(mm.IsOpenedMenu<RaidMenu>());
		Assert.False(On("backButton") || On("spin"));
		Run("wait 2.2");
		Assert.Equal("20", Txt("spinCost"));
		// The costs go 10, 20, 50: 90 − 20 = 70, then 70 − 50 = 20, which is less than 50, so spin
		// hides and start moves to x 0.
		Run("click spinButton", "wait 2.2");
		Assert.Equal(70, Credits.Instance.Value);
		Assert.Equal("50", Txt("spinCost"));
		Run("click spinButton", "wait 2.2");
		Assert.Equal(20, Credits.Instance.Value);
		Assert.False(On("spin"));
		Assert.True(On("start"));
		Assert.Equal(0, Obj("start").transform.localPosition.x);
		// The reroll count is saved with the roll; past the list every reroll costs its last entry.
		Credits.Instance.Value = 100;
		Run("click backButton", "open RaidMenu");
		Assert.True(On("spin"));
		Assert.Equal("50", Txt("spinCost"));
		Run("click spinButton");
		// The saved count means the next reroll costs 50 again: 100 − 50 = 50.
		Assert.Equal(50, Credits.Instance.Value);
	}

	[Fact]
	public void RaidMenuUnderNoEnergyAndMonsterInfoMenus()
	{
		// With no energy and only Walker unlocked, all three slots roll Walker, each flagged as
		// new.
		PlayerPrefs.SetInt("EnergyManager.energy", 0);
		PlayerPrefs.SetInt("Monsters.unlocked.Runner", 0);
		PlayerPrefs.SetInt("Monsters.unlocked.Crawler", 0);
		Monsters.Instance.Unlock(Monster.MnType.Walker);
		Run("open RaidMenu", "wait 2.2");
		Assert.Equal(new[] { "Walker", "Walker", "Walker" }, Slots());
		Assert.All(Enumerable.Range(1, 3), i => Assert.True(On("notification", Obj("slot" + i))));
		// Without energy, start opens NoEnergyMenu over the raid menu, spends nothing and makes no
		// session.
		Run("click startRaidButton");
		Assert.True(mm.IsOpenedMenu<NoEnergyMenu>());
		Assert.Equal(0, EnergyManager.Instance.Energy);
		Assert.Null(GameManager.Instance.CurrentSession);
		Assert.False(On("WorldMapScreen"));
		Run("key Escape");
		Assert.False(mm.IsOpenedMenu<NoEnergyMenu>());
		Assert.True(mm.IsOpenedMenu<RaidMenu>());
		Run("click startRaidButton", "click backButton");
		Assert.False(mm.IsOpenedMenu<NoEnergyMenu>());
		Assert.True(mm.IsOpenedMenu<RaidMenu>());

		// Viewing Walker clears its new flag, which turns off the notification on all three slots.
		Run("click slot2");
		Assert.True(mm.IsOpenedMenu<MonsterInfoMenu>());
		Assert.Equal("Walker", Txt("monsterName"));
		Assert.Equal("Walker", Art("monsterImage"));
		Assert.False(Monsters.Instance.IsNew(Monster.MnType.Walker));
		Run("key Escape");
		Assert.False(mm.IsOpenedMenu<MonsterInfoMenu>());
		Assert.True(mm.IsOpenedMenu<RaidMenu>());
		Assert.All(Enumerable.Range(1, 3), i => Assert.False(On("notification", Obj("slot" + i))));
		Run("click slot1", "click backButton");
		Assert.False(mm.IsOpenedMenu<MonsterInfoMenu>());
		Assert.True(mm.IsOpenedMenu<RaidMenu>());

		// Endless energy skips the energy check.
		PlayerProfile.EndlessEnergy = true;
		Run("click startRaidButton");
		Assert.False(mm.IsOpenedMenu<RaidMenu>());
		Assert.Equal(Mercenarie.MercType.Soldier, GameManager.Instance.CurrentSession.Mercenarie.Type);
	}
}
