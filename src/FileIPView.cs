/*
 * Holds the dropdown, start and close buttons and HTTPS toggle that FileIPUI reads from the loaded
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileIPView : MonoBehaviour
{
    public Dropdown ic_Dropdown;
    public Button ic_Start;
    public Button ic_Close;
    public Toggle ic_SupportHttps;
}
