/*
 * Shows one monster's name and sprite and clears its new flag. Init must run before closing,
 * because it stores the RaidMenu that Close asks to refresh its slot notifications. Either the
 * back button or the Escape key closes the menu through MenuManager, which destroys the copy.
 */
using DeadShell.BusinessLogic;
using UnityEngine;
using UnityEngine.UI;

namespace DeadShell.Client
{
    /// <summary>
    /// Shows one monster and marks it viewed, so its new-monster notification goes.
    /// </summary>
    public class MonsterInfoMenu : CommonMenu
    {
        [SerializeField]
        private Button backButton;
        [SerializeField]
        private Text monsterName;
        [SerializeField]
        private Image monsterImage;
        [SerializeField]
        private SpriteHolder monsterSprites;
        private RaidMenu raidMenu;

        public void Init(Monster.MnType type, RaidMenu raidMenu)
        {
            this.raidMenu = raidMenu;
            monsterName.text = type.ToString();
            monsterImage.sprite = monsterSprites.GetSprite(type.ToString());
            // Clears the stored new flag here, so the refresh in Close sees the monster as viewed.
            Monsters.Instance.SetViewed(type);
        }

        void Start()
        {
            backButton.onClick.AddListener(Close);
        }

        void Update()
        {
            // Checked every frame, so Escape works the same as the back button.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Close();
            }
        }

        private void Close()
        {
            menuManager.CloseMenu<MonsterInfoMenu>();
            // raidMenu is set only in Init.
            raidMenu.UpdateSlotMonsterNotification();
        }
    }
}
