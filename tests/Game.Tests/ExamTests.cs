using System;
using System.IO;
using UnityEngine;
using Xunit;

// The exam button's branches, the local test and its transcript, the lobby and the server exam; then the exam modes'
// judging and ending.
public class ExamTests {
	static QuestionMain Exam { get { return UIStation.Class<ExaminationUI>()._main; } }

	// Waits until question no is on the screen and open to taps, then taps the right (or the wrong) character.
	static bool Answer(int no, bool right) {
		if (!Harness.Until(() => Harness.Shown<ExaminationUI>() && Exam.QNum.text == no.ToString()
			&& !Exam.GameStart.activeSelf && !Exam.StageSwitch.activeSelf, 10)) return false;
		ExamData q = ExamManager.Instance.NowData;
		QuestionPoint point = Exam.Qpoint[q.dat.WordIdx - 1];
		Harness.Click((q.Loc == 1) == right ? point.BtnL : point.BtnR);
		return true;
	}

	static TranscriptsView Transcript { get { return UIStation.Class<TranscriptsUI>()._View; } }

	static T Dialog<T>() where T : Component { return MessageDialog.UI.activeObject.GetComponent<T>(); }

	// The server opens exam number id ("<mode> [pwd] [questions] [sec]"); the player signs up in the lobby.
	static bool SignUp(Harness h, string exam, int id) {
		h.Game.Command("exam open " + exam);
		if (!Harness.Until(() => ExamManager.Instance._info.ID == id, 5)) return false;
		Harness.Click(Steps.Menu.exam);
		if (!Harness.Until(Harness.Shown<AnnouncemenUI>, 10)) return false;
		AnnouncemenView lobby = Steps.View<AnnouncemenView>(UIStation.Class<AnnouncemenUI>());
		Harness.Click(lobby.CheckPwd);
		return Harness.Until(() => lobby.Hall_ContestantsInfo.activeSelf, 5);
	}

