using DeadlyRun.Core.Players;
using DeadlyRun.Game.Items.PlayerItems;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Game.Players.Rewards
{
    /// <summary>
    /// A weapon: getting it unlocks the weapon for the lottery. Its view is the weapon's hit icon and its bottom text
    /// the weapon's name.
    /// </summary>
    public class WeaponReward : Reward
    {
        public readonly PlayerItemType weaponType;

        public WeaponReward(PlayerItemType weaponType, Analytics.CurrencyItemType source) : base(source)
        {
            this.weaponType = weaponType;
            Amount = 1;
        }

        public override RewardType Type => RewardType.Weapon;

        public override int Amount { get; protected set; }

        public override bool HasAmount => false;

        public override string bottomText => L10n.Localize(weaponType.ToString());

        public override GameObject View
        {
            get
            {
                Image iconView = Icons.GetIconView();
                iconView.sprite = Icons.GetWeaponHitIcon(weaponType);
                return iconView.gameObject;
            }
        }

        public override string ToString() => $"[Weapon {weaponType}]";

        public override void Get()
        {
            Profile.Inventory.UnlockWeapon(weaponType, rewardSource);
        }
    }
}
