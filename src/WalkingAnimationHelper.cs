/*
 * Plays an animal's idle, walk and chair animations and turns its model between them, running each
 * transition as a coroutine that SetState starts. The coroutines read the old state, because
 * SetState stores the new one only after starting them. NONE means first setup, where the clip
 * simply plays. moveAllowed and isRotating gate IsMoveAllowed while a transition or turn runs. A
 * child anchor pinned at a fixed height gives every renderer one light probe sample point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WalkingAnimationHelper : MonoBehaviour
{
    private const string IDLE = "idle01";
    private const string WALK = "walk";
    private const string IDLE_ALT = "idle02";
    private const string SIT_DOWN = "chair_down";
    private const string SIT_IDLE = "chair_idle";
    private const string SIT_UP = "chair_up";

    private const float crossFadeTime = 0.2f;
    private const float lightProbeAnchorHeight = 1.5f;

    /// <summary>
    /// Transform of the Animation component; turns are applied to it, not to this root.
    /// </summary>
    private Transform model;
    private bool isRotating = false;
    private bool moveAllowed = true;

    public enum AnimalState
    {
        NONE,
        Idle,
        Walking,
        SittingOnChair,
        SittingOnGround
    }

    private AnimalState state = AnimalState.NONE;

    private Animation anim;

    private int idleRandomCount;

    /// <summary>
    /// Created in Start under the first child, and Update keeps its world height at
    /// lightProbeAnchorHeight.
    /// </summary>
    private Transform lightProbeAnchor;
    
    private void Awake()
    {
        anim = GetComponentInChildren<Animation>();
        model = anim.transform;
    }

    private void Start()
    {
        lightProbeAnchor = new GameObject("_lightProbeAnchor").transform;
        lightProbeAnchor.parent = transform.GetChild (0);
        lightProbeAnchor.localPosition = Vector3.zero;
        lightProbeAnchor.localRotation = Quaternion.identity;

        var renderers = GetComponentsInChildren<Renderer> ();
        for (int i = 0; i < renderers.Length; i++)
            renderers [i].lightProbeAnchor = lightProbeAnchor;
    }

    public bool IsMoveAllowed()
    {
        return moveAllowed && !isRotating;
    }

    /// <summary>
    /// Repeating Walking only turns the model toward the new target. The walk clip keeps running,
    /// and movement is blocked until the turn ends. Other repeated states do nothing.
    /// </summary>
    public void SetState(AnimalState _state, Transform _start = null, Transform _target = null)
    {
        if (state == _state)
        {
            if (_state == AnimalState.Walking)
                StartCoroutine(Rotate(_start, _target));
            return;
        }

        Debug.LogWarning("change state: " + state + " -> " + _state);

        // Ends any running transition or idle loop before the next one starts.
        StopAllCoroutines();

        switch (_state)
        {
            case AnimalState.Idle:
            // Sitting on the ground reuses the idle animations.
            case AnimalState.SittingOnGround:
                StartCoroutine(Idle());
                break;
            case AnimalState.Walking:
                StartCoroutine(Walk(_start, _target));
                break;
            case AnimalState.SittingOnChair:
                StartCoroutine(SitDown());
                break;
        }

        state = _state;
    }

    IEnumerator Idle()
    {
        if (state == AnimalState.NONE)
        {
            Debug.Log("init animal with state: idle");
            anim.Play(IDLE);
            moveAllowed = true;
            yield break;
        }

        // Movement is held until standing up from a chair has finished.
        moveAllowed = false;

        if (state == AnimalState.SittingOnChair)
        {
            yield return StartCoroutine(RotateToTarget(transform.position, model.transform.position + Vector3.forward));
            anim.CrossFade(SIT_UP, crossFadeTime);
            yield return new WaitForSeconds(anim[SIT_UP].length);
        }

        moveAllowed = true;
        
        while (true)
        {
            // Integer Random.Range excludes the max, so 2 to 4 plays of idle01 come before each
            // idle02.
            int randomDelay = Random.Range(2, 5);
            for (int i = 0; i < randomDelay; i++)
            {
                anim.CrossFade(IDLE, crossFadeTime);
                yield return new WaitForSeconds(anim[IDLE].length);
            }

            anim.CrossFade(IDLE_ALT, crossFadeTime);
            yield return new WaitForSeconds(anim[IDLE_ALT].length);
        }
    }

    IEnumerator Walk(Transform _start, Transform _target)
    {
        if (state == AnimalState.NONE)
        {
            Debug.Log("init animal with state: walking");
            anim.Play(WALK);
            moveAllowed = true;
            yield break;
        }

        moveAllowed = false;

        // Coming from a chair, the animal stands up, the model flips 180 degrees, and then it
        // switches straight to the walk clip.
        if (state == AnimalState.SittingOnChair)
        {
            anim.CrossFade(SIT_UP, crossFadeTime);
            yield return new WaitForSeconds(anim[SIT_UP].length);
            model.Rotate(0, 180, 0);
            anim.Stop();
            anim.Play(WALK);
        }
        else
        {
            anim.CrossFade(WALK, crossFadeTime);
        }

        // Movement resumes only after the model faces along the line from start to target.
        yield return StartCoroutine(RotateToTarget(_start.position, _target.position));

        moveAllowed = true;
    }

    IEnumerator SitDown()
    {
        if (state == AnimalState.NONE)
        {
            Debug.Log("init animal with state: sitting");
            model.rotation = Quaternion.identity;
            anim.Play (SIT_IDLE);
            moveAllowed = true;
            //start sitting at random position of sit animation
            anim[SIT_IDLE].normalizedTime = Random.Range (0f, 1f);
            yield break;
        }

        // otherwise from walking
        moveAllowed = false;
        yield return StartCoroutine(RotateToTarget(model.transform.position, transform.position + Vector3.forward));

        // The sit-down clip starts only after the turn, and movement resumes once its length has
        // elapsed.
        anim.CrossFade(SIT_DOWN, crossFadeTime);
        SoundPlayer.Instance.Play(ESound.CHAIR_SIT, transform.position);

        yield return new WaitForSeconds(anim[SIT_DOWN].length);

        anim.CrossFade(SIT_IDLE, crossFadeTime);
        moveAllowed = true;
    }

    void Update()
    {
        UpdateLightProbeAnchor();
    }

    /// <summary>
    /// Only the height is pinned; the anchor still follows its parent horizontally.
    /// </summary>
    private void UpdateLightProbeAnchor()
    {
        Vector3 pos = lightProbeAnchor.position;
        pos.y = lightProbeAnchorHeight;
        lightProbeAnchor.position = pos;
    }

    /// <summary>
    /// Used for in-place turns while walking; isRotating keeps IsMoveAllowed false in the meantime.
    /// </summary>
    IEnumerator Rotate(Transform _start, Transform _target)
    {
        isRotating = true;
        yield return StartCoroutine(RotateToTarget(_start.position, _target.position));
        isRotating = false;
    }

    IEnumerator RotateToTarget(Vector3 _startPos, Vector3 _targetPos)
    {
        Quaternion startRot = model.rotation;
        // For coinciding positions, normalized yields a zero vector, which the check below
        // catches, so no turn is made.
        Vector3 dir = (-_startPos + _targetPos).normalized;

        if (dir.sqrMagnitude < 0.001f)
        {
            Debug.Log("skip rotate because start and target are too close");
            yield break;
        }

        Quaternion targetRot = Quaternion.LookRotation(dir, Vector3.up);

        // lerp runs from 1 to 0, blending from the start to the target rotation at 180 degrees per
        // second. A 90 degree turn gives 180/90 = 2 per second, so it takes half a second.
        float lerp = 1;
        float angle = Quaternion.Angle(startRot, targetRot);
        Debug.Log("rotate from:" + startRot.eulerAngles + " to:" + targetRot.eulerAngles + " -> angle:" + angle);

        while (lerp >= 0)
        {
            model.rotation = Quaternion.Lerp(targetRot, startRot, lerp);
            lerp -= Time.deltaTime * (180f / angle);
            yield return new WaitForSeconds(0.0001f);
        }

        // Snaps to the exact target, since the last loop step can stop short of it.
        model.rotation = targetRot;
    }
}
