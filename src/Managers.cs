/*
 * Static registry of shared manager instances. A field stays null until it is assigned, for
 * example treatmentManager in TreatmentManager.OnEnable and tutorial in Game.Awake.
 */
using UnityEngine;

public class Managers : MonoBehaviour 
{
    public static TreatmentManager treatmentManager;
    public static AnimalFactory animalFactory;
    public static AnimalTypeManager animalTypeManager;
    public static QuestHandler tutorial;
    public static WalkingAnimalManager walkingAnimalManager;
    public static FloorManager floorManager;
    public static WaypointManager waypointManager;
    public static DecoManager decoManager;
}
