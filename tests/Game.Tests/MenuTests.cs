/*
 * Steps holds helpers shared with other tests. View returns the first component of a type under a
 * UI, inactive ones included. Capture swaps Console.Out for a Tee that copies every write into a
 * locked buffer while still passing it on, so Has can search what the game printed. MenuTests runs
 * the game twice. The first run checks the menu, a pushed live link, a sound's bundle refs and the
 * settings texts, then turns both sounds off and copies PlayerPrefs.json aside. The second run
 * starts from that file and checks the choices came back and nothing plays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Servers;
using UnityEngine;
using Xunit;

// Steps shared by the menu and exam tests.
static class Steps {
	/// <summary>
	/// Index 0 throws if the UI holds no such component.
	/// </summary>
	public static T View<T>(UIController ui) where T : Component { return ui.GetComponentsInChildren<T>(true)[0]; }

	public static UI_Main Menu { get { return UIStation.Class<MainUI>().bigmap; } }

	// What the game and the stand-ins print, kept while also going to the console.
	public static Tee Capture() { Tee tee = new Tee(Console.Out); Console.SetOut(tee); return tee; }

	public sealed class Tee : TextWriter {
		readonly TextWriter _out;
		readonly StringBuilder _text = new StringBuilder();
		public Tee(TextWriter o) { _out = o; }
		public override Encoding Encoding { get { return Encoding.UTF8; } }
		/// <summary>
		/// Only the buffer is locked; the pass-through write happens after the lock is released.
		/// </summary>
		public override void Write(char c) { lock (_text) _text.Append(c); _out.Write(c); }
		public override void Write(string s) { lock (_text) _text.Append(s); _out.Write(s); }
		/// <summary>
		/// Appends "\n" and routes through Write(string), so the line lands in the buffer too.
		/// </summary>
		public override void WriteLine(string s) { Write(s + "\n"); }
		public bool Has(string s) { lock (_text) return _text.ToString().Contains(s); }
		public void Clear() { lock (_text) _text.Clear(); }
		/// <summary>
		/// Restores the previous writer rather than closing it, so the using block is what unhooks
		/// the capture.
		/// </summary>
		protected override void Dispose(bool disposing) { Console.SetOut(_out); }
	}
}

// The main menu (labels, five buttons, fan page, live video) and the settings (texts, customer service, the two
// sound choices kept across starts, sound off silencing the game).
public class MenuTests {
	[Fact]
	public void MenuAndSettingsAcrossStarts() {
		// The prefs path goes in a process-wide environment variable because the Isolated bodies
		// may capture nothing; both runs read it from there.
		Environment.SetEnvironmentVariable("MENU_PREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N")));
		Isolated.Run(() => {
			using (Harness h = new Harness())
			using (Steps.Tee log = Steps.Capture()) {
				Assert.True(h.LogInAs("menu01", 3));
				UI_Main menu = Steps.Menu;
				Assert.Equal("檢定考試", menu.Lblexam.text);
				Assert.Equal(R_String.Get(4), menu.Lblfanse.text);
				Assert.Equal(R_String.Get(148), menu.LightTxt6.text);
				Assert.False(menu.Mask.activeSelf);

				// The server pushes a live link: the menu resolves it off the main thread and plays it.
				h.Game.Command("live https://youtu.be/abcdefghijk");
				// The short link's id is passed to YoutubeVideo, and the player is then given the
				// full watch URL.
				Assert.True(Harness.Until(() => log.Has("[MediaPlayerCtrl] Play https://www.youtube.com/watch?v=abcdefghijk"), 10));
				Assert.True(log.Has("[YoutubeVideo] RequestStreamVideo abcdefghijk"));

				AudioSource sound = UnityEngine.Object.FindObjectOfType<AudioListener>().GetComponent<AudioSource>();
				// Cleared so only a sound played by the next click is seen.
				sound.lastOneShot = null;
				Harness.Click(menu.fanse);
				Assert.True(log.Has("Application.OpenURL: " + R_String.Get(7)));
				Assert.True(Harness.Until(() => sound.lastOneShot != null, 5));
				// Once its clip is taken, the sound's bundle keeps no ref from the sound manager.
				Dictionary<string, AssetBundleManager.BundleInfo> bundles = (Dictionary<string, AssetBundleManager.BundleInfo>)typeof(AssetBundleManager)
					.GetField("_bundleTable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AssetBundleManager.Instance);
				// The private _bundleTable is read by reflection; a sound's bundle key is "sound/"
				// plus its clip name in lower case.
				Assert.DoesNotContain(AudioClipManager.Instance, bundles["sound/" + sound.lastOneShot.name.ToLower()].Refs);

				Harness.Click(menu.setting);
				Assert.True(Harness.Until(Harness.Shown<SetPreferenceUI>, 10));
				SetPreferenceView set = Steps.View<SetPreferenceView>(UIStation.Class<SetPreferenceUI>());
				Assert.Equal(R_String.Get(372) + "100001", set.ic_CardID.text);
				Harness.Click(set.Btn_Contract);
				Assert.Equal(R_String.Get(351), set.ic_Title.text);
				Assert.Equal(R_Term.Get(1), set.ic_Note.text);
				Assert.True(set.ic_About.activeSelf);
				Harness.Click(set.Btn_Terms);
				Assert.Equal(R_Term.Get(2), set.ic_Note.text);
				Harness.Click(set.Btn_About);
				Assert.Equal(R_String.Get(357), set.ic_Title.text);
				Assert.Equal(R_Term.Get(3), set.ic_Note.text);
				Harness.Click(set.Btn_Customer);
				Assert.True(log.Has("Application.OpenURL: " + R_String.Get(378)));

				set.ic_SoundOff.isOn = true;
				set.ic_VideoSoundOff.isOn = true;
				// Both toggles off show the menu's ic_OFF mark and set the video volume to 0.
				Assert.True(Harness.Until(() => menu.ic_OFF.gameObject.activeSelf && log.Has("[MediaPlayerCtrl] SetVolume 0"), 5));
				sound.lastOneShot = null;
				Harness.Click(set.ic_Close);
				Harness.Click(menu.exercise);
				Assert.True(Harness.Until(Harness.Shown<LevelMainUI>, 10));
				Harness.Click(menu.shop);
				Assert.True(Harness.Until(Harness.Shown<ParticeUI>, 10));
				Harness.Click(menu.exam);
				Assert.True(Harness.Until(Harness.Shown<TestNoteUI>, 10));
				// None of the three menu buttons played a one-shot while sound was off.
				Assert.Null(sound.lastOneShot);
				// Copied out before Dispose deletes the data folder.
				File.Copy(Path.Combine(h.Data, "PlayerPrefs.json"), Environment.GetEnvironmentVariable("MENU_PREFS"));
			}
		});
		// The next start on this device: both choices come back, and the game stays silent.
		Isolated.Run(() => {
			using (Harness h = new Harness()) {
				// The folder is made first so the saved prefs are in place before the game starts
				// and reads them.
				Directory.CreateDirectory(h.Data);
				File.Copy(Environment.GetEnvironmentVariable("MENU_PREFS"), Path.Combine(h.Data, "PlayerPrefs.json"));
				File.Delete(Environment.GetEnvironmentVariable("MENU_PREFS"));
				Assert.True(h.LogInAs("menu01", 3));
				UI_Main menu = Steps.Menu;
				Assert.True(menu.ic_OFF.gameObject.activeSelf);
				AudioSource sound = UnityEngine.Object.FindObjectOfType<AudioListener>().GetComponent<AudioSource>();
				sound.lastOneShot = null;
				Harness.Click(menu.setting);
				Assert.True(Harness.Until(Harness.Shown<SetPreferenceUI>, 10));
				SetPreferenceView set = Steps.View<SetPreferenceView>(UIStation.Class<SetPreferenceUI>());
				// The saved choices came back: both off toggles are on and both on toggles are
				// off.
				Assert.True(set.ic_SoundOff.isOn && set.ic_VideoSoundOff.isOn);
				Assert.False(set.ic_SoundOn.isOn || set.ic_VideoSoundOn.isOn);
				// Opening the settings played nothing either.
				Assert.Null(sound.lastOneShot);
			}
		});
	}
}
