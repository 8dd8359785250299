// Stands in for the app store billing plug-in's ItemStore. Nothing is paid here: every amount is 0
// unless a test sets one, a purchase reports invalid, and a restore reports only what has an amount.
using System.Collections.Generic;
using UnityEngine;

public class ItemStore : MonoBehaviour {
	public delegate void OnPurchaseComplete(string _productId, bool _valid);
	public delegate void OnRestoreComplete(string[] _productIds);

	/// <summary>The store's products, each an object with a StoreItemComponent.</summary>
	public List<GameObject> AvailableItems = new List<GameObject>();
	public bool isOnline = true;
	private Dictionary<string, int> amounts = new Dictionary<string, int>();

	public IList<StoreItemComponent> GetAvailableProductsWithoutValidation() {
		List<StoreItemComponent> products = new List<StoreItemComponent>();
		for(int i = 0; i < AvailableItems.Count; i++) {
			StoreItemComponent item = AvailableItems[i].GetComponent<StoreItemComponent>();
			if(item != null) products.Add(item);
		}
		return products;
	}

	public StoreItemComponent FindProduct(string _productId) {
		foreach(StoreItemComponent item in GetAvailableProductsWithoutValidation()) {
			if(item.ProductId == _productId) return item;
		}
		return null;
	}

	public int GetProductAmount(string _productId) {
		int amount;
		amounts.TryGetValue(_productId, out amount);
		return amount;
	}

	/// <summary>For tests only: what the store reports as owned.</summary>
	public void SetProductAmount(string _productId, int _amount) {
		amounts[_productId] = _amount;
	}

	public void PurchaseItem(string _productId, OnPurchaseComplete _callback) {
		Debug.Log("store: purchase of " + _productId + " refused (no billing here)");
		_callback(_productId, false);
	}

	public void RestoreTransactions(OnRestoreComplete _callback) {
		List<string> owned = new List<string>();
		foreach(KeyValuePair<string, int> pair in amounts) {
			if(pair.Value > 0) owned.Add(pair.Key);
		}
		Debug.Log("store: restore reports " + owned.Count + " owned products");
		_callback(owned.ToArray());
	}
}
