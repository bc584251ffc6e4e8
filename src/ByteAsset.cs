/*
 * Holds a raw byte array in a ScriptableObject-based asset instance.
 */
using UnityEngine;

public class ByteAsset : ScriptableObject
{
    private byte[] _bytes;
    public byte[] bytes
    {
        get { return _bytes; }
        set { _bytes = value; }
    }
}
