using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns and stacks floors from the save and handles vertical camera scrolling by finger, arrow
/// keys or scroll targets.
/// </summary>
public class FloorManager:FingerHelper{

    public List<Floor> floors {get;private set;}
    public GameObject constructionSitePrefab;

    public float floorHeight=4;
    public float sensitivity = 4;
    public float arrowScrollSpeed=0.01f;
    public static bool scrollingEnabled=true;

    FloorDummy[] floorDummies;

    List<Floor> m_floors;
    float scroll;
    float lerpTime;

    int numBasementFloors;
    Vector3 cameraStartPos;
    float scrollOffset; //scroll offset between start pos and current scrolled pos
    Transform scrollTarget;

    float totalScroll;   //count up total scrolled on this level: so we know if the player just wanted to scroll or wanted also to press a button etc.


    /// <summary>
    /// Templates are hidden so only clones appear in the building.
    /// </summary>
    public void InitFloors(){

        floorDummies = this.gameObject.GetComponentsInChildren<FloorDummy>(true);
        for(int i=0; i<floorDummies.Length; i++){
            floorDummies[i].gameObject.SetActive(false);
        }

        constructionSitePrefab.SetActive(false);



        SaveData save = Game.GetSaveData();

        //how many floors are in the basement?
        for(int i=0; i<save.floors.Length; i++){
            if(save.floors[i].floorType==FloorType.Entrance){
                numBasementFloors = i+1;
                break;
            }
        }

        floors = new List<Floor>();
        for(int i=0; i<save.floors.Length; i++){

            FloorData fd = save.floors[i];
            Floor floor = SpawnFloor(fd);
            floors.Add(floor);

            SetHeight(floor);
        }

        //setup scrolling
        cameraStartPos = GetComponentInChildren<Camera>().transform.position;
        scrollOffset = Game.GetSaveData().sideviewScrollOffset;

        // Zero is taken as "never saved", so a saved offset of exactly 0 also scrolls to the
        // entrance.
        if(scrollOffset==0){
            Debug.Log ("scroll to entrance because scroll offset is not set");
            Floor entrance = FindFloor(FloorType.Entrance);
            ScrollTo(entrance.transform);

        }

        FloorManager.scrollingEnabled=true;

        // Applies the first scroll at once so floors do not visibly move after loading.
        Update(); //make sure the first scroll is applied immediately: otherwise you'll see floors instanciate and scroll down on level load

        //show/hide already unlocked floors
        if(HospitalMovie.GetInstance()!=null){
            HospitalMovie.GetInstance().UpdateOwnedFloorsInFlash ();
            HospitalMovie.GetInstance().UpdateBuyFloorButton();
        }

    }


    FloorDummy GetFloorPrefab(FloorType _floorType, AnimalType _animalType){

        for(int i=0; i<floorDummies.Length; i++){
            FloorDummy fp = floorDummies[i];
            if(fp.floorType==_floorType && fp.animalType==_animalType){
                return fp;
            }
        }

        Debug.LogError("floor dummy not found for floorType: "+_floorType+" and animalType:"+_animalType);

        return null;

    }


    /// <summary>
    /// Height is relative to the entrance: with 2 basement floors and height 4, index 0 is at -8
    /// and index 3 at 4.
    /// </summary>
    void SetHeight(Floor _floor){

        int idx = GetFloorIndex(_floor);
        float tmpH = (idx - numBasementFloors) * floorHeight;
        _floor.gameObject.transform.position = new Vector3(0, tmpH, 0);

        //name: add floor index as prefix
        string n = _floor.gameObject.name;
        // Replaces the first character of the name, the "n" added at spawn, with the index.
        n = idx+n.Substring(1); //just replace the "n" - which prefixes all floor objects - with the new number
        _floor.gameObject.name = n;

    }



    public Floor InsertFloor(FloorData _fd, bool _addOnTop){

        Floor f = SpawnFloor(_fd);

        // Top floors go below the last floor in the list; the rest go at index 1, right above the
        // bottom floor, which stays put.
        int idx = (_addOnTop)? floors.Count-1 : 1; //could be (0) to add floor at the very bottom, but entrance must stay on the ground

        floors.Insert(idx, f);

        //keep basement count up to date
        if(!_addOnTop){
            numBasementFloors++;
        }

        // Every floor is re-placed because an insert shifts all indices above it.
        for(int i=0; i<floors.Count; i++){
            SetHeight(floors[i]);
        }

        return f;
    }


