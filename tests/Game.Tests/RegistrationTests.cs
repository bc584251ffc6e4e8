using System;
using System.IO;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The registration form opened from the main menu's exam button (sign 11), its head picture from the
// gallery folders uploaded to the picture server, the form sent as C:1-2 and the server's S:1-3 results.
public class RegistrationTests {
	// The exam button of the main menu; with sign 11 and no sign 12 it opens the registration form.
	static UI_Registered OpenForm() {
		Harness.Click(UIStation.Class<MainUI>().bigmap.exam);
		Assert.True(Harness.Until(Harness.Shown<RegisteredUI>, 10));
		UI_Registered form = UnityEngine.Object.FindObjectOfType<UI_Registered>();
		Harness.Until(() => form.birthYY.options.Count > 1, 5);
		return form;
	}

	// Types the name into the field whose text pName is.
	static void Name(UI_Registered form, string name) { form.pName.transform.parent.GetComponent<InputField>().text = name; }

	[Fact]
	public void GalleryPictureBecomesTheHeadAndTheFormIsSent() { Isolated.Run(() => {
		// PicturePick reads the fixed folders /sdcard/DCIM and /sdcard/Pictures (with their subfolders).
		string[] made = Array.FindAll(new[] { "/sdcard", "/sdcard/DCIM", "/sdcard/Pictures" }, d => !Directory.Exists(d));
		string mark = "h12-" + Guid.NewGuid().ToString("N"), camera = "/sdcard/DCIM/" + mark, saved = "/sdcard/Pictures/" + mark + ".png";
		Directory.CreateDirectory(camera);
		Directory.CreateDirectory("/sdcard/Pictures");
		File.WriteAllBytes(camera + "/a.jpg", new Texture2D(16, 16).EncodeToPNG());
		File.WriteAllText(camera + "/note.txt", "not a picture");
		for (int n = 0; n < 40; n++) File.WriteAllBytes(camera + "/b" + n + ".png", new Texture2D(8, 8).EncodeToPNG());
		File.WriteAllBytes(saved, new Texture2D(48, 32).EncodeToPNG());
		try {
			using (Harness h = new Harness()) {
				Assert.True(h.LogInAs("reg01", 3, 11));
				UI_Registered form = OpenForm();
				Taps.Tap(form.Sex_F);
				Name(form, "王小明");
				form.birthYY.value = 20;
				form.birthMM.value = 2;
				form.birthDD.value = 28;
				form.LAddress.value = 2;
				form.LUnit.value = 5;
				// Without a head picture (sign 4) the form is not sent.
				Harness.Click(form.Send);
				Assert.True(Taps.Answer(Taps.Text(30)));

				Harness.Click(form.SelectHead);
				Assert.True(Harness.Until(Harness.Shown<PicturePickUI>, 10));
				PicturePickView view = UnityEngine.Object.FindObjectOfType<PicturePickView>();
				PicturePick pick = CommonObject<PicturePick>.Object;
				// While the next page of pictures loads, the row past the loaded ones shows none.
				PicturePickViewItem[] cells = null;
				Assert.True(Harness.Until(() => (cells = view.ic_ScrollRect.content.GetComponentsInChildren<PicturePickViewItem>()).Length * 4 >= pick.Items.Count + 4, 10));
				Assert.Empty(cells[cells.Length - 1].GetComponentsInChildren<RawImage>());
				Assert.True(Harness.Until(() => pick.IsDoneGetAll && view.ic_ScrollRect.content.GetComponentsInChildren<PicturePickViewItem>().Length > 0, 10));
				int i = pick.Items.FindIndex(p => p.FilePath == saved);
				Assert.True(i >= 0 && pick.Items.Exists(p => p.FilePath == camera + "/a.jpg"));
				Assert.DoesNotContain(pick.Items, p => p.FilePath.EndsWith(".txt"));
				PicturePickViewItem cell = view.ic_ScrollRect.content.GetComponentsInChildren<PicturePickViewItem>()[i / 4];
				Assert.Equal(32, cell.GetComponentsInChildren<RawImage>()[i % 4].texture.height);
				Harness.Click(new[] { cell.ic_Button1, cell.ic_Button2, cell.ic_Button3, cell.ic_Button4 }[i % 4]);

				// Uploaded, C:1-15 sets sign 4, and the head comes back from PhotoDownload.aspx.
				Assert.True(Taps.Answer(Taps.Text(35)));
				Assert.True(Harness.Until(() => PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(4), 5));
				Assert.True(Harness.Until(() => form.Head.texture && form.Head.texture.width == 48, 10));
				Assert.False(Harness.Shown<PicturePickUI>());

				// Sent now: S:1-3 code 10 shows R_Message 29 and the lobby, with the school picked.
				Harness.Click(form.Send);
				Assert.True(Taps.Answer(Taps.Text(29)));
				Assert.True(Harness.Until(Harness.Shown<AnnouncemenUI>, 10));
				Assert.False(Harness.Shown<RegisteredUI>());
				Account a = h.Game.State.Accounts["reg01"];
				Assert.Equal(("王小明", (byte)1, 2, 28, (byte)2, (byte)5), (a.Nick, a.Gender, a.Month, a.Day, a.City, a.Unit));
				Assert.True(a.HasSign(12));
				Assert.EndsWith(CStr.JobName[5], UnityEngine.Object.FindObjectOfType<AnnouncemenView>().School.text);
			}
		} finally {
			Directory.Delete(camera, true);
			File.Delete(saved);
			foreach (string d in made)
				if (Directory.Exists(d)) Directory.Delete(d, true);
		}
	}); }

	[Fact]
	public void EachEmptyFieldIsNamedAndTheServersResultIsShown() { Isolated.Run(() => {
		using (Harness h = new Harness()) {
			Assert.True(h.LogInAs("reg01", 3, 4, 11));
			UI_Registered form = OpenForm();
			Name(form, "陳");
			Name(form, "");   // typed, then cleared: the field's prompt is gone
			// Each send names the first field still empty (CStr.EditMsg), which is then filled.
			(int, Action)[] steps = {
				(0, () => Taps.Tap(form.Sex_M)),
				(1, () => Name(form, "陳大文")),
				(2, () => form.birthYY.value = form.birthYY.options.FindIndex(o => o.text == "2000")),
				(2, () => form.birthMM.value = 2),
				(2, () => form.birthDD.value = 29),
				(3, () => form.LAddress.value = 3),
				(4, () => form.LUnit.value = 1),
			};
			foreach ((int field, Action fill) in steps) {
				Harness.Click(form.Send);
				Assert.True(Taps.Answer(Taps.Text(31, CStr.EditMsg[field])));
				fill();
			}
			Assert.Equal(29, form.birthDD.value);   // February 2000 offers 29 days
			Assert.Equal("reg01", h.Game.State.Accounts["reg01"].Nick);

			// A full form goes out; the server refuses a name over 8 characters (S:1-3 code 6) and the form stays.
			Name(form, "一二三四五六七八九");
			Harness.Click(form.Send);
			Assert.True(Taps.Answer(CStr.CreateRoleResults[6]));
			Assert.True(Harness.Shown<RegisteredUI>());
			Assert.False(h.Game.State.Accounts["reg01"].HasSign(12));
		}
	}); }
}

// What a user's taps do on the screens these tests cross: logging in an account on the server (made unless it is), the
// message dialog on screen (UI_Message's Message_01 or Message_02), read and answered with its buttons.
