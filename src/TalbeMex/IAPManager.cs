// In-app purchases through the Android billing plugin; each callback gets the store's answer once.
using System;

namespace TalbeMex
{
	public class IAPManager
	{
		public class PurchaseResult
		{
			public BillingResult result;
		}

		public class RestoreResult
		{
		}

		/// <summary>
		/// The handler is subscribed before the store call, so an answer raised during Purchase
		/// itself is still caught. It removes itself on the first event, so onResult runs once per
		/// call.
		/// </summary>
		public static void Purchase(string sku, Action<PurchaseResult> onResult)
		{
			// Declared as null first so the delegate can name itself when it unsubscribes.
			Action<BillingResult> onPurchased = null;
			onPurchased = delegate (BillingResult result) {
				AndroidInAppPurchaseManager.ActionProductPurchased -= onPurchased;
				onResult(new PurchaseResult { result = result });
			};

			AndroidInAppPurchaseManager.ActionProductPurchased += onPurchased;
			AndroidInAppPurchaseManager.Instance.Purchase(sku);
		}

		/// <summary>
		/// onResult only learns that retrieval finished; the BillingResult is not passed on,
		/// whatever its response.
		/// </summary>
		public static void Restore(Action<RestoreResult> onResult, string title, string message)
		{
			Action<BillingResult> onRetrieved = null;
			onRetrieved = delegate (BillingResult result) {
				AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= onRetrieved;
				onResult(new RestoreResult());
			};

			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += onRetrieved;
			AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
		}
	}
}
