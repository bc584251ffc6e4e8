/*
 * Connects a GameSocket to a PlayerPacket. Received chunks go straight to DecodeProtocol, while
 * outgoing frames are built by the packet and appended to _sendStream, which UpdateSocket passes
 * to the socket. While disconnected, Send moves outgoing bytes into _suspendedStream, and
 * SendFailPackets puts them back into _sendStream after login. UpdateMessage dispatches queued
 * messages only while connected and not stopped.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;


public class PlayerSocket
{
    #region Field

    private const int ReceiveBufferSize = 16384;

    private PlayerPacket _packet;
    private GameSocket _gameSocket = new GameSocket(ReceiveBufferSize);

    // 直接收、送封包來作業的IO感，而PlayerPacket則是要把IO封裝起來，讓收、送封包可以用封包作業取代IO。
    // IO不處理封包，需照封包長度方式切成子封包，再送入PlayerPacket。

    private MemoryStream _receiveStream = new MemoryStream(); // 收封包
    private MemoryStream _sendStream = new MemoryStream(); // 送封包

    private const int SendBufferSize = 8192;

    /// <summary>
    /// Static, so the flag is shared by every PlayerSocket and reset by each constructor.
    /// </summary>
    private static bool _isSendFail = false;

    //原本避免exploit而做的玩家斷線後將暫停所有封包的設計
    //修改成只要在斷線期間不要送玩家移動的封包就好
    //因此將玩家斷線後暫存的封包方式修改成只新增所需的封包
    public MemoryStream _suspendedStream = new MemoryStream(); //斷線後送出的封包，用來確認玩家斷線後到底做什麼
    public bool IsStopProtocolSending = false; //如果淨化封包成功，我們需要停止一切Send封包的動作并清空Server，并且在重連時重置

    public Action<SocketError> OnConnectError;
    public Action<SocketError> OnSendError;

    public SocketError? ConnectResult
    {
        get
        {
            if (null == _gameSocket)
            {
                return null;
            }
            return _gameSocket.ConnectResult;
        }
    }

    public void CallbackConnectError(SocketError e)
    {
        if (OnConnectError != null)
        {
            OnConnectError(e);
        }
    }

    public void CallbackSendError(SocketError e)
    {
        if (OnSendError != null)
        {
            OnSendError(e);
        }
    }

    private string _connectIP;
    private int _connectPort;

    public PlayerSocket(int connectPort)
    {
        this._connectPort = connectPort;
        _isSendFail = false;
        _gameSocket.OnReceiveCallback = ReceiveCallback;
        _gameSocket.OnConnectError = CallbackConnectError;
        _gameSocket.OnSendResult = CallbackSendError;
        _packet = new PlayerPacket();
    }

    #endregion

    #region Function

    public PlayerPacket GetPacket() { return this._packet; }

    private void ReceiveCallback(byte[] receiveBuffer, int count) =>  _packet.DecodeProtocol(_receiveStream, receiveBuffer, count);

    public void TryConnect() => Connect();

    public void DoDisconnect()
    {
        _gameSocket.Disconnect();
        // Pending send and receive bytes and undispatched messages are dropped, but
        // _suspendedStream is kept for SendFailPackets.
        _receiveStream.SetLength(0);
        _sendStream.SetLength(0);
        _packet.Clear();
    }

    //當斷線後重連，其暫存的封包會重送
    //要這樣做主要是要讓玩家在重連後繼續執行沒有完成的動作
    public void HandleAfterLogin() => SendFailPackets();

    //把斷線後嘗試送出的封包再送一次
    public void SendFailPackets()
    {
        // WriteTo copies the whole suspended buffer regardless of Position, after anything already
        // waiting in _sendStream.
        _suspendedStream.WriteTo(_sendStream);
        _suspendedStream.SetLength(0);
        _isSendFail = false;
    }

    public void ChangeConnectIP(string connectIP) => _connectIP = connectIP;

    public void Connect() => _gameSocket.Connect(_connectIP, _connectPort);

    public void UpdateSocket() => _gameSocket.Update(_sendStream);

    public void UpdateMessage()
    {
        // While stopped or disconnected, received messages stay queued until a later call
        // dispatches them or Clear drops them.
        if (IsStopProtocolSending) return;
        if (IsConnected) { _packet.HandleAllProtocals(); }
    }

    //因為有主線程及副線程 此處送封包流程如下：
    //一、封包流程一
    //1.送封包流程由主線程使用PlayerPacket的EncodeProtocol進行協議封包
    //2.主線程呼叫PlayerSocket的Send接口(void Send(MemoryStream stream))
    //使用_packet.ExtractBuffer(stream,_sendStream)將主線程PlayerPacket裡
    //的_encodeStream裡的訊息，流入_sendStream等待被送出，並清除主線程PlayerPacket的_encodeStream
    //3.副線程呼叫UpdateSocket()去偵測_sendStream的內容是否存在
    //若有封包存在於_sendStream則取出封包內容進行送出，順利送出後_sendStream內容長度會被設定為0(若有部分內容未送出，這些內容會被保留)
    //二、封包流程二
    //1.收封包流程由副線程執行，若發現接收到封包呼叫PlayerPacket的DecodeProtocol
    //(MemoryStream receiveStream, byte[] data, int dataCount)使用
    //ExtractBuffer將Buffer的內容存至PlayerSocket的receiveStream，下次執行時可
    //使用GetPacketLength取得Buffer長度
    public void SendToServer(byte iMainKind, byte iSubKind)
    {
        if (false == _gameSocket.Connected)
        {
            // 這是唯二兩包送不出去的封包代號
            // Crazy Arcade:開新遊戲房間(歡迎)請求 
            //            1001
            // Crazy Arcade:進行遊戲中房間狀態請求
            //            5003
            if (_resendProtocolMaskList.Contains(iMainKind * 1000 + iSubKind))
            {
                // The key is main kind * 1000 + sub kind, so main 5 sub 3 gives 5003; these two
                // are discarded rather than saved in _suspendedStream, though the fail flag is
                // still set.
                _packet.ClearEncodeBuffer();
                _isSendFail = true;
                return;
            }
            UnityEngine.Debug.Log($"C:{iMainKind}-{iSubKind}協定因斷線無法送出");
        }
        // Other protocols are still encoded while disconnected, and Send then moves them into
        // _suspendedStream.
        MemoryStream stream = _packet.EncodeProtocol(iMainKind, iSubKind);
        Send(stream);
        _packet.ClearEncodeBuffer();
    }

    public void Send(MemoryStream stream)
    {
        // Moves at most 8192 bytes of the stream into _sendStream.
        _packet.ExtractBuffer(stream, _sendStream);

        if (false == _gameSocket.Connected)
        {
            // All of _sendStream moves, including earlier bytes not yet sent.
            _sendStream.WriteTo(_suspendedStream);
            _sendStream.SetLength(0);
            _isSendFail = true;
        }
    }

    public bool IsConnected { get { return _gameSocket.Connected; } }

    public bool IsSendFail { get { return _isSendFail; } set { _isSendFail = value; } }

    #endregion
    private static List<int> _resendProtocolMaskList = new List<int>()
    {
        1001, 5003
    };
}
