/*
 * Closes the shop menu through menuManager when the back button is clicked, or when Escape goes
 * down in a frame while the menu's object is active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DeadShell.Client
{
    public class ShopMenu : CommonMenu
    {
        [SerializeField]
        private Button backButton;

        void Start()
        {
            backButton.onClick.AddListener(() => menuManager.CloseMenu<ShopMenu>());
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                menuManager.CloseMenu<ShopMenu>();
            }
        }
    }
}
