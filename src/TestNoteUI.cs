/*
 * Shows a notice before a test. Leaving or closing hides it, entering starts an exam in
 * OneLifeOneStageDescount mode and then hides it, and showing the form opens a ReadData loading
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestNoteUI : UIController
{
    private UI_TestNote _note;

    protected override void Create()
    {
        _note = PrefabObject.GetComponent<UI_TestNote>();

        _note.LeaveTest.onClick.AddListener(Hide);
        _note.Close.onClick.AddListener(Hide);
        _note.EnterTest.onClick.AddListener(() => { 
            ExamManager.Instance.ExamStart(ExamMode.OneLifeOneStageDescount);
            Hide();
        });


        EventHandler.OnShowForm = this.OnShowForm;
    }

    private void OnShowForm()
    {

        Loading loading = CommonObject<Loading>.Object;
        loading.Show(LoadingKind.ReadData, false);
    }
}



public class UI_TestNote : MonoBehaviour
{
    public Button EnterTest;
    public Button LeaveTest;

    public Button Close;
}
