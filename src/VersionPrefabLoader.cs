/*
 * Runs once when its scene loads. On Awake it instantiates each prefab in onlyFree as a child of
 * this object and then removes this component.
 */
using System;
using UnityEngine;

public class VersionPrefabLoader : MonoBehaviour 
{
    public GameObject[] onlyFree;
    public GameObject[] onlyFull;

    private void Awake()
    {
        Debug.Log("VersionPrefabLoader Awake");
        for (int i = 0; i < onlyFree.Length; i ++)
        {
            Instantiate(onlyFree[i]);
        }

        // Destroy(this) removes only the component. The GameObject and the children instantiated
        // under it stay.
        Destroy(this);
    }

    /// <summary>
    /// This private method shares its name with Object.Instantiate, so the Awake loop calls it. The
    /// clone is parented to this transform.
    /// </summary>
    private void Instantiate(GameObject _prefab)
    {
        Debug.Log("VersionPrefabLoader instantiate: "+_prefab.name);
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(_prefab);

        if (go == null)
        {
            Debug.LogError("VersionPrefabLoader instantiate "+_prefab.name+ "failed");
            return;
        }

        go.transform.parent = transform;
    }
}
