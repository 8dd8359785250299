/*
 * Runs the world map level. Start loads the save for the active continent, builds that continent's
 * building and puts unpurchased premium animals into the shop. Init then either starts a new day
 * or shows the arrow over the roof. A new day increments the saved day, fills worldMapQueue with
 * random animals placed on free building spawn positions, and may scatter coins. Collecting an
 * animal moves its data from worldMapQueue to collectedAnimals, and once none remain a building
 * click fades out and leaves the level. Finger drags set a rotation delta that Update applies to
 * the globe and eases toward zero.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class WorldMap : DebugUILevel
{
    public Transform globe;
    public float rotationSensitivity = 60f;
    public MusicTheme music;
    public GameObject arrowPrefab;
    public int maxCollectibles = 2;
    public Transform collectibleContainer;
    public ClickableCoin moneyPrefab;
    public ClickableCoin xpPrefab;

    private WorldBuilding[] buildings;
    private WorldBuilding currentBuilding;

    private Vector3 delta = Vector3.zero;
    /// <summary>
    /// Update lowers this by one per second. While it is 1 or more, Lerp gets t of 0 or less, which
    /// it clamps, so the full delta applies; below 1 the rotation fades linearly to zero.
    /// </summary>
    private float lerpTime = 1f;

    private List<WorldAnimal> animals = new List<WorldAnimal>();
    private Transform arrow;
    /// <summary>
    /// Together with startComplete, this lets Init run only after Start has finished, whichever of
    /// Start and OnSwfReady comes first.
    /// </summary>
    private bool wantsToInit = false;
    private bool startComplete = false;

    /// <summary>
    /// Being static, it keeps its value across loads of this level, so the start popup appears only
    /// on the first visit in a run.
    /// </summary>
    public static bool showStartPopup = true;

    protected override void Start()
    {
		base.Start();

		Game.activeContinent = Continent.Africa;
        Game.Load();

        buildings = FindObjectsOfType<WorldBuilding>();
        for (int i = 0; i < buildings.Length; i++)
        {
            if (buildings[i].continent == Game.activeContinent)
            {
                // Only the first building whose continent matches is kept and initialized.
                currentBuilding = buildings[i];
                currentBuilding.Init();
                break;
            }
        }

        music.FadeIn();
        // Update stays off until Init enables it, so the globe does not turn earlier.
        this.enabled = false;

        AnimalTypeManager atm = Managers.animalTypeManager;
        for (int i=0; i<atm.animalTypes.Length; i++)
        {
            var type = atm.animalTypes[i];
            // Only premium types that have not been bought get a shop animal.
            if (atm.IsPremiumType(type) && !atm.HasPurchasedPremiumType(type))
            {
                CheckInApp(type);
            }
        }


        if (!Application.HasProLicense())
        {
            //no scaleform -> we cannot listen for any of the "screen complete" events to call some delayed coroutines...
            Debug.LogWarning("Init WorldMap without scaleform (no unity pro? :P)");
            Init();
            StopCoroutine("ShowNewsWhenReady");
            ScaleformMovie.strings["BUTTON_NEWS"] = "news";
            ScaleformMovie.strings["NEWS_HEADER"] = "more games from renvefen";
            NewsWrapperScaleform.Show(OnChangeNewsUi, OnButtonClicked);
    }


        if (wantsToInit)
        {
            Init(); //somehow start was called AGAIN! so we need to call "init separately)
        }
        startComplete = true;
    }

    protected override void OnSwfReady()
    {
        base.OnSwfReady();

		StartCoroutine(ShowNewsWhenReady());

        // On the first visit the start popup is shown and Init is not called here. Later visits
        // hide it and call Init at once, or defer it through wantsToInit if Start is still
        // running.
        if (showStartPopup)
        {
            showStartPopup = false;
            if (HospitalMovie.GetInstance() != null)
            {
                HospitalMovie.GetInstance().ShowStartPopup(true);
            }

        }else
        {
            if (HospitalMovie.GetInstance() != null)
            {
                HospitalMovie.GetInstance().ShowStartPopup(false);
            }
            Debug.LogWarning("initializing worldmap because the start popup is not shown anymore");
            if (startComplete)
            {
                Init();
            }else
            {
                wantsToInit = true;
            }
        }
    }

    private static void OnButtonClicked(NewsGUI.ButtonName _buttonName)
    {
        Debug.Log("news button clicked: " + _buttonName);
        SoundPlayer.Instance.Play(ESound.Menu_PopupButton);


        AchievementData ad = Game.GetSaveData().achievementData;
        // The enum's integer value is the index, so clickedButtons needs one slot per ButtonName
        // value.
        ad.clickedButtons[(int)_buttonName]++;

    }

    private void CheckInApp(AnimalType _type)
    {
        if (!Managers.animalTypeManager.HasPurchasedPremiumType(_type))
        {
            InAppShop iaps = GetComponentInChildren<InAppShop>();
            // The shop slot is found by name, for example "container_" plus the lowercased type
            // name.
            Transform container = Utils.FindTransformInChildren(iaps.transform, "container_" + _type.ToString().ToLower());
            GameObject pref = InstantiatePrefab(_type, container);

            WorldAnimal wa = pref.GetComponent<WorldAnimal>();
            wa.isShopAnimal = true;
            wa.animalData.animalType = _type;
        }
    }

	public IEnumerator ShowNewsWhenReady()
    {
        // Polls every 0.01 s until ScaleformMovie.strings holds any entry, then shows the news.
        while (ScaleformMovie.strings.Count == 0)
        {
            yield return new WaitForSeconds(0.01f);
        }

        Debug.Log("show news");
        NewsWrapperScaleform.Show(OnChangeNewsUi, OnButtonClicked);
    }

    


    public void OnChangeNewsUi(bool _newsVisible)
    {
        Debug.Log("change news visibility: " + _newsVisible);

        NewsWrapperScaleform.newsVisible = _newsVisible;

        if (HospitalMovie.GetInstance() != null)
        {
            HospitalMovie.GetInstance().OnNewsSystemVisible(_newsVisible);
        }
        
    }

    public void Init()
    {

        // A completed day starts a new one; otherwise the current animals remain and the arrow is
        // shown.
        if (Managers.animalFactory.IsDayCompleted())
        {
            Debug.Log("starting a new day...");
            StartDay(EventDay.NormalDay);
        }else
        {
            ShowArrow();
        }

        // This gives a short intro spin. With a sensitivity of 60 it is -0.9 degrees per frame at
        // full strength for about one second, since lerpTime 2 keeps t clamped at 0, then it fades
        // over the next second.
        delta.y = -0.015f;
        lerpTime = 2f;
        this.enabled = true;

        NewsWrapperScaleform.Hide();

        Game.GetSaveData().sideviewScrollOffset = 0f;

        Managers.tutorial.enabled = true;
    }

    private void StartDay(EventDay _eventDay)
    {
        SaveData sd = Game.GetSaveData();
        sd.eventDay = _eventDay;
        sd.day++;

        Debug.LogWarning("start day " + sd.day);
        sd.lastAddedTime = 0f;
        // The side view time is raised to at least the game's animal spawn delay, never lowered.
        sd.sideViewTime = Mathf.Max(sd.sideViewTime, Game.GetInstance().animalSpawnDelaySeconds);

        CreateRandomAnimals();

        FloorData[] floors = Game.GetSaveData().floors;
        for (int i = 0; i < floors.Length; i++)
        {
            floors[i].constructionSite = false;
        }

        // Coins appear only from the second day on. The int Random.Range excludes maxCollectibles,
        // so with the default 2 each count is 0 or 1.
        if (sd.day > 1)
        {
            int money = Random.Range(0, maxCollectibles);
            int xp = Random.Range(0, maxCollectibles);
            AddCollectibles(money, xp);
        }
    }

    private void AddCollectibles(int _money, int _xp)
    {
        Debug.Log("AddCollectibles money="+_money+", xp="+_xp);

        List<Transform> spawns = new List<Transform>(collectibleContainer.GetComponentsInChildren<Transform>());
        // GetComponentsInChildren includes the container itself, so it is removed from the spawns.
        spawns.Remove(collectibleContainer); //remove the parent obj!
        for (int i = 0; i < _money; i++)
        {
            AddCoin(ref spawns, CoinType.Money, moneyPrefab);
        }

        for (int i = 0; i < _xp; i++)
        {
            AddCoin(ref spawns, CoinType.XP, xpPrefab);
        }
    }

    /// <summary>
    /// Each spawn is removed after use, so no spot gets two coins. Once the list is empty, further
    /// coins are skipped with a warning.
    /// </summary>
    private void AddCoin(ref List<Transform> _spawns, CoinType _type, ClickableCoin _prefab)
    {
        if (_spawns.Count == 0)
        {
            Debug.LogWarning("could not spawn collectible coin on worldmap because no free spawn pos left");
            return;
        }

        int index = Random.Range(0, _spawns.Count);

        Transform spawn = _spawns[index];
        ClickableCoin inst = (ClickableCoin)Instantiate(_prefab, spawn.position, spawn.rotation);
        inst.coinType = _type;
        inst.coinValue = 1;
        inst.transform.parent = transform;
        _spawns.RemoveAt(index);
    }
    
    /// <summary>
    /// The queue is saved before the animals are placed, so RemoveAnimal can later take each
    /// animal's data out of it.
    /// </summary>
    public static void CreateRandomAnimals()
    {
        WorldMap wm = FindObjectOfType<WorldMap>();

        List<AnimalData> dataQueue = new List<AnimalData>();
        int animalAmount = Game.GetAnimalsPerDay();
        for (int i=0; i<animalAmount; i++)
        {
            AnimalData data = AnimalFactory.CreateRandomAnimal();
            // A null from the factory ends generation early, so the queue may hold fewer than the
            // daily amount.
            if (data == null)
            {
                Debug.LogError("we cannot serve any more animals");
                break;
            }
            dataQueue.Add(data);
        }

        Game.GetSaveData().worldMapQueue = dataQueue.ToArray();
        
        wm.AddAnimalsFromQueue();
    }

    private void AddAnimalsFromQueue()
    {
        AnimalData[] dataQueue = Game.GetSaveData().worldMapQueue;
        for (int i = 0; i < dataQueue.Length; i++)
        {
            // If every spawn is occupied, the container is null and the animal ends up at the
            // scene root.
            Transform container = GetFreeContainer();

            GameObject animalObj = InstantiatePrefab(dataQueue[i].animalType, container);

            WorldAnimal wa = animalObj.GetComponent<WorldAnimal>();
            wa.animalData = dataQueue[i];
            animals.Add(wa);
        }
    }

    private GameObject InstantiatePrefab(AnimalType _animalType, Transform _container)
    {
        // The prefab is loaded from Resources by the enum name under "animalsWorldMap/".
        GameObject prefab = (GameObject)Resources.Load("animalsWorldMap/" + _animalType);
        GameObject animalObj = (GameObject)Instantiate(prefab);
        animalObj.transform.parent = _container;

        // Resetting the local transform makes the animal sit exactly at its container's origin,
        // whatever the prefab's own transform is.
        animalObj.transform.localPosition = Vector3.zero;
        animalObj.transform.localRotation = Quaternion.identity;
        animalObj.transform.localScale = Vector3.one;
        return animalObj;
    }


    private Transform GetFreeContainer()
    {
        for (int i = 0; i < currentBuilding.spawnPositions.Length; i++)
        {
            // A spawn counts as free when it has no children; placed animals are parented to it,
            // which marks it as taken.
            if (currentBuilding.spawnPositions[i].childCount == 0)
            {
                return currentBuilding.spawnPositions[i];
            }
        }

        Debug.LogError("no free animal containers left in world building");
        return null;
    }

    public void RemoveAnimal(WorldAnimal _animal)
    {
        SaveData sd = Game.GetSaveData();

        List<AnimalData> dataQueue = new List<AnimalData>(sd.worldMapQueue);
        dataQueue.Remove(_animal.animalData);
        sd.worldMapQueue = dataQueue.ToArray();

        List<AnimalData> savedQueue = new List<AnimalData> (sd.collectedAnimals);
        savedQueue.Add(_animal.animalData);
        sd.collectedAnimals = savedQueue.ToArray();

        animals.Remove(_animal);
        // DestroyImmediate removes the child at once, so its spawn position reads as free right
        // away.
        DestroyImmediate(_animal.gameObject);

        // Removing the last animal shows the arrow that invites the building click.
        if (animals.Count == 0)
        {
            Debug.Log("all animals removed -> show arrow above the building!");
            ShowArrow();
        }else
        {
            Debug.Log("animals left: " + animals.Count);
        }
    }

    private void ShowArrow()
    {
        arrow = ((GameObject)Instantiate(arrowPrefab)).transform;
        arrow.parent = currentBuilding.GetRoof();
        arrow.localPosition = Vector3.zero;
        arrow.localRotation = Quaternion.identity;
    }

    public void OnWorldBuildingClicked()
    {
        SaveData sd = Game.GetSaveData();
        // The building cannot be used while any placed animal is still uncollected.
        if (animals.Count != 0)
        {
            Debug.LogWarning("world building cannot be clicked until all animals were collected. Remaining: " + animals.Count + " (savegame queue:" + sd.worldMapQueue.Length + ")");
            return;
        }

        StartCoroutine(ContinueDelayed());
        // Disabling the collider stops further clicks from starting the coroutine again.
        currentBuilding.houseColl.enabled = false;
        currentBuilding.enabled = false;

        
        
        sd.worldMapQueue = new AnimalData[0]; //clean map queue
    }



    private IEnumerator ContinueDelayed()
    {
        if (arrow != null)
        {
            Destroy(arrow.gameObject);
        }

        music.FadeOut();

        Fade fade = GetComponent<Fade>();
        fade.FadeToBlack();

        // The wait gives the fade to black and the music fade time to play before the level is
        // left.
        yield return new WaitForSeconds(1.3f);

        OnLeaveLevel();
    }

    private void Update()
    {
        

        // For example, lerpTime 0.5 gives t 0.5, so half of delta is applied this frame.
        Vector3 dR = Vector3.Lerp(delta, Vector3.zero, 1f - lerpTime);
        globe.transform.Rotate(dR * rotationSensitivity, Space.World);

        lerpTime = Mathf.Max(0f, lerpTime - Time.deltaTime);
    }

    public void OnFingerMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
    {
        HospitalMovie hm = HospitalMovie.GetInstance();
        if (hm != null)
        {
            if (hm.GetUiHit())
            {
                //we clicked on swf, do not move globe
                return;
            }
            
        }


        // Horizontal drag turns the globe about the world Y axis, scaled by screen height. A 108
        // px drag on a 1080 px screen gives 0.1, which times 60 is 6 degrees.
        delta.y = _delta.x;
        delta.y /= Screen.height;


        // Each move restarts the easing: full strength for this frame, then a fade over the next
        // second.
        lerpTime = 1f;
    }


    
    
}
