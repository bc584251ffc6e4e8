using System;
using System.Collections.Generic;
/// <summary>
/// Holds one 16-bit counter per sign, indexed by 1-based sign ID.
/// </summary>
public class StaticSignCount
{
	ushort[]		m_Data;
	public StaticSignCount(int iCapacity)
	{
		int iset	= Math.Max(0, iCapacity);
		m_Data		= new ushort[iset];
		Clear();
	}

	public ushort[] Signs
	{
		get { return m_Data; }
	}

	/// <summary>
	/// 清除所有標記資料
	/// </summary>
	public void Clear()
	{
		Array.Clear(m_Data, 0 , m_Data.Length);
	}

	/// <summary>
	/// iIndex is 1-based. An index of 0 wraps to 65535 as a ushort and is ignored, as is any index
	/// past the capacity.
	/// </summary>
	public void Update(ushort iIndex , ushort iValue)
	{
		iIndex--;
		if( iIndex >= m_Data.Length )
		{	// 發生錯誤離開
			return;
		}
		m_Data[iIndex]	= iValue;

	}

	/// <summary>
	/// IDs of 0 or below return 0. There is no upper-bound check here, so the ID must be within the
	/// capacity.
	/// </summary>
	public ushort GetCount(int iSignID)
	{
		if( iSignID <= 0 )
		{
			return 0;
		}
		return m_Data[iSignID-1];

	}
}
/// <summary>
/// 玩家等級列表
/// </summary>
public class R_Lv
{
    public ushort   Lv;        // 等級
    public uint     Exp;       // 升等需要的經驗值
    public uint     Gold;      // 提升魅力提升的經驗值
    public byte     Cold;       // 耗冰度
    public byte     ADCold;     // 耗冰訊息
    public byte     ADKind;     // 耗冰訊息類別

    /// <summary>
    /// 取得最大等級
    /// </summary>
    /// <returns></returns>
    static public ushort GetMaxLv()
    {
        // This relies on the table being ordered by level, so the last row is the highest level.
        // An empty table gives 0.
        List<R_Lv> list = TableData.GetList<R_Lv>();
        return list.Count == 0 ? (ushort)0 : list[list.Count - 1].Lv;
    }

    /// <summary>
    /// 取得指定等級升級需要的經驗值
    /// </summary>
    /// <param name="Lv"></param>
    /// <returns></returns>
    static public uint GetExp(ushort Lv)
    {
        // 不會有人用0，第一個是1
        R_Lv data = TableData.GetData<R_Lv>(Lv + 1);
        // The experience needed to leave level Lv is stored on row Lv+1. At the top level there is
        // no next row, so this returns 0.
        return (data == null ? 0 : data.Exp);
    }

    /// <summary>
    /// 取得魅力提升會得到經驗值
    /// </summary>
    /// <param name="Lv"></param>
    /// <returns></returns>
    static public uint GetGold(ushort Lv)
    {
        // 不會有人用0，第一個是1
        R_Lv data = TableData.GetData<R_Lv>(Lv);
        return (data == null ? 0 : data.Gold);
    }

    /// <summary>
    /// 取得該等級的耗冰量
    /// </summary>
    /// <param name="Lv"></param>
    /// <returns></returns>
    static public byte GetCold(ushort Lv)
    {
        R_Lv data = TableData.GetData<R_Lv>(Lv);
        return (data == null ? (byte)0 : data.Cold);
    }

    /// <summary>
    /// 看廣告可獲得的冰度量
    /// </summary>
    /// <param name="Lv"></param>
    /// <returns></returns>
    static public byte GetADCold(ushort Lv)
    {
        R_Lv data = TableData.GetData<R_Lv>(Lv);
        return (data == null ? (byte)0 : data.ADCold);
    }

    /// <summary>
    /// 看廣告可獲得的冰度訊息
    /// </summary>
    /// <param name="Lv"></param>
    /// <returns></returns>
    static public byte GetADKind(ushort Lv)
    {
        R_Lv data = TableData.GetData<R_Lv>(Lv);
        return (data == null ? (byte)0 : data.ADKind);
    }
}
/// <summary>
/// 幸運轉盤的內容資料
/// </summary>
public class R_RouletteData
{
    public byte     Index;          // 色塊
    public byte     Kind;           // 獎勵類別
    public ushort   Nums;           // 獎勵數量
    public string   PicName;        // 圖片檔名
    public string   Name;           // 名稱
    public ushort   HitCMark;       // 命中後、判斷是否計算命中次數的flag
    public ushort   NumCMark;       // 命中後、所累計的命中次數、超過將flag SetOff
}
/// <summary>
/// 大地圖的資料
/// </summary>
public class R_BigMap
{
    public byte     Idx;            // 顯示編號-左側選單為由上而下
    public string   Name;           // 顯示名稱
    public string   PicName;        // 顯示的圖片檔名
    public byte     Page;           // 第幾頁
    public byte     Floor;          // 第幾層
    public byte     FixX;           // 主角的X座標差異
    public byte     FixY;           // 主角Y座標差異
    public byte     AnimKind;       // 動畫種類
    public string   Light;          // 光的视觉特效代号
    public uint     time;           // 光的视觉特效持续的时间
}
/// <summary>
/// R_Title
/// </summary>
public class R_Title
{
    public ushort ID;
    public uint Meili;
    public string Image;
    public byte Star;



