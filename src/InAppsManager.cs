using System;
using System.IO;
using UnionAssets.FLE;
using UnityEngine;


/// <summary>
/// Lazy singleton. Constructing it registers every product, hooks the billing events and starts
/// loading the store.
/// </summary>
public class InAppsManager {
    private const string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
	private static InAppsManager instance = null;
	
	public Action<string> OnPurchased;
	public Action<string> OnPurchasedConsumable;
	
	private Action<bool> OnInited;
	
	#region Purchasing constants
	
	private static readonly string
		coins_pack500 = "coins_pack500",
		coins_pack1500 = "coins_pack1500",
		coins_pack3500 = "coins_pack3500",
		coins_pack7500 = "coins_pack7500";
	
	public static readonly string
		remove_ads = "remove_ads",
		cup3 = "cup3", cup4 = "cup4",
		suit3 = "suit3", suit4 = "suit4",
		goggles3 = "goggles3", goggles4 = "goggles4";
	
	public static string[] consumablePurchases = {
		coins_pack500, coins_pack1500, coins_pack3500, coins_pack7500
	};
	
	public static string[] nonConsumablePurchases = {
		goggles3, goggles4, cup3, cup4, suit3, suit4, remove_ads
	};
	
	/// <summary>
	/// Order must be consumablePurchases followed by nonConsumablePurchases, because getSKU maps
	/// members by position.
	/// </summary>
	public enum SKU {
		coins_pack500, coins_pack1500, coins_pack3500, coins_pack7500,
		goggles3, goggles4, cup3, cup4, suit3, suit4,
		remove_ads
	}
	
	#endregion
	
	public static InAppsManager Instance
	{
		get
		{
			return instance ?? (instance = new InAppsManager());
		}
	}
	
	private bool _IsInited = false;
	public bool IsInited
	{
		get { return this._IsInited; }
		// Pending OnInited callbacks run once with the new value, even false, and are then
		// cleared.
		protected set
		{
			_IsInited = value;

			if (OnInited != null)
				OnInited(_IsInited);

			OnInited = null;
		}
	}

	bool SilentMode;

	bool IsRestore;
	protected InAppsManager()
	{
		// Starts silent so the automatic load at startup shows no purchase or restore dialogs.
		SilentMode = true;
		
		foreach (string _item in consumablePurchases) {
			AndroidInAppPurchaseManager.instance.addProduct(_item);
		}
		
		foreach (string _item in nonConsumablePurchases) {
			AndroidInAppPurchaseManager.instance.addProduct(_item);
		}
		
		AndroidInAppPurchaseManager.instance.addEventListener("on_product_purchased", OnProductPurchased);
		AndroidInAppPurchaseManager.instance.addEventListener("on_product_consumed", OnProductConsumed);
		AndroidInAppPurchaseManager.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);
		
