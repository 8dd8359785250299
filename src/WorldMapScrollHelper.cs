/*
 * Forwards finger moves that the FingerHelper base detects in Update to the WorldMap on the same
 * object, which turns the globe.
 */
using UnityEngine;

public class WorldMapScrollHelper : FingerHelper
{
    private WorldMap wm;

    private void Awake()
    {
        wm = GetComponent<WorldMap>();
    }

    private void Update()
    {
        UpdateFingers();


    }
    protected override void OnFingerMove(int _fingerIndex, Vector2 _position, Vector2 _delta)
    {
        wm.OnFingerMove(_fingerIndex, _position, _delta);
    }
}
