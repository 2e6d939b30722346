// Stand-in for the Android billing plug-in: the store connects, nothing is owned, every purchase answers not paid
// (a failed BillingResult) and no store price is known. Only a test's own TestAnswersPaid = true makes purchases paid.
// As the store does, each call answers on the next frame, not inside the call.
using System.Collections.Generic;
using UnionAssets.FLE;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {

	/// <summary>
	/// FOR TESTS ONLY: while true, purchase answers paid (the product becomes owned) and consume
	/// succeeds for an owned product. Nothing in the game or the start sets it.
	/// </summary>
	public static bool TestAnswersPaid = false;

	/// <summary>Response code of a purchase that was not paid.</summary>
	const int NOT_PAID = 1;
	/// <summary>Response code of consuming a product that is not owned.</summary>
	const int ITEM_NOT_OWNED = 8;

	readonly AndroidInventory _inventory = new AndroidInventory();
	readonly List<CEvent> answers = new List<CEvent>();

	public AndroidInventory inventory { get { return _inventory; } }
	/// <summary>Never: the store's details, prices among them, are not to be had.</summary>
	public bool IsInventoryLoaded { get { return false; } }

	/// <summary>The product is known by its SKU alone: no title or price comes from a store.</summary>
	public void addProduct(string SKU) {
		if (_inventory.GetProductDetails(SKU) == null)
			_inventory.products.Add(new GoogleProductTemplate { SKU = SKU, title = SKU });
	}

	/// <summary>Connects at once: "on_billing_setup_finished" with a successful result.</summary>
	public void loadStore(string base64EncodedPublicKey) {
		dispatch("on_billing_setup_finished", new BillingResult(0, "Setup successful."));
	}

	/// <summary>The inventory answers at once with what is owned; no store price is known.</summary>
	public void retrieveProducDetails() {
		dispatch("on_retrieve_produc_finished", new BillingResult(0, "Inventory loaded."));
	}

	public void purchase(string SKU) {
		if (!TestAnswersPaid) {
			dispatch("on_product_purchased", new BillingResult(NOT_PAID, "Not paid: there is no store payment here."));
			return;
		}
		GooglePurchaseTemplate bought = new GooglePurchaseTemplate(SKU);
		_inventory.purchases.Add(bought);
		dispatch("on_product_purchased", new BillingResult(0, "Purchase successful.", bought));
	}

	public void consume(string SKU) {
		GooglePurchaseTemplate owned = _inventory.GetPurchaseDetails(SKU);
		if (owned == null) {
			dispatch("on_product_consumed", new BillingResult(ITEM_NOT_OWNED, "Item not owned."));
			return;
		}
		_inventory.purchases.Remove(owned);
		dispatch("on_product_consumed", new BillingResult(0, "Consume successful.", owned));
	}

	/// <summary>Keeps the answer for the next frame.</summary>
	new void dispatch(string eventName, object data) {
		answers.Add(new CEvent(eventName, data));
	}

	void Update() {
		CEvent[] due = answers.ToArray();
		answers.Clear();
		foreach (CEvent e in due)
			base.dispatch(e.name, e.data);
	}
}

/// <summary>What the store knows: the added products (no prices) and the owned purchases.</summary>
public class AndroidInventory {
	public readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	public readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public bool IsProductPurchased(string SKU) {
		return GetPurchaseDetails(SKU) != null;
	}

	public GooglePurchaseTemplate GetPurchaseDetails(string SKU) {
		return purchases.Find(p => p.SKU == SKU);
	}

	/// <summary>The added product of that SKU, without a price.</summary>
	public GoogleProductTemplate GetProductDetails(string SKU) {
		return products.Find(p => p.SKU == SKU);
	}
}

/// <summary>The answer of a store call: response 0 is success.</summary>
public class BillingResult {
	public readonly int response;
	public readonly string message;
	public readonly GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null) {
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess { get { return response == 0; } }
}

/// <summary>One owned purchase.</summary>
public class GooglePurchaseTemplate {
	public readonly string SKU;

	public GooglePurchaseTemplate(string SKU) {
		this.SKU = SKU;
	}
}

/// <summary>A product's details: its SKU and title; no price is filled here.</summary>
public class GoogleProductTemplate {
	public string SKU;
	public string title;
	public string priceAmountMicros;
	public string priceCurrencyCode;
}
