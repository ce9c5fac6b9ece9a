/*
 * Base for every reward kind. Subclasses supply the type, amount, display text and Get, which
 * applies the reward to the player profile. This class stores the analytics source that subclasses
 * pass along. The default View pairs a new icon instance with the sprite that Icons maps to Type.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DeadlyRun.Game.Players.Rewards
{
    public abstract class Reward
    {
        protected Analytics.CurrencyItemType rewardSource;
        public abstract RewardType Type { get; }
        public abstract int Amount { get; protected set; }
        public abstract bool HasAmount { get; }
        public abstract void Get();
        public abstract string bottomText { get; }

        protected Reward(Analytics.CurrencyItemType rewardSource)
        {
            this.rewardSource = rewardSource;
        }

        public virtual GameObject View
        {
            get
            {
                Image iconView = Icons.GetIconView();
                iconView.sprite = Icons.GetRewardIcon(Type);
                return iconView.gameObject;
            }
        }
        public override string ToString()
        {
            return string.Format("[{0} of {1}]", Amount, Type);
        }
    }
}
