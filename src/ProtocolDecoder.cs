/*
 * Decodes server packets for the client: in Awake the component takes PlayerControl from its own
 * GameObject, caches its PlayerData and PlayerPacket, clears the packet's callbacks and binds one
 * handler to each (main, sub) protocol pair. PlayerPacket then calls the handler for each arriving
 * message. Handlers with a body read fields with DecodeUInt8/16/32/64 and DecodeString in the
 * exact order the server writes them, so reading one field too many or too few shifts every later
 * read. They pass the results to singletons such as Login, ExamManager, LevelMain and GManager, or
 * broadcast them through ClientListener. Login is split over two messages: 1-1 sets
 * _IsLoginResponsed, and 1-4 clears it and starts the LoginCallback coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using Debug = UnityEngine.Debug;

// [Network Data] 伺服器處理客戶端訊息
#region Protocol
/// <summary>
/// ProtocolDecoder.cs：協議碼解碼
/// 位置：
///     PlayerControl.cs -> ProtocolDecoder.cs (Exam_Classic_All -> Scripts -> Control -> ProtocolDecoder.cs)
/// 使用環境：
///      當前場景
/// 功能：
///     處理收到的協議碼負責都在這邊。
/// </summary>
public class ProtocolDecoder : MonoBehaviour 
{
    /// <summary>
    ///  單例物件
    /// </summary>
    private static ProtocolDecoder _instance = null;


    /// <summary>
    ///  玩家控制腳本
    /// </summary>
    private PlayerControl _control = null;

    /// <summary>
    ///  資料接收緩衝區
    /// </summary>
    private StringBuilder _rcvContent = new StringBuilder();

    /// <summary>
    /// PlayerData taken from PlayerControl in Awake and used by the player-data handlers and
    /// LoginCallback. Some handlers reach player data through PlayerControl.CurrentControl instead
    /// of this cached reference.
    /// </summary>
    private PlayerData _controlData;

    /// <summary>
    ///  伺服器回應時間
    /// </summary>
    private const float SERVER_RESPOND_TIME = 20.0f;
    /// <summary>
    /// Server time from the last 1-5 message. Until the first one arrives it holds
    /// default(DateTime), whose Hour is 0, so the first update fires GSTimeUpdate unless the server
    /// hour is also 0.
    /// </summary>
    private System.DateTime vServerUpdateTime;

    /// <summary>
    /// Set by 1-1 whatever the result, and cleared by 1-4 when it starts LoginCallback. A 1-4 with
    /// no 1-1 before it updates the login state but does not start the coroutine.
    /// </summary>
    private bool _IsLoginResponsed = false;

    /// <summary>
    /// Runs for 2-5 with kind 2. It disconnects, turns off the connect loading indicator, and shows
    /// dialog 6 with CommonFunction.OpenGameStoreUrl as its callback.
    /// </summary>
    private void ShowMessage_AppStoreUpdate()
    {
        // The connection is dropped before the dialog appears, so the player can only go on
        // through the dialog's callback.
        _control.Network.DoDisconnect();
        CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
        MessageDialog.Show(
            6,
            CommonFunction.OpenGameStoreUrl,
            null, null);
    }
    /// <summary>
    /// Runs for 2-5 with kind 1. The steps match ShowMessage_AppStoreUpdate, but the dialog uses
    /// text CStr.HDSTR_0023 and its callback restarts the game.
    /// </summary>
    private void ShowMessage_FileUpdate()
    {
        _control.Network.DoDisconnect();
        CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
        MessageDialog.Show(
         CStr.HDSTR_0023,
         CommonFunction.RestartGame,
         null, null);
    }

    /// <summary>
    /// Assigned once in Awake from PlayerControl. Every registration and every Decode call goes
    /// through it, so it must be set before SetUpAllReceiveProtocol runs.
    /// </summary>
    private PlayerPacket PlayerPacket
    {
        get;
        set;
    }

    /// <summary>
    ///  喚醒函式
    /// </summary>
    void Awake()
    {
        // PlayerControl must sit on the same GameObject. It is fetched first because the next two
        // lines read its PlayerData and PlayerPacket.
        _control = gameObject.GetComponent<PlayerControl>();
        _controlData = _control.PlayerData;
        PlayerPacket = _control.PlayerPacket;
        // Clearing before registering leaves only the callbacks added by SetUpAllReceiveProtocol
        // on this PlayerPacket.
        PlayerPacket.ClearProtocolEvent(); //清空所有事件
        SetUpAllReceiveProtocol();        // 初始化接收協議
    }

    /// <summary>
    /// 摧毀函式
    /// </summary>
    private void OnDestroy()
    {
        //清空資料
        _rcvContent.Remove(0, _rcvContent.Length);

        // After OnDestroy both references are null, so no handler may run on this instance
        // afterwards. Protocol_System_1, for example, calls _rcvContent.Remove.
        _control = null;
        _rcvContent = null;
    }

    /// <summary>
    ///  實體化
    /// </summary>
    public static ProtocolDecoder Instance
    {
        // Resolved lazily from PlayerControl.CurrentControl's GameObject and cached in the static
        // field. If that object has no ProtocolDecoder, GetComponent returns null and the next
        // access tries again.
        get
        {
            if (_instance == null)
                _instance = PlayerControl.CurrentControl.GetComponent<ProtocolDecoder>();
            return _instance;
        }
    }

    #endregion

    #region 接收協議碼

    /// <summary>
    /// 設定所有接收到的協議的對應方法
    /// </summary>
   
    public void SetUpAllReceiveProtocol()
    {
        #region 登入遊戲

        // S:1-1-X 登入成功與否
        PlayerPacket.AddProtocolCallback(1, 1, Protocol_Login_1);
        // S:1-2-X 帳號ID重複資料
        PlayerPacket.AddProtocolCallback(1, 2, Protocol_Login_2);
        // S:1-3-X 開設新玩家
        PlayerPacket.AddProtocolCallback(1, 3, Protocol_Login_3);
        // S:1-4-X 開設新玩家確認消息
        PlayerPacket.AddProtocolCallback(1, 4, Protocol_Login_4);
        // S:1-5-X 伺服器時間更新
        PlayerPacket.AddProtocolCallback(1, 5, Protocol_Login_5);
        // S:1-6-X 心跳確認
        PlayerPacket.AddProtocolCallback(1, 6, Protocol_Login_6);
        // S:1-7-X 轉入其他伺服器帳號登入 = 課堂使用
        PlayerPacket.AddProtocolCallback(1, 7, Protocol_Login_7);
        // S:1-8-X 
        PlayerPacket.AddProtocolCallback(1, 8, Protocol_Login_8);

        // S:1-11-X 綁定帳號手機號碼反應
        PlayerPacket.AddProtocolCallback(1, 11, Protocol_Login_11);
        // S:1-12-X 綁定帳號驗證碼反應
        PlayerPacket.AddProtocolCallback(1, 12, Protocol_Login_12);
        // S:1-13-X 綁定帳號成功
        PlayerPacket.AddProtocolCallback(1, 13, Protocol_Login_13);

        // Main 1, sub 17 carries ad and movie lists, or a single direct link, and is handled by
        // Protocol_Login_17.
        PlayerPacket.AddProtocolCallback(1, 17 , Protocol_Login_17);
        #endregion

        #region 系統訊息

        // S:2-1-X 中斷連線通知
        PlayerPacket.AddProtocolCallback(2, 1, Protocol_System_1);
        // S:2-2-X 服務器資訊
        PlayerPacket.AddProtocolCallback(2, 2, Protocol_System_2);
        // S:2-3-X 伺服器IP
        PlayerPacket.AddProtocolCallback(2, 3, Protocol_System_3);
        // S:2-4-X 伺服器流行編號訊息
        PlayerPacket.AddProtocolCallback(2, 4, Protocol_System_4);
        // S:2-5-X 伺服器讀取公告檔
        PlayerPacket.AddProtocolCallback(2, 5, Protocol_System_5);
        // S:2-6-X 設定大廳背景圖
        PlayerPacket.AddProtocolCallback(2, 6, Protocol_System_6);
        // S:2-7-X 跑馬燈傳送字串
        PlayerPacket.AddProtocolCallback(2, 7, Protocol_System_7);
        // S:2-8-X 跑馬燈傳送編碼
        PlayerPacket.AddProtocolCallback(2, 8, Protocol_System_8);

        // S:2-9-X Server訊息　對話框
        PlayerPacket.AddProtocolCallback(2, 9, Protocol_System_9);
        // S:2-10-X MsgBox訊息確認後開啟遊戲商城
        PlayerPacket.AddProtocolCallback(2, 10, Protocol_System_10);
        // S:2-11-X MsgBox訊息確認後開啟遊戲商城
        PlayerPacket.AddProtocolCallback(2, 11, Protocol_System_11);


        #endregion

        #region 粉絲/追蹤人選

        // S:2-13 取得粉絲列表
        PlayerPacket.AddProtocolCallback(2, 13, Protocol_Character_GetFansList);
        // S:2-14 取得追蹤人選列表
        PlayerPacket.AddProtocolCallback(2, 14, Protocol_Character_GetTrackList);
        // S:2-15 設定/刪除追蹤人選
        PlayerPacket.AddProtocolCallback(2, 15, Protocol_Character_SetTarck);
        // S:2-16 取得個人資料
        PlayerPacket.AddProtocolCallback(2, 16, Protocol_Character_GetPersonalData);
        // S:2-17 個人禮物盒
        PlayerPacket.AddProtocolCallback(2, 17, Protocol_Character_GetGiftBox);
        // S:2-18 玩家搜尋訊息
        PlayerPacket.AddProtocolCallback(2, 18, Protocol_Character_GetSearch);
        // S:2-19 收到點歌訊息
        PlayerPacket.AddProtocolCallback(2, 19, Protocol_Character_GetSearch_Song);




        #endregion

        #region Tv管理

        // S:4 - 1 歌曲投給某玩家結果
        PlayerPacket.AddProtocolCallback(4, 1, Protocol_TV_1);
		// S:4 - 2 歌曲投給某玩家結果
		PlayerPacket.AddProtocolCallback(4, 2, Protocol_TV_2);
        // S:4 - 3 TV 的播放結果
		PlayerPacket.AddProtocolCallback(4, 3, Protocol_TV_3);
        // S:4 - 4 被投歌的玩家結果
		PlayerPacket.AddProtocolCallback(4, 4, Protocol_TV_4);
		// S:4 - 5 獲得禮物薰香
		PlayerPacket.AddProtocolCallback(4, 5, Protocol_TV_5);
		// S:4 - 6 判定爆擊
		PlayerPacket.AddProtocolCallback(4, 6, Protocol_TV_6);
		// S:4 - 7 判定薰香
		PlayerPacket.AddProtocolCallback(4, 7, Protocol_TV_7);
		// S:4 - 8 送入結果頁
		PlayerPacket.AddProtocolCallback(4, 8, Protocol_TV_8);
		// S:4 - 9 某個玩家更新薯片
        PlayerPacket.AddProtocolCallback(4, 9, Protocol_TV_9);
        // S:4 - 10 有替身爆牌 送回所有人
        PlayerPacket.AddProtocolCallback(4, 10, Protocol_TV_10);



        // Subs 11 to 15 of main 4 are bound to handlers with empty bodies, so nothing in these
        // messages is read.
        PlayerPacket.AddProtocolCallback(4, 11, Protocol_TV_11);
        PlayerPacket.AddProtocolCallback(4, 12, Protocol_TV_12);
        PlayerPacket.AddProtocolCallback(4, 13, Protocol_TV_13);
        PlayerPacket.AddProtocolCallback(4, 14, Protocol_TV_14);
        PlayerPacket.AddProtocolCallback(4, 15, Protocol_TV_15);

        // Subs 21 to 34 of main 4 are also bound to handlers with empty bodies.
        PlayerPacket.AddProtocolCallback(4, 21, Protocol_TV_21);
        PlayerPacket.AddProtocolCallback(4, 22, Protocol_TV_22);
        PlayerPacket.AddProtocolCallback(4, 23, Protocol_TV_23);
        PlayerPacket.AddProtocolCallback(4, 24, Protocol_TV_24);
        PlayerPacket.AddProtocolCallback(4, 25, Protocol_TV_25);
        PlayerPacket.AddProtocolCallback(4, 26, Protocol_TV_26);
        PlayerPacket.AddProtocolCallback(4, 27, Protocol_TV_27);
        PlayerPacket.AddProtocolCallback(4, 28, Protocol_TV_28);
        PlayerPacket.AddProtocolCallback(4, 29, Protocol_TV_29);
        PlayerPacket.AddProtocolCallback(4, 30, Protocol_TV_30);
        PlayerPacket.AddProtocolCallback(4, 31, Protocol_TV_31);
        PlayerPacket.AddProtocolCallback(4, 32, Protocol_TV_32);
        PlayerPacket.AddProtocolCallback(4, 33, Protocol_TV_33);
        PlayerPacket.AddProtocolCallback(4, 34, Protocol_TV_34);




        #endregion

        #region 鑽石消費

        // S:6-1 消费成功
        PlayerPacket.AddProtocolCallback(6, 1, Protocol_CONSUME_1);
        // S:6-2 执行购买物品
        PlayerPacket.AddProtocolCallback(6, 2, Protocol_CONSUME_2);
        // S:6-3 执行派遣
        PlayerPacket.AddProtocolCallback(6, 3, Protocol_CONSUME_3);
        // S:6-4 执行加速
        PlayerPacket.AddProtocolCallback(6, 4, Protocol_CONSUME_4);
        // S:6-5 扭蛋
        PlayerPacket.AddProtocolCallback(6, 5, Protocol_CONSUME_5);
        #endregion

        #region 玩家資料

        // S:3-1-X 更新資料
        PlayerPacket.AddProtocolCallback(3, 1, Protocol_Player_Data_1);
        // S:3-2-X 玩家个人通知
        PlayerPacket.AddProtocolCallback(3, 2, Protocol_Player_Data_2);
        // S:3-3-X 玩家登錄資料
        PlayerPacket.AddProtocolCallback(3, 3, Protocol_Player_Data_3);

        #endregion

        #region 郵件

        // S:8-1-X 獲得好友 推荐会员
        PlayerPacket.AddProtocolCallback(8, 1, Protocol_Mail_1);
        // S:8-3-X 获得收藏  现在没有
        PlayerPacket.AddProtocolCallback(8, 3, Protocol_Mail_3);
        // S:8-4-X 获得推荐  现在没有
        PlayerPacket.AddProtocolCallback(8, 4, Protocol_Mail_4);
        #endregion

        #region 課堂

        // Main 9, sub 1 is bound to Protocol_Stage_1, whose body is empty.
        PlayerPacket.AddProtocolCallback(9, 1, Protocol_Stage_1);
        // 課堂訊開啟通知 > 请求获得Group内所有確認消息
        PlayerPacket.AddProtocolCallback(9, 2, Protocol_Stage_2);
        // 獲得課堂訊開啟確認消息
        PlayerPacket.AddProtocolCallback(9, 3, Protocol_Stage_3);
        // 獲得課堂上課狀態改變
        PlayerPacket.AddProtocolCallback(9, 4, Protocol_Stage_4);
        // 强制结束
        PlayerPacket.AddProtocolCallback(9, 5, Protocol_Stage_5);
        // 獲得評分
        PlayerPacket.AddProtocolCallback(9, 6, Protocol_Stage_6);
        // 改变课程售价
        PlayerPacket.AddProtocolCallback(9, 7, Protocol_Stage_7);
        // Subs 8 and 9 of main 9 are bound to empty handlers as well.
        PlayerPacket.AddProtocolCallback(9, 8, Protocol_Stage_8);
        PlayerPacket.AddProtocolCallback(9, 9, Protocol_Stage_9);


        #endregion

        #region 我要考试（试验课）

        // 学生-开课资料（20001）
        PlayerPacket.AddProtocolCallback(10, 1, Protocol_SignUp_1);
        // 学生-登记考试报名 
        PlayerPacket.AddProtocolCallback(10, 2, Protocol_SignUp_2);
        // 学生-开课试题（20003）
        PlayerPacket.AddProtocolCallback(10, 3, Protocol_SignUp_3);
        // 学生-进教室（20004）
        PlayerPacket.AddProtocolCallback(10, 4, Protocol_SignUp_4);
        // 学生-开课结束（20005）
        PlayerPacket.AddProtocolCallback(10, 5, Protocol_SignUp_5);
        // 学生-更新开课参加人数
        PlayerPacket.AddProtocolCallback(10, 6, Protocol_SignUp_6);
        // 总合量考
        PlayerPacket.AddProtocolCallback(10, 10, Protocol_SignUp_10);

        // 学生-开课题目（20021）
        PlayerPacket.AddProtocolCallback(10, 11, Protocol_SignUp_11);
        // 学生-上课结束（20022）
        PlayerPacket.AddProtocolCallback(10, 12, Protocol_SignUp_12);
        // 講師-評鑑通知
        PlayerPacket.AddProtocolCallback(10, 13, Protocol_SignUp_13);
        // 學生-上課下課訊息（20024）
        PlayerPacket.AddProtocolCallback(10, 14, Protocol_SignUp_14);
        // 個人資料
        PlayerPacket.AddProtocolCallback(10, 15, Protocol_SignUp_15);

        #endregion

        #region 公佈欄

        // 公佈欄人選（30001）
        PlayerPacket.AddProtocolCallback(11, 1, Protocol_Board_1);
        // 公佈欄發言（30002）
        PlayerPacket.AddProtocolCallback(11, 2, Protocol_Board_2);
        // 公佈欄發言訊息
        PlayerPacket.AddProtocolCallback(11, 3, Protocol_Board_3);
        // 公佈欄清空留言
        PlayerPacket.AddProtocolCallback(11, 4, Protocol_Board_4);
        // 公佈欄發言資料（30005）
        PlayerPacket.AddProtocolCallback(11, 5, Protocol_Board_5);
        // 接收有新發言
        PlayerPacket.AddProtocolCallback(11, 6, Protocol_Board_6);
        #endregion

        #region 聊天室

        // 送出聊天訊息（40001）
        PlayerPacket.AddProtocolCallback(12, 1, Protocol_ChatRoom_1);
        // 聊天時間（40002）
        PlayerPacket.AddProtocolCallback(12, 2, Protocol_ChatRoom_2);
        // 聊天室內Data（40003）
        PlayerPacket.AddProtocolCallback(12, 3, Protocol_ChatRoom_3);
        // 聊天訊息廣播（40004）
        PlayerPacket.AddProtocolCallback(12, 4, Protocol_ChatRoom_4);
        // 精緻角色Loading OK（40011）請求所有Player狀態。
        PlayerPacket.AddProtocolCallback(12, 5, Protocol_ChatRoom_5);
        // 精緻角色路過時間（40012）中途玩家進入動畫時間
        PlayerPacket.AddProtocolCallback(12, 6, Protocol_ChatRoom_6);
        // 精緻角色成員狀態（40013）回傳所有Player狀態。
        PlayerPacket.AddProtocolCallback(12, 7, Protocol_ChatRoom_7);
        // 精緻角色通知玩家進入（40014）
        PlayerPacket.AddProtocolCallback(12, 8, Protocol_ChatRoom_8);
        // 精緻角色通知玩家離開（40015）
        PlayerPacket.AddProtocolCallback(12, 9, Protocol_ChatRoom_9);
        // 精緻角色異動（40021）
        PlayerPacket.AddProtocolCallback(12, 10, Protocol_ChatRoom_10);
        // （世界頻道船小弟對應）【元素顯示】（60001）
        PlayerPacket.AddProtocolCallback(12, 11, Protocol_ChatRoom_11);
        // （世界頻道）【說話泡泡】（60002）
        PlayerPacket.AddProtocolCallback(12, 12, Protocol_ChatRoom_12);
        // （世界頻道）【停止元素顯示】（60003）
        PlayerPacket.AddProtocolCallback(12, 13, Protocol_ChatRoom_13);
        // 職階訊息發話通知 （40016）
        PlayerPacket.AddProtocolCallback(12, 14, Protocol_ChatRoom_14);
        // 同步角色異動 -- 請說 (40031)
        PlayerPacket.AddProtocolCallback(12, 15, Protocol_ChatRoom_15);
        // 世界頻道對應講師HeadID (40041)
        PlayerPacket.AddProtocolCallback(12, 16, Protocol_ChatRoom_16);
        // 加入隱藏者 (40011)
        PlayerPacket.AddProtocolCallback(12, 17, Protocol_ChatRoom_17);

        #region 苏县老版本協议
        // 舊歡迎Loading OK（ 40021 ）請求聊天內容
        PlayerPacket.AddProtocolCallback(12, 18, Protocol_ChatRoom_18);
        // 送出聊天訊息（40031）
        PlayerPacket.AddProtocolCallback(12, 19, Protocol_ChatRoom_19);
        // 世界頻道Value（40051）
        PlayerPacket.AddProtocolCallback(12, 20, Protocol_ChatRoom_20);
        // 取得世界頻道enable狀態及設定語言  .2014-09-01.
        PlayerPacket.AddProtocolCallback(12, 21, Protocol_ChatRoom_21);
        #endregion

        #endregion

        #region 任務

        // 任務資訊（50001）
        PlayerPacket.AddProtocolCallback(13, 1, Protocol_Mission_1);
        // 送出任務完成訊息（50002）
        PlayerPacket.AddProtocolCallback(13, 2, Protocol_Mission_2);
        // 開啟提示認成 （50003）
        PlayerPacket.AddProtocolCallback(13, 3, Protocol_Mission_3);


        // 獎章  台灣尚未使用  .2014-09-16.
        PlayerPacket.AddProtocolCallback(13, 4, Protocol_Mission_4);


        #endregion

        #region 直播

        // 登入直播畫面更新--原 BGLiveSwitch（120001）
        PlayerPacket.AddProtocolCallback(14, 1, Protocol_Live_1);
        // 登入直播畫面更新--原 BGLiveMovie（120002）
        PlayerPacket.AddProtocolCallback(14, 2, Protocol_Live_2);

        // 課堂中 擷取畫面更新驗證（提供 GM Background 顯示）
        PlayerPacket.AddProtocolCallback(14, 3, Protocol_Live_3);
        // 課堂中 下課結束自動跳轉動畫
        PlayerPacket.AddProtocolCallback(14, 4, Protocol_Live_4);

        // 上課中 上課中影片更動（120021）
        PlayerPacket.AddProtocolCallback(14, 5, Protocol_Live_5);
        // 上課中 有同學離開X秒自動跳轉身動畫（120022）
        PlayerPacket.AddProtocolCallback(14, 6, Protocol_Live_6);
        // 下課中 下課中影片更動（120031）
        PlayerPacket.AddProtocolCallback(14, 7, Protocol_Live_7);

        // 互動區 開成功使用（ 125021 ）
        PlayerPacket.AddProtocolCallback(14, 8, Protocol_Live_8);
        // 互動區 影片更動（ 125022 ）
        PlayerPacket.AddProtocolCallback(14, 9, Protocol_Live_9);
        // 互動區 停止使用（ 125023 ）
        PlayerPacket.AddProtocolCallback(14, 10, Protocol_Live_10);


        // EPISODE 15
        // 課堂中 上課中影片更動（120501）
        PlayerPacket.AddProtocolCallback(14, 11, Protocol_Live_11);
        // 下課中 下課中影片更動（120601）
        PlayerPacket.AddProtocolCallback(14, 12, Protocol_Live_12);
        // 切換直播短片（120901）
        PlayerPacket.AddProtocolCallback(14, 13, Protocol_Live_13);
        // 直播短片撥放（120902）
        PlayerPacket.AddProtocolCallback(14, 14, Protocol_Live_14);
        // 直播相關通知（120903）
        PlayerPacket.AddProtocolCallback(14, 15, Protocol_Live_15);
        #endregion

        #region 道具

        // 使用道具成功給印  .2014-09-26.
        PlayerPacket.AddProtocolCallback(15, 1, Protocol_Item_1);
        // 搓星成功給印  .2014-09-26.
        PlayerPacket.AddProtocolCallback(15, 2, Protocol_Item_2);
        // 星幻印使用失敗給印  .2014-09-26.
        PlayerPacket.AddProtocolCallback(15, 3, Protocol_Item_3);

        #endregion

        #region 扭蛋系統

        // 取得星紅點狀態 (190001)
        PlayerPacket.AddProtocolCallback(16, 1, Protocol_Gacha_1);
        // 將星紅點狀態改為不顯示 => 重置星紅點狀態 (190002)
        PlayerPacket.AddProtocolCallback(16, 2, Protocol_Gacha_2);
        // 加蛋率功能 (190003)
        PlayerPacket.AddProtocolCallback(16, 3, Protocol_Gacha_3);
        // 填完問卷消息 (190004)
        PlayerPacket.AddProtocolCallback(16, 4, Protocol_Gacha_4);
        // 取得問卷內容 (190005)
        PlayerPacket.AddProtocolCallback(16, 5, Protocol_Gacha_5);


        #endregion

        #region BAR

        // 顯示BAR (210001)
        PlayerPacket.AddProtocolCallback(17, 1, PROTOCOL_BAR_1);
        // 切換Bar
        PlayerPacket.AddProtocolCallback(17, 2, PROTOCOL_BAR_2);
        // Main 17, sub 3 is bound to PROTOCOL_BAR_3, whose body is empty.
        PlayerPacket.AddProtocolCallback(17, 3, PROTOCOL_BAR_3);

        #endregion

        #region GameManager 後台
        // Main 18 serves the GM tool: 1 sets up the exam table, 2 gives live status counts, 3
        // gives results and rankings, and 4 sets the player's competence level.
        PlayerPacket.AddProtocolCallback(18, 1, Protocol_GMTool_1);
        PlayerPacket.AddProtocolCallback(18, 2, Protocol_GMTool_2);
        PlayerPacket.AddProtocolCallback(18, 3, Protocol_GMTool_3);
        PlayerPacket.AddProtocolCallback(18, 4, Protocol_GMTool_4);
        #endregion
    }

    #region 登入遊戲

    // S:1-1-X 登入成功與否
    private void Protocol_Login_1()
    {
        // One byte of result: 0 means success and any other value is a failure.
        var loginResult = PlayerPacket.DecodeUInt8();
        if (loginResult != 0)
        {
            // On failure the connection is closed at once, but the code still stores the result in
            // Login so the login screen can react to it.
            _control.Disconnect();
        }
        // Login receives the raw result and is marked as answered whether the login worked or not.
        Login.Instance.LoginResult = loginResult;
        Login.Instance.IsResponsed = true;
        if (loginResult == 0)
        {
            // After a successful login, Normal and Fast accounts save their prefs and Facebook
            // accounts send the user's Facebook name. Other account types do nothing here.
            switch (Login.Instance.LoginAccountType)
            {
                case Login.AccountType.Normal:
                case Login.AccountType.Fast:
                    Login.Instance.SaveAccountPrefs();
                    break;
                case Login.AccountType.Facebook:
                    if (loginResult == 0)
                    {
                        Login.Instance.SendUserFacebookName();
                    }
                    break;
            }          
        }
        // Set even when the login failed, so a 1-4 that follows will still start LoginCallback
        // once.
        _IsLoginResponsed = true;
    }

    // S:1-2-X 帳號ID重複資料
	private void Protocol_Login_2()
    {

    }

    // S:1-3-X 開設新玩家
    private void Protocol_Login_3()
    {
        // 0 = 成功 第二次註冊  成功後自動登入會再送 1-1-0.

        //* 除以下情況創完角色送回 【1】	100 - 註冊錯誤
        //* 除以下情況創完角色送回 【0】	101 - 請宣告年齡
        //* 除以下情況創完角色送回 【2】	102 - 請選居住縣市
        //* 除以下情況創完角色送回 【3】	103 - 宣告年齡是舊聲號ID已存在

        //* 除以下情況創完角色送回 【4】	104 - 創角色名字有特殊文字錯誤
        //* 除以下情況創完角色送回 【5】	105 - 創角色名字只能 2 ~ 7 字
        //* 除以下情況創完角色送回 【6】	106 - 創角色名字不可錯誤文字
        //* 除以下情況創完角色送回 【7】	107 - 創角色名字太長
        //* 除以下情況創完角色送回 【8】	108 - 創角色名字太短

        //* 除以下情況創完角色送回 【9】	209 - 應該是已經建過角色
        //* 除以下情況創完角色送回 【10】	210 - 沒有該帳號玩家資料進行創角色
        byte result = PlayerPacket.DecodeUInt8();
        // Result 0 (success) and result 9 do nothing. Result 10 shows dialog 29, opens the
        // announcement UI and hides the registration UI. Every other value goes to the default
        // branch.
        switch (result)
        {
            case 0:
                break;

            case 9:
                {
                    break;
                }
            case 10:
                {
                    MessageDialog.Show(29);
                    Announcemen.Instance.OpenUI();
                    UIStation.Class<RegisteredUI>().Hide();
                }
                break;

            default:
                // The default branch only sees values other than 0, 9 and 10, so the range test
                // lets 1 to 8 through and ignores values above 10. For example, result 5 shows
                // CStr.CreateRoleResults[5], so that array needs at least 9 entries.
                if (result >= 1 && result <= 10)
                {
                    MessageDialog.Show(CStr.CreateRoleResults[result]);
                }
                break;
        }
    }

    // S:1-4-X 開設新玩家確認消息
    private void Protocol_Login_4()
    {
        // The login state and ClientState.Entered are set before decoding, so they stay set even
        // if decoding fails.
        _control.IsLogining = true;
        ClientTask.Instance.State = ClientState.Entered;

        // Fields are read in the server's order. If reading fails partway, the exception is
        // swallowed, PlayerData is left unchanged, and the rest of the login steps still run.
        try
        {
            var loginData = new PlayerLoginData();
            // Login way (1 byte), card ID (4 bytes), then a string name.
            loginData.LoginWay = PlayerPacket.DecodeUInt8();
            loginData.CardID = PlayerPacket.DecodeUInt32();
            loginData.Name = PlayerPacket.DecodeString();

            // Gender, city ID and age, one byte each.
            loginData.Gender = PlayerPacket.DecodeUInt8();
            loginData.CityID = PlayerPacket.DecodeUInt8();
            loginData.Age = PlayerPacket.DecodeUInt8();

            // Birth date: a 2-byte year followed by one byte each for month and day.
            loginData.Birth.Year = PlayerPacket.DecodeUInt16();
            loginData.Birth.Month = PlayerPacket.DecodeUInt8();
            loginData.Birth.Day = PlayerPacket.DecodeUInt8();

            // Diamonds take 4 bytes and gold takes 8 bytes, matching the widths used by the 3-1
            // kind 1 and kind 2 updates.
            loginData.Diamond = PlayerPacket.DecodeUInt32();
            loginData.Gold = PlayerPacket.DecodeUInt64();

            // Two 2-byte version numbers, one for ads and one for movies.
            loginData.ADVer = PlayerPacket.DecodeUInt16();
            loginData.MovieVer = PlayerPacket.DecodeUInt16();

            // A 2-byte level and 4-byte experience, the same widths the 3-1 kind 5 update uses.
            loginData.Lv = PlayerPacket.DecodeUInt16();
            loginData.Exp = PlayerPacket.DecodeUInt32();

            // PlayerData is only updated when every field above was read.
            PlayerControl.CurrentControl.PlayerData.Update(loginData);
        }
        catch (Exception)
        {
        }

        // Turns off the connect loading indicator now that the login has been confirmed.
        CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);

        // Only the first successful login in a session hides all UI. The flag is then cleared, so
        // later re-logins keep the UI they have.
        if (_control.NeverLoginSuccessfully == true)
        {
            _control.NeverLoginSuccessfully = false;
            //UI層資源釋放
            UIStation.Instance.HideAllUI();
        }

        // Marks Login as answered, successful and logged in before the notification token is sent.
        Login.Instance.IsResponsed = true;
        Login.Instance.IsLoginSucceed = true;
        Login.Instance.IsLogin = true;
        Notification.Instance.Send_Token_To_Server();
        // The flag is consumed here, so each 1-1/1-4 pair starts LoginCallback at most once.
        if (_IsLoginResponsed == true)
        {
            _IsLoginResponsed = false;
            StartCoroutine(LoginCallback());
        }
    }
    /// <summary>
    /// 登入後
    /// A.玩家狀態同步(角色,GM看見玩家,聊天室)
    /// </summary>
    /// <returns></returns>
    IEnumerator LoginCallback()
    {
        // Waits one frame, so the rest runs after this packet handler has returned.
        yield return null;
        //尚未有圖像資料時上傳玩家圖像
        if (!_controlData.StaticSign.HasSign(4))
        {
            // The Facebook picture is fetched only when sign 4 is absent and a Facebook session is
            // active.
            if (FacebookClient.IsLoggedIn == true)
            {
                // The player's Facebook picture becomes the game picture when it can be fetched.
                yield return FacebookClient.RequestGetPicture(FacebookClient.UserId);
                // The upload only happens if the request produced picture bytes. Otherwise the
                // player keeps no picture.
                if (FacebookClient.PictureBytes != null)
                    ApplicationUpload.UploadPlayerPicture(FacebookClient.Picture, FacebookClient.PictureBytes, null);
            }
        }
        // These three steps run on every login, whether or not a picture was uploaded.
        _control.Send_DeviceName();
        NoticeSave.Self.GetPrefs();
        UIStation.Class<MainUI>().Show();

        // Competence comes from message 18-4. Only members (not managers) who do not yet have sign
        // 3 get the Description UI opened.
        if (GManager.Instance.Competence == (int)Competence.Member)
        {//非管理員
            if (PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(3) == false)
            {//從未開啟
                Description.Instance.OpenUI();
            }
        }

    }

    // S:1-5-X 伺服器時間
    private void Protocol_Login_5()
    {
        // Reads a 2-byte year and then one byte each for month, day, hour and minute. Second is
        // not in the packet, so DecimalTime's default value is used for it.
        DecimalTime time;
        time = new DecimalTime();
        time.Year = PlayerPacket.DecodeUInt16();
        time.Month = PlayerPacket.DecodeUInt8();
        time.Day = PlayerPacket.DecodeUInt8();
        time.Hour = PlayerPacket.DecodeUInt8();
        time.Minute = PlayerPacket.DecodeUInt8();

        // The DateTime constructor throws ArgumentOutOfRangeException for invalid parts such as
        // month 0 or day 32, and in that case neither stored time is updated.
        System.DateTime vDateTime = new System.DateTime(
            time.Year, time.Month, time.Day
            , time.Hour, time.Minute, time.Second);
        // GSTimeUpdate fires only when the hour changes. For example, a stored 13:59 followed by
        // 14:00 fires it, while 14:00 followed by 14:05 does not.
        if (vServerUpdateTime.Hour != vDateTime.Hour)
        {
            CommonObject<ClientListener>.Object.Send(ClientObserver.GSTimeUpdate);
        }
        // The time is kept here for the next hour comparison and also copied to PlayerControl for
        // the rest of the client.
        vServerUpdateTime = vDateTime;
        _control.ServerTime = vDateTime;
    }

    // S:1-6-X 心跳確認
    private void Protocol_Login_6()
    {
        // The server's 1-6 is answered with an empty 1-6, and only then is the ping check reset.
        _control.SendToServer(1, 6);
        _control.HeartbeatState.CheckResetPing();
    }

    // S:1-7-X 轉入其他伺服器帳號登入 = 課堂使用
    private void Protocol_Login_7()
    {
        // 服務器流行編號訊息 
        var serverType = PlayerPacket.DecodeUInt8();
        // The server-type byte is read so the packet is consumed. The only action taken is an
        // error log.
        Debug.LogError("沒有實作功能");
    }

    // S:1-8-X 確認 C:1-8-X
    private void Protocol_Login_8()
    {
        // 1-8 confirms a ping the client sent earlier and lets the heartbeat state finish that
        // ping.
        _control.HeartbeatState.CallbackPingCompleted();
    }

    // S:1-11-X
    private void Protocol_Login_11()
    {
        // 请连接失败的状态
        var result = PlayerPacket.DecodeUInt8();
        string[] results = { "手機號碼尚未使用,請輸入驗證碼", "此手機號碼已被登錄過", "手機號碼資料錯誤"
            ,"今日綁訂手機號碼錯誤超過3次,明日再進行" };
        // The raw result byte goes to PhoneLogin, which interprets it in Response_GetTie.
        var phoneLogin = CommonObject<PhoneLogin>.Object;
        phoneLogin.Result = result;
        phoneLogin.Response_GetTie();
    }

    // S:1-12-X
    private void Protocol_Login_12()
    {
        // Same pattern as 1-11, but for the verification-code step, handled by Response_Verify.
        var result = PlayerPacket.DecodeUInt8();
        string[] results = { "成功", "驗證碼錯誤", "已過時 ,請重新綁定驗證" };

        var phoneLogin = CommonObject<PhoneLogin>.Object;
        phoneLogin.Result = result;
        phoneLogin.Response_Verify();
    }

    // S:1-13-X
    private void Protocol_Login_13()
    {
    }

    // S:1-17-X 廣告系統
    private void Protocol_Login_17()
    {
        // Type 3 carries a single direct-link string. Any other type carries a version, a count
        // and a list of entries. Type 1 entries are ads and hold an extra ADkind byte.
        byte type = PlayerPacket.DecodeUInt8();
        if (type != 3)
        {
            // The version must be read even though it is not stored, so the fields after it stay
            // aligned.
            ushort version = PlayerPacket.DecodeUInt16();
            // The count is one byte, so a message holds at most 255 entries.
            byte count = PlayerPacket.DecodeUInt8();
            for (int i = 0; i < count; i++)
            {
                GS_ADData data = new GS_ADData();
                data.idx = PlayerPacket.DecodeUInt8();
                data.platform = PlayerPacket.DecodeUInt8();
                // Only type 1 entries include the ADkind byte. For any other type, reading it here
                // would misalign Sign, PName and Link.
                if (type == 1)
                {
                    data.ADkind = PlayerPacket.DecodeUInt8();
                }

                data.Sign = PlayerPacket.DecodeUInt16();
                data.PName = PlayerPacket.DecodeString();
                data.Link = PlayerPacket.DecodeString();
                // Every entry is saved under its type whatever its platform. Only platform 2
                // entries are also added to the in-memory lists.
                data.Save(type);
                // Type 1 entries go to ADList and entries of every other non-3 type go to
                // MovieList, so a type 2 message fills MovieList.
                if (data.platform == 2)
                {
                    if (type == 1)
                    {
                        PlayerControl.CurrentControl.PlayerData.ADList.Add(data);
                    }
                    else
                    {
                        PlayerControl.CurrentControl.PlayerData.MovieList.Add(data);
                    }
                }
            }
            if (type == 1)
            {
                // The stored count is the packet count, including entries for other platforms. For
                // example, a count of 4 with two platform-2 entries adds 2 to ADList but stores
                // TWD_AD_NUM = 4.
                PlayerPrefs.SetInt("TWD_AD_NUM", count);
            }
            else
            {
                PlayerPrefs.SetInt("TWD_MOVIE_NUM", count);
            }
        }
        else
        {
            // Type 3: a single string is stored as PlayerData.DirectLink.
            string directLink = PlayerPacket.DecodeString();
            PlayerControl.CurrentControl.PlayerData.DirectLink = directLink;
        }
    }
    #endregion

    #region 系統訊息

    //S:2-1-X 中斷連線通知
    private void Protocol_System_1()
    {
        // Removes the login screen's mask so the player can use it again after the disconnect.
        if (LoginUI.ObjectInstance
        && LoginUI.ObjectInstance.Visible == true)
        {
            LoginUI.ObjectInstance.SetMaskScreen(false);
        }
        //清空資料
        _rcvContent.Remove(0, _rcvContent.Length);
        // The reason byte is stored as a NETWORK_DISCONNECT value and also decides which branch of
        // the switch runs.
        byte index = PlayerPacket.DecodeUInt8();
        _control.DisconnectRes = (NETWORK_DISCONNECT)index;

        string content = string.Empty;
        // The message text is looked up only for indexes 1 to Length-1. Index 0, or any index past
        // the table, leaves the content empty and no generic dialog appears.
        if (index > 0 && index < CStr.NETWORK_BROKENMSG_001.Length)
        {
            content = CStr.NETWORK_BROKENMSG_001[index];
        }

        // Login sees the raw reason and is marked as answered before any branch returns.
        Login.Instance.DisconnectResult = index;
        Login.Instance.IsResponsed = true;

        switch ((NETWORK_DISCONNECT)index)
        {
            // For RELOGIN, the content is cleared so that only dialog 17 appears. Execution then
            // continues to the common disconnect at the end.
            case NETWORK_DISCONNECT.RELOGIN: //被新帳號踢除的通知
                {
                    _control.Network.IsSendFail = false;
                    CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
                    content = string.Empty;
                    MessageDialog.Show(17);
                    Login.Instance.IsLogin = false;
                    break;
                }
            // This branch closes the old dialog, disconnects, resets the client state and shows
            // the table message, then returns before the shared code.
            case NETWORK_DISCONNECT.LOCK_ACCOUNT: // 51 - 您的帳號被停權
                {
                    MessageDialog.Hide();

                    _control.Network.IsSendFail = false;
                    CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
                    _control.Disconnect();

                    ClientTask.Instance.State = ClientState.ConnectNone;
                    MessageDialog.Show(content);


                    return;
                }

            // Both reasons return without the shared disconnect. With no second server IP the
            // table message is shown. With one, the client disconnects and calls DoLogin(0) to log
            // in again.
            case NETWORK_DISCONNECT.LOGIN_PLAYER_MAX_NUM_FULL: // 57 - 此伺服器繁忙中.
            case NETWORK_DISCONNECT.ChangeIP:
                {
                    //開狀況進入
                    if (string.IsNullOrEmpty(Login.Instance.ServerIP2))
                    {
                        MessageDialog.Show(content);
                    }
                    else
                    {
                        _control.Disconnect();
                        Login.Instance.DoLogin(0);
                    }
                    return;
                }
            // A disconnect the client started, or a normal exit, changes nothing here beyond the
            // steps already done before the switch.
            case NETWORK_DISCONNECT.CLOSE_ICON: //客戶端自己線
            case NETWORK_DISCONNECT.NORMAL_EXIT:    // 0 - 正常退出訊息
                {
                    return;
                }


            // For these two reasons the content is cleared so no dialog appears, but the shared
            // disconnect still runs.
            case NETWORK_DISCONNECT.CREATCHARACTEREXCEED:
            case NETWORK_DISCONNECT.NOTCBQUALIFER:
                {
                    content = string.Empty;

                    break;
                }


            // Maintenance shows dialog 16 instead of the table text, then goes on to the shared
            // disconnect.
            case NETWORK_DISCONNECT.SYSTEM_MAINTAIN_69:// 被斷線系統維護中
                CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
                content = string.Empty;
                MessageDialog.Show(16);
                break;
            // Disconnect 70 clears IsLogin, disconnects and resets the state itself, then returns
            // without any dialog.
            case NETWORK_DISCONNECT.DISCONNECT_70:// 70-客戶端斷線
                Login.Instance.IsLogin = false;
                _control.Disconnect();
                ClientTask.Instance.State = ClientState.ConnectNone;
                return;
        }

        //處理所有非特殊斷線的狀況
        if (content != string.Empty)
        {
            // The table message is shown only while the connect loading indicator is not active.
            // Otherwise no dialog appears.
            if (!CommonObject<Loading>.Object.ContainsKind(LoadingKind.Connect))
            {
                MessageDialog.Hide();
                MessageDialog.Show(content);
            }
        }

        // Every reason that breaks out of the switch ends with a disconnect and
        // ClientState.ConnectNone.
        _control.Disconnect();
        ClientTask.Instance.State = ClientState.ConnectNone;

    }

	//S:2-2-X 跑馬燈傳送字串
	private void Protocol_System_2()
    {
		// Reads one string and shows it as a kind-1 marquee. An empty or null string is ignored.
		var msgContent = PlayerPacket.DecodeString();
        if (!string.IsNullOrEmpty(msgContent))
        {
            MarqueeData control = new MarqueeData();
            control.Content = msgContent;
            control.Kind = 1;
            MarqueeControl.Instance.SetServerSystemMessage(control);
        }
    }

	//S:2-3-X
	private void Protocol_System_3()
    {
		// The same address is written to both server IP fields. ServerIP2 being non-empty is what
		// lets 2-1 reconnect for the busy and ChangeIP reasons.
		var serverIP = PlayerPacket.DecodeString();
        Login.Instance.ServerIP2 = serverIP;
        Login.Instance.ServerIP = serverIP;
	}

	//S:2-4-X
	private void Protocol_System_4()
    {
		// Server number, then server flow number, one byte each.
		var serverNo = PlayerPacket.DecodeUInt8();
		var serverFlow = PlayerPacket.DecodeUInt8();
		PlayerControl.CurrentControl.PlayerData.ServerNo = serverNo;
		PlayerControl.CurrentControl.PlayerData.ServerFlow = serverFlow;
	}

    //S:2-5-X
    private void Protocol_System_5()
    {
        // Kind 1 (file updated) leads to a game restart and kind 2 (new app version) leads to the
        // store page. Any other kind is ignored.
        byte updateKind = PlayerPacket.DecodeUInt8();
        switch (updateKind)
        {
            //表示版本某檔案被更新
            case 1:
                ShowMessage_FileUpdate();
                break;

            //表示版本不是最新需要更新,要送到 App Store 下載
            case 2:
                ShowMessage_AppStoreUpdate();
                break;
        }
    }

    //S:2-6-X 遊戲內切換大廳背景圖
    private void Protocol_System_6()
    {
    }

    // S:2-7-X 跑馬燈傳送字串
    private void Protocol_System_7()
    {
        // The string is shown as a dialog, not as a marquee.
        string vMsgContent = PlayerPacket.DecodeString();
        MessageDialog.Show(vMsgContent);
    }
    // S:2-8-X 跑馬燈傳送編號
    private void Protocol_System_8()
    {
        // The 2-byte index is looked up in the R_Marquee table. A missing row or an empty Content
        // shows nothing.
        ushort vMsgIndex = PlayerPacket.DecodeUInt16();
        R_Marquee data_marquee = TableData.GetData<R_Marquee>(vMsgIndex);
        string vMsgContent = (data_marquee == null) ? string.Empty : data_marquee.Content;
        if (!string.IsNullOrEmpty(vMsgContent))
        {
            MarqueeData control = new MarqueeData();
            control.Content = vMsgContent;
            control.Kind = 1;
            MarqueeControl.Instance.SetServerSystemMessage(control);
        }
    }

    // S:2-9-X Server訊息　對話框
    private void Protocol_System_9()
    {
        // The 2-byte index is passed to MessageDialog, which picks the dialog text.
        ushort index = PlayerPacket.DecodeUInt16();

        MessageDialog.Show(index);
    }

    //S:2-10-X Server訊息　MsgBox訊息確認後開啟遊戲商城
    private void Protocol_System_10()
    {
    }

    //S:2-11-X Server訊息　MsgBox訊息確認後開啟遊戲商城Q&A
    private void Protocol_System_11()
    {
        // The byte is read so the packet is consumed. Nothing else uses it.
        byte showKind = PlayerPacket.DecodeUInt8();
    }
    #endregion

    #region 粉絲/追蹤人選

    /// <summary>
    /// 取得粉絲列表
    /// </summary>
    void Protocol_Character_GetFansList()
    {

    }

    /// <summary>
    /// 取得追蹤人選列表
    /// </summary>
    void Protocol_Character_GetTrackList()
    {

    }

    /// <summary>
    /// 設定或刪除追蹤人選
    /// </summary>
    void Protocol_Character_SetTarck()
    {

    }

    /// <summary>
    /// 取得個人資料
    /// </summary>
    void Protocol_Character_GetPersonalData()
    {

    }

    /// <summary>
    /// 個人禮物盒
    /// </summary>
    void Protocol_Character_GetGiftBox()
    {

    }

    /// <summary>
    /// 玩家搜尋訊息
    /// </summary>
    void Protocol_Character_GetSearch()
    {

    }

    /// <summary>
    /// 收到點歌訊息
    /// </summary>
    void Protocol_Character_GetSearch_Song()
    {

    }

    #endregion 

    #region Player

    // S:3-1 更新資料
    private void Protocol_Player_Data_1()
    {
        // The kind byte decides what follows. Kinds with empty branches read nothing more, and
        // unknown kinds are only logged.
        byte kind = PlayerPacket.DecodeUInt8();

        switch (kind)
        {
            case 1:
                // A 4-byte diamond total replaces the stored value, and listeners are told.
                _controlData.Diamond = PlayerPacket.DecodeUInt32();
                CommonObject<ClientListener>.Object.Send(ClientObserver.PlayerDiamond);
                break;

            case 2:
                // An 8-byte gold total replaces the stored value, and listeners are told.
                _controlData.Gold = PlayerPacket.DecodeUInt64();
                CommonObject<ClientListener>.Object.Send(ClientObserver.PlayerGold);
                break;

            case 3:
                break;

            case 4:
                break;

            case 5:
                {
                    // The old level and experience are saved before PlayerData is overwritten, so
                    // the UI can show the change.
                    LVData data = new LVData();
                    data.NowLV = PlayerPacket.DecodeUInt16();
                    data.NowExp = PlayerPacket.DecodeUInt32();

                    data.HistoryLV = _controlData.Lv;
                    data.HistoryExp = _controlData.Exp;

                    // LevelMainUI receives the before-and-after pair before either notification is
                    // sent.
                    UIStation.Class<LevelMainUI>().GetLVData = data;

                    _controlData.Lv = data.NowLV;
                    _controlData.Exp = data.NowExp;
                    // A level change sends levelUp, otherwise ExpUP is sent. For example, Lv 4 to
                    // 5 sends levelUp, while Lv 4 staying at 4 with more experience sends ExpUP.
                    if (data.HistoryLV != data.NowLV)
                    {  //升級
                        CommonObject<ClientListener>.Object.Send(ClientObserver.levelUp);
                    }
                    else
                    {  //更新經驗
                        CommonObject<ClientListener>.Object.Send(ClientObserver.ExpUP);
                    }
                }
                break;
            case 6:
                {
                    // A 2-byte index and a 2-byte value update one counting sign.
                    ushort index = PlayerPacket.DecodeUInt16();
                    ushort value = PlayerPacket.DecodeUInt16();
                    _controlData.StaticSignCount.Update(index, value);
                    CommonObject<ClientListener>.Object.Send(ClientObserver.UpdateCountSign);
                }
                break;
            case 7:
                break;
            case 8:
                {
                    // A 2-byte index and a 1-byte flag update one sign.
                    ushort index = PlayerPacket.DecodeUInt16();
                    byte vSignTF = PlayerPacket.DecodeUInt8();
                    _controlData.StaticSign.Update(index, vSignTF);
                    CommonObject<ClientListener>.Object.Send(ClientObserver.ServerSignUpdateEvent);
                }
                break;

            case 9:
                break;

            case 10:
                break;

            case 11:
                break;

            case 15:
                break;
            case 16:
                {
                    // A 2-byte doll index and a 1-byte state. No notification is sent.
                    ushort vDollIndex = PlayerPacket.DecodeUInt16();
                    byte vOldState = PlayerPacket.DecodeUInt8();
                    _controlData.DollSign.Update(vDollIndex, vOldState);
                }
                break;

            case 17:
                {
                    // These five bytes are read so the packet is consumed fully. Nothing is stored
                    // from them.
                    ushort index = PlayerPacket.DecodeUInt16();
                    ushort value = PlayerPacket.DecodeUInt16();
                    byte state = PlayerPacket.DecodeUInt8();
                }
                break;
            case 18:
                break;
            case 19:
                break;
            default:
                // Unknown kinds are logged with the kind number and the rest of the payload is not
                // read.
                CommonFunction.DebugError(string.Format("接收到玩家資料 S:3-1-{0}", kind));
                break;
        }
    }

    /// <summary>
    /// 玩家个人通知
    /// </summary>
    void Protocol_Player_Data_2()
    {
    }

    /// <summary>
    /// 玩家登錄資料
    /// </summary>
    void Protocol_Player_Data_3()
    {
        // Bulk sign data sent at login. The kind byte chooses the record layout, and kind 3 or any
        // unknown kind reads nothing more.
        byte kind = PlayerPacket.DecodeUInt8();

        switch (kind)
        {
            case 1: //登入時玩家標記資料更新
                {
                    // A 2-byte count, then count records of 2-byte index plus 1-byte flag, 3 bytes
                    // each.
                    int count = PlayerPacket.DecodeUInt16();
                    for (int i = 0; i < count; i++)
                    {
                        ushort signIndex = PlayerPacket.DecodeUInt16();
                        byte vSignTF = PlayerPacket.DecodeUInt8();
                        _controlData.StaticSign.Update(signIndex, vSignTF);
                    }
                }
                break;
            case 2: //登入時玩家累計標記資料更新
                {
                    // A 2-byte count, then count records of 2-byte index plus 2-byte value, 4
                    // bytes each.
                    int count = PlayerPacket.DecodeUInt16();
                    for (int i = 0; i < count; i++)
                    {
                        ushort signIndex = PlayerPacket.DecodeUInt16();
                        ushort value = PlayerPacket.DecodeUInt16();
                        _controlData.StaticSignCount.Update(signIndex, value);
                    }
                }
                break;
            case 3:
                break;
            case 4:
                {
                    // The count is only one byte here, and each doll record is a 1-byte index plus
                    // a 1-byte state. For example, count 2 means 4 bytes follow. The 3-1 kind 16
                    // update uses a 2-byte index instead.
                    int count = PlayerPacket.DecodeUInt8();
                    for (int i = 0; i < count; i++)
                    {
                        ushort idx = PlayerPacket.DecodeUInt8();
                        byte vOldState = PlayerPacket.DecodeUInt8();
                        _controlData.DollSign.Update(idx, vOldState);
                    }
                }
                break;
        }
    }

    #endregion

    #region Tv管理

    /// <summary>
    /// 歌曲投給某玩家結果
    /// </summary>
    void Protocol_TV_1()
    {
    }

	/// <summary>
	/// 歌曲投給某玩家結果
	/// </summary>
	void Protocol_TV_2()
    {
     
	}

	/// <summary>
	/// TV 的播放結果
	/// </summary>
	void Protocol_TV_3()
    {
     
	}

	/// <summary>
	/// 被投歌的玩家結果
	/// </summary>
	void Protocol_TV_4()
    {
      
	}

	/// <summary>
	/// 獲得禮物薰香
	/// </summary>
	void Protocol_TV_5()
    {



    }

	/// <summary>
	/// 判定爆擊
	/// </summary>
	void Protocol_TV_6()
    {
      
    }

    /// <summary>
    /// Waits the given number of seconds and does nothing else.
    /// </summary>
    IEnumerator VoteWaitSec(float seconds)
    {
        yield return new WaitForSeconds(seconds);
    }

	/// <summary>
	/// 判定薰香
	/// </summary>
	void Protocol_TV_7()
    {

	}

	/// <summary>
	/// 送入結果頁
	/// </summary>
	void Protocol_TV_8()
    {

	}

	/// <summary>
	/// 某個玩家更新薯片
	/// </summary>
	void Protocol_TV_9()
    {

	}

	/// <summary>
	/// 有替身爆牌 送回所有人
	/// </summary>
	void Protocol_TV_10()
    {
       
    }

    void GoContest()
    {
    }

    /// <summary>
    /// Bound to 4-11. The body is empty, so the payload is not read.
    /// </summary>
    void Protocol_TV_11()
    {
    }

    void Protocol_TV_12()
    {
    }

    void Protocol_TV_13()
    {
    }

    void Protocol_TV_14()
    {
    }

    void Protocol_TV_15()
    {
    }


	/// <summary>
	/// 比賽報名結果
	/// </summary>
	void Protocol_TV_21()
    {
      
    }

	/// <summary>
	/// 比賽取消
	/// </summary>
	void Protocol_TV_22()
    {

    }

    void CancelArena()
    {
    }

	/// <summary>
	/// B SN退費
	/// </summary>
	void Protocol_TV_23()
    {

    }

	/// <summary>
	/// 対戦相手 の会員情報
	/// </summary>
	void Protocol_TV_24()
    {
      
    }

	/// <summary>
	/// 相性 のテキスト兼データ
	/// </summary>
	void Protocol_TV_25()
    {

    }

	void Protocol_TV_26()
    {
     
    }

	void Protocol_TV_30()
    {
      
    }

    void GoArena()
    {
    }

	/// <summary>
	/// B SN報名
	/// </summary>
	void Protocol_TV_27()
    {
      
    }

	void Protocol_TV_28()
    {
      
    }

	void Protocol_TV_29()
    {
       
    }

	void Protocol_TV_31()
    {
       
    }
	void Protocol_TV_32()
    {        

	}

	void Protocol_TV_33()
    {

	}

	void Protocol_TV_34()
    {

    }

	#endregion

	#region 鑽石消費

	/// <summary>
	/// 消费成功
	/// </summary>
	void Protocol_CONSUME_1()
    {
    }

    void GoShop()
    {
    }

	/// <summary>
	/// 购买物品
	/// </summary>
	void Protocol_CONSUME_2()
    {
    }

    /// <summary>
    /// 执行派遣
    /// </summary>
    void Protocol_CONSUME_3()
    {
    }

    /// <summary>
    /// 执行加速
    /// </summary>
    void Protocol_CONSUME_4()
    {
	}

	/// <summary>
	/// 扭蛋
	/// </summary>
	void Protocol_CONSUME_5()
    {
	}

	#endregion

	#region 邮件

	// 获得好友 推荐会员
	private void Protocol_Mail_1()
    {
    }

	/// <summary>
	/// 获得收藏  现在没有
	/// </summary>
	private void Protocol_Mail_3()
    {
      
	}

	/// <summary>
	/// 获得推荐  现在没有
	/// </summary>
	private void Protocol_Mail_4()
    {

    }
    #endregion

    #region 課堂

	// 课堂世界开启通知 => 送请求获得Group内所有确认讯息
	void Protocol_Stage_1()
    {
       
    }

    // 獲得課堂世界開啟確認消息
    void Protocol_Stage_2()
    {
    }

	void Protocol_Stage_3()
    {
    }

    /// <summary>
    /// 獲得課堂上課狀態改變
    /// </summary>
    void Protocol_Stage_4()
    {
    }

	void Protocol_Stage_5()
    {
	}

	void Protocol_Stage_6()
    {
    }

    /// <summary>
	/// 改变产品的价钱
	/// </summary>
	void Protocol_Stage_7()
    {
	}

    void Protocol_Stage_8()
    {
    }

    void Protocol_Stage_9()
    {
    }
    #endregion

    #region 我要考试（试验课）

    /// <summary>
    /// 學生-開課資料（20001）
    /// </summary>
    void Protocol_SignUp_1()
    {
        // Stage ID (2 bytes), kind (1), number (4), password (2) and status (1), in that order.
        StageInfo data = new StageInfo();

        data.ID = PlayerPacket.DecodeUInt16();
        data.Kind = PlayerPacket.DecodeUInt8();
        data.Num = PlayerPacket.DecodeUInt32();
        data.PassWord = PlayerPacket.DecodeUInt16();
        data.Status = PlayerPacket.DecodeUInt8();
        ExamManager.Instance.UpdateStageInfo(data);
        // Each UI is refreshed only if it already exists, so this message never creates UI.
        if (UIStation.Exist<MainUI>())
        {
            UIStation.Class<MainUI>().JoinExam();
        }
        if (UIStation.Exist<AnnouncemenUI>())
        {
            Announcemen.Instance.UpdateSetData();
        }
    }


    /// <summary>學生-登記考試報名 </summary>
    void Protocol_SignUp_2()
    {
        // The registration result byte is passed as-is to Announcemen for it to interpret.
        byte result = PlayerPacket.DecodeUInt8();
        Announcemen.Instance.UpdateKindInfo(result);
    }


    /// <summary>
    /// 學生-開課試題（20003）
    /// </summary>
    void Protocol_SignUp_3()
    {
        // The total number of questions comes first, followed by exactly one question.
        ushort total = PlayerPacket.DecodeUInt16();
        ExamData data = new ExamData();
        ushort value = PlayerPacket.DecodeUInt16();
        data.dat = new R_Exam();
        // The 2-byte ID is cut down to a byte, so an ID of 300 is stored as 44.
        data.dat.ID = (byte)value;
        data.Sec = PlayerPacket.DecodeUInt8();
        data.dat.Quest = PlayerPacket.DecodeString();
        data.dat.WordIdx = PlayerPacket.DecodeUInt8();
        data.dat.SelWord = PlayerPacket.DecodeString();
        data.Loc = PlayerPacket.DecodeUInt8();

        ExamManager.Instance.SetQuestData(total, data);
    }

    /// <summary>
    /// 學生-進教室（20004）
    /// </summary>
    void Protocol_SignUp_4()

    {
        // A total count and a list size. Each item is laid out like 20003 but has no ID field, so
        // IDs are numbered from 1 by position.
        ushort total = PlayerPacket.DecodeUInt16();
        ushort size = PlayerPacket.DecodeUInt16();
        List<ExamData> questList = new List<ExamData>();
        for (int i = 0; i < size; i++)
        {
            ExamData data = new ExamData();
            data.dat = new R_Exam();
            data.dat.ID = (byte)(i + 1);
            data.Sec = PlayerPacket.DecodeUInt8();
            data.dat.Quest = PlayerPacket.DecodeString();
            data.dat.WordIdx = PlayerPacket.DecodeUInt8();
            data.dat.SelWord = PlayerPacket.DecodeString();
            data.Loc = PlayerPacket.DecodeUInt8();
            questList.Add(data);
        }
        //已入课堂—关闭 Announcemen UI  .2014-09-22.
        Announcemen.Instance.CloseUI();
        ExamManager.Instance.SetQuestList(total, questList);
    }

    /// <summary>
    /// 學生-開課結束（20005）
    /// </summary>
    void Protocol_SignUp_5()
    {
        TranscriptsData data = new TranscriptsData();

        data.No = PlayerPacket.DecodeUInt16();
        data.Question = PlayerPacket.DecodeUInt16();
        data.Completed = PlayerPacket.DecodeUInt16();
        data.Answer = PlayerPacket.DecodeUInt16();

        // Milliseconds are converted to seconds, so 12345 becomes 12.345f.
        data.Time = PlayerPacket.DecodeUInt32() * 0.001f;

        data.Finish = PlayerPacket.DecodeUInt16();

        ExamManager.Instance.GSEndQuest(data.No, data);
    }

    /// <summary>
    /// 學生-更新開課参加人数
    /// </summary>
    void Protocol_SignUp_6()
    {
        // A 4-byte participant count, shown only if the announcement UI exists.
        uint participantNum = PlayerPacket.DecodeUInt32();
        if (UIStation.Exist<AnnouncemenUI>())
        {
            //更新説明頁畫面UI的人数
            Announcemen.Instance.UpdateNum(participantNum);
        }
    }

    /// <summary>
    /// 總合量考
    /// </summary>
    void Protocol_SignUp_10()
    {
        // A 2-byte count, then count records of 2-byte stage ID plus 1-byte answer number, all
        // passed to LevelMain with the count.
        ushort count = PlayerPacket.DecodeUInt16();
        List<StageScore> list = new List<StageScore>();
        for (int i = 0; i < count; i++)
        {
            StageScore data = new StageScore();
            data.ID = PlayerPacket.DecodeUInt16();
            data.AnsNum = PlayerPacket.DecodeUInt8();
            list.Add(data);
        }
        LevelMain.Instance.PlayerData(count, list);
        foreach (StageScore score in list)
        {
        }

    }

    /// <summary>
    /// 學生-開課題目（20021）
    /// </summary>
    void Protocol_SignUp_11()
    {
        TopicDataRev t_data = new TopicDataRev();
        t_data.stage = PlayerPacket.DecodeUInt16();
        t_data.index = PlayerPacket.DecodeUInt8();
        t_data.topic = PlayerPacket.DecodeString();
        t_data.topicType = PlayerPacket.DecodeUInt16();
        // The number of switch words comes from topicType, not from the packet.
        // ChangeTypeNumberToIntArray must produce exactly as many entries as the server sends
        // strings.
        int len = ParticeController.Instance.ChangeTypeNumberToIntArray(t_data.topicType).Length;
		t_data.switchWord = new string[len];
        for (int i = 0; i < t_data.switchWord.Length;i++ )
        {
            t_data.switchWord[i] = PlayerPacket.DecodeString();
        }

        // The topic is buffered in ParticeController and not shown here.
        ParticeController.Instance.BufferNewTopic(t_data);
    }

    /// <summary>
    /// 學生-上課結束（20022）
    /// </summary>
    void Protocol_SignUp_12()
    {
        // The total byte is read so the fields after it stay aligned.
        int total = PlayerPacket.DecodeUInt8();
        // The answer count is worked out from the 2-byte type, the same way as in 20021.
        int len = ParticeController.Instance.ChangeTypeNumberToIntArray(PlayerPacket.DecodeUInt16()).Length;
        int[] ans = new int[len];
        string log = string.Empty;
        for (int i = 0; i < ans.Length; i++)
        {
            // Each answer byte is mapped to a TopicTypeEnum value. Codes other than Abort_Ans and
            // Noil_Ans leave the slot at 0.
            int curAns = PlayerPacket.DecodeUInt8();
            log += curAns + ", ";
            switch (curAns)
            {
                case (int)Rcv_80001D.Abort_Ans:
                    ans[i] = (int)TopicTypeEnum.Abort;
                break;
                case (int)Rcv_80001D.Noil_Ans:
                    ans[i] = (int)TopicTypeEnum.Noil;
                break;
            }
        }
        // The result is delivered only if ParticeUI exists. Otherwise the packet is consumed with
        // no effect.
        if (UIStation.Exist<ParticeUI>())
        {
            UIStation.Class<ParticeUI>().ServerSend_FinishTopic(ans);
        }
    }

    /// <summary>
    /// 講師-評鑑通知
    /// </summary>
    void Protocol_SignUp_13()
    {
        byte value = PlayerPacket.DecodeUInt8();
    }
    /// <summary>
    /// 学生上课下课讯息
    /// </summary>
    void Protocol_SignUp_14()
    {

        // Gameplay is marked as stopped before any decoding.
        ParticeController.Instance.IsGaming = false;
        
        GamePassData pass = new GamePassData();

        // Reads ID, stage index, answer count and correct count (2 bytes each), then a 4-byte time
        // in milliseconds.
        int id = PlayerPacket.DecodeUInt16();
        int stageIndex = PlayerPacket.DecodeUInt16();
        int ansNum = PlayerPacket.DecodeUInt16();
        int totalCorrect = PlayerPacket.DecodeUInt16();
        TimeSpan span = TimeSpan.FromMilliseconds(PlayerPacket.DecodeUInt32());
        pass.ID = id;
        pass.answerNumber = ansNum;
        pass.CorrectAns = totalCorrect; ;
        pass.TimeSpan = span;

       
            // ParticeController decides from the stage index and correct count whether the
            // clearance screen or the lose screen is shown.
            if (ParticeController.Instance.IsCompleteStage(stageIndex, pass.CorrectAns))
            {
                Clearance.Instance.PassData = pass;
                UIStation.Class<ParticeUI>().ShowClearanceUI();
            }
            else
            {
                Lose.Instance.PassData = pass;
                UIStation.Class<ParticeUI>().ShowLoseUI();
            }
    }

    /// <summary>
    /// 個人資料
    /// </summary>
    void Protocol_SignUp_15()
    {
        uint total = PlayerPacket.DecodeUInt32();
        uint right = PlayerPacket.DecodeUInt32();
        uint wrong = PlayerPacket.DecodeUInt32();
        PlayerAnsData data = new PlayerAnsData();

        data.TotalAns = total;
        data.CrroctAns = right;
        data.ErrorAns = wrong;
        // The accuracy rate is rounded to two decimals and then given as a whole percent. For
        // example, 2 right out of 3 gives 0.67 and a rate of 67. A total of 0 gives 0 and avoids
        // dividing by zero.
        data.Rate = (total == 0) ? 0 : (int)(Math.Round(right / (float)total, 2) * 100);
        LevelMain.Instance.GetPlayerAnsData = data;
    }
    #endregion

    #region 公佈欄

    /// <summary>
    /// 公佈欄人選（30001）
    /// </summary>
    void Protocol_Board_1()
    {
        //公布栏人选（30001）
        uint page = PlayerPacket.DecodeUInt32();
        // The 4-byte page is read but not stored. The size is one byte, so a page holds at most
        // 255 entries.
        byte size = PlayerPacket.DecodeUInt8();
        List<LeaderBoardData01> list = new List<LeaderBoardData01>();
        for (int i = 0; i < size; i++)
        {
            // Each entry holds rank (1 byte), card ID (4), name (string), level (2), three-star
            // total (2), pass total (2) and answer total (4).
            LeaderBoardData01 data = new LeaderBoardData01();
            data.Rank = PlayerPacket.DecodeUInt8();
            data.CardID = PlayerPacket.DecodeUInt32();
            data.Name = PlayerPacket.DecodeString();
            data.LV = PlayerPacket.DecodeUInt16();
            data.Total3Star = PlayerPacket.DecodeUInt16();
            data.TotalPass = PlayerPacket.DecodeUInt16();
            data.TotalAns = PlayerPacket.DecodeUInt32();
            list.Add(data);
        }
        // The whole page replaces LevelMain's leaderboard list.
        LevelMain.Instance.GetLeaderBoard01 = list;

    }

    /// <summary>
    /// 公布栏发言（30002）
    /// </summary>
    void Protocol_Board_2()
    {
    }

    /// <summary>
    /// 公布栏发言讯息
    /// </summary>
    void Protocol_Board_3()
    {
    }

    /// <summary>
    /// 公布栏清空留言
    /// </summary>
    void Protocol_Board_4()
    {
    }

    /// <summary>
    /// 公布栏发言资料（30005）
    /// </summary>
    void Protocol_Board_5()
    {
    }

    /// <summary>
    /// 接收有新发言
    /// </summary>
    void Protocol_Board_6()
    {
    }
    #endregion

    #region 聊天室

    /// <summary>
    /// 送出聊天訊息（40001）
    /// </summary>
    void Protocol_ChatRoom_1()
    {
    }

    /// <summary>
    /// 聊天時間（40002）
    /// </summary>
    void Protocol_ChatRoom_2()
    {
    }

    /// <summary>
    /// 聊天室內Data（40003）
    /// </summary>
    void Protocol_ChatRoom_3()
    {
    }

    /// <summary>
    /// 聊天訊息廣播（40004）
    /// </summary>
    void Protocol_ChatRoom_4()
    {
    }

    /// <summary>
    /// 精緻角色Loading OK（40011）請求所有Player狀態。
    /// </summary>
    void Protocol_ChatRoom_5()
    {
    }

    /// <summary>
    /// 精緻角色路過時間（40012）
    /// </summary>
    void Protocol_ChatRoom_6()
    {
    }

    /// <summary>
    /// 精緻角色成員狀態（40013）回傳所有Player狀態。
    /// </summary>
    void Protocol_ChatRoom_7()
    {
    }

    /// <summary>
    /// 精緻角色通知玩家進入（40014）
    /// </summary>
    void Protocol_ChatRoom_8()
    {
    }

    /// <summary>
    /// 精緻角色通知玩家離開（40015）
    /// </summary>
    void Protocol_ChatRoom_9()
    {
    }

    /// <summary>
    /// 精緻角色異動（40021）
    /// </summary>
    void Protocol_ChatRoom_10()
    {
    }
    /// <summary>
    /// （世界頻道船小弟對應）【元素顯示】（60001）
    /// </summary>
    void Protocol_ChatRoom_11()
    {
    }
    /// <summary>
    /// （世界頻道）【說話泡泡】（60002）
    /// </summary>
    void Protocol_ChatRoom_12()
    {
    }
    /// <summary>
    /// （世界頻道）【停止元素顯示】（60003）
    /// </summary>
    void Protocol_ChatRoom_13()
    {
    }

    /// <summary>
    /// 職階訊息發話通知 （40016）
    /// </summary>
    void Protocol_ChatRoom_14()
    {

    }

    /// <summary>
    /// 同步角色異動 -- 請說 (40031)
    /// </summary>
    void Protocol_ChatRoom_15()
    {

    }

    /// <summary>
    /// 世界頻道對應講師HeadID (40041)
    /// </summary>
    void Protocol_ChatRoom_16()
    {
    }

    /// <summary>
    /// 加入隱藏者 (40011)
    /// </summary>
    void Protocol_ChatRoom_17()
    {
    }


    #region 苏县老版本協议
    /// <summary>
    /// 舊歡迎Loading OK（ 40021 ）請求聊天內容
    /// </summary>
    void Protocol_ChatRoom_18()
    {
    }
    /// <summary>
    /// 送出聊天訊息（40031）
    /// </summary>
    void Protocol_ChatRoom_19()
    {
    }

    /// <summary>
    /// 世界頻道Value（40051）
    /// </summary>
    void Protocol_ChatRoom_20()
    {
    }

    /// <summary>
    /// 取得世界頻道enable狀態及設定語言
    /// .2014-09-01.
    /// </summary>
    void Protocol_ChatRoom_21()
    {
    }

    #endregion

    #endregion

    #region 任務

    /// <summary>
    /// 任務資訊（50001）
    /// </summary>
    void Protocol_Mission_1()
    {
    }

    /// <summary>
    /// 送出任務完成訊息（50002）
    /// </summary>
    void Protocol_Mission_2()
    {
    }

    /// <summary>
    /// 開啟提示認成 （50003）
    /// </summary>
    void Protocol_Mission_3()
    {
    }

    void Protocol_Mission_4()
    {
    }

    #endregion

    #region 直播

    // S:14-1-X 登入直播畫面更新--原 BGLiveSwitch（120001）
    void Protocol_Live_1()
    {
    }

    // S:14-2-X 登入直播畫面更新--原 BGLiveMovie（120002）
    void Protocol_Live_2()
    {
    }

    // S:14-3-X 課堂中 擷取畫面更新驗證（提供 GM Background 顯示）
    void Protocol_Live_3()
    {
    }

    // S:14-4-X 課堂中 下課結束自動跳轉動畫
    void Protocol_Live_4()
    {
    }

    // S:14-5-X 上課中 上課中影片更動（120021），EP15.
    void Protocol_Live_5()
    {
    }

    // S:14-6-X 上課中 有同學離開X秒自動跳轉身動畫（120022）
    void Protocol_Live_6()
    {
    }

    // S:14-7-X 下課中 下課中影片更動（120031）
    void Protocol_Live_7()
    {
    }

    // S:14-8-X 互動區 開成功使用（ 125021 ）
    void Protocol_Live_8()
    {
    }

    // S:14-9-X 互動區 影片更動（ 125022 ）
    void Protocol_Live_9()
    {
    }

    // S:14-10-X 互動區 停止使用（125023 ）
    void Protocol_Live_10()
    {
    }

    // S:14-11-X 直播短片切換（120501）
    void Protocol_Live_11()
    {
    }

    // S:14-12-X 直播短片切換（120601）
    void Protocol_Live_12()
    {
    }

    // S:14-13-X 直播短片切換（120901）
    void Protocol_Live_13()
    {
    }

    // S:14-14-X 直播短片撥放（120902）
    void Protocol_Live_14()
    {
    }

    // S:14-15-X 直播相關通知（120903）
    void Protocol_Live_15()
    {
    }

    #endregion


    #region 道具

    // S:15-1-X 使用道具成功
    void Protocol_Item_1()
    {
    }

    // S:15-2-X 搓星成功
    void Protocol_Item_2()
    {
    }

    // S:15-3-X 星幻印使用失敗
    void Protocol_Item_3()
    {
    }

    #endregion

    #region 扭蛋系統

    // S:16-1 取得星紅點狀態
    void Protocol_Gacha_1()
    {
    }

    // S:16-2 將星紅點狀態改為不顯示 => 重置星紅點狀態 
    void Protocol_Gacha_2()
    {
    }

    // S:16-3 加蛋率功能
    void Protocol_Gacha_3()
    {
    }

    // S:16-4 填完问卷讯息
    void Protocol_Gacha_4()
    {
    }

    // S:16-5 取得问卷内容
    void Protocol_Gacha_5()
    {
    }
    #endregion

    #region BAR

    // S:17-1-X 顯示BAR
    void PROTOCOL_BAR_1()
    {
    }

    // S:17-2-X 切換Bar
    void PROTOCOL_BAR_2()
    {
    }

    void PROTOCOL_BAR_3()
    {
    }

    #endregion
    /// <summary>
    /// GM exam table setup: table number, group, style and password, then ten second values, then a
    /// 2-byte count followed by that many question strings. Everything goes to GManager.SetTable
    /// together.
    /// </summary>
    void Protocol_GMTool_1()
    {
        GManager control = GManager.Instance;
        ushort tableNum = PlayerPacket.DecodeUInt16();
        byte group = PlayerPacket.DecodeUInt8();
        byte style = PlayerPacket.DecodeUInt8();
        ushort pwd = PlayerPacket.DecodeUInt16();
        // Exactly 10 per-question second bytes always follow before the question list.
        byte[] secs = new byte[10];
        for (int i = 0; i < 10; i++)
        {
            secs[i] = PlayerPacket.DecodeUInt8();
        }
        List<string> questions = new List<string>();
        // The question count is two bytes, so up to 65535 strings can follow.
        ushort TotalQuest = PlayerPacket.DecodeUInt16();
        for (int i = 0; i < TotalQuest; i++)
        {
            string question = PlayerPacket.DecodeString();
            questions.Add(question);
        }
        control.SetTable(tableNum, group, style, pwd, secs, questions);
    }
    void Protocol_GMTool_2()
    {
        GManager control = GManager.Instance;
        // Participant count (4 bytes), question count (2) and status (1) are stored in GManager,
        // and SetStatus applies the status.
        uint participantNum = PlayerPacket.DecodeUInt32();
        ushort questionNum = PlayerPacket.DecodeUInt16();
        byte status = PlayerPacket.DecodeUInt8();
        control.ParticipantNum = participantNum;
        control.QuestionNum = questionNum;
        control.SetStatus(status);
    }
    void Protocol_GMTool_3()
    {
        GManager control = GManager.Instance;
        // The table number is read so later fields line up. The result counts go straight into
        // GManager.
        ushort tableNum = PlayerPacket.DecodeUInt16();
        control.Result_QuestionNum = PlayerPacket.DecodeUInt16();
        control.Result_ParticipantNum = PlayerPacket.DecodeUInt32(); ;

        // Types 1 to 4 carry a wrong-answer breakdown and type 5 carries a player ranking. Any
        // other type reads nothing more and sends an empty list.
        byte type = PlayerPacket.DecodeUInt8();
        ushort TotalIndex = PlayerPacket.DecodeUInt16();
        List<GManagerRankItem> Items = new List<GManagerRankItem>();

        // When TotalIndex is 0 nothing more is read. Otherwise a 2-byte QA index is followed by
        // exactly 10 records, each a 1-byte wrong count and a 4-byte player count, 5 bytes each,
        // whatever the value of TotalIndex.
        if (type >= 1 && type <= 4)
        {
            // 全錯不顯示
            if (TotalIndex != 0)
            {
                ushort QA_Index = PlayerPacket.DecodeUInt16();
                control.QA_Index = QA_Index;

                for (int i = 0; i < 2 * 5; i++)
                {
                    GManagerRankItem item = new GManagerRankItem();
                    byte wrongCount = PlayerPacket.DecodeUInt8();
                    uint playerCount = PlayerPacket.DecodeUInt32();
                    // The record becomes a display label built from the wrong-answer count and the
                    // number of players.
                    item.ID = "答錯 " + wrongCount.ToString() + "題：" + playerCount.ToString() + "人";
                    Items.Add(item);
                }
            }
        }
        else if (type == 5)
        {
            // Type 5 has TotalIndex ranking records, each with a 4-byte ID, a name, a 2-byte
            // number and a 4-byte time in milliseconds.
            for (int i = 0; i < TotalIndex; i++)
            {
                GManagerRankItem item = new GManagerRankItem();
                item.ID = PlayerPacket.DecodeUInt32().ToString();
                item.AliasName = PlayerPacket.DecodeString();
                item.Num = PlayerPacket.DecodeUInt16().ToString();
                TimeSpan span = TimeSpan.FromMilliseconds(PlayerPacket.DecodeUInt32());
                // The time is formatted with string 1584 as minutes, seconds and hundredths. For
                // example, 83456 ms becomes 1, 23 and 45.
                item.Sec = string.Format(R_String.Get(1584), span.Minutes, span.Seconds, span.Milliseconds / 10);
                Items.Add(item);
            }
        }
        // GManager receives the list for every type, including an empty list when nothing was
        // decoded.
        control.SetIRankItem(Items);
    }
    void Protocol_GMTool_4()
    {
        GManager control = GManager.Instance;
        // One byte is stored as GManager.Competence. LoginCallback compares it with
        // Competence.Member to decide whether to open Description.
        var result = PlayerPacket.DecodeUInt8();
        control.Competence = result;
    }
    #endregion
}
