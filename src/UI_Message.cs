/*
 * Hosts the message dialog templates and shows one on request. Awake maps kind numbers to template
 * and parent-layer slots, with kinds 0 and 1 both using Message_01, and hides the templates and
 * the mask. SetDialog clones the template for dialog.UIKind once and reuses that clone afterwards.
 * It parents the clone under the layer for dialog.Layer, copies the template's transform and rect
 * layout, activates it, and hands the dialog to the clone's own IMessageDialog. The most recently
 * shown clone is exposed as activeObject.
 */
using System.Collections.Concurrent;
using UnityEngine;
using UnityEngine.UI;

public class UI_Message : MonoBehaviour, IMessageDialog
{
    [Header("UI")]
    public GameObject Message_01;
    public GameObject Message_02;
    public GameObject Message_03;
    public GameObject Message_04;
    public GameObject Message_05;
    public GameObject Message_06;
    public GameObject Message_07;

    [Header("UI 所在階層")]
    public Transform Message_01_Layer;
    public Transform Message_02_Layer;
    public Transform Message_03_Layer;
    public Transform Message_04_Layer;
    public Transform Message_05_Layer;
    public Transform Message_06_Layer;
    public Transform Message_07_Layer;

    [Header("UI 遮蔽畫面")]
    public Image ic_MaskBack;

    [Header("跑馬燈")]
    public GameObject ic_Marquee;
    public GameObject ic_MarqueeText;

    /// <summary>
    /// All three arrays are indexed by number, with the kind byte for templates and clones and the
    /// layer for parents. Awake fills slots 0 to 7.
    /// </summary>
    private GameObject[] _prefabs = new GameObject[10];
    private GameObject[] _clonePrefabs = new GameObject[10];
    private Transform[] _layerForms = new Transform[10];

    public GameObject activeObject { get; private set; }

    void Awake()
    {

        this._prefabs[0] = this.Message_01;
        this._prefabs[1] = this.Message_01;
        this._prefabs[2] = this.Message_02;
        this._prefabs[3] = this.Message_03;
        this._prefabs[4] = this.Message_04;
        this._prefabs[5] = this.Message_05;
        this._prefabs[6] = this.Message_06;
        this._prefabs[7] = this.Message_07; 


        this._layerForms[0] = Message_01_Layer;
        this._layerForms[1] = Message_01_Layer;
        this._layerForms[2] = Message_02_Layer;
        this._layerForms[3] = Message_03_Layer;
        this._layerForms[4] = this.Message_04_Layer;
        this._layerForms[5] = this.Message_05_Layer;
        this._layerForms[6] = this.Message_06_Layer;
        this._layerForms[7] = this.Message_07_Layer;


        for (int i = 0; i < _prefabs.Length; i++)
        {
            if (this._prefabs[i])
            {
                this._prefabs[i].SetActive(false);
            }
        }

        this.ic_MaskBack.enabled = false;
    }

    GameObject GetCloneObject(byte kind, int layer)
    {
        GameObject fromPrefab = this._prefabs[kind];
        GameObject clone;
        Transform to = _layerForms[layer];
        // One clone is cached per kind, so showing the same kind again reuses and repositions that
        // object instead of adding another copy.
        clone = _clonePrefabs[kind];

        if (!clone)
        {
            fromPrefab = this._prefabs[kind];
            clone = GameObject.Instantiate(fromPrefab);
            clone.SetActive(false);
            _clonePrefabs[kind] = clone;
        }

        // The clone is reparented on every call because the layer comes from the dialog,
        // separately from the kind.
        clone.transform.SetParent(to);

        // Transform and layout are copied from the template every time, so a reused clone starts
        // from the template's placement.
        clone.transform.localPosition = fromPrefab.transform.localPosition;
        clone.transform.localEulerAngles = fromPrefab.transform.localEulerAngles;
        clone.transform.localScale = fromPrefab.transform.localScale;
        // Making it the last sibling draws it above the other UI in that layer.
        clone.transform.SetAsLastSibling();
        RectTransform fromRect = fromPrefab.GetComponent<RectTransform>();
        RectTransform cloneRect = clone.GetComponent<RectTransform>();
        if (fromRect && cloneRect)
        {
            cloneRect.anchorMin = fromRect.anchorMin;
            cloneRect.anchorMax = fromRect.anchorMax;
            cloneRect.sizeDelta = fromRect.sizeDelta;
        }
        return clone;
    }

    public void SetDialog(MessageDialog dialog)
    {
        R_Message data = dialog.Data;
        GameObject messageObject = GetCloneObject((byte)dialog.UIKind, dialog.Layer);
        IMessageDialog messageDialog = messageObject.GetComponent<IMessageDialog>();
        // The clone is activated before SetDialog because Unity's StartCoroutine needs an active
        // object, and Message_03 and Message_06 start coroutines there.
        messageObject.SetActive(true);

        messageDialog.SetDialog(dialog);
        activeObject = messageObject;
    }
}
