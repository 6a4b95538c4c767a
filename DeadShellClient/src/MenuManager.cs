/*
 * Manages menus by type. OpenMenu copies the first prefab of type T under this object and records
 * the copy. CloseMenu removes and destroys the earliest recorded copy of T. IsOpenedMenu checks
 * that record. Opening the same type twice makes two copies, and each CloseMenu removes one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeadShell.Client
{
    /// <summary>
    /// Opens each menu as a fresh copy of its prefab under itself, and destroys it on closing.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        [SerializeField]
        private List<CommonMenu> menuPrefabs;
        [SerializeField]
        private Blackboard blackboard;
        /// <summary>
        /// Tracks only the copies made by OpenMenu, in opening order.
        /// </summary>
        private readonly List<CommonMenu> openedMenus = new List<CommonMenu>();

        public Blackboard Blackboard
        {
            get { return blackboard; }
        }

        public T OpenMenu<T>() where T : CommonMenu
        {
            // First throws if no prefab of type T is listed. OfType also matches subclasses of T.
            T menu = Instantiate(menuPrefabs.OfType<T>().First(), transform);
            openedMenus.Add(menu);
            return menu;
        }

        public void CloseMenu<T>() where T : CommonMenu
        {
            // Closing a type that is not open does nothing.
            T menu = openedMenus.OfType<T>().FirstOrDefault();
            if (menu != null)
            {
                openedMenus.Remove(menu);
                // The copy leaves the list before Destroy, so IsOpenedMenu reports it closed at
                // once, even though the engine finishes destroying the object later.
                Destroy(menu.gameObject);
            }
        }

        public bool IsOpenedMenu<T>() where T : CommonMenu
        {
            return openedMenus.OfType<T>().Any();
        }
    }
}
