/*
 * Keeps one lazily created list of per-topic review records. Each SingleTopic stores whether the
 * topic was answered correctly, the final answer sentence, and the chosen positions paired index
 * by index with the user's choices.
 */
using System.Collections.Generic;
using UnityEngine;

public class OverViewData
{
    private static OverViewData _instance;

    public List<SingleTopic> topicList = new List<SingleTopic>();

    public static OverViewData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OverViewData();
            }
            return _instance;
        }
    }

    public int overviewLength
    {
        get
        {
            return topicList.Count;
        }
    }
}

public class SingleTopic
{
    public bool isCorrect;
    public string topic;
    public int[] choosePosition;
    public string[] userChoose;
}
