/*
 * Drives the practice quiz screen. On show it loads the stage, caches per-slot components from
 * UI_ParaticeArea, wires the word buttons, starts the timer and calls GameStart. Each topic uses
 * the slot range [startP, stopP). Offsets that appear in TopicData.Instance.switchPos show a
 * left/right word pair the player must choose between; every other offset shows plain middle text.
 * A tap masks the chosen side and records it in ParticeController, and once every switched slot is
 * answered the choices are passed on. The result comes back through ServerSend_FinishTopic, which
 * plays per-slot effects, updates score or lives, and uses SwapToNextTopic to load the next topic.
 * Update runs the countdown and, at zero, ends the topic through TimeUpEndGame; ShowClearanceUI
 * and ShowLoseUI close the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using uTools;
using System;

public class ParticeUI : UIController 
{
    /// <summary>
    /// Holds the scene references; taken from the prefab in Create and read by every other method.
    /// </summary>
    private UI_ParaticeArea _UIPara;
    //label name
    private const string textLabelName = "L01";
    private const string maskLabelName = "Image_Mask";
    private const string effectLabelCorrect = "eu_001";
    private const string effectLabelWrong = "eu_002";

    /// <summary>
    /// Polling interval in seconds for GameStart while no topic is buffered yet.
    /// </summary>
    private const float WAIT_SERVER_TOPIC_TIME = 0.1f;

	/// <summary>
	/// Length of the correct/wrong flash. ShowEffect waits this long before it starts sliding a
	/// word out.
	/// </summary>
	private const float WORD_ANI_Time = 0.5f;
	/// <summary>
	/// Slide and fade time for answered words. SwapToNextTopic waits this long before moving on.
	/// </summary>
	private const float WORD_SCR_Time = 0.3f;
	private const float LIFE_POINT_SCALE_ANI_TIME = 0.7f;
	private const float LIFE_POINT_COLOR_ANI_TIME = 0.5f;

    /// <summary>
    /// startP and stopP bound the half-open range of slot indices used for this stage; topic
    /// positions are offsets from startP. For example, with startP 2 and switchPos {0, 3}, slots 2
    /// and 5 get word pairs.
    /// </summary>
    private int startP;
    private int stopP;
    /// <summary>
    /// True from OnShowForm until the first topic is loaded, so the timer and topic pass time are
    /// started only once per stage.
    /// </summary>
    private bool JustInGame = false;
    /// <summary>
    /// Set on the first frame with under 15 seconds left, so SwitchToCountDownMode runs once per
    /// stage; ReSetStageVar clears it.
    /// </summary>
    private bool isCountDown = false;

    private GameTimer _gameTimer = new GameTimer();

    //temp Array Info
    private uTweenPosition[] LeftWordPositionRight;   //Left->right pos
    private uTweenPosition[] LeftWordPositionLeft;    //Left->left pos
    private uTweenColor[] LeftWordColor;
    private Text[] LeftWordText;
    private Button[] LeftWordButton;
    private uTweenPosition[] RightWordPositionRight;   //Right->right pos
    private uTweenPosition[] RightWordPositionLeft;    //Right->left pos
    private uTweenColor[] RightWordColor;
    private Text[] RightWordText;
    private Button[] RightWordButton;
    private Text[] MiddleWordText;
    private Image LifeBarCountDownImage;
    
    /// <summary>
    /// Turns off multi-touch so only one touch is reported at a time, and hooks this form's show
    /// and hide events.
    /// </summary>
    protected override void Create()
    {
		Input.multiTouchEnabled = false;
        _UIPara = this.PrefabObject.GetComponent<UI_ParaticeArea>();
        EventHandler.OnShowForm = this.OnShowForm;
        EventHandler.OnHideForm = this.OnHideForm;
    }

    /// <summary>
    /// Caches components by slot index. All arrays are sized from LeftWord, so RightWord and
    /// MiddleWord must be at least as long. Each word's first uTweenPosition is taken as the
    /// rightward slide and the second as the leftward one, the same order ShowEffect relies on.
    /// </summary>
    private void AssignComponent()
    {
        int arrayCount = _UIPara.LeftWord.Length;

        LeftWordPositionRight = new uTweenPosition[arrayCount];
        LeftWordPositionLeft = new uTweenPosition[arrayCount];
        LeftWordColor = new uTweenColor[arrayCount];
        LeftWordText = new Text[arrayCount];
        LeftWordButton = new Button[arrayCount];

        RightWordPositionRight = new uTweenPosition[arrayCount];
        RightWordPositionLeft = new uTweenPosition[arrayCount];
        RightWordColor = new uTweenColor[arrayCount];
        RightWordText = new Text[arrayCount];
        RightWordButton = new Button[arrayCount];
        MiddleWordText = new Text[arrayCount];

        for (int i = 0; i < arrayCount; i++)
		{
            LeftWordPositionRight[i] = _UIPara.LeftWord[i].transform.GetComponents<uTweenPosition>()[0];
            LeftWordPositionLeft[i] = _UIPara.LeftWord[i].transform.GetComponents<uTweenPosition>()[1];
            LeftWordColor[i] = _UIPara.LeftWord[i].transform.GetComponent<uTweenColor>();
            LeftWordText[i] = _UIPara.LeftWord[i].transform.Find(textLabelName).GetComponent<Text>();
            LeftWordButton[i] = _UIPara.LeftWord[i].GetComponent<Button>();

            RightWordPositionRight[i] = _UIPara.RightWord[i].transform.GetComponents<uTweenPosition>()[0];
            RightWordPositionLeft[i] = _UIPara.RightWord[i].transform.GetComponents<uTweenPosition>()[1];
            RightWordColor[i] = _UIPara.RightWord[i].transform.GetComponent<uTweenColor>();
            RightWordText[i] = _UIPara.RightWord[i].transform.Find(textLabelName).GetComponent<Text>();
            RightWordButton[i] = _UIPara.RightWord[i].GetComponent<Button>();
            MiddleWordText[i] = _UIPara.MiddleWord[i].GetComponent<Text>();
        }

        LifeBarCountDownImage = _UIPara.LifeCountDown.GetComponent<Image>();
    }

    /// <summary>
    /// AssignComponent must run before ReSetStageVar and the listener methods, which index the
    /// cached button arrays. startP and stopP are read before anything loops over the slot range.
    /// JustInGame is set just before GameStart so that this first call starts the timer.
    /// </summary>
    private void OnShowForm()
    {
        LoadUIMusic();

        ReloadStageInfo();
        startP = ParticeController.Instance.GetStartPoint();
        stopP = ParticeController.Instance.GetStopPoint();
        AssignComponent();

        LoadUILableString();
        ReSetStageVar();

        DisableAllMask();
        RemoveAllTopicButtonListener();
        AddLeftTopicButtonListener();
        AddRightTopicButtonListener();

        ParticeController.Instance.SetTimer(_gameTimer);
        ParticeController.Instance.IsGaming = true;
        JustInGame = true;
        GameStart();
    }

    private void OnHideForm()
    {
    }

    /// <summary>
    /// Runs every frame. At zero remaining time, IsClientTimeUp is set before TimeUpEndGame so the
    /// time-up path fires only once. Under 15 seconds the countdown image takes over from LifeBar.
    /// </summary>
    private void Update()
    {
        TimeSpan currentTime = _gameTimer.CalTime();

        if (_gameTimer.coutingTime)
        {
            if (currentTime.TotalSeconds <= 0 && !ParticeController.Instance.IsClientTimeUp)
            {
                ParticeController.Instance.IsClientTimeUp = true;
                TimeUpEndGame();
            }
            else if (currentTime.TotalSeconds < 15)
            {
                if (!isCountDown)
                {
                    SwitchToCountDownMode();
                }
                // Fill is remaining seconds over stage seconds; for example, 12 seconds left of a
                // 60 second stage gives 0.2.
                LifeBarCountDownImage.fillAmount = (float)currentTime.TotalSeconds / ParticeController.Instance.GetStageTime();
            }
            else
            {
                _UIPara.LifeBar.fillAmount = (float)currentTime.TotalSeconds / ParticeController.Instance.GetStageTime();
            }
            // Shows minutes, seconds and hundredths; for example, 1 minute 5.37 seconds gives
            // "01:05:37".
            _UIPara.CountDownTime.text = string.Format("{0:00}:{1:00}:{2:00}", currentTime.Minutes, currentTime.Seconds, currentTime.Milliseconds / 10); 
        }
        else if (ParticeController.Instance.IsServerTimeUp)
        {
            _UIPara.CountDownTime.text = "00:00:00"; 
            _UIPara.LifeBar.fillAmount = 0; 
        }
    }

    //Use Only When gameobject is isGaming
    public void GameStart()
    {
        if (ParticeController.Instance.IsHasNextTopic())
        {
            ParticeController.Instance.LoadTopicData();
            ParticeController.Instance.InitTopicPass();

            if (JustInGame)
            {
                ParticeController.Instance.InitTopicPassTime();
                _gameTimer.StartCount();
                JustInGame = false;
            }

            ReloadLabelAfterSwap();
            LoadTopicText(TopicData.Instance.switchPos);
            ParticeController.Instance.InitOverviewTopic();
            ShowTopic();
        }
        else if (ParticeController.Instance.IsGaming)
        {
            StartCoroutine(WaitForServerTopic());
        }
    }

    private void ReloadStageInfo()
    {   
        ParticeController.Instance.LoadStageInfo(TopicData.Instance.stageNumber);
    }

    //Life Point Ani
    private void ReduceUserLifePointAni(int lifeIndex)
    {
        StartCoroutine(ShowSrcEffect((_UIPara.Life[lifeIndex].transform.GetComponent<uTweenColor>()), LIFE_POINT_COLOR_ANI_TIME));
		StartCoroutine(ShowSrcEffect((_UIPara.Life[lifeIndex].transform.GetComponent<uTweenScale>()), LIFE_POINT_SCALE_ANI_TIME));
    }

    /// <summary>
    /// For each slot in range, offset i - startP is compared with every switch position. A match
    /// gets column 0 on the left button and column 1 on the right. A non-match gets column 0 as
    /// middle text, written again for each j with the same value. With an empty indexs nothing is
    /// written.
    /// </summary>
    private void LoadTopicText(int[] indexs)
    {
        string[,] words = ParticeController.Instance.GetwordTopic();
        
        for (int i = startP; i < stopP; i++)
        {
            for (int j = 0; j < indexs.Length; j++)
            {
                if (i - startP == indexs[j])
                {
                    LeftWordText[i].text = words[indexs[j], 0];
                    RightWordText[i].text = words[indexs[j], 1];
                }
                else
                {
                    MiddleWordText[i].text = words[i - startP, 0];
                }
            }
        }
    }

    private void LoadUILableString()
    {
        _UIPara.StageNumber.text = ParticeController.Instance.GetStageNumber().ToString();
        _UIPara.RemainNumber.text = ParticeController.Instance.GetRemainNumber().ToString();
        _UIPara.TotalNumber.text = "/ " + ParticeController.Instance.GetTopicNumber().ToString();
        _UIPara.CorrectNumber.text = ParticeController.Instance.GetCorrectNumber().ToString();
    }

    private void ReSetStageVar()
    {
        //reset isCountdown and remove its effect
        isCountDown = false;

        ParticeController.Instance.IsClientTimeUp = false;
        ParticeController.Instance.IsServerTimeUp = false;

        _UIPara.LifeBar.enabled = true;
        _UIPara.LifeCountDown.SetActive(false);

        InitUserLifePoint();
        EnableTopicButton();
    }

    /// <summary>
    /// 0 shows the default and no-life texts, 9 shows the unlimited text, and any other value shows
    /// the default text and switches on the parents of the first lifePoint Life icons. This method
    /// only turns icons on; others keep their state.
    /// </summary>
    private void InitUserLifePoint()
    {
        int lifePoint = ParticeController.Instance.GetUserLifePoint();

        switch(lifePoint)
        {
            //no data
            case 0:
                _UIPara.DefaultLifeText.SetActive(true);
                _UIPara.NoLifeText.SetActive(true);
                _UIPara.UnLimitLifeText.SetActive(false);
                break;
            //unlimit
            case 9:
                _UIPara.DefaultLifeText.SetActive(false);
                _UIPara.NoLifeText.SetActive(false);
                _UIPara.UnLimitLifeText.SetActive(true);
                break;

            default:
                _UIPara.DefaultLifeText.SetActive(true);
                _UIPara.NoLifeText.SetActive(false);
                _UIPara.UnLimitLifeText.SetActive(false);

                for (int i = 0; i < lifePoint; i++)
                {
                    _UIPara.Life[i].transform.parent.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Only the correct count changes after a result; the remaining and total labels are refreshed
    /// in ReloadLabelAfterSwap.
    /// </summary>
    private void ReloadLabelAfterAnswer()
    {
        //Update Correct Score after server response result.
        _UIPara.CorrectNumber.text = ParticeController.Instance.GetCorrectNumber().ToString();
    }

    private void ReloadLabelAfterSwap()
    {
        _UIPara.RemainNumber.text = ParticeController.Instance.GetRemainNumber().ToString();
        _UIPara.TotalNumber.text = "/ " + ParticeController.Instance.GetTopicNumber().ToString();
    }

    /// <summary>
    /// A slot ends up showing the word pair exactly when its offset is in switchPos. A non-matching
    /// j sets the middle view, a later match overrides it, and the break stops further overrides.
    /// With an empty switchPos the slot's visibility is left unchanged.
    /// </summary>
    private void ShowTopic()
    {
        for (int i = startP; i < stopP; i++)
        {
            for (int j = 0; j < TopicData.Instance.switchPos.Length; j++)
            {
                if (i - startP == TopicData.Instance.switchPos[j])
                {
                    _UIPara.LeftWord[i].SetActive(true);
                    _UIPara.RightWord[i].SetActive(true);
                    _UIPara.MiddleWord[i].SetActive(false);
                    break;
                }

                _UIPara.LeftWord[i].SetActive(false);
                _UIPara.RightWord[i].SetActive(false);
                _UIPara.MiddleWord[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Flattens the array row by row, with a comma after every cell; for example, {{a,b},{c,d}}
    /// gives "a,b,c,d,".
    /// </summary>
    private string DebugString(string[,] s)
    {
        string ss = string.Empty;
        for (int i = 0; i < s.GetLongLength(0); i++)
        {
            for (int j = 0; j < s.GetLongLength(1); j++)
            {
                ss += s[i, j] + ",";
            }
        }
        return ss;
    }

    private void DisableAllMask()
    {
        for (int i = startP; i < stopP; i++)
        {
            _UIPara.LeftWord[i].transform.Find(maskLabelName).gameObject.SetActive(false);
        }

        for (int i = startP; i < stopP; i++)
        {
            _UIPara.RightWord[i].transform.Find(maskLabelName).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// index is the absolute slot index, not the offset. Disabling both sides lets each slot be
    /// answered only once per topic.
    /// </summary>
    private void DisableTopicButtonByIndex(int index)
    {
        LeftWordButton[index].enabled = false;
        RightWordButton[index].enabled = false;
    }

    private void EnableTopicButton()
    {
        for (int i = startP; i < stopP; i++)
        {
            LeftWordButton[i].enabled = true;
        }

        for (int i = startP; i < stopP; i++)
        {
            RightWordButton[i].enabled = true;
        }
    }

    IEnumerator WaitForServerTopic()
    {
        yield return new WaitForSeconds(WAIT_SERVER_TOPIC_TIME);
        GameStart();
    }

    /// <summary>
    /// Clears every slot, not just the stage range, so repeated OnShowForm calls do not stack
    /// listeners.
    /// </summary>
    private void RemoveAllTopicButtonListener()
    {
        for (int i = 0; i < _UIPara.LeftWord.Length; i++)
        {
            LeftWordButton[i].onClick.RemoveAllListeners();
            RightWordButton[i].onClick.RemoveAllListeners();
        }
    }

    private void AddLeftTopicButtonListener()
    {
        for (int i = startP; i < stopP; i++)
        {
            // Copies the loop variable so each lambda captures its own slot; a C# for-loop
            // variable is shared across iterations.
            int index = i;
            LeftWordButton[index].onClick.AddListener(() =>
            {
                ChooseAnswer(index, (int)WordPosition.Left);
                DisableTopicButtonByIndex(index);
            });
        }
    }

    private void AddRightTopicButtonListener()
    {
        for (int i = startP; i < stopP; i++)
        {
            int index = i;
            RightWordButton[index].onClick.AddListener(() =>
            {
                ChooseAnswer(index, (int)WordPosition.Right);
                DisableTopicButtonByIndex(index);
            });
        }
    }

    /// <summary>
    /// Works with the offset indexOnDic when talking to ParticeController and with the slot index
    /// when talking to the UI. Once IsTopicFinish reports every switched slot answered, the masks
    /// are cleared and the collected choices are organized, pushed and their timing restarted.
    /// Otherwise only a touch sound plays.
    /// </summary>
    private void ChooseAnswer(int index, int positon)
    {
        int indexOnDic = index - startP;
        ShowWordMash(index, positon);
        ParticeController.Instance.AddTopicPass(indexOnDic, positon);
        ParticeController.Instance.RemoveNotAnsList(indexOnDic);

        if (ParticeController.Instance.IsTopicFinish())
        {
            DisableAllMask();
            ParticeController.Instance.OrgTopicPass();
            ParticeController.Instance.PushTopicPass();
            ParticeController.Instance.InitTopicPassTime();
        }
        else
        {
            //Single Touch Sound
            AudioClipManager.Instance.PlaySound(Music.TouchCondition);
        }
        return;
    }

    private void ShowWordMash(int index, int positon)
    {
        switch (positon)
        {
            case (int)WordPosition.Left:
                _UIPara.LeftWord[index].transform.Find(maskLabelName).gameObject.SetActive(true);
                break;
            case (int)WordPosition.Right:
                _UIPara.RightWord[index].transform.Find(maskLabelName).gameObject.SetActive(true);
                break;
        }
    }

	/// <summary>
	/// A wrong slot sets TopicData.Instance.isCorrect to false, and nothing here sets it back to
	/// true. Whichever side was chosen, a correct pick slides left and a wrong pick slides right,
	/// and the other word slides the opposite way with no flash.
	/// </summary>
	private void EffectFinishTopic(int index, int position, bool isCorrect)
    {
        int indexOnDic = index - startP;
        if (!isCorrect)
        {
            TopicData.Instance.isCorrect = false;
        }

        ParseWordToOverview(indexOnDic, position);
        switch(position)
        {
            case (int)WordPosition.Left:
                if (isCorrect)
                {
                    StartCoroutine(ShowEffect(_UIPara.LeftWord[index], (int)SlotAnswer.Correct, (int)WordPosition.Left));
                    StartCoroutine(ShowEffect(_UIPara.RightWord[index], (int)SlotAnswer.Ignore, (int)WordPosition.Right));
                }
                else
                {
                    StartCoroutine(ShowEffect(_UIPara.LeftWord[index], (int)SlotAnswer.Wrong, (int)WordPosition.Right));
                    StartCoroutine(ShowEffect(_UIPara.RightWord[index], (int)SlotAnswer.Ignore, (int)WordPosition.Left));
                }
                break;

            case (int)WordPosition.Right:
                if (isCorrect)
                {
                    StartCoroutine(ShowEffect(_UIPara.RightWord[index], (int)SlotAnswer.Correct, (int)WordPosition.Left));
                    StartCoroutine(ShowEffect(_UIPara.LeftWord[index], (int)SlotAnswer.Ignore, (int)WordPosition.Right));
                }
                else
                {
                    StartCoroutine(ShowEffect(_UIPara.RightWord[index], (int)SlotAnswer.Wrong, (int)WordPosition.Right));
                    StartCoroutine(ShowEffect(_UIPara.LeftWord[index], (int)SlotAnswer.Ignore, (int)WordPosition.Left));
                }
                break;
        }
    }

    /// <summary>
    /// The WordPosition value is used directly as the column of words, which LoadTopicText fills as
    /// 0 for the left text and 1 for the right.
    /// </summary>
    private void ParseWordToOverview(int index, int position)
    {
        string[,] words = ParticeController.Instance.GetwordTopic();
        string realWord = words[index, position];
        ParticeController.Instance.AddOverviewTopic(realWord, index);
    }

    //DEBUG
    private void ForceNextTopic()
    {
        StartCoroutine(SwapToNextTopic());
    }

    /// <summary>
    /// A value of 9 counts as unlimited and is not decreased. After the decrease, values 0 to 5
    /// animate the icon at that index; for example, going from 3 lives to 2 animates Life[2].
    /// </summary>
    private void ReduceUserLifePoint()
    {
        if (TopicData.Instance.userLifePoint != 9)
        {
            TopicData.Instance.userLifePoint--;
        }
            

        if (TopicData.Instance.userLifePoint >= 0 && TopicData.Instance.userLifePoint < 6)
        {
            ReduceUserLifePointAni(TopicData.Instance.userLifePoint);
        }
    }

    //Finish this topic and then get new topic.
    IEnumerator SwapToNextTopic()
    {
        yield return new WaitForSeconds(WORD_SCR_Time);

        AudioClipManager.Instance.PlaySound(Music.EffectPassTopic);
        
        yield return new WaitForSeconds(0.8f);

        if (ParticeController.Instance.GetTopicNumberAnsed() < ParticeController.Instance.GetTopicNumber() && 
            !ParticeController.Instance.IsClientTimeUp && !ParticeController.Instance.IsServerTimeUp &&
            ParticeController.Instance.GetUserLifePoint() >= 0)
        {
            ResetAllEffect();
        }
        ParticeController.Instance.CleanTopicData();
        ParticeController.Instance.PushOverviewTopic();
        EnableTopicButton();
        GameStart();
    }

    //Reset All Effect If still get new topic
    private void ResetAllEffect()
    {
        int[] switchPos = ParticeController.Instance.GetSwitchPos();
        for (int i = 0; i < switchPos.Length; i++)
        {
            int slot = switchPos[i] + startP;
            
            LeftWordPositionRight[slot].ResetToBeginning();
            LeftWordPositionLeft[slot].ResetToBeginning();
            LeftWordColor[slot].ResetToBeginning();
            
            RightWordPositionRight[slot].ResetToBeginning();
            RightWordPositionLeft[slot].ResetToBeginning();
            RightWordColor[slot].ResetToBeginning();
        }
    }

    /// <summary>
    /// Ignore shows no flash. After WORD_ANI_Time, dir Left plays the second uTweenPosition and dir
    /// Right the first, and the color tween runs alongside.
    /// </summary>
    IEnumerator ShowEffect(GameObject word, int correct, int dir)
    {
        GameObject effect = word.transform.Find(effectLabelCorrect).gameObject;
        switch(correct)
        {
            case (int)SlotAnswer.Correct:
                StartCoroutine(ShowAniEffect(word.transform.Find(effectLabelCorrect).gameObject, WORD_ANI_Time));
                break;

            case (int)SlotAnswer.Wrong:
                StartCoroutine(ShowAniEffect(word.transform.Find(effectLabelWrong).gameObject, WORD_ANI_Time));
                break;
        }

        yield return new WaitForSeconds(WORD_ANI_Time);
        
        switch(dir)
        {
            case (int)WordPosition.Left:
                StartCoroutine(ShowSrcEffect(word.GetComponents<uTweenPosition>()[1], WORD_SCR_Time));
                break;

            case (int)WordPosition.Right:
                StartCoroutine(ShowSrcEffect(word.GetComponents<uTweenPosition>()[0], WORD_SCR_Time));
                break;
        }

        StartCoroutine(ShowSrcEffect(word.GetComponent<uTweenColor>(), WORD_SCR_Time));
    }

    /// <summary>
    /// Shows the effect object for waitSecond, then hides it again.
    /// </summary>
    IEnumerator ShowAniEffect(GameObject effect, float waitSecond)
    {
        effect.SetActive(true);
        yield return new WaitForSeconds(waitSecond);
        effect.SetActive(false);
    }

    /// <summary>
    /// The duration is set equal to the wait, so the component is disabled just as its tween
    /// finishes.
    /// </summary>
    IEnumerator ShowSrcEffect(uTweener effect, float waitSecond)
    {
        //uTweenX all use this method
        effect.duration = waitSecond;
        effect.enabled = true;

        yield return new WaitForSeconds(waitSecond);
        effect.enabled = false;
    }

    /// <summary>
    /// Time used is stage seconds minus remaining time; for example, 90 seconds with 25.5 left
    /// gives 64.5.
    /// </summary>
    public TimeSpan GetUseTime()
    {
        return TimeSpan.FromSeconds(ParticeController.Instance.GetStageTime()) - _gameTimer.CalTime();
    }

    //Show Close person and person gift.
    public void ShowClearanceUI()
    {
        StartCoroutine(WaitShowClearanceUI());
    }

    /// <summary>
    /// If topics remain and life is not negative, the end is counted as a server time-up. The delay
    /// is 0 after a client time-up, the value of settings row 4 divided by ten after a server
    /// time-up (15 gives 1.5 seconds), and 0.8 seconds otherwise. After it the countdown music
    /// stops, the clearance screen opens and the timer and music are shut down.
    /// </summary>
    IEnumerator WaitShowClearanceUI()
    {
        if (ParticeController.Instance.GetTopicNumberAnsed() < ParticeController.Instance.GetTopicNumber() && 
            ParticeController.Instance.GetUserLifePoint() >= 0)
        {
            ParticeController.Instance.IsServerTimeUp = true;
        }

        float waitSec = 0.8f;

        if (ParticeController.Instance.IsClientTimeUp)
        {
            waitSec = 0f;
        }
        else if (ParticeController.Instance.IsServerTimeUp)
        {
            waitSec = TableData.GetData<R_Setting>(4).Val / 10f;
        }

        yield return new WaitForSeconds(waitSec);
        _UIPara.CountDownMusic.Stop();
        UIStation.Class<ClearanceUI>().Show();
        GameEndOpenSettleMent();
    }
    //Show Close person
    public void ShowLoseUI()
    {
        StartCoroutine(WaitShowLoseUI());
    }

    /// <summary>
    /// Same flags and delay rules as WaitShowClearanceUI, but it opens the lose screen.
    /// </summary>
    IEnumerator WaitShowLoseUI()
    {
        if (ParticeController.Instance.GetTopicNumberAnsed() < ParticeController.Instance.GetTopicNumber() && 
            ParticeController.Instance.GetUserLifePoint() >= 0)
        {
            ParticeController.Instance.IsServerTimeUp = true;
        }

        float waitSec = 0.8f;

        if (ParticeController.Instance.IsClientTimeUp)
        {
            waitSec = 0f;
        }
        else if (ParticeController.Instance.IsServerTimeUp)
        {
            waitSec = TableData.GetData<R_Setting>(4).Val / 10f;
        }

        yield return new WaitForSeconds(waitSec);
        _UIPara.CountDownMusic.Stop();
        UIStation.Class<LoseUI>().Show();
        GameEndOpenSettleMent();
    }

    /// <summary>
    /// Skipped entirely after a client time-up. ans[k] is compared with the k-th user choice in
    /// ascending offset order, so the key must be ordered by offset and hold at least as many
    /// entries as there are choices. For example, choices {1: Left, 3: Right} against a key whose
    /// two entries both equal Left mark slot 1 correct and slot 3 wrong.
    /// </summary>
    public void ServerSend_FinishTopic(int[] ans)
    {
        if (!ParticeController.Instance.IsClientTimeUp)
        {
            ParticeController.Instance.OrganizeCorrectTopice(ans); 
            //Show
            SortedDictionary<int, int> choose = ParticeController.Instance.GetUserChoose();
            int orderCount = 0;
            foreach (KeyValuePair<int, int> kv in choose)
            {
                if (ans[orderCount] == kv.Value)
                {
                    EffectFinishTopic(kv.Key + startP, kv.Value, true);
                }
                else
                {
                    EffectFinishTopic(kv.Key + startP, kv.Value, false);
                }
                orderCount++;
            }

            // IsTopicCorrect decides the whole topic: a correct topic adds one to the score, any
            // other costs a life.
            if (ParticeController.Instance.IsTopicCorrect())
            {
                AudioClipManager.Instance.PlaySound(Music.AnswerCorrect);
                TopicData.Instance.correctNumber++;
            }
            else
            {
                AudioClipManager.Instance.PlaySound(Music.AnswerError);
                ReduceUserLifePoint();
            }

            ReloadLabelAfterAnswer();
            StartCoroutine(SwapToNextTopic());
        }
    }

    /// <summary>
    /// Stops countdown music left from a previous run before the stage music starts.
    /// </summary>
    private void LoadUIMusic()
    {
        _UIPara.CountDownMusic.Stop();
        AudioClipManager.Instance.PlayMusic(Music.MainStageBGM);
        AudioClipManager.Instance.ForcePlayBGM();
    }

    private void StopUIMusic()
    {
        AudioClipManager.Instance.PauseBGM();
    }

    /// <summary>
    /// Plays only while the sound preference is on.
    /// </summary>
    private void PlayCountDownMusic()
    {
        //When Countdown.
        if (SetPreference.Self.SoundIsOn)
        {
            _UIPara.CountDownMusic.Play();
        }
    }

    /// <summary>
    /// Hides LifeBar and shows the countdown bar, which Update fills from then on.
    /// </summary>
    private void SwitchToCountDownMode()
    {
        isCountDown = true;
        _UIPara.LifeBar.enabled = false;
        _UIPara.LifeCountDown.SetActive(true);
        PlayCountDownMusic();
    }

    /// <summary>
    /// Stops the game timer and background music once the end screen is shown.
    /// </summary>
    private void GameEndOpenSettleMent()
    {
        _gameTimer.StopCount();
        StopUIMusic(); 
        StopCoroutine("LoadCountDownMusicIEnu");
    }

    /// <summary>
    /// Discards any partial choices, records every switched offset as WordPosition.Null, and
    /// disables those slots' buttons. It then pushes the pass the same way a finished topic is
    /// pushed in ChooseAnswer. AddTopicPass takes the offset, while DisableTopicButtonByIndex takes
    /// the slot index, offset + startP.
    /// </summary>
    private void TimeUpEndGame()
    {
        ParticeController.Instance.ClearTopicPass();

        int[] switchPos = ParticeController.Instance.GetSwitchPos();
        for (int i = 0; i < switchPos.Length; i++)
        {
            int realIndex = switchPos[i];
            ParticeController.Instance.AddTopicPass(realIndex, (int)WordPosition.Null);
            ParticeController.Instance.RemoveNotAnsList(realIndex);
            DisableTopicButtonByIndex(switchPos[i] + startP);
        }
        ParticeController.Instance.OrgTopicPass();
        ParticeController.Instance.PushTopicPass();
        ParticeController.Instance.InitTopicPassTime();

    }

    /// <summary>
    /// Overridden with an empty body, so a back press does nothing on this screen.
    /// </summary>
    protected override void OnBackPressed() { }
}
