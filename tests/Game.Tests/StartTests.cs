using System;
using System.IO;
using System.Runtime.CompilerServices;
using Servers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// J1-J12: from GameLaunch on a new GameObject to the login screen, with the file server on loopback.
public class StartTests : IDisposable {
	public static readonly string Repo = Path.GetFullPath(Path.Combine(Source(), "../../.."));
	static string Source([CallerFilePath] string path = null) { return path; }
	readonly string _data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
	readonly FileServer _files;

	public StartTests() {
		_files = new FileServer(Path.Combine(Repo, "stubs/Servers/files")) { Log = s => { } };
		_files.Start();
		Application.SetFolders(_data, Path.Combine(_data, "cache"));
	}

	public void Dispose() {
		_files.Stop();
		PlayerLoop.Reset();
		Directory.Delete(_data, true);
	}

	public static bool StartGame(Func<bool> until, float seconds = 60) {
		new GameObject("GameLaunch").AddComponent<GameLaunch>();
		return PlayerLoop.RunUntil(until, seconds);
	}

	[Fact]
	public void FreshStartUnpacksDownloadsAndShowsLogin() {
		Assert.True(StartGame(() => LoginUI.ObjectInstance != null && LoginUI.ObjectInstance.Visible));
		Assert.True(File.Exists(Path.Combine(_data, "dat/stage")));
		Assert.EndsWith("10000002", File.ReadAllText(Path.Combine(_data, "UpdateList.xml")).Trim());
		Assert.Equal("夏季檢定開跑", R_String.Get(148));
	}
}
