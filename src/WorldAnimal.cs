/*
 * Handles a world map animal. On spawn it replaces its materials, turns its model and starts the
 * looping clip at a random point. Clicking a shop animal opens the in-app shop; clicking any other
 * plays the tap clip, fades it out and removes it from the world map. Both cases play the select
 * sound through a temporary audio object.
 */
using System.Collections;
using UnityEngine;

public class WorldAnimal : Animal
{
    private const string collectAni = "tap_01";

    [HideInInspector]
    public bool isShopAnimal; //if it's a shop animal or a animal that can be collected

    public AudioClip selectSound;

    private Animation anim;

    protected override void Awake()
    {
        var renderer = GetComponentInChildren<Renderer>();
        OverrideMaterials(renderer);
        base.Awake();

        anim = GetComponentInChildren<Animation>();
        anim.transform.Rotate(0, 90, 0);

        // A random start time keeps several animals from animating in step.
        anim[anim.clip.name].normalizedTime = Random.Range(0f, 1f);
    }

    public void OnUserClick()
    {
        if (isShopAnimal)
        {
            Debug.Log("clicked shop animal: " + this);
            InAppShop.OpenShop();

            StartCoroutine(PlaySound(selectSound, transform.position));
        } 
        else
        {
            Debug.Log("world animal clicked: " + this);
            StartCoroutine(JumpAndRemove());
            // Disabling the collider stops further clicks while the removal runs.
            GetComponentInChildren<Collider>().enabled = false;

            StartCoroutine(PlaySound(selectSound, transform.position));
        }
    }

    IEnumerator PlaySound(AudioClip _clip, Vector3 _pos)
    {
        Debug.Log("animal sound starting");

        var go = new GameObject("animal sound");
        // Parented to the current level and destroyed 0.1 seconds after the clip ends.
        go.transform.parent = LevelLoader.GetLevel().transform;
        go.transform.position = _pos;
        var audioSource = go.AddComponent<AudioSource>();
        audioSource.clip = _clip;
        audioSource.minDistance = 10;
        audioSource.maxDistance = 100;
        audioSource.rolloffMode = AudioRolloffMode.Linear;
        audioSource.volume = 0.4f;
        audioSource.Play();
        yield return new WaitForSeconds(_clip.length + 0.1f);

        Destroy(go);

        Debug.Log("animal sound ended");
    }

	private IEnumerator JumpAndRemove()
	{
        anim.Play (collectAni);

        float time = anim [collectAni].length;
        yield return new WaitForSeconds (time);

        float alpha = 1;

        // Alpha drops by deltaTime each frame, so the fade takes about one second.
        while (alpha > 0)
        {
            alpha = Mathf.Clamp01(alpha - Time.deltaTime);
            SetAlpha(alpha);
            yield return new WaitForSeconds(0.0001f);
        }

	    // Removal happens only if the loaded level is a WorldMap.
	    WorldMap wm = LevelLoader.GetLevel() as WorldMap;
		if (wm != null)
		{
            wm.RemoveAnimal(this);
		}
    }

    private void SetAlpha(float _alpha)
    {
        var renderers = GetComponentsInChildren<Renderer>();
        foreach (var renderer in renderers)
        {
            // The edited colors are written back by assigning the array to the renderer again.
            var mats = renderer.materials;
            for (int i = 0; i < mats.Length; i++)
            {
                Color col = mats[i].color;
                col.a = _alpha;
                mats[i].color = col;
            }

            renderer.materials = mats;
        }
    }
}
