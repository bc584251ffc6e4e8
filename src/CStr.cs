/// <summary>
/// Keeps the client's user-facing text, format templates and image names as public static fields,
/// so callers read them directly with no instance or setup. Many arrays are positional lookup
/// tables whose index is a result or state code. Codes with no message are padded with
/// string.Empty, so inserting or removing an entry shifts every later code. Static initializers run
/// in textual order, and several fields are built from earlier ones, such as the group gathered
/// from the 100–104 strings and the icon arrays built from the picture names. No field is const or
/// readonly, so any caller can replace a value at runtime.
/// </summary>
public static class CStr {
	//----------------------------------------------------------
	// 角色建立
	//----------------------------------------------------------

	public static string[] CreateRoleResults = new string[] { string.Empty
															, "名字重複"
															, "名字不合法"
															, "伺服器遊戲人數已達上限"
															, "角色已創過"
															, "特殊帳號，無法創第2角色"
															, "中文名稱不得超過8個字"
															, "姓名只能是中文"
															, "暱稱有禁用字"
															, "自我介紹有禁用字"
															, "編輯個人資料成功"
															};

	// [遊戲核心狀態封鎖/無法進入] C45, C46, C47, C49, C50, C51
	public static string AccountLockedMsg = "[[[size=14]]]此帳號已被鎖，請帳號持有者透過客服專線：(02)5550-0123或官方網站線上客服了解鎖帳原因。";


	//----------------------------------------------------------
	// 一般網路斷線狀態
	//----------------------------------------------------------

	public static string NETWORK_BROKENMSG_100 = "與伺服器連線中斷";
	/// <summary>
	/// NETWORK_BROKENMSG_100 through _104 form a numbered series that NETWORK_BROKENMSG_002 also
	/// collects in the same order, so message 100 sits at index 0 and 104 at index 4.
	/// </summary>
	public static string NETWORK_BROKENMSG_101 = "連線卻不登入";
	public static string NETWORK_BROKENMSG_102 = "檔案檢查失敗";
	public static string NETWORK_BROKENMSG_103 = "檔案檢查無回應";
	public static string NETWORK_BROKENMSG_104 = "線路檢查無回應";
	/// <summary>
	/// Positional table indexed by disconnect code. Index 0 is empty, and the entry marked 2 asks
	/// the player to reconnect. Two later slots also hold string.Empty, so a lookup there yields
	/// blank text rather than an error. The blank lines inside the initializer only group entries
	/// and do not change any index.
	/// </summary>
	public static string[] NETWORK_BROKENMSG_001 = new string[] { string.Empty
																, "3次密碼錯誤"
																, "請重新連線或檢查FB帳號是否重覆登入。" 					//2
																, "版本錯誤"
																, "檔案錯誤"
																, "您因違反《一字答答》規範，該帳號目前無法登入。"                       //5
																, "Save檔人數已滿"

																, "已登入其他伺服器"
																, "SaveIndex已滿"
																, "網路接收錯誤"
																, "傳送buf overflow"
																, "鎖IP"

																, "連線已滿"
																, "chksum錯誤"
																, "儲存packet錯誤"
																, "未先觸發事件"
																, "重複觸發事件"

																, "Hold中觸發事件"
																, "接收莫名事件協定"
																, "MapNpc流水號錯誤"
																, "DataServer斷線"
																, "命令太頻繁"

																, "client版本檢查不對"
																, "client檔案檢查不對"
																, "線路檢查碼錯誤"
																, "玩家正常斷線"
																, "money重複登入"

																, "點數不夠"
																, "不合法帳號"
																, "Block流水號錯誤"
																, "角色暫時被鎖"
																, "角色不存在"

																, "觸發NPC,距離太遠"
																, "移動速度異常"
																, "不正常離線"
																, "觸發地塊超出範圍"

																, "更換分流"
																, "不能隨意登入組織戰分流"
																, "被GM斷線"
																, "自行更名或被GM更名成功，斷線後請重登"
																, "移動數度過快"

																, "不合法移動"
																, "回伺服器選單"
																, "此帳號要OB才能使用"
																, "被自己的同一帳號強登斷線"
																, "可以安心的再重登一次"

																, "目前伺服器擁擠中,請稍後再登入"
																, "IP不合法"
																, "移民斷線,請重登新伺服器"
																, "非封測限定帳號 , 請檢查是否輸入有誤"
																, "與檢驗伺服器中斷連線，請稍後再試"

																, "玩家註冊防盜碟成功"
																, "離線掛網啟動成功"
																, "保帳卡檢查登入的慣用IP不符"
																, "查無此帳號"
																, "連線已滿(幣商)"

																, "電話已解鎖,100秒未進入斷線"
																, string.Empty
																, "有登記電話鎖的帳號,有不同組IP同時登入"
																, "非慣用ip"
																, "IP不合法"

																, "時脈異常離開遊戲"
																, "一次命令數太多"
																, "Ap斷線"
																, "大陸版login result"
																, "圖形防外掛斷線"

																, "切換分流"
																, "按X正常離線"
																, "回角色大廳離線"
																, "系統維護離線"
																, "體驗時間已過"

																, "更換分流檢查碼錯誤"
																, "創角人數過多，請稍後重登"
																, "尚未取得封測資格，請密切注意官網消息"
																, "閒置過久"
																, "按F5送來的檢查碼錯誤"

																, string.Empty
																, "節目預備開始中，請重新登入。"
																, "正在移動到\n好友所在的伺服器.."
																};

