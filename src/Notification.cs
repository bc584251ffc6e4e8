using UnityEngine;

/// <summary>
/// Sends this device's token to the game server after each login.
/// </summary>
public class Notification
{
	public static Notification Instance
	{
		get;
		private set;
	}

	public static Notification CreateInstance()
	{
		if (Instance == null)
			Instance = new Notification();
		return Instance;
	}

	public void Send_Token_To_Server()
	{
		PlayerControl.CurrentControl.Send_DeviceToken(SystemInfo.deviceUniqueIdentifier);
	}
}
