/*
 * Drives a hidden debug overlay. One button reveals the debug UI and the FPS display, and other
 * buttons toggle panels, enter a stage or send a hand-built answer packet through PlayerControl.
 * ReflashField copies the current topic's stage, index and switch count from TopicData into the
 * input fields. ReflashData parses those fields into a private TopicDataPass, which the send
 * button transmits. Other code writes the debugMessage string, and Update copies it to the
 * on-screen Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DeBugData : MonoBehaviour
{

    private static DeBugData instance;
    public Button TheWorld;

    public GameObject DebugAll;
    public Button RunOpen;
    public Button RunClose;
    public GameObject Panel;

    public Button m10_11;
    public Button m10_12;
    public Button m10_13;

    public Button RData;
    public Button RField;

    TopicDataPass tdp;
    public Text DeText;


    public UInt16 stage;
    public byte index;
    public byte[] ans;
    public UInt16 topicMilScc;

    public Text DebugMessage;

    public GameObject DebugPanel;
    public Button DebugOpen;
    public Button DebugClose;

    public InputField InStage;
    public InputField CStage;
    public InputField CIndexl;
    public InputField CNumber;
    public InputField CTime;

    public bool debugMode;

    public string debugMessage;


    /// <summary>
    /// Looks in the loaded scene first. If no instance is found, it creates a hidden, unsaved
    /// GameObject and adds the component, so the getter returns a component even when the scene has
    /// none.
    /// </summary>
    public static DeBugData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<DeBugData>();
                if (instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    instance = obj.AddComponent<DeBugData>();
                }
            }
            return instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        this.tdp = new TopicDataPass();

        // Shows the whole debug tree and enables the ShowFPS component, which is looked up on this
        // same GameObject.
        TheWorld.onClick.AddListener(() =>
        {
            this.DebugAll.SetActive(true);
            debugMode = true;
            gameObject.GetComponent<ShowFPS>().enabled = true;
        });
        RunOpen.onClick.AddListener(() =>
        {
            Panel.SetActive(true);
        });
        RunClose.onClick.AddListener(() =>
        {
            Panel.SetActive(false);
        });
        m10_11.onClick.AddListener(() =>
        {
            PlayerControl.CurrentControl.Send_EnterStageID(1);
        });
        m10_12.onClick.AddListener(() =>
        {
            PlayerControl.CurrentControl.Send_TopicUserAns(this.tdp);
        });
        m10_13.onClick.AddListener(() =>
        {
            ReflashData();
        });
        DebugOpen.onClick.AddListener(() =>
        {
            this.OpenDebugPanel();
        });
        DebugClose.onClick.AddListener(() =>
        {
            this.CloseDebugPanel();
        });
        RData.onClick.AddListener(() =>
        {
            ReflashData();
        });
        RField.onClick.AddListener(() =>
        {
            ReflashField();
        });
    }

    void OpenDebugPanel()
    {
        DebugPanel.SetActive(true);
    }
    void CloseDebugPanel()
    {
        DebugPanel.SetActive(false);
    }

    void Update()
    {
        this.DebugMessage.text = this.debugMessage;
    }

    /// <summary>
    /// Each Parse throws on text that is not a number or does not fit its type, for example a stage
    /// above 65535. Every answer byte is set to 1, so a count of 3 gives ans {1, 1, 1}.
    /// </summary>
    void ReflashData()
    {
        tdp.stage = UInt16.Parse(CStage.text);
        tdp.index = Byte.Parse(CIndexl.text);
        int number = int.Parse(CNumber.text);
        tdp.ans = new byte[number];
        for (int i = 0; i < number; i++)
        {
            tdp.ans[i] = 1;
        }
        tdp.topicMilSec = UInt16.Parse(CTime.text);
    }
    void ReflashField()
    {
        this.CStage.text = TopicData.Instance.stageNumber.ToString();
        this.CIndexl.text = TopicData.Instance.topicIndex.ToString();
        this.CNumber.text = TopicData.Instance.switchPos.Length.ToString();
        // The time field gets a fixed 5000 instead of a value read from TopicData.
        this.CTime.text = "5000";
    }
}
