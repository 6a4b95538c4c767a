/*
 * Runs the goldbox opening screen: the player drags a goldbox and releases it to spend one box and
 * reveal a row of reward cards. Start records where the box rests, localizes the captions and
 * subscribes to the drag component and to the inventory's goldbox count, whose handler hides or
 * shows the box and arrows. A release at local y of -10 or higher starts ProcessOpenGoldbox, which
 * plays the opening effects and draws one card per reversed-card slot through GetRandomCard, which
 * also grants each reward. It then waits until every card object is hidden, restores the screen
 * and returns the cards to the pool. The canMoveGoldbox flag holds dragging and Escape back while
 * a snap-back tween or an opening runs.
 */
using DeadShell.BusinessLogic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeadShell.Client
{
    public class OpenGoldboxMenu : CommonMenu
    {
        [SerializeField]
        private Button backButton;
        [SerializeField]
        private Button getGoldboxesButton;
        [SerializeField]
        private DragGoldbox dragGoldbox;
        [SerializeField]
        private Image activeGoldbox;
        [SerializeField]
        private Image shine;
        [SerializeField]
        private Image whitefade;
        [SerializeField]
        private Image activeGoldboxFade;
        [SerializeField]
        private Text openGoldboxTip;
        [SerializeField]
        private Text getGoldboxCaption;
        [SerializeField]
        private Text goldboxesCount;
        [SerializeField]
        private List<ReversedCard> reversedCards;
        [SerializeField]
        private List<Image> arrows;
        [SerializeField]
        private ObjectPool cardObjectPool;

        /// <summary>
        /// World position of the goldbox, captured in Start; the box tweens back here after a short
        /// release and is placed here again after an opening.
        /// </summary>
        private Vector3 defaultGoldboxPosition;
        /// <summary>
        /// Cleared when a drag ends with boxes in stock, and set again only when the snap-back
        /// tween completes or the opening sequence finishes; while false, drag moves and Escape are
        /// ignored.
        /// </summary>
        private bool canMoveGoldbox = true;

        void Start()
        {
            defaultGoldboxPosition = activeGoldbox.transform.position;
            // The text set on the component serves as the localization key, and the localized
            // string is used as a format pattern whose {0} becomes a line break.
            openGoldboxTip.text = string.Format(LocalizationManager.Instance.Get(openGoldboxTip.text), Environment.NewLine);
            getGoldboxCaption.text = string.Format(LocalizationManager.Instance.Get(getGoldboxCaption.text), Environment.NewLine);
            dragGoldbox.OnDrag += OnDragGoldbox;
            dragGoldbox.OnDragEnded += OnDragGoldboxEnded;
            getGoldboxesButton.onClick.AddListener(OnGetGoldboxesButtonClicked);
            backButton.onClick.AddListener(OnBackButtonClicked);
            // Applies the current count before subscribing, so the counter and lock state are
            // right even if no change event ever fires.
            OnGoldBoxesChanged(GlobalInventory.Instance.GoldBoxes);
            GlobalInventory.Instance.OnGoldBoxesChanged += OnGoldBoxesChanged;
            // Premium builds hide the button that leads to the shop; ProcessOpenGoldbox also
            // leaves it hidden for them.
            if (BuildConfiguration.Premium)
            {
                getGoldboxesButton.gameObject.SetActive(false);
            }
        }

        void OnDestroy()
        {
            // Unsubscribes from the long-lived inventory so it stops calling into this destroyed
            // menu.
            GlobalInventory.Instance.OnGoldBoxesChanged -= OnGoldBoxesChanged;
        }

        private void OnGoldBoxesChanged(int actualCount)
        {
            // Zero or a negative count both show "0" and lock the box.
            if (actualCount <= 0)
            {
                goldboxesCount.text = "0";
                LockOpenGoldBox();
            }
            else
            {
                goldboxesCount.text = actualCount.ToString();
                UnlockOpenGoldBox();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Dragging is enabled whenever the menu is shown; OnDragGoldboxEnded still returns
            // early when no goldboxes remain.
            dragGoldbox.IsEnabled = true;
            StartCoroutine(ProcessShowArrows());
        }

        void OnDisable()
        {
            dragGoldbox.IsEnabled = false;
        }

        private void OnGetGoldboxesButtonClicked()
        {
            // Closes this menu before opening the shop, so the shop replaces it.
            menuManager.CloseMenu<OpenGoldboxMenu>();
            menuManager.OpenMenu<ShopMenu>();
        }

        private void OnDragGoldbox(Vector3 curPositon, Vector3 delta)
        {
            if (canMoveGoldbox)
            {
                // Follows the pointer in x and y while keeping the box's current z.
                activeGoldbox.transform.position = new Vector3(curPositon.x, curPositon.y, activeGoldbox.transform.position.z);
            }
        }

        private void OnDragGoldboxEnded()
        {
            // With no goldboxes left, a release does nothing and canMoveGoldbox stays true.
            if (GlobalInventory.Instance.GoldBoxes <= 0)
            {
                return;
            }
            // Blocks further drag moves until the box has snapped back or the opening has
            // finished.
            canMoveGoldbox = false;
            // A release below local y -10 counts as too short: the box tweens back in 0.15s and
            // dragging resumes when the tween completes. For example, y = -40 snaps back, while y
            // = 5 opens the box.
            if (activeGoldbox.transform.localPosition.y < -10)
            {
                activeGoldbox.transform.DOMove(defaultGoldboxPosition, 0.15f, false).OnComplete(() =>
                {
                    canMoveGoldbox = true;
                });
            }
            else
            {
                StartCoroutine(ProcessOpenGoldbox());
            }
        }

        void Update()
        {
            // Escape acts like the Back button only while the box is free, so it cannot close the
            // menu during a snap-back or an opening.
            if (Input.GetKeyDown(KeyCode.Escape) && canMoveGoldbox)
            {
                OnBackButtonClicked();
            }
        }

        /// <summary>
        /// Lights one arrow at full alpha and dims the rest to half, moving from the last arrow
        /// toward the first every 0.3s and wrapping around. With 3 arrows, the lit index goes 2, 1,
        /// 0, 2, and so on.
        /// </summary>
        private IEnumerator ProcessShowArrows()
        {
            foreach (Image arrow in arrows)
            {
                arrow.color = new Color(1f, 1f, 1f, 0.5f);
            }
            int activeArrow = arrows.Count - 1;
            // The loop has no exit condition and runs for as long as Unity keeps the coroutine
            // alive.
            while (true)
            {
                if (activeArrow < 0)
                {
                    activeArrow = arrows.Count - 1;
                }
                for (int i = 0; i < arrows.Count; i++)
                {
                    arrows[i].color = new Color(1f, 1f, 1f, i == activeArrow ? 1f : 0.5f);
                }
                activeArrow--;
                yield return new WaitForSeconds(0.3f);
            }
        }

        private IEnumerator ProcessOpenGoldbox()
        {
            // Checks the count again before anything is spent; with no boxes, the coroutine ends
            // without changing any state.
            if (GlobalInventory.Instance.GoldBoxes <= 0)
            {
                yield break;
            }
            List<Card> tempCards = new List<Card>();
            // The box is spent and counted as opened before the first yield, so the reward is paid
            // for even if the sequence is cut short.
            GlobalInventory.Instance.GoldBoxes--;
            StatManager.Instance.TotalCasesOpened++;
            // Stops dragging for the whole sequence; it is re-enabled near the end, after the
            // cards are gone.
            dragGoldbox.IsEnabled = false;

            SoundManager.Instance.GoldboxOpen();

            activeGoldbox.transform.localPosition = new Vector3(0, 21, 0);
            // Two yoyo loops fade the glow in over 0.25s and back out over 0.25s, 0.5s in total;
            // the white flashes below work the same way.
            activeGoldboxFade.DOFade(1, 0.25f).SetLoops(2, LoopType.Yoyo);
            shine.gameObject.SetActive(true);
            shine.color = new Color(1, 1, 1, 0);
            shine.DOFade(1, 0.9f);
            shine.transform.localRotation = Quaternion.identity;
            // Spins the shine by 180 degrees every 3.8s, restarting endlessly (-1 loops); the
            // tweener is kept so it can be killed when the sequence ends.
            Tweener rotateTweener = shine.transform.DOLocalRotate(new Vector3(0, 0, 180f), 3.8f, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            yield return new WaitForSeconds(0.3f);

            whitefade.gameObject.SetActive(true);
            whitefade.DOFade(1, 0.25f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                whitefade.gameObject.SetActive(false);
            });
            // Waits for the white flash to reach full opacity, the first half of its yoyo, so the
            // box is swapped for the cards while the screen is white.
            yield return new WaitForSeconds(0.25f);

            if (!BuildConfiguration.Premium)
            {
                getGoldboxesButton.gameObject.SetActive(false);
            }
            openGoldboxTip.gameObject.SetActive(false);
            activeGoldbox.gameObject.SetActive(false);
            backButton.gameObject.SetActive(false);
            foreach (Image arrow in arrows)
            {
                arrow.gameObject.SetActive(false);
            }
            // Deals the cards from the last slot down to the first. Slot 0 gets a Rare card and
            // every other slot a Common one. Each card starts with an x scale of 0 and is handed
            // to its reversed card as the object that reversed card reveals.
            for (var i = reversedCards.Count - 1; i >= 0; i--)
            {
                Card c = GetRandomCard(i == 0 ? Card.Rarity.Rare : Card.Rarity.Common);
                c.transform.localScale = new Vector3(0, 1, 1);
                reversedCards[i].goToUnscale = c.gameObject;
                reversedCards[i].cardRarity = c.CardRarity;
                reversedCards[i].gameObject.SetActive(true);
                tempCards.Add(c);
            }
            // Polls once per frame until every dealt card object is inactive, meaning each
            // revealed card has been put away. The yield comes before the break, so at least one
            // frame always passes.
            while (true)
            {
                bool isAllClosed = true;
                foreach (Card card in tempCards)
                {
                    isAllClosed &= !card.gameObject.activeSelf;
                }
                yield return null;
                if (isAllClosed)
                {
                    break;
                }
            }
            whitefade.gameObject.SetActive(true);
            whitefade.DOFade(1, 0.25f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                whitefade.gameObject.SetActive(false);
            });
            // Again waits for the flash peak, so the UI is restored while the screen is white.
            yield return new WaitForSeconds(0.25f);
            dragGoldbox.IsEnabled = true;
            if (!BuildConfiguration.Premium)
            {
                getGoldboxesButton.gameObject.SetActive(true);
            }
            activeGoldbox.gameObject.SetActive(true);
            openGoldboxTip.gameObject.SetActive(true);
            backButton.gameObject.SetActive(true);
            foreach (Image arrow in arrows)
            {
                arrow.gameObject.SetActive(true);
            }
            // Cards go back to the pool only after they are all inactive, so none is reused while
            // it is still being shown.
            foreach (Card card in tempCards)
            {
                cardObjectPool.ReturnObject(card.gameObject);
            }
            // Stops the endless shine rotation before the shine is hidden.
            rotateTweener.Kill(false);
            shine.gameObject.SetActive(false);
            activeGoldbox.transform.position = defaultGoldboxPosition;
            canMoveGoldbox = true;
            // Re-applies the lock state from the count, hiding the box and arrows just shown if
            // that was the last goldbox.
            OnGoldBoxesChanged(GlobalInventory.Instance.GoldBoxes);
        }

        /// <summary>
        /// Used when the count drops to zero: turns off dragging and hides the box and the arrows;
        /// UnlockOpenGoldBox undoes these same three steps.
        /// </summary>
        private void LockOpenGoldBox()
        {
            dragGoldbox.IsEnabled = false;
            activeGoldbox.gameObject.SetActive(false);
            foreach (Image a in arrows)
            {
                a.gameObject.SetActive(false);
            }
        }

        private void UnlockOpenGoldBox()
        {
            dragGoldbox.IsEnabled = true;
            activeGoldbox.gameObject.SetActive(true);
            foreach (Image a in arrows)
            {
                a.gameObject.SetActive(true);
            }
        }

        private void OnBackButtonClicked()
        {
            menuManager.CloseMenu<OpenGoldboxMenu>();
        }

        /// <summary>
        /// Picks a random card definition (from the rare pool when Rare is requested), takes a Card
        /// from the pool and grants the reward at once, based on info.Type. For mercenary, monster,
        /// item and weapon cards, Id holds an enum name; for location and credits cards, it holds a
        /// number.
        /// </summary>
        private Card GetRandomCard(Card.Rarity requriedRarity)
        {
            CardInfo info = Cards.Instance.GetRandomCard(requriedRarity == Card.Rarity.Rare);
            Card c = cardObjectPool.Get().GetComponent<Card>();
            c.CardRarity = requriedRarity;
            if (info.Type == "mercenarie")
            {
                Mercenarie.MercType type = (Mercenarie.MercType)Enum.Parse(typeof(Mercenarie.MercType), info.Id);
                Mercenarie m = Mercenaries.Instance.GetAll().First(x => x.Type == type);
                // A locked mercenary is unlocked and its card is initialized with false; one that
                // is already unlocked gains a level and gets true.
                if (Mercenaries.Instance.IsMercenarieLocked(m.Type))
                {
                    Mercenaries.Instance.Unlock(m.Type);
                    c.Init(m, false);
                }
                else
                {
                    Mercenaries.Instance.LevelUpMerc(m.Type);
                    c.Init(m, true);
                }
            }
            if (info.Type == "location")
            {
                int id = Convert.ToInt32(info.Id);
                Location l = Locations.Instance.GetAll().First((x) => x.Id == id);
                c.Init(l);
                Locations.Instance.Unlock(l.Id);
            }
            if (info.Type == "monster")
            {
                Monster.MnType type = (Monster.MnType)Enum.Parse(typeof(Monster.MnType), info.Id);
                Monster m = Monsters.Instance.GetAll().First((x) => x.Type == type);
                c.Init(m);
                Monsters.Instance.Unlock(m.Type);
            }
            if (info.Type == "item")
            {
                IngameItem.ItType type = (IngameItem.ItType)Enum.Parse(typeof(IngameItem.ItType), info.Id);
                IngameItem item = Items.Instance.GetAll().First((x) => x.Type == type);
                c.Init(item);
                // Only items of the ammo kind change the inventory here: their ammo type is topped
                // up by the item's ammo value.
                if (IngameItem.GetItemKind(item.Type) == IngameItem.ItKind.Ammo)
                {
                    GlobalInventory.Instance.AddAmmo(item.GetAmmoType(), Items.Instance.GetAmmoValue(item.Type));
                }
            }
            if (info.Type == "weapon")
            {
                Weapon.WpType type = (Weapon.WpType)Enum.Parse(typeof(Weapon.WpType), info.Id);
                Weapon weapon = Weapons.Instance.GetAll().First((x) => x.Type == type);
                c.Init(weapon, null);
                GlobalInventory.Instance.AddWeapon(weapon.Type);
                // A weapon without endless ammo also comes with one full capacity of its ammo
                // type.
                if (!weapon.EndlessAmmo)
                {
                    GlobalInventory.Instance.AddAmmo(weapon.AmmoType, weapon.AmmoCapacity);
                }
            }
            if (info.Type == "credits")
            {
                // For credits, Id is the amount itself; for example, "50" adds 50 credits.
                int val = Convert.ToInt32(info.Id);
                c.Init(val);
                Credits.Instance.Value += val;
            }
            return c;
        }
    }
}
