/*
 * Acts as the gameplay facade over the TopicData singleton; apart from the review record it is
 * building, all of its state lives there. LoadStageInfo sets up a stage, BufferNewTopic parks a
 * received topic, and LoadTopicData unpacks that topic into the word grid and the list of
 * unanswered positions. Answers are staged by position with AddTopicPass, packed with the elapsed
 * time by OrgTopicPass and sent by PushTopicPass. InitTopicPass must follow LoadTopicData, because
 * it sizes the answer array from switchPos. A separate Init/Add/Push sequence records each topic
 * into OverViewData for the review screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ParticeController : MonoBehaviour
{
    private static ParticeController instance;

    private SingleTopic _singleTopic;
    private SortedDictionary<int,string> _userChoose;


    public static ParticeController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ParticeController>();
                if (instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    instance = obj.AddComponent<ParticeController>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// These flags live in TopicData, so every reader of TopicData sees the same values as this
    /// controller.
    /// </summary>
    public bool IsGaming
    {
        get
        {
            return TopicData.Instance.isGaming;
        }
        set
        {
            TopicData.Instance.isGaming = value;
        }
    }
    public bool IsServerTimeUp
    {
        get
        {
            return TopicData.Instance.isServerTimeUp;
        }
        set
        {
            TopicData.Instance.isServerTimeUp = value;
        }
    }
    public bool IsClientTimeUp
    {
        get
        {
            return TopicData.Instance.isClientTimeUp;
        }
        set
        {
            TopicData.Instance.isClientTimeUp = value;
        }
    }

    /// <summary>
    /// Raises isHasBuffer, which IsHasNextTopic reads and LoadTopicData clears once it has consumed
    /// the topic.
    /// </summary>
    public void BufferNewTopic(TopicDataRev buf)
    {
        TopicData.Instance.bufferTopic = buf;
        TopicData.Instance.isHasBuffer = true;
    }

    public void LoadTopicData()
    {
        TopicDataRev buf = TopicData.Instance.bufferTopic;
        #region debug
        Debug.Log(string.Format("T:{0},R:{1}", buf.topic, string.Join(",", buf.switchWord)));
        #endregion

        TopicData data = TopicData.Instance;

        data.topicIndex = buf.index;

        data.isCorrect = true;
        data.notAnsList.Clear();
        // A topicType of 13 gives switchPos {0, 2}, meaning the first and third words can be
        // switched.
        data.switchPos = ChangeTypeNumberToIntArray(buf.topicType);

        // Column 0 of each row gets the topic's character for that row. Rows listed in switchPos
        // also get the next switchWord in column 1 and join notAnsList. For topic "ABCD",
        // switchWord {"x","y"} and switchPos {0, 2}, the rows become A/x, B, C/y, D and notAnsList
        // becomes {0, 2}. The topic needs at least wordNumber characters, and switchWord needs one
        // entry per switched row, or Substring or the index throws.
        int offset = 0;
        for (int i = 0; i < TopicData.Instance.wordNumber; i++)
        {
            data.wordTopic[i, 0] = buf.topic.Substring(i, 1);
            for (int j = 0; j < data.switchPos.Length; j++)
            {
                if (i == data.switchPos[j])
                {
                    data.notAnsList.Add(i);
                    data.wordTopic[i, 0] = buf.topic.Substring(i, 1);
                    data.wordTopic[i, 1] = buf.switchWord[offset];
                    offset++;
                    break;
                }
            }
        }
        TopicData.Instance.isHasBuffer = false;
    }

    public void InitTopicPass()
    {
        TopicData data = TopicData.Instance;
        data.tdp = new TopicDataPass();
        // Holds one answer byte per switchable position, which OrgTopicPass fills in position
        // order.
        data.tdp.ans = new byte[data.switchPos.Length];
        data.tdp.tmpAns = new SortedDictionary<int, int>();
        data.tdp.stage = (ushort)data.stageNumber;
        data.tdp.index = (byte)data.topicIndex;
    }
    public void InitTopicPassTime()
    {
        TopicData data = TopicData.Instance;
        data.calTime = DateTime.Now;

    }
    /// <summary>
    /// SortedDictionary.Add throws on a repeated key, so each position can be staged only once
    /// until ClearTopicPass empties the staging.
    /// </summary>
    public void AddTopicPass(int realIndex, int positon)
    {
        TopicData data = TopicData.Instance;
        data.tdp.tmpAns.Add(realIndex, positon);
    }
    public void ClearTopicPass()
    {
        TopicData data = TopicData.Instance;
        data.tdp.tmpAns.Clear();
    }
    public SortedDictionary<int, int> GetUserChoose()
    {
        return TopicData.Instance.tdp.tmpAns;
    }

    /// <summary>
    /// Walks the staged answers in ascending position order, so ans[k] is the choice for the k-th
    /// smallest position. For example, staged {2:1, 0:0} gives ans {0, 1}. Staging more entries
    /// than switchPos.Length overruns ans and throws.
    /// </summary>
    public void OrgTopicPass()
    {
        TopicData data = TopicData.Instance;
        int count = 0;
        foreach (var item in data.tdp.tmpAns)
        {
            data.tdp.ans[count] = (byte)item.Value;
            count++;
        }
        // Elapsed time since InitTopicPassTime in 16 bits; times over 65535 ms are sent as 65535.
        UInt16 milSec = (UInt16)Math.Min((DateTime.Now - data.calTime).TotalMilliseconds, UInt16.MaxValue);
        data.tdp.topicMilSec = milSec;
    }

    public void PushTopicPass()
    {
        PlayerControl.CurrentControl.Send_TopicUserAns(TopicData.Instance.tdp);
    }

    public void RemoveNotAnsList(int index)
    {
        TopicData.Instance.notAnsList.Remove(index);
    }


    public void CleanTopicData()
    {
        TopicData data = TopicData.Instance;
        data.wordTopic = new string[data.wordNumber, data.chooseNumber];
    }

    /// <summary>
    /// Reads each decimal digit 1-4 of the code as a one-based word position and returns the
    /// positions zero-based, so 124 gives {0, 1, 3}. Any other code falls back to {0}.
    /// </summary>
    public int[] ChangeTypeNumberToIntArray(int typeNumber)
    {
        switch (typeNumber)
        {
            case 1:
                return new int[] { 0 };
            case 2:
                return new int[] { 1 };
            case 3:
                return new int[] { 2 };
            case 4:
                return new int[] { 3 };
            case 12:
                return new int[] { 0, 1 };
            case 13:
                return new int[] { 0, 2 };
            case 14:
                return new int[] { 0, 3 };
            case 23:
                return new int[] { 1, 2 };
            case 24:
                return new int[] { 1, 3 };
            case 34:
                return new int[] { 2, 3 };
            case 123:
                return new int[] { 0, 1, 2 };
            case 124:
                return new int[] { 0, 1, 3 };
            case 134:
                return new int[] { 0, 2, 3 };
            case 234:
                return new int[] { 1, 2, 3 };
            case 1234:
                return new int[] { 0, 1, 2, 3 };
            default:
                return new int[] { 0 };
        }
    }

    /// <summary>
    /// Builds the sentence row by row. A row whose index appears in switchPos takes the column
    /// named by ans at the same offset, and every other row takes column 0. With rows A/x, B, C/y,
    /// D, switchPos {0, 2} and ans {1, 0}, the result is "xBCD". Each ans value must be below
    /// chooseNumber.
    /// </summary>
    public void OrganizeCorrectTopice(int[] ans)
    {
        TopicData data = TopicData.Instance;

        string correctAns = string.Empty;

        for (int i = 0; i < data.wordNumber; i++)
        {
            string temp = string.Empty;
            int offset = 0;
            foreach (int pos in data.switchPos)
            {
                if (i == pos)
                {
                    temp = data.wordTopic[i, ans[offset]];
                    break;
                }
                else
                {
                    temp = data.wordTopic[i, 0];
                }
                offset++;
            }
            correctAns += temp;
        }
        data.finalCorrectAns = correctAns;
    }

    public bool IsTopicCorrect()
    {
        return TopicData.Instance.isCorrect;
    }

    /// <summary>
    /// Must run before each topic's AddOverviewTopic calls, because it replaces both the record and
    /// the choice map; a repeated index throws on Add.
    /// </summary>
    public void InitOverviewTopic()
    {
        _singleTopic = new SingleTopic();

        _userChoose = new SortedDictionary<int, string>();
    }

    public void AddOverviewTopic(string userChoose,int index)
    {
        _userChoose.Add(index, userChoose);
    }

    /// <summary>
    /// Copies the choices into parallel arrays in ascending position order. It takes isCorrect from
    /// TopicData and the sentence from finalCorrectAns, so OrganizeCorrectTopice must already have
    /// run for this topic.
    /// </summary>
    public void PushOverviewTopic()
    {
        int length = _userChoose.Count;
        _singleTopic.userChoose = new string[length];
        _singleTopic.choosePosition = new int[length];
        _singleTopic.isCorrect = TopicData.Instance.isCorrect;
        int offset = 0;
        foreach (var item in _userChoose)
        {
            _singleTopic.userChoose[offset] = item.Value;
            _singleTopic.choosePosition[offset] = item.Key;
            offset++;
        }
        _singleTopic.topic = TopicData.Instance.finalCorrectAns;
        OverViewData.Instance.topicList.Add(_singleTopic);
    }

    public void LoadStageInfo(int stage)
    {
        TopicData topic = TopicData.Instance;
        R_Stage r_stage = LevelMain.Instance.GetR_Stage(stage);
        topic.stageTime = r_stage.PlayTime;   // 秒數 for Debug
        topic.gameKind = r_stage.GameKind;    // for Topic 邏輯判別
        // The grid left by the stage before may have fewer rows than this stage's words.
        CleanTopicData();
        topic.taskKind = r_stage.TaskKind;    // for Topic 排序
        topic.userLifePoint = r_stage.LifeTime;  // 生命
        // The stage time ends up as Time_Sec alone, because the PlayTime value assigned above is
        // overwritten here.
        topic.stageTime = 0;
        topic.stageTime += r_stage.Time_Sec;
        topic.topicNumber = r_stage.TotalQuestion;
        topic.lowestSocore = r_stage.StarGet_1;
        topic.correctNumber = 0;

        // Empties the review list so the overview shows only topics from this stage.
        OverViewData.Instance.topicList.Clear();

        AssignStartStopPoint(topic.wordNumber);
    }

    /// <summary>
    /// Maps the word count to adjoining spans 0-4, 4-7 and 7-9, each as wide as the count. Counts
    /// other than 2, 3 or 4 use the four-word span.
    /// </summary>
    public void AssignStartStopPoint(int wordNumber)
    {
        switch (wordNumber)
        {
            case 4:
                TopicData.Instance.startPoint = 0;
                TopicData.Instance.stopPoint = 4;
                break;
            case 3:
                TopicData.Instance.startPoint = 4;
                TopicData.Instance.stopPoint = 7;
                break;
            case 2:
                TopicData.Instance.startPoint = 7;
                TopicData.Instance.stopPoint = 9;
                break;
            default:
                TopicData.Instance.startPoint = 0;
                TopicData.Instance.stopPoint = 4;
                break;
        }
    }

    public void SetTimer(GameTimer timer)
    {
        timer.SetCountTime(GetStageTime());
    }

    public int GetStageTime()
    {
        return TopicData.Instance.stageTime;
    }

    public bool IsTopicFinish()
    {
        return TopicData.Instance.notAnsList.Count == 0;
    }

    public int GetTopicNumber()
    {
        return TopicData.Instance.topicNumber;
    }

    public int GetStageNumber()
    {
        return TopicData.Instance.stageNumber;
    }

    public int GetCorrectNumber()
    {
        return TopicData.Instance.correctNumber;
    }

    /// <summary>
    /// topicNumberAnsed mirrors topicIndex, so 12 topics with index 5 gives 7.
    /// </summary>
    public int GetRemainNumber()
    {
        return TopicData.Instance.topicNumber - TopicData.Instance.topicNumberAnsed;
    }

    public int GetTopicNumberAnsed()
    {
        return TopicData.Instance.topicNumberAnsed;
    }

    public int GetUserLifePoint()
    {
        return TopicData.Instance.userLifePoint;
    }

    public int GetStartPoint()
    {
        return TopicData.Instance.startPoint;
    }

    public int GetStopPoint()
    {
        return TopicData.Instance.stopPoint;
    }

    public string[,] GetwordTopic()
    {
        return TopicData.Instance.wordTopic;
    }

    /// <summary>
    /// The check is strictly below zero, so a player at exactly 0 life points is still alive.
    /// </summary>
    public bool IsUserDie()
    {
        return TopicData.Instance.userLifePoint < 0;
    }

    public int GetWordNumber()
    {
        return TopicData.Instance.wordNumber;
    }

    public int[] GetSwitchPos()
    {
        return TopicData.Instance.switchPos;
    }

    /// <summary>
    /// Returns true only when a topic is buffered and, after Show is called with false, the loading
    /// overlay no longer holds ReadData. With no buffer it returns false without touching the
    /// overlay.
    /// </summary>
    public bool IsHasNextTopic()
    {
        if (TopicData.Instance.isHasBuffer == true)
        { 
            CommonObject<Loading>.Object.Show(LoadingKind.ReadData,false);
            if (CommonObject<Loading>.Object.ContainsKind(LoadingKind.ReadData) == true)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only corNumber is compared, against the StarGet_1 threshold set in LoadStageInfo. With a
    /// threshold of 8, 8 correct passes and 7 fails.
    /// </summary>
    public bool IsCompleteStage(int ansNumber, int corNumber)
    {
        return corNumber >= TopicData.Instance.lowestSocore;
    }
}
