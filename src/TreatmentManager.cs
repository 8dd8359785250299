/*
 * Loads the Illness prefabs, reports which illness and animal pairs are currently offered, and
 * moves an animal through its illness's treatment queue. GetSupportedIllnesses filters by the
 * save's event day and level and, unless told otherwise, needs a matching floor for every
 * treatment step. It parks the save's floor array in a field for CanServeIllness and HasFloor and
 * clears it afterwards. CompleteTreatment advances to the next step and then ends the treatment,
 * sends the animal out of the room, or starts the next minigame after a one-second delay.
 */
using System.Collections.Generic;
using UnityEngine;




public class TreatmentManager : MonoBehaviour 
{
    /// <summary>
    /// Registers itself on enable so that other scripts, LevelUp included, can reach it through
    /// Managers.
    /// </summary>
    public void OnEnable()
    {
        Managers.treatmentManager = this;
    }

    public void Awake()
    {
        // Every asset under a Resources folder named "illnesses" is expected to be a GameObject
        // carrying an Illness component.
        Object[] objects = Resources.LoadAll("illnesses");
        Debug.Log("found illnesses: "+objects.Length);
        illnesses = new Illness[objects.Length];
        for (int i = 0; i < objects.Length; i++)
        {
            illnesses[i] = (objects[i] as GameObject).GetComponent<Illness>();
        }
    }

    /// <summary>
    /// returns specific combinations of illness and animalType.
    /// Example return value: [scratch sheep, scratch rabbit, ...]
    /// </summary>
    /// <param name="_floorOnlyNeedsToBeUnlocked">
    /// A <see cref="System.Boolean"/>
    /// </param>
    /// <returns>
    /// A list of <see cref="SupportedIllness"/>
    /// </returns>
    public List<SupportedIllness> GetSupportedIllnesses(bool _floorOnlyNeedsToBeUnlocked = false) 
    {
        // The floors field is valid only during this call; HasFloor reads it.
        floors = Game.GetSaveData().floors;
        int level = Game.GetLevelByXp(Game.GetSaveData().xp);

        List<SupportedIllness> retVal = new List<SupportedIllness>();
        
        EventDay day = Game.GetSaveData().eventDay;

        for (int i = 0; i < illnesses.Length; i++) 
        {
            Illness ill = illnesses[i];
            // Each animal type listed on an illness gives its own entry, for example scratch with
            // sheep and scratch with rabbit.
            for (int k = 0; k < ill.animalTypes.Length; k++) 
            {
                // An illness is offered only on the event day it is tagged with and only at or
                // above its required level.
                if (ill.eventDay != day) 
                {
                    continue;
                }

                if (ill.requiredLevel > level)
                {
                    continue;
                }

                AnimalType animalType = ill.animalTypes[k];
                
                // Passing true skips the floor check, so an illness counts as soon as the level
                // and event day allow it.
                if (_floorOnlyNeedsToBeUnlocked || CanServeIllness(ill, animalType))
                {
                    SupportedIllness si = new SupportedIllness();
                    si.animalType = animalType;
                    si.illness = ill;
                    retVal.Add(si);
                }
            }
        }

        floors = null;
        
        return retVal;
    }

    /// <summary>
    /// Returns true only if every treatment step's floor type exists with either this animal type
    /// or AnimalType.All. An empty queue returns true.
    /// </summary>
    private bool CanServeIllness(Illness _illness, AnimalType _animalType) 
    {
        for (int i = 0; i < _illness.treatmentQueue.Length; i++) 
        {
            if (!HasFloor(_illness.treatmentQueue[i].floorType, _animalType)) 
            {
                return false;
            }
        }

        return true;
    }

    private bool HasFloor(FloorType _ft, AnimalType _at) 
    {
        for (int i = 0; i < floors.Length; i++) 
        {
            if (floors[i].floorType == _ft) 
            {
                if (floors[i].animalType == AnimalType.All || floors[i].animalType == _at) 
                {
                    return true;
                }
            }
        }
        
        return false;
    }
    
    public Illness GetIllnessById(int _id) 
    {
        for (int i = 0; i < illnesses.Length; i++) 
        {
            if (illnesses[i].id == _id) 
            {
                return illnesses[i];
            }
        }

        Debug.LogError("illness with id="+_id+" does not exist!");
        return null;
    }
    
    /// <summary>
    /// Expects the animal's illnessId to match a loaded illness. The result is null when no step is
    /// active.
    /// </summary>
    public Treatment GetCurrentTreatment(AnimalData _ad) 
    {
        Illness i = GetIllnessById(_ad.illnessData.illnessId);
        
        int index = _ad.illnessData.activeTreatmentIndex;
        if(index == -1 || index >= i.treatmentQueue.Length) 
        {
            return null;
        }

        return i.treatmentQueue[index];
    }
    
    public void CompleteTreatment(AnimalData _ad) 
    {
        Debug.LogWarning("TreatmentManager.CompleteTreatment");

        if (_ad == null) {
            Debug.LogWarning("animaldata null in CompleteTreatment");
            return;
        }

        Debug.Log("next treatment for animal: "+_ad.id);
        
        // The index moves forward before the lookup. After the last step it equals the queue
        // length, so the lookup returns null and the animal counts as healed. With a two-step
        // queue, index 1 becomes 2, which gives null, which means healed.
        _ad.illnessData.activeTreatmentIndex ++;
        Treatment nextTreatment = GetCurrentTreatment(_ad);

        // The clipboard icon is refreshed only when the animal leaves this room, either healed or
        // because the next step is on another floor.
        if (nextTreatment == null || nextTreatment.floorType != _ad.roomData.floorType) 
        {
            if (HospitalMovie.GetInstance() != null) 
            {
                HospitalMovie.GetInstance().UpdateStatusIconOnClipBoard(_ad);
            }
        }

        //if there is no more treatment - healed!
        if (nextTreatment == null) 
        {
            Debug.LogWarning("last treatment completed!!! (animal will leave now)");
            ReadyToLeave(_ad, true);
            return;
        }

        if (nextTreatment.floorType == _ad.roomData.floorType) 
        {                
            Debug.LogWarning("continue in the same room: show next treatment minigame (with delay)");
            StartCoroutine(StartNextTreatmentDelayed());
        }
        else
        {
            Debug.LogWarning("leave room");
            ReadyToLeave(_ad, false);
        }
    }

    /// <summary>
    /// Marks the animal as healed or as having left the room, clears RoomView's static current
    /// animal, and blinks the home button.
    /// </summary>
    private void ReadyToLeave(AnimalData _ad, bool _healed)
    {
        _ad.illnessData.state = _healed 
            ? TreatmentState.Healed
            : TreatmentState.LeftRoom;


        RoomView.animalData = null;

        if (HospitalMovie.GetInstance() != null) 
        {
            HospitalMovie.GetInstance().BlinkHomeButton();
        }
    }

    /// <summary>
    /// Waits one second before starting the next minigame. If the loaded level is no longer a
    /// RoomView by then, nothing starts.
    /// </summary>
    private System.Collections.IEnumerator StartNextTreatmentDelayed() 
    {
        yield return new WaitForSeconds(1);
        
        RoomView room = LevelLoader.GetLevel() as RoomView;
        if (room != null) 
        {
            room.StartTreatmentInFlash();
        }
    }

    private Illness[] illnesses;
    private FloorData[] floors;
}
