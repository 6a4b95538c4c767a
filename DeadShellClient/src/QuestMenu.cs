/*
 * Shows the current quests in a fixed array of panels, binding quest n to panel n, and claims
 * rewards through each panel's event. After a reward is claimed, the quest list is read again and
 * every panel is re-bound, because claiming can change the list. The tutorial quest object is
 * shown only the first time, tracked by a PlayerPrefs flag.
 */
using DeadShell.BusinessLogic;
using UnityEngine;
using UnityEngine.UI;

namespace DeadShell.Client
{
    public class QuestMenu : CommonMenu
    {
        [SerializeField]
        private Button buttonOk;
        [SerializeField]
        private QuestPanel[] questPanels;
        [SerializeField]
        private GameObject tutorialQuest;
        private const string TUTORIAL_QUEST_PAIR = "TutorialQuest.passed";

        void Start()
        {
            buttonOk.onClick.AddListener(OnButtonOkClicked);
            foreach (QuestPanel panel in questPanels)
            {
                panel.OnRewardGained += OnRewardGained;
            }
            // The flag is written before the tutorial is shown, so it appears only once even if
            // the menu is closed right away.
            bool isShowTutorialQuest = PlayerPrefs.GetInt(TUTORIAL_QUEST_PAIR, 0) == 0;
            if (isShowTutorialQuest)
            {
                PlayerPrefs.SetInt(TUTORIAL_QUEST_PAIR, 1);
                tutorialQuest.SetActive(true);
            }
            int i = 0;
            foreach (Quest q in Quests.Instance.ActualQuests)
            {
                questPanels[i++].Init(q);
            }
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnButtonOkClicked();
            }
        }

        private void OnButtonOkClicked()
        {
            menuManager.CloseMenu<QuestMenu>();
        }

        private void OnRewardGained(Quest quest)
        {
            Quests.Instance.GainRewardForQuest(quest);
            int i = 0;
            foreach (Quest q in Quests.Instance.ActualQuests)
            {
                questPanels[i++].Init(q);
            }
        }
    }
}
