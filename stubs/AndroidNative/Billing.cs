// Stand-in for the Android native plug-in (not its code): in-app billing. There is no store here:
// setup and the product query succeed, and a purchase answers UNPAID (it fails as if the user
// cancelled it) unless a test's own call sets TestPaid. Every answer comes on a later frame.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	// false: every purchase fails as cancelled. Only a test's own call may set it; nothing in the
	// game, no setting, file, date or environment variable does.
	public static bool TestPaid;

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	// the store's response codes that the callers tell apart
	const int RESPONSE_OK = 0;
	const int RESPONSE_ITEM_NOT_OWNED = 8;
	const int RESPONSE_USER_CANCELLED = -1005;

	readonly AndroidInventory m_inventory = new AndroidInventory();

	// the purchases owned and not consumed yet
	public AndroidInventory Inventory { get { return m_inventory; } }

	public void LoadStore()
	{
		Engine.Post(() => ActionBillingSetupFinished?.Invoke(new BillingResult(RESPONSE_OK, "Setup successful.", null)));
	}

	public void RetrieveProducDetails()
	{
		Engine.Post(() => ActionRetrieveProducsFinished?.Invoke(new BillingResult(RESPONSE_OK, "Inventory refresh done.", null)));
	}

	public void Purchase(string SKU)
	{
		BillingResult result;
		if (TestPaid)
		{
			GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
			purchase.SKU = SKU;
			purchase.orderId = "GPA." + Guid.NewGuid().ToString("N");
			purchase.originalJson = JsonSerializer.Serialize(new Dictionary<string, object>
			{
				{ "orderId", purchase.orderId },
				{ "productId", SKU },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
				{ "purchaseState", 0 },
			});
			result = new BillingResult(RESPONSE_OK, "Purchase successful.", purchase);
		}
		else
		{
			result = new BillingResult(RESPONSE_USER_CANCELLED, "User canceled.", null);
		}
		Engine.Post(() =>
		{
			if (result.isSuccess) m_inventory.Purchases.Add(result.purchase);
			ActionProductPurchased?.Invoke(result);
		});
	}

	public void Consume(string SKU)
	{
		Engine.Post(() =>
		{
			GooglePurchaseTemplate purchase = m_inventory.Purchases.Find(p => p.SKU == SKU);
			if (purchase == null)
			{
				ActionProductConsumed?.Invoke(new BillingResult(RESPONSE_ITEM_NOT_OWNED, "Item not owned.", null));
				return;
			}
			m_inventory.Purchases.Remove(purchase);
			ActionProductConsumed?.Invoke(new BillingResult(RESPONSE_OK, "Consume successful.", purchase));
		});
	}
}

public class AndroidInventory
{
	public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
}

public class BillingResult
{
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess { get { return response == 0; } }
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string orderId;
	public string originalJson;
}
