/*
 * Holds the scene references for the practice screen, which are set in the inspector and read by
 * ParticeUI.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_ParaticeArea : MonoBehaviour
{
    //Peace
    public GameObject[] Life = new GameObject[5];
    /// <summary>
    /// LeftWord, RightWord and MiddleWord are parallel by slot index.
    /// </summary>
    public GameObject[] LeftWord = new GameObject[9];
    public GameObject[] RightWord = new GameObject[9];
    public GameObject[] MiddleWord = new GameObject[9];

    //Text
    public Text StageNumber;
    public Text CorrectNumber;
    public Text RemainNumber;
    public Text TotalNumber;

    //music
    public AudioSource CountDownMusic;

    //CountDown
    public Text CountDownTime;

    //Life Point
    public GameObject DefaultLifeText;
    public GameObject NoLifeText;
    public GameObject UnLimitLifeText;
	public Image LifeBar;
    public GameObject LifeCountDown;

    //Debug
    public GameObject DebugButton;
}
