using UnityEngine;

namespace DeadShell.Client
{
    /// <summary>
    /// Base of the menus that MenuManager opens under itself.
    /// </summary>
    public class CommonMenu : MonoBehaviour
    {
        protected MenuManager menuManager;
        protected Blackboard blackboard;

        protected virtual void OnEnable()
        {
            menuManager = GetComponentInParent<MenuManager>();
            blackboard = menuManager.Blackboard;
        }
    }
}
