/*
 * A reward that adds an amount of one wallet currency. Its RewardType comes from casting the
 * currency enum, so both enums must give the same numeric values to the currency kinds used.
 * bottomText shows the amount followed by the localized type name. Get credits the wallet and
 * records the stored source.
 */
using DeadlyRun.Data;
using DeadlyRun.Core.Players;

namespace DeadlyRun.Game.Players.Rewards
{
    public class CurrencyReward : Reward
    {
        private readonly Wallet.CurrencyType type;
        public override RewardType Type
        {
            get { return (RewardType) type; }
        }

        public override bool HasAmount
        {
            get
            {
                return true;
            }
        }

        public override int Amount { get; protected set; }

        public CurrencyReward(Wallet.CurrencyType currencyType, int amount, Analytics.CurrencyItemType source) : base(source)
        {
            type = currencyType;
            Amount = amount;
        }

        public override void Get()
        {
            UnityEngine.Debug.Log("Getting coins reward...");
            Profile.Wallet.AddCurrency(type, Amount, rewardSource, "_");
        }

        public override string bottomText
        {
            get
            {
                return $"{Amount} {L10n.Localize(Type.ToString())}";
            }
        }
    }
}
