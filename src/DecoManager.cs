/*
 * Keeps a table of decoration entries with price and required level, and places, charges for,
 * removes and reloads decoration models on the drop zones of hospital floors. A drag ends in
 * OnItemDropped, which finds the drop zone under the point; BuyDeco then writes the item into that
 * floor's save slot and charges its price, and ShowDeco builds the model. LoadDeco rebuilds models
 * from the saved slots whenever a floor is spawned. A static edit-mode flag, set by
 * EnableEditMode, decides whether drop zones are active and whether animals, seats and their doors
 * can be clicked.
 */
using UnityEngine;

public class DecoManager:MonoBehaviour {

    /// <summary>
    /// Static so that zones on floors spawned later by LoadDeco pick up the current mode.
    /// </summary>
    private static bool editMode = false;

    public DecoData[] deco;

    
    public void OnEnable(){
        // Static OnItemDropped reaches the instance-only BuyDeco and price table through this
        // registration.
        Managers.decoManager =this;
    }
    

    void Start(){
        // Starting in normal mode restores camera culling, seat colliders and animal interaction
        // at scene start.
        EnableEditMode(false);
    }

    /// <summary>
    /// Linear search that returns the first entry with a matching item, or null when the table has
    /// none.
    /// </summary>
    public DecoData GetDecoData(DecoItem _decoItem){
        for(int i=0; i<deco.Length; i++){
            if(deco[i].decoItem==_decoItem){
                return deco[i];
            }
        }
        return null;
    }

    public static void ShowDeco(DecoItem _item, DecoDropZone _place){

        // An empty slot returns before any model is destroyed.
        if(_item==DecoItem.NONE){
            return;
        }

        if(_place.model!=null){
            MonoBehaviour.DestroyImmediate(_place.model);
        }

        // The prefab path is the enum member's name, so an item named X loads "decoration/X".
        string res = _item.ToString();
        GameObject p = (GameObject)Resources.Load("decoration/"+res);
        // On a missing prefab it logs and returns without calling UpdateVisibility.
        if(p==null){
            Debug.LogError ("could not load decoration prefab: "+res);
            return;
        }
        GameObject go = (GameObject)GameObject.Instantiate(p);
        // Parenting at local zero puts the model exactly on the zone and makes it move with the
        // floor.
        go.transform.parent=_place.gameObject.transform;
        go.transform.localPosition=Vector3.zero;
        _place.model = go;

        _place.UpdateVisibility();

    }


    public static void DeleteDeco(DecoDropZone _place){

        // Clearing the save slot means LoadDeco shows nothing here when the floor is rebuilt.
        FloorData fd = _place.GetFloor().floorData;
        fd.deco[_place.index]=DecoItem.NONE;
        GameObject.Destroy(_place.model);
        _place.model=null;

        //show placeholder for removed deco
        _place.UpdateVisibility();

        SoundPlayer.Instance.Play(ESound.FlowerPotPlaced, _place.gameObject.transform.position);

    }


    /// <summary>
    /// Only records and charges; OnItemDropped calls ShowDeco afterwards to create the model.
    /// </summary>
    void BuyDeco(DecoDropZone _place, DecoItem _item){

        FloorData fd = _place.GetFloor().floorData;
        fd.deco[_place.index]=_item;

        int price = GetDecoData(_item).price;
        // A negative reward amount deducts the price.
        Game.AddRewards(-price, 1, _place.gameObject.transform.position, true);
        SoundPlayer.Instance.Play(ESound.FlowerPotPlaced, _place.gameObject.transform.position);

    }


    public static void LoadDeco(Floor _f){

        // Without includeInactive, only zones active at this moment are found.
        DecoDropZone[] places = _f.gameObject.GetComponentsInChildren<DecoDropZone>();
        foreach(DecoDropZone p in places){

            // Each zone's index selects its own slot in the floor's deco array.
            DecoItem item = _f.floorData.deco[p.index];

            ShowDeco(item, p);
            p.enabled = editMode;

        }

    }


    public static void EnableEditMode(bool _enabled){

        Debug.Log ("Deco EnableEditMode: "+_enabled);

        DecoManager.editMode = _enabled;

        DecoDropZone[] p = GameObject.FindObjectsOfType<DecoDropZone>();
        for(int i=0; i<p.Length; i++){
            p[i].enabled = _enabled;
        }


        //disable clicks on animals and seats
        WalkingAnimal.interactionEnabled=!_enabled;

        Camera cam = Camera.main;
        // Without a main camera the method stops here, so layer culling, seat colliders and the
        // animals' SetStuffEnabled are left unchanged.
        if(cam==null){
            return;
        }

        //disable clicking of animals: move them to invisible layer
        float[] dist = cam.layerCullDistances;
        // A cull distance of 0.1 keeps nearly every object on the layer from rendering; 100 sets a
        // fixed 100-unit limit again.
        dist[ WalkingAnimal.GetAnimalLayer() ] = _enabled? 0.1f : 100;

        //disable clicking of Seat: move them to invisible layer
        dist[ LayerMask.NameToLayer("Seat")] = _enabled? 0.1f : 100;

        // The cull distance array is read as a copy, so the edited array has to be written back.
        cam.layerCullDistances=dist;




        //disable trigger collider of seats
        Seat[] chairs = GameObject.FindObjectsOfType<Seat>();
        for(int i=0; i<chairs.Length; i++){
            Collider c = chairs[i].gameObject.GetComponentInChildren<Collider>();
            if(c!=null){
                c.enabled = !_enabled;
            }
        }


        //close all doors if in edit mode
        if(Managers.walkingAnimalManager!=null){
            System.Collections.Generic.List<WalkingAnimal> animals = Managers.walkingAnimalManager.animals;
            for(int i=0; i<animals.Count; i++){
                animals[i].SetStuffEnabled(!_enabled);
            }
        }

    }



    public static void OnItemDropped(DecoItem _item, int _x, int _y){

        // Flips y from a top-origin position to Unity's bottom-origin screen space: with a
        // 600-pixel screen, 100 becomes 500.
        _y = Screen.height-_y;
        Debug.Log("Deco OnItemDropped: "+_item+" at pos "+_x +"/"+_y );

        GameObject clickedObject = ClickRayCast.GetObjectUnderPoint(_x, _y);

        Debug.Log("clicked "+clickedObject);

        if(clickedObject!=null){
            DecoDropZone dropZone = clickedObject.GetComponent<DecoDropZone>();
            // A drop anywhere other than a drop zone charges nothing and shows nothing.
            if(dropZone!=null){
                //perform buy deco
                DecoManager dm = Managers.decoManager;
                dm.BuyDeco(dropZone, _item);

                ShowDeco(_item, dropZone);
            }
        }

    }


    /// <summary>
    /// True when at least one entry fits both the current money and the level derived from xp; an
    /// empty table gives false.
    /// </summary>
    public bool CanAffordCheapestDeco(){

        int money = Game.GetSaveData().money;
        int level = Game.GetLevelByXp(Game.GetSaveData().xp);

        for(int i=0; i<deco.Length; i++){
            if(deco[i].price<=money && deco[i].requiredLevel<=level){
                return true;
            }
        }

        return false;
    }


    void OnDestroy(){

        //make sure we're in normal mode: otherwise deco drop collider will mess up all colliders (like for animals)
        EnableEditMode(false);

    }


    public static bool IsEditModeActive(){
        return editMode;
    }

}
