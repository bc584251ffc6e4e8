/*
 * View holding the two banner objects and their texts; each frame it decides their visibility and
 * expiry. Both banners hide while the topmost screen is one of the listed screens; otherwise any
 * slot holding a message is shown. Then, for each slot, the first message whose Time has passed is
 * removed and that banner is hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_NewMessage : MonoBehaviour
{
    public GameObject BG1;
    public GameObject BG2;
    public Button[] Btn = new Button[2];
    public Text[] Name = new Text[2];
    public Text[] Title = new Text[2];
    private string[]HideUI = new string[8]{ "CharacterSearchUI", "SignUpUI", "ShopTicketUI", "ADMissionUI" ,"SystemPreferenceUI", "DescriptionUI","ChatRoomUI","LiveUI" };
    void Update()
    {
        // Reaches the top screen as the last sibling of layer 0's first child in the first
        // hierarchy; with children A, B, C it yields "C".
        GameObject firstScreen = UGUI.Hierarchies[0].layers[0].transform.GetChild(0).gameObject;
        string topScreenName = firstScreen.transform.parent.GetChild(firstScreen.transform.parent.childCount - 1).gameObject.name;
        if (IsHideUI(topScreenName))
        {
            BG1.SetActive(false);
            BG2.SetActive(false);
        }
        else
        {
            if(NewMessage.Instance.BG1_List.Count != 0)
                BG1.SetActive(true);
            if (NewMessage.Instance.BG2_List.Count != 0)
                BG2.SetActive(true);
        }

        // Expiry runs after the visibility pass, so a banner that expires this frame is shown and
        // then hidden within the same Update.
        if(NewMessage.Instance.BG1_List.Count != 0)
        {
            for (int i = 0; i < NewMessage.Instance.BG1_List.Count; i++)
            {
                // Compares the local clock against the message's Time.
                if (DateTime.Now >= NewMessage.Instance.BG1_List[i].Time)
                {
                    BG1.SetActive(false);
                    NewMessage.Instance.BG1_List.RemoveAt(i);
                    break;
                }
            }
        }

        if (NewMessage.Instance.BG2_List.Count != 0)
        {
            for (int i = 0; i < NewMessage.Instance.BG2_List.Count; i++)
            {
                if (DateTime.Now >= NewMessage.Instance.BG2_List[i].Time)
                {
                    BG2.SetActive(false);
                    NewMessage.Instance.BG2_List.RemoveAt(i);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Exact, case-sensitive match against the GameObject name.
    /// </summary>
    public bool IsHideUI(string screenName)
    {
        for(int i =0;i< HideUI.Length;i++)
        {
            if (HideUI[i] == screenName)
                return true;
        }
        return false;
    }
}
