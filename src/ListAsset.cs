/*
 * Holds a list of strings inside a ScriptableObject, exposed through a property.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListAsset : ScriptableObject
{
    private List<string> _list;
    public List<string> bytes
    {
        get { return _list; }
        set { _list = value; }
    }
}
