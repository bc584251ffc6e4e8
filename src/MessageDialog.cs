/*
 * Builds message dialogs from plain text or message-table rows, keeps finished instances in a
 * pool, and shows them one at a time through the shared UI_Message view. Each Show overload fills
 * a pooled instance from GetIdleDialog and passes it to OpenDialog. OpenDialog sends Warning
 * dialogs to a single reconnect coroutine, FloatText to their own queue, and every other kind to
 * the main queue. Each queue is drained by one coroutine started on App.Behaviour. That coroutine
 * waits until the view's active object is deactivated, moves the head into the idle pool, and
 * pauses 0.3 s before showing the next. UI must be assigned before any Show call, since every path
 * calls UI.SetDialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class MessageDialog
{
	/// <summary>
	/// Callback type for a dialog's buttons; each dialog holds up to three of them, stored by
	/// position.
	/// </summary>
	public delegate void DialogCommand();
    /// <summary>
    /// Shared view for all dialogs; every coroutine fills it with SetDialog and watches its
    /// activeObject to learn when the shown dialog has closed.
    /// </summary>
    public static UI_Message UI;
    
	private uint _id;
	private string _title;
	private string _content;
	/// <summary>
	/// Message-table row the dialog was built from; it is null for plain-text dialogs, and then the
	/// coroutines play the fallback sound ID.
	/// </summary>
	private R_Message _data;
	/// <summary>
	/// Fixed at three slots; Reset clears them and every Show path overwrites all three, so a
	/// recycled instance never keeps an old callback.
	/// </summary>
	private DialogCommand[] _commands = new DialogCommand[3];
	/// <summary>
	/// OpenDialog chooses the coroutine from this; the plain-text Show overloads leave it at None,
	/// which sends them to the main queue.
	/// </summary>
	private MessageDialogKind _uiKind;
	/// <summary>
	/// Holds the row's UIKind value, or the Quit or Warning kind; ShowApplicationQuit matches on it
	/// to find a quit dialog that is already queued.
	/// </summary>
	private int _layer;

	public uint ID { get { return _id; } }
	public string Content { get { return _content; } }
	public string Title { get { return _title; } }
	public R_Message Data { get { return _data; } }
	public DialogCommand[] Commands { get { return _commands; } }
	public MessageDialogKind UIKind { get { return _uiKind; } }
	public int Layer { get { return _layer; } }

	/// <summary>
	/// Returns a pooled instance to its empty state; GetIdleDialog calls it before reuse.
	/// </summary>
	void Reset()
	{
		_id = 0;
		_title = null;
		_content = null;
		_data = null;
		_uiKind = MessageDialogKind.None;
		_layer = 0;
		Array.Clear(_commands, 0, _commands.Length);
	}

	/// <summary>
	/// Copies the callbacks element by element into this instance's own array, so the two dialogs
	/// never share command slots.
	/// </summary>
	void Copy(MessageDialog dialog)
	{
		_id = dialog._id;
		_title = dialog._title;
		_content = dialog._content;
		_data = dialog._data;
		_uiKind = dialog._uiKind;
		_layer = dialog._layer;
		Array.Copy(dialog._commands, _commands, dialog._commands.Length);
	}

    /// <summary>
    /// Main queue; index 0 is the dialog on screen, and ProcessDialog removes it once that dialog
    /// closes.
    /// </summary>
    static List<MessageDialog> _allShowDialog = new List<MessageDialog>();
    /// <summary>
    /// Pool of finished dialogs, filled by all three display paths and by a rejected duplicate quit
    /// dialog.
    /// </summary>
    static List<MessageDialog> _allIdleDialog = new List<MessageDialog>();
    static List<MessageDialog> _allShowFloatTextDialog = new List<MessageDialog>();
	/// <summary>
	/// Reconnect dialog currently up; ShowReconnect(false) nulls it to end the wait in
	/// ProcessReconnectDialog, and while it is non-null a second reconnect request is ignored.
	/// </summary>
	static MessageDialog _reconnectDialog;
	/// <summary>
	/// True while a drain loop runs, so the main queue never has more than one coroutine;
	/// _processingFloatText does the same for float text.
	/// </summary>
	static bool _processing;
	static bool _processingFloatText;

    static IEnumerator ProcessDialog(MessageDialog dialog)
    {
        _allShowDialog.Add(dialog);

        // Only a dialog enqueued while no drain loop runs starts one. Later calls just append and
        // return, and the running loop reaches them in order, even those added during its last wait.
        if (_processing) yield break;
        _processing = true;

        while (_allShowDialog.Count > 0)
        {
            UI.ic_MaskBack.enabled = true;
            dialog = _allShowDialog[0];
            // Row's sound ID, or 2 when the dialog came from plain text, cast to eSoundItem.
            var soundID = (eSoundItem)(dialog.Data == null ? 2 : dialog.Data.SoundID);
            AudioClipManager.Instance.PlaySound(soundID);
            
            UI.SetDialog(dialog);

            // After SetDialog this is the object showing the dialog; if it is null the loop skips
            // the wait and pops the dialog at once.
            var dialogUI = UI.activeObject;
            if (dialogUI)
            {
                while (dialogUI.activeSelf) yield return null;
            }

            // Hide may have cleared the queue while this dialog was up, so pop and recycle only
            // when this dialog is still the head.
            if (_allShowDialog.Count > 0 && _allShowDialog[0] == dialog)
            {
                _allShowDialog.RemoveAt(0);
                _allIdleDialog.Add(dialog);
            }

            // Drops the mask as soon as the queue is empty, before the 0.3 s pause rather than
            // after it.
            if (_allShowDialog.Count <= 0)
                UI.ic_MaskBack.enabled = false;

            // Pause between dialogs; a dialog queued during it is shown by this same loop.
            yield return new WaitForSeconds(0.3f);
        }

        UI.ic_MaskBack.enabled = false;
        _processing = false;
    }


    static IEnumerator ProcessFloatTextDialog(MessageDialog dialog)
    {
        _allShowFloatTextDialog.Add(dialog);

        if (_processingFloatText) yield break;
        _processingFloatText = true;

        while (_allShowFloatTextDialog.Count > 0)
        {
            dialog = _allShowFloatTextDialog[0];
            var soundID = (eSoundItem)(dialog.Data == null ? 2 : dialog.Data.SoundID);
            AudioClipManager.Instance.PlaySound(soundID);
            UI.SetDialog(dialog);

            var dialogUI = UI.activeObject;

            // Gives the float-text object its own Canvas with overrideSorting and sortingOrder 10,
            // so it sorts by that order instead of its parent canvas.
            var canvas = dialogUI.GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = dialogUI.AddComponent<Canvas>();
            }
            canvas.overrideSorting = true;
            canvas.sortingOrder = 10;


            if (dialogUI)
            {
                while (dialogUI.activeSelf) yield return null;
            }

            // Unlike the main loop this pops the head without checking its identity, because Hide
            // never clears this queue.
            if (_allShowFloatTextDialog.Count > 0)
            {
                _allShowFloatTextDialog.RemoveAt(0);
                _allIdleDialog.Add(dialog);
            }

            yield return new WaitForSeconds(0.3f);
        }

        _processingFloatText = false;
    }

	/// <summary>
	/// Shows a single reconnect dialog outside both queues but shares their mask, so it must leave
	/// the mask on for a pending main queue.
	/// </summary>
	static IEnumerator ProcessReconnectDialog(MessageDialog dialog)
	{
		_reconnectDialog = dialog;

		var soundID = (eSoundItem)(dialog.Data == null ? 2 : dialog.Data.SoundID);
        AudioClipManager.Instance.PlaySound(soundID);
		
		UI.SetDialog(dialog);

		var dialogUI = UI.activeObject;

		// The wait that follows ends when the dialog's UI deactivates it, or when
		// ShowReconnect(false) clears _reconnectDialog.
		UI.ic_MaskBack.enabled = true;
		while(_reconnectDialog != null && dialogUI && dialogUI.activeSelf) yield return null;
		if(dialogUI)
		{
			dialogUI.SetActive(false);
		}
		// Closed by its UI rather than by ShowReconnect(false): its command (back to login) runs.
		bool closed = _reconnectDialog != null;
		_reconnectDialog = null;
		if(closed && dialog.Commands[0] != null)
			dialog.Commands[0]();

		if(_allShowDialog.Count == 0)
			UI.ic_MaskBack.enabled = false;		
	}

    /// <summary>
    /// Reuses the oldest pooled instance after resetting it; when the pool is empty it allocates a
    /// new one.
    /// </summary>
    static MessageDialog GetIdleDialog()
    {
        if (_allIdleDialog.Count <= 0) return new MessageDialog();
        var dialog = _allIdleDialog[0];
        dialog.Reset();
        _allIdleDialog.RemoveAt(0);
        return dialog;
    }


	/// <summary>
	/// Hides the visible dialog and drops everything queued. The running loop then ends after its
	/// 0.3 s wait, unless a dialog shown meanwhile is queued for it.
	/// </summary>
	public static void Hide()
	{
        if (UI.activeObject && UI.activeObject.activeSelf)
            UI.activeObject.SetActive(false);
		
		_allShowDialog.Clear();
	}

    /// <summary>
    /// Only Warning and FloatText get their own paths; None, Quit and any other kind join the main
    /// queue.
    /// </summary>
    static void OpenDialog(MessageDialog dialog)
    {
		if(dialog.UIKind == MessageDialogKind.Warning)
		{
			App.Behaviour.StartCoroutine(ProcessReconnectDialog(dialog));
		}
        else if(dialog.UIKind == MessageDialogKind.FloatText)
        {
            App.Behaviour.StartCoroutine(ProcessFloatTextDialog(dialog));
        }
		else
		{
			App.Behaviour.StartCoroutine(ProcessDialog(dialog));
		}
    }



    /// <summary>
    /// Plain-text dialog with no title and no row, so it goes to the main queue with the fallback
    /// sound.
    /// </summary>
    public static void Show(string content, DialogCommand command1 = null, DialogCommand command2 = null, DialogCommand command3 = null)
    {
        var dialog = GetIdleDialog();
        dialog._content = content;
        dialog._commands[0] = command1;
        dialog._commands[1] = command2;
        dialog._commands[2] = command3;
        OpenDialog(dialog);
    }

	public static void Show(string content, string title, DialogCommand command1 = null, DialogCommand command2 = null, DialogCommand command3 = null)
	{
		var dialog = GetIdleDialog();
		dialog._title = title;
		dialog._content = content;
		dialog._commands[0] = command1;
		dialog._commands[1] = command2;
		dialog._commands[2] = command3;
		OpenDialog(dialog);
	}

    public static void Show(UInt16 id, DialogCommand command1 = null, DialogCommand command2 = null, DialogCommand command3 = null)
    {
        var data = TableData.GetData<R_Message>(id);
        Show(data, command1, command2, command3);
    }

    /// <summary>
    /// Fills the row's Msg1 placeholders from ReplaceString before showing. When the template has
    /// more placeholders than strings, the array is padded with nulls, which string.Format renders
    /// as empty text.
    /// </summary>
    public static void Show(UInt16 id, byte num, string[] ReplaceString, DialogCommand command1 = null, DialogCommand command2 = null, DialogCommand command3 = null)
    {
        var data = TableData.GetData<R_Message>(id);
        string[] replace_str;        
        string origin_msg = data.Msg1;            
        int argument_num;
        int length = origin_msg.Length;           
        // Counts '{' characters by the drop in length; "A{0}B{1}" has length 8, and 6 without
        // braces, giving 2.
        length =length - origin_msg.Replace("{", string.Empty).Length;

        //可能會遇到Server送來的參數數量與表格上所需的參數數量不符，導致錯誤
        //由於無法修改Server端的代碼，因此修改此處的代碼
        if(length>ReplaceString.Length)
        {
            replace_str = new string[length];
            for(int i=0;i<ReplaceString.Length;i++)
            {
                replace_str[i] = ReplaceString[i];
            }
        }  
        else
        {
            replace_str = ReplaceString;
        }
        argument_num = length;
        
        // Counts of 0 or above 4 fall to default, and the template is shown unformatted.
        switch (argument_num)
         {
             case 1:
             data.Msg1 = string.Format(data.Msg1, replace_str[0]);
             break;
             case 2:
             data.Msg1 = string.Format(data.Msg1, replace_str[0], replace_str[1]);
             break;
             case 3:
             data.Msg1 = string.Format(data.Msg1, replace_str[0], replace_str[1], replace_str[2]);
             break; 
             case 4:
             data.Msg1 = string.Format(data.Msg1, replace_str[0], replace_str[1], replace_str[2], replace_str[3]);
             break;
             default:             
             break;
         }
        // SetParams copies Msg1 into the dialog's content before returning, so the dialog keeps
        // the formatted text while the shared table row gets its template back.
        Show(data, command1, command2, command3);
        data.Msg1 = origin_msg;
        origin_msg = string.Empty;
        replace_str = null;
    }

    /// <summary>
    /// A null row is ignored by SetParams; otherwise the row's Msg1 becomes the content.
    /// </summary>
    public static void Show(R_Message data, DialogCommand command1 = null, DialogCommand command2 = null, DialogCommand command3 = null)
    {
        SetParams(data, data == null ? null : data.Msg1, command1, command2, command3);
    }

    public static void ShowContent(UInt16 id, object[]contentArgs, DialogCommand command1 = null, DialogCommand command2 = null, DialogCommand command3 = null)
    {
        var data = TableData.GetData<R_Message>(id);
        SetParams(data, string.Format(data.Msg1, contentArgs), command1, command2, command3);
    }

    static void SetParams(R_Message data, string content, DialogCommand command1 = null, DialogCommand command2 = null, DialogCommand command3 = null)
    {
        if (data == null) return;
        var dialog = GetIdleDialog();
        dialog._data = data;
        dialog._id = data.ID;
        dialog._title = data.Title;
        dialog._content = content;
        // The row's UIKind byte both chooses the display path and becomes the layer.
        dialog._uiKind = (MessageDialogKind)data.UIKind;
        dialog._layer = data.UIKind;
        dialog._commands[0] = command1;
        dialog._commands[1] = command2;
        dialog._commands[2] = command3;
        OpenDialog(dialog);
    }

    public static void ShowQuit()
    {
        ShowApplicationQuit(Client.Instance.Quit);
    }


    public static void ShowApplicationQuit(DialogCommand sure)
    {
        // Table row 1 supplies the quit dialog's title and text.
        R_Message data = TableData.GetData<R_Message>(1);
        if (data == null) return;
        MessageDialog dialog = GetIdleDialog();
        dialog._data = data;
        dialog._id = data.ID;
        dialog._title = data.Title;
        dialog._content = data.Msg1;
        dialog._uiKind =MessageDialogKind.Quit;
        dialog._layer=(int)MessageDialogKind.Quit;
        dialog._commands[0] = sure;
        dialog._commands[1] = null;
        dialog._commands[2] = null;

        // A quit dialog counts as a duplicate only if it uses the same row and has the Quit layer;
        // the head on screen is included in the search.
        Predicate<MessageDialog> match = it => it._data == data && it._layer == (int)MessageDialogKind.Quit;

        if (_allShowDialog.Find(match) != null)
        {
            // The duplicate goes straight back to the pool unshown, so repeated quit requests
            // leave only one quit prompt queued.
            _allIdleDialog.Add(dialog);
        }
        else
        {
            OpenDialog(dialog);
        }
    }

	/// <summary>
	/// With active false the shown reconnect dialog closes without running its command; with true,
	/// row 2 is shown unless a reconnect dialog is already up.
	/// </summary>
	public static void ShowReconnect(bool active, DialogCommand sure)
	{
		if(!active)
		{
			//重新連線的UI如果正在顯示 要立刻關閉
			_reconnectDialog = null;
			return;
		}
		if(_reconnectDialog != null)
		{
			return;
		}

		R_Message data = TableData.GetData<R_Message>(2);
		if(data == null) return;

		MessageDialog dialog = GetIdleDialog();
		dialog._data = data;
		dialog._id = data.ID;
		dialog._title = data.Title;
		dialog._content = data.Msg1;
		dialog._uiKind = MessageDialogKind.Warning;
		dialog._layer = (int)MessageDialogKind.Warning;
		dialog._commands[0] = sure;
		dialog._commands[1] = null;
		dialog._commands[2] = null;
		OpenDialog(dialog);
	}

    public static void ShowFloatText(string message)
    {
        // Builds a row in place instead of loading one from the table, so its ID and Title keep
        // their defaults.
        Show(new R_Message() { UIKind = (byte)MessageDialogKind.FloatText, Msg1 = message });
    }

    public static void ShowFloatText(ushort messageID)
    {
        R_Message data = TableData.GetData<R_Message>(messageID);
        Show(data);
    }

    /// <summary>
    /// The count includes the float text currently on screen.
    /// </summary>
    public static int GetFloatDialogCount()
    {
        return _allShowFloatTextDialog.Count;
    }

    /// <summary>
    /// Counts only the main queue. While it is non-empty the back press is reported as handled even
    /// if no dialog object is active, and float text or reconnect dialogs never count.
    /// </summary>
    public static bool OnBackPressed()
    {
        bool handled = false;

        if (_allShowDialog.Count > 0)
        {
            if (UI.activeObject && UI.activeObject.activeSelf)
                UI.activeObject.SendMessage("OnBackPressed", SendMessageOptions.DontRequireReceiver);
            handled = true;
        }

        return handled;
    }
}
