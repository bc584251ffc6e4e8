/*
 * Holds the logged-in player's profile, currency, level, and device and install flags; Update
 * fills them in one step from a login result. Setting ADVer or MovieVer compares the server's
 * version with one cached in PlayerPrefs. A new or missing version asks the server for fresh ad or
 * movie data, while a matching one rebuilds ADList or MovieList from strings that GS_ADData.Save
 * wrote earlier. GS_ADData turns one entry into a separator-joined string, and SetData parses it
 * back. GetStar maps a birth date to the star index used by CStr.StarName.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

//角色資料
public class PlayerData
{
	/// <summary>
	/// Only Update sets this; the property exposes no setter.
	/// </summary>
	private uint _CardID = 0;							// CardID of current login user
	private string _Name;								// Name
	private byte _Gender = 0;                           // gender
    private byte _CityID=0;                             // 城市

    private byte _Age = 0;                              // 年齡
    /// <summary>
    /// Created once and changed in place by SetBirthday and Update, so callers holding Birth see
    /// later changes.
    /// </summary>
    private R_Date _Birth = new R_Date();               // 生日
	private byte _Star = 0;							    // 星座	
    private byte _Unit = 0;                             // 所屬單位//職業
    private uint _Diamond = 0;							// Diamond
    private ulong _Gold = 0;							// Gold
	private ushort _Lv = 0;								// Level
	private uint _Exp = 0;								// Exp
	private Texture2D _PersonalImage;					// PersonalImage

    private byte _LoginWay = 0;                         // 登入管道
    private string _FacebookUserID;						// FacebookUserID
    private string _FacebookUserName;					// FacebookUserName
    private string _PhoneNumber;						// PhoneNumber
    private bool _PhoneIsTied;							// PhoneIsTied
    private ushort _ADVer = 0;
    private ushort _MovieVer = 0;

    //select/edit
    public StaticSign DollSign = new StaticSign(125); // 照照看 
	public List<GS_ADData> ADList = new List<GS_ADData>();           //廣告
    public List<GS_ADData> MovieList = new List<GS_ADData>();           //影片
    public StaticSign StaticSign = new StaticSign(500);		// Sign
    public StaticSignCount StaticSignCount = new StaticSignCount(4000);		//次數紀錄

    public bool IsBuyOpen = false;      //是否開啟購買功能
    /// <summary>
    /// Read through DirectLink, whose setter also notifies listeners.
    /// </summary>
    private string _directLink = null;  //客服連結通知
    public byte DepositBonus = 0;
    public bool IsDoorOpen = false;   //沉思小門測試.0,1..
    public byte ServerNo;
    public byte ServerFlow;
    
    public ushort ADVer
    {
        get { return _ADVer; }
        set
        {
            // A stored version of 0 counts as no cache. On a mismatch, the server is asked for ad
            // data with kind 1 and the new version is stored. On a match, the cached entries
            // TWD_AD_0 up to the count in TWD_AD_NUM are parsed and appended, and _ADVer keeps its
            // previous value. This needs PlayerControl.CurrentControl to exist.
            int reVer = PlayerPrefs.GetInt("TWD_AD_VER", 0);
            if (reVer == 0 || reVer != value)//重新要
            {
                PlayerControl.CurrentControl.Send_Ask_ADMOVIE(1);
                PlayerPrefs.SetInt("TWD_AD_VER", value);
                this._ADVer = value;
            }
            else
            {//將記憶體內廣告檢查
                int adCount = PlayerPrefs.GetInt("TWD_AD_NUM", 0);
                for (int i = 0; i < adCount; i++)
                {
                    string reAD = PlayerPrefs.GetString("TWD_AD_" + i, string.Empty);
                    // Empty or missing slots are skipped, so one gap does not stop the loop.
                    if (!string.IsNullOrEmpty(reAD))
                    {
                        GS_ADData data = new GS_ADData();
                        data.SetData(reAD);
                        ADList.Add(data);
                    }
                }
            }
        }
    }
    public ushort MovieVer
    {
        get { return _MovieVer; }
        set
        {
            // Same scheme as ADVer, but with movie keys and request kind 2, filling MovieList.
            int reVer = PlayerPrefs.GetInt("TWD_MOVIE_VER", 0);
            if (reVer == 0 || reVer != value)//重新要
            {
                PlayerControl.CurrentControl.Send_Ask_ADMOVIE(2);
                PlayerPrefs.SetInt("TWD_MOVIE_VER", value);
                this._MovieVer = value;
            }
            else
            {//將記憶體內廣告檢查
                int movieCount = PlayerPrefs.GetInt("TWD_MOVIE_NUM", 0);
                for (int i = 0; i < movieCount; i++)
                {
                    string reAD = PlayerPrefs.GetString("TWD_MOVIE_" + i, string.Empty);
                    if (!string.IsNullOrEmpty(reAD))
                    {
                        GS_ADData data = new GS_ADData();
                        data.SetData(reAD);
                        MovieList.Add(data);
                    }
                }
            }
        }
    }
    public string DirectLink
    {
        get { return _directLink; }
        set
        {
            _directLink = value;
            // Observers are notified only after the new link is stored, so they read the updated
            // value.
            CommonObject<ClientListener>.Object.Send(ClientObserver.GetDirectLink);
        }
    }
    public byte LoginWay
    {
        get { return _LoginWay; }
        set { _LoginWay = value; }
    }
    public uint CardID
	{
		get { return _CardID; }
	}
	public string Name
	{
		get { return _Name; }
		set { _Name = value; }
	}
	public byte Gender
	{
		get { return _Gender; }
		set { _Gender = value; }
	}

    public byte CityID
    {
        get { return _CityID; }
        set { _CityID = value; }
    }
    public string CityName
    {
        // Indexes CStr.CityName directly by the id, so the id must lie within that table.
        get { return CStr.CityName[(int)_CityID]; }
    }
    public byte Unit
    {
        get { return _Unit; }
        set { _Unit = value; }
    }

    public string AliasName
    {
        // Like CityName, the unit id is a direct index into CStr.JobName.
        get { return CStr.JobName[(int)_Unit]; }
    }
    
    public string PhoneNumber
	{
		// Hides the stored number until PhoneIsTied is true.
		get { return (PhoneIsTied) ? _PhoneNumber : string.Empty; }
		set { _PhoneNumber = value; }
	}

    public byte Age
    {
        get { return _Age; }
        set { _Age = value; }
    }

    public R_Date Birth
    {
        get { return _Birth; }
    }
    public void SetBirthday(ushort YY, byte mm, byte dd)
    {
        // Also recomputes Star from the new month and day, so the two agree after this call. An
        // invalid date stores 0.
        _Birth.Year = YY;
        _Birth.Month = mm;
        _Birth.Day = dd;
        _Star = GetStar(mm, dd);
    }
    public byte Star
    {
        get { return _Star; }
        set { _Star = value; }
    }
    public string StarName{
        // The star index, 0 when unset, is a direct index into CStr.StarName.
        get { return CStr.StarName[(int)_Star]; }
    }
   
   
	public bool PhoneIsTied
	{
		get { return _PhoneIsTied; }
		set { _PhoneIsTied = value; }
	}
	public Texture2D PersonalImage
	{
		get { return _PersonalImage; }
		set { _PersonalImage = value; }
	}
    private byte _DownloadAppValue = 0;
    public byte DownloadAppValue
    {
        get
        {
            int kindNum = 3;
            byte[] bitPos = new byte[] { 0, 1, 2 };
            byte[] osPos = new byte[] { 3, 4, 5 };
            byte[] chkNum = new byte[] { 1, 2, 3 };
            byte[] freeNum = new byte[] { 7, 8, 9 };
            for (int i = 0; i < kindNum; ++i)
            {
                // Checks bit positions 0, 1 and 2 in that order and returns 1, 2 or 3 for the
                // first one CommonFunction.GetBit reports as set. With none set, it also returns
                // 3.
                if (CommonFunction.GetBit(_DownloadAppValue, bitPos[i])) return chkNum[i];
            }
            return 3;
        }
        set
        {
            _DownloadAppValue = value;
        }
    }
    private byte _HasAppValue = 0;
    public byte HasAppValue
    {
        get
        {
            // The Get and OnceGet states of each app collapse to the same result: 1 for A, 2 for
            // B, 3 for C. Any other stored value gives 0.
            InstallStateType type = (InstallStateType)_HasAppValue;
            switch (type)
            {
                case InstallStateType.GetA_App_Android: 
                case InstallStateType.OnceGetA_App_Android: 
                    return 1;
                case InstallStateType.GetB_App_Android:
                case InstallStateType.OnceGetB_App_Android:
                    return 2;
                case InstallStateType.GetC_App_Android:
                case InstallStateType.OnceGetC_App_Android:
                    return 3;
                default: return 0;
            }
        }
        set { _HasAppValue = value; }
    }
  
    
    public string FacebookUserID
    {
       // Read live from FacebookClient rather than from a stored field.
       get { return FacebookClient.UserId; }

    }
    public string FacebookUserName
    {
        get { return FacebookClient.UserName; }

    }

    public void Update(PlayerLoginData result)
    {
        // Copies each field from the login result and hands the card id to ImageManageExtension.
        _LoginWay=result.LoginWay;
        _CardID = result.CardID;
        _Name = result.Name;
        _Gender = result.Gender;
        _CityID = result.CityID;
        _Age = result.Age;
        _Birth.Year = result.Birth.Year;
        _Birth.Month = result.Birth.Month;
        _Birth.Day = result.Birth.Day;
        _Star = result.Star;
        _Diamond = result.Diamond;
        _Gold = result.Gold;
        _Lv = result.Lv;
        _Exp = result.Exp;
        // Assigned through the setters rather than the fields, so applying a login can send ad and
        // movie requests or load the cached lists.
        ADVer = result.ADVer;
        MovieVer = result.MovieVer;
        ImageManageExtension.PlayerCardID = _CardID;
    }
    /// <summary>
	///	Star of specify Birthday
    ///  星座 1.水瓶 2.雙魚 3.牡羊, 4.金牛, 5.雙子, 6.巨蟹, 7.獅子, 8.處女, 9.天秤, 10.天蠍, 11.射手, 12.魔羯 (CStr.StarName)
	/// </summary>
	public static byte GetStar(byte month, byte day)
	{
		// Months or days out of range return 0. The date is packed as month*100+day; for example,
		// 25 March gives 325, which falls in 321 to 419 and returns 3. Literals such as 0121 are
		// plain decimal in C#. Days are not checked per month, so 31 February gives 231 and
		// returns 2. The last sign spans the year end, so its test covers 1221 to 1231 and 101 to
		// 120.
		if (month >= 1 && month <= 12 && day >= 1 && day <= 31)
		{
            int value = month * 100 + day;

            if (value >= 0121 && value < 0220)
                return 1; //1.水瓶
            if (value >= 0220 && value < 0321)
                return 2; //2.雙魚 
            if (value >= 0321 && value < 0420)
                return 3; //3.牡羊 
            if (value >= 0420 && value < 0521)
                return 4; //4.金牛 
            if (value >= 0521 && value < 0622)
                return 5; //5.雙子 
            if (value >= 0622 && value < 0723)
                return 6; //6.巨蟹 
            if (value >= 0723 && value < 0823)
                return 7; //7.獅子 
            if (value >= 0823 && value < 0923)
                return 8; //8.處女 
            if ((value >= 0923 && value < 1024))
                return 9; //9.天秤 
            if ((value >= 1024 && value < 1122))
                return 10; //10.天蠍
            if ((value >= 1122 && value < 1221))
                return 11; //11.射手 
            if ((value >= 1221 && value <= 1231) || (value >= 0101 && value < 0121))
                return 12;//12.魔羯 			
        }
		return 0;
	}
    public uint Diamond
    {
        get { return _Diamond; }
        set { _Diamond = value; }
    }
    public ulong Gold
    {
        get { return _Gold; }
        set { _Gold = value; }
    }
    public ushort Lv
    {
        get { return _Lv; }
        set { _Lv = value; }
    }
    public uint Exp
    {
        get { return _Exp; }
        set { _Exp = value; }
    }
    public uint LoginNum
    {
        get {return this.StaticSignCount.GetCount(1);}
    }
}

public class GS_ADData
{//確認廣告&創建檔案
    public byte idx;
    public byte platform;
    public byte ADkind;
    public ushort Sign;
    public string PName;
    public string Link;

    public void Save(byte kind)
    {
        // Joins the six fields with CStr.CutSign in the order SetData reads them. Kind 1 stores
        // under an ad key and any other kind under a movie key, both keyed by idx, which is why
        // the version setters look entries up by index from 0.
        string data = string.Format("{0}{6}{1}{6}{2}{6}{3}{6}{4}{6}{5}", idx, platform, ADkind, Sign,PName,Link, CStr.CutSign);
        if (kind == 1)
            PlayerPrefs.SetString("TWD_AD_" + idx, data);
        else
            PlayerPrefs.SetString("TWD_MOVIE_" + idx, data);
    }

    public void SetData(string dat)
    {
        // Splits on CStr.CutSigns and drops empty pieces. The first four pieces must be numeric
        // and fit their types. Link is assigned only when a sixth piece exists; otherwise it keeps
        // its earlier value.
        string[] subDat = dat.Split(CStr.CutSigns,StringSplitOptions.RemoveEmptyEntries);
        idx = System.Convert.ToByte(subDat[0]);
        platform = System.Convert.ToByte(subDat[1]);
        ADkind = Convert.ToByte(subDat[2]);
        Sign = Convert.ToUInt16(subDat[3]);
        PName = subDat[4];
        if (subDat.Length > 5)
            Link = subDat[5];
    }
}
