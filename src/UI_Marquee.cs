/*
 * Drives a scrolling marquee. InitComponent starts a coroutine that waits until GameTableLoader
 * reports it has finished. The coroutine then loops forever: every duration seconds it picks the
 * next message and passes its content to MessageUI.DoMarquee. Entries queued in MarqueeControl's
 * S_MarqueeList take priority, but after three of them in a row one regular MarqueeList entry is
 * shown. All selection state lives on the shared MarqueeControl instance.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using uTools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UI_Marquee : MonoBehaviour
{
    public Text Message;
    public GameObject Self;

    private Vector3 _StartPos;
    private Vector3 _EndPos;

    private RectTransform _controlBackground_To;
    private UnityEvent FinishedEvent;

    private uTweenPosition _uTweenPosition;
    private MarqueeControl _marqueeControl;
    private MarqueeData marqueeData;
    private bool IsRunning = false;

    //播放秒數
    private float duration = 10;

    void Awake()
    {
    }

    public void InitComponent()
    {
        StartCoroutine(RunMarquee());
    }

    void OnFinished()
    {
    }

    void SetMarqueeText(MarqueeData data)
    {
        Message.text = data.Content  ;
        int off= Screen.width < 640 ? 160: 0;
        int messageWidth = (int)Message.preferredWidth ;
        _StartPos = _controlBackground_To.anchoredPosition;
        _StartPos.x = Screen.width / 2 + off + messageWidth / 2;
        _controlBackground_To.anchoredPosition = _StartPos;
        _EndPos = _StartPos;
        _EndPos.x = -Screen.width / 2 - off - messageWidth / 2;
    }

    void PlayMarquee()
    {
        IsRunning = true;
    }


    IEnumerator RunMarquee()
    {
        while (!GameTableLoader.Instance.IsFinished)
        {
            yield return null;
        }

        if (_marqueeControl == null) {
            this._marqueeControl = MarqueeControl.Instance;
        }

        while (true)
        {
            if (this._marqueeControl.S_MarqueeList.Count == 0)
            {
                // The run of urgent notices has ended, so a later one starts a new run of three.
                _marqueeControl.s_index = 0;
                // MarqueeList must be non-empty here. index advances and wraps to 0 at Count, so
                // with 3 entries it goes 0, 1, 2, 0.
                marqueeData = _marqueeControl.MarqueeList[_marqueeControl.index];
                _marqueeControl.index += 1;

                if (_marqueeControl.index >= _marqueeControl.MarqueeList.Count)
                {
                    _marqueeControl.index = 0;
                }
            }
            else 
            {
                // Urgent items are taken from the head of the queue, up to three in a row. On the
                // fourth turn s_index resets and one regular entry is shown. For example, five
                // queued urgent items play as U, U, U, R, U, U.
                if (_marqueeControl.s_index < 3)
                {
                    marqueeData = _marqueeControl.S_MarqueeList[0];
                    _marqueeControl.S_MarqueeList.RemoveAt(0);
                    _marqueeControl.s_index++;
                }
                else 
                {
                    _marqueeControl.s_index = 0;
                    marqueeData = _marqueeControl.MarqueeList[_marqueeControl.index];
                    _marqueeControl.index += 1;

                    if (_marqueeControl.index >= _marqueeControl.MarqueeList.Count)
                    {
                        _marqueeControl.index = 0;
                    }
                }
            }


            UIStation.Class<MessageUI>().DoMarquee(marqueeData.Content);
            PlayMarquee();
            // The wait between messages is a fixed 10 s, whatever the length of the text.
            yield return new WaitForSeconds(duration);
        }
    }
}
