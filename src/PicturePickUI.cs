/*
 * Shows PicturePick's items in a recycled vertical scroll list with several pictures per row.
 * Create wires the return button to PicturePick.CloseUI, hides the item template and requests the
 * first batch. PicturePick calls UpdateList after each batch, which resizes the list and tells the
 * rows to redraw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class PicturePickUI : UIController
{
    PicturePick _picturePick;

    PicturePickView _view;

    protected override void Create()
    {
        _picturePick = CommonObject<PicturePick>.Object;
        _view = PrefabObject.GetComponent<PicturePickView>();
        _view.ic_Return.onClick.AddListener(delegate
        {
            _picturePick.CloseUI();
        });

        _view.ic_ScrollItem.SetActive(false);
        _view.ic_ScrollItem.transform.parent.gameObject.SetActive(false);
        _view.ic_ScrollRect.enabled = true;
        _view.ic_ScrollRect.content.gameObject.SetActive(true);
        _view.ic_EmptyText.gameObject.SetActive(false);

        _picturePick.Send_GetList();
    }

    public void UpdateList()
    {
        // Ignored while a batch is still loading.
        if (!_picturePick.IsDoneGetList)
        {
            return;
        }

        List<PicturePickItem> items = _picturePick.Items;

        int itemOfRow = PicturePickViewItem.FIELD_NUM;
        // Rows round up: with FIELD_NUM 4, 70 items make 17 full rows plus 1 partial row, so 18.
        int totalRow = items.Count / itemOfRow + (items.Count % itemOfRow == 0 ? 0 : 1);
        bool isEmpty = totalRow <= 0;
        if (isEmpty)
        {
            _view.ic_EmptyText.text = "無資料";
            _view.ic_ScrollRect.totalCount = 0;
        }
        else
        {
            // While more batches remain, the list gets one row beyond the loaded ones.
            if (!_picturePick.IsDoneGetAll)
            {
                _view.ic_ScrollRect.totalCount = totalRow + 1;
            }
            else
            {
                _view.ic_ScrollRect.totalCount = totalRow;
            }
        }

        _view.ic_EmptyText.gameObject.SetActive(isEmpty);
        // Every object under the content receives the seek position; DontRequireReceiver keeps
        // objects without BroadcastUpdateItem from raising errors.
        _view.ic_ScrollRect.content.BroadcastMessage("BroadcastUpdateItem", _picturePick.SeekPos, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// The back key acts like the return button and closes the picker.
    /// </summary>
    protected override void OnBackPressed()
    {
        if (_view && _view.ic_Return)
        {
            _view.ic_Return.onClick.Invoke();
            return;
        }
        base.OnBackPressed();
    }
}
