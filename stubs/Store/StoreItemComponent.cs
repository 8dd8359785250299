// Stands in for the app store billing plug-in's StoreItemComponent: one product of the ItemStore.
using UnityEngine;

public class StoreItemComponent : MonoBehaviour {
	public string ProductId;
	/// <summary>Loca id of the price; the game reads the price from its last "_" part.</summary>
	public string priceLocaId;
}
