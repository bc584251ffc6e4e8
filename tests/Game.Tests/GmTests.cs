using System.Net.Sockets;
using Servers;
using UnityEngine;
using Xunit;

// An administrator (Competence 1, S:18-4 at login) opens GManagerUI from the main menu's setting button and
// drives quiz tables; each action goes out behind its confirmations and S:18-1 to S:18-3 update the panel.
public class GmTests {
	static ushort Status { get { return GManager.Instance.Status; } }

	[Fact]
	public void AdministratorDrivesQuizTablesFromTheSettingButton() { Isolated.Run(() => {
		using (Harness h = new Harness()) {
			h.Game.State.Create("gm01", "secret1", 0).Competence = 1;
			Account player = h.Game.State.Create("player02", "secret2", 0);
			player.Nick = "小華";
			Assert.True(h.LogInAs("gm01"));
			Assert.Equal(1, GManager.Instance.Competence);

			// A player online beside the administrator (a plain C:1-1), who joins the table's open room.
			TcpClient other = new TcpClient("127.0.0.1", h.Game.Port);
			byte[] login = Frame.Encode(1, 1, new PacketWriter().U8(0).U8(111).U8(0).Str("player02").Str("secret2").U32(0).Str("other").ToArray());
			other.GetStream().Write(login, 0, login.Length);
			Assert.True(Harness.Until(() => player.Imei == "other", 5));

			Harness.Click(UIStation.Class<MainUI>().bigmap.setting);
			Assert.True(Harness.Until(Harness.Shown<GManagerUI>, 10));
			GManagerView view = Object.FindObjectOfType<GManagerView>();
			Assert.True(Taps.Answer(Taps.Text(54)));   // shown with the panel

			// Table 3, timed, 5 s a question, no password: a pass code of 0 is refused first.
			view.s1_Num.value = 3;
			view.s2_Type.value = 1;
			view.s4_Input.text = "0";
			view.s5_Sec.value = 4;
			Harness.Click(view.s8_SetUpdate);
			Assert.True(Taps.Answer(Taps.Text(56)));
			view.s4_Input.text = "7";
			Harness.Click(view.s8_SetUpdate);
			Assert.True(Taps.Answer(Taps.Text(41), 2));
			Assert.True(Taps.Answer(Taps.Text(54)));
			Assert.Equal((3, 7, 1, 5), (GManager.Instance.TableNum, GManager.Instance.QA_Group, GManager.Instance.QA_Style, GManager.Instance.QA_Sec[9]));
			Assert.Equal(4, view.s5_Sec.value);
			Taps.Tap(view.ic_Page_ViewQA);
			Assert.Equal(string.Format(R_String.Get(283), h.Game.ExamBank.Count), view.ic_QA_Num.text);

			// Room open, answering started: the player is counted, and the wrong-answer counts come by page.
			Harness.Click(view.s9_RoomStatus);
			Assert.True(Taps.Answer(Taps.Text(45), 2));
			Assert.True(Taps.Answer(Taps.Text(46)));
			Assert.True(Harness.Until(() => Status == 1 && GManager.Instance.ParticipantNum == 1, 5));
			Assert.Equal(R_String.Get(274), view.s9_RoomStatus_Text.text);
			Harness.Click(view.s9_QAStatus);
			Assert.True(Taps.Answer(Taps.Text(49), 2));
			Assert.True(Taps.Answer(Taps.Text(50)));
			Assert.True(Harness.Until(() => Status == 2, 5));
			Assert.Equal(R_String.Get(278), view.s9_QAStatus_Text.text);
			Taps.Tap(view.ic_Page_Rank);
			Assert.True(Harness.Until(() => GManager.Instance.Items.Count == 10, 5));
			Assert.Equal("答錯 0題：1人", GManager.Instance.Items[0].ID);

			// Paused and resumed (C:18-4), then ended (C:18-3): the player's row comes on the rank page.
			Harness.Click(view.s10_StopQA);
			Assert.True(Taps.Answer(Taps.Text(43), 2));
			Assert.True(Harness.Until(() => Status == 4, 5));
			Assert.Equal((R_String.Get(279), R_String.Get(288)), (view.s9_QAStatus_Text.text, view.s10_StopQA_Text.text));
			Harness.Click(view.s10_StopQA);
			Assert.True(Taps.Answer(Taps.Text(44), 2));
			Assert.True(Harness.Until(() => Status == 2, 5));
			Harness.Click(view.s9_QAStatus);
			Assert.True(Taps.Answer(Taps.Text(51), 2));
			Assert.True(Taps.Answer(Taps.Text(52)));
			Assert.True(Harness.Until(() => Status == 5, 5));
			Taps.Tap(view.ic_Page_Rank);
			Assert.True(Harness.Until(() => GManager.Instance.Items.Count == 1, 5));
			Assert.Equal((player.CardID.ToString(), "小華"), (GManager.Instance.Items[0].ID, GManager.Instance.Items[0].AliasName));

			// An ended table is not set again; table 4 one question at a time: C:18-5 gives the next one.
			Harness.Click(view.s8_SetUpdate);
			Assert.True(Taps.Answer(Taps.Text(53)));
			view.s1_Num.value = 4;
			view.s2_Type.value = 2;
			Harness.Click(view.s8_SetUpdate);
			Assert.True(Taps.Answer(Taps.Text(41), 2));
			Assert.True(Taps.Answer(Taps.Text(54)));
			Harness.Click(view.s9_RoomStatus);
			Assert.True(Taps.Answer(Taps.Text(45), 2));
			Assert.True(Taps.Answer(Taps.Text(46)));
			Assert.True(Harness.Until(() => Status == 1, 5));
			Harness.Click(view.s9_QAStatus);
			Assert.True(Taps.Answer(Taps.Text(49), 2));
			Assert.True(Taps.Answer(Taps.Text(50)));
			Assert.True(Harness.Until(() => Status == 2, 5));
			Harness.Click(view.s10_Next);
			Assert.True(Taps.Answer(Taps.Text(42), 2));
			Assert.True(Harness.Until(() => GManager.Instance.QuestionNum == 2, 5));
			Assert.Equal("題號:2", view.QuestionNum.text);
			other.Close();
		}
	}); }
}
