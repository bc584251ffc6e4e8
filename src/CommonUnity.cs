using System;
using UnityEngine;

/// <summary>
/// GameObject helpers: a new child holding a component, a component, and the whole hierarchy depth first.
/// </summary>
public class CommonUnity
{
    public static T AddChildren<T>(GameObject parent) where T : Component
    {
        GameObject child = new GameObject(typeof(T).Name);
        child.transform.SetParent(parent.transform);
        return child.AddComponent<T>();
    }

    public static T AddComponent<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    public static GameObject[] GetAllGameObject(GameObject root)
    {
        return Array.ConvertAll(root.GetComponentsInChildren<Transform>(true), t => t.gameObject);
    }
}
