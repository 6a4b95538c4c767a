using UnityEngine;
using UnityEngine.UI;

namespace DeadShell.Client
{
    /// <summary>
    /// The back of a dealt card, in its rarity's colour. A click turns it over.
    /// </summary>
    public class ReversedCard : MonoBehaviour
    {
        public GameObject goToUnscale;
        public Card.Rarity cardRarity;

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
                goToUnscale.transform.localScale = Vector3.one;
            });
        }

        void OnEnable()
        {
            GetComponent<Image>().color = cardRarity == Card.Rarity.Rare ? new Color(1f, 0.8f, 0.2f) : new Color(0.6f, 0.6f, 0.6f);
        }
    }
}
