// Stand-in game server: the server-run exam. It holds one exam at a time, opened and driven from the
// console (`exam open|start|next|close`): S:10-1 tells every player its state, C:10-1 signs a player up (S:10-2 to
// them, S:10-6 the count to all), the questions go one at a time (S:10-3: modes auto and manual) or as one list
// (S:10-4: modes toend and onelife), the answers come back as C:10-2 or C:10-3, and S:10-5 gives each taker the
// result, judged against the questions the server drew from its own list (ExamBank).
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class GameServer
    {
        public class ExamQuestion
        {
            public string Quest;       // the idiom
            public byte WordIdx;       // 1-based place of the character asked
            public string SelWord;     // the wrong character offered beside it
            public byte Loc;           // when asked: the side of the right character, 1 left, 2 right
            public byte Sec;
        }

        class Taker
        {
            public Dictionary<int, byte> Answers = new Dictionary<int, byte>();   // by question number, first one kept
            public uint Ms;
            public bool Done;                                                      // result sent
        }

        // StageInfo.Kind as the client reads it: 1 one at a time on the clock (auto) or a list to the end (toend),
        // 2 one at a time without a clock (manual), 3 a list where a miss ends it (onelife).
        static readonly Dictionary<string, byte> ExamKinds = new Dictionary<string, byte>
        {
            { "auto", 1 }, { "toend", 1 }, { "manual", 2 }, { "onelife", 3 },
        };

        // _ExamState: 1 sign-up open, 2 started, 5 closed.
        const byte ExamOpen = 1, ExamStarted = 2, ExamClosed = 5;
        // S:10-2 results (CStr.SignUPMsg): 1 signed up, 2 failed, 3 cannot enter now.
        const byte SignUpOK = 1, SignUpFailed = 2, SignUpClosed = 3;

        public readonly List<ExamQuestion> ExamBank = new List<ExamQuestion>
        {
            new ExamQuestion { Quest = "守株待兔", WordIdx = 2, SelWord = "珠" },
            new ExamQuestion { Quest = "一鳴驚人", WordIdx = 2, SelWord = "明" },
            new ExamQuestion { Quest = "名列前茅", WordIdx = 4, SelWord = "矛" },
            new ExamQuestion { Quest = "迫不及待", WordIdx = 4, SelWord = "代" },
            new ExamQuestion { Quest = "專心致志", WordIdx = 3, SelWord = "至" },
            new ExamQuestion { Quest = "莫名其妙", WordIdx = 4, SelWord = "秒" },
        };

        ushort _examId;
        byte _examKind;
        bool _examList;
        ushort _examPwd;
        byte _examStatus;
        int _examCount;
        byte _examSec;
        int _nextQuestion;
        public readonly List<ExamQuestion> ExamAsked = new List<ExamQuestion>();
        readonly Dictionary<Session, Taker> _takers = new Dictionary<Session, Taker>();
        readonly Random _examRandom = new Random();

        void RegisterExam()
        {
            On(10, 1, ExamSignUp);
            On(10, 2, ExamAnswer);
            On(10, 3, ExamAnswerList);
            OnCommand("exam", ExamCommand);
        }

        // exam open <mode> [pwd] [questions] [sec] | exam start | exam next | exam close
        bool ExamCommand(string[] args)
        {
            if (args.Length == 0)
                return false;
            switch (args[0])
            {
                case "open":
                    byte kind;
                    ushort pwd = 0;
                    int count = 3;
                    byte sec = 10;
                    if (args.Length < 2 || !ExamKinds.TryGetValue(args[1], out kind)
                        || (args.Length > 2 && !ushort.TryParse(args[2], out pwd))
                        || (args.Length > 3 && (!int.TryParse(args[3], out count) || count < 1))
                        || (args.Length > 4 && (!byte.TryParse(args[4], out sec) || sec < 1)))
                        return false;
                    _examId++;
                    _examKind = kind;
                    _examList = args[1] == "toend" || args[1] == "onelife";
                    _examPwd = pwd;
                    _examCount = count;
                    _examSec = sec;
                    _examStatus = ExamOpen;
                    ExamAsked.Clear();
                    _takers.Clear();
                    Log(string.Format("[game] exam {0} open: {1} (kind {2}), password {3}, {4} questions of {5} s", _examId, args[1], kind, pwd, count, sec));
                    SendExamStatus();
                    return true;
                case "start":
                    if (_examStatus != ExamOpen)
                        return false;
                    _examStatus = ExamStarted;
                    SendExamStatus();
                    if (_examList)
                    {
                        for (int i = 0; i < _examCount; i++)
                            DrawQuestion();
                        foreach (Session s in _takers.Keys)
                            SendQuestionList(s);
                    }
                    else
                        AskNext();
                    return true;
                case "next":
                    if (_examStatus != ExamStarted)
                        return false;
                    if (!_examList && ExamAsked.Count < _examCount)
                        AskNext();
                    else
                        CloseExam();
                    return true;
                case "close":
                    if (_examStatus != ExamOpen && _examStatus != ExamStarted)
                        return false;
                    CloseExam();
                    return true;
            }
            return false;
        }

        ExamQuestion DrawQuestion()
        {
            ExamQuestion q = ExamBank[_nextQuestion++ % ExamBank.Count];
            ExamQuestion asked = new ExamQuestion { Quest = q.Quest, WordIdx = q.WordIdx, SelWord = q.SelWord, Loc = (byte)_examRandom.Next(1, 3), Sec = _examSec };
            ExamAsked.Add(asked);
            return asked;
        }

        // S:10-3 [exam u16][no u16][sec u8][quest str][wordIdx u8][selWord str][loc u8]
        void AskNext()
        {
            ExamQuestion q = DrawQuestion();
            foreach (Session s in _takers.Keys)
                Send(s, 10, 3, new PacketWriter().U16(_examId).U16(ExamAsked.Count).U8(q.Sec).Str(q.Quest).U8(q.WordIdx).Str(q.SelWord).U8(q.Loc),
                    string.Format("exam {0} question {1} {2} ({3}/{4}, right side {5})", _examId, ExamAsked.Count, q.Quest, q.Quest[q.WordIdx - 1], q.SelWord, q.Loc));
        }

        // S:10-4 [exam u16][n u16]{[sec u8][quest str][wordIdx u8][selWord str][loc u8]}
        void SendQuestionList(Session s)
        {
            PacketWriter w = new PacketWriter().U16(_examId).U16(ExamAsked.Count);
            List<string> quests = new List<string>();
            foreach (ExamQuestion q in ExamAsked)
            {
                w.U8(q.Sec).Str(q.Quest).U8(q.WordIdx).Str(q.SelWord).U8(q.Loc);
                quests.Add(q.Quest + "/" + q.Loc);
            }
            Send(s, 10, 4, w, string.Format("exam {0} questions [{1}]", _examId, string.Join(",", quests)));
        }

        // S:10-1 [id u16][kind u8][num u32][pwd u16][status u8] to every player.
        void SendExamStatus()
        {
            ForEach(true, s => Send(s, 10, 1, new PacketWriter().U16(_examId).U8(_examKind).U32((uint)_takers.Count).U16(_examPwd).U8(_examStatus),
                string.Format("exam {0} kind {1} status {2}, {3} signed up", _examId, _examKind, _examStatus, _takers.Count)));
        }

        // C:10-1 [exam u16][pwd u16] -> S:10-2 [result u8]; S:10-6 [count u32] to every player
        void ExamSignUp(Session s, PacketReader r)
        {
            ushort id = r.U16();
            ushort pwd = r.U16();
            Print(s, string.Format("C:10-1 sign up for exam {0}, password {1}", id, pwd));
            byte result = SignUpOK;
            if (s.Account == null || id != _examId || (_examStatus != ExamOpen && _examStatus != ExamStarted))
                result = SignUpClosed;
            else if (pwd != _examPwd)
                result = SignUpFailed;
            Send(s, 10, 2, new PacketWriter().U8(result), "sign-up result " + result);
            if (result != SignUpOK || _takers.ContainsKey(s))
                return;
            _takers[s] = new Taker();
            uint count = (uint)_takers.Count;
            ForEach(true, p => Send(p, 10, 6, new PacketWriter().U32(count), "exam takers " + count));
        }

        Taker TakerOf(Session s, ushort id)
        {
            Taker t;
            if (id != _examId || _examStatus != ExamStarted || !_takers.TryGetValue(s, out t) || t.Done)
                return null;
            return t;
        }

        string Judge(int no, byte ans)
        {
            if (ans == 0)
                return "none";
            return no >= 1 && no <= ExamAsked.Count && ExamAsked[no - 1].Loc == ans ? "right" : "wrong";
        }

        // C:10-2 [exam u16][no u16][ans u8][ms u16]: one answer (0 none); the first one for a question counts.
        void ExamAnswer(Session s, PacketReader r)
        {
            ushort id = r.U16();
            ushort no = r.U16();
            byte ans = r.U8();
            ushort ms = r.U16();
            Taker t = TakerOf(s, id);
            bool counted = t != null && no >= 1 && no <= ExamAsked.Count && !t.Answers.ContainsKey(no);
            Print(s, string.Format("C:10-2 exam {0} question {1} answer {2} in {3} ms: {4}{5}", id, no, ans, ms, Judge(no, ans), counted ? "" : " (not counted)"));
            if (!counted)
                return;
            t.Answers[no] = ans;
            t.Ms += ms;
        }

        // C:10-3 [exam u16][n u16]{[ans u8][ms u16]}: the answers to the list in order; the taker's result follows.
        void ExamAnswerList(Session s, PacketReader r)
        {
            ushort id = r.U16();
            ushort n = r.U16();
            Taker t = TakerOf(s, id);
            List<string> answers = new List<string>();
            for (int i = 1; i <= n; i++)
            {
                byte ans = r.U8();
                ushort ms = r.U16();
                answers.Add(string.Format("{0} {1} ms {2}", ans, ms, Judge(i, ans)));
                if (t != null && i <= ExamAsked.Count)
                {
                    t.Answers[i] = ans;
                    t.Ms += ms;
                }
            }
            Print(s, string.Format("C:10-3 exam {0} {1} answers [{2}]{3}", id, n, string.Join(", ", answers), t == null ? " (not counted)" : ""));
            if (t != null)
                SendResult(s, t);
        }

        // S:10-5 [exam u16][questions u16][answered u16][right u16][ms u32][takers who answered all u16]
        void SendResult(Session s, Taker t)
        {
            int answered = 0, right = 0;
            foreach (KeyValuePair<int, byte> a in t.Answers)
            {
                if (a.Value != 0)
                    answered++;
                if (Judge(a.Key, a.Value) == "right")
                    right++;
            }
            t.Done = true;
            int finished = 0;
            foreach (Taker other in _takers.Values)
            {
                int n = 0;
                foreach (byte ans in other.Answers.Values)
                    n += ans != 0 ? 1 : 0;
                finished += other.Done && n == ExamAsked.Count && n > 0 ? 1 : 0;
            }
            Send(s, 10, 5, new PacketWriter().U16(_examId).U16(ExamAsked.Count).U16(answered).U16(right).U32(t.Ms).U16(finished),
                string.Format("exam {0} result: {1} questions, {2} answered, {3} right, {4} ms, {5} finished", _examId, ExamAsked.Count, answered, right, t.Ms, finished));
        }

        void CloseExam()
        {
            foreach (KeyValuePair<Session, Taker> pair in _takers)
            {
                if (!pair.Value.Done)
                    SendResult(pair.Key, pair.Value);
            }
            _examStatus = ExamClosed;
            SendExamStatus();
        }
    }
}
