/*
 * Opens an elevator door when any walking animal comes close and closes it once all are far away.
 * Distances are compared squared, so 3.5 and 5.5 are about 1.87 and 2.35 units. Between those
 * values the state stays unchanged, so the door does not flicker.
 */
using UnityEngine;

public class ElevatorDoor : MonoBehaviour {

    Animation anim;
    bool open;

    protected void Start () {
        anim = transform.GetChild(0).animation;
    }

    protected void Update () {
        // The large start value means that with no animals the door counts as far away and closes.
        float closestDistance = 999999f;

        for(int i=0; i<Managers.walkingAnimalManager.animals.Count; i++){
            Vector3 diff = transform.position - Managers.walkingAnimalManager.animals[i].transform.position;
            float dist = diff.sqrMagnitude;

            if(dist<closestDistance){
                closestDistance=dist;
            }
        }

        if(closestDistance<3.5f){
            if(open==false){
                Open();
            }
        }else if(closestDistance>5.5f){
           if(open){
                Close();
            }
        }
    }

    void Open(){
        anim.Play("open");
        open = true;

        SoundPlayer.Instance.Play(ESound.OpenDoorMetal, transform.position);

    }

    void Close(){
        anim.Play("close");
        open = false;

        SoundPlayer.Instance.Play(ESound.CloseDoorMetal, transform.position);

    }

}
