/*
 * Acts as the server side of the quiz inside the client: it serves twenty fixed four-character
 * topics in order, randomly swaps chosen characters for replacement characters, and tells the UI
 * which slots were swapped. GetTopic builds each TopicDataRev, records the answer key in ans, and
 * buffers the topic in ParticeController. Send_TopicUserAns sends that key to ParticeUI and then
 * buffers the next topic at once. Protocol_SignUp_14 ends the round and opens the clearance or
 * lose screen. index is the cursor that GetTopic advances and that the end call or Restart sets
 * back to 0.
 */
using System;
/// <summary>
/// TopicData rev.
/// </summary>
public class FackServer
{
    /// <summary>
    /// Created by Instance on first read; every caller after that shares the same cursor and answer
    /// key.
    /// </summary>
    private static FackServer _instance = null;
    /// <summary>
    /// Never changed in this class, so every topic reports stage 1.
    /// </summary>
    private int stage = 0;
    /// <summary>
    /// Zero-based cursor into testTopic. GetTopic reports index + 1 and then advances it;
    /// Protocol_SignUp_14 and Restart set it back to 0.
    /// </summary>
    private int index = 0;
    /// <summary>
    /// Answer key for the topic built last, with one entry per switched slot: 1 when the shown
    /// topic holds the wrong character there, 0 when it holds the right one.
    /// </summary>
    private int[] ans = null;
    /// <summary>
    /// Write cursor into ans. GetTopic resets it to 0 and each RandomReplace call advances it once,
    /// so ans[k] lines up with switchWord[k].
    /// </summary>
    private int ansIndex;

    System.Random r = new System.Random();

    /// <summary>
    /// Twenty four-character topics, indexed in parallel with wrongTopic and topicPosiction.
    /// </summary>
    private string[] testTopic = { "正中下懷", "雪泥鴻爪", "後起之秀", "任重道遠", "返老還童", "包藏禍心", "七零八落", "克紹箕裘", "隔岸觀火", "神魂顛倒"
        , "同仇敵愾", "行將就木", "態度輕佻", "慷慨解囊", "世故圓滑", "談虎色變", "狡兔三窟", "急流勇退", "靡靡之音", "迎刃而解" };

    /// <summary>
    /// For each topic, the replacement characters in the order of the positions its topicPosiction
    /// entry lists. Each row has as many entries as that entry has digits.
    /// </summary>
    private string[][] wrongTopic = {   new string[]{ "陣" },new string[]{ "霏" },new string[]{ "候","啟" },new string[]{ "眾","妴" },new string[]{ "反", "荖", "鍰", "銅" },new string[]{ "贓" }
                                        ,new string[]{ "入" },new string[]{ "其" },new string[]{ "歡" }
                                        ,new string[]{ "捯"},new string[]{ "慨" },new string[]{ "牧" },new string[]{ "熊", "慶" },new string[]{ "康","斛" },new string[]{ "是","顧", "園", "划" },new string[]{ "潭", "魯", "辯" }
                                        ,new string[]{ "吐", "叁", "哭" },new string[]{ "蛻" },new string[]{ "汁", "陰" },new string[]{ "吟", "潤", "兒", "姐" } };

    /// <summary>
    /// Each entry lists the one-based character positions to switch as decimal digits, so 124 means
    /// positions 1, 2 and 4. The entry selects the matching case in GetTopic.
    /// </summary>
    private int[] topicPosiction = { 1, 1, 12, 24, 1234, 2, 3, 3, 3,
                                   4, 4, 4, 12, 13, 1234, 124, 234, 4, 34, 1234 };

    public FackServer()
    { }

