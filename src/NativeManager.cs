/*
 * Wraps Android in-app purchasing for ruby packs. billingInit subscribes to purchase and consume
 * events, loadStore connects billing and then fetches product details, and buyRuby starts a
 * purchase on behalf of a GameObject. A successful purchase is consumed at once, and only a
 * successful consume logs an analytics event and sends BuyRuby_Success with the order ID to that
 * object. Cancelled or failed purchases are reported as BuyRuby_Cancel or BuyRuby_Failed.
 * _isInited becomes true once product retrieval finishes, whether or not it succeeded.
 */
using UnityEngine;

public class NativeManager : Singleton<NativeManager>
{


	/// <summary>
	/// The number in each constant's name does not always match the number in its SKU string.
	/// </summary>
	public const string RUBY_30_MODE = "ruby_30";
	public const string RUBY_100_MODE = "ruby_105";
	public const string RUBY_300_MODE = "ruby_330";
	public const string RUBY_500_MODE = "ruby_575";
	public const string RUBY_1000_MODE = "ruby_1300";


	/// <summary>
	/// Set by buyRuby and replaced on every call, so only the latest caller receives the result
	/// messages.
	/// </summary>
	GameObject messageReceiver;

	public bool _isInited = false;
	public void Init() {
		DontDestroyOnLoad(gameObject);
		
		Debug.Log("nativeManager Init");
	}
	/// <summary>
	/// Each call adds another subscription to these events.
	/// </summary>
	public void billingInit()
	{
		AndroidInAppPurchaseManager.ActionProductPurchased +=OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed  += OnProductConsumed;
	}

	public void loadStore()
	{
		// Subscribed before LoadStore so the handler is in place when setup finishes.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.LoadStore();
	}
	public void purchase(string SKU) {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.Purchase(SKU);
	}
	
	public void consume(string SKU) {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.Consume(SKU);
	}
	
	private void OnProductPurchased(BillingResult result)
	{
		if (result.isSuccess) {
			Debug.Log("Product Purchased : " + result.purchase.SKU + "\n Full Response: " + result.purchase.originalJson);
			OnProcessingPurchasedProduct(result.purchase);
			consume(result.purchase.SKU);
			
		} else {
			Debug.Log("Product Purchase Failed : " + result.response.ToString() + " " + result.message);

			// -1005 is treated as a user cancel; response 7 as an item already owned, which is
			// consumed so the purchase can finish through OnProductConsumed.
			if(result.response == -1005)
			{
				//유저취소
				buyRubyCancel();

			}
			
			else if(result.response == 7)
			{
				//중복 아이템
				consume(result.purchase.SKU);
			}
			else {
				buyRubyFailed();
			}
		}
	}
	
	private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
	{
	}
	
	private void OnProductConsumed(BillingResult result)
	{
		
		if(result.isSuccess) {
			Debug.Log("Product Consumed : " + result.purchase.SKU + "\n Full Response: " + result.purchase.originalJson);
			OnProcessingConsumeProduct(result.purchase);
		} else {
			Debug.Log("Product Cousume Failed : " + result.response.ToString() + " " + result.message);
		}
		
		
	}
	
	private void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
	{


		// Records the purchase with the player's current level as the label and a value of 1.
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("BuyRuby", purchase.SKU, "Level_" + SaveLoad.instance.Get_Level ().ToString (), 1L );

		buyRubyComplete(purchase.orderId);

	}



	private void OnBillingConnected(BillingResult result) {
		// Handlers here are one-shot: each removes itself on its first call.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if(result.isSuccess) {
			SA_Singleton<AndroidInAppPurchaseManager>.instance.RetrieveProducDetails ();
			
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
		}
	}



	private void OnRetrieveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		Debug.Log("product count : " + SA_Singleton<AndroidInAppPurchaseManager>.instance.Inventory.Purchases.Count + " products");
		
		_isInited = true;

		if(result.isSuccess) {
			Debug.Log("Success : Billing init complete inventory contains: " + SA_Singleton<AndroidInAppPurchaseManager>.instance.Inventory.Purchases.Count + " products");
			
		} else {
			Debug.Log("Connection Responce : " + result.response.ToString() + " " + result.message);
			
		}
		
	}



	
	public void buyRuby(string pid, GameObject receiver){
		this.messageReceiver = receiver;
		
		Debug.Log("buyGold : " + pid);
		
		purchase(pid);

	}

	private void buyRubyComplete(string orderId){
		Debug.Log("buyRubyComplete : " + orderId);
		// DontRequireReceiver avoids an error if the receiver lacks BuyRuby_Success; the cancel
		// and failure messages use Unity's default, which requires a receiver.
		messageReceiver.SendMessage("BuyRuby_Success", orderId, SendMessageOptions.DontRequireReceiver );
	}

	private void buyRubyCancel(){

		messageReceiver.SendMessage("BuyRuby_Cancel" );


	}

	private void buyRubyFailed(){
		
		messageReceiver.SendMessage("BuyRuby_Failed" );

		
	}

}
