/*
 * Stores an AnimalType on a GameObject; GetInAppData returns one of these per premium type.
 */
using UnityEngine;

public class AnimalTypeConnection : MonoBehaviour {
	public AnimalType animalType;
}
