using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeadShell.Client
{
    /// <summary>
    /// Hands the menus the scene's shared objects.
    /// </summary>
    public class Blackboard : MonoBehaviour
    {
        [SerializeField]
        private List<MonoBehaviour> objects;

        public T GetObject<T>() where T : MonoBehaviour
        {
            return objects.OfType<T>().FirstOrDefault();
        }
    }
}
