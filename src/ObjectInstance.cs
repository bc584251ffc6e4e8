/*
 * Keeps one object per type in a static dictionary. Object<T> returns the registered instance, or
 * creates one with a parameterless constructor, registers it and calls InitInstance. SetObject
 * registers a given instance, and Remove unregisters one type or all, calling UnloadInstance on
 * those that implement IObjectInstance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IObjectInstance
{
    void InitInstance();

    void UnloadInstance();
}

public class ObjectInstance
{
    public static T Object<T>() where T : class
    {
        object targetObject;

        if (_objects.TryGetValue(typeof(T), out targetObject))
        {
            if (targetObject == null)
            {
                _objects.Remove(typeof(T));
            }
        }

        if (targetObject == null)
        {
            // T must have a public parameterless constructor, otherwise Activator throws.
            targetObject = System.Activator.CreateInstance<T>();
            _objects.Add(typeof(T), targetObject);

            IObjectInstance interf = targetObject as IObjectInstance;

            if (interf != null)
            {
                interf.InitInstance();
            }
        }

        return targetObject as T;
    }

    public static void SetObject<T>(T targetObject) where T : class
    {
        // Null is ignored and the current entry is kept.
        if (targetObject == null)
        {
            return;
        }

        object obj;

        // Replaces any earlier instance without calling its UnloadInstance, and the new instance
        // gets no InitInstance call.
        if (_objects.TryGetValue(typeof(T), out obj))
        {
            _objects.Remove(typeof(T));
        }

        _objects.Add(typeof(T), targetObject);
    }

    public static void Remove<T>()
    {
        if (_objects.ContainsKey(typeof(T)))
        {
            IObjectInstance interf = _objects[typeof(T)] as IObjectInstance;

            if (interf != null)
            {
                interf.UnloadInstance();
            }

            _objects.Remove(typeof(T));
        }
    }

    public static void Remove()
    {
        IObjectInstance interf;

        foreach (object item in _objects.Values)
        {
            interf = item as IObjectInstance;

            if (interf != null)
            {
                interf.UnloadInstance();
            }
        }

        _objects.Clear();
    }

    public static bool Exists<T>()
    {
        // Only checks registration; it never creates an instance.
        return _objects.ContainsKey(typeof(T));
    }

    private static Dictionary<Type, object> _objects = new Dictionary<Type, object>();
}
