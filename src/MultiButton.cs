/*
 * Dispatches a click by type, either deleting the decoration on the parent's drop zone or entering
 * through the parent's door. The button must sit directly under that object.
 */
using UnityEngine;

public class MultiButton : MonoBehaviour {

    public ButtonType type;

    
    public enum ButtonType{
        DecoDeleteButton,
        EnterDoorButton
    }


    public void OnUserClick () {

        switch(type) {

        case ButtonType.DecoDeleteButton:

            DecoDropZone dd = gameObject.transform.parent.gameObject.GetComponent<DecoDropZone>();

            Debug.Log("removing deco on place: "+dd);

            DecoManager.DeleteDeco(dd);

        break;

        case ButtonType.EnterDoorButton:

            Door d = gameObject.transform.parent.GetComponent<Door>();

            d.LoadLevel();

        break;

        }
    }

}
