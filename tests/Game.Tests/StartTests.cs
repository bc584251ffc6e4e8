using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// From GameLaunch on a new GameObject to the login screen, with the file server on loopback.
// The patch download's rules, against a file server folder of the test's own.
public class StartTests {
	// The runs of one test share these folders; each run has fresh statics, so the path comes from the process.
	static string Dir { get { return Path.Combine(Path.GetTempPath(), "game-start-" + Environment.ProcessId); } }
	static string Files { get { return Path.Combine(Dir, "files"); } }
	static string Data { get { return Path.Combine(Dir, "data"); } }

	// The repository's file server folder, copied, its Config.xml naming the version given.
	static void Serve(string version) {
		string from = Path.Combine(Harness.Repo, "stubs/Servers/files");
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
			string to = Path.Combine(Files, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to, true);
		}
		string config = Path.Combine(Files, "android-100/Config.xml");
		File.WriteAllText(config, File.ReadAllText(config).Replace("100.0.2", version));
	}

	// A harness on the test's file server folder and data folder; what the file server serves goes to the queue.
	static Harness Start(ConcurrentQueue<string> served) {
		Harness h = new Harness(Files);
		h.Files.Log = served.Enqueue;
		Application.SetFolders(Data, Path.Combine(Data, "cache"));
		new GameObject("GameLaunch").AddComponent<GameLaunch>();
		return h;
	}

	// A fresh start unpacks File-000 and fetches the server's newer dat/strings; the next start unpacks nothing
	// and fetches only the one file the server then holds newer.
	[Fact]
	public void FreshStartUnpacksAndDownloadsSecondStartFetchesOnlyNewerFiles() {
		Serve("100.0.2");
		try {
			Isolated.Run(() => {
				using (Harness h = Start(new ConcurrentQueue<string>())) {
					Assert.True(Harness.Until(Harness.Shown<LoginUI>, 60));
					Assert.True(File.Exists(Path.Combine(Data, "dat/stage")));
					Assert.EndsWith("10000002", File.ReadAllText(Path.Combine(Data, "UpdateList.xml")).Trim());
					Assert.Equal("夏季檢定開跑", R_String.Get(148));
					Assert.Equal(R_String.Get(35), Harness.LoginForm.LoginTxt.text);

					// Resuming cancels the pending quit; the timer's thread ends at once.
					PlayerLoop.Pause(true);
					Thread timer = (Thread)typeof(GameLaunchTask).GetField("_appBackGroundQuitThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameLaunchTask.Instance);
					PlayerLoop.Pause(false);
					Assert.True(timer.Join(1000));
				}
			});

			// The server moves to 100.0.3: one file newer, dat/strings unchanged.
			Serve("100.0.3");
			File.WriteAllText(Path.Combine(Files, "android-100/0/UpdateList.xml"), "fileFormatVersion: 1\n10000003\ndat/strings?10000002\nui/loginui?10000003");
			Directory.CreateDirectory(Path.Combine(Files, "android-100/0/ui"));
			File.WriteAllText(Path.Combine(Files, "android-100/0/ui/loginui"), "LoginUI (100.0.3)");
			Isolated.Run(() => {
				ConcurrentQueue<string> served = new ConcurrentQueue<string>();
				DateTime unpacked = File.GetLastWriteTimeUtc(Path.Combine(Data, "dat/stage"));
				using (Harness h = Start(served)) {
					Assert.True(Harness.Until(Harness.Shown<LoginUI>, 60));
					Assert.Equal(unpacked, File.GetLastWriteTimeUtc(Path.Combine(Data, "dat/stage")));
					Assert.Equal("LoginUI (100.0.3)", File.ReadAllText(Path.Combine(Data, "ui/loginui")));
					Assert.DoesNotContain(served, s => s.Contains("dat/strings"));
					Assert.EndsWith("10000003", File.ReadAllText(Path.Combine(Data, "UpdateList.xml")).Trim());
				}
			});
		} finally {
			Directory.Delete(Dir, true);
		}
	}

	// A downloaded file that cannot be saved (here a folder stands in its way) stays on the list, and the next start
	// fetches it again.
	[Fact]
	public void FileThatFailsToSaveIsFetchedAgainOnTheNextStart() {
		Serve("100.0.2");
		File.WriteAllText(Path.Combine(Files, "android-100/0/UpdateList.xml"), "fileFormatVersion: 1\n10000002\ndat/strings?10000002\ndat/notice.txt?10000002");
		File.WriteAllText(Path.Combine(Files, "android-100/0/dat/notice.txt"), "notice");
		Directory.CreateDirectory(Path.Combine(Data, "dat/notice.txt"));
		try {
			Isolated.Run(() => {
				using (Harness h = Start(new ConcurrentQueue<string>())) {
					Assert.True(Harness.Until(Harness.Shown<LoginUI>, 60));
					Assert.Contains("dat/notice.txt?10000002", File.ReadAllText(Path.Combine(Data, "UpdateList.xml")));
				}
			});
			Directory.Delete(Path.Combine(Data, "dat/notice.txt"));
			Isolated.Run(() => {
				ConcurrentQueue<string> served = new ConcurrentQueue<string>();
				using (Harness h = Start(served)) {
					Assert.True(Harness.Until(Harness.Shown<LoginUI>, 60));
					Assert.Equal("notice", File.ReadAllText(Path.Combine(Data, "dat/notice.txt")));
					Assert.DoesNotContain(served, s => s.Contains("dat/strings"));
					Assert.DoesNotContain("notice", File.ReadAllText(Path.Combine(Data, "UpdateList.xml")));
				}
			});
		} finally {
			Directory.Delete(Dir, true);
		}
	}

	// The server names a newer major version: FtpLoadingUI asks to update from the store and the start ends there.
	[Fact]
	public void NewerMajorVersionStopsAtTheStorePrompt() {
		Serve("101.0.0");
		try {
			Isolated.Run(() => {
				using (Harness h = Start(new ConcurrentQueue<string>())) {
					FtpUpdateIC ftp = null;
					Assert.True(Harness.Until(() => (ftp = UnityEngine.Object.FindObjectOfType<FtpUpdateIC>()) && ftp.GoMessage.activeSelf, 30));
					Assert.Equal(TableData.GetData<R_Message>(172).Msg1, ftp.GoMessage.GetComponent<Message_01>().ic_Context.text);
					Assert.False(Harness.Until(Harness.Shown<LoginUI>, 5));
				}
			});
		} finally {
			Directory.Delete(Dir, true);
		}
	}
}
