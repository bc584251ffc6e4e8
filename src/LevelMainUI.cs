/*
 * Runs the stage screen: LVData carries level and experience figures exposed through GetLVData,
 * and LevelMainUI fills the header, first-place panel and stage scroll from LevelMain and the
 * player data. Each show rebuilds the scroll and header, subscribes to level-up and experience
 * messages and starts the first-place swing; hide removes those subscriptions. ResetUI is the
 * shared refresh path, called by LevelMain after a stage update and by those messages. DoUT
 * alternates a tween forward and back to swing the first-place panel out and in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class LVData
{
    public ushort NowLV = new ushort();
    public uint NowExp = new uint();
    public ushort HistoryLV = new ushort();
    public uint HistoryExp = new uint();
}
/// <summary>
/// 關卡畫面
/// </summary>
public class LevelMainUI : UIController, IGameListener
{
    private const int String_1501 = 1501;
    private const int String_1520 = 1520;

    private LevelMainView _View;
    private LevelMain _LevelMain;

    /// <summary>
    /// False while the first-place panel rests; DoUT flips it after starting each tween.
    /// </summary>
    private bool UIBool = new bool();     //判定擺盪狀態
    /// <summary>
    /// Set true by a level-up message and false by any other; others read it through
    /// GetLevelUpBool.
    /// </summary>
    private bool LevelUpBool = new bool();    //判定是否升級成功，上升或下降
    private LVData _LVData = new LVData();
    /// <summary>
    /// 基礎事件
    /// </summary>
    protected override void Create()
    {
        _View = PrefabObject.GetComponent<LevelMainView>();

        _View.BackButtton.onClick.AddListener(BackBtnPress);
        _View.LBFirstButton.onClick.AddListener(DoUT);
        _View.MoreFunctionButton.onClick.AddListener(MoreFunctionPress);
        _View.OptionButton[0].onClick.AddListener(() => OptionBtnPress(0));
        _View.OptionButton[1].onClick.AddListener(() => OptionBtnPress(1));
        _View.OptionButton[2].onClick.AddListener(() => OptionBtnPress(2));
        _View.OptionButton[3].onClick.AddListener(() => OptionBtnPress(3));
        _View.OptionButton[4].onClick.AddListener(() => OptionBtnPress(4));
        _View.OptionButton[5].onClick.AddListener(() => OptionBtnPress(5));

        // An option label left empty hides its own text object.
        foreach (Text t in _View.OptionText)
            if (t.text == string.Empty)
                t.gameObject.SetActive(false);

        // Plain assignment replaces any earlier handlers, and the subscriptions made on show are
        // removed on hide.
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    void OnShowForm()
    {
        // The loading indicator closes half a second after the screen opens.
        StartCoroutine(WaitSecCloseLoading());
        _LevelMain = LevelMain.Instance;

        // Clearing and refilling makes the rows reflect the current stage count and progress.
        _View._VerticalScrollRect.ClearCells();
        _View._VerticalScrollRect.totalCount = _LevelMain.GetStageCount;
        _View._VerticalScrollRect.RefillCells();
        SetUI();
        // The first-place button stays disabled until DoUT finishes the reverse tween.
        _View.LBFirstButton.enabled = false;
        Invoke("DoUT", 2f);
        _LevelMain.GetPlayerState = PlayerState.NotPlaying;

        // These subscriptions are removed in OnHideForm.
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.levelUp);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.ExpUP);
    }

    void OnHideForm()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.levelUp);
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.ExpUP);
    }

    IEnumerator WaitSecCloseLoading()
    {
        yield return new WaitForSeconds(0.5f);
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, false);    // UI開完關閉進度條
    }

    public void ResetUI()   // 關卡結束結算回傳後讀取資料
    {
        Debug.Log("ResetUI");
        ReSetVerticalScrollRect();
        SetUI();
        // The swing restarts only when the tween is idle and the panel rests; cancelling first
        // keeps a single pending DoUT.
        if (_View.LBFirstUTP.enabled == false && UIBool == false)
        {
            CancelInvoke("DoUT");
            _View.LBFirstButton.enabled = false;
            Invoke("DoUT", 2f);
        }
    }

    /// <summary>
    /// Debug keys: Q logs every stage score, W the stage counters, E the level data, R whether the
    /// loading screen exists.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            List<StageScore> TempList = new List<StageScore>();
            TempList = _LevelMain.GetStageScoreList;
            foreach (StageScore StageScore in TempList)
            {
                Debug.Log(string.Format("ID : {0} / star : {1} / AnsNum : {2} / AnsRate : {3} / BestTime AD : {4} / AD : {5}", StageScore.ID, StageScore.star, StageScore.AnsNum, StageScore.AnsRate, StageScore.BestTime, StageScore.AD));
            }
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            Debug.Log("GetPlayerNowStage : " + _LevelMain.GetPlayerNowStage);
            Debug.Log("GetPlayerChooseStage : " + _LevelMain.GetPlayerChooseStage);
            Debug.Log("GetMaxStage : " + _LevelMain.GetMaxStage);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            Debug.Log("LevelUpBool : " + LevelUpBool);
            Debug.Log("NowLV : " + _LVData.NowLV);
            Debug.Log("NowExp : " + _LVData.NowExp);
            Debug.Log("HistoryLV : " + _LVData.HistoryLV);
            Debug.Log("HistoryExp : " + _LVData.HistoryExp);
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            Debug.Log("Loading : " + UIStation.Exist<LoadingUI>().ToString());
        }
    }

    /// <summary>
    /// 刷新VerticalScrollRect
    /// </summary>
    void ReSetVerticalScrollRect()
    {
        Debug.Log("ReSetVerticalScrollRect");
        _View._VerticalScrollRect.ClearCells();
        _View._VerticalScrollRect.totalCount = _LevelMain.GetStageCount;
        _View._VerticalScrollRect.RefillCells();
    }

    void SetUI()
    {
        _View.HeadIcon.texture = null;
        _View.HeadIcon.LoadPersonalImage(PlayerControl.CurrentControl.PlayerData.CardID);

        if (string.IsNullOrEmpty(PlayerControl.CurrentControl.PlayerData.Name))
        {
            // A player without a name is shown through string 1520 with the card ID.
            _View.Name.text = string.Format(R_String.Get(String_1520),PlayerControl.CurrentControl.PlayerData.CardID.ToString());
        }
        else
        {
            _View.Name.text = PlayerControl.CurrentControl.PlayerData.Name;
        }

        // Levels above 99 show as 99 with a full bar and Max.
        if (PlayerControl.CurrentControl.PlayerData.Lv > 99)        //暫定99
        {
            _View.LV.text = string.Format(R_String.Get(String_1501), "99");
        }
        else
        {
            _View.LV.text = string.Format(R_String.Get(String_1501), PlayerControl.CurrentControl.PlayerData.Lv.ToString());
        }

        uint NowExp = PlayerControl.CurrentControl.PlayerData.Exp;
        // Next level's Finish_EXP is the bar's denominator, so 300 of 1200 fills a quarter.
        uint NextExp = TableData.GetData<R_Level>(PlayerControl.CurrentControl.PlayerData.Lv + 1).Finish_EXP;

        if (PlayerControl.CurrentControl.PlayerData.Lv > 99)        //暫定99
        {
            _View.LVBar.fillAmount = 1;
        }
        // Above level 99 the bar stays full; otherwise it shows the experience ratio.
        else if (NowExp == 0)
            _View.LVBar.fillAmount = 0;
        else
            _View.LVBar.fillAmount = (float)NowExp / (float)NextExp;

        if (PlayerControl.CurrentControl.PlayerData.Lv > 99)        //暫定99
        {
            _View.LVText.text = "Max";
        }
        else
        {
            _View.LVText.text = string.Format("{0}/{1}", NowExp, NextExp);
        }



        _View.TitleImage.LoadSprite(_LevelMain.GetTitalImage(PlayerControl.CurrentControl.PlayerData.Lv));

        _View.Money.text = PlayerControl.CurrentControl.PlayerData.Gold.ToString();

        _View.Diamond.text = PlayerControl.CurrentControl.PlayerData.Diamond.ToString();

        // Counter 105 over three stars per stage, so 40 stages show /120.
        _View.TotalStar.text = string.Format("{0}/{1}", PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(105), _LevelMain.GetMaxStage * 3);

        _View.TotalQusetion.text = _LevelMain.GetPlayerAnsData.CrroctAns.ToString();



        LeaderBoardData01 FirstPeople = _LevelMain.GetFirstPeople;

        _View.LBFirstHeadIcon.LoadPersonalImage(FirstPeople.CardID);

        // An empty leader name falls back to the card ID.
        if (FirstPeople.Name == string.Empty)
            _View.BLFirstName.text = FirstPeople.CardID.ToString();
        else
            _View.BLFirstName.text = FirstPeople.Name;

        _View.BLFirstGrade.text = string.Format(R_String.Get(String_1501), FirstPeople.LV);
        _View.BLFirstStage.text = FirstPeople.Total3Star.ToString();
        _View.BLFirstStar.text = FirstPeople.TotalPass.ToString();
        _View.BLFirstQuestion.text = FirstPeople.TotalAns.ToString();
    }

    /// <summary>
    /// Alternates between two steps. From rest it disables the button and plays the tween forward,
    /// and that finish schedules the next DoUT 3 seconds later, which plays it in reverse and
    /// re-enables the button when done. Listeners are cleared each time so a finish fires only the
    /// handler for the current direction.
    /// </summary>
    void DoUT()     //個人排行榜擺盪
    {
        if (UIBool == false)
        {
            _View.LBFirstButton.enabled = false;
            _View.LBFirstUTP.PlayForward();
            _View.LBFirstUTP.ResetToBeginning();
            _View.LBFirstUTP.enabled = true;
            _View.LBFirstUTP.onFinished.RemoveAllListeners();
            _View.LBFirstUTP.onFinished.AddListener(() =>
            {
                Invoke("DoUT", 3f);
            });
        }
        else
        {
            _View.LBFirstUTP.PlayReverse();
            _View.LBFirstUTP.ResetToBeginning();
            _View.LBFirstUTP.enabled = true;
            _View.LBFirstUTP.onFinished.RemoveAllListeners();
            _View.LBFirstUTP.onFinished.AddListener(() =>
            {
                _View.LBFirstButton.enabled = true;
            });
        }
        UIBool = !UIBool;
    }

    void MoreFunctionPress()
    {
        UIStation.Class<SetPreferenceUI>().Show();
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
    }

    void OptionBtnPress(int idx)
    {
        AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
        // Option 0 opens preferences and option 1 opens the link in string 378; other indices only
        // play the sound, and every press toggles the option group.
        switch (idx)
        {
            case 0:
                UIStation.Class<SetPreferenceUI>().Show();
                break;
            case 1:
                Application.OpenURL(R_String.Get(378));
                break;

            case 2:
                break;

            case 3:
                break;

            case 4:
                break;

            case 5:
                break;
        }
        _View.MoreFunctionGroup.SetActive(!_View.MoreFunctionGroup.activeSelf);
    }

    void BackBtnPress()
    {
        if (UIStation.Exist<LevelMainUI>())
        {
            AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
            Hide();
            // Cancelling keeps a scheduled swing from running on the hidden screen.
            CancelInvoke("DoUT");
        }
    }

    protected override void OnBackPressed()
    {
        BackBtnPress();
    }

    #region IGameListener 成員

    void IGameListener.OnMessage(int observer)
    {
        // Any message clears the flag first; level-up sets it, and both known messages refresh the
        // screen.
        LevelUpBool = false;
        if (observer == (int)ClientObserver.levelUp)
        {
            LevelUpBool = true;
            ResetUI();
        }
        if (observer == (int)ClientObserver.ExpUP)
        {
            LevelUpBool = false;
            ResetUI();
        }
    }

    #endregion

    public bool GetLevelUpBool
    {
        get { return LevelUpBool; }
        set { LevelUpBool = value; }
    }

    public LVData GetLVData
    {
        get { return _LVData; }
        set { _LVData = value; }
    }
}
