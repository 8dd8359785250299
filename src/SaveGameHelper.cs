using UnityEngine;




/// <summary>
/// Holds the single live savegame; others reach it through Game.GetSaveData.
/// </summary>
public class SaveGameHelper : MonoBehaviour 
{
    private const string saveGameFileName = "hospital.sav";
    [SerializeField]
    private SaveData saveGame;
    private static SaveGameHelper instance;
    
    /// <summary>
    /// Instance is set in the constructor, so it exists even before Awake runs.
    /// </summary>
    public SaveGameHelper() 
    {
        instance = this;
    }

    /// <summary>
    /// Returns null while no save is loaded, and callers must handle that.
    /// </summary>
    public static SaveData GetSaveData() 
    {
        if (instance == null || instance.saveGame == null) 
        {
            Debug.LogWarning("accessing savedata which is not set yet, or already deleted");
            return null;
        }
        
        return instance.saveGame;
    }

    /// <summary>
    /// used by new game button.
    /// Deletes the stored savegame and loads a new empty one.
    /// </summary>
    public static void DeleteSaveData()
    {
        SaveGameManager.DeleteSaveGame(saveGameFileName);

        Load();
    }
    
    /// <summary>
    /// Order matters: the savegame is assigned first, then premium types are updated, then
    /// migration runs, and only then is the tutorial quest restored from the migrated id.
    /// </summary>
    public static void Load() 
    {
        // Cleared first so failures during loading leave no stale savegame.
        instance.saveGame = null;

        //note: it could be that we have another savegame pending to be saved
        //so this would possibly replace the wrong savegame!

        Debug.Log("loading savegame");
        SaveData realSaveData = SaveGameManager.LoadSaveGame(saveGameFileName, typeof(SaveData)) as SaveData;
        if (realSaveData == null) 
        {
            Debug.Log("no savegame found - creating new one!");
            // A new SaveData has no floors; migration creates the starting ones.
            realSaveData = new SaveData();
        }

        instance.saveGame = realSaveData;

        //update premium animals and animal cases (only contains free animals)
        Managers.animalTypeManager.UpdatePremiumAnimalTypes();

        // fix for old savegames
        instance.saveGame.SavegameMigration();

        Managers.tutorial.SetQuestActive(instance.saveGame.tutorialQuestId);
    }
    
    public static void Save() 
    {
        if (instance.saveGame != null) {
            Debug.LogWarning("autosaving game");
            SaveGameManager.WriteSaveGame(instance.saveGame, saveGameFileName);
        }
        else 
        {
            Debug.LogError("cannot save without savegame (probably in main menu?)");
        }
    }
}