		LoadStore();
	}

	public void preloader(bool show = true)
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		if (show)
		{
			Handheld.StartActivityIndicator();
		}
		else
			Handheld.StopActivityIndicator();
		
		// Input is disabled exactly while the spinner shows.
		tk2dUIManager.Instance.InputEnabled = !show;
	}
	
	public string getSKU(SKU aSKU)
	{
		int index = (int)aSKU;
		// The first four members map to consumables at the same index, the rest shift by 4: cup3
		// is 6, giving nonConsumablePurchases[2], "cup3".
		string SKU = index < 4 ? consumablePurchases[index] : nonConsumablePurchases[index - 4];
		return SKU;
	}
	
	public string GetPrice(SKU aSKU)
	{
		return GetPrice(getSKU(aSKU));
	}
	
	/// <summary>
	/// Loads the store with public key
	/// </summary>
	private void LoadStore()
	{
		AndroidInAppPurchaseManager.instance.loadStore(base64EncodedPublicKey);
	}
	
	/// <summary>
	/// purchases product. Don't forget product should be added to product list to make this work
	/// Use AndroidInAppPurchaseManager.instance.addProduct(_productId); to add produc to the list
	/// or use editor's inspector
	/// </summary>
	/// <param name="SKU">product Item SKU</param>
	public void purchase(string SKU)
	{
		if (!UDPBroadcast.IsInternetAvailable) 
		{
			AndroidMessage.Create(string.Empty, "Please check your internet connection");
			return;
		}
		
		// Stays silent while a deferred store load runs. On success the queued callback calls
		// purchase again, which then sends the request.
		SilentMode = true;
		if (!IsInited)
		{
			// Each call made before init queues another callback. A failed load passes false, and
			// the purchase is dropped.
			OnInited += (obj) =>
			{
				if (obj)
				{	// Purchase
					this.purchase(SKU);
				}
			};
			LoadStore();
			return;
		}
		
		// Cleared only once the request is really sent, so dialogs appear for this user action.
		IsRestore = SilentMode = false;
		AndroidInAppPurchaseManager.instance.purchase(SKU);
		// Spinner and blocked input stay until OnProductPurchased calls preloader(false).
		preloader(true);
	}
	
	public void restore()
	{
		if (!UDPBroadcast.IsInternetAvailable) 
		{
			AndroidMessage.Create(string.Empty, "Please check your internet connection");
			return;
		}
		
		// These flags make UpdateStoreData show the "Products were restored" dialog after the
		// product list arrives.
		IsRestore = true;
		SilentMode = false;
		
		if (!IsInited)
		{	// init&restore
			LoadStore();
		}
		else
		{	// restore
			// Fetching product details again leads to UpdateStoreData, which replays every owned
			// product.
			AndroidInAppPurchaseManager.instance.retrieveProducDetails();
			preloader(true);
		}
	}
	
	private void consume(string SKU)
	{
		// Spinner stays until OnProductConsumed hides it.
		preloader(true);
		AndroidInAppPurchaseManager.instance.consume(SKU);
	}

	/// <summary>
	/// Raises the on billing connected event, callback of LoadStore.
	/// </summary>
	/// <param name="e">E.</param>
	private void OnBillingConnected(CEvent e)
	{
		// Code w/o error handling
		BillingResult result = e.data as BillingResult;
		if (result.isSuccess) {
			// Product retrieval is hooked only after a successful billing connection.
			AndroidInAppPurchaseManager.instance.addEventListener("on_retrieve_produc_finished", OnRetrieveProductsFinised);
			AndroidInAppPurchaseManager.instance.retrieveProducDetails();
		} else {
			// Fires pending callbacks with false, so queued purchases are dropped.
			IsInited = false;
			AndroidMessage.Create("Attention", "To make purchase, please, sign in with your google account");
		}
		Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
	}
	
	/// <summary>
	/// Raises the on retrieve products finised event and returns products data also you can use inventory instance to receive that data
	/// </summary>
	/// <param name="e">E.</param>
	private void OnRetrieveProductsFinised(CEvent e)
	{
		BillingResult result = e.data as BillingResult;
		if (result.isSuccess)
		{
			UpdateStoreData();
		}
		else
		{
		}
		// Spinner is hidden whether or not retrieval succeeded.
		preloader(false);
		// Set after UpdateStoreData, so queued purchases run only after owned products have been
		// processed.
		IsInited = result.isSuccess;
	}

	private void UpdateStoreData()
	{
		foreach (GoogleProductTemplate template in AndroidInAppPurchaseManager.instance.inventory.products) {
			Debug.Log("Loaded product: " + template.title);
		}
		
		// Any consumable still owned is consumed again here; the grant follows only after
		// consumption succeeds.
		foreach (string _item in consumablePurchases) {
			if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(_item)) {
				OnProcessingPurchasedProduct(AndroidInAppPurchaseManager.instance.inventory.GetPurchaseDetails(_item));
			}
		}
		
		// Owned non-consumables fire OnPurchased on every load, so handlers must tolerate repeats.
		foreach (string _item in nonConsumablePurchases) {
			if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(_item)){
				OnProcessingPurchasedProduct(AndroidInAppPurchaseManager.instance.inventory.GetPurchaseDetails(_item));
			}
		}
		
		if (IsRestore && !SilentMode)
		{
			AndroidMessage.Create(string.Empty, "Products were restored");
		}
	}
	
	/// <summary>
	/// Raises the on product purched event.
	/// </summary>
	/// <param name="e">E.</param>
	private void OnProductPurchased(CEvent e)
	{
		// Code w/o error handling
		BillingResult result = e.data as BillingResult;
		preloader(false);
		if (result.isSuccess)
		{
			OnProcessingPurchasedProduct(result.purchase);
		}
		else
		{
			if (result.response == 7)
			{
				AndroidMessage.Create("Product Already Owned", "Please restore purchases on the swim shop");
			}else
			if (result.response != -1005)
			{
				AndroidMessage.Create("Product Purchase Failed", result.response.ToString() + " " + result.message);
			}
		}
		Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);
	}
	
	/// <summary>
	/// Raises the on product consumed event.
	/// </summary>
	/// <param name="e">E.</param>
	private void OnProductConsumed(CEvent e)
	{
		// Code w/o error handling
		preloader(false);
		BillingResult result = e.data as BillingResult;
		if (result.isSuccess) {
			OnProcessingConsumeProduct(result.purchase);
		} else {
			AndroidMessage.Create("Product Cousume Failed", result.response.ToString() + " " + result.message);
		}
		Debug.Log("Cousume Responce: " + result.response.ToString() + " " + result.message);
	}

	/// <summary>
	/// Processing action on purchased init(second timish) item
	/// </summary>
	/// <param name="purchase">Purchase.</param>
	void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
	{
		Debug.Log(AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(purchase.SKU).ToString());
		
		// Consumables are not granted here. consume runs first, and the grant happens in
		// OnProcessingConsumeProduct.
		int _purchase_in_cons = Array.IndexOf (consumablePurchases, purchase.SKU);
		if (_purchase_in_cons > -1)
		{
			consume(purchase.SKU);
		}
		
		int _purchase_in_non_cons = Array.IndexOf (nonConsumablePurchases, purchase.SKU);
		if (_purchase_in_non_cons > -1)
		{
			// Thank-you dialog only for user-started purchases, not for restores or silent loads.
			if (!SilentMode && !IsRestore)
				AndroidMessage.Create("Product Purchased", purchase.SKU + " was purchased.\nThank you!");
			
			if(OnPurchased != null)
			{
				OnPurchased(purchase.SKU);
			}
		}
	}

	void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
	{
		if (!SilentMode && !IsRestore)
			AndroidMessage.Create("Product Purchased", purchase.SKU + " was purchased.\nThank you!");
		
		if(OnPurchasedConsumable != null)
		{
			OnPurchasedConsumable(purchase.SKU);
		}
	}
	
	/// <summary>
	/// GetPrice function useful when you need to check shop product price
	/// you need to call this only after inventory is loaded, otherwise it will return null
	/// prices also will be visible in google edit panel 
	/// </summary>
	/// <returns>The price.</returns>
	/// <param name="SKU">string that represents product SKU</param>
	string GetPrice(string SKU)
	{
		// Returns null before the inventory loads and also for a SKU with no product details.
		if (AndroidInAppPurchaseManager.instance.IsInventoryLoaded)
		{
			GoogleProductTemplate tpl = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(SKU);
			if (tpl == null)
				return null;
			// Price comes in micros: "1990000" becomes 1.99, giving "1.99 USD". long.Parse throws
			// on non-numeric text.
			return string.Format("{0} {1}", long.Parse(tpl.priceAmountMicros) * 0.000001, tpl.priceCurrencyCode);
		}
		else
		{
			return null;
		}
	}
	
}