    /// <summary>
    /// 依稱號ID傳回稱號資料
    /// </summary>
    /// <param name="titleID"></param>
    /// <returns></returns>
    static public R_Title GetData(ushort titleID)
    {
        // This indexes the list by position, not by the ID field, so row order must match titleID.
        return TableData.GetList<R_Title>()[titleID];
    }


    /// <summary>
    /// 依稱號ID傳回稱號圖片
    /// </summary>
    /// <param name="titleID"></param>
    /// <returns></returns>
    static public string GetImage(ushort titleID)
    {
        return GetData(titleID).Image;
    }


    /// <summary>
    /// 依魅力值傳回稱號資心
    /// </summary>
    /// <param name="meili"></param>
    /// <returns></returns>
    static public R_Title Meili_GetData(uint meili)
    {
        // The list must be sorted by ascending Meili. The scan stops at the first row the value
        // does not reach and keeps the last row it did reach. The result is null when meili is
        // below the first row.
        R_Title data = null;
        R_Title rtnData = null;

        List<R_Title> datas = TableData.GetList<R_Title>();
        for (int i = 0; i < datas.Count; i++)
        {
            data = datas[i];

            if (meili >= data.Meili)
            {
                rtnData = data;
            }
            else
            {
                break;
            }
        }

        return rtnData;
    }


    /// <summary>
    /// 依魅力值傳回稱號資心
    /// </summary>
    /// <param name="meili"></param>
    /// <param name="resultData">現有的等級</param>
    /// <param name="upgradeupData">下一級的資料</param>
    static public void Meili_GetData(uint meili,out R_Title resultData, out R_Title upgradeupData)
    {
        R_Title data = null;
        R_Title rtnData = null;

        List<R_Title> datas = TableData.GetList<R_Title>();
        for (int i = 0; i < datas.Count; i++)
        {
            data = datas[i];

            if (meili >= data.Meili)
            {
                rtnData = data;
            }
            else
            {
                // 傳出下一個稱號
                break;
            }
        }

        resultData = rtnData;
        // upgradeupData is the first row not yet reached. When every row is reached, it stays the
        // last row, the same as resultData. It is null for an empty table.
        upgradeupData = data;

    }   // Meili_GetData()


    /// <summary>
    /// 依魅力值稱號星等 
    /// </summary>
    /// <param name="meili"></param>
    /// <returns></returns>
    static public byte Meili_GetStar(uint meili)
    {
        R_Title data = Meili_GetData(meili);
        return ( data == null ? (byte) 0 : data.Star );
    }


    /// <summary>
    /// 依魅力值稱號LV  表
    /// </summary>
    /// <param name="meili"></param>
    /// <returns></returns>
    static public int Meili_GetLv(uint meili)
    {
        R_Title data = Meili_GetData(meili);
        // Three title IDs share one level, so this is ID/3 rounded up. For example, IDs 1 to 3
        // give 1 and ID 4 gives 2.
        return data == null ? 0 : data.ID / 3 + (data.ID%3 == 0 ? 0 : 1);
    }

    /// <summary>
    /// 依魅力值稱號詳細資料
    /// </summary>
    /// <param name="meili"></param>
    /// <param name="meiliStar">星星</param>
    /// <param name="meiliLv">等級</param>
    /// <param name="spriteName">icon</param>
    /// <param name="remainNeed">升到下一級還需要的魅力值</param>
    static public void Meili_GetDetail(uint meili, out byte meiliStar, out int meiliLv, out string spriteName, out uint remainNeed)
    {
        R_Title data;
        R_Title upgradeData;

        Meili_GetData(meili, out data, out upgradeData);

        if (data == null)
        {
            meiliStar = 0;
            meiliLv = 0;
            spriteName = string.Empty;
            remainNeed = 0;
        }
        else
        {
            meiliStar = data.Star;
            meiliLv = data.ID/3 + ( data.ID % 3 == 0 ? 0  :1 );
            spriteName = data.Image;
            // At the top title, upgradeData equals data, so the remaining requirement clamps to 0
            // instead of wrapping the unsigned value.
            remainNeed = upgradeData.Meili > meili ? upgradeData.Meili - meili : 0;
        }
    }
}
/// <summary>
/// 技能公式表
/// </summary>
public class R_SkillFormula
{
    public ushort ID;           // 程序代号
    public byte Number;	        // 公式編號
    public ushort ValA;         // A值
    public ushort ValB;         // B值
    public ushort ValC;         // C值
    public ushort ValD;         // D值
}
/// <summary>
/// 玩家 郵件附帶獎勵資訊
/// </summary>
public class MailBonus
{
    public byte RewardType;			// 類別
    public ushort ID;				// ID
    public uint Amount;	        	// 數量
}
/// <summary>
/// 郵件範本列表
/// </summary>
public class R_MailMsg
{
    public ushort ID;           // 流水號
    public string Title;        // 標題
    public string Content;      // 內文
    public string SpriteName;   // 圖片名稱
    public string SpriteName2;  // 背景圖片名稱
    public byte MessageID;

