/*
 * Builds an animal's visible model at Awake as a child at the local origin, scaled by modelScale,
 * and swaps the shader of the first SkinnedMeshRenderer's materials when customShader is set.
 */
using UnityEngine;

public class Animal : MonoBehaviour
{
	public AnimalData animalData;

	public GameObject animalModel;
	public bool useLightProbes;

	public Shader customShader;

	public float modelScale = 1;

	Material[] mats;

	protected virtual void Awake()
	{
		GameObject obj = (GameObject) Instantiate(animalModel);
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = modelScale * Vector3.one;

		Renderer renderer = GetComponentInChildren<SkinnedMeshRenderer>();

		OverrideMaterials(renderer);
	}

	protected void OverrideMaterials(Renderer _renderer)
	{
		if (customShader == null)
			return;

		mats = _renderer.materials;

		for (int i = 0; i < mats.Length; i++)
			mats[i].shader = customShader;

		_renderer.materials = mats;
		_renderer.useLightProbes = useLightProbes;
	}

	/// <summary>
	/// Reading renderer.materials created per-renderer copies, so they are destroyed here; mats is
	/// null when no shader was swapped.
	/// </summary>
	void OnDestroy()
	{
		if (mats == null)
			return;

		for (int i = 0; i < mats.Length; i++)
			DestroyImmediate(mats[i]);

		mats = null;
	}
}
