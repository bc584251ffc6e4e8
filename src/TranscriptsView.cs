/*
 * Holds the report screen's references: the title, content, date and AllPass image; the save,
 * sign-up, back and share buttons with their labels; the NpcTalk text; and the SharePhoto object.
 */
using UnityEngine.UI;
using UnityEngine;



public class TranscriptsView : MonoBehaviour
{
    [Header("成績區")]
    public Text Title;
    public Text Content;
    public Text Date;
    public Image AllPass;
    [Header("按鈕區")]
    public Button SavePhoto;
    public Button SignUP;
    public Button BackBtn;
    public Button Share;
    public Text Lbl_SavePhoto;
    public Text Lbl_SignUP;
    public Text Lbl_Share;
    [Header("評語區")]
    public Text NpcTalk;
    public GameObject SharePhoto;
}