    /// <summary>
    /// The five slots start as null until the table loader fills them. IsReward and IsReward2 read
    /// slots 0 and 1 directly.
    /// </summary>
    public MailBonus[] MailBonus = new MailBonus[5];       // 獎勵列表


    static public R_MailMsg GetData(ushort id)
    {
        return TableData.GetData<R_MailMsg>(id);
    }


    public bool IsReward
    {
        get
        {
            return MailBonus[0].RewardType != 0;
        }
    }

    public bool IsReward2
    {
        get
        {
            return MailBonus[1].RewardType != 0;
        }
    }
}

/// <summary>
/// 伺服器時間判斷
/// </summary>
public class R_Time
{
    public ushort ID;           // 編號ID
    public ushort sYear;       // 開始年份  
    public byte sMonth;         // 開始月份
    public byte sDay;           // 開始日
	public byte sHour;          // 開始小時
    public byte sMinute;        // 開始分鐘

    public ushort eYear;       // 結束年份  
    public byte eMonth;         // 結束月份
    public byte eDay;           // 結束日
	public byte eHour;          // 結束小時
    public byte eMinute;        // 結束分鐘

	public byte Week;

}
public class R_Sound
{
    public byte ID;
    public string FileName;
    public R_Sound()
    {
    }
}
/// <summary>
/// Banner檔案表
/// </summary>
public class R_Banner
{
    public ushort ID;
    public byte Platform;		// 平台
    public uint RecordDate;		// 修改時間
    public byte Pos;			// 顯示位置
    public string SpriteName;	// 圖片名稱
    public uint DemandCount;	// 下載人數要求
    public byte HasIMEI;		// 僅限推廣機顯示
    public string CheckCode;	// 驗證碼
    public string Url;			// 跳轉連結
}
/// <summary>
/// 廣告檔案表
/// </summary>
public class R_AD
{
    /// <summary>
    /// Values repeat across the platform, condition, click and type groups. Compare values
    /// numerically within the field's own group, because ToString or a switch cannot tell the
    /// groups apart.
    /// </summary>
    public enum Options
    {
        iOS  		= 1,    // iOS
        Android	    = 2,    // Android

        // Condition
        每日首次登入    = 1,
        每次登入        = 2,
        複賽宣傳        = 3,
        複賽廣告        = 4,
        決賽宣傳        = 5,
        決賽廣告        = 6,
        // Click
        無點擊      = 0,    // 不可點
        前往活動情報站  = 1,    // 會到達活動情報站
        開啟連結        = 2,    // 開啟手機連結

        // Type
        無比賽  = 0,    // 非比賽期間
        複賽    = 1,    // 複賽期間
        決賽    = 2,    // 決賽期間

        無複賽      = 0,    // 無複賽
        未進行      = 1,    // 複賽未進行
        進行中      = 2,    // 複賽進行中
        未進行顯示  = 3,    // 複賽未進行顯示
        進行中顯示  = 4,    // 複賽進行中顯示
    }
    public byte ID;
    public Options Platform;		// 平台
    public Options Show;		// 顯示的判斷條件
    public ushort DaySign;		// 每日記錄微標
    public Options Click;		// 點擊產生的效果
    public string SpriteName;	// 廣告圖檔名稱
    public string Url;			// 連結網址
}
/// <summary>
/// FB Feed 資訊表
/// </summary>
public class R_FBFeed
{
    public ushort ID;                // 編號ID
    public string Caption;           // 簡述
    public string Content;           // 內容
    public string PictureUrl;       // 照片網址
}
/// <summary>
/// 年月日時資料表
/// </summary>
public class R_DateHour
{
    public ushort Year;			// 年
    public byte Month;			// 月
    public byte Day;			// 日
    public byte Hour;			// 時間
}
/// <summary>
/// 推播設定表
/// </summary>
public class R_Push
{
    public ushort ID;           // 編號ID
    public byte TimeID;         // 對應年月日起始時間Id
    public byte aheadMinute;    // 距離年月日多少分鐘提醒
    public string Message;      // 推播訊息
}
/// <summary>
/// R_Marquee
/// </summary>
public class R_Marquee
{
    public ushort ID;
    public string Content;

}
/// <summary>
/// 銀幣商城物品表
/// </summary>
public class R_ShopItem
{
    public byte ID;             // 流水號hex字樣亂數8碼
    public string ItemID;          // 商品代號
    public string ItemName;        // 商品名稱
    public string NTD;               // 價格 字串
    public uint Num;            // 購買數量
    public byte TipType;        // 金錢單位
    public string ItemPicName;     // 商品圖片檔名
    public byte DBMark;         // F網後台是否開啟攔截

