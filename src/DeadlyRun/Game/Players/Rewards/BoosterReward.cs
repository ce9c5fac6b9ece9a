/*
 * A reward that grants a number of one booster kind. The constructor stores the kind and the
 * count. View instantiates that booster's prefab through Icons. Get adds the boosters to the
 * profile's chest and passes along the source kept by the Reward base.
 */
using DeadlyRun.Core.Players;
using DeadlyRun.Core.Players.Boosters;
using UnityEngine;

namespace DeadlyRun.Game.Players.Rewards
{
    public class BoosterReward : Reward
    {
        public override string bottomText
        {
            get
            {
                return "";
            }
        }

        public override RewardType Type
        {
            get { return RewardType.Boosters; }
        }

        public override int Amount { get; protected set; }

        public override bool HasAmount
        {
            get
            {
                return true;
            }
        }

        public BoosterType BoosterType { get; private set; }

        public override GameObject View
        {
            // Each read instantiates a fresh copy of the booster prefab rather than reusing one.
            get { return Icons.GetBoosterView(BoosterType).gameObject; }
        }
        
        public BoosterReward(BoosterType boosterType, int amount, Analytics.CurrencyItemType source) : base(source)
        {
            Amount = amount;
            BoosterType = boosterType;
        }

        public override void Get()
        {
            Profile.Inventory.Chest.AddBooster(BoosterType, Amount, rewardSource);
        }
    }
}