	[Fact]
	public void ExamButtonBranchesLocalTestAndTranscript() { Isolated.Run(() => {
		using (Harness h = new Harness())
		using (Steps.Tee log = Steps.Capture()) {
			Assert.True(h.LogInAs("exam01", 3));
			TableData.GetData<R_Setting>(1).Val = 2;      // two questions of 2 seconds keep the run short
			TableData.GetData<R_Setting>(2).Val = 2;

			// No sign: the test notice, then the local test; a miss ends it.
			Harness.Click(Steps.Menu.exam);
			Assert.True(Harness.Until(Harness.Shown<TestNoteUI>, 10));
			Harness.Click(Steps.View<UI_TestNote>(UIStation.Class<TestNoteUI>()).EnterTest);
			Assert.True(Answer(1, true));
			Assert.Equal(2, ExamManager.Instance.ExamList.Count);
			Assert.Equal(2, ExamManager.Instance.NowData.Sec);
			Assert.Equal(R_String.Get(111), Exam.Title.text);
			Assert.True(Answer(2, false));
			Assert.True(Harness.Until(Harness.Shown<TranscriptsUI>, 10));
			Assert.Equal(string.Format(R_String.Get(130), "100001", "exam01", 2, 1, Math.Round(Transcripts.Instance._DateQA.Time, 2).ToString()), Transcript.Content.text);
			Assert.False(Transcript.AllPass.gameObject.activeSelf);
			Assert.True(Harness.Until(() => log.Has("C:3-7 local test failed"), 5));
			Harness.Click(Transcript.SignUP);         // not a full pass: back to the menu
			Assert.True(Harness.Until(() => !Harness.Shown<TranscriptsUI>() && !Harness.Shown<ExaminationUI>(), 5));

			// All right: a full pass; the photo is saved; sign-up opens the registration.
			Harness.Click(Steps.Menu.exam);
			Assert.True(Harness.Until(Harness.Shown<TestNoteUI>, 10));
			Harness.Click(Steps.View<UI_TestNote>(UIStation.Class<TestNoteUI>()).EnterTest);
			Assert.True(Answer(1, true));
			Assert.True(Answer(2, true));
			Assert.True(Harness.Until(Harness.Shown<TranscriptsUI>, 10));
			Assert.True(Transcript.AllPass.gameObject.activeSelf);
			Assert.Equal(R_String.Get(124), Transcript.Lbl_SignUP.text);
			Assert.Equal(R_String.Get(129), Transcript.NpcTalk.text);
			Assert.True(Harness.Until(() => log.Has("C:3-7 local test passed"), 5));
			Harness.Click(Transcript.SavePhoto);
			string[] photos = Directory.GetFiles(h.Data, "TWD_*.png");
			Assert.Single(photos);
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(photos[0])[..4]);
			Harness.Click(Transcript.SignUP);
			Assert.True(Harness.Until(Harness.Shown<RegisteredUI>, 10));
			UIStation.Class<RegisteredUI>().Hide();

			// Sign 2001: the advert offer (R_Message 26); after the advert, closing it starts the local test, which a
			// timeout ends.
			h.Game.Command("sign 2001");
			Assert.True(Harness.Until(() => PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(2001), 5));
			Harness.Click(Steps.Menu.exam);
			Assert.True(Harness.Until(() => MessageDialog.UI.activeObject && MessageDialog.UI.activeObject.activeSelf, 5));
			Assert.Equal(TableData.GetData<R_Message>(26).Msg1, Dialog<Message_02>().ic_Context.text);
			Harness.Click(Taps.Button(2));
			Assert.True(Harness.Until(() => Harness.Shown<AbRequestUI>() && UIStation.Class<AbRequestUI>()._askAD.Desc.text == R_String.Get(109), 10));
			Harness.Click(UIStation.Class<AbRequestUI>()._askAD.NO);
			log.Clear();
			Assert.True(Harness.Until(Harness.Shown<ExaminationUI>, 10));
			Assert.Equal(ExamMode.OneLifeOneStageDescount, ExamManager.Instance.NowExamMode);
			Assert.True(Harness.Until(Harness.Shown<TranscriptsUI>, 10));
			Assert.Equal(0, Transcripts.Instance._DateQA.Answer);
			Assert.True(Harness.Until(() => log.Has("C:3-7 local test failed"), 5));
			Harness.Click(Transcript.BackBtn);

			// Sign 11: the registration; an administrator (Competence) or sign 12: the exam lobby.
			h.Game.Command("sign 11");
			Assert.True(Harness.Until(() => PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(11), 5));
			Harness.Click(Steps.Menu.exam);
			Assert.True(Harness.Until(Harness.Shown<RegisteredUI>, 10));
			h.Game.Command("competence 2");
			Assert.True(Harness.Until(() => GManager.Instance.Competence == 2, 5));
			Harness.Click(Steps.Menu.exam);
			Assert.True(Harness.Until(Harness.Shown<AnnouncemenUI>, 10));
			Harness.Click(Steps.View<AnnouncemenView>(UIStation.Class<AnnouncemenUI>()).GoBack);
			h.Game.Command("competence 0");
			h.Game.Command("sign 12");
			Assert.True(Harness.Until(() => GManager.Instance.Competence == 0 && PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(12) && !Harness.Shown<AnnouncemenUI>(), 5));
			Harness.Click(Steps.Menu.exam);
			Assert.True(Harness.Until(Harness.Shown<AnnouncemenUI>, 10));
		}
	}); }

	[Fact]
	public void LobbySignUpAndServerExams() { Isolated.Run(() => {
		using (Harness h = new Harness())
		using (Steps.Tee log = Steps.Capture()) {
			Assert.True(h.LogInAs("taker01", 3, 12));
			h.Game.Command("exam open onelife 12 2");
			Assert.True(Harness.Until(() => Steps.Menu.HasExam.activeSelf, 5));

			// The lobby: a wrong password is refused here, the right one signs up.
			Harness.Click(Steps.Menu.exam);
			Assert.True(Harness.Until(Harness.Shown<AnnouncemenUI>, 10));
			AnnouncemenView lobby = Steps.View<AnnouncemenView>(UIStation.Class<AnnouncemenUI>());
			Assert.Equal(R_String.Get(239) + "0", lobby.Num.text);
			Assert.Equal(R_String.Get(241) + "100001", lobby.ID.text);
			Assert.True(lobby.Hall_OpenPwd.activeSelf && lobby.Hall_InputPwd.activeSelf && !lobby.Hall_ContestantsInfo.activeSelf);
			lobby.InputPwd.text = "11";
			Harness.Click(lobby.CheckPwd);
			Assert.True(Harness.Until(() => MessageDialog.UI.activeObject && MessageDialog.UI.activeObject.activeSelf, 5));
			Assert.Equal(TableData.GetData<R_Message>(33).Msg1, Dialog<Message_01>().ic_Context.text);
			Harness.Click(Taps.Button(1));
			Assert.False(log.Has("C:10-1"));
			lobby.InputPwd.text = "12";
			Harness.Click(lobby.CheckPwd);
			Assert.True(Harness.Until(() => lobby.Hall_ContestantsInfo.activeSelf && !lobby.Hall_OpenPwd.activeSelf, 5));
			Assert.True(Harness.Until(() => lobby.Num.text == R_String.Get(239) + "1", 5));

			// One life: the questions come as a list; a miss ends it, the answers go as one list.
			h.Game.Command("exam start");
			Assert.True(Answer(1, true));
			Assert.False(Harness.Shown<AnnouncemenUI>());
			Assert.Equal(R_String.Get(112), Exam.Title.text);
			Assert.True(Answer(2, false));
			Assert.True(Harness.Until(Harness.Shown<TranscriptsUI>, 10));
			Assert.True(log.Has("C:10-3 exam 1 2 answers"));
			Assert.True(log.Has("exam 1 result: 2 questions, 2 answered, 1 right"));
			Assert.Equal(string.Format(R_String.Get(138), "100001", "taker01", 2, 1, Math.Round(Transcripts.Instance._DateQA.Time, 2).ToString()), Transcript.Content.text);
			Assert.Equal(string.Format(R_String.Get(139), 1), Transcript.NpcTalk.text);
			Harness.Click(Transcript.BackBtn);

			// Manual: one question at a time, each answer sent alone, the result when the server ends it.
			Assert.True(SignUp(h, "manual 0 2", 2));
			h.Game.Command("exam start");
			Assert.True(Answer(1, true));
			Assert.True(Harness.Until(() => log.Has("C:10-2 exam 2 question 1 answer"), 5));
			h.Game.Command("exam next");
			Assert.True(Answer(2, true));
			Assert.True(Harness.Until(() => log.Has("C:10-2 exam 2 question 2 answer"), 5));
			h.Game.Command("exam next");
			Assert.True(Harness.Until(Harness.Shown<TranscriptsUI>, 10));
			Assert.True(log.Has("exam 2 result: 2 questions, 2 answered, 2 right"));
			Assert.True(Transcript.AllPass.gameObject.activeSelf);
			Assert.Equal(R_String.Get(133), Transcript.NpcTalk.text);
		}
	}); }

	// Judging and ending of the server's modes: "to the end" lets an unanswered question time out and keeps going
	// after a miss; "auto" reports a timeout as no answer; an exam closed before its first question gives a
	// transcript of none.
	[Fact]
	public void ExamModesJudgeAndEnd() { Isolated.Run(() => {
		using (Harness h = new Harness())
		using (Steps.Tee log = Steps.Capture()) {
			Assert.True(h.LogInAs("rules01", 3, 12));
			Assert.True(SignUp(h, "toend 0 2 1", 1));
			h.Game.Command("exam start");
			Assert.True(Answer(2, false));
			Assert.True(Harness.Until(Harness.Shown<TranscriptsUI>, 15));
			Assert.True(log.Has("C:10-3 exam 1 2 answers [0 1"));
			Assert.True(log.Has("exam 1 result: 2 questions, 1 answered, 0 right"));
			Harness.Click(Transcript.BackBtn);

			Assert.True(SignUp(h, "auto 0 1 1", 2));
			h.Game.Command("exam start");
			Assert.True(Harness.Until(() => log.Has("C:10-2 exam 2 question 1 answer 0 in 1"), 10));
			h.Game.Command("exam next");
			Assert.True(Harness.Until(Harness.Shown<TranscriptsUI>, 10));
			Assert.True(log.Has("exam 2 result: 1 questions, 0 answered, 0 right"));
			Harness.Click(Transcript.BackBtn);

			Assert.True(SignUp(h, "onelife", 3));
			h.Game.Command("exam close");
			Assert.True(Harness.Until(Harness.Shown<TranscriptsUI>, 10));
			Assert.Equal(string.Format(R_String.Get(134), "100001", "rules01", 0, 0, "0"), Transcript.Content.text);
		}
	}); }
}
