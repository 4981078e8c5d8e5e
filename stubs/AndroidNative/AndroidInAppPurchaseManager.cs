// Stands in for the Google Play billing of the Android Native plugin (AndroidInAppPurchaseManager, its inventory, GoogleProductTemplate, BillingResult).
// It answers unpaid: nothing is purchased and a purchase ends with the store's user-cancelled code; only TestMarkPurchased, called by a test, marks a product bought.
using System;
using System.Collections.Generic;

public class BillingResult
{
	public int response;
	public string message;

	public BillingResult(int response, string message)
	{
		this.response = response;
		this.message = message;
	}
}

public class GoogleProductTemplate
{
	public string SKU;
	public string title;
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	List<string> _purchased = new List<string>();

	public bool IsProductPurchased(string SKU)
	{
		return _purchased.Contains(SKU);
	}

	internal void AddPurchase(string SKU)
	{
		if (!products.Exists(p => p.SKU == SKU))
			products.Add(new GoogleProductTemplate { SKU = SKU, title = SKU });
		if (!_purchased.Contains(SKU))
			_purchased.Add(SKU);
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	public const int BILLINGHELPER_USER_CANCELLED = -1005;

	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	public AndroidInventory inventory = new AndroidInventory();

	/// <summary>
	/// Answers inside the call; the real plugin answers later, from the store.
	/// </summary>
	public void Purchase(string SKU)
	{
		BillingResult result = inventory.IsProductPurchased(SKU)
			? new BillingResult(BILLING_RESPONSE_RESULT_OK, "purchased")
			: new BillingResult(BILLINGHELPER_USER_CANCELLED, "not paid");
		Console.WriteLine("[AndroidInAppPurchaseManager] Purchase " + SKU + ": " + result.response + " " + result.message);
		if (ActionProductPurchased != null)
			ActionProductPurchased(result);
	}

	/// <summary>
	/// Contacts no store and always reports OK, unlike the real plugin.
	/// </summary>
	public void RetrieveProducDetails()
	{
		Console.WriteLine("[AndroidInAppPurchaseManager] RetrieveProducDetails: " + inventory.products.Count + " products");
		if (ActionRetrieveProducsFinished != null)
			ActionRetrieveProducsFinished(new BillingResult(BILLING_RESPONSE_RESULT_OK, "inventory"));
	}

	public static void TestMarkPurchased(string SKU)
	{
		Console.WriteLine("[AndroidInAppPurchaseManager] TestMarkPurchased " + SKU);
		Instance.inventory.AddPurchase(SKU);
	}
}
