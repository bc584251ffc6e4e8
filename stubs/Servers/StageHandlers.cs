// Stand-in game server: the practice stages, with the field orders of src/PlayerControl.cs and
// src/ProtocolDecoder.cs. Its stage rules are those of the game's R_Stage rows as shipped: 20 stages, GameKind 1/2/3
// (4, 3, 2 characters) in turn, 10 topics, 2 wrong answers allowed (stage 3: 9, no limit), 6/8/10 right for 1/2/3
// stars, 5 attempts counted under PlayTimeMark 200+n; its experience rule is R_Level's (100 + 50 × (lv − 1) finishes
// a level). Topics come from its own word lists: each word has one or two slots switched with a wrong character,
// put left or right at random. After login it sends what the stage list reads but never asks for: S:10-10 (the
// cleared stages), S:10-15 (answer totals) and S:11-1 (leaderboard); the level is in S:1-4.
// C:10-11 enter → S:3-1 kind 6 (attempts used), S:10-11 topic; C:10-12 answers → S:10-12 (the right sides), then
// the next topic or the end: S:10-14, S:10-10 (on a pass), S:10-15, S:3-1 kind 5 (level), S:3-1 kind 6 (the stage
// totals 103, 105, 106 that change), S:11-1; C:10-13 ad watched.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Servers
{
    public partial class GameServer
    {
        public class StageRule
        {
            public int Id, Words, Lives, Topics, Pass, TwoStars, ThreeStars, Plays, Mark;
        }

        public const int StageCount = 20;
        const int Unlimited = 9;         // LifeTime 9: no limit on wrong answers
        const int ExpPerRight = 10;

        public static StageRule Stage(int id)
        {
            if (id < 1 || id > StageCount)
                return null;
            return new StageRule { Id = id, Words = 4 - (id - 1) % 3, Lives = id == 3 ? Unlimited : 2, Topics = 10, Pass = 6, TwoStars = 8, ThreeStars = 10, Plays = 5, Mark = 200 + id };
        }

        // Words; after ':' each switched slot (1-based) and the wrong character put beside the right one.
        static readonly string[] WordList =
        {
            "畫蛇添足:3天", "守株待兔:2珠", "亡羊補牢:4勞", "對牛彈琴:3談", "井底之蛙:2低", "狐假虎威:2加",
            "自相矛盾:3茅", "刻舟求劍:2州4箭", "再接再厲:1在4勵", "破釜沉舟:2斧3陳", "按部就班:2步4搬", "如火如荼:4茶",
            "紀念品:1記", "圖書館:3管", "辦公室:1班", "博物館:1搏", "候車室:1侯", "消防隊:2房",
            "筆記本:2紀", "顯微鏡:2徵3境", "溜冰場:1流", "洗衣機:3基", "電冰箱:3相", "救護車:2獲",
            "安靜:2淨", "辨別:1辯", "既然:1即", "再見:1在", "部署:2屬", "座位:1坐",
            "必須:2需", "反映:2應", "代替:1帶", "樹木:1數", "報酬:2仇", "穩定:1隱",
        };

        public class Topic
        {
            public string Word;
            public string Shown;         // the word with each switched slot's left choice
            public string[] Others;      // each switched slot's right choice
            public byte[] Sides;         // where the right character is, by slot: 1 left, 2 right (the answer codes)
            public int Type;             // the switched slots as 1-based digits, e.g. 24
        }

        public class StageRun
        {
            public StageRule Rule;
            public List<Topic> Topics;
            public int Index;            // 1-based, the topic out now
            public int Right, Wrong;
            public DateTime Start;
        }

        // The stage each account is playing, by account name.
        readonly Dictionary<string, StageRun> _stageRuns = new Dictionary<string, StageRun>();
        readonly Random _random = new Random();

        void RegisterStages()
        {
            Handler login = _handlers[1 * 256 + 1];
            On(1, 1, (s, r) =>
            {
                login(s, r);
                if (s.Account != null)
                    SendStageList(s);
            });
            On(10, 11, EnterStage);
            On(10, 12, AnswerTopic);
            On(10, 13, AdWatched);
        }

        /// <summary>The topic out now in the stage the account is playing, or null.</summary>
        public Topic TopicOutNow(string account)
        {
            lock (_sync)
            {
                StageRun run;
                return _stageRuns.TryGetValue(account, out run) ? run.Topics[run.Index - 1] : null;
            }
        }

        static List<int> Cleared(Account a)
        {
            return a.StageBest.Where(p => p.Value >= Stage(p.Key).Pass).Select(p => p.Key).OrderBy(id => id).ToList();
        }

        static int ThreeStars(Account a)
        {
            return a.StageBest.Count(p => p.Value >= Stage(p.Key).ThreeStars);
        }

        // The sign counts the stage list reads (src/LevelMainUI.cs, src/LevelMain.cs), kept from the best scores.
        const int CountCleared = 103, CountStars = 105, CountThreeStars = 106;

        static int Stars(int id, int best)
        {
            StageRule rule = Stage(id);
            return best >= rule.ThreeStars ? 3 : best >= rule.TwoStars ? 2 : best >= rule.Pass ? 1 : 0;
        }

        // S:3-1 kind 6 for each of them that changes; S:3-3 sends them all at login.
        void UpdateStageCounts(Session s)
        {
            Account a = s.Account;
            int[] ids = { CountCleared, CountStars, CountThreeStars };
            int[] values = { Cleared(a).Count, a.StageBest.Sum(p => Stars(p.Key, p.Value)), ThreeStars(a) };
            for (int i = 0; i < ids.Length; i++)
            {
                int old;
                a.Counts.TryGetValue(ids[i], out old);
                if (old == values[i])
                    continue;
                a.Counts[ids[i]] = values[i];
                SendCount(s, ids[i], values[i], "stage totals");
            }
        }

        void SendStageList(Session s)
        {
            Account a = s.Account;
            _stageRuns.Remove(a.Name);
            List<int> cleared = Cleared(a);
            PacketWriter w = new PacketWriter().U16(cleared.Count);
            foreach (int id in cleared)
                w.U16(id).U8(a.StageBest[id]);
            Send(s, 10, 10, w, "stage scores [" + string.Join(",", cleared.Select(id => id + "=" + a.StageBest[id])) + "]");
            SendAnswerTotals(s);
            SendLeaderboard(s);
        }

        // C:10-11 [stage u16]: a stage up to the first one not cleared, while attempts (or an ad's one) are left.
        void EnterStage(Session s, PacketReader r)
        {
            ushort id = r.U16();
            Print(s, "C:10-11 enter stage " + id);
            Account a = s.Account;
            StageRule rule = Stage(id);
            if (a == null || rule == null || id > Cleared(a).Count + 1)
            {
                Print(s, "stage " + id + " is not open");
                return;
            }
            int used;
            a.Counts.TryGetValue(rule.Mark, out used);
            if (used < rule.Plays)
            {
                a.Counts[rule.Mark] = ++used;
                SendCount(s, rule.Mark, used, string.Format("stage {0}: {1} of {2} attempts used", id, used, rule.Plays));
            }
            else if (a.StageAds.Remove(id))
                Print(s, string.Format("stage {0}: the attempt given by an ad", id));
            else
            {
                Print(s, string.Format("stage {0}: no attempts left", id));
                return;
            }
            List<string> pool = WordList.Where(w => w.IndexOf(':') == rule.Words).OrderBy(w => _random.Next()).ToList();
            StageRun run = new StageRun { Rule = rule, Index = 1, Start = DateTime.Now };
            run.Topics = Enumerable.Range(0, rule.Topics).Select(i => MakeTopic(pool[i % pool.Count])).ToList();
            _stageRuns[a.Name] = run;
            Changed();
            SendTopic(s, run);
        }

        Topic MakeTopic(string entry)
        {
            string[] parts = entry.Split(':');
            int n = parts[1].Length / 2;
            Topic t = new Topic { Word = parts[0], Others = new string[n], Sides = new byte[n] };
            char[] shown = t.Word.ToCharArray();
            for (int i = 0; i < n; i++)
            {
                int slot = parts[1][2 * i] - '1';
                char wrong = parts[1][2 * i + 1];
                bool left = _random.Next(2) == 0;
                t.Sides[i] = (byte)(left ? 1 : 2);
                t.Others[i] = (left ? wrong : t.Word[slot]).ToString();
                shown[slot] = left ? t.Word[slot] : wrong;
                t.Type = t.Type * 10 + slot + 1;
            }
            t.Shown = new string(shown);
            return t;
        }

        // S:10-11 [stage u16][index u8][topic str][type u16][k×str]
        void SendTopic(Session s, StageRun run)
        {
            Topic t = run.Topics[run.Index - 1];
            PacketWriter w = new PacketWriter().U16(run.Rule.Id).U8(run.Index).Str(t.Shown).U16(t.Type);
            foreach (string other in t.Others)
                w.Str(other);
            Send(s, 10, 11, w, string.Format("stage {0} topic {1}/{2} \"{3}\" type {4} [{5}] ({6})", run.Rule.Id, run.Index, run.Topics.Count, t.Shown, t.Type, string.Join(",", t.Others), t.Word));
        }

        // C:10-12 [stage u16][index u8][n u8]{u8: 1 left, 2 right, 0 none}[ms u32]. A topic is right when every slot
        // is; every slot none is the client's time-up, which ends the stage.
        void AnswerTopic(Session s, PacketReader r)
        {
            ushort id = r.U16();
            byte index = r.U8();
            byte[] answers = new byte[r.U8()];
            for (int i = 0; i < answers.Length; i++)
                answers[i] = r.U8();
            uint ms = r.U32();
            Print(s, string.Format("C:10-12 stage {0} topic {1} answers [{2}] in {3} ms", id, index, string.Join(",", answers), ms));
            StageRun run;
            if (s.Account == null || !_stageRuns.TryGetValue(s.Account.Name, out run) || run.Rule.Id != id || run.Index != index)
            {
                Print(s, "not the topic out now");
                return;
            }
            Topic t = run.Topics[run.Index - 1];
            bool timeUp = answers.All(x => x == 0);
            bool right = answers.SequenceEqual(t.Sides);
            if (right)
                run.Right++;
            else if (!timeUp)
                run.Wrong++;
            // S:10-12 [total u8][type u16][k×u8]: the right count so far, then the right side of each slot.
            PacketWriter w = new PacketWriter().U8(run.Right).U16(t.Type);
            foreach (byte side in t.Sides)
                w.U8(side);
            Send(s, 10, 12, w, string.Format("topic {0} {1}, sides [{2}], {3} right {4} wrong", index, timeUp ? "time up" : right ? "right" : "wrong", string.Join(",", t.Sides), run.Right, run.Wrong));
            if (timeUp || run.Index == run.Topics.Count || (run.Rule.Lives != Unlimited && run.Wrong > run.Rule.Lives))
                EndStage(s, run);
            else
            {
                run.Index++;
                SendTopic(s, run);
            }
        }

        void EndStage(Session s, StageRun run)
        {
            Account a = s.Account;
            StageRule rule = run.Rule;
            _stageRuns.Remove(a.Name);
            int answered = run.Right + run.Wrong;
            uint ms = (uint)(DateTime.Now - run.Start).TotalMilliseconds;
            bool passed = run.Right >= rule.Pass;
            // S:10-14 [id u16][stageIndex u16][ansNum u16][correct u16][ms u32]
            Send(s, 10, 14, new PacketWriter().U16(rule.Id).U16(rule.Id).U16(answered).U16(run.Right).U32(ms),
                string.Format("stage {0} {1}: {2} right of {3} answered in {4} ms", rule.Id, passed ? "passed" : "failed", run.Right, answered, ms));
            int best;
            a.StageBest.TryGetValue(rule.Id, out best);
            if (run.Right > best)
                a.StageBest[rule.Id] = best = run.Right;
            if (passed)
                Send(s, 10, 10, new PacketWriter().U16(1).U16(rule.Id).U8(best), string.Format("stage score {0}={1}", rule.Id, best));
            a.AnsTotal += (uint)answered;
            a.AnsRight += (uint)run.Right;
            a.AnsWrong += (uint)run.Wrong;
            SendAnswerTotals(s);
            a.Exp += (uint)(run.Right * ExpPerRight);
            while (a.Exp >= 100 + 50 * (a.Lv - 1))
            {
                a.Exp -= (uint)(100 + 50 * (a.Lv - 1));
                a.Lv++;
            }
            SendLevel(s);
            UpdateStageCounts(s);
            SendLeaderboard(s);
            Changed();
        }

        // S:10-15 [total u32][right u32][wrong u32]
        void SendAnswerTotals(Session s)
        {
            Account a = s.Account;
            Send(s, 10, 15, new PacketWriter().U32(a.AnsTotal).U32(a.AnsRight).U32(a.AnsWrong), string.Format("answers {0}: {1} right, {2} wrong", a.AnsTotal, a.AnsRight, a.AnsWrong));
        }

        // S:11-1 [page u32][n u8]{[rank u8][card u32][name str][lv u16][3star u16][pass u16][ans u32]}: the players who
        // have answered, by three-star stages, cleared stages, then right answers; card 0 when nobody has yet.
        void SendLeaderboard(Session s)
        {
            List<Account> ranked = State.Accounts.Values.Where(x => x.AnsTotal > 0).OrderByDescending(ThreeStars)
                .ThenByDescending(x => Cleared(x).Count).ThenByDescending(x => x.AnsRight).Take(10).ToList();
            PacketWriter w = new PacketWriter().U32(1).U8(Math.Max(ranked.Count, 1));
            if (ranked.Count == 0)
                w.U8(1).U32(0).Str(string.Empty).U16(0).U16(0).U16(0).U32(0);
            for (int i = 0; i < ranked.Count; i++)
                w.U8(i + 1).U32(ranked[i].CardID).Str(ranked[i].Nick).U16(ranked[i].Lv).U16(ThreeStars(ranked[i])).U16(Cleared(ranked[i]).Count).U32(ranked[i].AnsRight);
            Send(s, 11, 1, w, "leaderboard [" + (ranked.Count == 0 ? "no champion" : string.Join(",", ranked.Select(x => x.Nick))) + "]");
        }

        // C:10-13 [stage u16]: an ad watched; a stage out of attempts gets one more.
        void AdWatched(Session s, PacketReader r)
        {
            ushort id = r.U16();
            Print(s, "C:10-13 ad watched for stage " + id);
            Account a = s.Account;
            StageRule rule = Stage(id);
            if (a == null || rule == null)
                return;
            int used;
            a.Counts.TryGetValue(rule.Mark, out used);
            if (used < rule.Plays || a.StageAds.Contains(id))
            {
                Print(s, string.Format("stage {0}: attempts still left, none added", id));
                return;
            }
            a.StageAds.Add(id);
            Changed();
            Print(s, string.Format("stage {0}: one more attempt", id));
        }
    }
}
