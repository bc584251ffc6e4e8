/*
 * Drives one cell of the stage scroll list. A row instance, recognised by its object name,
 * receives its row index and sends each book in BookArray a stage number. Each book then sets its
 * sprite, button, stars and pen from LevelMain's current stage and stored score, and a click on an
 * unlocked book records it as the chosen stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMainStage : MonoBehaviour
{
    private const string Book_NO = "twd_56";
    private const string Book_Green = "twd_55";
    private const string Book_Orange = "twd_54";
    private const int String_1506 = 1506;        
    public GameObject StageNoOpen;
    public Button StageNoOpenButton;
    public Text StageNoOpenText;

    [Header("書本")]
    public Button BookButton;
    public Image BookImage;
    public Text BookStage;
    public GameObject BookPen;

    [Header("群組")]
    public GameObject[] BookArray = new GameObject[10];  //關卡陣列
    public GameObject[] BookStar = new GameObject[3];

    [Header("Debug")]
    public int MyScrollIdx = new int();
    public int MyStage = new int();
    private int PlayerStage = new int();

    private void Awake()
    {
    }

    /// <summary>
    /// Stages beyond the current one get the locked sprite and a disabled button.
    /// </summary>
    void SetBook(int idx)   //依資料設定宣告的按鈕的顯示
    {
        MyStage = idx;
        PlayerStage = LevelMain.Instance.GetPlayerNowStage;

        if (MyStage > PlayerStage)      // 大於已開放的關卡關閉按鈕
        {
            BookButton.enabled = false;
            BookImage.LoadSprite(Book_NO);
        }
        else
        {
            // Recycled cells are called again, so the listener of an earlier call is removed first.
            BookButton.onClick.RemoveListener(BtnClick);
            // Colour alternates every ten stages: 1 to 10 green, 11 to 20 orange, 21 to 30 green
            // again.
            if ((MyStage - 1) / 10 % 2 == 0)
            {
                BookButton.enabled = true;
                BookButton.onClick.AddListener(BtnClick);
                BookImage.LoadSprite(Book_Green);
            }
            else
            {
                BookButton.enabled = true;
                BookButton.onClick.AddListener(BtnClick);
                BookImage.LoadSprite(Book_Orange);
            }
        }

        // This lookup can store a placeholder entry when MyStage is the current stage.
        int star = LevelMain.Instance.GetStageScoreData(MyStage).star;
        // Turns on the first star objects and off the rest, so 2 stars light indices 0 and 1.
        for (int i = BookStar.Length - 1; i >= 0; i--)
        {
            if (i <= star - 1)
            {
                BookStar[i].SetActive(true);
            }
            else
            {
                BookStar[i].SetActive(false);
            }
        }
        BookStage.text = MyStage.ToString();
        // The pen marks the current stage only.
        if (MyStage == PlayerStage)
            BookPen.SetActive(true);
        else
            BookPen.SetActive(false);
    }

    void ScrollCellIndex(int idx)
    {
        PlayerStage = LevelMain.Instance.GetPlayerNowStage;
        // Only the object with this exact name acts as a row; other instances ignore the message.
        if ("A04_level (1)(Clone)" == name)
        {
            MyScrollIdx = idx;                                          // 紀錄捲軸處於第幾個位置
            for (int i = 0; i < BookArray.Length; i++)                 // 給書本資料
            {
                // Row idx holds stages idx*10+1 to idx*10+10, so row 2 gives 21 to 30.
                BookArray[i].SendMessage("SetBook", (MyScrollIdx * 10) + i + 1);
            }

            // With OpenStage 50, rows 5 and above show the closed overlay with their stage range.
            if (LevelMain.Instance.GetOpenStage / 10 <= idx)
            {
                StageNoOpen.SetActive(true);
                StageNoOpenButton.onClick.AddListener(StageNoOpenPress);
                StageNoOpenText.text = string.Format(R_String.Get(String_1506), (idx * 10) + 1, (idx * 10) + 10);
            }
            else
            {
                StageNoOpen.SetActive(false);
            }
        }
    }

    void BtnClick()
    {
        // The lock is checked again, and no stage is chosen unless the player state is NotPlaying.
        if (MyStage <= PlayerStage && LevelMain.Instance.GetPlayerState == PlayerState.NotPlaying)
        {
            AudioClipManager.Instance.PlaySound(AudioName.UIBtn_A);
            UIStation.Class<AboutLevelUI>().Show();
            LevelMain.Instance.GetPlayerChooseStage = MyStage;
        }
    }
    void StageNoOpenPress()
    {
        Debug.Log(string.Format("尚未開放 : {0} ~ {1}", (MyScrollIdx * 10) + 1, (MyScrollIdx * 10) + 10));
    }
}
