/*
 * Drives the tutorial from LateUpdate. It shows the first hint whose conditions are met; otherwise
 * it advances the active quest when that quest's conditions pass. It then sends the matching text
 * and movie to HospitalMovie. Quests advance by id + 1 but are looked up by array index, so quest
 * ids must match their child order under questContainer. The quest index is kept in the save data
 * as tutorialQuestId and is restored from there after a hint ends.
 */
using UnityEngine;


public class QuestHandler : MonoBehaviour
{
    public bool skipCurrentQuest;

    public Transform questContainer;
    public Transform hintContainer;
    [SerializeField]
    Quest[] quests;
    [SerializeField]
    Quest[] hints;
    [SerializeField]
    Quest activeQuest;

    /// <summary>
    /// True while a hint occupies activeQuest, so the saved quest can be restored afterwards.
    /// </summary>
    bool hintActive;

    /// <summary>
    /// id: the id of corresponding loca item 
    /// </summary>
    int questShownInUi = -1;

    public void Awake()
    {
        quests = questContainer.GetComponentsInChildren<Quest>();
        hints = hintContainer.GetComponentsInChildren<Quest>();
    }

    public void SetQuestActive(int _id)
    {
        // An id past the last quest clears activeQuest and leaves the saved id unchanged.
        if (_id >= quests.Length)
        {
            Debug.LogWarning("cannot set quest active: " + _id);
            activeQuest = null;
            return;
        }

        Debug.Log("set quest active: " + _id);
        activeQuest = quests[_id];
        Game.GetSaveData().tutorialQuestId = _id;
    }

    public void LateUpdate()
    {
        //check for hint to have prio
        for (int i = 0; i < hints.Length; i++)
        {
            // Returning here keeps quests from advancing while a hint is shown.
            if (hints[i].AreConditionsMet())
            {
                hintActive = true;
                activeQuest = hints[i];

                SetUiVisible(true);

                return;
            }
        }

        if (hintActive)
        {
            hintActive = false;
            SetQuestActive(SaveGameHelper.GetSaveData().tutorialQuestId);
        }

        if (activeQuest != null)
        {
            try
            {
                // skipCurrentQuest forces a single advance and is then cleared.
                bool questFinished = skipCurrentQuest || activeQuest.AreConditionsMet();
                skipCurrentQuest = false;

                if (questFinished)
                {
                    SetQuestActive(activeQuest.id + 1);
                }
            }
            catch(UnityException e)
            {
                Debug.LogException(e);
            }
        }

        if (activeQuest != null && !activeQuest.doNotShowText)
        {
            if (questShownInUi != activeQuest.id)
            {
                SetUiVisible(true);
            }
        }
        else if (questShownInUi != -1)
        {
            SetUiVisible(false);
        }
    }

  public void SetUiVisible(bool _visible)
	{
	    questShownInUi = _visible ? activeQuest.id : -1;

	    if (_visible && activeQuest == null)
	    {
            Debug.LogError("error setting ui visible: activeQuest is null");
            return;
	    }

        if (HospitalMovie.GetInstance() != null)
        {
            string locaId = _visible ? activeQuest.GetLocaId() :string.Empty;
            string movieName = _visible ? activeQuest.movieName : string.Empty;

            HospitalMovie.GetInstance().SetTutorialText(locaId, movieName);
        }
	}
}
