/*
 * Sends one status icon per animal to the HospitalMovie interface in an endless coroutine, started
 * only if that interface exists. Each round clears the icon list. It then fills one slot per
 * animal with its movement state, the floor type of its current waypoint and whether it is the
 * selected animal, and pushes the list.
 */
using System.Collections;
using UnityEngine;

/*
 * Updates flash movement icons
 * All values are copied from scripts - so the flash part is inactive most of the time (you can activate it in HospitalMovie prefab)
 */
public class MovementIconHelper:MonoBehaviour{


    void Start(){
        if(HospitalMovie.GetInstance()!=null){
            StartCoroutine(UpdateIcons());
        }
    }


    IEnumerator UpdateIcons(){

        while(true){

            HospitalMovie.movementIcons.ClearElements();

            AnimalData[] animals = Game.GetSaveData().animalData;
            for(int i=0; i<animals.Length; i++){

                AnimalData ad = animals[i];

                MovementState state = GetState(ad);

                HospitalMovie.MovementIcon data = new HospitalMovie.MovementIcon();
                data.animalId = ad.id;
                data.animalType = ad.animalType;
                data.movementState = state;

                // find floor type
                if(ad.startWPId<=ad.waypointData.Length-1){
                    WPData wp = ad.waypointData[ad.startWPId];

                    Floor f = Managers.floorManager.GetFloorById(wp.floorId);
                    if(f!=null){
                        data.floorType = f.floorData.floorType;
                    }
                }

                WalkingAnimal activeAnimal = Managers.walkingAnimalManager.GetActiveAnimal();
                data.selected = activeAnimal!=null && activeAnimal.animalData.id==ad.id;

                // The slot number is the animal's position in the save array.
                HospitalMovie.movementIcons.SetElement( (uint)i, HospitalMovie.GetInstance().MovementIconToValue(data) );

                //short pause between icons
                yield return new WaitForSeconds(0.02f);

            }
            HospitalMovie.GetInstance().UpdateMovementIcons();

            //pause between update rounds
            yield return new WaitForSeconds( 0.1f );

        }

    }


    /// <summary>
    /// Checked in order: walking first, then the waiting and left-room states, then a wrong floor,
    /// otherwise idle on the correct floor.
    /// </summary>
    MovementState GetState(AnimalData _ad){

        //walking state?
        if( !HasReachedPathEnd(_ad)){
            return MovementState.Walking;
        }

        WalkingAnimal animal = Managers.walkingAnimalManager.GetAnimal(_ad.id);
        if(animal!=null){

            //check if waiting at entrance
            if(animal.animalData.illnessData.state==TreatmentState.Waiting){
                return MovementState.WaitingAtEntrance;
            }else if(animal.animalData.illnessData.state==TreatmentState.LeftRoom){
                return MovementState.WaitingLeftRoom;
            }else if(animal.IsInWrongFloor()){
                return MovementState.WrongFloor;
            }
        }

        return MovementState.IdleInCorrectFloor;
    }


    /// <summary>
    /// Reached only when progress is exactly 1 and the start waypoint is the last one or beyond.
    /// </summary>
    bool HasReachedPathEnd(AnimalData _ad){
        bool result = _ad.wpProgress==1f;
        bool isLastWaypoint = _ad.startWPId>=_ad.waypointData.Length-1;

        return result && isLastWaypoint;
    }



}
