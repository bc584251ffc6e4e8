/*
 * Shows and hides a shared reconnect prompt from the client's connection and login state, and
 * exposes a default head icon image. Create stores the instance in ObjectInstance, keeps it from
 * being unloaded, deactivates every child of the prefab and fetches its CommonView. Each Update
 * reads the current control's heartbeat and login state and calls ShowReconnectObject. That passes
 * the show flag to MessageDialog.ShowReconnect along with a callback that returns the player to
 * server selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonUI : UIController
{
    public static CommonUI ObjectInstance = null;

    CommonView _view;

    public CommonUI()
    {
    }

    protected override void Create()
    {
        // The static reference is set only when Create runs, so it is null before then, and the
        // most recently created instance replaces any earlier one.
        ObjectInstance = this;

        //避免此UI被UIStation.Unload方法恢復為非啟用的狀態
        this.AutoUnload = false;

        //先隱藏所有隱藏物件
        for (int i = 0; i < this.PrefabObject.transform.childCount; ++i)
        {
            this.PrefabObject.transform.GetChild(i).gameObject.SetActive(false);
        }

        //取物件介面用的MonoBehaviour，用來作為UI介面操作到實際物件顯示的部分
        this._view = this.PrefabObject.GetComponent<CommonView>();
    }

    private void Update()
    {
        // Without a current control or network there is nothing to reconnect to, so the prompt,
        // one at a time, sends the player back to server selection when a control exists.
        if (PlayerControl.CurrentControl != null && PlayerControl.CurrentControl.Network != null)
        {
            Heartbeat state = PlayerControl.CurrentControl.HeartbeatState;

            // All four conditions must hold to show the prompt: the heartbeat reports no
            // connection, login is still flagged, the login UI is absent or hidden, and the client
            // task is in ConnectNone.
            if (!state.IsConnected && Login.Instance.IsLogin //連線是否中斷
                //判斷目前是否還在遊戲 LogOne 的 LogOneUI，由LogOne的UI關閉時設定 Login.Instance.IsLogin = false;
                && (!UIStation.Exist<LoginUI>() || !UIStation.Class<LoginUI>().Visible)
                && ClientTask.Instance.State == ClientState.ConnectNone)
            {
                if (PlayerControl.CurrentControl.NeverLoginSuccessfully == false)
                {
                    this.ShowReconnectObject(true);
                }
            }
            else
            {
                //在LoginUI介面中或已完成Login程序時如果連線恢復將取消登入設定(已登入成功或是要避免在Login頁面刷新頁面不斷重新登入)
                if (UIStation.Exist<LoginUI>() && UIStation.Class<LoginUI>().Visible && UIStation.Class<LoginUI>().IsReady)
                {
                    Login.Instance.IsLogin = false;
                }

                if (PlayerControl.CurrentControl.NeverLoginSuccessfully == false)
                {
                    this.ShowReconnectObject(false);
                }
            }
        }
        else
        {
            this.ShowReconnectObject(true);
        }
    }

    public void ShowReconnectObject(bool value)
    {
        // CurrentControl is checked again inside the callback because the callback runs later,
        // when the prompt's button is used, and not during this call.
        MessageDialog.ShowReconnect(value, () => { if (PlayerControl.CurrentControl != null) PlayerControl.CurrentControl.GotoServerSelect();});
    }

    public RawImage HeadIcon
    {
        // Valid only after Create has assigned _view.
        get { return this._view.ic_HeadIcon; }
    }

    #region 顯示對話框(靜態)
    static MessageDialog.DialogCommand mg = null;
    static MessageDialog.DialogCommand mh = null;
    #endregion
}
