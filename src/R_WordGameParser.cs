/*
 * Builds word lists for a word game from the R_WordGame table read through TableData. For a given
 * stage it collects that stage's correct answers, and it collects distractor answers taken from
 * other stages picked at random. A single lazily created instance caches the stage count. That
 * count bounds both the random stage picks and the topic lookups. In both word lists, an answer
 * slot holding an empty string is skipped, so a list can hold fewer than twenty words.
 */
using System.Collections.Generic;

public class R_WordGameParser
{
    /// <summary>
    /// Set only inside Instance, on its first read, and reused after that.
    /// </summary>
    static R_WordGameParser _instance;
    /// <summary>
    /// Zero means the count has not been computed yet. If no row has a topic, the count stays zero
    /// and is recomputed on every read.
    /// </summary>
    private int _stageNumbers = 0;

    public static R_WordGameParser Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new R_WordGameParser();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Runs CalStageNumbers on first use and caches the result. Once the cached value is non-zero
    /// it is never refreshed, so rows added to the table afterwards are not counted.
    /// </summary>
    public int stageNumbers
    {
        get
        {
            if (_stageNumbers == 0)
            {
                _stageNumbers = CalStageNumbers();
                return _stageNumbers;
            }
            else
            {
                return _stageNumbers;
            }
        }
    }

    /// <summary>
    /// Checks Answer1 through Answer20 of the row at index in slot order and keeps the non-empty
    /// ones, so the list order follows the slot numbers. For example, if only Answer1, Answer2 and
    /// Answer5 are filled, the list is those three words in that order. The row is fetched again
    /// for each check and each add.
    /// </summary>
    public List<string> GetCorrectWordsByIndex(int index)
    {
        List<string> words = new List<string>();
        if(CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer1))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer1);
        }
        if(CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer2))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer2);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer3))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer3);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer4))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer4);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer5))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer5);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer6))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer6);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer7))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer7);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer8))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer8);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer9))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer9);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer10))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer10);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer11))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer11);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer12))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer12);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer13))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer13);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer14))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer14);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer15))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer15);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer16))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer16);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer17))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer17);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer18))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer18);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer19))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer19);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(index).Answer20))
        {
            words.Add(TableData.GetData<R_WordGame>(index).Answer20);
        }
        return words;
    }

    /// <summary>
    /// Answer slot k comes from the stage at wrongTopics[k-1], so each distractor pairs one slot
    /// with its own randomly chosen stage. For example, if the first two draws are stages 4 and 7,
    /// the candidates are Answer1 of stage 4 and Answer2 of stage 7. A candidate is dropped when
    /// that slot is empty in its chosen stage. Draws are independent, so one stage can supply
    /// several slots.
    /// </summary>
    public List<string> GetWrongWordsByIndex(int index)
    {
        // Returns exactly twenty stage numbers, one per answer slot, and none of them equals
        // index.
        int[] wrongTopics = GetWrongTopicArrayByCorrectIndex(index);
        List<string> words = new List<string>();
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[0]).Answer1))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[0]).Answer1);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[1]).Answer2))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[1]).Answer2);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[2]).Answer3))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[2]).Answer3);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[3]).Answer4))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[3]).Answer4);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[4]).Answer5))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[4]).Answer5);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[5]).Answer6))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[5]).Answer6);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[6]).Answer7))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[6]).Answer7);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[7]).Answer8))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[7]).Answer8);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[8]).Answer9))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[8]).Answer9);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[9]).Answer10))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[9]).Answer10);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[10]).Answer11))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[10]).Answer11);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[11]).Answer12))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[11]).Answer12);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[12]).Answer13))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[12]).Answer13);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[13]).Answer14))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[13]).Answer14);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[14]).Answer15))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[14]).Answer15);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[15]).Answer16))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[15]).Answer16);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[16]).Answer17))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[16]).Answer17);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[17]).Answer18))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[17]).Answer18);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[18]).Answer19))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[18]).Answer19);
        }
        if (CheckWordAnswerExist(TableData.GetData<R_WordGame>(wrongTopics[19]).Answer20))
        {
            words.Add(TableData.GetData<R_WordGame>(wrongTopics[19]).Answer20);
        }
        return words;
    }

    public string GetTopicByIndex(int index)
    {
        // Any index past the counted stages falls back to the topic of stage 1. Negative indices
        // are passed through unchanged.
        if (index <= stageNumbers)
        {
            // An index equal to stageNumbers is still read directly, because the check uses <=
            // rather than <.
            return TableData.GetData<R_WordGame>(index).Topic;
        }
        else
        {
            return TableData.GetData<R_WordGame>(1).Topic;
        }
    }

    /// <summary>
    /// Draws with replacement from the shared random generator on CutWordController. A draw equal
    /// to index is thrown away and that slot is redrawn. For example, with stageNumbers = 3 and
    /// index = 2, every slot ends up holding 1 or 3. If index lies outside 1 to stageNumbers, no
    /// draw is ever rejected.
    /// </summary>
    int[] GetWrongTopicArrayByCorrectIndex(int index)
    {
        int[] wrongTopics = new int[20];
        for(int i =0; i< 20; i++)
        {
            // Random.Next excludes its upper bound, so this draws from 1 to stageNumbers. At least
            // one other stage must exist, or the loop cannot end.
            int randomNumber = CutWordController.Instance.random.Next(1, stageNumbers + 1);
            if (randomNumber != index)
            {
                wrongTopics[i] = randomNumber;
            }
            else
            {
                // Cancels the loop's i++ so the same slot is filled again by the next draw.
                i--;
            }
        }
        return wrongTopics;
    }

    /// <summary>
    /// Only an answer exactly equal to string.Empty counts as absent; the value is not trimmed, so
    /// a string of spaces counts as present.
    /// </summary>
    bool CheckWordAnswerExist(string answer)
    {
        return answer != string.Empty;
    }

    /// <summary>
    /// Counts the rows that have a non-empty Topic rather than stopping at the first gap. Table
    /// rows are looked up by keys 1 to Count, the same 1-based numbering the random draws and the
    /// stage-1 fallback use. For example, with five rows where row 3 has no topic, the result is 4,
    /// so random draws then cover stages 1 to 4 only.
    /// </summary>
    private int CalStageNumbers()
    {
        int count = 0;
        // The loop bound comes from the table size, and each row is then read one by one by its
        // key.
        int amount = TableData.GetTable<R_WordGame>().Count;
        for (int i = 1; i <= amount; i++)
        {
            if (!string.IsNullOrEmpty(TableData.GetData<R_WordGame>(i).Topic))
            {
                count++;
            }
        }
        return count;
    }
}
