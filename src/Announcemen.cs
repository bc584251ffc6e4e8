/*
 * Lazily created singleton that opens and hides AnnouncemenUI and forwards updates to it. Each
 * update method returns at once until OpenUI has fetched the UI. UpdateKindInfo reacts only to the
 * UserName kind, and UpdateNum also waits for IsReady.
 */
using UnityEngine;

public class Announcemen
{
    AnnouncemenUI _UI;
    static Announcemen _instance;

    /// <summary>
    /// AnnouncemenUI sets and clears this flag to decide whether contestant info is shown.
    /// </summary>
    public bool _CanJoin;

    public static Announcemen Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Announcemen();
            }

            return _instance;
        }
    }

    public void OpenUI()
    {
        if (!_UI)
        {
            _UI = UIStation.Class<AnnouncemenUI>();
        }
        _UI.Show();
    }

    public void CloseUI()
    {
        if (_UI)
        {
            _UI.Hide();
        }
    }

    //通報 - 有更改使用者使用狀態
    public void UpdateKindInfo(byte kind)
    {
        if (!_UI)
        {
            return;
        }
        
        if (kind == (byte)_ExamKind.UserName)
        {
            _UI.UpdateJoinInfo();
        }
    }

    public void UpdateSetData()
    {
        if (!_UI)
        {
            return;
        }
        _UI.SetData();
    }

    public void UpdateNum(uint Num)
    {
        if (!_UI)
        {
            return;
        }

        if (_UI.IsReady)
        {
            _UI.UpdateNum(Num);
        }
    }
}
