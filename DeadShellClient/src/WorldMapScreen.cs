/*
 * Init puts the sprite named by its argument on the unit image, which is null if the SpriteHolder
 * has no sprite of that name. It shows the click-to-start hint only in ClickToStart mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DeadShell.Client
{
    public class WorldMapScreen : CommonScreen
    {
        public enum WorkMode
        {
            ClickToStart
        }

        [SerializeField]
        private Image unit;
        [SerializeField]
        private GameObject clickToStartHint;
        [SerializeField]
        private SpriteHolder unitSprites;

        public void Init(WorkMode mode, string unitSpriteName)
        {
            unit.sprite = unitSprites.GetSprite(unitSpriteName);
            clickToStartHint.SetActive(mode == WorkMode.ClickToStart);
        }
    }
}
