/*
 * Wraps one value of any type T in a ScriptableObject.
 */
using UnityEngine;

public class ObjectAsset<T> : ScriptableObject
{
    T _data;
    public T data
    {
        get { return _data; }
        set { _data = value; }
    }
}
