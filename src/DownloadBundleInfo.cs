/*
 * Mutable record of five public fields, with no methods or validation.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class DownloadBundleInfo
{
    public string FilePath;
    public string Guid;
    public string Hash;
    public int FileSize;
    public int UpdateNumber;
}
