/*
 * Starts store purchases and restores, and passes each result to OnPurchaseResult. That method
 * sets GameResourcesManager's IsNoAds only for a paid pNoAds product; other products change
 * nothing. Awake keeps the latest instance in Instance and survives scene loads.
 */
using UnityEngine;
using Store;
using net.priririx.zigzag;

namespace net.priririx.iap {
	/// <summary>
	/// Purchases of the store. A paid no-ads product turns the ads off.
	/// </summary>
	public class InAppManager : MonoBehaviour {

		public const string pNoAds = "net.priririx.noads";

		private static InAppManager instance;

		public static InAppManager Instance {
			get {
				return instance;
			}
		}

		void Awake () {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}

		public void BuyProductID (string productId) {
			AppStore.Purchase (productId, OnPurchaseResult);
		}

		public void RestoreCompletedTransactions () {
			AppStore.RestorePurchases (productIds => {
				foreach (string productId in productIds) {
					// Every restored product is handled as a paid purchase.
					OnPurchaseResult (productId, true);
				}
			});
		}

		private void OnPurchaseResult (string productId, bool isPaid) {
			if (isPaid && productId == pNoAds) {
				GameResourcesManager.Instance.IsNoAds = true;
			}
		}
	}
}
