/*
 * Fills one row of a scrolling list from GManager data. ScrollCellIndex receives the row index and
 * renames the row after it. On the Manager page it shows the numbered question text from _QAList.
 * On the Rank page it shows the ranking row's ID, alias, count, seconds and 1-based position. Rows
 * with an even index show a background stripe.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GManagerItem : MonoBehaviour
{
    public MANAGER_PAGE Page;
    public Image ic_BackGround;
    public Text ic_ID, ic_AliasName, ic_Num, ic_Sec, ic_idx;
    List<GManagerRankItem> _items;
    GManagerRankItem _item;
    int _idx;

    void ScrollCellIndex(int idx)
    {
        name = "Cell " + idx;
        ic_BackGround.gameObject.SetActive(idx % 2 == 0);
        // If the page's list is empty the texts keep their old values; otherwise idx must be below
        // that list's Count, e.g. idx 0 shows "1. " plus the first question.
        if (Page == MANAGER_PAGE.Manager && GManager.Instance._QAList.Count > 0)
        {
            _idx = idx;
            ic_ID.text = (_idx + 1) + ". " + GManager.Instance._QAList[idx];
            ic_AliasName.text = string.Empty;
            ic_Num.text = string.Empty;
            ic_Sec.text = string.Empty;
            ic_idx.text = string.Empty;
        }
        else if (Page == MANAGER_PAGE.Rank && GManager.Instance.Items.Count > 0)
        {
            _items = GManager.Instance.Items;
            _item = _items[idx];
            ic_ID.text = _item.ID;
            ic_AliasName.text = _item.AliasName;
            ic_Num.text = _item.Num;
            ic_Sec.text = _item.Sec;
            ic_idx.text = (idx + 1).ToString();
        }
    }
}
