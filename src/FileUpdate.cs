/*
 * Holds the state that FtpLoadingUI displays: a status text, a progress value and an optional
 * prompt. OnUpdate creates and shows that screen on first use, then forwards each update to it
 * once it is ready.
 */
using UnityEngine;

public class FileUpdate
{
    public bool IsAsk = false;
    public string Text = string.Empty;
    public R_Message MessageData = null;

    public System.Action AskAction = null;

    public float Maximum = 0f;
    public float Minimun = 0f;
    public float Progress = 0f;

    private FtpLoadingUI _UI;

    public void OnUpdate()
    {
        if (!(bool)_UI)
        {
            _UI = UIStation.Class<FtpLoadingUI>();
            _UI.Show();
        }

        if (_UI.IsReady)
        {
            _UI.OnUpdate();
        }

    }
}