	/// <summary>
	/// Built from fields declared above it. Static initializers run top to bottom, so moving this
	/// array above them would fill it with nulls. Each element takes the reference held at
	/// initialization, so reassigning NETWORK_BROKENMSG_100 later does not change index 0 here.
	/// </summary>
	public static string[] NETWORK_BROKENMSG_002 = new string[] { NETWORK_BROKENMSG_100
																, NETWORK_BROKENMSG_101
																, NETWORK_BROKENMSG_102
																, NETWORK_BROKENMSG_103
																, NETWORK_BROKENMSG_104
																};


	//----------------------------------------------------------
	//儲卡結果
	//----------------------------------------------------------
	public static string[] StoredResult = new string[] { "儲卡成功"
														, "卡片帳號或種類錯誤"
														, "失敗，密碼錯誤"
														, "失敗，已經用過"
														, "已經儲過開卡點"
														, "此種卡號只能儲一次"
														, "保帳卡還有效用,不能再儲"
														, "此伺服器非您的儲值限定伺服器"
														, "會員資料不完整"
														, "會員狀態不正常"
														, string.Empty
														, string.Empty
														, string.Empty
														, string.Empty
														, string.Empty
														, string.Empty
														, string.Empty
														, string.Empty
														, string.Empty
														, string.Empty
														, "龍幣點數不足"
														, string.Empty
														, "此帳號被鎖住"
														, "天空龍無此帳號"
														};

	//----------------------------------------------------------
	//電話解鎖結果
	//----------------------------------------------------------
	public static string[] PhoneLockMsg = new string[] { "此人沒有設定電話鎖,可以進入遊戲"
														, "請使用您綁定的電話號碼進行解鎖" 		//一般解鎖
														, "已經解鎖,可以進入遊戲"
														};

	//-----------------------------------------------------------
	//連線訊息
	//-----------------------------------------------------------
	public static string NET_CONNECT_FAILED = "連線失敗";
	/// <summary>
	/// The trailing run of spaces is part of the stored value, so the string is much longer than
	/// its three visible characters.
	/// </summary>
	public static string NET_CONNECTING = "連線中" + "                    ";
	/// <summary>
	/// The pieces join into one format template with a single placeholder; string.Format with 5
	/// gives 連線中 (已等待 5秒).
	/// </summary>
	public static string NET_CONNECTING_WAIT = "連線中" + " (" + "已等待 " + "{0}秒" + ")";
	public static string NET_DISCONNECT = "連線中斷";
	public static string NET_RECONNECT = "連線中斷，遊戲將關閉";
	public static string NET_CONNECT_TRY = "連線失敗，嘗試重新連線？";

