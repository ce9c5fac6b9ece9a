/*
 * A one-off reward that unlocks a clothing item, so Amount is fixed at 1 and HasAmount is false.
 * View looks up the cloth's icon path in the clothes config, turns it into a Resources path, and
 * puts the loaded sprite on a new icon instance. Get unlocks the cloth in the profile inventory.
 */
using DeadlyRun.Configs;
using DeadlyRun.Core.Players;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Game.Players.Rewards
{
    public class ClothReward : Reward
    {
        private ClothModel cloth;

        public override string bottomText
        {
            get
            {
                return "";
            }
        }

        public override RewardType Type
        {
            get { return RewardType.Clothes; }
        }

        public override int Amount { get; protected set; }

        public override bool HasAmount
		{
			get { return false; }
        }
        public ClothReward(ClothModel cloth, Analytics.CurrencyItemType source) : base(source)
        {
            this.cloth = cloth;
            Amount = 1;
        }


		public bool premium => cloth.IsPremium;

        public override GameObject View
        {
            get
            {
                var spritePath = AppConfig.ClothesConfig.clothes.Find(data => data.id == cloth.Id).iconPath;
                // Resources.Load takes paths relative to a Resources folder with no extension, so
                // "Assets/Resources/Icons/hat.png" becomes "Icons/hat".
                spritePath = spritePath.Replace("Assets/Resources/", "").Replace(".png", "");
                Image iconView = Icons.GetIconView();
                iconView.sprite = Resources.Load<Sprite>(spritePath);
                return iconView.gameObject;
            }
        }

        public override string ToString()
        {
            return string.Format("[Cloth#{0}]", cloth.Id);
        }

        public override void Get()
        {
            Profile.Inventory.UnblockCloth(cloth);
        }
    }
}
