/*
 * Decides which animal types the player may use and unlocks premium types through the ItemStore.
 * Standard types come from allowedStandardTypes, while allowedPremiumTypes is rebuilt by
 * UpdatePremiumAnimalTypes from the store's product amounts. Purchases and restores end in
 * UnlockInApp. UnlockInApp refreshes the premium list, adds an examination floor for the type to
 * the save, logs analytics for new purchases and removes the matching animal from the in-app cage.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnimalTypeManager : MonoBehaviour
{
	public AnimalType[] animalTypes;
	public AnimalType[] allowedStandardTypes;
	public AnimalType[] allowedPremiumTypes;

	void Awake()
	{
		Managers.animalTypeManager = this;
	}

	/// <summary>
	/// Allowed means listed as standard or currently in allowedPremiumTypes, so the answer for a
	/// premium type changes only after UpdatePremiumAnimalTypes.
	/// </summary>
	public bool IsTypeAllowed(AnimalType _type)
	{
		for (int i = 0; i < allowedStandardTypes.Length; i++)
		{
			if (_type == allowedStandardTypes[i])
				return true;
		}

		return HasPurchasedPremiumType(_type);
	}
	
	public bool HasPurchasedPremiumType(AnimalType _type)
	{
		for (int i = 0; i < allowedPremiumTypes.Length; i++)
		{
			if (allowedPremiumTypes[i] == _type)
				return true;
		}

		return false;
	}

	/// <summary>
	/// A type counts as premium when it is in animalTypes and not among the standard types; types
	/// missing from animalTypes are never premium.
	/// </summary>
	public bool IsPremiumType(AnimalType _type)
	{
		// is this a premium type?
		bool found = false;
		for (int i = 0; i < animalTypes.Length; i++)
		{
			if (_type == animalTypes[i])
			{
				found = true;
			}
		}
		if (!found)
			return false;

		// return false if the type is standard
		for (int i = 0; i < allowedStandardTypes.Length; i++)
		{
			if (_type == allowedStandardTypes[i])
				return false;
		}

		return true;
	}

	/// <summary>
	/// Standard types come first, then premium ones; a type in both lists appears twice.
	/// </summary>
	public List<AnimalType> GetAllowedAnimalTypes()
	{
		List<AnimalType> types = new List<AnimalType>();

		for (int i = 0; i < allowedStandardTypes.Length; i++)
		{
			types.Add(allowedStandardTypes[i]);
		}

		for (int i = 0; i < allowedPremiumTypes.Length; i++)
		{
			types.Add(allowedPremiumTypes[i]);
		}

		return types;
	}

	/// <summary>
	/// Replaces allowedPremiumTypes with every entry of animalTypes whose store product has an
	/// amount above zero; a type with no product, or no store, is dropped.
	/// </summary>
	public void UpdatePremiumAnimalTypes()
	{
		List<AnimalType> types = new List<AnimalType>();

		for (int i = 0; i < animalTypes.Length; i++)
		{
			bool avail = IsProductAvailable(animalTypes[i]);
			Debug.Log("product available by shop (" + animalTypes[i] + "): " + avail);

			if (avail)
			{
				types.Add(animalTypes[i]);
			}
		}

		allowedPremiumTypes = types.ToArray();
	}

	/// <summary>
	/// Finds the first store product whose AnimalTypeConnection matches the type and reports
	/// whether its amount is above zero; products without that component are logged and skipped.
	/// </summary>
	bool IsProductAvailable(AnimalType type)
	{
		ItemStore store = FindObjectOfType(typeof(ItemStore)) as ItemStore;
		if (null == store)
		{
			Debug.LogError("no store, cannot use any premium animals");
			return false;
		}

		IList<StoreItemComponent> products = store.GetAvailableProductsWithoutValidation();
		for (int i = 0; i < products.Count; i++)
		{
			AnimalTypeConnection typeConnection = products[i].GetComponent(typeof(AnimalTypeConnection)) as AnimalTypeConnection;

			if (typeConnection != null)
			{
				if (typeConnection.animalType == type)
				{
					int amount = store.GetProductAmount(products[i].ProductId);
					Debug.Log("amount of animaltype " + type + ": " + amount);
					return amount > 0;
				}
			}
			else
			{
				Debug.LogError("typeConnection is null");
			}
		}

		Debug.Log("animaltype not found, cannot use this premium animal: " + type + " (or animal is not premium)");
		return false;
	}

	/// <summary>
	/// Buys the first available store item whose AnimalTypeConnection matches; the result arrives
	/// later in OnPurchaseComplete.
	/// </summary>
	public void BuyAnimalType(AnimalType _animalType)
	{
		Debug.Log("buy animal: " + _animalType);

		ItemStore store = FindObjectOfType(typeof(ItemStore)) as ItemStore;

		for (int i = 0; i < store.AvailableItems.Count; i++)
		{
			GameObject item = store.AvailableItems[i];

			AnimalTypeConnection conn = item.GetComponent(typeof(AnimalTypeConnection)) as AnimalTypeConnection;

			if (conn.animalType == _animalType)
			{
				Debug.Log("purchasing animaltype via itemstore: " + _animalType);
				StoreItemComponent storeItem = item.GetComponent(typeof(StoreItemComponent)) as StoreItemComponent;
				store.PurchaseItem(storeItem.ProductId, new ItemStore.OnPurchaseComplete(OnPurchaseComplete));
				return;
			}
		}

		Debug.LogError("animaltype cannot be purchased because there is no item for animaltype: " + _animalType);
	}

    /// <summary>
    /// Returns the AnimalTypeConnection of the first available store item for the type, or null
    /// with an error log.
    /// </summary>
    public AnimalTypeConnection GetInAppData(AnimalType _animalType)
    {
        ItemStore store = FindObjectOfType(typeof(ItemStore)) as ItemStore;

        for (int i = 0; i < store.AvailableItems.Count; i++)
        {
            GameObject item = store.AvailableItems[i];

            AnimalTypeConnection conn = item.GetComponent(typeof(AnimalTypeConnection)) as AnimalTypeConnection;

            if (conn.animalType == _animalType)
            {
                return conn;
            }
        }
        
        Debug.LogError("AnimalTypeConnection not found for animalType=" + _animalType);
        return null;
    }
	
	/// <summary>
	/// Invalid purchases unlock nothing.
	/// </summary>
	static void OnPurchaseComplete(string _productId, bool _valid)
	{
		Debug.Log("completed purchase: " + _productId + " valid:" + _valid);

        if (!_valid)
			return;

		UnlockInApp(_productId, false);
	}

	static void UnlockInApp(string _productId, bool _isRestore)
	{
		if (String.IsNullOrEmpty(_productId))
		{
			Debug.LogWarning("UnlockInApp called for empty product id");
			return;
		}

		ItemStore store = FindObjectOfType(typeof(ItemStore)) as ItemStore;
		StoreItemComponent item = store.FindProduct(_productId);
		if (item == null)
		{
			Debug.LogError("cannot unlock inapp, item store component is null for productId="+_productId);
			return;
		}

		AnimalType animalType = (item.GetComponent(typeof(AnimalTypeConnection)) as AnimalTypeConnection).animalType;
		
		// A restored product whose type is already allowed is skipped, so restoring twice does not
		// add a second floor.
		if (_isRestore && Managers.animalTypeManager.IsTypeAllowed(animalType))
		{
			Debug.LogError("skipping restore because inapp way apparently unlocked before");
			return;
		}

		Managers.animalTypeManager.UpdatePremiumAnimalTypes(); // also updates allowed types

		if (HospitalMovie.GetInstance() != null)
			HospitalMovie.GetInstance().UpdateInAppData();
		
		FloorManager.AddFloorInSaveGame(FloorType.Examination, animalType);

		Debug.Log("unlocked inapp and added floor: " + _productId + " (" + animalType + ")");

		// Analytics events are sent only for new purchases, not for restores.
		if (!_isRestore)
		{
			FlurryHandler.LogEvent("InApps_Bought", "IAP", "IAP_" + animalType);
            
            string groupCol = Game.GetGameProgress().ToString();

            FlurryHandler.LogEvent("InApp_Level", "IAP_" + animalType + "_Bought", groupCol);
        }

        // remove the animal from the inapp cage

        InAppShop shop = FindObjectOfType(typeof(InAppShop)) as InAppShop;
		if (shop == null)
		{
			Debug.LogWarning("animal could not be removed from inapp cage");
			return;
		}

		// Only the first caged animal of the bought type is destroyed.
		WorldAnimal[] animals = shop.GetComponentsInChildren<WorldAnimal>();

		for (int i = 0; i < animals.Length; i++)
		{
			if (animals[i].animalData.animalType == animalType)
			{
				Debug.Log("removing animal from inapp cage: " + animals[i]);
				
				Destroy(animals[i].gameObject);
				return;
			}
		}
	}


	/// <summary>
	/// Asks the store to restore earlier transactions; each returned product id then goes through
	/// UnlockInApp as a restore.
	/// </summary>
	public void RestoreInApps()
	{
		ItemStore store = FindObjectOfType(typeof(ItemStore)) as ItemStore;
		store.RestoreTransactions(new ItemStore.OnRestoreComplete(OnRestoreComplete));
	}

	static void OnRestoreComplete(string[] productIds)
	{
		Debug.Log("restore completed");

		for (int i = 0; i < productIds.Length; i++)
		{
			UnlockInApp(productIds[i], true);
		}
	}
}