	//-----------------------------------------------------------
	//禮物,報名錄音 - 結果
	//-----------------------------------------------------------
	public static string[] SendGiftMsg = new string[] { string.Empty
														, "成功"
														, "鑽石不足"
														, "禮物編號不存在"
														, "收禮者不存在"
														, "免費幣不足"
														, "資料庫ERROR"
														};

	/// <summary>
	/// Same layout as SendGiftMsg: index 0 is empty, success is at index 1, and the failures follow
	/// at 2 through 5.
	/// </summary>
	public static string[] SendSignUpMsg = new string[] {  string.Empty
														, "成功"
														, "失敗,重複報名"
														, "失敗,其他"
														, "收禮者不存在"
														, "免費幣不足"
														};

	/// <summary>
	/// Unlike the gift and sign-up tables, success here is at index 0, so codes for this table
	/// cannot be read with the same offset as SendGiftMsg.
	/// </summary>
	public static string[] SendEDITMsg = new string[] {  "成功"
														, "失敗,尚有歌曲審核中"
														, "失敗,未報名"
														, "失敗,其他"
														, "免費幣不足"
														};

	/// <summary>
	/// Success is at index 0, followed by three failure messages at 1 through 3, for four entries
	/// in all.
	/// </summary>
	public static string[] SendItemMsg = new string[] {  "成功"
														, "道具編號不存在"
														, "數量不足"
														, "收禮者不存在"
														};

	/// <summary>
	/// Three entries, with success at index 0.
	/// </summary>
	public static string[] SendFirstOpenMsg = new string[] { "成功"
														, "已領過"
														, "身上空間不足"
														};

	/// <summary>
	/// Index 0 is empty, success is at 1 and the cooldown message is at 2.
	/// </summary>
	public static string[] SendVoteMsg = new string[] {  string.Empty
														, "成功"
														, "CD時間尚未到"
														};

	//-----------------------------------------------------------
	//節目進場或狀態
	//-----------------------------------------------------------
	public static string[] stageStatus = new string[] { "未開啟"
														, "開啟等待"
														, "進行中(可進入)"
														, "進行中(不可進入)"
														, "暫停中"
														, "結束整理"
														};

	/// <summary>
	/// Index 0 is empty, entry succeeds at 1, and index 4 is the answer-failure message.
	/// </summary>
	public static string[] SignUPMsg = new string[] { string.Empty
														, "入場成功"
														, "失敗"
														, "目前無法入場"
														, "答題失敗"
														};

	//-----------------------------------------------------------
	//訊息
	//-----------------------------------------------------------
	public static string NET_DOWNLOAD_ERROR = "看來是破壞神在搗亂，請前往遊戲官方網站，重新登入遊戲 (No.{0})";
	/// <summary>
	/// Format template where {0} and {1} take the two message parts. The %0D%0A between them is a
	/// URL-encoded carriage return and line feed, which puts the parts on separate lines.
	/// </summary>
	public static string LineShareLink = "http://line.naver.jp/R/msg/text/? {0} %0D%0A {1}";

	public static string GAME_APP_CLOSE = "是否離開遊戲？";

	/// <summary>
	/// Offline-time labels by index: 0 is online and 1 is plain offline. Indices 2 to 4 take
	/// minutes, hours or days in {0}, and 5 is a fixed cap with no placeholder. For example,
	/// formatting index 3 with 4 gives 離線：4時.
	/// </summary>
	public static string[] HDSTR_0008 = new string[] { "在線上"
														, "離線"
														, "離線：{0}分"
														, "離線：{0}時"
														, "離線：{0}日"
														, "離線：99日+"
													};

