/*
 * A MonoBehaviour reached through the static Instance of its base class, holding the sprites and
 * prefabs that reward and HUD views use. Fixed reward kinds map to single sprites through a
 * switch. Parameters, weapon hits and boosters are lists indexed by the numeric value of their
 * enum, so their inspector order must match the enum order. GetIconView and GetBoosterView
 * instantiate new objects on each call, while the sprite accessors return the stored assets.
 */
using System.Collections.Generic;
using DeadlyRun.Configs;
using DeadlyRun.Core.Players.Boosters;
using DeadlyRun.Game.Items.PlayerItems;
using DeadlyRun.UI.Components.Views;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Game.Players.Rewards
{
    public class Icons : GameGlobalMonoBehaviour<Icons>
    {
        [SerializeField, UsedImplicitly, CanBeNull]
        private Sprite coins;
        [SerializeField, UsedImplicitly, CanBeNull]
        private Sprite coinsSmall;

        [SerializeField, UsedImplicitly] private Sprite exp;

        [SerializeField, UsedImplicitly] private Sprite teeth;

        [SerializeField, UsedImplicitly] private Sprite key;

        [SerializeField, UsedImplicitly] private Sprite ticket;

        [SerializeField, UsedImplicitly] private Sprite ticketBig;
        
        [SerializeField, UsedImplicitly, CanBeNull]
        private List<Sprite> parameters;

        [SerializeField, UsedImplicitly, CanBeNull]
        private List<Sprite> weaponHits;

        [SerializeField, UsedImplicitly, CanBeNull]
        private List<PotionView> boosters;

        [SerializeField, UsedImplicitly]
        private Image iconPrefab;

        /// <summary>
        /// Returns null for any type without a case here, such as Clothes or Boosters, which supply
        /// their own View. The small flag changes the result only for Coins.
        /// </summary>
        public static Sprite GetRewardIcon(RewardType type, bool small = false)
        {
            switch (type)
            {
                case RewardType.Coins:
                    return small ? Instance.coinsSmall : Instance.coins;
                case RewardType.Teeth:
                    return Instance.teeth;
                case RewardType.Exp:
                    return Instance.exp;
                case RewardType.Key:
                    return Instance.key;
                case RewardType.Ticket:
                    return Instance.ticket;
            }
            return null;
        }
        

        public static Image GetIconView()
        {
            // Each call creates a new copy of the prefab rather than reusing one.
            return Instantiate(Instance.iconPrefab);
        }

        [UsedImplicitly, CanBeNull]
        public static PotionView GetBoosterView(BoosterType type)
        {
            // An enum value past the end of the list throws ArgumentOutOfRangeException, so the
            // list needs one PotionView per BoosterType, in enum order.
            return Instantiate(Instance.boosters[(int) type]);
        }

        public static Sprite GetParameterIcon(PlayerParam param)
        {
            return Instance.parameters[(int) param];
        }

        public static Sprite GetWeaponHitIcon(PlayerItemType type)
        {
            return Instance.weaponHits[(int)type];
        }

        [UsedImplicitly, SerializeField]
        private UnityEngine.Sprite disconnectIcon;

        public static Sprite DisconnectIcon
        {
            get{ return Instance.disconnectIcon;}
        }

        [UsedImplicitly, SerializeField]
        private UnityEngine.Sprite shieldIcon;

        public static Sprite ShieldIcon
        {
            get{ return Instance.shieldIcon;}
        }

        [UsedImplicitly, SerializeField]
        private UnityEngine.Sprite finishIcon;

        public static Sprite FinishIcon
        {
            get{ return Instance.finishIcon;}
        }
    }
}
