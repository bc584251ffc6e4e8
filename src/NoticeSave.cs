/*
 * Per-player saved settings, stored as JSON in PlayerPrefs under "NoticeSave" plus the current
 * CardID. Self fetches the shared instance and loads it once. FirstIn reads the loaded flag, and
 * every set writes it back immediately.
 */
using UnityEngine;

public class NoticeSave
{
    const string PREFS_KEY = "NoticeSave";

    [System.Serializable]
    public class Saved
    {
        /// <summary>
        /// 訊息區塊標記
        /// </summary>
        /// <remarks>
        /// 訊息區塊: 2個Byte, 共4位數.
        /// 當收到的訊息區塊 > 陣列大小時, 就會觸發TABLE_DATA下載
        /// Offset和IndexNum是和TABLE_DATA有關
        /// </remarks>
        public byte[] BulletinMark = new byte[32];

        /// <summary>
        /// 第一次進遊戲
        /// </summary>
        public bool FirstInGame = true;
    }

    static NoticeSave _Self;
    Saved _Saved = new Saved();

    public static NoticeSave Self
    {
        get
        {
            if (_Self == null)
            {
                _Self = CommonObject<NoticeSave>.Object;

                // Prefs load only on first access, under the CardID current at that moment.
                // SavePrefs uses the CardID current at save time. After a CardID change, the
                // loaded data still belongs to the earlier player until GetPrefs runs again.
                _Self.GetPrefs();
            }

            return _Self;
        }
    }

    public void GetPrefs()
    {
        string jsonString = PlayerPrefs.GetString(PREFS_KEY + PlayerControl.CurrentControl.PlayerData.CardID.ToString(), string.Empty);
        JsonUtility.FromJsonOverwrite(jsonString, _Saved);
    }

    public void SavePrefs()
    {
        string jsonString = JsonUtility.ToJson(_Saved);
        PlayerPrefs.SetString(PREFS_KEY + PlayerControl.CurrentControl.PlayerData.CardID.ToString(), jsonString);
    }

    public bool FirstIn
    {
        get
        {
            return _Saved.FirstInGame;
        }
        set
        {
            _Saved.FirstInGame = value;
            SavePrefs();
        }
    }
}
