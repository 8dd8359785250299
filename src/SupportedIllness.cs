/*
 * Pairs an illness prefab with one animal type it applies to.
 * TreatmentManager.GetSupportedIllnesses returns a list of these.
 */
using UnityEngine;

[System.Serializable]
public class SupportedIllness
{
    public Illness illness;
    public AnimalType animalType;

    public override string ToString()
    {
        return "[IllnessId="+illness.id+"Animal="+animalType+"]";
    }
}