    public byte ShowIndex;
}
/// <summary>
/// UI文字列表
/// </summary>
public class R_String
{
    public ushort ID;               // 流水號
    public string Text;             // 顯示文字

    static public string Get(int id)
    {
        R_String data;
        if (TableData.GetData(id, out data))
        {
            return data.Text;
        }
        return null;
    }
}
/// <summary>
/// 專有名詞表
/// </summary>
public class R_Term
{
    public byte ID;                 // 流水號
    public string Text;             // 顯示文字

    static public string Get(int id)
    {
        R_Term data;
        if (TableData.GetData(id, out data))
        {
            return data.Text;
        }
        return null;
    }
}
/// <summary>
/// 訊息提示表
/// </summary>
public class R_Message
{
    public ushort ID;           // 流水號
    public byte UIKind;         // 訊息跳出來的狀態
    public string Title;        // 標題
    public string Msg1;         // 訊息內文1
    public string Msg2;         // 訊息內文2
    public byte SoundID;


}
/// <summary>
/// R_City 都市類別表
/// </summary>
public class R_City
{
    public byte CityID;
    public string CityName;
}
/// <summary>
/// 都市類別表
/// </summary>
public class R_Country
{
    public ushort ID;
    public byte CityID;

    public string CountryName;
    public ushort CountryNum;
}
/// <summary>
/// 商城玩法介紹
/// </summary>
public class R_Introduction
{
    public ushort Index;			// 編號
    public string MainPageDes;		// 主頁顯示
    public byte PicCount;			// 玩法圖片數量

    public string Picture1;
    public string Picture2;
    public string Picture3;
    public string Picture4;
    public string Picture5;

    public byte IsVideoOpen;		// 行銷影片是否啟用
    public string Picture;			// 可玩性大	
    public string VideoURL;			// 千變萬化	
 

    public List<string> GetPicture
    {
        get
        {
            List<string> Pictures=new List<string>();
            string pic;
            for (int i=1;i<=PicCount;i++){
                // The field is looked up by name, so PicCount must be 0 to 5 and each PictureN
                // field must be non-null. Otherwise GetField or ToString fails.
                pic = GetType().GetField(string.Format("Picture{0}",i)).GetValue(this).ToString();
                Pictures.Add(pic);
            }
            return Pictures;
        }
    }



}
/// <summary>
/// 商品商品資訊
/// </summary>
public class R_Shop
{
    public ushort Index;			// 編號？				
    public string Name;				// 名稱					
    public string No;				// 識別碼				
    public byte Kind;				// 商品種類
    public uint Price;				// 價格					
    public uint OriginalPrice;		// 原價
    public ushort MaxDisCount;		// 最大尺優惠			
    public byte PersonBuyMax;		// 單人購買上限			
    public ushort SingalBuySign;	// 單人購入後紀錄標記
    public ushort AddYear;			// 販售開始時間-年
    public byte AddMonth;			// 販售開始時間-月		
    public byte AddDay;				// 販售開始時間-日		
    public byte AddHour;			// 販售開始時間-時		
    public byte AddMinute;			// 販售開始時間-分		
    public byte AddSecond;			// 販售開始時間-秒（未使用）	
    public byte AddWeek;			// 販售開始時間-星期		
    public byte Standard1;			// 尺寸1
    public byte Standard2;			// 尺寸2
    public ushort PictureName;		// 商品照片			
    public ushort ProductDes;		// 商品說明
    public ushort StockLimit;		// 商品限購數量			
    public ushort TotalBuySign;		// 整體限購後記錄標記		
    public byte SellNumIsOpen;		// 剩餘數量是否啟用		
    public byte LastSellNumIsOpen;	// 最後商品是否啟用		
    public byte LimitTimeIsOpen;	// 販售時間是否啟用
    public ushort EndYear;			// 販售截止時間-年
    public byte EndMonth;			// 販售截止時間-月
    public byte EndDay;				// 販售截止時間-日
    public byte EndHour;			// 販售截止時間-時
    public byte EndMinute;			// 販售截止時間-分
    public byte EndSecond;			// 販售截止時間-秒（未使用）
    public byte EndWeek;			// 販售截止時間-星期		
    public byte CouponSet;			// 優惠券
    public ushort CouponContend;		
    public byte CouponNum;		
    public byte PremiumsSet;		// 贈品
    public ushort PremiumsContend;		
    public byte PremiumsNum;
    public ushort ActID;			// 活動ID
    public ushort FBFeed;			// FB宣傳頁
    public byte GoodsEnable;		// 商品啟用狀態
}
/// <summary>
/// 商品規格表
/// </summary>
public class R_Standard
{
    public ushort Index;		// 編號
    public byte Kind;			// 種類
    public byte SpecCount;	    // 規格數量選單
    public string Format01;	    // 規格編號-01
    public string Format02;	    // 規格編號-02
    public string Format03;	    // 規格編號-03
    public string Format04;	    // 規格編號-04
    public string Format05;	    // 規格編號-05
    public string Format06;	    // 規格編號-06
    public string Format07;	    // 規格編號-07
    public string Format08;	    // 規格編號-08
    public string Format09;	    // 規格編號-09

