/*
 * Keeps the client-side state of a question-and-answer table as a singleton created on first
 * access: table number, group, answer style, password, ten timer values, the question list, the
 * status and the ranking rows. The Set methods store values handed in by other code. Once
 * GManagerUI has been created, they also ask it to redraw the matching section. OpenUI creates the
 * UI on first use and shows it. CloseUI only hides it and keeps the reference, so later Set calls
 * still refresh it.
 */
using System.Collections.Generic;

public class GManagerRankItem
{
    public string ID;
    public string AliasName;
    public string Num;
    public string Sec;
}

public class GManager
{
    private GManagerUI _UI;
    
    /// <summary>
    /// Created on the first Instance access and never replaced afterwards.
    /// </summary>
    private static GManager _instance = null;

    private byte competence;    //draw   0權限、1抽牌
    private ushort tableNum;       //指定單號
    private uint participantNum;   //參與人數
    private byte qa_Group;      //分組
    private ushort questionNum;    //題號
    private byte status;        //狀態 0停滯 1設定,2練習 3回答 4秒數到 5中場 7等待
    public byte QA_Style;    //答題類別0=隨機 1=倒數 2=練習
    public ushort QA_pwd;    //密碼
    /// <summary>
    /// GManagerUI reads indices 0 to 9 of this array, so any array passed to SetTable needs at
    /// least ten entries.
    /// </summary>
    public byte[] QA_Sec = new byte[10];    //計時秒數 若不為0則強制使用
    /// <summary>
    /// GManagerUI.CheckSetUpdate uses this for a per-question dropdown left on its placeholder.
    /// </summary>
    public byte QA_Def_Sec = 2;    //若server的計時秒數為0 強制使用預設值方式計算時限
    public ushort QA_Index;    //題號
    public uint Result_ParticipantNum;    //參與人數
    public ushort Result_QuestionNum;    //題目數量
    public List<string> _QAList = new List<string>();    //答題紀錄
    private List<GManagerRankItem> _items = new List<GManagerRankItem>();

    public static GManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GManager();
            }
            return _instance;
        }
    }

    public byte Competence
    {
        get
        {
            return competence;
        }
        set
        {
            competence = value;
        }
    }
    public ushort TableNum
    {
        get
        {
            return tableNum;
        }
        set
        {
            tableNum = value;
        }
    }
    public uint ParticipantNum
    {
        get
        {
            return participantNum;
        }
        set
        {
            participantNum = value;
        }
    }
    public byte QA_Group
    {
        get
        {
            return qa_Group;
        }
        set
        {
            qa_Group = value;
        }
    }
    public ushort QuestionNum
    {
        get
        {
            return questionNum;
        }
        set
        {
            questionNum = value;
        }
    }
    public byte Status
    {
        get
        {
            return status;
        }
        set
        {
            status = value;
        }
    }
    public List<GManagerRankItem> Items
    {
        get
        {
            return _items;
        }
    }

    /// <summary>
    /// The first call creates the UI and later calls reuse it; every call shows it.
    /// </summary>
    public void OpenUI()
    {
        if (!(bool)_UI)
        {
            _UI = UIStation.Class<GManagerUI>();
        }
        _UI.Show();
    }

    public void CloseUI()
    {
        if ((bool)_UI)
        {
            _UI.Hide();
        }
    }

    /// <summary>
    /// Stores the table settings and redraws the settings page if the UI exists.
    /// </summary>
    public void SetTable(ushort _tableNum, byte _group, byte _style, ushort _pwd, byte[] _sec, List<string> list)
    {
        TableNum = _tableNum;
        QA_Group = _group;
        QA_Style = _style;
        QA_pwd = _pwd;
        // The caller's array and list are stored by reference, so later changes the caller makes
        // to them show up here.
        QA_Sec = _sec;
        _QAList = list;
        if ((bool)_UI)
        {
            _UI.UpdateSetTableResult();
        }
    }

    public void SetStatus(byte _status)
    {
        Status = _status;
        if ((bool)_UI)
        {
            _UI.UpdateTableStatus();
        }
    }

    public void SetIRankItem(List<GManagerRankItem> RankItem)
    {
        // The old list is emptied before the new one is swapped in, so any code still holding the
        // previous Items reference sees it empty.
        _items.Clear();
        _items = RankItem;
        if ((bool)_UI)
        {
            _UI.UpdateRankResult();
        }
    }
}
