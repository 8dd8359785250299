using System.Linq;
using UnityEngine;



public class Game : MonoBehaviour
{
    public HospitalMovie.FloorPrice[] floorPrices;
    public AnimalType startAnimal;

    public MusicTheme musicBuildMode;
    public MusicTheme atmoOutside;
    public MusicTheme atmoRoom;
    public const string levelWorldMap = "world_map";

    public const string levelSideView = "sideview_";

    private static Game instance;

    public static Continent activeContinent;

    public bool autoSave = true;

    /// <summary>
    /// array contains xp required for each level.
    /// Lowest index must have zero xp!
    /// </summary>
    public int[] xpPerLevel = new int[1];

    public int animalSpawnDelaySeconds = 20;

    /// <summary>
    /// defines how many animals can arive per day, for each level
    /// </summary>
    public int[] numAnimalsPerLevel = new int[1];
    public static bool saveThisFrame = false;

    private void Awake() 
    {
        instance = this;

        #if UNITY_IPHONE
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        #endif

        bool highres = Screen.width > 1024 || Application.isEditor;
    	UnityEngine.Debug.Log("setting highres textures: "+highres);
    	QualitySettings.SetQualityLevel(highres ? 1 : 0);
        
        LevelLoader.LoadLevel(levelWorldMap);

        Managers.tutorial = FindObjectOfType<QuestHandler>();
        Managers.tutorial.enabled = false;
    }
    
    private void Start() 
    {
        FixOrientation();

        HUDFPS fps = (HUDFPS) FindObjectOfType( typeof(HUDFPS) );
        if(fps != null)
        {
            fps.enabled = false;
        }

        Application.targetFrameRate = 60;
    }
    
    

    public static SaveData GetSaveData() {
        return SaveGameHelper.GetSaveData();
    }
    
    public static void Load() {
        // An autosave still pending from the level change is written before the savegame is read.
        SavePending();
        SaveGameHelper.Load();
    }
    
    private void LateUpdate() {
        SavePending();
    }

    private static void SavePending() {
        if (saveThisFrame) {
            saveThisFrame = false;

            SaveGameHelper.Save();
        }
    }
    
