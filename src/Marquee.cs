/*
 * A scrolling banner: a singleton MonoBehaviour holds a first-in-first-out list of message
 * strings, and a coroutine started in Awake takes the head, fits a background to the text, places
 * it just beyond the right screen edge and slides it left each frame until it passes the left
 * edge, then removes it. Callers queue text with Run, or with RunMessageId, which looks up a table
 * row by id. A separate lazily created singleton copies every table row into records of Kind 2,
 * and collects server-supplied records in another list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Marquee : MonoBehaviour
{
    public static Marquee Instance;
    private Text _controlComponent;
    private Image _controlBackground;
    private RectTransform _controlBackground_To;
    private Vector3 _StartPos, _EndPos, _backgroundPos;
    private int _backgroundSideWidth = 0;
    public List<string> Messages = new List<string>();
    private void Awake()
    {
        Instance = this;
        // The argument is not used; children are always found by path.
        SetControlComponent(null);
    }
    public void SetControlComponent(Text component)
    {
        // A missing "Background" or "Background/Text" child makes Find return null and
        // GetComponent throw.
        _controlBackground = transform.Find("Background").GetComponent<Image>();
        _controlComponent = transform.Find("Background/Text").GetComponent<Text>();
        _controlBackground_To = _controlBackground.GetComponent<RectTransform>();
        InitControlConmponent(string.Empty);
        StartCoroutine(DoUpdate());
    }
    private void InitControlConmponent(string text)
    {
        if (!_controlComponent) return;
        int padding = Screen.width < 640 ? 160 : 0;
        _controlComponent.text = text;
        int w = (int)_controlComponent.preferredWidth;
        _StartPos = _controlBackground_To.anchoredPosition;
        // The start x is half the text width beyond the right edge, using integer division. For
        // example, Screen.width 800 and a 200-wide text give a start of 500 and an end of -500.
        _StartPos.x = Screen.width / 2 + padding + w / 2;
        _controlBackground_To.anchoredPosition = _StartPos;

        _EndPos = _StartPos;
        _EndPos.x = -Screen.width / 2 - padding - w / 2;
        if (string.IsNullOrEmpty(text))
        {
            // Empty text collapses the background to nothing.
            _controlBackground_To.sizeDelta = Vector2.zero;
        }
        else
        {
            _controlBackground_To.sizeDelta = new Vector2(_controlComponent.preferredWidth + 20,
                _controlComponent.preferredHeight + 20);
        }
    }
    private void PlayControlConmponent()
    {
        // The speed is 200 units per second, with each frame's step capped at about 6.7 units.
        _StartPos.x -= Mathf.Min(Time.deltaTime, 0.0333333351f) * 200;
        _controlBackground_To.anchoredPosition = _StartPos;
    }
    IEnumerator DoUpdate()
    {
        if (!_controlComponent) yield break;
        while (true)
        {
            if (Messages.Count <= 0)
            {
                yield return null;
            }
            else
            {
                InitControlConmponent(Messages[0]);
                do
                {
                    yield return null;
                    PlayControlConmponent();
                } while (_EndPos.x <= _StartPos.x);
                // The message is removed only after it finishes, so calls to Run during playback
                // queue behind it.
                Messages.RemoveAt(0);
                yield return 0;
            }
        }
    }
    public void Run(string message)
    {
        Messages.Add(message);
    }
    public int MessageCount { get { return Messages.Count; } }
    public static void RunMessageId(int id)
    {
        R_Marquee r_Marquee = TableData.GetData<R_Marquee>(id);
        // A missing row or empty content is ignored.
        if (r_Marquee == null || string.IsNullOrEmpty(r_Marquee.Content))
        {
            return;
        }
        // Instance is set in Awake, so this needs the banner object to exist.
        Instance.Run(r_Marquee.Content);
    }
}
public class MarqueeData
{
    public byte Kind;
    public string Content;
}
public class MarqueeControl
{
    private static MarqueeControl _instance;
    public int index = 0;
    public int s_index = 0;
    private MarqueeData marqueeData;
    private List<R_Marquee> R_marqueeList = new List<R_Marquee>();
    private List<MarqueeData> marqueeList = new List<MarqueeData>();//单机用
    public List<MarqueeData> S_MarqueeList = new List<MarqueeData>();//网游用

	private MarqueeControl()
	{
        InitMarquee();
	}
	public static MarqueeControl Instance
	{
		get
		{
			if (_instance == null)
			{
                // The first access builds the object and loads the table.
                _instance = new MarqueeControl();
			}
			
			return _instance;
		}
	}
    public List<MarqueeData> MarqueeList
    {
        get
        {
            return marqueeList;
        }
    }
    private void InitMarquee() //单机用配置跑马灯
    {
        R_marqueeList.Clear();
        marqueeList.Clear();
        S_MarqueeList.Clear();
        // The old list is replaced by the table's list.
        R_marqueeList = TableData.GetList<R_Marquee>();
        for (int i = 0; i < R_marqueeList.Count; i++)
        {
            marqueeData = new MarqueeData();
            marqueeData.Kind = 2;
            marqueeData.Content = R_marqueeList[i].Content;
            marqueeList.Add(marqueeData);
        }
    }
    public void SetServerSystemMessage(MarqueeData data)//网游用服务端发起跑马灯
    {
        if (data == null)
        {
            return;
        }
        // A null record is ignored, and duplicates are kept.
        S_MarqueeList.Add(data);
    }
}
