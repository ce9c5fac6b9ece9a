/*
 * Each construction replaces the static Video and Interstitial providers with new ones. The
 * instance's initialized flag turns true 10 seconds later through a DOTween delayed call.
 */
using System.Security.Policy;
using DeadlyRun.Configs;
using FyberPlugin;
using UnityEngine;
using DG.Tweening;
using Assert = UnityEngine.Assertions.Assert;

namespace DeadlyRun.Tools.Ads
{
	public class AdController
	{
		public  bool   initialized = false;
		public static IAdvertising Video{ get; private set; }
		public static IAdvertising Interstitial { get; private set; }

		public AdController()
		{
			Video = new VideoAds();
			Interstitial = new InterstitialAds();
			DOVirtual.DelayedCall(10f, () => { initialized = true; });
		}
	}
}
