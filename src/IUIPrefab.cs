using UnityEngine;

/// <summary>
/// A screen that binds its fields from the objects of its prefab, in hierarchy order.
/// </summary>
public interface IUIPrefab
{
    void Attach(GameObject[] objects);
}
