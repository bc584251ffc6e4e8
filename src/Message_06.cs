/*
 * Shows the content text, then hides itself three seconds later using a coroutine started by
 * SetDialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Message_06 : MonoBehaviour, IMessageDialog
{
    public Image MsakImage;
    public Image FrameImage;
    public Text context;

    public void SetDialog(MessageDialog dialog)
    {
        context.text = dialog.Content; 
        StartCoroutine(ProcessDialog());
    }

    IEnumerator ProcessDialog()
    {
        yield return new WaitForSeconds(3f);
        this.gameObject.SetActive(false);
    }
}
