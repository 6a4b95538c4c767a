/*
 * Runs the raid setup screen: it rolls a random unlocked location and one random unlocked monster
 * per slot, lets the player pay credits to reroll, and starts the raid. Start loads the last roll
 * from PlayerPrefs and shows it at once if present; otherwise ProcessSlots animates a new roll.
 * Each reroll costs more according to repeatSpinCost, and isSlotsActive blocks spin, back, start
 * and Escape while the slots animate. Starting spends energy, builds a RaidData session from the
 * location, the mercenary set through SetMercenarie and the monsters, switches to the world map,
 * and clears the saved roll.
 */
using DeadShell.BusinessLogic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace DeadShell.Client
{
    public class RaidMenu : CommonMenu
    {
        [SerializeField]
        private SpriteHolder levelSpriteHolder;
        [SerializeField]
        private Button spinButton;
        [SerializeField]
        private Button backButton;
        [SerializeField]
        private Button startRaidButton;
        [SerializeField]
        private List<RaidContentSlot> slots;
        [SerializeField]
        private GameObject spin;
        [SerializeField]
        private GameObject start;
        [SerializeField]
        private Text levelCaption;
        [SerializeField]
        private Text spinCost;
        [SerializeField]
        private Image levelBackground;
        [SerializeField]
        private Image levelFade;
        [SerializeField]
        private Image windowBackground;
        /// <summary>
        /// Cost by spin index; spins beyond the end of the array keep reusing the last entry.
        /// </summary>
        [SerializeField]
        private int[] repeatSpinCost;
        /// <summary>
        /// Indexed by location id minus one, so location 1 uses the first color.
        /// </summary>
        [SerializeField]
        private Color[] roomColors;
        /// <summary>
        /// True from the start of ProcessSlots until the level fade has finished.
        /// </summary>
        private bool isSlotsActive;
        /// <summary>
        /// Rolled location id; 0 means no roll is pending.
        /// </summary>
        private int lastLocation;
        /// <summary>
        /// Number of paid rerolls of the current roll; it sets the next cost and is reset when a
        /// raid starts.
        /// </summary>
        private int currentSpin;
        private Mercenarie currentMerc;
        /// <summary>
        /// Rolled monsters in slot order; empty means no saved roll.
        /// </summary>
        private List<Monster.MnType> lastMonsters = new List<Monster.MnType>();
        private AdsManager adsManager;
        private ScreenManager screenManager;

        private int CurrentSpinCost
        {
            get
            {
                // For example, with costs {10, 20, 40}, spin 0 costs 10, spin 1 costs 20, and spin
                // 5 costs 40.
                return currentSpin >= repeatSpinCost.Length ? repeatSpinCost[repeatSpinCost.Length - 1] : repeatSpinCost[currentSpin];
            }
        }

        /// <summary>
        /// OnStartRaidButtonClicked reads this mercenary's Type and Level, so it has to be set
        /// before the raid is started.
        /// </summary>
        public void SetMercenarie(Mercenarie merc)
        {
            currentMerc = merc;
        }

        public void UpdateSlotMonsterNotification()
        {
            foreach (RaidContentSlot slot in slots)
            {
                slot.UpdateMonsterNotification();
            }
        }

        void Start()
        {
            adsManager = blackboard.GetObject<AdsManager>();
            screenManager = blackboard.GetObject<ScreenManager>();
            spinButton.onClick.AddListener(OnSpinButtonClicked);
            backButton.onClick.AddListener(OnBackButtonClicked);
            startRaidButton.onClick.AddListener(OnStartRaidButtonClicked);
            Load();
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].Init(this, menuManager);
            }
            // A saved roll is shown again without animation or cost, so reopening the menu gives
            // the same roll rather than a new one.
            if (lastMonsters.Count > 0)
            {
                InstSlots();
            }
            else
            {
                StartCoroutine(ProcessSlots());
            }
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && !isSlotsActive && !menuManager.IsOpenedMenu<NoEnergyMenu>() && !menuManager.IsOpenedMenu<MonsterInfoMenu>())
            {
                OnBackButtonClicked();
            }
        }

        private IEnumerator ProcessSlots()
        {
            spin.gameObject.SetActive(false);
            start.gameObject.SetActive(false);
            backButton.gameObject.SetActive(false);

            isSlotsActive = true;
            levelFade.color = Color.white;
            windowBackground.color = Color.white;
            // Slot i stops after (i + 1) * 0.6s: 0.6s, 1.2s and 1.8s for three slots.
            lastMonsters.Clear();
            for (int i = 0; i < slots.Count; i++)
            {
                Monster.MnType monster = Monsters.Instance.GetRandomUnlockedMonster();
                lastMonsters.Add(monster);
                StartCoroutine(slots[i].ProcessRotateIcons((i + 1) * 0.6f, monster));
            }
            lastLocation = Locations.Instance.GetRandomUnlockedLocationId();
            // Saves right after rolling, so the result is kept even if the animation does not
            // finish.
            Save();
            StartCoroutine(ProcessChangeTitle(1.8f));
            SoundManager.Instance.SlotRotate(1.8f);

            // Three ticks of 0.6s each add up to 1.8s, matching the last slot's stop time and the
            // title shuffle. The wait is measured with wall-clock DateTime and checked on each
            // fixed update.
            for (int i = 0; i < 3; i++)
            {
                SoundManager.Instance.SlotSelected();

                float waitTime = 0.6f;
                DateTime startTime = DateTime.Now;
                while ((DateTime.Now - startTime).TotalSeconds <= waitTime)
                {
                    yield return new WaitForFixedUpdate();
                }
            }
            levelCaption.text = LocalizationManager.Instance.Get("mission." + lastLocation + ".name");
            levelBackground.sprite = levelSpriteHolder.GetSprite("sector" + lastLocation +"_mini");

            windowBackground.DOColor(roomColors[lastLocation - 1], 0.25f);
            // Fades the white cover over the level picture to transparent; only when that finishes
            // are the buttons usable again.
            levelFade.DOColor(new Color(levelFade.color.r, levelFade.color.g, levelFade.color.b, 0), 0.25f).OnComplete(() =>
            {
                isSlotsActive = false;
            });
            InitUIElements();
            Save();
            if (adsManager.NeedShowAds())
            {
                adsManager.ShowAds();
            }
        }

        private void InstSlots()
        {
            spin.gameObject.SetActive(false);
            start.gameObject.SetActive(false);
            backButton.gameObject.SetActive(false);

            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].SetMonster(lastMonsters[i]);
            }
            levelCaption.text = LocalizationManager.Instance.Get("mission." + lastLocation + ".name");
            levelBackground.sprite = levelSpriteHolder.GetSprite("sector" + lastLocation + "_mini");
            windowBackground.color = roomColors[lastLocation - 1];
            levelFade.color = new Color(1, 1, 1, 0);
            
            InitUIElements();
        }

        private void InitUIElements()
        {
            spinCost.text = CurrentSpinCost.ToString();
            // The spin button shows only if the credits cover the next cost. The start button then
            // sits at x 27 beside it; otherwise it is centered at 0.
            spin.gameObject.SetActive(Credits.Instance.Value >= CurrentSpinCost);
            start.gameObject.SetActive(true);
            backButton.gameObject.SetActive(true);
            
            start.transform.localPosition = spin.gameObject.activeSelf ? new Vector3(27, -102, 0) : new Vector3(0, -102, 0);
        }

        private IEnumerator ProcessChangeTitle(float duration)
        {
            float startTime = Time.fixedTime;
            while (Time.fixedTime - startTime <= duration)
            {
                // Cycles through random mission names with ids 1 to 10 (the integer Random.Range
                // excludes 11) every 0.1s of wall-clock time until the duration has passed.
                levelCaption.text = LocalizationManager.Instance.Get("mission." + UnityEngine.Random.Range(1, 11) + ".name");
                DateTime stTime = DateTime.Now;
                while ((DateTime.Now - stTime).TotalSeconds <= 0.1f)
                {
                    yield return new WaitForFixedUpdate();
                }
            }
        }

        private void OnSpinButtonClicked()
        {
            if (isSlotsActive)
            {
                return;
            }
            // Charges the current cost, then advances the index so the next reroll costs the next
            // entry.
            Credits.Instance.Value -= CurrentSpinCost;
            currentSpin++;
            SoundManager.Instance.Spin();
            StartCoroutine(ProcessSlots());
        }

        private void OnBackButtonClicked()
        {
            if (isSlotsActive)
            {
                return;
            }
            menuManager.CloseMenu<RaidMenu>();
        }

        private void Save()
        {
            PlayerPrefs.SetInt("RaidMenu.data1", lastLocation);
            // Stores the first three monsters as enum names separated by spaces, or an empty
            // string when there is no roll; Load parses exactly three names back.
            PlayerPrefs.SetString("RaidMenu.data2", lastMonsters.Count > 0 ? (lastMonsters[0] + " " + lastMonsters[1] + " " + lastMonsters[2]) : string.Empty);
            PlayerPrefs.SetInt("RaidMenu.data3", currentSpin);
        }

        private void Load()
        {
            // Defaults of 0 and an empty string mean there is no saved roll, which sends Start
            // into a fresh ProcessSlots.
            lastLocation = PlayerPrefs.GetInt("RaidMenu.data1", 0);
            currentSpin = PlayerPrefs.GetInt("RaidMenu.data3", 0);
            string monstersData = PlayerPrefs.GetString("RaidMenu.data2", string.Empty);
            lastMonsters.Clear();
            if (!string.IsNullOrEmpty(monstersData))
            {
                string[] monstersTypes = monstersData.Split(' ');
                lastMonsters.Add((Monster.MnType)Enum.Parse(typeof(Monster.MnType), monstersTypes[0]));
                lastMonsters.Add((Monster.MnType)Enum.Parse(typeof(Monster.MnType), monstersTypes[1]));
                lastMonsters.Add((Monster.MnType)Enum.Parse(typeof(Monster.MnType), monstersTypes[2]));
            }
        }

        private void OnStartRaidButtonClicked()
        {
            if (isSlotsActive)
            {
                return;
            }
            // With no energy and no endless energy, NoEnergyMenu opens instead; Update ignores
            // Escape while that menu is open.
            if (EnergyManager.Instance.Energy == 0 && !PlayerProfile.EndlessEnergy)
            {
                menuManager.OpenMenu<NoEnergyMenu>();
                return;
            }
            EnergyManager.Instance.DecreaseEnergy();
            Location l = Locations.Instance.GetAll().First((x) => x.Id == lastLocation);

            var monsters = new List<Pair<float, Monster>>();
            for (int i = 0; i < lastMonsters.Count; i++)
            {
                // Each rolled monster is paired with the value 100.
                monsters.Add(new Pair<float, Monster>(100, Monsters.Instance.GetAll().First((x) => x.Type == lastMonsters[i])));
            }
            GameManager.Instance.InitSession(new RaidData(l, currentMerc, monsters));
            WorldMapScreen ws = screenManager.ActivateScreen<WorldMapScreen>() as WorldMapScreen;
            // The key is built from the lowercased type name and the level; for example, a type
            // named Abc at level 2 gives "unit_abc2".
            ws.Init(WorldMapScreen.WorkMode.ClickToStart, "unit_" + currentMerc.Type.ToString().ToLower() + currentMerc.Level);
            // Clears the roll and resets the spin cost, then saves, so the next opening rolls
            // fresh at the first cost.
            lastLocation = 0;
            currentSpin = 0;
            lastMonsters.Clear();
            Save();
            menuManager.CloseMenu<RaidMenu>();
        }
    }
}
