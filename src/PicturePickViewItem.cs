/*
 * Shows one row of four pictures in a looping picker list and lets the player pick one to upload.
 * ScrollCellIndex maps row idx to items idx*4 through idx*4+3 of the shared PicturePick list. It
 * builds each item's texture once from its bytes or file and marks those items active. Rows past
 * the loaded items ask PicturePick for more. Textures of inactive items about 96 items before or
 * after the row are destroyed, so only those near shown rows stay loaded. BroadcastUpdateItem
 * takes an item index and redraws this row only when the item lies in it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PicturePickViewItem : MonoBehaviour {
    /// <summary>
    /// Pictures per row; it sizes _pictures and drives every row-to-item index calculation.
    /// </summary>
    public const byte FIELD_NUM = 4;

    public RawImage ic_Picture1;
    public RawImage ic_Picture2;
    public RawImage ic_Picture3;
    public RawImage ic_Picture4;
    public Button ic_Button1;
    public Button ic_Button2;
    public Button ic_Button3;
    public Button ic_Button4;

    private int _idx;
    private PicturePick _picturePick;
    private List<PicturePickItem> _items;
    /// <summary>
    /// -1 means no row has been shown yet, so the first call skips the release pass.
    /// </summary>
    private int _firstIndex = -1;

    private RawImage[] _pictures = new RawImage[FIELD_NUM];

    private void ScrollCellIndex(int idx) {
        name = "Cell " + idx;
        _idx = idx;

        // Buttons and picture slots are wired on the first call only; later calls reuse the cached
        // list.
        if (_items == null) {
            _picturePick = CommonObject<PicturePick>.Object;
            _items = _picturePick.Items;
            ic_Button1.onClick.AddListener(() => { SelectPicture(0); });
            ic_Button2.onClick.AddListener(() => { SelectPicture(1); });
            ic_Button3.onClick.AddListener(() => { SelectPicture(2); });
            ic_Button4.onClick.AddListener(() => { SelectPicture(3); });
            _pictures[0] = ic_Picture1;
            _pictures[1] = ic_Picture2;
            _pictures[2] = ic_Picture3;
            _pictures[3] = ic_Picture4;
        }

        int firstIndex = idx * FIELD_NUM;
        // Rounds up: 9 items give 2 + 1 = 3 rows.
        int cell_count = _items.Count / FIELD_NUM + (_items.Count % FIELD_NUM == 0 ? 0 : 1);
        // A cell past the loaded items asks for more of the list and hides its pictures until the
        // items come.
        if (idx >= cell_count) {
            _picturePick.Send_GetList();
            for (int i = 0; i < _pictures.Length; i++) {
                _pictures[i].gameObject.SetActive(false);
            }
            return;
        }

        // Items of the row previously held by this cell lose their active flag before far textures
        // are checked, so they can be freed later.
        if (_firstIndex >= 0) {
            int farIndex;
            for (int i = 0; i < _pictures.Length; i++) {
                if (_firstIndex + i < _items.Count) {
                    _items[_firstIndex + i].isActive = false;
                }

                // FIELD_NUM * 24 is 96 items, so with firstIndex = 100 the slots at 4..7 and 196..199
                // are checked.
                farIndex = firstIndex + i - FIELD_NUM * 24;
                if (0 <= farIndex && farIndex < _items.Count && !_items[farIndex].isActive && _items[farIndex].Picture) {
                    DestroyImmediate(_items[farIndex].Picture);
                }

                farIndex = firstIndex + i + FIELD_NUM * 24;
                if (0 <= farIndex && farIndex < _items.Count && !_items[farIndex].isActive && _items[farIndex].Picture) {
                    DestroyImmediate(_items[farIndex].Picture);
                }
            }
        }

        _firstIndex = firstIndex;

        PicturePickItem item;
        PicturePickItem default_item = null;
        bool isValidatePath;
        // Slots past the end of the list share one default item, created on first need.
        for (int i = 0; i < _pictures.Length; i++) {
            if (firstIndex + i < _items.Count) {
                item = _items[firstIndex + i];
                _items[firstIndex + i].isActive = true;
            } else {
                if (default_item == null) {
                    default_item = new PicturePickItem();
                }
                item = default_item;
            }

            isValidatePath = true;
            // On iPhone an item counts as loadable only with bytes in memory; elsewhere only with
            // a non-empty file path.
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                if (item.FileBytes == null) {
                    isValidatePath = false;
                }
            } else if (string.IsNullOrEmpty(item.FilePath)) {
                isValidatePath = false;
            }

            if (!isValidatePath) {
                _pictures[i].texture = null;
                _pictures[i].gameObject.SetActive(false);
                continue;
            }

            // The texture is cached on the item. File bytes are read only when none are held and
            // the file exists. LoadImage resizes the zero-size texture to the image.
            if (!item.Picture) {
                Texture2D picture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
                string filePath = item.FilePath;
                if (item.FileBytes == null && File.Exists(filePath)) {
                    item.FileBytes = File.ReadAllBytes(filePath);
                }

                if (item.FileBytes != null) {
                    picture.LoadImage(item.FileBytes);
                }
                item.Picture = picture;
            }

            _pictures[i].texture = item.Picture;
            _pictures[i].gameObject.SetActive(true);
        }
    }

    private void SelectPicture(int index) {
        // Row 2, slot 3 gives item 2 * 4 + 3 = 11.
        int i = _idx * FIELD_NUM + index;
        string filePath = _items[i].FilePath;
        _picturePick.UploadPlayerPicture(filePath, i);
        _picturePick.CloseUI();
    }

    private void BroadcastUpdateItem(int idx) {
        // Item 11 lies in row 11 / 4 = 2.
        idx = idx / FIELD_NUM;
        if (_idx == idx) {
            ScrollCellIndex(idx);
        }
    }
}
