/*
 * A two-button dialog view. SetDialog fills the title, the content and both button labels. Click_1
 * hides the panel and runs command 0, and Click_2 hides it and runs command 1, when those commands
 * exist.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Message_02 : MonoBehaviour, IMessageDialog
{
    public Text ic_Title;
    public Text ic_Context;
    public Text ic_Button_1;
    public Text ic_Button_2;

    private MessageDialog _dialog;

    public void Click_1()
    {
        Command(0);
    }

    public void Click_2()
    {
        Command(1);
    }

    void Command(byte index)
    {
        this.gameObject.SetActive(false);
        var commands = _dialog.Commands;
        // The panel hides first. A missing array, an array too short for the index, or a null
        // entry simply leaves it hidden.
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
        if (data == null)
        {
            ic_Button_1.text = "取消";
            ic_Button_2.text = "確認";
        }
        else
        {
            // labels[1] reads the second part, so Msg2 must contain at least one '｜'. For example,
            // "A｜B" puts A on the first button and B on the second.
            string[] labels = data.Msg2.Split('｜');
            ic_Button_1.text = labels[0];
            ic_Button_2.text = labels[1];
        }
    }

    void OnBackPressed()
    {
        this.gameObject.SetActive(false);
    }
}
