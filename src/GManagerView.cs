/*
 * Holds public references to controls of that prefab and has no behaviour of its own. The fields
 * are grouped by prefix: ic_ for the page toggles, their content areas, the return button and two
 * scroll lists, each list with an item template, a count text and an empty text; s1_ to s10_ for
 * the numbered setting controls.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parts of the admin panel prefab that GManagerUI uses.
/// </summary>
public class GManagerView : MonoBehaviour
{
    public ToggleGroup ic_Page;
    public Toggle ic_Page_Set;
    public Toggle ic_Page_ViewQA;
    public Toggle ic_Page_Rank;
    public RectTransform ic_Page_ViewQA_Content;
    public RectTransform ic_Page_Rank_Content;
    public Button ic_Return;

    public LoopVerticalScrollRect ic_QA_ScrollRect;
    public GameObject ic_QA_Item;
    public Text ic_QA_Num;
    public Text ic_QA_EmptyText;

    public LoopVerticalScrollRect ic_Rank_ScrollRect;
    public GameObject ic_Rank_Item;
    public Text ic_Rank_Num;
    public Text ic_Rank_EmptyText;

    public Dropdown s1_Num;
    public Text s1_Num_Text;
    public Dropdown s2_Type;
    public Text s2_Type_Text;
    public Toggle s3_By_pwd;
    public InputField s3_Input;
    public InputField s4_Input;
    public GameObject s5;
    public ToggleGroup s5_ToggleGroup;
    public Toggle s5_Self;
    public Toggle s5_Fixed;
    public Dropdown s5_Sec;
    public Text s5_Sec_Text;
    public GameObject s6;
    public GameObject s7;
    /// <summary>
    /// SetSec and SetSec_Text are arrays whose lengths come from the prefab, so any index used on
    /// them must fit what the prefab holds.
    /// </summary>
    public Dropdown[] SetSec;
    public Text[] SetSec_Text;
    public Text QuestionNum;
    public Button s8_SetUpdate;
    public Button s9_RoomStatus;
    public Text s9_RoomStatus_Text;
    public Text s9_Btn_Room_Text;
    public Button s9_QAStatus;
    public Text s9_QAStatus_Text;
    public Text s9_Btn_QA_Text;
    public Button s10_StopQA;
    public Text s10_StopQA_Text;
    public Button s10_Next;
    public GameObject Text_Tip;
    public GameObject Text_Rank;
}