	/// <summary>
	/// Same scheme without the online and offline entries: indices 0 to 2 take a count in {0} for
	/// minutes, hours and days, and index 3 is a fixed 99-day text with no placeholder.
	/// </summary>
	public static string[] HDSTR_0009 = new string[] { "{0}分鐘前"
														, "{0}小時前"
														, "{0}日前"
														, "99日前"
													};
	public static string HDSTR_0011 = "身上金幣不足";
	public static string HDSTR_0012 = "卡片不足，無法進化";
	public static string HDSTR_0013 = "鑽石不足";
	public static string HDSTR_0014 = "擴充成功";

	public static string HDSTR_0018 = "聯盟及對戰功能尚未開放，敬請期待！";
	public static string HDSTR_0023 = "請重新下載或更新最新版本";
	public static string HDSTR_0024 = "金幣不足";

	/// <summary>
	/// Index 0 is empty, so a zero code shows no text. Entries 4 and 9 contain \n, which breaks the
	/// message across lines.
	/// </summary>
	public static string[] LoginResult = new string[] { string.Empty /*0*/
														,"帳號已存在或密碼錯誤" /*1*/
														,"目前無法登入" /*2*/
														,"登入中，請稍待" /*3*/
														,"目前密室內過於擁擠\n請稍候再嘗試進入" /*4*/
														,"重覆登入" /*5*/
														, "帳號錯誤" /*6*/
														,"閒置過久"                     //7
														,"請更新App"                    //8
														,"您尚未登錄個人資訊。目前非個\n人資訊開放登錄時間，請於開放\n時間內進行登錄。"                  //9 
														, "帳號僅接受英數字及 @ _ . + - 符號" //10
														, "此帳號已有人登錄" //11
														, "帳號不存在" //12
														};

	/// <summary>
	/// Index 0 is the account-too-short message and index 1 the password-too-short message.
	/// </summary>
	public static string[] STR_AC_PW_ERROR = new string[] 
	{"帳號長度過短，請重新輸入",//0
	 "密碼長度過短，請重新輸入"//1
	};

	//---名稱
	public static string[] CreatCharacter013 = new string[] {string.Empty, 
															 "該名稱已有人使用，請重新輸入！",  //1
															 "名稱不合法",                         //2
															 string.Empty,                         //3
															  string.Empty,                         //4
															 ",",                         //5
															 "名稱長度不可超過7個字，請重新輸入！",
															 "球隊名稱重複",
															 "球隊名稱不合法" };

	//----名稱特殊字眼
	public static string[] NameCheckingStr = new string[] {
		                                                  string.Empty,// 0 通過				
														  "個人資料未完整填寫。",//1
														  "姓名輸入最少兩個字，請重新輸入。",//2
														  "姓名不得超過8個字"//3
														  };

	//YOUTUBE
	public static string CutSign = "凸";
	/// <summary>
	/// Element 0 takes the reference in CutSign when the class initializes, so CutSign must stay
	/// declared above this line. Reassigning CutSign later leaves this array unchanged.
	/// </summary>
	public static string[] CutSigns = new string[] { CutSign, "凸" };
	public static string HTMLLink1 = "http://wwww.youtube.com/watch?v=";
	public static string HTMLLink2 = "https://youtu.be/";
	/// <summary>
	/// Format template with {0} and {1} as two path segments; string.Format(PicLink, id, HQPic)
	/// ends the path with hqdefault.jpg.
	/// </summary>
	public static string PicLink = "https://i.ytimg.com/vi/{0}/{1}";
	public static string DefPic = "default.jpg";
	public static string HQPic = "hqdefault.jpg";
	/// <summary>
	/// Every suffix starts with &amp;, so it only fits after a URL that already has a query part,
	/// such as one built from HTMLLink1.
	/// </summary>
	public static string[] LinkType = new string[] { "&fmt=0", "&fmt=5", "&fmt=6", "&fmt=34", "&fmt=35", "&fmt=13", "&fmt=17", "&fmt=18", "&fmt=22", "&fmt=37" };

	//===============================
	//Skill
	//===============================
	public static string[] SkillItemTips = new string[] { "等級 {0} 開啟"
														,"等級 {0} 升級"
														,"此技能已達滿級"
														};
	public static string UpgradeSkillCostSupplyStr1 = "馬上來換";
	public static string UpgradeSkillCostSupplyStr2 = "補充鑽石";

