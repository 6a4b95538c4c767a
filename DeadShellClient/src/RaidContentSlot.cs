/*
 * Shows one monster type as an icon, found by the type's name in the SpriteHolder, and shows a
 * notification while Monsters reports that type as new. Init must run before any click, because it
 * adds the click listener. That listener reads the monster field at click time, so later
 * SetMonster calls change which monster's info opens. The roll coroutine ends in SetMonster, which
 * also refreshes the notification.
 */
using System.Collections;
using DeadShell.BusinessLogic;
using UnityEngine;
using UnityEngine.UI;

namespace DeadShell.Client
{
    /// <summary>
    /// One monster slot of the raid roll. A click opens the monster's info.
    /// </summary>
    public class RaidContentSlot : MonoBehaviour
    {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private GameObject notification;
        [SerializeField]
        private SpriteHolder spriteHolder;
        private Monster.MnType monster;
        private RaidMenu raidMenu;
        private MenuManager menuManager;

        public void Init(RaidMenu raidMenu, MenuManager menuManager)
        {
            this.raidMenu = raidMenu;
            this.menuManager = menuManager;
            GetComponent<Button>().onClick.AddListener(() => menuManager.OpenMenu<MonsterInfoMenu>().Init(monster, raidMenu));
        }

        public void SetMonster(Monster.MnType type)
        {
            monster = type;
            icon.sprite = spriteHolder.GetSprite(type.ToString());
            UpdateMonsterNotification();
        }

        /// <summary>
        /// Changes the icon every 0.1s until the time is up, then shows the rolled monster.
        /// </summary>
        public IEnumerator ProcessRotateIcons(float seconds, Monster.MnType type)
        {
            float startTime = Time.time;
            while (Time.time - startTime < seconds)
            {
                var all = Monsters.Instance.GetAll();
                // Range with int arguments leaves out its upper bound, so the index runs from 0 to
                // Count - 1; the list is fetched again on every pass.
                icon.sprite = spriteHolder.GetSprite(all[Random.Range(0, all.Count)].Type.ToString());
                yield return new WaitForSeconds(0.1f);
            }
            SetMonster(type);
        }

        public void UpdateMonsterNotification()
        {
            notification.SetActive(Monsters.Instance.IsNew(monster));
        }
    }
}
