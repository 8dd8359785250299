/*
 * Describes one step of an illness's treatment queue: the floor it takes place on and, for each
 * item, minigame data such as animation names, camera, stroke gesture and tap count.
 * TreatmentManager compares floorType with the animal's room to decide whether the animal stays.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TreatmentData 
{
    public TreatmentItem item;
    public string idle;
    public string wrong;
    public string correct;

    public CameraType camera;
    public string colliderName;
    public StrokeGameType strokeGameType;
    public StrokeGameAni strokeGameAni;

    public AudioClip strokeGameSound;

    public float strokeAngle;
    public float strokeDistance = 0.3f;
    public int tapCount = 1;

    /// <summary>
    /// The default rect covers the full viewport in normalized coordinates.
    /// </summary>
    public Rect viewportRect = new Rect(0, 0, 1, 1);
}

public class Treatment : MonoBehaviour 
{
    public FloorType floorType;
    public TreatmentData[] itemData;
    
    public string completedAni;
    public string idleEnd;
}
