/*
 * Get takes the most recently returned object off the end of the list and reactivates it, so reuse
 * is last-in first-out. It instantiates the prefab as a child of this object only when the list is
 * empty. ReturnObject deactivates an object and appends it to the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DeadShell.Client
{
    /// <summary>
    /// Reuses the objects returned to it before making new copies of its prefab.
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        [SerializeField]
        private GameObject prefab;
        private readonly List<GameObject> returned = new List<GameObject>();

        public GameObject Get()
        {
            if (returned.Count == 0)
            {
                return Instantiate(prefab, transform);
            }
            GameObject obj = returned[returned.Count - 1];
            returned.RemoveAt(returned.Count - 1);
            obj.SetActive(true);
            return obj;
        }

        public void ReturnObject(GameObject obj)
        {
            obj.SetActive(false);
            returned.Add(obj);
        }
    }
}
