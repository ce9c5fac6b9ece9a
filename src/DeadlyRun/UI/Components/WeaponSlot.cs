using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components
{
    /// <summary>
    /// One slot of the weapon lottery: locked until unlocked, or covered by an ad block until a rewarded ad takes it
    /// away; Show reveals the drawn weapon.
    /// </summary>
    public class WeaponSlot : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private GameObject lockGroup;
        [SerializeField, EditorAssigned] private GameObject adBlock;
        [SerializeField, EditorAssigned] private Image weapon;

        public void Unlock() => lockGroup.SetActive(false);

        public void ActivateAd() => adBlock.SetActive(true);

        /// <summary>The ad block shrinks away.</summary>
        public void AnimateAdBlock()
        {
            adBlock.transform.DOScale(Vector3.zero, .3f).OnComplete(() => adBlock.SetActive(false));
        }

        /// <summary>Shows the weapon's image, growing in after the delay.</summary>
        public void Show(Sprite weaponImage, float delay)
        {
            weapon.sprite = weaponImage;
            weapon.gameObject.SetActive(true);
            weapon.transform.DOScale(Vector3.zero, .2f).From().SetDelay(delay);
        }

        /// <summary>Hides the weapon until the next Show.</summary>
        public void Reset()
        {
            weapon.transform.DOKill();
            weapon.transform.localScale = Vector3.one;
            weapon.gameObject.SetActive(false);
        }
    }
}
