/*
 * A reward that grants experience points. It always reports an amount, shows no bottom text and
 * uses the base class icon. Get passes the amount and source to the profile's level.
 */
using DeadlyRun.Data;
using DeadlyRun.Core.Players;

namespace DeadlyRun.Game.Players.Rewards
{
    public class ExpReward : Reward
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
            get { return RewardType.Exp; }
        }

        public override bool HasAmount
        {
            get
            {
                return true;
            }
        }

        public override int Amount { get; protected set; }

        /// <summary>
        /// Unlike the other rewards here, this constructor takes the source before the amount.
        /// </summary>
        public ExpReward(Analytics.CurrencyItemType rewardSource, int amount) : base(rewardSource)
        {
			this.Amount = amount;
        }

        public override void Get()
        {
            UnityEngine.Debug.Log("Getting exp reward...");
            Profile.Level.AddExp(Amount, rewardSource);
        }
    }
}
