/*
 * Runs the exam screen through QuestionMain. On show it freezes play, shows the start banner for
 * 1.5 s and then plays. ExamManager calls DoQuestNext for each later server question and EndExam
 * at stage end, which shows the ending banner for 1.5 s before the transcript opens.
 */
using System.Collections;
using UnityEngine;

/// <summary>
///互動測驗-互動測驗,部分實作原本介面.
/// </summary>
public class ExaminationUI : UIController
{
    public QuestionMain _main;

    //-----成績存入transcripts需要
    TranscriptsData endData;

    protected override void Create()
    {
        _main = PrefabObject.GetComponent<QuestionMain>();
        // The mode must already be set, which ExamStart does before showing this form.
        _main.Init(ExamManager.Instance.NowExamMode);
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    private void OnShowForm()
    {
        _main.Freeze();
        StartCoroutine(ShowEnterAnim());
    }

    private void OnHideForm()
    {
    }

    public void DoQuestNext()
    {
        _main.DoAnsProcess();
    }

    private IEnumerator ShowEnterAnim()
    {
        _main.GameStart.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        _main.GameStart.SetActive(false);
        _main.Play();
    }

    /// <summary>
    /// 遠端接收結果Transcript
    /// </summary>
    /// <param name="_endData"></param>
    public void EndExam(TranscriptsData _endData)
    {
        // Kept in a field because the transcript opens only after the coroutine's delay.
        endData = _endData;
        StartCoroutine(GameEnd());
    }

    IEnumerator GameEnd()
    {
        _main.Freeze();

        _main.GameEnding.SetActive(true);
        _main.TimeoutLight.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        _main.GameEnding.SetActive(false);
        Transcripts.Instance.Open(endData);
    }

    protected override void OnBackPressed()
    {
        // 禁止返回
    }
}
