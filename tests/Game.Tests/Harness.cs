using System;
using System.IO;
using System.Runtime.CompilerServices;
using Servers;
using UnityEngine;
using UnityEngine.UI;

// Runs the game as the player does, against both stand-in servers on loopback, in a data folder of its own.
public sealed class Harness : IDisposable {
	public static readonly string Repo = Path.GetFullPath(Path.Combine(Source(), "../../.."));
	static string Source([CallerFilePath] string path = null) { return path; }

	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
	public readonly FileServer Files;
	public readonly GameServer Game;

	public Harness(string files = null) {
		Files = new FileServer(files ?? Path.Combine(Repo, "stubs/Servers/files")) { Log = s => { } };
		Files.Start();
		Game = new GameServer();
		Game.Start();
		Application.SetFolders(Data, Path.Combine(Data, "cache"));
	}

	public void Dispose() {
		PlayerLoop.Reset();
		Files.Stop();
		Game.Stop();
		Directory.Delete(Data, true);
	}

	public static bool Until(Func<bool> done, float seconds = 30) { return PlayerLoop.RunUntil(done, seconds); }

	public static bool Shown<T>() where T : UIController {
		UIController ui;
		return UIStation.Instance != null && UIStation.Instance.GetPrefabUI(typeof(T), out ui) && ui && ui.Visible && ui.IsReady;
	}

	public static void Click(Button button) { button.OnPointerClick(null); }

	// From GameLaunch on a new GameObject until LoginUI is shown.
	public bool StartToLogin() {
		new GameObject("GameLaunch").AddComponent<GameLaunch>();
		return Until(Shown<LoginUI>, 60);
	}

	public static LoginFM LoginForm { get { return LoginUI.ObjectInstance.form; } }

	public static void AcceptTerms() {
		Click(LoginForm.ic_TermsUI.ic_Button_2.transform.parent.GetComponent<Button>());
	}

	public static void CreateAccount(string account, string password, string confirm = null) {
		LoginForm.set_Account.text = account;
		LoginForm.set_Password.text = password;
		LoginForm.set_chkPassword.text = confirm ?? password;
		Click(LoginForm.ic_CreatAcc);
	}

	public static void LogIn(string account, string password) {
		LoginForm.ic_Account.text = account;
		LoginForm.ic_Password.text = password;
		Click(LoginForm.ic_UserLogin);
	}

	// An account the server holds (made with "secret1" when new), given the signs, logged in from a fresh start to
	// the main menu.
	public bool LogInAs(string account, params int[] signs) {
		Account a;
		if (!Game.State.Accounts.TryGetValue(account, out a)) a = Game.State.Create(account, "secret1", 0);
		foreach (int sign in signs) a.SetSign(sign);
		if (!StartToLogin()) return false;
		AcceptTerms();
		LogIn(a.Name, a.Password);
		return Until(Shown<MainUI>, 30);
	}

	// A fresh start, the terms accepted and a new account made: ends on the main menu.
	public bool StartLoggedIn(string account = "player01", string password = "secret1") {
		if (!StartToLogin()) return false;
		AcceptTerms();
		CreateAccount(account, password);
		return Until(Shown<MainUI>, 30);
	}
}

// Taps on the dialogs and toggles of the screens.
public static class Taps {
	public static void Tap(Toggle toggle) { toggle.OnPointerClick(null); }

	public static string Text(ushort id, params object[] args) { return string.Format(TableData.GetData<R_Message>(id).Msg1, args); }

	public static string Shown() {
		GameObject o = MessageDialog.UI.activeObject;
		if (!o || !o.activeSelf) return null;
		IMessageDialog d = o.GetComponent<IMessageDialog>();
		return d is Message_02 ? ((Message_02)d).ic_Context.text : d is Message_01 ? ((Message_01)d).ic_Context.text
			: d is Message_03 ? ((Message_03)d).ic_Context.text : ((Message_06)d).context.text;
	}

	// Waits for the dialog showing text and presses its button 1 or 2, then gives the queue its 0.3 s pause, as a
	// reader would.
	public static bool Answer(string text, int button = 1) {
		if (!Harness.Until(() => Shown() == text, 10)) return false;
		Harness.Click(Button(button));
		Harness.Until(() => false, 0.35f);
		return true;
	}

	// Button 1 or 2 of the dialog on screen.
	public static Button Button(int button) { return MessageDialog.UI.activeObject.transform.Find("Button_" + button).GetComponent<Button>(); }
}
