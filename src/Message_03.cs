/*
 * A toast that rises and fades. SetDialog sets the text and starts a coroutine. The coroutine
 * resets the alpha and position, then moves the frame upward at 157.66667 units per second. At
 * 0.75 s it starts a 0.75 s text fade down to 0.25 alpha. Once about 1.5 s have passed, it
 * deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Message_03 : MonoBehaviour, IMessageDialog
{
    private const float DELAY_SHOW_TIME = 1f;
    private const float APHLA_TIME = (1.0f+0.5f);
    public GameObject ic_Frame;
    public Text ic_Context;

    private float m_Timer = 0;

    public void SetDialog(MessageDialog dialog)
    {
        ic_Context.text = dialog.Content;
        StartCoroutine(ProcessDialog());
    }

    IEnumerator ProcessDialog()
    {
        RectTransform frame_rt = this.ic_Frame.GetComponent<RectTransform>();
        SetAlpha(1.0f);
        // The fade below works on the renderer's alpha, which the colour does not reset.
        this.ic_Context.CrossFadeAlpha(1.0f, 0f, true);
        Vector2 frame_pos = Vector2.zero;
        frame_rt.anchoredPosition = frame_pos;
        
        this.ic_Frame.transform.localPosition = Vector3.zero;
        float time = 0;
        while (time <= 0.75f)
        {
            yield return null;
            time += Time.deltaTime;
            // Position is proportional to elapsed time. At 0.75 s the frame sits near y=118.25
            // (0.75 × 157.66667).
            frame_pos.y = time * 157.66667f;
            frame_rt.anchoredPosition = frame_pos;
        }
        this.ic_Context.CrossFadeAlpha(0.25f, 0.75f, true);
        // The same time value carries on from the first loop, so the motion does not jump. It ends
        // near y=236.5 once time passes 1.5.
        while (time <= APHLA_TIME)
        {
            yield return null;
            time += Time.deltaTime;
            frame_pos.y = time * 157.66667f;
            frame_rt.anchoredPosition = frame_pos;
        }
        // The object is deactivated rather than destroyed, so UI_Message can show the same clone
        // again.
        this.gameObject.SetActive(false);
    }

    private void SetAlpha(float alpha)
    {
        Color color = ic_Context.color;
        color.a = alpha;
        ic_Context.color = color;
    }
}
