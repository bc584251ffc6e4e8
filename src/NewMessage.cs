/*
 * Singleton holding at most one pending message for each of two banner slots, which UI_NewMessage
 * shows and expires. SetMsgDataList writes the message into the first empty slot's texts. Open
 * must have fetched the NewMessageUI before that, and Close empties both slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class NewMessage
{
    private static NewMessage _instance;
    private NewMessageUI _UI;
    public List<MsgData> BG1_List = new List<MsgData>();
    public List<MsgData> BG2_List = new List<MsgData>();
    public static NewMessage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NewMessage();
            }

            return _instance;
        }
    }

    public void Open()
    {
        // Fetched once; the reference is kept across Close.
        if (!_UI)
        {
            _UI = UIStation.Class<NewMessageUI>();
        }
    }

    public void Close()
    {
        BG1_List.Clear();
        BG2_List.Clear();
    }

    /// <summary>
    /// When both slots are taken, the message is dropped.
    /// </summary>
    public void SetMsgDataList(MsgData Msg)
    {
        if (BG1_List.Count == 0)
        {
            _UI._View.Name[0].text = Msg.NickName;
            _UI._View.Title[0].text = Msg.Title;
            BG1_List.Add(Msg);
            return;
        }
        if (BG2_List.Count == 0)
        {
            _UI._View.Name[1].text = Msg.NickName;
            _UI._View.Title[1].text = Msg.Title;
            BG2_List.Add(Msg);
            return;
        }
    }

    public void UpdatePreference()
    {
   
    }
}