    public Floor GetFloorById(int _floorId){
        for(int i=0; i<floors.Count; i++){
            if(floors[i].floorData.id == _floorId){
                return floors[i];
            }
        }

        Debug.LogError("floor with id="+_floorId+" not found");

        return null;
    }



    public Floor FindFloor(FloorType _floorType){

        for(int i=0; i<floors.Count; i++){
            if(floors[i].floorData.floorType == _floorType){
                return floors[i];
            }
        }

        Debug.LogError("no floor found of type: "+_floorType);

        return null;

    }

    public bool HasFloor(FloorType _floorType, AnimalType _animalType){

        for(int i=0; i<floors.Count; i++){
            if(floors[i].floorData.floorType == _floorType && floors[i].floorData.animalType==_animalType){
                return true;
            }
        }

        return false;

    }


    //only use this function for adding floors: not for spawning floors! (don't use in managers or HospitalMovie)
    public static FloorData AddFloorInSaveGame(FloorType _floorType, AnimalType _animalType){

        SaveData save = Game.GetSaveData();

        for(int i=0; i<save.floors.Length; i++){
            if(save.floors[i].floorType==_floorType && save.floors[i].animalType==_animalType){
                Debug.LogWarning("floor is already owned (duplicate floors are disabled): floorType="+_floorType+" animalType="+_animalType);
                return null;
            }
        }

        FloorData fd = save.CreateFloorData(_floorType, _animalType, true);

        // Examination, stationary and wait room floors grow upwards; other types go into the
        // basement.
        bool addOnTop = (_floorType==FloorType.Examination || _floorType==FloorType.Stationary || _floorType==FloorType.WaitRoom );
        save.AddFloor(fd, addOnTop);

        return fd;
    }



    /// <summary>
    /// Clones a prefab, swaps the FloorDummy for a Floor, then loads deco and optional construction
    /// site.
    /// </summary>
    Floor SpawnFloor(FloorData _fd){

        FloorDummy fp = GetFloorPrefab(_fd.floorType, _fd.animalType);
        FloorDummy copy = (FloorDummy)GameObject.Instantiate(fp);

        //add floor script
        Floor floor = copy.gameObject.AddComponent<Floor>();
        // Destroy only removes the marker component; the clone lives on as the floor.
        GameObject.Destroy(copy);
        floor.gameObject.SetActive(true);

        //floor name: mark as newly spawned
        floor.gameObject.name = "n_"+floor.gameObject.name;

        //set parent
        floor.gameObject.transform.parent = transform;

        //origin floor data
        floor.floorData = _fd;

        //spawn deco
        DecoManager.LoadDeco(floor);

        //construction site instead of normal floor
        if(_fd.constructionSite){
            GameObject cs = (GameObject)GameObject.Instantiate(constructionSitePrefab);
            cs.SetActive(true);
            cs.transform.parent=floor.gameObject.transform;
            cs.transform.localPosition=Vector3.zero;

            Seat[] seats = floor.gameObject.GetComponentsInChildren<Seat>();
            for(int i=0; i<seats.Length; i++){
                // Construction sites get no seats or deco places so nothing can be used before
                // completion.
                seats[i].gameObject.SetActive(false);
            }

            //disable deco placeholders
            DecoDropZone[] deco = floor.gameObject.GetComponentsInChildren<DecoDropZone>();
            for(int i=0; i<deco.Length; i++){
                deco[i].gameObject.SetActive(false);
            }

        }

        return floor;
    }


