/*
 * Keeps a static Instance and an IsDone flag; PlayLogoMovie clears the flag and starts a coroutine
 * that sets it true again before its first yield.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 影片撥放器讀取多媒體影片用的
/// </summary>
public sealed class MoviePlayer : MonoBehaviour
{
    public const string DIR = "Assets/_Setting/Splash";
    public const string LOGO_MOVIE = "Logo.mp4";

    public static MoviePlayer Instance { get; private set; }
    void Awake()
    {
        Instance = this;
    }

    private bool _isDone = false;
    public bool IsDone { get { return _isDone; } }

    public void PlayLogoMovie()
    {
        _isDone = false;
        StartCoroutine(ShowLogoMovie());
    }

    IEnumerator ShowLogoMovie()
    {        
        _isDone = true;
        yield break;
    }
}
