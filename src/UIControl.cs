/*
 * Provides helpers that find a child by path under a Transform or GameObject and return either
 * that child's GameObject or one of its components. The protected instance versions return the
 * result and call Find on the parent directly, so they need a non-null parent. The static versions
 * write to an out parameter and set it to null when the parent is missing or destroyed, when no
 * child matches the path, or, for components, when the child lacks the component.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using UnityObject = UnityEngine.Object;

public class UIControl : MonoBehaviour
{
    protected T GetObject<T>(Transform parent, string path) where T : Component
    {
        // Transform.Find accepts a slash-separated path such as "Panel/Button", searched relative
        // to parent.
        Transform tf = parent.Find(path);

        if(tf)
        {
            return tf.GetComponent<T>();
        }
        return null;
    }

    protected GameObject GetObject(Transform parent, string path)
    {
        Transform tf = parent.Find(path);

        if(tf)
        {
            return tf.gameObject;
        }
        return null;
    }

    /// <summary>
    /// With no path, the component is read from the parent itself rather than from a child.
    /// </summary>
    public static void GetObject<T>(Transform parent, out T output) where T : Component
    {
        if (parent)
        {
            output = parent.GetComponent<T>();
        }
        else
        {
            output = null;
        }
    }

    public static void GetObject<T>(Transform parent, string path, out T output) where T : Component
    {
        if (parent)
        {
            Transform tf = parent.Find(path);

            if(tf)
            {
                output = tf.GetComponent<T>();
            }
            else
            {
                output = null;
            }
        }
        else
        {
            output = null;
        }
    }

    public static void GetObject(Transform parent, string path, out GameObject output)
    {
        if (parent)
        {
            Transform tf = parent.Find(path);

            if(tf)
            {
                output = tf.gameObject;
            }
            else
            {
                output = null;
            }
        }
        else
        {
            output = null;
        }
    }

    public static void GetObject<T>(GameObject parent, out T output) where T : Component
    {
        if(parent)
        {
            output = parent.GetComponent<T>();
        }
        else
        {
            output = null;
        }
    }

    public static void GetObject<T>(GameObject parent, string path, out T output) where T : Component
    {
        if (parent)
        {
            // The GameObject overloads search from parent.transform, so they give the same results
            // as the matching Transform overloads.
            Transform tf = parent.transform.Find(path);

            if(tf)
            {
                output = tf.GetComponent<T>();
            }
            else
            {
                output = null;
            }
        }
        else
        {
            output = null;
        }
    }

    public static void GetObject(GameObject parent, string path, out GameObject output)
    {
        if (parent)
        {
            Transform tf = parent.transform.Find(path);

            if(tf)
            {
                output = tf.gameObject;
            }
            else
            {
                output = null;
            }
        }
        else
        {
            output = null;
        }
    }
}
