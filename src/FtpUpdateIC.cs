/*
 * Widget references for the loading screen: status text, percent label, progress bar, message
 * panel and update button.
 */
using UnityEngine;
using UnityEngine.UI;

public class FtpUpdateIC : MonoBehaviour
{
    [Header("Loading")]
    public GameObject GoLoading;
    public Text ic_LoadingText;
    public Text ic_Persent;
    public Slider ic_Bar;

    [Header("Message")]
    public GameObject GoMessage;
    public Button ic_Update;
}
