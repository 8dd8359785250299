using UnityEngine;


/// <summary>
/// Illness is a prefab that is used to create a queue of treatments.
/// </summary>
public class Illness : MonoBehaviour
{
    /// <summary>
    /// Prefab data for one illness; TreatmentManager loads every prefab under the "illnesses"
    /// resources folder and matches saved illnesses by id.
    /// </summary>
    public int id;
    public string locaId;
    public EventDay eventDay;
    public AnimalType[] animalTypes;
    public int moneyReward;
    public int xpReward;
    public int requiredLevel;
    public Treatment[] treatmentQueue;

    public StatusIcon[] statusIcons;

    public float maxWaitTime = 10;
}