    public List<string> GetStandard
    {
        get
        {
            List<string> Standard=new List<string>();
            string std;
            for (int i = 1; i <= 9;i++ ){
                // This always returns nine entries, whatever SpecCount holds. Renaming a Format0N
                // field breaks the lookup.
                std = GetType().GetField(string.Format("Format0{0}", i)).GetValue(this).ToString();
                Standard.Add(std);
            }
            return Standard;
        }
    }
}
/// <summary>
/// 商品圖片表
/// </summary>
public class R_ProductPic
{
    public ushort ID;
    public string MainPic;      // 主要圖片
    public string StagePic;     // 關卡圖片
    public string Pic1;         // 圖片1
    public string Pic2;         // 圖片2
    public string Pic3;         // 圖片3
    public string Pic4;         // 圖片4

    public List<string> GetPicList
    {
        get
        {
            List<string> Pictures = new List<string>();
            string pic;
            for (int i = 1; i <= 4; i++)
            {
                // This returns Pic1 to Pic4 only. MainPic and StagePic are not included.
                pic = GetType().GetField(string.Format("Pic{0}", i)).GetValue(this).ToString();
                Pictures.Add(pic);
            }
            return Pictures;
        }
    }

    static public R_ProductPic GetProductPic(int id)
    {
        R_ProductPic data;
        if (TableData.GetData(id, out data))
        {
            return data;
        }
        return null;
    }

}
/// <summary>
/// 商品優惠券明細表
/// </summary>
public class R_Cupon
{
    public ushort ID;					// 編號
    public string CuponName;			// 優惠券名稱
    public string CuponID;				// 認證碼
    public byte CuponContend;			// 優惠內容
    public byte FormFull;				// 折抵額度
    public byte BuyFullNum;			    // 訂單顧客購入幾件商品才可使用
    public uint NowFoldAmount;			// 累積商品購買量折扣
    public uint OfferTotal;			// 可折抵總額
    public byte PointMax;				// 可折抵點數
    public byte DiscountNum;			// 可折抵次數
    public byte CashVoucher;			// 現金抵用券
    public byte RestrictedNum;			// 限用次數
    public byte Sign;					// 是否開啟
    public byte OpenTime;								// 開啟時間是否啟用
    public byte LimitUsers;								// 人數限制
}
/// <summary>
/// 遊戲文字過濾
/// </summary>
public class R_Lock
{
    public ushort ID;
    public string Word;

    static public bool IsContains(string name)
    {
        List<R_Lock> list = TableData.GetList<R_Lock>();
        for (int i = 0; i < list.Count; ++i)
        {
            // This is a substring match, so a banned word anywhere inside the name counts.
            if (name.IndexOf(list[i].Word) >= 0)
            {
                return true;
            }
        }
        return false;
    }

}
/// <summary>
/// 常見問題資訊
/// </summary>
public class R_FAQ
{
    public ushort ID;


    public bool HasContentLabel;
    public byte Category;
    public string CategoryName;
    public string ContentLabel;
    public string Content;
    static public R_FAQ[][] Descriptions { get; set; }
}
/// <summary>
/// 服務聯絡資訊
/// </summary>
public class R_Donate
{
	public byte ID;
	public string Name;
	public string DonateCode;
}
/// <summary>
/// 排行榜列表訊息
/// </summary>
public class R_LeaderBoard
{
    public byte No;
    public string Title;
    public byte Kind;
    public byte ValueKind;
    public string ValueTitle;
    public string BoardIcon;
}
/// <summary>
/// 公告資訊表
/// </summary>
public class R_Bulletin
{
    public ushort ID;		// 編號
    public byte Platform;	// 平台
    public string PicName;	// 公告圖檔名
    public string Desc;		// 公告描述
    public byte LinkKind;	// 跳轉種類
    public string URL;		// 跳轉網址
}
public class R_Announcement
{
    public byte Id;             // 流水號通知訊息ID
    public byte Kind;           // 單次=0、每次=1
    public byte Open_hour;          // 開啟時間--小時
    public byte Open_min;           // 開啟時間--分
    public byte End_hour;           // 關閉時間--小時
    public byte End_min;            // 關閉時間--分
    public DateTime StartTime
    {
        get
        {
            // This is built on today's local date each time it is read. Open_hour must be 0 to 23
            // and Open_min 0 to 59, or the DateTime constructor throws.
            return new DateTime(DateTime.Now.Year , DateTime.Now.Month , DateTime.Now.Day , Open_hour ,Open_min , 0 );
        }
    }
    public DateTime EndTime
    {
        get
        {
            return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, End_hour, End_min, 0 );
        }
    }
}
/// <summary>
/// 影片廣告表
/// </summary>
public class R_VideoAD
{
    public byte Id;            // 流水號影片ID
    public byte Platform;       // 操作平台
    public string youtube;       // YOUTUBE 影片連結
    public byte LinkKind;        // 跳轉類別
    public string weburl;       // 跳轉連結
}
/// <summary>
/// 公告資訊表(包含選單/個別類在內的欄位)
/// </summary>
public class BoardVideoData
{
    public byte Id;         // 流水號公告ID
    public byte kind;       // 公告分類
    public uint CardID;         // 道具ID
    public string YoutubeLink;     // YOUTUBE 影片連結--影片資訊
    public string PlayLink;       // 玩法連結
    public string weburl;       // 跳轉連結
    public string PicName;      // 類別圖片檔名
    public byte LinkKind;       // 跳轉連結
}
/// <summary>
/// R_Gift
/// </summary>
public class R_Gift
{
    public byte Index;
    public byte CanSend;	
    public string GiftName;		
    public byte Kind;			
    public ushort Amount;		
    public ushort Charm;		
    public string IconName;		
    public byte SendLight;		
    public byte GetLight;		
	public ushort ItemNo;
    
    
    static public R_Gift GetData(byte id)
    {
        return TableData.GetData<R_Gift>(id);
    }
}
/// <summary>
/// 稱號需求
/// </summary>
public class R_Condition
{
    public byte No;
    public string Title;
    public string Contend;
    public string Icon;
    public byte LVNeed;
    public uint CharmNeed;
}
/// <summary>
/// 遊戲說明表
/// </summary>
public class R_GameInfomation
{
    public byte Index;		        // 流水號
    public string ActName;		    // 活動名稱

