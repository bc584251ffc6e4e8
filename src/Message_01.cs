/*
 * A one-button dialog view. SetDialog fills the title, content and button label from a
 * MessageDialog. Click_1 hides the panel and runs the dialog's first command if there is one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Message_01 : MonoBehaviour, IMessageDialog
{
    public Text ic_Title;
    public Text ic_Context;
    public Text ic_Button_1;

    private MessageDialog _dialog;

    public void Click_1()
    {
        Command(0);
    }

    void Command(byte index)
    {
        this.gameObject.SetActive(false);
        var commands = _dialog.Commands;
        // The panel is already hidden at this point. A null array, a short array or a null entry
        // leaves it hidden without running anything.
        if (commands != null && commands.Length > index && commands[index] != null)
        {
            commands[index]();
        }
    }

    void IMessageDialog.SetDialog(MessageDialog dialog)
    {
        _dialog = dialog;
        if (dialog == null)
        {
            return;
        }
        R_Message data = dialog.Data;
        ic_Title.text = dialog.Title;
        ic_Context.text = dialog.Content;

        if (data == null) //無資料給預設值
        {
            ic_Button_1.text = "確認";
        }
        else
        {
            // Msg2 holds button labels separated by the full-width bar '｜'. Only the first label
            // is used here.
            string[] labels = data.Msg2.Split('｜');
            ic_Button_1.text = labels[0];
        }

    }

    void OnBackPressed()
    {
        this.gameObject.SetActive(false);
    }
}
