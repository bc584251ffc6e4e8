/*
 * Keeps one PlayerControl component on a parent GameObject as the game's connection to the server,
 * and turns client actions into outgoing messages. InitControl replaces any PlayerControl and
 * ProtocolDecoder already on that parent. Awake then creates the PlayerSocket and takes its
 * packet. Every Send method fills that packet with Encode calls, then SendToServer dispatches it
 * under a main and sub kind. Each frame, Update drives the heartbeat and the socket, LateUpdate
 * advances the server clock once it has been set, and OnDestroy closes the connection.
 */
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// SendLoginOffline sends these values as one byte, so they must stay within 0 to 255.
    /// </summary>
    public enum GameExitType
    {
        Normal = 25,
        InBattle = 34,
        HomeButton = 67
    }

    /// <summary>
    /// Set by InitControl(GameObject). The parameterless InitControl reuses it, so the overload
    /// taking a parent must run first.
    /// </summary>
    static GameObject _parentGameObject;
    /// <summary>
    /// The single live instance. HasInit and CurrentControl both read it, and InitControl replaces
    /// it.
    /// </summary>
    static PlayerControl _currentControl = null;

    PlayerSocket _Socket = null;

    /// <summary>
    /// Read by Send_RoleEdit when it builds its message, so it must hold the edited values before
    /// that call.
    /// </summary>
    public PlayerData PlayerData = new PlayerData();
    public bool HasSendFacebookUserName = false;

    /// <summary>
    /// Stays at zero ticks until it is set through ServerTime. LateUpdate only advances it once it
    /// is non-zero.
    /// </summary>
    DateTime _serverTime;

    private StringBuilder _rcvContent = new StringBuilder();
    private StringBuilder _sendContent = new StringBuilder();

    public bool TestMsg = false;
    /// <summary>
    /// The fraction of a second that LateUpdate carries between frames, so the server clock only
    /// ever gains whole seconds.
    /// </summary>
    float _lastUpdateTime = 0;
    public string TestName = string.Empty;
    public string TmpRoleName = string.Empty;

    NETWORK_DISCONNECT _disconnectRes;

    public bool NeverLoginSuccessfully = true;

    Heartbeat _heartbeatState = new Heartbeat();
    bool _isLogining = false;
    public static bool HasInit
    {
        get { return _currentControl != null; }
    }
    public static PlayerControl CurrentControl
    {
        get { if (_currentControl == null) { } return _currentControl; }
    }
    public static void InitControl(GameObject parent)
    {
        _parentGameObject = parent;
        InitControl();
    }
    public static void InitControl()
    {
        // Removing the old component before adding a new one leaves a single PlayerControl on the
        // parent. The new component's Awake then builds a fresh socket.
        if (_currentControl)
            UnityEngine.Object.DestroyImmediate(_currentControl);
        _currentControl = _parentGameObject.AddComponent<PlayerControl>();

        // ProtocolDecoder is replaced the same way, so each init pairs the new control with a
        // fresh decoder.
        ProtocolDecoder decoder = _parentGameObject.GetComponent<ProtocolDecoder>();
        if (decoder)
            UnityEngine.Object.DestroyImmediate(decoder);
        _parentGameObject.AddComponent<ProtocolDecoder>();
    }
    public DateTime ServerTime { get { return _serverTime; } set { _serverTime = value; } }
    /// <summary>
    /// Passes straight through to the socket, so it needs Awake to have created one.
    /// </summary>
    public bool IsStopProtocolSending { get { return _Socket.IsStopProtocolSending; } set { _Socket.IsStopProtocolSending = value; } }
    public NETWORK_DISCONNECT DisconnectRes
    {
        get { return _disconnectRes; }
        set { _disconnectRes = value; }
    }
    public bool IsLogining
    {
        get { return _isLogining; }
        set { _isLogining = value; }
    }
    public PlayerPacket PlayerPacket
    {
        get;
        set;
    }
    void Awake()
    {
        // The socket is built here rather than in InitControl, so it exists as soon as the
        // component is added. The packet taken from it is the buffer that all Send methods write
        // into.
        _Socket = new PlayerSocket(3587);
        _Socket.OnConnectError = CallbackConnectError;
        _Socket.OnSendError = OnSendError;

        PlayerPacket = _Socket.GetPacket();
    }
    public SocketError? ConnectResult
    {
        // Null when no socket exists; otherwise the socket's own last connect result.
        get { return (_Socket != null) ? _Socket.ConnectResult : null; }
    }
    void CallbackConnectError(SocketError e)
    {
        // Only a failed connect while the login screen is visible turns off the login mask, so the
        // player is not left waiting behind it.
        if (e != SocketError.Success &&
            LoginUI.ObjectInstance &&
            LoginUI.ObjectInstance.Visible)
        {
            LoginUI.ObjectInstance.SetMaskScreen(false);//隱藏遮罩動畫
        }
    }
    void OnSendError(SocketError e)
    {
        if (e == SocketError.Shutdown)//10058
        {
            // Marks the heartbeat so it can react to the socket having been shut down. Other send
            // errors are not handled here.
            _heartbeatState.IsSocketShutdown = true;
        }
    }
    void OnApplicationPause(bool pause)
    {
        _heartbeatState.OnApplicationPause(pause);
    }
    private void Update()
    {
        // The heartbeat runs first on every frame. Queued messages are processed only while
        // protocol sending is not stopped, but the socket itself is updated on every frame.
        _heartbeatState.Update();
        if (_Socket != null && !IsStopProtocolSending)
            if (_Socket != null)
                _Socket.UpdateMessage();

        _Socket.UpdateSocket();
    }
    void LateUpdate()
    {
        // Advances the server clock by whole seconds. The check runs before this frame's delta is
        // added. For example, a carry of 1.3 adds 1 second and keeps 0.3, and the new delta joins
        // that remainder for the next frame.
        if (_serverTime.Ticks > 0)
        {
            if (_lastUpdateTime >= 1)
            {
                byte wholeSeconds = (byte)_lastUpdateTime;
                _serverTime = _serverTime.AddSeconds(wholeSeconds);
                _lastUpdateTime -= wholeSeconds;
            }
            _lastUpdateTime += Time.deltaTime;
        }
    }
    void OnGUI()
    {
        _heartbeatState.OnGUI();
    }

    void OnDestroy()
    {
        // Disconnects only a live connection. It then drops the socket and empties both builders
        // so nothing uses them after the component is gone.
        if (_Socket != null && _Socket.IsConnected)
            _Socket.DoDisconnect();
        _Socket = null;

        if (_rcvContent != null)
            _rcvContent.Remove(0, _rcvContent.Length);
        _rcvContent = null;
        if (_sendContent != null)
            _sendContent.Remove(0, _sendContent.Length);
        _sendContent = null;
    }

    public bool IsGameServerConnected
    {
        get { return _Socket != null && _Socket.IsConnected; }
    }
    public PlayerSocket Network
    {
        get { return _Socket; }
    }
    public Heartbeat HeartbeatState
    {
        get { return _heartbeatState; }
    }

    public void ChangeGameServerConfig(string ip)
    {
        // The global server address changes even when no socket exists. The socket and the
        // heartbeat are pointed at the new address only when a socket is present.
        Client.GameServerIP = ip;
        if (_Socket != null)
        {
            _Socket.ChangeConnectIP(ip);
            _heartbeatState.ConnectIP = ip;
        }
    }
    public void OpenConnection()
    {
        // A connect attempt starts only while the client task reports ConnectNone. In any other
        // state, or with no task, the call does nothing.
        if (ClientTask.Instance != null && ClientTask.Instance.State == ClientState.ConnectNone)
        {
            if (Network == null)
                return;

            Network.TryConnect();
        }

    }
    public void Disconnect()
    {
        if (_Socket != null)
            _Socket.DoDisconnect();
    }
    public void Disconnect(bool isUnstableDisconnect)
    {
        // Disconnects and, for an unstable link, also shows a dialog asking the player to log in
        // again.
        _Socket.DoDisconnect();
        if (isUnstableDisconnect)
        {
            MessageDialog.Show("連線不穩定，請重新登入");
        }
    }
    public void GotoServerSelect()
    {
        StartCoroutine(CoroutineWaitLoginRequirements());
    }
    IEnumerator CoroutineWaitLoginRequirements()
    {

        // Polls once per frame until the game tables finish loading. It then hides all UI, closes
        // the launch UI, shows the login UI and clears the level, in that order.
        while (!GameTableLoader.Instance.IsFinished)
            yield return null;

        UIStation.Instance.HideAllUI();
        GameLaunchTask.Instance.CloseLaunchUI();
        UIStation.Class<LoginUI>().Show();

        LevelMain.Instance.Clear();
    }


    #region control_socket_send

    public bool IsNetworkConnected
    {
        get
        {
            return _Socket.IsConnected;
        }
    }
    public void SendToServer(byte mainKind, byte subKind)
    {
        // Every Send method fills PlayerPacket with Encode calls and then calls this. The encode
        // order is the message layout, so fields must not be reordered; the main and sub kinds
        // select which message it is.
        _Socket.SendToServer(mainKind, subKind);
    }
    #region send--base
    //Send--base--
    public void SendLogin(string vAccount, string vPassword, LOGIN_WAY vLoginWay)
    {
        // Layout: login way byte, a constant byte 111, account type byte, account and password
        // strings, platform id as UInt32, then the device IMEI string, sent as kind 1/1. The
        // connect loading screen is shown after sending.
        PlayerPacket.EncodeUInt8((byte)vLoginWay);// 登入管道

        PlayerPacket.EncodeUInt8(111);
        PlayerPacket.EncodeUInt8((byte)Login.Instance.LoginAccountType);
        PlayerPacket.EncodeString(vAccount);
        PlayerPacket.EncodeString(vPassword);

        int platformID = AppSettings.ClientPlatformID;  // 平台號碼
        PlayerPacket.EncodeUInt32((uint)(platformID));

        PlayerPacket.EncodeString(Client.Instance.DeviceIMEI);

        SendToServer(1, 1);
        CommonObject<Loading>.Object.Show(LoadingKind.Connect, true);
    }
    public void SendFailPackets()
    {
        _Socket.HandleAfterLogin();
    }

    public void Send_RoleEdit()
    {
        // Sends name, gender, birth year as UInt16, month and day, then a star recomputed from the
        // birth date by GetStar rather than the stored Star, then city and unit, as kind 1/2.
        PlayerPacket.EncodeString(PlayerData.Name);
        PlayerPacket.EncodeUInt8(PlayerData.Gender);

        PlayerPacket.EncodeUInt16(PlayerData.Birth.Year);
        PlayerPacket.EncodeUInt8(PlayerData.Birth.Month);
        PlayerPacket.EncodeUInt8(PlayerData.Birth.Day);

        PlayerPacket.EncodeUInt8(PlayerData.GetStar(PlayerData.Birth.Month, PlayerData.Birth.Day));
        PlayerPacket.EncodeUInt8(PlayerData.CityID);
        PlayerPacket.EncodeUInt8(PlayerData.Unit);
        SendToServer(1, 2);
    }
    public void Send_AutoCreateRole()
    {
        SendToServer(1, 3);
    }
    public void SendLoginOffline(PlayerControl.GameExitType exitType)
    {
        // The exit type travels as its byte value; for example, InBattle is sent as 34.
        PlayerPacket.EncodeUInt8((byte)exitType);
        SendToServer(1, 5);
    }
    public void Send_Login_6()
    {
    }
    public void Send_Login_7(string aName)
    {
        PlayerPacket.EncodeString(aName);
        SendToServer(1, 7);
    }
    public void Send_Login_8()
    {
        SendToServer(1, 8);
    }
    public void Send_MyFBName()
    {
    }

    public void Send_PhoneNumber_Tie()
    {
        // Reads the phone number and real name from the shared PhoneLogin object, which must
        // already hold them.
        PhoneLogin login = CommonObject<PhoneLogin>.Object;

        PlayerPacket.EncodeString(login.PhoneNumber);
        PlayerPacket.EncodeString(login.TrueName);
        SendToServer(1, 11);
    }
    public void Send_PhoneNumber_Verify()
    {
        PhoneLogin login = CommonObject<PhoneLogin>.Object;

        PlayerPacket.EncodeUInt32(login.VerifyCode);
        SendToServer(1, 12);
    }



    public void Send_DeviceToken(string token)
    {
        PlayerPacket.EncodeString(token);
        SendToServer(1, 13);
    }
    public void Send_Facebook_ShareLink_GetExp()
    {
    }
    public void Send_CompleteUploadImage(byte kind)
    {
        PlayerPacket.EncodeUInt8(kind);
        SendToServer(1, 15);
    }
    public void Send_DeviceName()
    {
        // Sends the device model and the major OS version as a byte. The Android prefix is
        // removed, text up to the first space is kept, and the part before the first dot is
        // parsed, so "Android OS 10 / API-29" gives 10. The text must contain a space after the
        // prefix; a failed parse sends 0.
        string model = SystemInfo.deviceModel;
        byte osApi = 0;
        string osInfo = SystemInfo.operatingSystem;
        osInfo = osInfo.Replace("Android OS ", string.Empty);
        int spaceIndex = osInfo.IndexOf(' ');
        osInfo = osInfo.Substring(0, spaceIndex);
        byte.TryParse(osInfo.Split('.')[0], out osApi);
        PlayerPacket.EncodeString(model);
        PlayerPacket.EncodeUInt8(osApi);
        SendToServer(1, 16);
    }

    public void Send_Ask_ADMOVIE(byte datKind)
    {
        PlayerPacket.EncodeUInt8(datKind);
        SendToServer(1, 17);
    }

    public void Send_ChangeMask(ushort iMaskID)
    {
        PlayerPacket.EncodeUInt16(iMaskID);
        SendToServer(2, 9);
    }
    public void Send_SetMemberInfo(byte CityID, ushort CountryID, string Address, string email)
    {
        PlayerPacket.EncodeUInt8(CityID);
        PlayerPacket.EncodeUInt16(CountryID);
        PlayerPacket.EncodeString(Address);
        PlayerPacket.EncodeString(email);
        SendToServer(2, 10);
    }
    public void Send_Diamoond2Coin(uint iDiamondNum, uint iCoinNum)
    {
    }

    public void Send_ChangeLevelPicID(ushort iLevelPicID)
    {
    }
    public void Send_Character_GetFansList()
    {
    }

    public void Send_Character_GetTrackList()
    {
    }

    public void Send_Character_SetTrack()
    {
    }

    public void Send_Character_GetPersonalData()
    {
    }

    public void Send_Character_GetGifts()
    {
    }

    public void Send_Character_GetSearch()
    {
    }

    public void Send_Character_GetSearch_SongName()
    {
    }

    public void Send_Character_Doll_Select()
    {
    }

    public void Send_Character_Doll_CancelNew(ushort dollID)
    {
    }

    public void Send_Pass_Test(byte iPass)
    {
        PlayerPacket.EncodeUInt8(iPass);
        SendToServer(3, 7);
    }
    #endregion //Send--base--

    #region control_after_receive
    //Receive--Controller--
    public void Send_Ask_Contest()
    {
    }
    public void Send_OpenVoting_Contest()
    {
    }
    public void Send_Vote_for_Singer(byte no, uint iCardID)
    {
    }
    public void Send_OpenSup_Contest(byte open)
    {
    }
    public void Send_TV_RefreshDoll()
    {
    }
    public void Send_TV_BarrageMessage(string text)
    {
    }
    public void Send_TV_Answer(byte ans , byte AdNo)
    {
    }
    public void Send_Ask_Arena()
    {
    }
    public void Send_Finals_BetChoice(byte choice)
    {
    }
    public void Send_Ask_Video(byte Check)
    {
    }
    public void Send_Ask_VideoResult(byte OnLine)
    {
    }
    public void Send_Finals_Barrage(byte effect, string msg)
    {
    }
    public void Send_GetSupSingerList()
    {
    }
    public void Send_GiftToStage(byte iGiftID, byte iNum, uint iCardID)
    {
    }
    public void Send_GetTicket(byte idx)
    {
    }
    public void Send_Turn_Roulette()
    {
    }
    public void Send_ItemToStage(byte iGiftID, ushort iItem, ushort Idx, byte iNum, uint iCardID)
    {
    }
    

    public void Send_First_Item()
    {
    }
    public void Mail_GetBonus()
    {
    }
    public void PersonalStage_View_1(uint CardID)
    {
    }
    public void Send_MessageBoard_View(uint CardID, ulong No, byte way)
    {
    }
    public void SendMessageBoard_Send(uint CardID, string message)
    {
    }
    public void SendMessageBoard_Reply(uint CardID, ulong MessageIndex, string Message, uint ReplyCardID)
    {
    }
    public void SendMessageBoard_ViewReply(uint CardID, ulong MessageIndex, ulong ReplyIndex)
    {
    }
    public void SendMessageBoard_Delete(ulong MessageNo)
    {
    }
    public void SendVote(uint CardID, byte ActID)
    {
    }
    public void Send_GetVotingRecentList()
    {
    }

    //Ranking
    //   -Pop
    //       -Ask
    public void SendEnter(ushort ipwd)
    {
        // Every exam message starts with the current ExamManager session so it can be tied to that
        // exam. Here the password follows, as kind 10/1.
        PlayerPacket.EncodeUInt16(ExamManager.Instance.Session);
        PlayerPacket.EncodeUInt16(ipwd);
        SendToServer(10, 1);
    }
    public void SendQuestData(ushort iNo, byte iAns, ushort iSec)
    {
        PlayerPacket.EncodeUInt16(ExamManager.Instance.Session);
        PlayerPacket.EncodeUInt16(iNo);
        PlayerPacket.EncodeUInt8(iAns);// 0=>time out, 1=>A, 2=>B, 3=>C, 4=>D
        PlayerPacket.EncodeUInt16(iSec);
        SendToServer(10, 2);
    }

    public void Send_QuestList(List<AnsData> iAnsList)
    {
        // Sends the session and the answer count as UInt16. For each answer it then sends the
        // answer byte and the time converted from seconds to milliseconds; for example, 2.5
        // seconds becomes 2500.
        PlayerPacket.EncodeUInt16(ExamManager.Instance.Session);
        PlayerPacket.EncodeUInt16((ushort)(iAnsList.Count));
        for (int i = 0; i < iAnsList.Count; i++)
        {
            PlayerPacket.EncodeUInt8((byte)iAnsList[i].Ans);
            PlayerPacket.EncodeUInt16((ushort)(iAnsList[i].AnsSec * 1000));
        }
        SendToServer(10, 3);
    }

    public void Send_EnterStageID(ushort ID)
    {
        PlayerPacket.EncodeUInt16(ID);
        SendToServer(10, 11);
    }

    public void Send_TopicUserAns(TopicDataPass tdp)
    {
        // Answer codes are remapped before sending: 0 becomes 1, 1 becomes 2, and 100 becomes 0.
        // The count byte is the full array length, and the topic time goes last as UInt32.
        PlayerPacket.EncodeUInt16(tdp.stage);
        PlayerPacket.EncodeUInt8(tdp.index);
        PlayerPacket.EncodeUInt8((byte)tdp.ans.Length);
        string str = string.Empty;
        // 控制器送題目作答記錄><" 小心byte的位置
        for (int i = 0; i < tdp.ans.Length; i++)
        {
            switch (tdp.ans[i])
            {
                case 0:
                    PlayerPacket.EncodeUInt8(1);
                    str += "1, ";
                    break;
                case 1:
                    PlayerPacket.EncodeUInt8(2);
                    str += "2, ";
                    break;
                case 100:
                    PlayerPacket.EncodeUInt8(0);
                    str += "0, ";
                    break;
            }
        }
        PlayerPacket.EncodeUInt32(tdp.topicMilSec);
        SendToServer(10, 12);
    }

    //送系責拉取畫面ID給控制器
    public void Send_ADStageID(ushort ID)
    {
        // Same shape as Send_EnterStageID, a single UInt16 id, but under sub kind 13.
        PlayerPacket.EncodeUInt16(ID);
        SendToServer(10, 13);
    }

    //Viewing
    //   - Board
    public void Send_VidwBoard(byte kind)
    {
    }
    public void Send_AskBoardVideo(byte kind)
    {
    }
    //Chat
    public void Send_ViewRecommendList()
    {
    }
    public void Send_GetNewcbParty()
    {
    }
    public void Send_CreateChatRoom(string iTitle)
    {
    }
    public void Send_AddChatRoom(byte sn, uint CardID)
    {
    }
    public void Send_RandomImageDoll(byte sn)
    {
    }
    public void Send_ChatRoomTalk(byte sn, string iMsg)
    {
    }
    public void Send_GetSomeoneInfo(uint CardID)
    {
    }
    public void Send_SetTrack_Someone(uint CardID, bool IsTrack)
    {
    }

    public void Send_SetHide_Someone(byte sn, uint CardID, byte IsShielded)
    {
    }

    //取得隱藏陣列
    public void Send_GetHideData(byte sn)
    {
    }
    public void Send_ExitChatRoom(byte kind, byte sn)
    {
    }

    public void Send_MicroRecord(byte[] bytesData)
    {
    }

    public void Send_GetMicroRecord()
    {
    }

    public void Send_EmoticonsID(byte sn, ushort EmoticonsID)
    {
    }

    public void Send_SetChatRoomMsg(bool MsgIsOn)
    {
    }

    public void Send_GetMyFansList()
    {
    }

    public void Send_SetSpreadMsg(byte sn, uint CardID, string iMsg)
    {
    }

    //任務 - 簽到
    public void Send_AskDownloadMission()
    {
    }
    public void Send_AskAllowSign(byte Idx)
    {
    }
    public void Send_AskEndSign(byte Idx)
    {
    }
    public void DoFinishedAsk(List<R_admission> data)
    {
    }
    /// <summary>
    /// True only when the Finished list exists and holds at least one entry.
    /// </summary>
    public bool NeedProcessFinishData
    {
        get { return Finished != null && Finished.Count != 0; }
    }
    private List<R_admission> Finished;
    public void ProcessFinishData()
    {
    }
    
    //任務 - 問答
    public void Send_QAMission(byte Idx, byte rightNum, List<SelectionItem> resList)
    {
    }


    //大家唱
    public void Send_OpenLiveList()
    {
    }
    public void Send_CreateLiveEvent(string theme)
    {
    }
    public void Send_CreateLiveSuccess(string url)
    {
    }
    public void Send_JoinLive(uint CardID)
    {
    }
    public void Send_RefreshDoll()
    {
    }
    public void Send_LiveAddMessage(string msg)
    {
    }
    public void Send_RequestDataFrame(uint CardID)
    {
    }
    public void Send_ShieldSomeone(uint CardID, byte state)
    {
    }
    public void Send_OpenShieldList()
    {
    }
    public void Send_LiveRoomAct(byte state)
    {
    }
    public void Send_SendEmoji(ushort id)
    {
    }
    public void Send_LiveReward()
    {
    }
    public void Send_RefreshLiveID(string id)
    {
    }

    //物品
    public void Send_Item_Send()
    {
    }
    public void Send_Item_SellOrDelete(ushort itemPos, ushort itemID, byte count)
    {
    }
    public void Send_Item_ParcelOpen()
    {
    }
    public void Send_Item_ParcelGet(byte pos, ushort itemID)
    {
    }

    //扭蛋功能
    public void Send_OpenGacha()
    {
    }
    public void Send_GetGachaInfo(ushort No)
    {
    }
    public void Send_OpenGaacha(ushort No, byte Num)
    {
    }
    public void Send_CloseGacha()
    {
    }
    public void Send_GetJBReward(byte No)
    {
    }

    //分享
    public void Send_ShareSuccess()
    {
    }
    public void Send_WatchAD()
    {
        // Carries no payload, only kind 17/3.
        SendToServer(17, 3);
    }
    #endregion //control_after_receive
    #endregion //control_socket_send

    #region QA table
    // QA table
    public void Send_QASetTable(ushort _tableNum, byte _group, byte _style, ushort _pwd, int[] _sec)
    {
        // Encodes table number, group, style and password, then exactly ten timing values as
        // bytes. _sec must have at least ten entries, and each int is cut to a byte.
        PlayerPacket.EncodeUInt16(_tableNum);
        PlayerPacket.EncodeUInt8(_group);
        PlayerPacket.EncodeUInt8(_style);
        PlayerPacket.EncodeUInt16(_pwd);
        for (int i = 0; i < 10; ++i)
        {
            PlayerPacket.EncodeUInt8((byte)_sec[i]);
        }
        SendToServer(18, 1);
    }

    public void Send_QATable_RoomOpen(ushort _tableNum, byte _res)
    {
        // The open, start and stop messages share one layout, a table number then a result byte.
        // They differ only in sub kind: 2, 3 and 4.
        PlayerPacket.EncodeUInt16(_tableNum);
        PlayerPacket.EncodeUInt8(_res);
        SendToServer(18, 2);
    }

    public void Send_QATable_Start(ushort _tableNum, byte _res)
    {
        PlayerPacket.EncodeUInt16(_tableNum);
        PlayerPacket.EncodeUInt8(_res);
        SendToServer(18, 3);
    }
    public void Send_QATable_Stop(ushort _tableNum, byte _res)
    {
        PlayerPacket.EncodeUInt16(_tableNum);
        PlayerPacket.EncodeUInt8(_res);
        SendToServer(18, 4);
    }
    public void Send_QATable_NextQA()
    {
        // Asks for the next question and carries no payload.
        SendToServer(18, 5);
    }
    public void Send_QATableInfo(ushort _tableNum)
    {
        // Requests table information for one table number under sub kind 6.
        PlayerPacket.EncodeUInt16(_tableNum);
        SendToServer(18, 6);
    }
    #endregion
}