    public ushort signUPTimeSYY;    // 報名開始年份
    public byte signUPTimeSMM;      // 報名開始月份
    public byte signUPTimeSDD;      // 報名開始日期
    public byte signUPTimeSHH;	    // 報名開始時間
    public ushort signUPTimeEYY;    // 報名結束年份
    public byte signUPTimeEMM;      // 報名結束月份
    public byte signUPTimeEDD;      // 報名結束日期
    public byte signUPTimeEHH;      // 報名結束時間

    public ushort TicketTimeSYY;	// 驗票開始年份
    public byte TicketTimeSMM;      // 驗票開始月份
    public byte TicketTimeSDD;	    // 驗票開始日期
    public byte TicketTimeSHH;	    // 驗票開始時間
    public ushort TicketTimeEYY;	// 驗票結束年份
    public byte TicketTimeEMM;	    // 驗票結束月份
    public byte TicketTimeEDD;	    // 驗票結束日期
    public byte TicketTimeEHH;	    // 驗票結束時間

    public ushort TicketMark;		// 門票標記
    public byte TicketNum;          // 門票數量
    public ushort TicketMarkC;		// 道具卡標記
    public ushort TicketMarkC2;		// 道具卡標記2
    public ushort TicketMarkC3;		// 道具卡標記3
    public ushort TicketMarkC4;		// 道具卡標記4
    public string TicketTime;		// 體驗券時間
    public string Rule;			    // 條款內容
    public string PointNote;		// 積分說明
    public string WorksNote;		// 作品發表說明	
    public string LinkNote;		    // 聯絡資訊說明	
    public string MovieLink;		// 教學影片連結網址
    public string PropagandaPic;	// 宣傳照片檔名
    
    public uint signUPTimeS
    {
        get
        {
            // This gives the year digits followed by a two-digit month and a two-digit day. With
            // four-digit years, the numbers compare in calendar order. The hour field is not
            // included.
            return Convert.ToUInt32(signUPTimeSYY.ToString() + String.Format("{0:00}{1:00}", signUPTimeSMM, signUPTimeSDD));
        }
    }
    public uint signUPTimeE
    {
        get
        {
            return Convert.ToUInt32(signUPTimeEYY.ToString() + String.Format("{0:00}{1:00}", signUPTimeEMM, signUPTimeEDD));
        }
    }
    public uint TicketTimeS
    {
        get
        {
            return Convert.ToUInt32(TicketTimeSYY.ToString() + String.Format("{0:00}{1:00}", TicketTimeSMM, TicketTimeSDD));
        }
    }
    public uint TicketTimeE
    {
        get
        {
            return Convert.ToUInt32(TicketTimeEYY.ToString() + String.Format("{0:00}{1:00}", TicketTimeEMM, TicketTimeEDD));
        }
    }
}
/// <summary>
/// 娃娃列表
/// </summary>
public class R_Doll
{
    public ushort ID;						// 編號
    public string Name;						// 娃娃名稱
    public string SpriteName;				// 照片名稱
    public ushort EffectID;					// 特效編號
    public byte Style;						// 娃娃風格
    public string Caption;					// 標題
    public ushort NewSign;					// 是否為新娃娃
    public ushort NumKind1;					// 增益類別 
    public ushort NumMethod1;				// 增益方式
    public ushort NumValue1;				// 增益值
    public ushort NumKind2;					// 增益類別 
    public ushort NumMethod2;				// 增益方式
    public ushort NumValue2;				// 增益值
    public ushort NumKind3;					// 增益類別 
    public ushort NumMethod3;				// 增益方式
    public ushort NumValue3;				// 增益值
    public string Description;				// 道具描述
    public string Style_SpriteName
    {
        get
        {
            // Style is used as an array index, so it must stay within DollStyleSprite.
            return GlobalConst.DollStyleSprite[Style];
        }
    }
}
/// <summary>
/// 道具卡Table
/// </summary>
public class R_Item
{
    public ushort ID;				// 編號
    public string Name;				// 道具名稱
    public ItemKind Kind;			// 道具種類
    public string SpriteName;		// 照片名稱
    public string Description;		// 道具描述
    public bool CanSend;            // 可否送出
    public bool CanSell;            // 可否販賣
    public ushort SellGetGold;      // 販賣可得金幣數量
    public enum ItemKind
    {
        娃娃兌換券 = 1,
        免費送禮券 = 2,
        表情貼圖   = 3,
        特殊道具   = 4,

