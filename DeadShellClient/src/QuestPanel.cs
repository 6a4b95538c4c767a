/*
 * Init fills the panel from a quest: the localized description, progress as Progress/Target (3 and
 * 5 show as 3/5), and a claim button that is visible only when the quest is finished. The button's
 * listener, added once in Awake, raises OnRewardGained with whichever quest Init stored last. It
 * does nothing when there is no subscriber.
 */
using System;
using DeadShell.BusinessLogic;
using UnityEngine;
using UnityEngine.UI;

namespace DeadShell.Client
{
    /// <summary>
    /// One quest with its progress; a finished one can be claimed.
    /// </summary>
    public class QuestPanel : MonoBehaviour
    {
        [SerializeField]
        private Text description;
        [SerializeField]
        private Text progress;
        [SerializeField]
        private Button claimButton;
        private Quest quest;

        public event Action<Quest> OnRewardGained;

        void Awake()
        {
            claimButton.onClick.AddListener(() =>
            {
                if (OnRewardGained != null)
                {
                    OnRewardGained(quest);
                }
            });
        }

        public void Init(Quest quest)
        {
            this.quest = quest;
            description.text = LocalizationManager.Instance.Get(quest.Description);
            progress.text = quest.Progress + "/" + quest.Target;
            claimButton.gameObject.SetActive(quest.IsFinished);
        }
    }
}
