/*
 * Works out what a level-up unlocks and reports it. TrackXpChange turns the XP before and after a
 * change into levels and keeps them in the static oldLevel and newLevel fields, which CheckFloors,
 * CheckDeco and CheckIllnesses then read, so those helpers are only meaningful right after
 * TrackXpChange has set them. Each Check method collects what is available at the old level and at
 * the new level and returns the difference. OnLevelUp turns the three results into comma-separated
 * id strings for HospitalMovie's fly-in and then logs a Flurry event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelUp : MonoBehaviour
{
    private static int oldLevel;
    private static int newLevel;

    /// <summary>
    /// Game.AddRewards calls this with the XP before and after the change. A jump over several
    /// levels counts as one level-up: old level 2 and new level 4 unlocks everything with a level
    /// of 3 or 4. Losing XP never triggers anything.
    /// </summary>
    public static void TrackXpChange(int _oldXp, int _newXp)
    {
        oldLevel = Game.GetLevelByXp(_oldXp);
        newLevel = Game.GetLevelByXp(_newXp);
        if (newLevel > oldLevel && newLevel > 1)//first level not to be regarded -> because floor and deco dont change
        {
            Debug.LogWarning("level up: " + oldLevel + " -> " + newLevel);

            OnLevelUp();
        }
    }

    private static void OnLevelUp()
    {
        // The Check methods run even when no HospitalMovie exists. CheckIllnesses briefly rewrites
        // the saved XP and then restores it.
        List<HospitalMovie.FloorPrice> floors = CheckFloors();
        List<DecoData> deco = CheckDeco();
        List<Illness> illnesses = CheckIllnesses();

        if (HospitalMovie.GetInstance() != null)
        {
            List<string> floorIds = new List<string>();
            List<string> decoIds = new List<string>();
            List<string> illIds = new List<string>();

            for (int i = 0; i < floors.Count; i++)
            {
                HospitalMovie.FloorPrice fp = floors[i];
                // The id is the floor type name followed by the animal type name, with no
                // separator. Price entries with the same pair collapse into one id.
                string id = fp.floorType.ToString() + fp.animalType.ToString();
                if (!floorIds.Contains(id))
                {
                    floorIds.Add(id);
                }
            }

            for (int i = 0; i < deco.Count; i++)
            {
                string id = deco[i].decoItem.ToString();
                if (!decoIds.Contains(id))
                {
                    decoIds.Add(id);
                }
            }

            for (int i = 0; i < illnesses.Count; i++)
            {
                // Index 1 is read, so each unlocked illness needs at least two status icons.
                string id = illnesses[i].statusIcons[1].ToString();//[0] is attention
                if (!illIds.Contains(id))
                {
                    illIds.Add(id);
                }
            }

            string floorsString = ListToCommaSeparatedString(floorIds);
            string decoString = ListToCommaSeparatedString(decoIds);
            string illnessesString = ListToCommaSeparatedString(illIds);

            Debug.Log("show level up icons in flash: floors="+floorsString+" deco="+decoString+" ill="+illnessesString);
            HospitalMovie.GetInstance().ShowLevelUpFlyIn(floorsString, decoString, illnessesString);
        }

        //flurry event level up
        FlurryHandler.LogEvent("Level_Up", "Level", newLevel.ToString());
    }

    /// <summary>
    /// Joins the items with commas and no spaces, so ["a","b"] gives "a,b". An empty list gives an
    /// empty string.
    /// </summary>
    private static string ListToCommaSeparatedString(List<string> _list)
    {
        if (_list.Count == 0)
        {
            return string.Empty;
        }
        string retVal = _list[0];
        for (int i = 1; i < _list.Count; i++)
        {
            retVal += "," + _list[i];
        }
        return retVal;
    }

    private static List<HospitalMovie.FloorPrice> CheckFloors()
    {
        List<HospitalMovie.FloorPrice> oldFloors = new List<HospitalMovie.FloorPrice>();
        List<HospitalMovie.FloorPrice> newFloors = new List<HospitalMovie.FloorPrice>();

        Game g = FindObjectOfType(typeof(Game)) as Game;
        for (int i = 0; i < g.floorPrices.Length; i++)
        {
            HospitalMovie.FloorPrice fp = g.floorPrices[i];
            if (fp.level <= oldLevel)
            {
                oldFloors.Add(fp);
            }
            if (fp.level <= newLevel)
            {
                newFloors.Add(fp);
            }
        }

        // Every entry that passes the old-level test also passes the new-level test. The Except
        // result is therefore the distinct entries with oldLevel < level <= newLevel.
        List<HospitalMovie.FloorPrice> newUnlockedFloorPrices = newFloors.Except(oldFloors).ToList();
        return newUnlockedFloorPrices;
    }

    private static List<DecoData> CheckDeco()
    {
        List<DecoData> oldDeco = new List<DecoData>();
        List<DecoData> newDeco = new List<DecoData>();

        DecoManager dm = Managers.decoManager;
        for (int i = 0; i < dm.deco.Length; i++)
        {
            DecoData dd = dm.deco[i];
            if (dd.requiredLevel <= oldLevel)
            {
                oldDeco.Add(dd);
            }
            if (dd.requiredLevel <= newLevel)
            {
                newDeco.Add(dd);
            }
        }

        List<DecoData> newUnlockedDeco = newDeco.Except(oldDeco).ToList();

        return newUnlockedDeco;
    }

    /// <summary>
    /// GetSupportedIllnesses reads the player's XP from the save data. To see the illnesses at
    /// another level, this sets data.xp to the old level's threshold, then to the new level's
    /// threshold, and restores the real value afterwards. Passing true skips the built-floor check,
    /// so only level and event day decide.
    /// </summary>
    private static List<Illness> CheckIllnesses()
    {
        SaveData data = Game.GetSaveData();
        Game g = FindObjectOfType<Game>();

        int xpBackup = data.xp;

        int maxLevel = g.xpPerLevel.Length - 1;

        // The level is clamped to the last index of xpPerLevel, so a level beyond the table uses
        // the top threshold.
        data.xp = g.xpPerLevel[Mathf.Min(oldLevel, maxLevel)];
        List<Illness> oldIllnesses = Convert(Managers.treatmentManager.GetSupportedIllnesses(true));

        data.xp = g.xpPerLevel[Mathf.Min(newLevel, maxLevel)];
        List<Illness> newIllnesses = Convert(Managers.treatmentManager.GetSupportedIllnesses(true));

        // The real XP must be restored before anything else reads or saves the data. Otherwise the
        // player would keep a threshold value.
        data.xp = xpBackup;

        List<Illness> newUnlockedIllnesses = newIllnesses.Except(oldIllnesses).ToList();
        return newUnlockedIllnesses;
    }

    private static List<Illness> Convert(List<SupportedIllness> _list)
    {
        List<Illness> retVal = new List<Illness>();
        for (int i = 0; i < _list.Count; i++)
        {
            retVal.Add(_list[i].illness);
        }
        return retVal;
    }
}
