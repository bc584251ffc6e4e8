/*
 * Keeps one shared, lazily created list of invited friend IDs and mirrors it to a text file under
 * the app's persistent data folder, one ID per line. The first Instance access builds the object,
 * and its constructor loads the file. AddInvitedFriend appends a new ID and rewrites the whole
 * file, and LoadFromFile replaces the list from disk. RequestInvitedFriends registers a listener
 * and replays the current list at once, and LoadFromFile notifies the same listeners. RemoveRecord
 * deletes only the file and leaves the in-memory list as it is.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class FBInvite
{
    /// <summary>
    /// Loads saved IDs during construction. No listener can be registered yet, so the notify step
    /// in LoadFromFile does nothing here.
    /// </summary>
    private FBInvite()
    {
        LoadFromFile();
    }

    private static FBInvite _instance = null;
    /// <summary>
    /// 取得 FBInvite 單例
    /// </summary>
    public static FBInvite Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FBInvite();
            }

            return _instance;
        }
    }

    private byte _numInvitedFriends;
    /// <summary>
    /// 請求邀請朋友數量 / 請求下一個朋友列表 Request (無回應時才需指派)
    /// </summary>
    public byte NumInvitedFriends
    {
        get { return _numInvitedFriends; }
        set { _numInvitedFriends = value; }
    }

    private List<string> _invitedFriendList = new List<string>();

    private Action<List<string>> _invitedFriendListReturnHandlers;
    /// <summary>
    /// 取得已被邀請朋友資訊
    /// </summary>
    /// <param name="handler"></param>
    public void RequestInvitedFriends(Action<List<string>> handler)
    {
        // Removing before adding stops a handler that asks again from being registered twice, so
        // each call leaves it subscribed once.
        _invitedFriendListReturnHandlers -= handler;
        _invitedFriendListReturnHandlers += handler;

        // Every registered listener, not only the new one, is called with the live list instance,
        // so any change a listener makes alters the stored list.
        if (_invitedFriendListReturnHandlers != null) //更新
        {
            _invitedFriendListReturnHandlers(_invitedFriendList);
        }
    }

    public bool IsDebugVersion = false;
    /// <summary>
    /// 新增已被邀請的朋友
    /// </summary>
    /// <param name="fbID"></param>
    public void AddInvitedFriend(string fbID)
    {
        // IDs already present are skipped, but the file is rewritten on every call, whether the ID
        // was new or not.
        if (!_invitedFriendList.Contains(fbID))
        {
            _invitedFriendList.Add(fbID);
        }

        SaveToFile();
    }

    //存檔位置
    private const string _dataName = "InvitedFBFriends";
    private string FilePath
    {
        get
        {
            // The trailing slash lets FullFilePath append the file name by plain concatenation,
            // giving .../dat/InvitedFBFriends.
            return Path.Combine(Application.persistentDataPath, "dat/");
        }
    }

    private string FullFilePath
    {
        get
        {
            return FilePath + _dataName;
        }
    }

    public void SaveToFile()
    {
        // The folder is passed to CFile.CreateDirectory before the file is opened for writing.
        CFile.CreateDirectory(FilePath);
        FileInfo f = new FileInfo(FullFilePath);

        //如果檔案已存在 則刪除
        if (f.Exists)
        {
            // The old file is removed first, so the text written below holds exactly the current
            // list.
            f.Delete();
        }

        using (StreamWriter writer = f.CreateText())
        {
            //寫入紀錄
            foreach (var friend in _invitedFriendList)
            {
                writer.WriteLine(friend);
            }
        }
    }

    public void LoadFromFile()
    {
        // Cleared first, so a missing file leaves the list empty rather than keeping earlier
        // entries.
        _invitedFriendList.Clear();

        FileInfo f = new FileInfo(FullFilePath);
        //如果檔案不存在
        if (!f.Exists)
        {
            return;
        }

        //讀取紀錄
        using (StreamReader reader = f.OpenText())
        {
            while (!reader.EndOfStream)
            {
                // Each line becomes one entry as read. Unlike AddInvitedFriend, this keeps any
                // duplicate or blank lines in the file.
                _invitedFriendList.Add(reader.ReadLine());
            }
        }

        if (_invitedFriendListReturnHandlers != null) //更新
        {
            _invitedFriendListReturnHandlers(_invitedFriendList);
        }
    }

    //刪除紀錄
    public void RemoveRecord()
    {
        // Only the file is removed. The list in memory stays until LoadFromFile runs, and the next
        // AddInvitedFriend writes it back out.
        FileInfo f = new FileInfo(FullFilePath);
        //如果檔案已存在 則刪除
        if (f.Exists)
        {
            f.Delete();
        }

    }
}