        金幣       = 98,
        鑽石       = 99,
    }
}
/// <summary>
/// 入場資訊
/// </summary>
public class R_admission
{
    public ushort Idx;
    public byte Platform;
    public byte Kind;
    public ushort Allow;
    public ushort End;
    public string Icon;
    public string Name;
    public string MNote;
    public string RNote;
    public string Notify;
    public byte RKind;
    public uint RewordNum;
    public string InstID;
    public string StoreLink;
    public string MovieLink;
    public string Pic;
    public byte QANo;
    public byte ShowIdx;
}
/// <summary>
/// 問答題目
/// </summary>
public class R_QA
{
    public ushort No;
    public byte Group;
    public byte Cate;
    public string Question;
    public string Ans1;
    public string Ans2;
    public string Ans3;
    public string Ans4;
}
/// <summary>
/// 選項 R_QA 的選項
/// </summary>
public class SelectionItem
{
    public int idx;
    public byte Cate;
    public string Sel;
}
/// <summary>
/// 扭蛋資訊
/// </summary>
public class R_Gacha
{
    public ushort No;					// 編號
    public string Name;				    // 名稱
    public byte Kind;					// 類型
    public string PicName;			    // 主圖片名稱
    public byte ShowIcon;			    // 是否顯示新品
    public ushort Amount;				// 數量
    public ushort StarItemID;			// 啟始卡牌ID
    public ushort EndItemID;			// 結束卡牌ID
    public byte LimitTimeIsOpen;		// 販售時間是否啟用
    public ushort AddYear;			    // 開始-年
    public byte AddMonth;				// 開始-月
    public byte AddDay;				    // 開始-日
    public byte AddHour;				// 開始-時
    public byte AddMinute;			    // 開始-分
    public ushort EndYear;			    // 截止-年
    public byte EndMonth;				// 截止-月
    public byte EndDay;				    // 截止-日
    public byte EndHour;				// 截止-時
    public byte EndMinute;			    // 截止-分
    public byte PriceKind;				// 價格種類
    public ushort Price;				// 價格
    public System.DateTime StartTime
    {
        get
        {
            // When no time limit is set, this returns default(DateTime), which is
            // DateTime.MinValue.
            if (LimitTimeIsOpen == 1)
                return new System.DateTime(AddYear,AddMonth, AddDay, AddHour, AddMinute, 0);
            else
                return new System.DateTime();
        }
    }
    public System.DateTime EndTime
    {
        get
        {
            if (LimitTimeIsOpen == 1)
                return new System.DateTime(EndYear,EndMonth, EndDay, EndHour, EndMinute, 0);
            else
                return new System.DateTime();
        }
    }
}
/// <summary>
/// 扭蛋內容資訊
/// </summary>
public class R_GachaContent
{
    public ushort No;			// 編號
    public byte FlagshipIdx;	// 旗艦限定
    public byte Kind;			// 卡牌種類
    public ushort ItemNo;		// 道具編號
    public string PicName;		// 卡牌圖片名稱
    public string ItemName;		// 道具名稱
    public ushort Amount;		// 數量
    public ushort TotalNumber;	// 總機率數
}
/// <summary>
/// 任務屬性表
/// </summary>
public class R_BarMission
{
    public byte No;             // 編號
    public byte Kind;			// 任務種類:1:每日累計任務 2:生涯累計任務
    public byte Act;			//     任務行為:1:投幣     2:滑貨口出品   3:下場兌換 4:簽到
    public ushort Mark;			// 累計標記
    public ushort MarkNum;		// 累計次數(目的)
    public ushort EndMark;		// 最終次數記錄標記
    public string PicName;		// 任務圖片名稱
    public string Desc;			// 任務描述
    public string Reward;		// 獎勵文敘
    public byte RewardKind;		// 獎勵類別:2:金幣 4:鑽石  5:經驗值
    public ushort RewardNum;	// 獎勵數量
}
/// <summary>
/// 遊戲廣告表
/// </summary>
public class R_MatchAD
{
    public byte ID;			// 流水號
    public string Url;		// 圖片網址
    public byte Sec;		// 出現秒數
    public string Content;	// 題目
    public string AnsA;		// 選項AA
    public string AnsB;		// 選項BB
    public string AnsC;		// 選項CC
    public string AnsD;		// 選項DD
}
/// <summary>
/// LIVE稱號表
/// </summary>
public class R_LIVEname
{
    public byte ID;			// 流水號
    public uint Point;		// 達到分數
    public string StringA;	// 永世
    public string StringB;	// 世界
    public string StringC;	// 王者

