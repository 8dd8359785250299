/*
 * Treatment-room animal. Awake replaces the particle prefab reference with a hidden child
 * instance, then collects every child collider, including inactive ones, and deactivates them all,
 * so RoomView can turn hitboxes on one at a time. EmitParticles emits for one second and hides the
 * effect two seconds later. GetAnim caches the child Animation on first use, and GetCollider
 * searches the collected colliders by object name.
 */
using System.Collections;

using UnityEngine;

public class TreatmentAnimal : Animal
{
	public ParticleSystem particle;

	private Animation anim;
	private Collider[] colliders;

	protected override void Awake()
	{
		base.Awake();

		particle = Instantiate(particle) as ParticleSystem;
		particle.transform.parent = transform;
		particle.gameObject.SetActive(false);

		colliders = GetComponentsInChildren<Collider>(true);
		for (int i = 0; i < colliders.Length; i++)
		{
			colliders[i].gameObject.SetActive(false);
		}
	}

	public void EmitParticles()
	{
		StartCoroutine(Emit());
	}

	private IEnumerator Emit()
	{
		particle.gameObject.SetActive(true);
		particle.Play();

		yield return new WaitForSeconds(1f);
		
		particle.Stop();
		
		// Waits so particles still alive can play out before the object is hidden.
		yield return new WaitForSeconds(2);

		particle.gameObject.SetActive(false);
	}

	public Animation GetAnim()
	{
		if (anim == null)
		{
			anim = GetComponentInChildren<Animation>();
		}

		return anim;
	}

	public Collider GetCollider(string _name)
	{
		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i].gameObject.name == _name) return colliders[i];
		}
	
		Debug.LogError("collider not found with name: "+_name +" in treatment animal:"+this);
		return null;
	}

	public Collider[] GetColliders()
	{
		return colliders;
	}
}
