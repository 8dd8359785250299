/*
 * Draws an on-screen debug panel that lists, for each configured object, its currently playing
 * animation states, and adds a slider controlling the global time scale. OnGUI rebuilds the text
 * on every GUI pass and formats each playing state through GetTextDesc.
 */
using System;
using UnityEngine;

[Serializable]
public class DebugAnimations : UnityEngine.MonoBehaviour
{
    public GameObject[] debugObjects;
    /// <summary>
    /// Matched to debugObjects by index; a missing or empty name falls back to a heading like
    /// "Object 2:".
    /// </summary>
    public string[] debugObjectNames;
    private Rect boxRect = new Rect(20, 120, 300, 250);
    private Rect labelRect = new Rect(20, 380, 60, 30);
    private Rect sliderRect = new Rect(70, 380, 120, 15);
    /// <summary>
    /// When false, OnGUI draws nothing and GetTextDesc returns null.
    /// </summary>
    public bool enable = true;
    private AnimationState stateRef;
    private AnimationClip clipRef;
    private string debugText;
    public GUISkin myGUISkin;

    public virtual void OnGUI()
    {
        if (enable)
        {
            GUI.skin = myGUISkin;
            // Cleared each pass so text does not pile up across frames.
            debugText = String.Empty;
            for (var i = 0; i < this.debugObjects.Length; i++)
            {
                if (this.debugObjectNames.Length > i && !String.IsNullOrEmpty(this.debugObjectNames[i]))
                {
                    debugText = debugText + this.debugObjectNames[i] + ":\n";
                }
                else
                {
                    debugText += "Object " + i + ":\n";
                }
                // A null object or one without an animation still gets its heading, just no state
                // lines.
                if (this.debugObjects[i] == null)
                {
                    continue;

                }
                var anim = this.debugObjects[i].animation;
                if (anim == null)
                {
                    continue;

                }
                {
                    // Walks every state of the component but lists only those currently playing.
                    System.Collections.IEnumerator stateEnumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(anim);
                    while (stateEnumerator.MoveNext())
                    {
                        var currentState = stateEnumerator.Current;
                        if (anim.IsPlaying((currentState as AnimationState).name))
                        {
                            debugText += this.GetTextDesc((currentState as AnimationState)) + "\n";
                            UnityScript.Lang.UnityRuntimeServices.Update(stateEnumerator, currentState);
                        }
                    }
                }
            }
            GUI.Box(boxRect, debugText);
            GUI.Label(labelRect, "Timescale");
            // Range 0 to 1 lets the game be paused or slowed, never sped up; the value applies
            // game-wide.
            Time.timeScale = GUI.HorizontalSlider(sliderRect, Time.timeScale, 0, 1.0f);
        }
    }

    public virtual string GetTextDesc(UnityEngine.AnimationState st)
    {
        // Time and length show two decimals, e.g. "Run: Loop 0.50/1.20 speed:1 weight:1".
        return enable
               ? (string.Format(
                "{0}: {1} {2:0.00}/{3:0.00} speed:{4} weight:{5}",
                st.name, st.wrapMode, st.time, st.length,
                st.speed, st.weight))
               : null;
    }

    public virtual void Main()
    {
    }
}
