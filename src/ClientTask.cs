/*
 * Runs the client's connection state machine as a singleton. Assigning State runs Start once for
 * the new state, and Update, which Client calls every frame, polls PlayerControl.CurrentControl to
 * move between ConnectNone, Connecting and Entered. In ConnectNone it waits for a game server
 * connection. In Entered it falls back to ConnectNone when the connection is lost or the heartbeat
 * reports a bad signal.
 */
using UnityEngine;

public class ClientTask
{
	#region Singleton
	public static ClientTask Instance
	{
		get;
		private set;
	}

	public static ClientTask CreateInstance()
	{
		if (Instance == null)
			Instance = new ClientTask();
		return Instance;
	}

	public static void DestroyInstance()
	{
		if (Instance != null)
			Instance = null;
	}
	#endregion

	private ClientState _state;
	public ClientState State
	{
		get
		{
			return _state;
		}
		set
		{
			// Equal assignments are ignored, so Start runs only on a real change.
			if (_state != value)
			{
				_state = value;
				Start();
			}
		}
	}

	public void Start()
	{
		PlayerControl ctrl = PlayerControl.CurrentControl;

		switch (State)
		{
			case ClientState.ConnectNone:
				IsConnected = false;
				Login.CreateInstance();

				if (ctrl.NeverLoginSuccessfully)
				{
					ctrl.GotoServerSelect();
					ctrl.Disconnect();
				}
				else
				{
					// When Login keeps the disconnect screen and its result is zero, only
					// Disconnect runs and server selection is skipped.
					if (Login.Instance != null && Login.Instance.IsKeepDisconnectScreen && Login.Instance.DisconnectResult == 0)
					{
						ctrl.Disconnect();
						break;
					}

					// A shut-down heartbeat socket gets Disconnect(true) before the usual
					// navigation and plain Disconnect.
					if (ctrl.HeartbeatState.IsSocketShutdown)
						ctrl.Disconnect(true);

					ctrl.GotoServerSelect();
					ctrl.Disconnect();
				}
				break;
			case ClientState.Entered:
				ctrl.SendFailPackets();
				CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
				break;
		}
	}

	public bool IsConnected
	{
		get;
		private set;
	}

	public void Update()
	{
		PlayerControl ctrl = PlayerControl.CurrentControl;

		switch (State)
		{
			case ClientState.ConnectNone:
				if (!IsConnected)
				{
					// Moving to Connecting ends this polling, since Update has no case for that
					// state.
					if (ctrl.IsGameServerConnected)
					{
						State = ClientState.Connecting;
						IsConnected = true;
					}
					else if (ctrl.Network.IsSendFail)
					{
						CommonObject<Loading>.Object.Show(LoadingKind.Connect, true);
					}
				}
				break;
			case ClientState.Entered:
				if (!ctrl.IsGameServerConnected)
				{
					ctrl.Disconnect();
					State = ClientState.ConnectNone;
					break;
				}

				if (ctrl.Network.IsConnected && ctrl.HeartbeatState.IsConnected)
				{
					// 資料5500 傳送過來判斷是否為壞訊號
					if (ctrl.HeartbeatState.IsBadSignal)
					{
						// Login is marked as logged out before the forced disconnect and the
						// return to server selection.
						Login.Instance.IsLogin = false;
						ctrl.Disconnect(true);
						State = ClientState.ConnectNone;
						ctrl.GotoServerSelect();
					}
				}
				break;
		}
	}

	public void Destroy()
	{
		Login.DestroyInstance();

		// FontStation is destroyed only when assets are not loaded from the editor.
		if (!GlobalDefine.LOAD_EDITOR_ASSET)
			Object.Destroy(FontStation.Instance);
	}
}
