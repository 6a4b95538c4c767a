/*
 * Finds the first listed sprite whose name matches exactly, or null when none does.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeadShell.Client
{
    public class SpriteHolder : MonoBehaviour
    {
        [SerializeField]
        private List<Sprite> sprites;

        public Sprite GetSprite(string spriteName)
        {
            return sprites.FirstOrDefault(s => s.name == spriteName);
        }
    }
}
