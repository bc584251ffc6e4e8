// Does the part Unity's player does: sets the engine's folders, puts GameLaunch on a GameObject
// and runs the engine stand-in's player loop until Application.Quit.
// Usage: dotnet run --project host -- [persistentDataPath]   (default: ./PlayerData)
using System;
using System.IO;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		string data = Path.GetFullPath(args.Length > 0 ? args[0] : "PlayerData");
		Application.SetFolders(data, Path.Combine(data, "cache"));
		new GameObject("GameLaunch").AddComponent<GameLaunch>();
		PlayerLoop.Run();
	}
}