	/// <summary>
	/// The \n splits the message into two lines.
	/// </summary>
	public static string PocketMoney_Str_1 = "無零用錢可領取\n請稍候片刻";
	public static string PocketMoney_Str_2 = "超出金幣上限無法領取";


	//===============================
	//   Chanllenge(好友過招)
	//===============================
	public static string WaitForAction = "連線中";
	public static string NotChanllengeMe = "不可以跟自己對戰";
	/// <summary>
	/// Five numbered rules joined with \n into one string. The [F7FA00]...[-] pairs are color tags
	/// around the fee amounts. The amounts are literal text, not placeholders.
	/// </summary>
	public static string ChanllengeRuleContent = "1.好友過招入場費由邀請方支付，好友接受邀請後才會扣入場費。"
												 + "\n" + "2.每日前兩次進行邀請入場費為[F7FA00]1680金幣[-]，第三次邀請後入場費則皆為[F7FA00]1鑽石。[-]"
												 + "\n" + "3.好友過招每場6題，答題時間10秒。"
												 + "\n" + "4.好友過招無勝利獎金。"
												 + "\n" + "5.為保有順暢的過招體驗，請好友雙方都要在網路暢通的狀態下進行過招喔！";
	public static string ChanllengeRuleTitle = "過招規則";
	public static string[] ChanllengeBtnName = new string[] { "返回" };

	public static string Diamond_inadequate1 = "入場費不足";
	/// <summary>
	/// The amount inside the color tags is literal text, so nothing is substituted here even though
	/// the neighbouring strings are templates.
	/// </summary>
	public static string Diamond_inadequate2 = "本次過招需支付[F7FA00]1680金幣[-]\n是否要使用[F7FA00]鑽石[-]兌換?";
	public static string Diamond_inadequate3 = "鑽石不足";
	/// <summary>
	/// Two-label arrays put the confirming label at index 0 and the cancel label at index 1;
	/// Diamond_inadequateBtnName1 keeps that order with a buy label.
	/// </summary>
	public static string[] Diamond_inadequateBtnName = new string[] { "使用", "取消" };
	public static string[] Diamond_inadequateBtnName1 = new string[] { "購買", "取消" };

	/// <summary> 
	///   [F7FA00]{0}[-] : 好友名字
	///   [F7FA00]{1}[-] : 入場費
	/// </summary>
	public static string ChanllengeFBTitle = "過招邀請";
	/// <summary>
	/// Format template: {0} takes the friend name and {1} the fee, each inside color tags, and the
	/// fee part starts on a new line.
	/// </summary>
	public static string ChanllengeFB = "是否邀請[F7FA00]{0}[-]進行過招?"+ "\n(需支付過招費[F7FA00]{1}[-])";
	/// <summary>
	/// ChanllengeFee and ChanllengeFeeCoin are bare unit words with no placeholder.
	/// </summary>
	public static string ChanllengeFee = "鑽";
	public static string ChanllengeFeeCoin = "金幣";
	/// <summary>
	/// {0} takes the friend name here, as it does in the refusal, no-response, invite, cancel and
	/// runaway messages below.
	/// </summary>
	public static string ChanllengeFBInvitation = "邀請中，請等待[F7FA00]{0}[-]回覆。";
	public static string ChanllengeFBOffline = "對方目前不在線上，快叫他上線吧!";
	public static string ChanllengeFBBattle = "對方目前正在對戰中，等他對戰結束再邀請他吧!";
	public static string ChanllengeFBRefusal = "[F7FA00]{0}[-]拒絕你的過招邀請。";
	public static string ChanllengeFB_NotEnterClassromm = "對方尚未進入教室";
	public static string ChanllengeFBRefusalAgain = "[F7FA00]{0}[-]剛剛已經拒絕了\n你的邀請，過個15秒再邀請看看吧！";

