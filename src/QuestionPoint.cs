/*
 * One slot of the quiz row: either a centred label or a left/right pair of buttons, plus four
 * markers showing which side was picked and whether it was right. Init clears every visual and
 * hides the whole slot when there is no usable content. Otherwise it shows the centre label and
 * swaps it for buttons when commands are given. ShowLight lights one marker for side 1 or 2 and
 * clears the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 問卷中過場的按鈕控制
/// </summary>
public class QuestionPoint : MonoBehaviour
{
    public Button BtnL;                         //左邊按鈕
    public Button BtnR;                         //右邊按鈕
    public GameObject ObjL;                     //物件容器
    public GameObject ObjR;
    public GameObject ObjC;
    public Text LblL;                           //左選項
    public Text LblR;                           //右選項
    public Text LblC;                           //題目顯示
    public GameObject ObjLY;                    //選左邊&正確
    public GameObject ObjLN;                    //選左邊&錯誤
    public GameObject ObjRY;                    //選右邊&正確
    public GameObject ObjRN;                    //選右邊&錯誤

    System.Action[] _commands = new System.Action[2];

    /// <summary>
    /// Everything starts hidden until Init sets the slot up.
    /// </summary>
    void Awake()
    {
        ObjL.SetActive(false);
        ObjR.SetActive(false);
        ObjC.SetActive(false);
        ObjLY.SetActive(false);
        ObjLN.SetActive(false);
        ObjRY.SetActive(false);
        ObjRN.SetActive(false);
    }

    /// <summary>
    /// 初始化，用來塞選項和按紐command
    /// </summary>
    /// <param name="contentArgs"></param>
    /// <param name="command1"></param>
    /// <param name="command2"></param>
    public void Init(object[] contentArgs, System.Action command1 = null, System.Action command2 = null)
    {
        // Every call starts from a clean state, so markers from the previous round do not carry
        // over.
        ObjL.SetActive(false);
        ObjR.SetActive(false);
        ObjC.SetActive(false);
        ObjLY.SetActive(false);
        ObjLN.SetActive(false);
        ObjRY.SetActive(false);
        ObjRN.SetActive(false);

        if (contentArgs.Length == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        // The first item must be a string or null. Null or empty hides the slot, which is how
        // SetPoint drops letters past the end of Quest.
        if (string.IsNullOrEmpty((string)contentArgs[0]))
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        // The array fills the format arguments, so "{0}" shows the first item.
        LblC.text = string.Format("{0}", contentArgs);
        ObjC.SetActive(true);

        if (command1 != null)
        {
            ObjL.SetActive(true);
            // A left command replaces the centre label with the left button.
            ObjC.SetActive(false);
            // Clearing first keeps repeated Init calls from stacking handlers on the button.
            BtnL.onClick.RemoveAllListeners();
            BtnL.onClick.AddListener(delegate() { command1.Invoke(); });

            LblL.text = string.Format("{0}", contentArgs);
        }

        if (command2 != null)
        {
            ObjR.SetActive(true);
            BtnR.onClick.RemoveAllListeners();
            BtnR.onClick.AddListener(delegate() { command2.Invoke(); });

            // "{1}" takes the second item, so a right command needs at least two items or Format
            // throws.
            LblR.text = string.Format("{1}", contentArgs);
        }
    }

    /// <summary>
    /// 顯示答案對錯
    /// </summary>
    /// <param name="LR"></param>
    /// <param name="YN"></param>
    public void ShowLight(int LR, bool YN)
    {
        // LR 1 is left and 2 is right, matching Ans1 and Ans2 in QuestionMain. Any other value
        // turns all four markers off.
        ObjLY.SetActive((LR == 1 && YN == true));
        ObjLN.SetActive((LR == 1 && !YN));
        ObjRY.SetActive((LR == 2 && YN == true));
        ObjRN.SetActive((LR == 2 && !YN));
    }
}
