/*
 * Runs one quiz screen built from QuestionPoint slots and an IStageMode that Init picks from the
 * ExamMode. One slot offers a left/right choice, and the others show single letters. Update drains
 * a per-round clock that is resynced to the mode's whole seconds once a second. A click, or the
 * clock reaching zero, builds an AnsData and goes through CheckRes to GameMode.Judge. DoAnsProcess
 * then asks the mode whether to play the transition into the next quest or show the end panel and
 * call GameMode.End, while Freeze stops the clock and Play resumes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 遊戲主要流程
/// </summary>
public class QuestionMain : MonoBehaviour {

    public Text Title;                          //遊戲標題
    public Text CountSecTxt;                    //倒數秒數
    public Text Second;                         //數值秒數
    public Text QuestNumTxt;                    //關卡數標
    public Text QNum;                           //關卡數
    public GameObject TimeoutLight;             //倒數計時到
    public GameObject StageSwitch;              //關卡切換
    public Animator SwitchAni;                  //過場動畫
    public GameObject GameStart;                //開始
    public GameObject GameEnding;               //遊戲結束
    public GameObject GameStop;                 //暫停
    public Image BarVal;                        //倒數計時條
    public Image Barbase;                       //倒數計時條底
    public GameObject[] SwitchObj;              //過場動畫物件

    public QuestionPoint[] Qpoint;              //題目顯示(點)

    /// <summary>
    /// Eight click handlers, two per slot: index 2i is the left choice of slot i and 2i+1 is its
    /// right choice.
    /// </summary>
    System.Action[] ClickCommand;

    /// <summary>
    /// 選項的數量
    /// </summary>
    int MaxAnsNum = 4;

    /// <summary>
    /// 當前使用者選擇是否可以動作，防止重複動作判斷
    /// </summary>
    bool[] CanAnswer;

    /// <summary>
    /// 當前選擇左邊
    /// </summary>
    const int Ans1 = 1;

    /// <summary>
    /// 當前選擇右邊
    /// </summary>
    const int Ans2 = 2;

    /// <summary>
    /// 本次關卡答案資料
    /// </summary>
    AnsData _ansdata;

    /// <summary>
    /// 當前的關卡用來回溯資料中特定關卡的答題時間
    /// </summary>
    int NowQuestNum;

    /// <summary>
    /// 遊戲模式
    /// </summary>
    IStageMode GameMode;

    /// <summary>
    /// The mode as passed to Init, used to pick the per-mode branches in TimeOut, CheckRes and
    /// AnsLight.
    /// </summary>
    ExamMode NowExamMode;

    /// <summary>
    /// 剩餘秒數
    /// </summary>
    float _showSec;

    /// <summary>
    /// 是否顯示暫停
    /// </summary>
    bool _pause;
    /// <summary>
    /// Set by Freeze and cleared by Play. While it is set, Update stops counting and drawing the
    /// clock.
    /// </summary>
    bool StopUpdate;

    /// <summary>
    /// 自訂義時鐘秒數
    /// </summary>
    float _Counter;
    /// <summary>
    /// Last whole-second value derived for display, which Update writes to Second.
    /// </summary>
    int TmpSec;

    public void Freeze()
    {
        StopUpdate = true;
    }

    /// <summary>
    /// Does not stop the clock. It only makes reaching zero show GameStop instead of running
    /// TimeOut, until Play clears it.
    /// </summary>
    public void Pause()
    {
        _pause = true;
    }

    /// <summary>
    /// Clears both the pause and the freeze, so the clock runs again from the next frame with the
    /// stop panel hidden.
    /// </summary>
    public void Play()
    {
        _pause = false;
        StopUpdate = false;
        GameStop.SetActive(false);
    }

    /// <summary>
    /// 顯示剩餘秒數
    /// </summary>
    public int ShowSec
    {
        // Reading this has side effects. It updates the bar, may start TimeOut, and pulls the next
        // whole second from GameMode.StageSecond, which counts the mode down by one. With the mode
        // at 10, Init takes 10 and leaves the mode at 9. Each later one-second tick resets
        // _showSec to 9, 8 and so on. Once _showSec is at or below zero on a tick, TimeOut starts
        // instead.
        get
        {
            // Modes without a clock report 0 and never reach TimeOut from here.
            if (!GameMode.CountTime)
                return 0;

            BarVal.fillAmount = _showSec / GameMode.Data.Sec;

            // At zero while not paused, the round times out. Returning early skips the StageSecond
            // read below.
            if (_showSec <= 0f && !_pause)
            {
                StartCoroutine(TimeOut());
                return 0;
            }
            else if (_showSec <= 0f && _pause)
            {
                // While paused at zero, the stop panel is shown and no timeout starts. The read
                // below still runs.
                GameStop.SetActive(true);
            }
            _showSec = GameMode.StageSecond;

            return (int)_showSec;
        }
    }

    void Update()
    {
        if (GameMode == null)
            return;

        if (!GameMode.CountTime)
            return;

        if (StopUpdate)
            return;
        // Accumulates frame time so that one tick fires per full second.
        _Counter += Time.deltaTime;
        if (_Counter >= 1f)
        {
            // Reset to zero rather than reduced by one, so any time past the full second is
            // dropped.
            _Counter = 0f;
            TmpSec = ShowSec;
            AudioClipManager.Instance.PlaySound(SoundClip.Sound_fx_Timer);
        }

        // Runs _showSec down smoothly between ticks and stops once it is at or below zero.
        if (_showSec > 0)
            _showSec -= Time.deltaTime;

        if (GameMode.Descount)
            BarVal.fillAmount = _showSec / GameMode.Data.Sec;

        // Checked again because the ShowSec read above may have started TimeOut. Its Freeze runs
        // right away, and its "0" must not be overwritten below.
        if (StopUpdate)
            return;

        // Shows one more than the whole seconds left, so 8.4 seconds left shows 9.
        TmpSec = (int)_showSec + 1;

        Second.text = TmpSec.ToString();
    }

    public void Init(ExamMode mode)
    {
        NowExamMode = mode;
        // Unknown modes fall back to OneLifeOneStageDescount. All GS-controlled modes share one
        // title string.
        switch (mode)
        {
            case ExamMode.OneLifeOneStageDescount:
                GameMode = new OneLifeOneStageDescount();
                Title.text = R_String.Get(111);
                break;

            case ExamMode.GSControlStageManual:
                GameMode = new ServerControlModeData();
                Title.text = R_String.Get(112);
                break;

            case ExamMode.GSControlStageToEnd:
                GameMode = new ServerControlModeList();
                Title.text = R_String.Get(112);
                break;

            case ExamMode.GSControlStageOneLife:
                GameMode = new ServerControlModeOneLife();
                Title.text = R_String.Get(112);
                break;

            case ExamMode.GSControlStageAuto:
                GameMode = new ServerControlModeAuto();
                Title.text = R_String.Get(112);
                break;

            default:
                GameMode = new OneLifeOneStageDescount();
                Title.text = R_String.Get(111);
                break;

        }

        // One flag per slot. Qpoint must not hold more than MaxAnsNum slots, or SetPoint indexes
        // past this array and ClickCommand.
        CanAnswer = new bool[MaxAnsNum];

        // Enter loads the mode's data and seconds, which everything below reads, so it must come
        // first.
        GameMode.Enter();

        SwitchAni.enabled = false;
        StageSwitch.SetActive(false);
        // This read already counts the mode down by one second.
        _showSec = GameMode.StageSecond;

        Second.text = _showSec.ToString();

        CountSecTxt.gameObject.SetActive(GameMode.CountTime);
        Second.gameObject.SetActive(GameMode.CountTime);
        BarVal.gameObject.SetActive(GameMode.CountTime);
        Barbase.gameObject.SetActive(GameMode.CountTime);

        QuestNumTxt.text = R_String.Get(113); //[關卡]
        CountSecTxt.text = R_String.Get(114); //[秒數]

        NowQuestNum = ExamManager.Instance.NowQuest;

        QNum.text = NowQuestNum.ToString();

        // Filled before SetPoint, which hands these handlers to the slots.
        ClickCommand = new System.Action[MaxAnsNum * 2];

        ClickCommand[0] = Click1;
        ClickCommand[1] = Click2;
        ClickCommand[2] = Click3;
        ClickCommand[3] = Click4;
        ClickCommand[4] = Click5;
        ClickCommand[5] = Click6;
        ClickCommand[6] = Click7;
        ClickCommand[7] = Click8;

        SetPoint();
    }

    public void NextStage()
    {
        // Expects GameMode.Next to have loaded the new round's data, since SetPoint and
        // StageSecond read it.
        SetPoint();
        _showSec = GameMode.StageSecond;
        NowQuestNum = ExamManager.Instance.NowQuest;
        Second.text = _showSec.ToString();
        // Restarting the accumulator gives the new round a full second before its first tick.
        _Counter = 0f;
        if (GameMode.Descount)
            BarVal.fillAmount = 1f;

        QNum.text = NowQuestNum.ToString();
    }

    /// <summary>
    /// 設定時鐘倒數計時=0時的動作處理
    /// </summary>
    /// <returns></returns>
    IEnumerator TimeOut()
    {
        // Stops Update first, so no second timeout starts while this coroutine waits.
        Freeze();
        TmpSec = (int)_showSec;

        Second.text = "0";

        switch (NowExamMode)
        {
            // In the one-life modes a timeout is recorded as no slot (Point 0), answer 0 and the
            // full round time. It is then judged through CheckRes after the light.
            case ExamMode.OneLifeOneStageDescount:
            case ExamMode.GSControlStageOneLife:
                TimeoutLight.SetActive(true);
                AudioClipManager.Instance.PlaySound(SoundClip.Sound_fx_Timer_Timeout);

                _ansdata = new AnsData();
                _ansdata.QuestIndex = NowQuestNum;
                _ansdata.Point = 0;
                _ansdata.Ans = 0;
                _ansdata.AnsSec = GameMode.Data.Sec;
                ExamManager.Instance.SetAnsData(_ansdata);
                break;

            case ExamMode.GSControlStageToEnd:
                // In this mode a click is judged at once but the round still runs to zero. Only a
                // round with no answer for the current quest (or none at all yet) is judged here.
                if (_ansdata == null || _ansdata.QuestIndex != NowQuestNum)
                {
                    TimeoutLight.SetActive(true);
                    AudioClipManager.Instance.PlaySound(SoundClip.Sound_fx_Timer_Timeout);

                    _ansdata = new AnsData();
                    _ansdata.QuestIndex = NowQuestNum;
                    _ansdata.Point = 0;
                    _ansdata.Ans = 0;
                    _ansdata.AnsSec = GameMode.Data.Sec;
                    GameMode.Judge(_showSec, (byte)_ansdata.Ans);
                }
                break;

            case ExamMode.GSControlStageAuto:
                TimeoutLight.SetActive(true);
                AudioClipManager.Instance.PlaySound(SoundClip.Sound_fx_Timer_Timeout);

                // A round already judged on click is ignored by the mode's once-per-round guard. A
                // timeout is answer 0 with the time left, as in the GSControlStageToEnd branch.
                GameMode.Judge(_showSec, 0);
                break;
        }

        // Keeps the timeout light on for just under a second before moving on.
        yield return new WaitForSeconds(0.95f);

        TimeoutLight.SetActive(false);

        // Only these modes move on from here. GSControlStageAuto was judged above and goes no
        // further in this method. GSControlStageManual has no clock and never reaches TimeOut.
        switch (NowExamMode)
        {
            case ExamMode.GSControlStageToEnd:
                DoAnsProcess();
                break;

            case ExamMode.OneLifeOneStageDescount:
            case ExamMode.GSControlStageOneLife:
                CheckRes(_ansdata);
                break;
        }
        
    }

    /// <summary>
    /// 依據資料中的值，把問題放到畫面上
    /// </summary>
    void SetPoint()
    {
        for (int i = 0; i < Qpoint.Length; i++)
        {
            // Only the slot at the data's 1-based WordIdx gets the choice pair. For example,
            // WordIdx 3 puts it in Qpoint[2] with ClickCommand[4] and [5].
            if (HasSeltion(i))
            {
                Qpoint[i].Init(new[] { GetLeftSeltion(i), GetRightSeltion(i) }, ClickCommand[i * 2], ClickCommand[i * 2 + 1]);
                CanAnswer[i] = true;
            }
            else
            {
                // Other slots show one letter of Quest. An empty result hides the slot in
                // QuestionPoint.Init, so a three-letter Quest hides Qpoint[3].
                Qpoint[i].Init(new[] { GetQuestionWord(i) });
                CanAnswer[i] = false;
            }
        }
    }

    /// <summary>
    /// 取得當前第N個問題字母
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    string GetQuestionWord(int num)
    {
        // A Quest shorter than the slot index gives an empty string instead of a Substring error.
        if (GameMode.Data.dat.Quest.Length < num + 1)
            return string.Empty;

        return GameMode.Data.dat.Quest.Substring(num, 1);
    }

    /// <summary>
    /// 當前第N格是否需要塞進選項
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    bool HasSeltion(int num)
    {
        // WordIdx counts from 1 while slots count from 0.
        return GameMode.Data.dat.WordIdx - 1 == num;
    }

    /// <summary>
    /// 讀取右邊的選項
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    string GetRightSeltion(int num)
    {
        if (GameMode.Data.dat.Quest.Length < num + 1)
            return string.Empty;

        // The Quest letter goes on the side named by Loc, and SelWord goes on the other side. The
        // modes judge a click correct when its side equals Loc, so the Quest letter is the right
        // pick. With Loc 2, left shows SelWord and right shows the letter.
        return (GameMode.Data.Loc == Ans1) ? GameMode.Data.dat.SelWord : GameMode.Data.dat.Quest.Substring(num, 1);
    }

    /// <summary>
    /// 讀取左邊的選項
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    string GetLeftSeltion(int num)
    {
        if (GameMode.Data.dat.Quest.Length < num + 1)
            return string.Empty;

        // Mirror of GetRightSeltion: with Loc 1, the left side shows the Quest letter.
        return (GameMode.Data.Loc == Ans1) ? GameMode.Data.dat.Quest.Substring(num, 1) : GameMode.Data.dat.SelWord;
    }

    /// <summary>
    /// 每當選項按下時驗證使用者的答案左或右
    /// </summary>
    /// <param name="_ans"></param>
    public void CheckRes(AnsData _ans)
    {
        // Only the one-life modes stop the clock on an answer. In the other modes it keeps running
        // to zero.
        switch (NowExamMode)
        {
            case ExamMode.OneLifeOneStageDescount:
            case ExamMode.GSControlStageOneLife:
                Freeze();
                break;
        }

        // Judges with the time left at the moment of the click or timeout.
        GameMode.Judge(_showSec, (byte)_ans.Ans);

        StartCoroutine(AnsLight());
    }

    IEnumerator AnsLight()
    {
        // Reads the _ansdata field rather than the parameter. Point 0 marks a timeout, which
        // lights no slot.
        if (_ansdata.Point != 0)
        {
            // Point is 1-based, so Point 1 lights Qpoint[0].
            Qpoint[_ansdata.Point - 1].ShowLight(_ansdata.Ans, GameMode.Correct);
        }

        // Correct is whatever the mode's Judge has just set.
        if (GameMode.Correct)
        {
            AudioClipManager.Instance.PlaySound(SoundClip.Sound_fx_correct);
        }
        else
        {
            AudioClipManager.Instance.PlaySound(SoundClip.Sound_fx_wrong);
        }

        yield return new WaitForSeconds(1f);

        // Only the one-life modes continue straight after the light. For the other modes, this
        // path ends here.
        switch (NowExamMode)
        {
            case ExamMode.OneLifeOneStageDescount:
            case ExamMode.GSControlStageOneLife:
                DoAnsProcess();
                break;
        }
    }

    /// <summary>
    /// The guard makes only the first click on slot 0 count. Each handler records the quest number,
    /// its 1-based slot, its side and the time used, stores that with ExamManager, then judges.
    /// AnsSec is the time used: Sec 10 with 6.3 left gives 3.7.
    /// </summary>
    void Click1() //User answer Left
    {
        if (!CanAnswer[0])
            return;

        CanAnswer[0] = false;
        _ansdata = new AnsData();
        _ansdata.QuestIndex = NowQuestNum;
        _ansdata.Point = 1;
        _ansdata.Ans = Ans1;
        _ansdata.AnsSec = GameMode.Data.Sec - _showSec;
        ExamManager.Instance.SetAnsData(_ansdata);

        CheckRes(_ansdata);
    }

    /// <summary>
    /// Right side of the same slot as Click1. It shares that slot's CanAnswer flag, so only one of
    /// the two can register.
    /// </summary>
    void Click2() //User answer Right
    {
        if (!CanAnswer[0])
            return;

        CanAnswer[0] = false;
        _ansdata = new AnsData();
        _ansdata.QuestIndex = NowQuestNum;
        _ansdata.Point = 1;
        _ansdata.Ans = Ans2;
        _ansdata.AnsSec = GameMode.Data.Sec - _showSec;
        ExamManager.Instance.SetAnsData(_ansdata);

        CheckRes(_ansdata);
    }

    /// <summary>
    /// Left side for Point 2, guarded by CanAnswer[1].
    /// </summary>
    void Click3() //User answer Left
    {
        if (!CanAnswer[1])
            return;

        CanAnswer[1] = false;
        _ansdata = new AnsData();
        _ansdata.QuestIndex = NowQuestNum;
        _ansdata.Point = 2;
        _ansdata.Ans = Ans1;
        _ansdata.AnsSec = GameMode.Data.Sec - _showSec;
        ExamManager.Instance.SetAnsData(_ansdata);

        CheckRes(_ansdata);
    }

    /// <summary>
    /// Right side for Point 2, sharing CanAnswer[1] with Click3.
    /// </summary>
    void Click4() //User answer Right
    {
        if (!CanAnswer[1])
            return;

        CanAnswer[1] = false;
        _ansdata = new AnsData();
        _ansdata.QuestIndex = NowQuestNum;
        _ansdata.Point = 2;
        _ansdata.Ans = Ans2;
        _ansdata.AnsSec = GameMode.Data.Sec - _showSec;
        ExamManager.Instance.SetAnsData(_ansdata);

        CheckRes(_ansdata);
    }

    /// <summary>
    /// Left side for Point 3, guarded by CanAnswer[2].
    /// </summary>
    void Click5() //User answer Left
    {
        if (!CanAnswer[2])
            return;

        CanAnswer[2] = false;
        _ansdata = new AnsData();
        _ansdata.QuestIndex = NowQuestNum;
        _ansdata.Point = 3;
        _ansdata.Ans = Ans1;
        _ansdata.AnsSec = GameMode.Data.Sec - _showSec;
        ExamManager.Instance.SetAnsData(_ansdata);

        CheckRes(_ansdata);
    }

    /// <summary>
    /// Right side for Point 3, sharing CanAnswer[2] with Click5.
    /// </summary>
    void Click6() //User answer Right
    {
        if (!CanAnswer[2])
            return;

        CanAnswer[2] = false;
        _ansdata = new AnsData();
        _ansdata.QuestIndex = NowQuestNum;
        _ansdata.Point = 3;
        _ansdata.Ans = Ans2;
        _ansdata.AnsSec = GameMode.Data.Sec - _showSec;
        ExamManager.Instance.SetAnsData(_ansdata);

        CheckRes(_ansdata);
    }

    /// <summary>
    /// Left side for Point 4, guarded by CanAnswer[3].
    /// </summary>
    void Click7() //User answer Left
    {
        if (!CanAnswer[3])
            return;

        CanAnswer[3] = false;
        _ansdata = new AnsData();
        _ansdata.QuestIndex = NowQuestNum;
        _ansdata.Point = 4;
        _ansdata.Ans = Ans1;
        _ansdata.AnsSec = GameMode.Data.Sec - _showSec;
        ExamManager.Instance.SetAnsData(_ansdata);

        CheckRes(_ansdata);
    }

    /// <summary>
    /// Right side for Point 4, sharing CanAnswer[3] with Click7.
    /// </summary>
    void Click8() //User answer Right
    {
        if (!CanAnswer[3])
            return;

        CanAnswer[3] = false;
        _ansdata = new AnsData();
        _ansdata.QuestIndex = NowQuestNum;
        _ansdata.Point = 4;
        _ansdata.Ans = Ans2;
        _ansdata.AnsSec = GameMode.Data.Sec - _showSec;
        ExamManager.Instance.SetAnsData(_ansdata);

        CheckRes(_ansdata);
    }

    public void DoAnsProcess()
    {        
        // GoNextStage is read before GoEndStage, so a mode reporting both moves on. With neither
        // set, the screen stays frozen.
        Freeze();

        //遊戲模式判斷
        if (GameMode.GoNextStage)
        {
            // Next lets the mode load or advance to the next round's data before NextStage reads
            // it.
            GameMode.Next();

            StartCoroutine(NextQuest());
        }
        else if (GameMode.GoEndStage)
        {
            StartCoroutine(GameEnd());
        }
    }

    IEnumerator NextQuest()
    {
        // Shows the transition, then hides the SwitchObj items one by one, 0.05 s apart. Five
        // items means four waits, about 0.2 s. SwitchObj needs at least one item.
        SwitchAni.enabled = true;
        StageSwitch.SetActive(true);
        SwitchObj[0].SetActive(false);
        for (int i = 1; i < SwitchObj.Length; i++)
        {
            SwitchObj[i].SetActive(false);

            yield return new WaitForSeconds(0.05f);
        }

        // The next round is laid out while the transition is still up, then the transition is
        // hidden and the clock resumes.
        NextStage();
        StageSwitch.SetActive(false);
        SwitchAni.enabled = false;

        Play();
    }

    void Quit()
    {
        GameMode.End();
    }

    /// <summary>
    /// 遊戲結束
    /// </summary>
    /// <returns></returns>
    public IEnumerator GameEnd()
    {
        // Freezes the clock, shows the end panel for 1.5 s, then hands over to GameMode.End
        // through Quit.
        Freeze();

        GameEnding.SetActive(true);
        TimeoutLight.SetActive(false);

        yield return new WaitForSeconds(1.5f);

        GameEnding.SetActive(false);
        Quit();
    }
}
