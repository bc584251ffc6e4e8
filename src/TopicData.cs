/*
 * Holds all topic and stage state in one lazily created object shared by ParticeController, the
 * debug tools and the overview. That state covers the stage settings, the current word grid, the
 * switch positions, the outgoing answer packet and the buffered incoming topic. TopicDataRev
 * carries a received topic, and TopicDataPass carries the answer sent back.
 */
using System;
using System.Collections.Generic;


public class TopicData
{
    private static TopicData _instance;
    public bool isGaming = false;
    public bool isServerTimeUp = false;
    public bool isClientTimeUp = false;
    public int gameKind;
    public int taskKind;


    public int stageNumber = 1;
    public int topicNumber = 12;
    public int stageTime;
    public int userLifePoint = 5;
    public int chooseNumber = 2;
    public int lowestSocore;

    public int topicIndex;
    public int correctNumber = 0;
    public int startPoint;
    public int stopPoint;

    public string[,] _wordTopic;

    public bool isCorrect = true;
    public List<int> notAnsList = new List<int>();

    public int[] switchPos;

    public TopicDataPass tdp;

    public TopicDataRev bufferTopic;

    public DateTime calTime;

    public bool isHasBuffer = false;

    public string finalCorrectAns = string.Empty;

    public static TopicData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TopicData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// gameKind 1, 2 and 3 give 4, 3 and 2 words, and any other kind gives 4.
    /// </summary>
    public int wordNumber
    {
        get
        {
            switch (this.gameKind)
            {
                case 1:
                    return 4;
                case 2:
                    return 3;
                case 3:
                    return 2;
                default:
                    return 4;
            }
        }
    }

    public int topicNumberAnsed
    {
        get
        {
            return this.topicIndex;
        }
    }

    /// <summary>
    /// The grid is allocated on first read with the current wordNumber and chooseNumber. A later
    /// gameKind change keeps the old size until CleanTopicData assigns a new grid.
    /// </summary>
    public string[,] wordTopic
    {
        get 
        {
            if (_wordTopic == null)
            {
                _wordTopic = new string[wordNumber, chooseNumber];
            }
            return _wordTopic;
        }
        set
        {
            _wordTopic = value;
        }
    }
}

public class TopicDataRev
{
    public int stage;
    public int index;
    public string topic;
    public string[] switchWord;
    /// <summary>
    /// This digit code is decoded by ChangeTypeNumberToIntArray, and switchWord holds one word per
    /// decoded position.
    /// </summary>
    public int topicType;
}

public class TopicDataPass
{
    public UInt16 stage;
    public byte index;
    public byte[] ans;
    public UInt16 topicMilSec;

    /// <summary>
    /// Maps each word position to its chosen column; OrgTopicPass packs these into ans.
    /// </summary>
    public SortedDictionary<int,int> tmpAns;
}
