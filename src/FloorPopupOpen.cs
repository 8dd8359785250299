/*
 * Holds the popup state pushed in through OnPopupChanged, and passes when that state differs from
 * inverse.
 */
using UnityEngine;

public class FloorPopupOpen : QuestCondition
{
    public bool inverse;

    bool open;

    public static void OnPopupChanged(bool _open)
    {
        // Every instance in the scene receives the same state.
        FloorPopupOpen[] q = FindObjectsOfType<FloorPopupOpen>();

        for (int i = 0; i < q.Length; i++)
        {
            q[i].open = _open;
        }
    }

    public override bool IsFulfilled()
    {
        return open != inverse;
    }
}
