/*
 * The component of a dealt reward card. Each Init overload writes the one caption for one kind of
 * content, such as a mercenary, location, monster, item, weapon or credits. A click only hides the
 * card's object, so it can be shown again later.
 */
using DeadShell.BusinessLogic;
using UnityEngine;
using UnityEngine.UI;

namespace DeadShell.Client
{
    /// <summary>
    /// A dealt reward card with its caption. A click puts it away.
    /// </summary>
    public class Card : MonoBehaviour
    {
        public enum Rarity
        {
            Common,
            Rare
        }

        [SerializeField]
        private Text caption;

        public Rarity CardRarity { get; set; }

        void Awake()
        {
            // Needs a Button on the same object; without one, GetComponent gives null and the call
            // throws.
            GetComponent<Button>().onClick.AddListener(() => gameObject.SetActive(false));
        }

        public void Init(Mercenarie mercenarie, bool isLevelUp)
        {
            // With isLevelUp true, a Sniper at level 2 reads "Sniper level 2"; otherwise it reads
            // "Sniper joins".
            caption.text = mercenarie.Type + (isLevelUp ? " level " + mercenarie.Level : " joins");
        }

        public void Init(Location location)
        {
            // The caption comes from a localization key, for example "mission.3.name" for location
            // 3.
            caption.text = LocalizationManager.Instance.Get("mission." + location.Id + ".name");
        }

        public void Init(Monster monster)
        {
            caption.text = monster.Type.ToString();
        }

        public void Init(IngameItem item)
        {
            caption.text = item.Type.ToString();
        }

        public void Init(Weapon weapon, string weaponCaption)
        {
            // A null weaponCaption falls back to the type name, such as "Shotgun".
            caption.text = weaponCaption ?? weapon.Type.ToString();
        }

        public void Init(int credits)
        {
            // For example, 25 gives "25 credits".
            caption.text = credits + " credits";
        }
    }
}
