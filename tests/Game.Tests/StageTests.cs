using System;
using System.IO;
using System.Linq;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests {
	static T View<T>(UIController ui) { return ui.GetComponentsInChildren<T>(true)[0]; }

	static LevelMainStage Book(LevelMainView list, int stage) {
		LevelMainStage row = list._VerticalScrollRect.content.GetChild((stage - 1) / 10).GetComponent<LevelMainStage>();
		return row.BookArray[(stage - 1) % 10].GetComponent<LevelMainStage>();
	}

	// Taps "exercise" on the main menu; once the list is shown, the server's level push (`level` command, S:3-1
	// kind 5) redraws it.
	static LevelMainView StageList(Harness h, string level) {
		Harness.Click(UIStation.Class<MainUI>().bigmap.exercise);
		if (!Harness.Until(Harness.Shown<LevelMainUI>, 10)) return null;
		LevelMainView list = View<LevelMainView>(UIStation.Class<LevelMainUI>());
		h.Game.Command("level " + level);
		return Harness.Until(() => list.LV.text == "Lv." + level.Split(' ')[0], 5) ? list : null;
	}

	// Waits for topic `index` on the player's screen and gives the server's copy of it (where the right words are).
	static GameServer.Topic Topic(Harness h, string account, int index) {
		bool shown = Harness.Until(() => TopicData.Instance.topicIndex == index && TopicData.Instance.notAnsList.Count > 0, 10);
		return shown ? h.Game.TopicOutNow(account) : null;
	}

	// Taps each switched slot of the topic on screen, left or right: the right words, or the last one wrong.
	static void Tap(GameServer.Topic t, bool wrong) {
		UI_ParaticeArea area = View<UI_ParaticeArea>(UIStation.Class<ParticeUI>());
		int[] slots = TopicData.Instance.switchPos;
		for (int i = 0; i < slots.Length; i++) {
			bool left = (t.Sides[i] == 1) != (wrong && i == slots.Length - 1);
			GameObject word = (left ? area.LeftWord : area.RightWord)[ParticeController.Instance.GetStartPoint() + slots[i]];
			Harness.Click(word.GetComponent<Button>());
		}
	}

	static bool Active(Component c) { return c.gameObject.activeSelf; }

	// The stage list with what the server sent, a stage's info, a 4-, a 3- and a 2-character stage played
	// by taps, and their results. A topic is wrong when one of its slots is, each wrong costs a life, the stage ends
	// after the third wrong (LifeTime 2) or the client's time-up, and it is passed at StarGet_1 (6) right.
	[Fact]
	public void StageListInfoPlayAndResults() { Isolated.Run(() => {
		using (Harness h = new Harness()) {
			Account champ = h.Game.State.Create("champ", "secret1", 0);
			champ.StageBest[1] = champ.StageBest[2] = 10;
			champ.AnsTotal = champ.AnsRight = 20;
			Account a = h.Game.State.Create("stage01", "secret1", 0);
			a.StageBest[1] = 6;
			a.Counts[201] = 1;
			a.AnsTotal = 10; a.AnsRight = 6; a.AnsWrong = 4;
			PlayerPrefs.SetString(a.CardID + "-TWD_Stage01-0100", "0:5:0/");    // stage 1's best time on this device
			Assert.True(h.LogInAs(a.Name, 3));

			// The stage list: rows of ten stages.
			LevelMainView list = StageList(h, "2 60");
			Assert.Equal(new[] { "Lv.2", "60/200", "champ", "6" }, new[] { list.LV.text, list.LVText.text, list.BLFirstName.text, list.TotalQusetion.text });
			Assert.Equal(2, list._VerticalScrollRect.content.childCount);
			Assert.True(Book(list, 1).BookStar[0].activeSelf && !Book(list, 1).BookStar[1].activeSelf);
			Assert.True(Book(list, 2).BookButton.enabled && Book(list, 2).BookPen.activeSelf);
			Assert.False(Book(list, 3).BookButton.enabled || Book(list, 11).BookButton.enabled);

			// A stage's info, then its start.
			Harness.Click(Book(list, 1).BookButton);
			Assert.True(Harness.Until(Harness.Shown<AboutLevelUI>, 10));
			AboutLevelView about = View<AboutLevelView>(UIStation.Class<AboutLevelUI>());
			Assert.Equal(new[] { "第1關", "10", "1", "0", "3", "6", "60%", "00:05:00", "剩餘挑戰次數：4" }, new[] { about.StageNum.text,
				about.TotalQuestion.text, about.TotalTime_Min.text, about.TotalTime_Sec.text, about.ErrorNum.text, about.BestScore.text,
				about.CorrectRate.text, about.BestTime.text, about.LastNum.text });
			Harness.Click(about.StartPlayingButtton);
			Assert.True(Harness.Until(Harness.Shown<ParticeUI>, 10));

			// 4 characters: a two-slot topic with one slot wrong, right up to seven, then wrong.
			string halfWrong = null;
			for (int i = 1, right = 0, wrong = 0; i <= 10; i++) {
				GameServer.Topic t = Topic(h, "stage01", i);
				bool miss = right == 7 || (halfWrong == null && t.Sides.Length > 1);
				if (miss && t.Sides.Length > 1) halfWrong ??= t.Word;
				Tap(t, miss);
				if (miss) wrong++; else right++;
				Assert.True(Harness.Until(() => ParticeController.Instance.GetUserLifePoint() == 2 - wrong, 5));
			}
			Assert.True(Harness.Until(Harness.Shown<ClearanceUI>, 10));

			// The result: a better score than the best, in a slower time than the best.
			ClearanceView clear = View<ClearanceView>(UIStation.Class<ClearanceUI>());
			Assert.Equal(new[] { "第1關", "7", "答對率 70%", "剩餘次數 3", "答對 7 題" },
				new[] { clear.StageNum.text, clear.RightAns.text, clear.CorrectRate.text, clear.PlayTime.text, clear.Record_Ans.text });
			Assert.True(clear.ScoreUp.activeSelf && clear.NewScoreRecord.activeSelf);
			Assert.True(clear.TimeDown.activeSelf && !clear.TimeUp.activeSelf && !clear.NewTimeRecord.activeSelf);
			Assert.True(Harness.Until(() => OverViewData.Instance.overviewLength == 10, 5));
			Harness.Click(clear.ReViewButton);
			SingleOverview[] rows = clear.ReViewPanel.GetComponentsInChildren<SingleOverview>().Where(r => r.name.EndsWith("(Clone)")).ToArray();
			Assert.Equal(10, rows.Length);
			Assert.Equal(3, rows.Count(r => r.Wrong.activeSelf));
			Assert.True(rows.Single(r => r.CorrectMessage.text.Replace("「", "").Replace("」", "").EndsWith(halfWrong)).Wrong.activeSelf);
			Harness.Click(clear.NextStage);
			Assert.True(Harness.Until(Harness.Shown<AboutLevelUI>, 10));
			about = View<AboutLevelView>(UIStation.Class<AboutLevelUI>());
			Assert.Equal("第2關", about.StageNum.text);

			// 3 characters: six right, then the third wrong ends it, passed; back on the list the next stage is open.
			Harness.Click(about.StartPlayingButtton);
			for (int i = 1; i <= 9; i++) Tap(Topic(h, "stage01", i), i > 6);
			Assert.True(Harness.Until(Harness.Shown<ClearanceUI>, 10));
			clear = View<ClearanceView>(UIStation.Class<ClearanceUI>());
			Assert.Equal(new[] { "第2關", "6", "剩餘次數 4" }, new[] { clear.StageNum.text, clear.RightAns.text, clear.PlayTime.text });
			Harness.Click(clear.BackButtton);
			Assert.True(Harness.Until(() => !Harness.Shown<ClearanceUI>() && !Harness.Shown<ParticeUI>() && Harness.Shown<LevelMainUI>(), 5));
			Assert.Equal("2/60", list.TotalStar.text);    // one star each for stages 1 and 2 (counter 105)
			Assert.True(Book(list, 3).BookButton.enabled && Book(list, 3).BookPen.activeSelf);
			Harness.Click(Book(list, 3).BookButton);
			Assert.True(Harness.Until(Harness.Shown<AboutLevelUI>, 10));
			about = View<AboutLevelView>(UIStation.Class<AboutLevelUI>());
			Assert.Equal("第3關", about.StageNum.text);

			// 2 characters, no limit on wrong answers: one wrong, then the client's time-up (the 60 s limit cut to 3).
			TableData.GetData<R_Stage>(3).Time_Sec = 3;
			Harness.Click(about.StartPlayingButtton);
			Tap(Topic(h, "stage01", 1), true);
			Assert.True(Harness.Until(Harness.Shown<LoseUI>, 10));
			Assert.Equal(9, ParticeController.Instance.GetUserLifePoint());
			int slot = ParticeController.Instance.GetStartPoint() + TopicData.Instance.switchPos[0];
			Assert.False(View<UI_ParaticeArea>(UIStation.Class<ParticeUI>()).LeftWord[slot].GetComponent<Button>().enabled);
			LoseView lose = View<LoseView>(UIStation.Class<LoseUI>());
			Assert.Equal(new[] { "第3關", "0", "答對率 0%", "剩餘次數 4" }, new[] { lose.StageNum.text, lose.RightAns.text, lose.CorrectRate.text, lose.PlayTime.text });
			Assert.True(Active(lose.ReplayStage) && !Active(lose.NextStage));
			Harness.Click(lose.ReplayStage);
			Assert.True(Harness.Until(Harness.Shown<AboutLevelUI>, 10));
			Assert.Equal("第3關", View<AboutLevelView>(UIStation.Class<AboutLevelUI>()).StageNum.text);
			Assert.False(Harness.Shown<LoseUI>() || Harness.Shown<ParticeUI>());

			// The back key hides the stage info, then the stage list, with no dialog.
			Input.PressKey(KeyCode.Escape);
			Assert.True(Harness.Until(() => !Harness.Shown<AboutLevelUI>() && Harness.Shown<LevelMainUI>(), 5));
			Input.PressKey(KeyCode.Escape);
			Assert.True(Harness.Until(() => !Harness.Shown<LevelMainUI>(), 5));
			Assert.Null(Taps.Shown());
		}
	}); }

	// A stage out of attempts offers an ad; the ad watched gives one more attempt (C:10-13), which the start
	// uses; the lost stage offers the ad again and shares through Facebook. Then stage 1, of four characters after
	// three, with a best of 7 in 12 questions (58%).
	[Fact]
	public void OutOfAttemptsAnAdGivesOneMoreAndShare() { Isolated.Run(() => {
		using (Harness h = new Harness()) {
			Account a = h.Game.State.Create("stage02", "secret1", 0);
			a.StageBest[1] = 7;
			a.Counts[202] = 7;
			a.SetSign(3);
			Assert.True(h.StartToLogin());
			TableData.GetData<R_Stage>(1).TotalQuestion = 12;
			Harness.AcceptTerms();
			Harness.LogIn(a.Name, a.Password);
			Assert.True(Harness.Until(Harness.Shown<MainUI>, 30));
			LevelMainView list = StageList(h, "1 0");
			Harness.Click(Book(list, 2).BookButton);
			Assert.True(Harness.Until(Harness.Shown<AboutLevelUI>, 10));
			AboutLevelView about = View<AboutLevelView>(UIStation.Class<AboutLevelUI>());
			Assert.Equal("剩餘挑戰次數：0", about.LastNum.text);
			Assert.True(about.WatchVideoGroup.activeSelf && !about.StartPlayingGroup.activeSelf);
			Harness.Click(about.WatchVideoButtton);
			Assert.True(Harness.Until(() => Harness.Shown<AboutLevelUI>() && View<AboutLevelView>(UIStation.Class<AboutLevelUI>()).LastNum.text == "剩餘挑戰次數：1", 10));
			about = View<AboutLevelView>(UIStation.Class<AboutLevelUI>());
			Assert.True(about.StartPlayingGroup.activeSelf && !about.WatchVideoGroup.activeSelf);
			Harness.Click(about.StartPlayingButtton);
			for (int i = 1; i <= 3; i++) Tap(Topic(h, "stage02", i), true);
			Assert.True(Harness.Until(Harness.Shown<LoseUI>, 10));
			LoseView lose = View<LoseView>(UIStation.Class<LoseUI>());
			Assert.Equal("剩餘次數 0", lose.PlayTime.text);
			Assert.True(Active(lose.VideoButton) && !Active(lose.ReplayStage));

			// This platform is no Android 4-7, so the result goes to Facebook, whose stand-in prints the share.
			StringWriter printed = new StringWriter();
			TextWriter console = Console.Out, log = TextWriter.Synchronized(printed);
			Console.SetOut(log);
			Harness.Click(lose.ShareButton);
			Harness.Until(() => { lock (log) return printed.ToString().Contains("[Facebook] ShareLink"); }, 5);
			Console.SetOut(console);
			Console.Write(printed);

			Harness.Click(lose.VideoButton);
			Assert.True(Harness.Until(() => Harness.Shown<AboutLevelUI>() && View<AboutLevelView>(UIStation.Class<AboutLevelUI>()).LastNum.text == "剩餘挑戰次數：1", 10));
			Assert.Contains("[Facebook] ShareLink", printed.ToString());

			Input.PressKey(KeyCode.Escape);
			Assert.True(Harness.Until(() => !Harness.Shown<AboutLevelUI>() && Harness.Shown<LevelMainUI>(), 5));
			Harness.Until(() => false, 0.3f);    // a player's tap comes after the info screen has unloaded
			Harness.Click(Book(list, 1).BookButton);
			Assert.True(Harness.Until(Harness.Shown<AboutLevelUI>, 10));
			about = View<AboutLevelView>(UIStation.Class<AboutLevelUI>());
			Assert.Equal("58%", about.CorrectRate.text);
			Harness.Click(about.StartPlayingButtton);
			for (int i = 1; i <= 3; i++) Tap(Topic(h, "stage02", i), true);
			Assert.True(Harness.Until(Harness.Shown<LoseUI>, 10));
		}
	}); }
}
