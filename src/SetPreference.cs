/*
 * Keeps the sound settings in one shared instance. The settings are loaded from PlayerPrefs as
 * JSON under a single key when the instance is first requested, and written back only when
 * SavePrefs is called.
 */
using UnityEngine;

/*
description:
設定存檔用
*/
public class SetPreference
{
    private const string PREFS_KEY = "SetPreference";

    [System.Serializable]
    public class Preference
    {
        public bool SoundIsOn = true;           //開啟音效
        public bool VideoSoundIsOn = true;      //開啟等待影片聲音
    }

    #region Singleton

    static SetPreference _Self;

    #endregion

    Preference _Preference = new Preference();

    /// <summary>
    /// Do not use constructor to create new object.
    /// </summary>
    public SetPreference() { }

    /// <summary>
    /// Return the static instance.
    /// </summary>
    public static SetPreference Self
    {
        get
        {
            if (_Self == null)
            {
                // GetPrefs runs only when the instance is first taken, so later reads see the
                // in-memory values, including changes not yet saved.
                _Self = CommonObject<SetPreference>.Object;
                _Self.GetPrefs();
            }

            return _Self;
        }
    }


    public void GetPrefs()
    {
        var json = PlayerPrefs.GetString(PREFS_KEY, string.Empty);

        // Fields absent from the stored JSON keep their current values, which start as true.
        JsonUtility.FromJsonOverwrite(json, _Preference);
    }

    public void SavePrefs()
    {
        var json = JsonUtility.ToJson(_Preference);

        PlayerPrefs.SetString(PREFS_KEY, json);
    }

    public bool SoundIsOn
    {
        get { return _Preference.SoundIsOn; }
        set { _Preference.SoundIsOn = value; }
    }

    public bool VideoSoundIsOn
    {
        get { return _Preference.VideoSoundIsOn; }
        set { _Preference.VideoSoundIsOn = value; }
    }
}
