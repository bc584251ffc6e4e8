/*
 * Wraps a TCP client socket that the caller polls each frame. Connect builds the socket and three
 * SocketAsyncEventArgs, for connect, receive and send, then starts an asynchronous connect whose
 * outcome is stored in ConnectResult. After that, each Update call sends whatever the caller's
 * MemoryStream holds, empties the stream, and posts a receive. Two flags keep at most one send and
 * one receive outstanding, and no receive is posted while a send is pending. Received bytes go to
 * OnReceiveCallback and send outcomes go to OnSendResult.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

public class GameSocket {

    // socket
    Socket _socket;
    /// <summary>
    /// All three event args below share this endpoint, which is rebuilt on every Connect.
    /// </summary>
    IPEndPoint _connectEndPoint;
    /// <summary>
    /// Disposed inside ConnectCallback, so every Connect call creates a fresh one.
    /// </summary>
    SocketAsyncEventArgs _socketConnectAsyncEventArgs;
    SocketAsyncEventArgs _socketReceiveAsyncEventArgs;
    SocketAsyncEventArgs _socketSendAsyncEventArgs;

    // 緩衝區
    byte[] _receiveBuffer;
    /// <summary>
    /// UpdateSend may replace this with a larger array, so its length can grow past the
    /// constructor's bufferSize.
    /// </summary>
    byte[] _sendBuffer;

    /// <summary>
    /// Each flag is true from the moment its operation is posted until its callback clears it.
    /// </summary>
    bool _isSocketReceiveAsync = false;
    bool _isSocketSendAsync = false;

    // 接收資料
    public Action<byte[], int> OnReceiveCallback;

    // 傳送資料
    public Action<SocketAsyncEventArgs> OnSendCallback;

    // 連線發生錯誤
    public Action<SocketError> OnConnectError;

    // 傳送資料發生錯誤
    public Action<SocketError> OnSendResult;

    // 連線結果
    // 收到 SocketError.Success 代表連定成功
    public SocketError? ConnectResult = null;

    /// <summary>
    /// bufferSize sets the starting size of both buffers. A receive never returns more than the
    /// receive buffer's length, so a larger message arrives over several callbacks.
    /// </summary>
    public GameSocket(int bufferSize) {
        _receiveBuffer = new byte[bufferSize];
        _sendBuffer = new byte[bufferSize];
    }

    ~GameSocket() {
        Disconnect();
        if (_socket != null) {
            _socket.Close();
        }
    }

    public void Connect(string connectIP, int connectPort) {
        // Only an empty address or a negative port is rejected here, and it is rejected silently;
        // port 0 passes.
        if (connectIP == string.Empty || connectPort < 0) {
            return;
        }

        IPAddress ipAddress = null;
        try {
            ipAddress = IPAddress.Parse(connectIP);
        }
        catch {
        }

        _connectEndPoint = new IPEndPoint(ipAddress, connectPort);

        // A connected socket is shut down and closed before it is replaced; an unconnected one is
        // simply overwritten.
        if (_socket != null && _socket.Connected) {
            _socket.Shutdown(SocketShutdown.Both);
            _socket.Close();
        }

        // 清除
        ConnectResult = null;

        // 建立Socket    
        _socket = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

        // Socket Connect EventArgs
        _socketConnectAsyncEventArgs = new SocketAsyncEventArgs();
        _socketConnectAsyncEventArgs.RemoteEndPoint = _connectEndPoint;
        _socketConnectAsyncEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(ConnectCallback);

        // Socket Receive EventArgs
        _socketReceiveAsyncEventArgs = new SocketAsyncEventArgs();
        _socketReceiveAsyncEventArgs.RemoteEndPoint = _connectEndPoint;
        _socketReceiveAsyncEventArgs.SetBuffer(_receiveBuffer, 0, _receiveBuffer.Length);
        _socketReceiveAsyncEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(ReceiveCallback);

        // Socket Send EventArgs
        _socketSendAsyncEventArgs = new SocketAsyncEventArgs();
        _socketSendAsyncEventArgs.RemoteEndPoint = _connectEndPoint;
        // This starts out covering the whole send buffer, and UpdateSend narrows it to the packet
        // length before each send.
        _socketSendAsyncEventArgs.SetBuffer(_sendBuffer, 0, _sendBuffer.Length);
        _socketSendAsyncEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(SendCallback);

        // A synchronous finish raises no Completed event, so ConnectCallback runs inline.
        if (!_socket.ConnectAsync(_socketConnectAsyncEventArgs)) {
            ConnectCallback(this, _socketConnectAsyncEventArgs);
        }
    }

    /// <summary>
    /// Runs once per Connect, either inline or on a completion thread. Every outcome, Success
    /// included, is stored in ConnectResult for polling and passed to OnConnectError. The args are
    /// then disposed.
    /// </summary>
    void ConnectCallback(object sender, SocketAsyncEventArgs e) {
        if (e.SocketError != SocketError.Success) {
            UnityEngine.Debug.LogError(string.Format("Socket ConnectCallback `{0}`", e.SocketError.ToString()));
        }

        ConnectResult = e.SocketError;

        if (OnConnectError != null)
            OnConnectError(e.SocketError);

        e.Dispose();
    }

    void ReceiveCallback(object sender, SocketAsyncEventArgs e) {

        if (e.SocketError == SocketError.Success) {
            if (e.BytesTransferred > 0) {
                // Only the first BytesTransferred bytes of the shared receive buffer are valid.
                // OnReceiveCallback is invoked without a null check, so it must be set before the
                // first Update.
                OnReceiveCallback(e.Buffer, e.BytesTransferred);
            }
            else {
                // 0 bytes: the server closed the connection.
                Disconnect();
            }
        }

        // This restores the full window before the flag is cleared, so the next UpdateReceive
        // posts a receive over the whole buffer again.
        _socketReceiveAsyncEventArgs.SetBuffer(0, e.Buffer.Length);
        _isSocketReceiveAsync = false;
    }

    /// <summary>
    /// The pending flag is cleared whatever SocketError reports, so the next Update can send again.
    /// </summary>
    void SendCallback(object sender, SocketAsyncEventArgs e) {
        if (OnSendResult != null)
            OnSendResult(e.SocketError);

        _isSocketSendAsync = false;
    }

    /// <summary>
    /// Returns quietly when there is no socket or it is not connected; the socket object itself is
    /// kept.
    /// </summary>
    public void Disconnect() {
        if (_socket == null) {
            return;
        }
        if(!_socket.Connected) {
            return;
        }
        _socket.Shutdown(SocketShutdown.Both);
        _socket.Close();
    }

    public bool Connected {
        get {
            if(_socket == null) { return false; }
            return _socket.Connected;
        }
    }

    // 傳送/接收啟動
    public bool Enable() {
        // Update goes ahead only when a socket exists, it is connected, and no send is pending.
        if (_socket == null) {
            return false;
        }

        if(_socket.Connected == false) { 
            return false; 
        }

        if (_isSocketSendAsync == true) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Example with bufferSize 1024: a 1500-byte packet replaces _sendBuffer with a 1500-byte
    /// array, reads all 1500 bytes, and sends them in a single SendAsync.
    /// </summary>
    void UpdateSend(System.IO.MemoryStream sendPacket) {
        if (_isSocketSendAsync == true) {
            return;
        }

        if (sendPacket.Length <= 0) {
            return;
        }

        if (_sendBuffer.Length < sendPacket.Length) {
            _sendBuffer = new byte[(int)sendPacket.Length];
        }

        // Rewinding is needed because a writer leaves the position at the end. SetLength(0) then
        // empties the caller's stream, so the bytes count as consumed even though the send
        // finishes later.
        sendPacket.Seek(0L, SeekOrigin.Begin);
        int sendBufferCount = sendPacket.Read(_sendBuffer, 0, Math.Min((int)sendPacket.Length, _sendBuffer.Length));
        sendPacket.SetLength(0);

        // After a reallocation the args must be pointed at the new array, and the count limits the
        // send to the packet length.
        _socketSendAsyncEventArgs.SetBuffer(_sendBuffer, 0, sendBufferCount);

        // The flag is set before SendAsync so that an inline completion through SendCallback can
        // clear it.
        _isSocketSendAsync = true; // 傳送開啟

        if (!_socket.SendAsync(_socketSendAsyncEventArgs)) {
            SendCallback(this, _socketSendAsyncEventArgs);
        }
    }

    void UpdateReceive() {
        if (_isSocketSendAsync == true) {
            return;
        }

        // 是否接收中! 
        if (_isSocketReceiveAsync == true) {
            return;
        }

        // The flag is set before ReceiveAsync for the same reason: a synchronous completion clears
        // it inside ReceiveCallback.
        _isSocketReceiveAsync = true; // 接收開啟
        
        if (!_socket.ReceiveAsync(_socketReceiveAsyncEventArgs)) {
            ReceiveCallback(this, _socketReceiveAsyncEventArgs);
        }
    }

    /// <summary>
    /// Call once per frame. Exceptions from sending or receiving are logged and not rethrown.
    /// </summary>
    public void Update(MemoryStream sendPacket) {
        if(Enable() == true) {
            try
            {
                UpdateSend(sendPacket);
                UpdateReceive();
            }
            catch(Exception ex)
            {
                UnityEngine.Debug.LogError(string.Format("Send or Receive Fails: {0}\n{1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
