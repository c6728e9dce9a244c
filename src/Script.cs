/*
 * A MonoBehaviour base that turns a missing component or prefab into an exception naming what was
 * missing, instead of returning null to the caller.
 */
using System;
using UnityEngine;

public class Script : MonoBehaviour
{
    public T GetComponentAssert<T>() where T : Component
    {
        T component = GetComponent<T>();
        if (component == null)
        {
            throw new Exception("Component " + typeof(T).Name + " is missing on " + name);
        }
        return component;
    }

    public GameObject GetPrefab(string path)
    {
        // A resource that exists but is not a GameObject also fails here.
        var prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            throw new Exception("Prefab not found: " + path);
        }
        return prefab;
    }

    public GameObject InstantiatePrefab(string path)
    {
        return (GameObject)Instantiate(GetPrefab(path));
    }
}
