/*
 * Builds the stacked building from saved floor data. Init places a base, then one randomly turned
 * floor for each examination floor, then a roof, raising each piece by the running count times
 * floorHeight, and sizes the house collider to match. Clicks go to the world map level, and
 * GetRoof gives the arrow its anchor.
 */
using UnityEngine;



public class WorldBuilding : MonoBehaviour
{
	public Continent continent;
	public BoxCollider houseColl;
	public Transform[] spawnPositions;
	public Transform roofPrefab;
	public Transform floorPrefab;
	public Transform basePrefab;

	public float floorHeight = 0.05f;

	private int floorCount = 0;
	private Transform roof;



	public void Init()
	{
		FloorData[] floors = Game.GetSaveData().floors;
		AddFloor(basePrefab, false);
		for (int i = 0; i < floors.Length; i++)
        {
			if (floors[i].floorType == FloorType.Examination)
            {
				AddFloor(floorPrefab, true);
            }
        }

		roof = AddFloor(roofPrefab, true);
		Vector3 size = houseColl.size;
		// The height is one unit plus two per placed piece, counting base and roof; two
		// examination floors make floorCount 4, giving 9.
		size.y = 1f + floorCount * 2f;
		houseColl.size = size;
	}

	private Transform AddFloor(Transform _floorPrefab, bool _rotate)
    {
		Transform newFloor = Instantiate(_floorPrefab);
		newFloor.parent = this.transform;
		newFloor.localPosition = Vector3.zero;
		newFloor.localRotation = Quaternion.identity;
		newFloor.Translate(0f, floorCount * floorHeight, 0f);

		if (_rotate)
			newFloor.Rotate(0f, Random.Range(0, 4) * 90, 0f);

		Debug.Log("added floor: " + newFloor);
		floorCount++;

		return newFloor;


	}

	public void OnUserClick()
	{
		Debug.Log("clicked world building");

		WorldMap wm = LevelLoader.GetLevel() as WorldMap;
		wm.OnWorldBuildingClicked();
	}

	public Transform GetRoof()
    {
		return roof;
    }
}
