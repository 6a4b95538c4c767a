using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeadShell.BusinessLogic
{
    /// <summary>
    /// A quest to open Target gold boxes in all, counted from the player's first box.
    /// </summary>
    public class Quest
    {
        /// <summary>
        /// Localization key of the description.
        /// </summary>
        public string Description { get; }
        public int Target { get; }
        public int Reward { get; }

        public int Progress
        {
            get { return Math.Min(StatManager.Instance.TotalCasesOpened, Target); }
        }

        public bool IsFinished
        {
            get { return Progress >= Target; }
        }

        public Quest(string description, int target, int reward)
        {
            Description = description;
            Target = target;
            Reward = reward;
        }
    }

    public class Quests
    {
        public static Quests Instance { get; } = new Quests();

        private readonly List<Quest> all = new List<Quest>
        {
            new Quest("quest.1.description", 1, 10),
            new Quest("quest.2.description", 3, 25),
            new Quest("quest.3.description", 5, 50),
            new Quest("quest.4.description", 10, 100),
            new Quest("quest.5.description", 20, 200),
        };

        /// <summary>
        /// The first three quests not claimed yet, in list order; fewer near the end.
        /// </summary>
        public List<Quest> ActualQuests
        {
            get { return all.Where((q, i) => PlayerPrefs.GetInt("Quests.claimed." + i, 0) == 0).Take(3).ToList(); }
        }

        /// <summary>
        /// An unfinished or already claimed quest gives nothing.
        /// </summary>
        public void GainRewardForQuest(Quest quest)
        {
            if (!ActualQuests.Contains(quest) || !quest.IsFinished)
            {
                return;
            }
            Credits.Instance.Value += quest.Reward;
            PlayerPrefs.SetInt("Quests.claimed." + all.IndexOf(quest), 1);
        }
    }
}
