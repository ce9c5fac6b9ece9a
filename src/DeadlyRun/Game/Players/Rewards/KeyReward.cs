/*
 * A reward that adds keys to the inventory. It uses the base class View with the key sprite and
 * has empty bottom text.
 */
using DeadlyRun.Data;
using DeadlyRun.Core.Players;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DeadlyRun.Game.Players.Rewards
{
    public class KeyReward : Reward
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
            get { return RewardType.Key; }
        }

        public override int Amount { get; protected set; }

        public override bool HasAmount
        {
            get
            {
                // A single key is shown without a count: Amount 1 gives false and Amount 3 gives
                // true.
                return Amount != 1;
            }
        }

        public override void Get()
        {
            Profile.Inventory.AddKeys(Amount, rewardSource);
        }

        public KeyReward(int amount, Analytics.CurrencyItemType source) : base(source)
        {
            Amount = amount;
        }
    }
}
