/*
 * Inspector references for the advert screen's image and its two buttons, read by ADUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class ADUIPrefab : MonoBehaviour
{
    public RawImage ic_Image;
    public Button ic_Action;
    public Button ic_GoBack;
}
