using UnityEngine;

/// <summary>
/// every quest has QuestConditions as child
/// when all conditions of a quest are fulfilled the quest will be activated
/// </summary>
public class Quest : MonoBehaviour
{
    public int id;
    public bool doNotShowText;
    string locaId;

    QuestCondition[] conditions;
    public string movieName;
    public string info;

    public void Awake()
    {
        conditions = gameObject.GetComponents<QuestCondition>();
        // The localisation key follows the quest id, such as TUTORIAL_3 for id 3.
        locaId = "TUTORIAL_" + id;
    }

    /// <summary>
    /// checks if all conditions are met (just checks the enabled conditions - disabled conditions are considered fulfilled)
    /// </summary>
    /// <returns></returns>
    public bool AreConditionsMet()
    {
        if (conditions == null)
        {
            Debug.LogError("quest not inited yet");
            return false;
        }

        for (int i = 0; i < conditions.Length; i++)
        {
            QuestCondition condition = conditions[i];

            if (!condition.enabled)
            {
                continue;
            }

            if (!condition.IsFulfilled())
            {
                return false;
            }
        }

        // A quest with no conditions never completes, even though the loop above finds nothing
        // unmet.
        return (conditions.Length > 0);
    }

    public string GetLocaId()
    {
        return locaId;
    }
}
