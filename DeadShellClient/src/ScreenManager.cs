using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeadShell.Client
{
    public class ScreenManager : MonoBehaviour
    {
        [SerializeField]
        private List<CommonScreen> screens;

        /// <summary>
        /// Shows the screen of type T and hides the others.
        /// </summary>
        public CommonScreen ActivateScreen<T>() where T : CommonScreen
        {
            foreach (CommonScreen screen in screens)
            {
                screen.gameObject.SetActive(screen is T);
            }
            return screens.OfType<T>().First();
        }
    }
}
