using UnityEngine;
using System;

/// <summary>
/// A seat whose occupant is the patient waiting at this treatment room; the enter button opens the
/// room scene.
/// </summary>
public class Door:Seat{

    public Waypoint exit;
    public Animation doorAnim;

    GameObject enterDoorButton;
    AnimalData animalData;
    string currentAni;
    bool firstCheck=true;

    /// <summary>
    /// Assumes exactly one MultiButton child; it is shown only while a patient waits here.
    /// </summary>
    void Awake(){
        enterDoorButton = GetComponentInChildren<MultiButton>().gameObject;
    }


    /// <summary>
    /// Visible once healed (or any later state) or the patient left the room, or while no room is
    /// assigned yet (any -1 id).
    /// </summary>
    public static bool IsAnimalVisible(AnimalData _ad){
        if(_ad.illnessData.state==TreatmentState.LeftRoom || _ad.illnessData.state>=TreatmentState.Healed){
            return true;
        }
        if(_ad.roomData == null || _ad.roomData.roomId==-1 || _ad.roomData.floorId==-1){
            return true;
        }
        return false;
    }


    /// <summary>
    /// Scans all patients each frame for one standing at the end of a path that ends at this door
    /// on this floor.
    /// </summary>
    void Update () {

        AnimalData[] all = Game.GetSaveData().animalData;
        int floorId = GetFloor().floorData.id;

        for(int i=0; i<all.Length; i++){
            AnimalData ad = all[i];

            // wpProgress 1 on the final waypoint index means the path is finished.
            if(ad.wpProgress==1 && ad.startWPId == (ad.waypointData.Length-1)) {

                WPData wp = ad.waypointData[ad.waypointData.Length-1];
                if(wp.waypointId == id && wp.floorId==floorId){



                    //send animal back if he has left the room
                    if(ad.illnessData.state==TreatmentState.LeftRoom ){
                        Debug.Log ("sending animal to door exit");
                        Managers.waypointManager.FindPath(ad, exit);
                    }else{

                        //simple space in hospital: open door and accept animal

                        SetAnimalInDoor(ad);
                        // Only the first matching patient is taken; without a match the door
                        // resets below.
                        return;

                    }

                }
            }
        }

        SetAnimalInDoor(null);

    }


    void SetAnimalInDoor(AnimalData _ad){
        bool inDoor = _ad!=null;
        animalData = _ad;
        enterDoorButton.SetActive(inDoor);
        UpdateDoor(inDoor);
    }


    void UpdateDoor(bool _inside){

        // "open" plays while a patient is at the door, "close" when it is empty.
        string ani = _inside? "open" : "close";
        if(ani!=currentAni){
            currentAni=ani;
            doorAnim[ani].speed=1;
            doorAnim.Play(ani);

            if(!firstCheck) SoundPlayer.Instance.Play(ESound.OpenDoorWood, transform.position);

        }

        // On the first check the clip is frozen at its end so a loaded scene shows the door's
        // resting pose without an animation or sound.
        if(firstCheck){
            doorAnim[currentAni].speed=0;
            doorAnim[currentAni].normalizedTime=1;
            firstCheck=false;
        }

    }


    /// <summary>
    /// Builds the room scene name from floor type, animal type for stationary floors, and
    /// continent, e.g. "stationary_dog_africa" style names.
    /// </summary>
    public void LoadLevel(){

        FloorType floorType = GetFloor().floorData.floorType;
        string fileName = floorType.ToString().ToLower() + "_";

        if(floorType == FloorType.Stationary){
            AnimalType animalType = GetFloor().floorData.animalType;
            fileName +=  animalType.ToString().ToLower() + "_";
        }

        //save data so that the new level gets an animal
        RoomView.animalData = animalData;

        RoomData rd = new RoomData();
        rd.floorType = GetFloor().floorData.floorType;
        rd.floorId = GetFloor().floorData.id;
        rd.roomId = id;
        animalData.roomData = rd;

        // Stops Update from reassigning the patient while the level changes.
        enabled=false;

        string ext = Game.activeContinent.ToString().ToLower();
        Game.ChangeLevel(fileName+ext);

    }

}
