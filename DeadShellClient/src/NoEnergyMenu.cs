/*
 * A menu that closes itself through menuManager.CloseMenu when its back button is clicked, or when
 * Escape goes down in a frame in which the menu updates.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DeadShell.Client
{
    public class NoEnergyMenu : CommonMenu
    {
        [SerializeField]
        private Button backButton;

        void Start()
        {
            backButton.onClick.AddListener(() => menuManager.CloseMenu<NoEnergyMenu>());
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                menuManager.CloseMenu<NoEnergyMenu>();
            }
        }
    }
}