	/// <summary> 
	///   [F7FA00]{0}[-] : 好友名字
	/// </summary>
	public static string ChanllengeFBNotResponses = "[F7FA00]{0}[-]沒有回應你的邀請~";
	/// <summary>
	/// The concatenation puts the server-move warning on a second line after the invitation text.
	/// </summary>
	public static string ChanllengeFBInvite = "[F7FA00]{0}[-]邀請你和他過招!"
												 +"\n"+"(接受邀請將移動到好友所在的伺服器，網路不穩可能造成斷線。斷線就再次登入主動邀請好友吧！)";
	public static string ChanllengeFBCancel = "[F7FA00]{0}[-]已取消過招邀請。";
	public static string PlayerOfflineMessageTitle = "過招中斷";
	public static string PlayerOfflineMessage = "[F7FA00]{0}[-]\n在過招的途中落跑了！\n此次的過招不算~";
	
	/// <summary>
	/// As with the other two-label arrays, the accepting label is at index 0 and the declining one
	/// at index 1; the single-label arrays hold just one button.
	/// </summary>
	public static string[] ChanllengeFBInviteBtnName = new string[] { "邀請", "取消" };
	public static string[] ChanllengeFBAcceptedBtnName = new string[] { "接受", "拒絕" };
	public static string[] ChanllengeFBCancelBtnName = new string[] { "取消" };
	public static string[] ChanllengeFBDefineBtnName = new string[] { "確定" };

    /// <summary>
    /// Referenced by GiftIcon and RewardIcon below, so these names must stay declared above those
    /// arrays or the arrays would capture nulls.
    /// </summary>
    public static string GoldPic = "com_bk_037";
	public static string DiamondPic = "com_bk_038";
    public static string VoucherPic = "com_bk_075";
    public static string StarPointPic = "com_bk_085";

    /// <summary>
    /// Index 0 is empty, then gold is at 1, diamond at 2 and voucher at 3.
    /// </summary>
    public static string[] GiftIcon = new string[] { string.Empty
													, GoldPic
													, DiamondPic
                                                    , VoucherPic
            };

    /// <summary>
    /// Matches GiftIcon at indices 1 and 2, but index 3 is empty and the star-point picture is at
    /// 4, so the two tables differ from index 3 on.
    /// </summary>
    public static string[] RewardIcon = new string[] { string.Empty
													, GoldPic
													, DiamondPic
													,string.Empty
													,StarPointPic
													};

    /// <summary>
    /// Each row holds three strings: a picture name, then two numbers stored as text that a caller
    /// must parse before use.
    /// </summary>
    public static string[][] MidMission = new string[][] { new string[] { "com_bk_043", "259", "255"}  //蓋蓋子
                                            , new string[] { "com_bk_044", "421", "433" }  //加文字
                                            , new string[] { "com_bk_045", "263", "255" }};//蓋蓋子


    /// <summary>
    /// Same rows as MidMission with an extra row inserted at index 2, which moves the last row from
    /// index 2 to index 3.
    /// </summary>
    public static string[][] MidMission1 = new string[][] { new string[] { "com_bk_043", "259", "255"}  //蓋蓋子
                                            , new string[] { "com_bk_044", "421", "433" }  //加文字
                                            ,new string[]{"com_bk_086", "272", "273"}//位置2
                                            , new string[] { "com_bk_045", "263", "255" }};//蓋蓋子

    public static string[] DoublePic = new string[] { "com_bk_046", 
                                                       "com_bk_055" };



	
	
	//<<<---[商城自己發送取兌結果物品種類] --->>>>
	public static string[] SpecKind = new string[] { string.Empty, "尺寸", "顏色", "組合", "其他" };
	
	//<<<--- [商玩物品種類折扣及原價] --->>>>
	public static string[] SpecMsg = new string[] { "使用折扣點數，可折扣{0}元", "NT {0}元", "原價:NT {0} 元" };
	
#region
	public static string RUGamePic = "logo01";
#endregion