    private static void FixOrientation() 
    {
        ScreenOrientation orientation = Screen.orientation;
        if (orientation != ScreenOrientation.LandscapeLeft && orientation != ScreenOrientation.LandscapeRight && orientation != ScreenOrientation.Landscape) {
            Debug.LogWarning("overriding screen orientation: "+Screen.orientation+" -> "+ScreenOrientation.LandscapeLeft);
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }
    
    public static void ChangeLevel(string _levelName) 
    {
        NewsWrapperScaleform.Hide();

        DecoManager.EnableEditMode(false);

        instance.CollectRemainingCoins();

        //autosave
        if (GetInstance().autoSave) 
        {
            saveThisFrame = true;
        }

        if (_levelName == levelWorldMap) 
        {
            Debug.Log("destroy swf because switching from sideview to worldmap");
            HospitalMovie.DestroySwf();
        } 
        else if (HospitalMovie.GetInstance() != null) 
        {
            HospitalMovie.GetInstance().OnLoadingLevel();
            HospitalMovie.GetInstance().UpdateInAppData();
        }

        if(_levelName.Contains(levelSideView))
        {
            SetMusicEnabled(false, true, false);
        }
        else if(_levelName != levelWorldMap)
        {
            SetMusicEnabled(false, false, true);
        }
        else
        {
            SetMusicEnabled(false, false, false);
        }

        LevelLoader.LoadLevel(_levelName);
    }
    
    public static void AddRewards(int _deltaMoney, int _deltaXp, Vector3 _screenPos, Vector3 _soundWorldPos, bool _sound = true) 
    {
        SaveData data = Game.GetSaveData();
        if (data == null) 
        {
            Debug.LogWarning("savedata does not exist (possibly called from OnDestroy?)");
            return;
        }

        //add the money instantly - the player wants his money!
        data.money += _deltaMoney;
        data.xp += _deltaXp;
        
        if (HospitalMovie.GetInstance() != null)
        {
            if (_deltaMoney != 0) 
            {
                if (_sound)
                {
                    SoundPlayer.Instance.Play(ESound.INGAME_COINS, _soundWorldPos);
                }
                HospitalMovie.GetInstance().AddCoin(CoinType.Money, _screenPos, _deltaMoney);
            }

            if (_deltaXp != 0) 
            {
                if (_sound)
                {
                    SoundPlayer.Instance.Play(ESound.INGAME_EXP, _soundWorldPos);
                }
                HospitalMovie.GetInstance().AddCoin(CoinType.XP, _screenPos, _deltaXp);

            }
        }

        LevelUp.TrackXpChange(data.xp - _deltaXp, data.xp);
        
        AchievementSystem.GetInstance().UpdateAchievements();
    }

    public static void AddRewards(int _deltaMoney, int _deltaXp, Vector3 _worldPos, bool _sound = true) 
    {
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(_worldPos);
        screenPosition.y = Screen.height - screenPosition.y;
        AddRewards(_deltaMoney, _deltaXp, screenPosition, _worldPos, _sound);
    }

    public static void AddClickableCoins(int _money, int _xp)
    {
        CoinParticle[] cps = FindObjectsOfType(typeof(CoinParticle)) as CoinParticle[];
        for (int i = 0; i < cps.Length; i++ )
        {
            if (_money > 0 && cps[i].prefab.coinType == CoinType.Money)
            {
                cps[i].AddValue(_money);
            }

            if (_xp > 0 && cps[i].prefab.coinType == CoinType.XP)
            {
                cps[i].AddValue(_xp);
            }
        }

        if (_money > 0 || _xp > 0)
        {
            SoundPlayer.Instance.Play(ESound.MENU_GOLD_SHINE);
        }
    }

    private void OnDestroy() 
    {
        CollectRemainingCoins();
    }
    
    private void CollectRemainingCoins() 
    {
        ClickableCoin[] coins = FindObjectsOfType(typeof(ClickableCoin)) as ClickableCoin[];
        for (int i = 0; i < coins.Length; i++) 
        {
            coins[i].RemoveAndRedeem();
            Destroy(coins[i].gameObject);
        }
    }

    public static int GetLevelByXp(int _xp) 
    {
        for (int i = instance.xpPerLevel.Length - 1; i >= 0; i--) 
        {
            if (_xp >= instance.xpPerLevel[i]) 
            {
                return i;
            }
        }

        return -1;
    }

    public static int GetAnimalsPerDay()
    {
        int currentLevel = GetLevelByXp(GetSaveData().xp);
        currentLevel = Mathf.Min(instance.numAnimalsPerLevel.Length - 1, currentLevel);
        return instance.numAnimalsPerLevel[currentLevel];
    }

    public static void SetMusicEnabled(bool _buildModeEnabled, bool _atmoOutsideEnabled, bool _atmoRoomEnabled)
    {
        Debug.Log("SetMusicEnabled("+_buildModeEnabled+", "+_atmoOutsideEnabled+", "+_atmoRoomEnabled+")");
        if (_buildModeEnabled)
        {
            instance.musicBuildMode.FadeIn();
        }
        else
        {
            instance.musicBuildMode.FadeOut();
        }

        if (_atmoOutsideEnabled)
        {
            instance.atmoOutside.FadeIn();
        }
        else
        {
            instance.atmoOutside.FadeOut();
        }

        if (_atmoRoomEnabled)
        {
            instance.atmoRoom.FadeIn();
        }
        else
        {
            instance.atmoRoom.FadeOut();
        }
    }

    public static Game GetInstance() 
    {
        return instance;
    }

    private void OnApplicationPause(bool _pause) 
    {
        if (!_pause) {
            DailyLogin.OnLogin();

            AchievementSystem.GetInstance().UpdateAchievements();
        }
    }

    public static int GetGameProgress()
    {
        return Game.GetLevelByXp(Game.GetSaveData().xp);
    }
}
