/*
 * Fills one review-list cell from the recorded topic at the given index. It toggles the correct or
 * wrong marker, then builds two strings: the answer sentence with switched words wrapped in 「」,
 * and a line of the user's choices, each followed by a space.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleOverview : MonoBehaviour {

    public GameObject Correct;
    public GameObject Wrong;
    public Text CorrectMessage;
    public Text UserMessage;

    void ScrollCellIndex(int idx)
    {
        bool g_Correct = true;

        SingleTopic st = OverViewData.Instance.topicList[idx];

        bool correct = st.isCorrect;
        if (correct == false)
        {
            Correct.SetActive(false);
            Wrong.SetActive(true);
        }
        else if (correct == g_Correct)
        {
            Correct.SetActive(true);
            Wrong.SetActive(false);
        }

        string correctMessage = string.Empty;
        string userMessage = string.Empty;
        // For topic "xBCD", positions {0, 2} and choices {"x", "C"}, this gives "「x」B「C」D" and "x
        // C ". With no positions the inner loop never runs, so both strings stay empty.
        for (int i = 0; i < st.topic.Length; i++)
        {
            string message = string.Empty;
            string userChoose = string.Empty;
            for (int j = 0; j < st.choosePosition.Length; j++)
            {
                if (st.choosePosition[j] == i)
                {
                    message = "「" + st.topic[i] + "」";
                    userChoose = st.userChoose[j]+" ";
                    break;
                }
                message = st.topic[i].ToString();
            }
            correctMessage += message;
            userMessage += userChoose;
        }

        CorrectMessage.text = string.Format(R_String.Get(1602),correctMessage);
        UserMessage.text = string.Format(R_String.Get(1603),userMessage);
    }
}
