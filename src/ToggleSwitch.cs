/*
 * Drives a two-state switch from a Toggle. The two labels swap visibility with isOn, and a
 * position tween slides between the endpoints read at Awake. Each change reorders the tween's from
 * and to so it runs toward the new state.
 */
using UnityEngine;
using UnityEngine.UI;


public class ToggleSwitch : MonoBehaviour
{
    public Toggle toggle;           // inner toggle, use to send events
    public uTools.uTweenPosition tween;
    public Text labelOff;
    public Text labelOn;

    /// <summary>
    /// Captured once in Awake; later changes swap tween.from and tween.to, so these fields keep the
    /// original endpoints.
    /// </summary>
    private Vector3 _lowPos;        // low pos when labelOff on
    private Vector3 _highPos;       // high pos when labelOn on

    private void Awake()
    {
        // 初始化時註冊按鈕事件
        if (toggle)
        {
            // Labels are matched to the starting state here because registering the listener does
            // not fire a change event.
            bool isOn = toggle.isOn; 
            if (labelOff)
            {
                labelOff.gameObject.SetActive(!isOn);
            }
            if (labelOn)
            {
                labelOn.gameObject.SetActive(isOn);
            }
            // register callback
            toggle.onValueChanged.AddListener(OnValueChanged);
        }

        // fetch tween low/high pos
        if (tween)
        {
            _lowPos = tween.from;
            _highPos = tween.to;
        }
    }

    /// <summary>
    /// Unity's editor calls Reset when the component is added or reset, filling both references
    /// from the same GameObject.
    /// </summary>
    private void Reset()
    {
        toggle = GetComponent<Toggle>();
        tween = GetComponent<uTools.uTweenPosition>();
    }

    // put Toggle's onValueChanged event in
    // callback when Toggle value changes
    private void OnValueChanged(bool isOn)
    {
        Vector3 pos1 = _lowPos;
        Vector3 pos2 = _highPos;

        if (labelOff)
        {
            labelOff.gameObject.SetActive(!isOn);
        }

        if (labelOn)
        {
            labelOn.gameObject.SetActive(isOn);
        }

        if (tween)
        {
            if (isOn)
            {
                tween.from = pos1;
                tween.to = pos2;
            }
            else
            {
                tween.from = pos2;
                tween.to = pos1;
            }

            // A running tween is only redirected through from and to; a stopped tween is enabled
            // and restarted from its new from.
            if (!tween.enabled)
            {
                tween.enabled = true;
                tween.ResetToBeginning();
            }
        }
    }
}
