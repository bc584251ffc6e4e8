/*
 * Holds the scene references that SetPreferenceUI wires up: two toggle pairs for sound and video
 * sound, the card ID label, the buttons, and the shared ic_About panel with its title and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPreferenceView : MonoBehaviour
{
    [Header("Sound")]
    public Toggle ic_SoundOn;
    public Toggle ic_SoundOff;

    [Header("Video Sound")]
    public Toggle ic_VideoSoundOn;
    public Toggle ic_VideoSoundOff;

    [Header("UI")]
    public Text ic_CardID;
    public Button ic_Close;
    public Button Btn_Contract;     //契約書
    public Button Btn_Terms;        //使用條款
    public Button Btn_About;        //關於我們
    public Button Btn_Customer;     //客服連線

    public Text ic_Title;           //標題
    public Text ic_Note;            //內容
    public Button Btn_Back;         //回到上一頁
    public GameObject ic_About;     //關於我們
}
