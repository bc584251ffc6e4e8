/*
 * Drives a loading screen from a shared FileUpdate object. Create finds the prefab's FtpUpdateIC
 * widgets, wires the update button to the controller's AskAction and applies the first prompt
 * state. While the screen is enabled, a coroutine waits until it is ready and then every 0.3
 * seconds copies the controller's Text, Progress and prompt state into the widgets. OnUpdate,
 * called through FileUpdate, starts that coroutine again when the screen is visible but holds no
 * refresh handle, as after OnDisable clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FtpLoadingUI : UIController
{
    private Text _labVersion;
    private GameObject _GoAskButton;
    private Text _labAskText;
    private FileUpdate _controller;

    private FtpUpdateIC _ic;

    protected override void Create()
    {
        // Controller whose Text, Progress, IsAsk and MessageData fields are polled on every
        // refresh.
        _controller = CommonObject<FileUpdate>.Object;

        _ic = PrefabObject.GetComponent<FtpUpdateIC>();

        _ic.GoMessage.SetActive(false);

        // AskAction is read at click time, so it can be set or replaced after Create has run.
        _ic.ic_Update.onClick.AddListener(() =>
            {
                if (_controller.AskAction != null)
                    _controller.AskAction();
            });

        SetAsk();

        OnUpdate();
    }

    System.Collections.IEnumerator _doRefresh = null;

    private void OnEnable()
    {
        _doRefresh = DoRefresh();
        StartCoroutine(_doRefresh);
    }

    private void OnDisable()
    {
        // Clearing the handle lets OnUpdate see that refreshing must be started again.
        _doRefresh = null;
    }

    System.Collections.IEnumerator DoRefresh()
    {
        // Polls once per frame until the base controller reports ready, so the first refresh never
        // touches widgets early.
        while (!IsReady)
        {
            yield return null;
        }

        while (true)
        {
            OnRefresh();
            yield return new WaitForSeconds(0.3f);
        }
    }

    void SetVersion()
    {
    }

    void SetAsk()
    {
        if (_controller.MessageData != null)
        {
            R_Message messageData = _controller.MessageData;
            Message_01 messageBox = _ic.GoMessage.GetComponent<Message_01>();

            messageBox.ic_Title.text = messageData.Title;
            messageBox.ic_Context.text = messageData.Msg1;
            messageBox.ic_Button_1.text = messageData.Msg2;
        }

        // OnRefresh calls this after SetText, so while asking, these calls win and the loading
        // text stays hidden.
        _ic.GoMessage.SetActive(_controller.IsAsk);
        _ic.GoLoading.SetActive(!_controller.IsAsk);
        _ic.ic_LoadingText.gameObject.SetActive(!_controller.IsAsk);
    }

    void SetProgress(float progress)
    {
        // Progress is a fraction: 0.456 floors to 45 and shows "45%", while the slider gets the
        // raw 0.456.
        if(_ic.ic_Persent != null)
        _ic.ic_Persent.text = string.Format("{0}%", Mathf.FloorToInt(progress * 100f));

        if(_ic.ic_Bar != null)
        _ic.ic_Bar.value = progress;
    }

    void SetText(string msg)
    {
        Text txt = _ic.ic_LoadingText;
        if (txt != null)
        {
            txt.text = msg;
            txt.gameObject.SetActive(true);
        }
    }

    public void OnRefresh()
    {
        SetText(_controller.Text);
        SetProgress(_controller.Progress);
        SetVersion();
        SetAsk();
    }

    public void OnUpdate()
    {
        if (!Visible)
            return;

        // Only a visible screen with no held handle restarts refreshing; OnEnable is called
        // directly to start a new coroutine.
        if (_doRefresh == null)
            this.OnEnable();
    }
}