    /// <summary>
    /// This returns the 1-based position of the highest row whose Point is reached, scanning from
    /// the end. It falls back to 1 when no row is reached or the table is empty. The list is
    /// assumed to be ascending by Point.
    /// </summary>
    static public int GetIdx(uint Point)
    {
        List<R_LIVEname> List=TableData.GetList<R_LIVEname>();

        for (int i=List.Count-1;i>=0;i--){
            if (Point>=List[i].Point){
                return i+1;
            }
        }

        return 1;
        
    }

    static public string GetStringA(uint Point)
    {
        int Idx = GetIdx(Point);
        // The position from GetIdx is used as the table key, so row keys must equal their 1-based
        // positions.
        return TableData.GetData<R_LIVEname>(Idx).StringA;
    }

    static public string GetStringB(uint Point)
    {
        int Idx = GetIdx(Point);
        return TableData.GetData<R_LIVEname>(Idx).StringB;
    }

    static public string GetStringC(uint Point)
    {
        int Idx = GetIdx(Point);
        return TableData.GetData<R_LIVEname>(Idx).StringC;
    }
    
}


/// <summary>
/// 遊戲試煉
/// </summary>
public class R_Exam
{
    public byte ID;
    public string Quest;
    public byte WordIdx;
    public string SelWord;
}
/// <summary>
/// 遊戲設定
/// </summary>
public class R_Setting
{
    public byte ID;
    public ushort Val;
}
/// <summary>
/// 文字小遊戲
/// </summary>
public class R_WordGame
{
    public byte ID;
    public string Topic;
    public string Answer1;
    public string Answer2;
    public string Answer3;
    public string Answer4;
    public string Answer5;
    public string Answer6;
    public string Answer7;
    public string Answer8;
    public string Answer9;
    public string Answer10;
    public string Answer11;
    public string Answer12;
    public string Answer13;
    public string Answer14;
    public string Answer15;
    public string Answer16;
    public string Answer17;
    public string Answer18;
    public string Answer19;
    public string Answer20;
}
/// <summary>
/// 卡牌遊戲關卡
/// </summary>
public class R_CardGame
{
    public ushort ID;
    public byte GameType;
    public string StageName;
    public ushort Cost;
    public string StageRoll;
    public ushort StageTime;
    public byte StartPanel;
    public byte EndPanel;
    public ushort DaySignID;
    public ushort DaySignMaximum;
    public ushort ScoreD;
    public ushort ScoreC;
    public ushort ScoreB;
    public ushort ScoreA;
    public byte Special_1;	    // 特殊牌
    public byte Special_2;	    // 特殊牌
    public byte Special_3;	    // 特殊牌
    public byte Special_4;	    // 特殊牌
    public byte Special_5;	    // 特殊牌
    public byte Special_6;	    // 特殊牌
    public byte Special_7;	    // 特殊牌
}
/// <summary>
/// StageData
/// </summary>
public class R_Stage
{
    public ushort ID;
    public ushort PlayTimeMark;	// 累計標記
    public byte PlayTime;		// 關卡次數上限
    public byte GameKind;		// 關卡類別
    public byte TaskKind;		// 任務類別
    public byte LifeTime;		// 爐灰次數
    public ushort Time_Sec;		// 時間上限（s）
    public ushort TotalQuestion;// 需要答對題數
    public byte StarGet_1;		// 星數達成條件1
    public byte StarGet_2;		// 星數達成條件2
    public byte StarGet_3;		// 星數達成條件3
    public byte StarGet_4;		// 星數達成條件4
    public byte StarGet_5;		// 星數達成條件5
    public byte Q1_E1;			// 問題題1_選項1
    public byte Q1_E2;			// 問題題1_選項2
    public byte Q1_E3;			// 問題題1_選項3
    public byte Q1_E4;			// 問題題1_選項4
    public byte Reward_Kind_1;	// 第一組獎勵種類
    public ushort Reward_ID_1;	// 第一組獎勵ItemID
    public ushort Reward_Count_1;// 第一組獎勵數量
    public byte Reward_Chance_1;// 第一組獎勵機率
    public byte Reward_Kind_2;	// 第二組獎勵種類
    public ushort Reward_Count_2;// 第二組獎勵數量
    public ushort Reward_ID_2;	// 第二組獎勵ItemID
    public byte Reward_Chance_2;// 第二組獎勵機率
    public byte Reward_Kind_3;	// 第三組獎勵種類
    public ushort Reward_Count_3; // 第三組獎勵數量
    public ushort Reward_ID_3;	// 第三組獎勵ItemID
    public byte Reward_Chance_3;// 第三組獎勵機率
}
/// <summary>
/// 玩家等級權限設定
/// </summary>
public class R_Level
{
	public ushort LV;			//等級
	public uint Finish_EXP;		//完成累加需求經驗
}
