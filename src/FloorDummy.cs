using UnityEngine;

//helper component for floor prefabs (used for floor spawning)
public class FloorDummy:MonoBehaviour{
    public FloorType floorType;
    public AnimalType animalType;
}
