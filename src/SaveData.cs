/*
 * Serializable savegame state for one hospital: floors, animals, queues, achievements, quests,
 * money and XP, plus counters that hand out floor and animal ids. SaveGameHelper.Load calls
 * SavegameMigration after reading or creating an instance. Migration builds a default floor stack
 * for a save without floors and resizes achievement arrays that a save stored with another length.
 * Floors and animals are plain arrays, and AddFloor, AddAnimal and RemoveAnimal replace each array
 * with a new one instead of changing it in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;




[System.Serializable]
public class SaveData : ISaveGame
{
    /// <summary>
    /// Quest id given to saves that already contain quest states, so the tutorial resumes at this
    /// quest.
    /// </summary>
    private const int lastQuestIdFromNewTutorial = 15;

    /// <summary>
    /// Next floor id to hand out. CreateFloorData uses it and then increments it, so ids do not
    /// repeat within one save.
    /// </summary>
    public int maxFloorId;
    /// <summary>
    /// Ordered bottom to top: index 0 is the base and the last entry is the roof. AddFloor relies
    /// on this order.
    /// </summary>
    public FloorData[] floors = new FloorData[0];

    public float sideViewTime;

    public AnimalData[] animalData = new AnimalData[0];
    public AnimalData[] worldMapQueue = new AnimalData[0];
    public AnimalData[] collectedAnimals = new AnimalData[0];

    public float lastAddedTime;
    public int maxAnimalId;

    public AchievementData achievementData = new AchievementData();

    public QuestState[] questStates = new QuestState[0];

    public int money;

    public int xp;

    public float sideviewScrollOffset;
    
    public EventDay eventDay;
    public int tutorialQuestId = 0;

    public int day;

    public bool disableFloorPopupHint;
    public bool disableDecoPopupHint;
    public bool disableLaboratoryHint;

    public void SavegameMigration()
    {
        //fix for savegames that are considered new because they create new hospital level. Disable old tutorial here
        if (questStates != null && questStates.Length > 0)
        {
            Debug.LogWarning("disabling old tutorial by switching to the last quest in the new tutorial...");
            tutorialQuestId = lastQuestIdFromNewTutorial;//after tutorial1 -> useless if tutorial will be changed again:(
        }

        //fix for new save games
        if (floors == null || floors.Length == 0) {
            Game game = UnityEngine.Object.FindObjectOfType(typeof(Game)) as Game;
            // The default stack, bottom to top, is base, entrance for all animals, examination for
            // the configured start animal, and roof. The roof is created before the examination
            // floor, so a save with maxFloorId 0 gets ids base 0, entrance 1, roof 2, examination
            // 3.
            floors = new FloorData[4];
            floors[0] = CreateFloorData(FloorType.Base, AnimalType.None, false);
            floors[1] = CreateFloorData(FloorType.Entrance, AnimalType.All, false);
            floors[3] = CreateFloorData(FloorType.Roof, AnimalType.None, false);
            floors[2] = CreateFloorData(FloorType.Examination, game.startAnimal, false);
        }

        //fix for old save games (1.6 or below): newly added save data fields in AchievementData

        if (achievementData.numHealedAnimals == null || achievementData.numHealedAnimals.Length != (int)AnimalType.COUNT)
        {
            Debug.Log("savegame migration: achievementData.numHealedAnimals");
            // Copies existing counts by index into an array sized to AnimalType.COUNT. Entries
            // with no saved value stay zero.
            int[] numHealedAnimalsBackup = new int[(int)AnimalType.COUNT];
            for (int i = 0; achievementData.numHealedAnimals != null && i < achievementData.numHealedAnimals.Length; i++)
            {
                numHealedAnimalsBackup[i] = achievementData.numHealedAnimals[i];
            }
            achievementData.numHealedAnimals = numHealedAnimalsBackup;
        }

        if (achievementData.strokeGamesCompleted == null || achievementData.strokeGamesCompleted.Length != (int)StrokeGameAni.COUNT)
        {
            Debug.Log("savegame migration: achievementData.strokeGamesCompleted");
            int[] strokeGamesCompleted = new int[(int)StrokeGameAni.COUNT];
            for (int i = 0; achievementData.strokeGamesCompleted != null && i < achievementData.strokeGamesCompleted.Length; i++)
            {
                strokeGamesCompleted[i] = achievementData.strokeGamesCompleted[i];
            }
            achievementData.strokeGamesCompleted = strokeGamesCompleted;
        }

        if (achievementData.clickedButtons == null || achievementData.clickedButtons.Length != 5)
        {
            Debug.Log("savegame migration: achievementData.clickedButtons");
            // clickedButtons is always kept at exactly five entries. The old values are copied the
            // same way.
            int[] clickedButtons = new int[5];
            for (int i = 0; achievementData.clickedButtons != null && i < achievementData.clickedButtons.Length; i++)
            {
                clickedButtons[i] = achievementData.clickedButtons[i];
            }
            achievementData.clickedButtons = clickedButtons;
        }
    }



    /// <summary>
    /// Only builds the record; AddFloor puts it into the save. maxFloorId advances even if the
    /// record is never added.
    /// </summary>
    public FloorData CreateFloorData(FloorType _floorType, AnimalType _animalType, bool _constructionSite) 
    {
        FloorData fd = new FloorData();
        fd.floorType = _floorType;
        fd.animalType = _animalType;
        fd.id = maxFloorId;
        fd.constructionSite = _constructionSite;
        maxFloorId ++;

        return fd;
    }
    
    /// <summary>
    /// On top, the new floor goes just below the roof: [base, entrance, exam, roof] becomes [base,
    /// entrance, exam, X, roof]. Otherwise it goes just above the base: [base, X, entrance, exam,
    /// roof]. Both paths expect the base and roof entries to exist.
    /// </summary>
    public void AddFloor(FloorData _fd, bool addOnTop) 
    {
        FloorData[] f = new FloorData[floors.Length + 1];

        if (addOnTop) 
        {
            for (int i = 0; i < floors.Length; i ++) 
            {
                f[i] = floors[i];
            }

            //switch object holding the roof
            f[f.Length - 1] = f[f.Length - 2];
            f[f.Length - 2] = _fd;

        } 
        else 
        {
            // Moves every floor from index 1 upward by one slot, which frees index 1 for the new
            // floor.
            for (int i = f.Length - 1; i > 1 ; i--) 
            {
                f[i] = floors[i - 1];
            }
            
            f[0] = floors[0];
            f[1] = _fd;
        }
        floors = f;
        Debug.Log("added floor to savegame: "+_fd);
    }
    
    public void AddAnimal(AnimalData _animalData) 
    {
        AnimalData[] ad = new AnimalData[animalData.Length + 1];
        for (int i = 0; i < animalData.Length; i ++) 
        {
            ad[i] = animalData[i];
        }
        ad[ad.Length - 1] = _animalData;
        animalData = ad;
    }
    
    /// <summary>
    /// List.Remove drops the first entry equal to the argument. AnimalData does not override
    /// Equals, so the match is by reference. An unchanged length means nothing matched.
    /// </summary>
    public void RemoveAnimal(AnimalData _animalData) 
    {
        int originalLength = animalData.Length;

        List<AnimalData> list = new List<AnimalData>(animalData);
        list.Remove(_animalData);

        animalData = list.ToArray();
        
        if(originalLength == animalData.Length) 
        {                
            Debug.LogError("error deleting animaldata: not found!");
        }
    }
}