    /// <summary>
    /// Counts floors the player can buy now: level and money met, animal type allowed and not owned
    /// yet.
    /// </summary>
    public int GetNumUnpurchasedFloors(){

        if(floors==null){
            Debug.LogWarning("floor manager is not ready");
            return 0;
        }

        //probe possible floors
        List<FloorData> possibleFloors = new List<FloorData>();

        int money = Game.GetSaveData().money;
        int level = Game.GetLevelByXp( Game.GetSaveData().xp );

        foreach(HospitalMovie.FloorPrice fp in Game.GetInstance().floorPrices){

            if(fp.level<=level && fp.money<=money){

                //make sure this animal type is allowed: otherwise skip floor
                if( !Managers.animalTypeManager.IsTypeAllowed(fp.animalType) && fp.animalType!=AnimalType.All ){
                    continue;
                }

                //test if this floor already exists
                if( !HasFloor(fp.floorType, fp.animalType) ){
                    
                    FloorData fd = new FloorData();
                    fd.floorType = fp.floorType;
                    fd.animalType = fp.animalType;
                    possibleFloors.Add(fd);
                }
            }

        }

        for(int i=0; i<possibleFloors.Count; i++){
            Debug.Log ("could purchase floor: "+possibleFloors[i]);
        }

        return possibleFloors.Count;

    }


    void OnEnable(){
        Managers.floorManager=this;
    }


    void OnDisable(){
        // The offset persists so the view returns to the same place.
        if(Game.GetSaveData()!=null){ //might be null because floor manager might be disabled in editor, when pressing stop
            Game.GetSaveData().sideviewScrollOffset=scrollOffset;
        }
    }


    /// <summary>
    /// Delta is divided by screen height so scroll speed is resolution independent.
    /// </summary>
    protected override void OnFingerMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta){
        scroll = _delta.y;
        scroll /=Screen.height ;

        // Restarting the lerp makes the release glide begin from full speed.
        lerpTime = 0;

        scrollTarget = null;

        // Lets callers tell a scroll gesture from a tap.
        totalScroll += Mathf.Abs(scroll);

    }


    protected override void OnFingerUp(int _fingerIndex, Vector2 _fingerPos){
        if(FloorManager.scrollingEnabled==false){
            Debug.Log ("scrolling enabled");
            FloorManager.scrollingEnabled = true;

            ResetScrolling();
        }
    }


    void Update(){

        //keep fingers up to date
        UpdateFingers();

        if(scrollTarget!=null){
            //scroll to target (mouse wheel or gui list click)
            float diff = Camera.main.transform.position.y - scrollTarget.transform.position.y;
            diff*=Time.deltaTime;

            ApplyDelta(diff);
            return;

        }else{

            //fade out scroll value
            if(FloorManager.scrollingEnabled){
                // Decays the last finger delta to zero over about one second.
                float tmpDelta = Mathf.Lerp(scroll, 0, lerpTime);
                lerpTime = Mathf.Clamp01(lerpTime+Time.deltaTime);

                ApplyDelta(tmpDelta);
            }



        }



        //arrow keys
        if( Input.GetKey(KeyCode.DownArrow)){
            ApplyDelta(arrowScrollSpeed);
        }
        if( Input.GetKey(KeyCode.UpArrow)){
            ApplyDelta(-arrowScrollSpeed);
        }


    }


    void ApplyDelta(float _deltaY){

        // Offset is stored relative to the start camera position so clamping and saving use one
        // value.
        Vector3 newPos = cameraStartPos + new Vector3(0, scrollOffset - (_deltaY * sensitivity), 0 );
        newPos=ClampScroll(newPos);

        scrollOffset = newPos.y - cameraStartPos.y;

        Camera.main.transform.position = newPos;

    }



    Vector3 ClampScroll(Vector3 _pos){

        //max floor / min floor
        int min = GetFloorIndex( floors[0] ) - numBasementFloors;
        int max = GetFloorIndex(floors[floors.Count-1]) - numBasementFloors;

        // The lowest stop is one floor above the bottom floor, the highest is the top floor's
        // height.
        _pos.y = Mathf.Clamp(_pos.y, floorHeight*min+floorHeight, floorHeight*max);

        return _pos;

    }


    int GetFloorIndex(Floor _floor){
        return floors.IndexOf(_floor);
    }


    void ResetScrolling(){

        scroll=0;

    }


    public void ScrollTo(Transform _trans){

        Debug.Log("scroll to target: "+_trans);

        scrollTarget = _trans;
        lerpTime = 0;

        ResetScrolling();
    }


    public Transform GetScrollTarget(){
        return scrollTarget;
    }

    public float GetTotalScrollDistance(){
        return totalScroll;
    }


}
