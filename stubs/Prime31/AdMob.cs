// Stand-in for the phone's ad plug-in: interstitials and banners are only printed.
using System;
using UnityEngine;

namespace Prime31 {
	public enum AdMobBanner {
		SmartBanner
	}

	public enum AdMobLocation {
		BottomCenter
	}

	// Some events are only subscribed: nothing here raises them.
#pragma warning disable CS0067
	public static class AdMob {
		public static event Action receivedAdEvent;
		public static event Action<string> failedToReceiveAdEvent;
		public static event Action interstitialReceivedAdEvent;
		public static event Action<string> interstitialFailedToReceiveAdEvent;

		static bool interstitialReady;

		public static bool isInterstitalReady() {
			return interstitialReady;
		}

		public static void requestInterstital(string androidAdUnitId, string iosAdUnitId) {
			// The stub marks the ad ready at once and always raises interstitialReceivedAdEvent
			// later, whereas a real ad request loads over the network and can fail.
			interstitialReady = true;
			Debug.Log("[ads] interstitial requested");
			EngineHost.Later(() => {
				if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent();
			});
		}

		public static void displayInterstital() {
			if (!interstitialReady) {
				Debug.Log("[ads] no interstitial ready to show");
				return;
			}
			interstitialReady = false;
			Debug.Log("[ads] interstitial shown");
		}

		public static void createBanner(string iosAdUnitId, string androidAdUnitId, AdMobBanner type, AdMobLocation placement) {
			Debug.Log("[ads] banner " + type + " created at " + placement);
		}

		public static void hideBanner(bool shouldHide) {
			Debug.Log("[ads] banner " + (shouldHide ? "hidden" : "shown"));
		}
	}
}
