/*
 * Debug screen that lists the names from GameLaunchTask's file server list in a dropdown and
 * preselects the choice saved in PlayerPrefs. Start narrows the list to the chosen name and
 * launches the client, and Close clears the list and launches anyway.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FileIPUI : UIController
{
    private const string PREFS_ID_FILE_IP = "DEBUG_FILE_IP";

    FileIPView _view;
    Dropdown _dropdown;
    Button _btn_Start;

    protected override void Create()
    {
        AlwaysUnload = true;//Stage管控此頁要關閉
        UIControl.GetObject(PrefabObject, out _view);

        _btn_Start = _view.ic_Start;
        _dropdown = _view.ic_Dropdown;

        var option = GameLaunchTask.Instance.FileServerList;
        List<string> fileIPList = new List<string>();
        foreach (var item in option)
            fileIPList.Add(item.Name);

        _dropdown.ClearOptions();
        _dropdown.AddOptions(fileIPList);

        // A saved name missing from the list, or nothing saved, gives index -1 and falls back to
        // the first entry. For example, saved "B" among A, B, C selects index 1.
        string fileIP = PlayerPrefs.GetString(PREFS_ID_FILE_IP, string.Empty);
        int index = fileIPList.IndexOf(fileIP);
        if(index<0)
            index =0;
        _dropdown.value = index;

        _view.ic_Start.onClick.AddListener((() =>
        {
            // Takes the shown caption rather than the index, so the name is what gets saved and
            // matched below.
            fileIP = _dropdown.captionText.text;
            Client.IsHttpsFileIP = _view.ic_SupportHttps.isOn;
            PlayerPrefs.SetString(PREFS_ID_FILE_IP, fileIP);
            // Keeps every entry whose name equals the choice, duplicates included.
            GameLaunchTask.Instance.FileServerList.RemoveAll(it => it.Name != fileIP);
            GameLaunchTask.Instance.StartClient();
            Hide();
        }));

        _view.ic_Close.onClick.AddListener((() =>
        {
            GameLaunchTask.Instance.FileServerList.Clear();
            GameLaunchTask.Instance.StartClient();
            Hide();
        }));

        Hide();
        Show();
    }
}
