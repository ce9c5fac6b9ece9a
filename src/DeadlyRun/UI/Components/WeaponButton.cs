using System.Collections.Generic;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.UI.Game;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.UI.Components
{
    /// <summary>
    /// The weapon button: the held weapon's icon, the spare one's beside it, and a cooldown after each use. A click
    /// on the weapon (ignored while cooling down or without a weapon) or on the spare reaches the race screen's
    /// GameUIView.
    /// </summary>
    public class WeaponButton : MonoBehaviour
    {
        [SerializeField] private Button useButton;
        [SerializeField] private Button switchButton;
        [SerializeField] private Image firstIcon;
        [SerializeField] private Image secondIcon;

        /// <summary>Filled while cooling down; empty when the weapon is ready.</summary>
        [SerializeField] private Image cooldownImage;

        [SerializeField] private float cooldown = 3f;

        /// <summary>Indexed by PlayerItemType.</summary>
        [SerializeField] private List<Sprite> icons;

        private PlayerItemType first;
        private PlayerItemType second;
        private float readyTime;

        /// <summary>Empties both slots and hooks the clicks up.</summary>
        public void Init()
        {
            InitIcons(PlayerItemType.None, PlayerItemType.None, true);
            var view = GetComponentInParent<GameUIView>();
            useButton.onClick.AddListener(() =>
            {
                if (first != PlayerItemType.None && Time.time >= readyTime)
                {
                    readyTime = Time.time + cooldown;
                    view.UseWeaponClicked();
                }
            });
            switchButton.onClick.AddListener(view.WeaponsSwitchClicked);
        }

        /// <summary>Shows the held and the spare weapon; breakCooldown makes the held one ready at once.</summary>
        public void InitIcons(PlayerItemType first, PlayerItemType second, bool breakCooldown)
        {
            this.first = first;
            this.second = second;
            if (breakCooldown)
            {
                readyTime = Time.time;
            }

            Show(firstIcon, first);
            Show(secondIcon, second);
        }

        /// <summary>Swaps the held weapon for the spare.</summary>
        public void SwitchWeapons()
        {
            InitIcons(second, first, false);
        }

        private void Update()
        {
            cooldownImage.fillAmount = Mathf.Clamp01((readyTime - Time.time) / cooldown);
        }

        private void Show(Image icon, PlayerItemType type)
        {
            icon.sprite = icons[(int)type];
            icon.gameObject.SetActive(type != PlayerItemType.None);
        }
    }
}
