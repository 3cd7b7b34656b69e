// Stand-in for the phone's billing plug-in: takes no payments, so every purchase answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31 {
	public class IAPProduct {
	}

	public class GooglePurchase {
		public string productId;
	}

	public static class GoogleIABManager {
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void RaiseConsumeSucceeded(GooglePurchase purchase) {
			if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
		}
		internal static void RaiseConsumeFailed(string error) {
			if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
		}
	}

	public static class GoogleIAB {
		public static void consumeProduct(string productId) {
			Debug.Log("[billing] consume of " + productId + " refused: no purchase of it is held");
			EngineHost.Later(() => GoogleIABManager.RaiseConsumeFailed("the store stand-in holds no purchase of " + productId));
		}
	}

	public static class IAP {
		static bool approveNext;

		public static void init(string androidPublicKey) {
			Debug.Log("[billing] initialised; no licence check is done here");
		}

		public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler) {
			Debug.Log("[billing] product data requested: none available");
			// The stub always answers with an empty list, whereas the real store returns the
			// products it knows.
			EngineHost.Later(() => completionHandler(new List<IAPProduct>()));
		}

		public static void restoreCompletedTransactions(Action<string> completionHandler) {
			Debug.Log("[billing] restore: nothing to restore");
		}

		public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler) {
			// The stub refuses every purchase unless approveNextPurchase was called, and it opens
			// no store screen, whereas the real plug-in asks the store to charge the user.
			if (approveNext) {
				approveNext = false;
				Debug.Log("[billing] purchase of " + productId + " approved");
				EngineHost.Later(() => {
					completionHandler(true, null);
					GoogleIABManager.RaiseConsumeSucceeded(new GooglePurchase { productId = productId });
				});
				return;
			}
			const string reason = "the store stand-in takes no payments";
			Debug.Log("[billing] purchase of " + productId + " refused: " + reason);
			EngineHost.Later(() => completionHandler(false, reason));
		}

		// Only tests call this: it lets the next purchase succeed, once.
		public static void approveNextPurchase() {
			approveNext = true;
		}
	}
}
