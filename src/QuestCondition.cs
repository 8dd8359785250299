using UnityEngine;

/// <summary>
/// to setup a new quest, create a game object, attach the Quest script
/// and set the id to fit the correct quest text id (TUTORIAL_#)
/// 
/// afterwards attach any number of conditions of type QuestCondiftion
/// when all conditions are fulfilled, the next quest will be shown in any non hidden quest panel
/// 
/// remember to register the quest in the QuestHandler
/// </summary>
[RequireComponent(typeof(Quest))]
public class QuestCondition : MonoBehaviour
{
    /// <summary>
    /// Subclasses must override; the base always reports not fulfilled.
    /// </summary>
    public virtual bool IsFulfilled()
    {
        Debug.LogError("QuestCondition.IsFulfilled must be overwritten by your quest condition implementation");
        return false;
    }

    void OnEnable()
    {
    }
}
