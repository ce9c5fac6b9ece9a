/*
 * Displays one clothing item as a tile in the customize grid and drives its visual states. Init
 * picks the premium or simple background. It then either marks the tile locked or shows a pulsing
 * new label, and it shows a price when the item's model is not purchased. LoadIcon swaps the
 * spinner for the icon. The owning window calls Select and Deselect for the highlight, DressUp and
 * TakeOff to animate the hanger that marks the worn item, and RemovePrice after a purchase.
 * OnClick only raises ElementClicked, so all selection logic lives in the subscriber.
 */
using JetBrains.Annotations;
using System;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using DeadlyRun.Game.Players.Wallet;
using DeadlyRun.Tools;
using DeadlyRun.UI.Components;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Windows.Abstract
{
    public class CustomizeElement : MonoBehaviour
    {
        /// <summary>
        /// Set in Init and read by LoadIcon and by the window, so Init must run before LoadIcon.
        /// </summary>
        public ClothData Cloth { get; private set; }

        [SerializeField]
        [EditorAssigned]
        private Image spinner;

        [SerializeField]
        [EditorAssigned]
        private Image icon;

        [SerializeField]
        [EditorAssigned]
        private GameObject premiumBack;

        [SerializeField]
        [EditorAssigned]
        private GameObject selectedBack;

        [SerializeField]
        [EditorAssigned]
        private GameObject simpleBack;

        [SerializeField]
        [EditorAssigned]
        private GameObject newLabel;

        [SerializeField]
        [EditorAssigned]
        private PriceGroup price;

        [SerializeField]
        [EditorAssigned]
        private GameObject hanger;

        [SerializeField]
        [EditorAssigned]
        private GameObject lockGroup;

        private GameObject back;

        /// <summary>
        /// True only when Init found the item not opened; the window checks it to show the
        /// locked-item button instead of buy, equip or take off.
        /// </summary>
        public bool Locked { get; private set; }


        /// <summary>
        /// Starts with an empty delegate so raising it needs no null check, even with no
        /// subscribers.
        /// </summary>
        public event Action<CustomizeElement> ElementClicked = delegate { };

        public void Init(ClothData clothData)
        {
            Cloth = clothData;
            if (clothData.premium)
            {
                premiumBack.SetActive(true);
            }
            else
            {
                simpleBack.SetActive(true);
            }

            ClothModel clothModel = Cloth.Model;

            if (!clothData.IsOpened)
            {
                Locked = true;
                lockGroup.gameObject.SetActive(true);
            }
            else
            {
                // The label pulses between scale 1 and 1.1 over 0.7 s, looping forever as a yoyo.
                // DOKill first stops any running tween so a repeated Init does not stack tweens.
                // The inventory is told the animation was shown as soon as the label turns on, not
                // when the player selects the tile.
                if (clothModel.NeedShowOpenAnimation)
                {
                    newLabel.SetActive(true);
                    newLabel.transform.DOKill();
                    newLabel.transform.DOScale(new Vector3(1.1f, 1.1f), .7f).SetLoops(-1, LoopType.Yoyo);
                    Profile.Inventory.OnOpenAnimationShown(clothModel);
                }
            }

            // Without a model the id is logged and the price step is skipped.
            if (clothModel == null)
            {
                Debug.Log(string.Format("no model for id {0}", Cloth.id));
                return;
            }

            if (!clothModel.IsPurchased)
            {
                // Premium items are priced in Teeth and others in CoinZ; the amount comes from the
                // model.
                price.Init(clothData.premium ? CurrencyType.Teeth : CurrencyType.CoinZ,
                    clothModel.Price);
                price.gameObject.SetActive(true);
            }
        }

        public void LoadIcon()
        {
            // Once the icon is active, later calls return at once, so loading happens a single
            // time per tile.
            if (icon.gameObject.activeSelf)
            {
                return;
            }

            spinner.gameObject.SetActive(false);
            icon.gameObject.SetActive(true);
            icon.sprite = Cloth.Icon;
        }

        public void DressUp()
        {
            hanger.SetActive(true);
            hanger.transform.DOKill();
            hanger.transform.localScale = Vector3.one;
            // From() animates from zero up to the scale set just before, so the hanger pops in
            // over 0.1 s with an overshooting ease. Resetting localScale first makes that end
            // value one even if a shrink from TakeOff was cut off by DOKill.
            hanger.transform.DOScale(Vector3.zero, .1f).From().SetEase(Ease.OutBack);
        }

        public void TakeOff()
        {
            hanger.transform.DOKill();
            // Shrinks to zero over 0.1 s, then hides the hanger and restores scale one so the next
            // DressUp starts from normal size. A DOKill before completion skips this callback.
            hanger.transform.DOScale(Vector3.zero, .1f).OnComplete(() =>
            {
                hanger.SetActive(false);
                hanger.transform.localScale = Vector3.one;
            });
        }

        public void Select()
        {
            newLabel.SetActive(false);
            selectedBack.SetActive(true);
        }

        public void Deselect()
        {
            selectedBack.SetActive(false);
        }

        [UsedImplicitly]
        public void OnClick()
        {
            ElementClicked(this);
        }

        public void RemovePrice()
        {
            price.gameObject.SetActive(false);
        }
    }
}
