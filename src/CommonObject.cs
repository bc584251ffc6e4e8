/*
 * Static facade over ObjectInstance for type T: reading Object creates and registers an instance
 * on first use, while Exists never creates one.
 */
using System;
using UnityEngine;

public class CommonObject<T> where T : class
{
    public static T Object
    {
        get
        {
            return ObjectInstance.Object<T>();
        }

        set
        {
            ObjectInstance.SetObject<T>(value);
        }
    }

    public static bool Exists()
    {
        return ObjectInstance.Exists<T>();
    }
}
