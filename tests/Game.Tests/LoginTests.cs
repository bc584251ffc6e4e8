/*
 * Two facts. The first refuses the terms and checks that login and account creation are both
 * blocked until they are accepted, then checks that each bad new-account entry is turned away with
 * its message and that no account reaches the server. The second spans two isolated runs that
 * share one data folder through the Saved path. The first run creates an account, walks the
 * first-login tour and parks the folder. The second run restores that folder, then checks the
 * filled-in login form, a wrong password, a link dropped mid-login and a clean relogin.
 */
using System;
using System.IO;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The login screen's rules, a new account to the main menu and its first-login tour,
// then the next start with the saved account.
public class LoginTests {
	/// <summary>
	/// Built from the process id rather than a Guid, so each load context works out the same path
	/// and the two runs meet there without the bodies capturing anything.
	/// </summary>
	static readonly string Saved = Path.Combine(Path.GetTempPath(), "login-next-" + Environment.ProcessId);

	[Fact]
	public void CreateAccountChecksShowTheirMessages() { Isolated.Run(() => {
		using (Harness h = new Harness()) {
			Assert.True(h.StartToLogin());
			LoginFM form = Harness.LoginForm;
			// The terms refused (the button labelled 不同意): no login, no new account, until they are accepted.
			Assert.Equal("不同意", form.ic_TermsUI.ic_Button_1.text);
			Harness.Click(form.ic_TermsUI.ic_Button_1.transform.parent.GetComponent<Button>());
			// One assertion covers both conditions: the terms panel must be closed and its toggle
			// must still be off.
			Assert.False(form.ic_TermsUI.gameObject.activeSelf || form.ic_Terms_Toggle.isOn);
			Harness.LogIn("player01", "secret1");
			Assert.True(Taps.Answer(Taps.Text(8)));
			Harness.CreateAccount("player01", "secret1");
			Assert.True(Taps.Answer(Taps.Text(8)));
			Harness.Click(form.ic_Terms_Button);
			Assert.True(form.ic_TermsUI.gameObject.activeSelf);
			Harness.AcceptTerms();
			Assert.True(form.ic_Terms_Toggle.isOn);
			Assert.Equal(1, PlayerPrefs.GetInt("Terms_Accepted", 0));

			Harness.CreateAccount("play1", "secret1");
			Assert.True(Taps.Answer(Taps.Text(12)));
			Harness.CreateAccount("player01", "abc12");
			Assert.True(Taps.Answer(Taps.Text(12)));
			Harness.CreateAccount("player01", "secret1", "secret2");
			Assert.True(Taps.Answer(Taps.Text(10)));
			// A mismatched confirmation clears both password fields; joining the two texts checks
			// that both are empty at once.
			Assert.Equal("", form.set_Password.text + form.set_chkPassword.text);
			Harness.CreateAccount("player_01", "secret1");
			Assert.True(Taps.Answer(Taps.Text(10)));
			Harness.CreateAccount("player01", "secret-1");
			Assert.True(Taps.Answer(Taps.Text(10)));
			// None of the refused attempts left an account on the server.
			Assert.Empty(h.Game.State.Accounts);
		}
	}); }

	[Fact]
	public void NewAccountReachesMainMenuAndIsFilledInOnTheNextStart() {
		Isolated.Run(() => {
			using (Harness h = new Harness()) {
				Assert.True(h.StartLoggedIn());
				Account a = h.Game.State.Accounts["player01"];
				Assert.Equal(ClientState.Entered, ClientTask.Instance.State);
				Assert.Equal("127.0.0.1", Client.GameServerIP);
				Assert.Equal("player01", PlayerPrefs.GetString(Login.PREFS_ACCOUNT));
				// Polled, not read once: the device model and token are checked on the server's
				// account record.
				Assert.True(Harness.Until(() => a.Device == SystemInfo.deviceModel && a.Token == SystemInfo.deviceUniqueIdentifier, 5));

				// First login: the tour's five pages, then C:2-9 sets sign 3.
				Assert.True(Harness.Until(Harness.Shown<DescriptionUI>, 5));
				DescriptionView tour = UnityEngine.Object.FindObjectOfType<DescriptionView>();
				for (int step = 0; step < 5; step++) {
					// The tour shows the strings numbered 53 to 57 in turn, one per Next.
					Assert.Equal(R_String.Get(53 + step), tour.NpcTalk.text);
					Harness.Click(tour.BtnNext);
				}
				Assert.True(Harness.Until(() => a.HasSign(3) && !Harness.Shown<DescriptionUI>(), 5));

				// The server's state is saved into the data folder so the folder alone carries
				// both the prefs and the accounts to the second run.
				h.Game.State.Save(Path.Combine(h.Data, "server.json"));
				Directory.Move(h.Data, Saved);
				// An empty folder is recreated because Harness.Dispose deletes Data recursively.
				Directory.CreateDirectory(h.Data);
			}
		});
		Isolated.Run(() => {
			using (Harness h = new Harness()) {
				// The fresh folder is removed first because Directory.Move needs the target path
				// to be free; the game's folders were already pointed at this path.
				Directory.Delete(h.Data, true);
				Directory.Move(Saved, h.Data);
				h.Game.State = GameState.Load(Path.Combine(h.Data, "server.json"));
				Assert.True(h.StartToLogin());
				Assert.Equal("player01", Harness.LoginForm.ic_Account.text);
				Assert.Equal("secret1", Harness.LoginForm.ic_Password.text);

				Harness.LogIn("player01", "wrong1");
				Assert.True(Taps.Answer(CStr.LoginResult[GameServer.LoginWrongPassword]));
				Assert.True(Harness.Shown<LoginUI>());

				// The link drops after S:1-1 and before S:1-4: 連線異常, and the login button works again.
				GameServer.Handler login = (GameServer.Handler)Delegate.CreateDelegate(typeof(GameServer.Handler), h.Game, "Login");
				GameServer.Session dropped = null;
				h.Game.On(1, 1, (s, r) => { h.Game.Send(s, 1, 1, new PacketWriter().U8(GameServer.LoginOK)); dropped = s; });
				Harness.LogIn("player01", "secret1");
				Assert.True(Harness.Until(() => dropped != null && Login.Instance.IsResponsed, 10));
				dropped.Client.Close();
				Assert.True(Taps.Answer("連線異常"));
				h.Game.On(1, 1, login);

				Harness.LogIn("player01", "secret1");
				Assert.True(Harness.Until(Harness.Shown<MainUI>, 20));
				// The account already carries sign 3 from the first run, so the tour UI is never
				// created.
				Assert.False(UIStation.Exist<DescriptionUI>());
			}
		});
	}
}
