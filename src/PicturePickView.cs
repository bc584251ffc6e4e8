/*
 * Holds the Inspector-assigned title button, recycled scroll list, row template and empty-list
 * text of the picture picker.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PicturePickView : MonoBehaviour
{
    [Header("UI-標題區")]
    public Button ic_Return;
    [Header("圖片區")]
    public LoopVerticalScrollRect ic_ScrollRect;

    public GameObject ic_ScrollItem;
    public Text ic_EmptyText;
}
