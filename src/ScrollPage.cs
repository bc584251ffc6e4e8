using UnityEngine;

/// <summary>
/// Pages are the children of this object; the selected page is shown and the others hidden.
/// </summary>
public class ScrollPage : MonoBehaviour
{
    int _page;

    public bool IsEndPage
    {
        get { return _page >= transform.childCount - 1; }
    }

    public void SelectPage(int page)
    {
        _page = page;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == page);
        }
    }

    public void NextPage()
    {
        SelectPage(_page + 1);
    }
}
