/*
 * Inspector references for the exam hall screen: its buttons, the password input, four panels
 * AnnouncemenUI toggles by exam status, and the contestant texts and head image.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnnouncemenView : MonoBehaviour
{
    [Header("按扭區")]
    public Button FBShare;
    public Button GoBack;
    public Button GoBack2;
    public Button CheckPwd;

    [Header("輸入區")]
    public InputField InputPwd;

    [Header("切換顯示")]
    public GameObject Hall_NotOpen;
    public GameObject Hall_OpenPwd;
    public GameObject Hall_ContestantsInfo;
    public GameObject Hall_InputPwd;

    [Header("參賽者資料")]
    public Text Num;
    public Text ID;
    public Text Name;
    public Text School;
    public RawImage ic_Head;
}