	/// <summary>
	/// One picture per stage state, aligned by index with the first five entries of stageStatus;
	/// states 2 and 3 share one picture, as do states 1 and 4.
	/// </summary>
	public static string[] StageStatePic = new string[] {  "icon_039"	//0未開啟
														, "icon_045"	//1開啟等待
														, "icon_040"	//2進行中(可進入)
														, "icon_040"	//3進行中(不可進入)
														, "icon_045"	//4暫停中
														};

	public static string StageTeamState = "icon_046";

	//====================================
	//        個人資料
	//====================================
#region
	//發票的項目
	public static string[] InvoiceType = new string[] { "二聯式電子發票"
														,"三聯式電子發票"
														,"發票捐贈"
														};


	//性別|姓名|生日|地區|單位|手機
	public static string[] EditMsg = new string[] { "性別"
														,"姓名"
														,"生日"
														,"地區"
														,"單位"
														,"手機"
														};
	/// <summary>
	/// Index 0 is empty, Taiwanese cities and counties fill 1 through 22, and five entries outside
	/// Taiwan follow at 23 through 27.
	/// </summary>
	public static string[] CityName = new string[] { string.Empty
														,"基隆市"
														,"臺北市"
														,"新北市"
														,"桃園市"
														,"新竹市"
														,"新竹縣"
														,"苗栗縣"
														,"臺中市"
														,"彰化縣"
														,"南投縣"
														,"雲林縣"
														,"嘉義市"
														,"嘉義縣"
														,"臺南市"
														,"高雄市"
														,"屏東縣"
														,"臺東縣"
														,"花蓮縣"
														,"宜蘭縣"
														,"澎湖縣"
														,"金門縣"
														,"連江縣"
														,"中國"
														,"香港"
														,"澳門"
														,"馬來西亞"
														,"新加坡"
														};
	/// <summary>
	/// Index 0 is empty, with twenty job names at 1 through 20.
	/// </summary>
	public static string[] JobName = new string[] { string.Empty
														,"學生"
														,"農林漁牧"
														,"教職人員"
														,"軍警消"
														,"公家機關"
														,"醫護人員"
														,"文字工作者"
														,"餐飲食品專業"
														,"美術設計專業"
														,"影視娛樂相關"
														,"商業及行政專業"
														,"資訊及通訊專業"
														,"法律與社會文化"
														,"機械操作及組裝"
														,"服務及銷售工作"
														,"營建及有關工作"
														,"家管"
														,"已退休"
														,"待業中"
														,"其他"
														};
	/// <summary>
	/// Index 0 is empty, with twelve signs at 1 through 12, starting from Aquarius.
	/// </summary>
	public static string[] StarName = new string[] { string.Empty
														, "水瓶座"
														, "雙魚座"
														,"牡羊座"
														,"金牛座"
														,"雙子座"
														,"巨蟹座"
														,"獅子座"
														,"處女座"
														,"天秤座"
														,"天蠍座"
														,"射手座"
														,"摩羯座"
														};
	/// <summary>
	/// Five entries, of which only indices 0 and 1 carry text; GS_QARes below has the same layout.
	/// </summary>
	public static string[] GSRes = new string[] { "成功"
														,"已加過"
														,string.Empty
														,string.Empty
														,string.Empty
														};
	public static string[] GS_QARes = new string[] { "成功獲得獎勵"
														,"已完成"
														,string.Empty
														,string.Empty
														,string.Empty
														};
	/// <summary>
	/// Index 0 is empty, and 1 and 2 name the two reward currencies.
	/// </summary>
	public static string[] RewardKind = new string[] { string.Empty
														,"星幣"
														,"星鑽"
														};

	/// <summary>
	/// One pipe-delimited string; splitting on | gives twelve tokens that alternate between a label
	/// with a parenthesised number and a hyphenated range, such as (886)台灣 followed by 9-10.
	/// Reading the tokens in pairs works only while every entry keeps both parts.
	/// </summary>
	public static string InternationalCode = "(886)台灣|9-10" +
											 "|(86)中國|6-11" +
											 "|(852)香港|6-11" +
											 "|(853)澳門|6-11" +
											 "|(60)馬來西亞|6-11" +
											 "|(65)新加坡|6-11";

#endregion
}