    public static FackServer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FackServer();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Builds the next topic and buffers it in ParticeController. Past the last topic it still
    /// buffers a TopicDataRev, but one whose fields keep their defaults.
    /// </summary>
    public void GetTopic()
    {
        TopicDataRev tdr = new TopicDataRev();
        if (index < testTopic.Length)
        {
            tdr.stage = stage + 1;
            tdr.index = index + 1;
            // The switch count comes from converting the position code, and it sizes both
            // switchWord and ans.
            int switchWordLength = ParticeController.Instance.ChangeTypeNumberToIntArray(topicPosiction[index]).Length;
            tdr.switchWord = new string[switchWordLength];
            ansIndex = 0;
            ans = new int[switchWordLength];
            string topic = testTopic[index];
            // Each case calls RandomReplace once per listed position, in ascending order, with pos
            // 0, 1 and so on, so switchWord and ans fill in the same order. For example, case 24
            // handles zero-based characters 1 and 3 with wrongTopic[index][0] and [1].
            switch (topicPosiction[index])
            {
                case 1:
                    topic = RandomReplace(topic, topic.Substring(0, 1), wrongTopic[index][0], tdr, 0);
                    tdr.topicType = 1;
                    break;
                case 2:
                    topic = RandomReplace(topic, topic.Substring(1, 1), wrongTopic[index][0], tdr, 0);
                    tdr.topicType = 2;
                    break;
                case 3:
                    topic = RandomReplace(topic, topic.Substring(2, 1), wrongTopic[index][0], tdr, 0);
                    tdr.topicType = 3;
                    break;
                case 4:
                    topic = RandomReplace(topic, topic.Substring(3, 1), wrongTopic[index][0], tdr, 0);
                    tdr.topicType = 4;
                    break;
                case 12:
                    topic = RandomReplace(topic, topic.Substring(0, 1), wrongTopic[index][0], tdr, 0);
                    topic = RandomReplace(topic, topic.Substring(1, 1), wrongTopic[index][1], tdr, 1);
                    tdr.topicType = 12;
                    break;
                case 13:
                    topic = RandomReplace(topic, topic.Substring(0, 1), wrongTopic[index][0], tdr, 0);
                    topic = RandomReplace(topic, topic.Substring(2, 1), wrongTopic[index][1], tdr, 1);
                    tdr.topicType = 13;
                    break;
                case 24:
                    topic = RandomReplace(topic, topic.Substring(1, 1), wrongTopic[index][0], tdr, 0);
                    topic = RandomReplace(topic, topic.Substring(3, 1), wrongTopic[index][1], tdr, 1);
                    tdr.topicType = 24;
                    break;
                case 34:
                    topic = RandomReplace(topic, topic.Substring(2, 1), wrongTopic[index][0], tdr, 0);
                    topic = RandomReplace(topic, topic.Substring(3, 1), wrongTopic[index][1], tdr, 1);
                    tdr.topicType = 34;
                    break;
                case 124:
                    topic = RandomReplace(topic, topic.Substring(0, 1), wrongTopic[index][0], tdr, 0);
                    topic = RandomReplace(topic, topic.Substring(1, 1), wrongTopic[index][1], tdr, 1);
                    topic = RandomReplace(topic, topic.Substring(3, 1), wrongTopic[index][2], tdr, 2);
                    tdr.topicType = 124;
                    break;
                case 234:
                    topic = RandomReplace(topic, topic.Substring(1, 1), wrongTopic[index][0], tdr, 0);
                    topic = RandomReplace(topic, topic.Substring(2, 1), wrongTopic[index][1], tdr, 1);
                    topic = RandomReplace(topic, topic.Substring(3, 1), wrongTopic[index][2], tdr, 2);
                    tdr.topicType = 234;
                    break;
                case 1234:
                    topic = RandomReplace(topic, topic.Substring(0, 1), wrongTopic[index][0], tdr, 0);
                    topic = RandomReplace(topic, topic.Substring(1, 1), wrongTopic[index][1], tdr, 1);
                    topic = RandomReplace(topic, topic.Substring(2, 1), wrongTopic[index][2], tdr, 2);
                    topic = RandomReplace(topic, topic.Substring(3, 1), wrongTopic[index][3], tdr, 3);
                    tdr.topicType = 1234;
                    break;
            }
            // Advanced only when a topic was built, so once the list is used up index stays at
            // testTopic.Length.
            index++;
            tdr.topic = topic;
        }
        ParticeController.Instance.BufferNewTopic(tdr);
    }

    /// <summary>
    /// Coin flip: r.Next(2) returns 0 or 1, which map to false and true; the default branch cannot
    /// be reached.
    /// </summary>
    private bool IsChange()
    {
        int ran = r.Next(2);

        switch (ran)
        {
            case 0:
                return false;
            case 1:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Randomly decides whether the topic or the alternate holds the right character at one slot.
    /// On 0 the topic shows wrongWord, switchWord gets the right character and the key gets 1. On 1
    /// the topic is unchanged, switchWord gets wrongWord and the key gets 0.
    /// </summary>
    string RandomReplace(string topic, string rightWord, string wrongWord, TopicDataRev tdr, int pos)
    {
        int ran = r.Next(2);
        switch (ran)
        {
            case 0:
                tdr.switchWord[pos] = rightWord;
                ans[ansIndex] = 1;
                ansIndex ++;
                // Replace swaps every occurrence of rightWord, not just the one at the given position.
                return topic.Replace(rightWord, wrongWord);
            case 1:
                ans[ansIndex] = 0;
                tdr.switchWord[pos] = wrongWord;
                ansIndex ++;
                return topic;
            default:
                return topic;
        }
    }

    /// <summary>
    /// Replies the same way whatever tdp holds: it sends back the stored key and queues the next
    /// topic.
    /// </summary>
    public void Send_TopicUserAns(TopicDataPass tdp)
    {
        Protocol_SignUp_12();
    }

    void Protocol_SignUp_12()
    {
        int stageIndex = index + 1;
        // GetTopic has already moved index past the answered topic, so that topic is index - 1.
        int switchWordLength = ParticeController.Instance.ChangeTypeNumberToIntArray(topicPosiction[index - 1]).Length;
        // ans is handed over before GetTopic because GetTopic assigns a fresh array for the next
        // topic; in the other order the UI would be scored against the next topic's key. When the
        // form is absent nothing is sent, but the next topic is still buffered.
        if (UIStation.Exist<ParticeUI>())
        {
            UIStation.Class<ParticeUI>().ServerSend_FinishTopic(ans);
        }
        GetTopic();
    }

    /// <summary>
    /// Ends the round. It rewinds the cursor, stops play, and fills GamePassData with stage number,
    /// correct count and time used. It then hands the data to Clearance or Lose, depending on
    /// IsCompleteStage, and opens the matching screen.
    /// </summary>
    public void Protocol_SignUp_14()
    {
        index = 0;
        ParticeController.Instance.IsGaming = false;
        GamePassData passData = new GamePassData();

        int allTopicNumber = ParticeController.Instance.GetTopicNumber();

        passData.ID = ParticeController.Instance.GetStageNumber();
        passData.CorrectAns = ParticeController.Instance.GetCorrectNumber();
        passData.TimeSpan = UIStation.Class<ParticeUI>().GetUseTime();

        if (ParticeController.Instance.IsCompleteStage(allTopicNumber, passData.CorrectAns))
        {
            Clearance.Instance.PassData = passData;
            UIStation.Class<ParticeUI>().ShowClearanceUI();
        }
        else
        {
            Lose.Instance.PassData = passData;
            UIStation.Class<ParticeUI>().ShowLoseUI();
        }
    }

    /// <summary>
    /// Only rewinds the topic cursor; ans and stage keep their values.
    /// </summary>
    public void Restart()
    {
        index = 0;
    }


}
