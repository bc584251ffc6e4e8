// Stand-in game server: the administrator's quiz tables (src/GManagerUI.cs). An account with a Competence gets
// S:18-4 at login; with Competence 1 it may drive tables 1-10: C:18-1 sets one up (S:18-1 echoes it with its questions from ExamBank),
// C:18-2 opens or closes its room, C:18-3 starts or ends the answering, C:18-4 pauses or resumes it, C:18-5 gives the
// next question, each answered with S:18-2 (players, question number, status); C:18-6 asks for S:18-3: the count of
// players by wrong answers while the table runs, the players' rows once it is over. The players of a table are the
// logged-in non-administrators seen while its room is open.
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class GameServer
    {
        public class GmTable
        {
            public ushort Id;
            public byte Group;         // the pass code players enter
            public byte Style;         // 1 timed, 2 one question per "next", 3 all at once
            public ushort Pwd;
            public byte[] Sec = new byte[10];
            public byte Status;        // GManager.Status: 0 idle, 1 room open, 2 answering, 3 answering with the room closed, 4 paused, 5 over
            public bool RoomOpen;
            public ushort Question;    // questions given so far
            public readonly List<Account> Players = new List<Account>();
        }

        public readonly Dictionary<ushort, GmTable> GmTables = new Dictionary<ushort, GmTable>();
        readonly Dictionary<Account, GmTable> _gmCurrent = new Dictionary<Account, GmTable>();

        void RegisterGm()
        {
            On(18, 1, GmSetTable);
            On(18, 2, (s, r) => GmChange(s, r, 2, "room open/close", t => t.Status == 0 || t.Status == 5, t => t.RoomOpen, (t, open) =>
            {
                t.RoomOpen = open;
                if (open)
                {
                    t.Status = 1;
                    t.Question = 0;
                    t.Players.Clear();
                }
                else if (t.Status <= 2)
                    t.Status = (byte)(t.Status == 1 ? 0 : 3);
            }));
            On(18, 3, (s, r) => GmChange(s, r, 3, "answering start/end", t => t.Status == 1, t => t.Status >= 2 && t.Status <= 4, (t, start) =>
            {
                t.Status = (byte)(start ? 2 : 5);
                if (start)
                    t.Question = 1;
                else
                    t.RoomOpen = false;
            }));
            On(18, 4, (s, r) => GmChange(s, r, 4, "pause/resume", t => t.Status == 2 || t.Status == 3, t => t.Status == 4, (t, pause) =>
                t.Status = (byte)(pause ? 4 : t.RoomOpen ? 2 : 3)));
            On(18, 5, GmNext);
            On(18, 6, GmRanks);
        }

        // Sent before S:1-4 at login, so LoginCallback and the main menu see it.
        void SendCompetence(Session s)
        {
            if (s.Account.Competence != 0)
                Send(s, 18, 4, new PacketWriter().U8(s.Account.Competence), "competence " + s.Account.Competence);
        }

        GmTable GmTableOf(Session s, ushort id, string what)
        {
            GmTable t;
            if (s.Account == null || s.Account.Competence != 1 || !GmTables.TryGetValue(id, out t))
            {
                Print(s, string.Format("{0} of table {1} refused", what, id));
                return null;
            }
            return t;
        }

        // C:18-1 [table u16][group u8][style u8][pwd u16][10×sec u8]
        void GmSetTable(Session s, PacketReader r)
        {
            GmTable t = new GmTable { Id = r.U16(), Group = r.U8(), Style = r.U8(), Pwd = r.U16() };
            for (int i = 0; i < t.Sec.Length; i++)
                t.Sec[i] = r.U8();
            Print(s, string.Format("C:18-1 table {0} group {1} style {2} pwd {3} sec [{4}]", t.Id, t.Group, t.Style, t.Pwd, string.Join(",", t.Sec)));
            GmTable old;
            if (s.Account == null || s.Account.Competence != 1 || t.Id < 1 || t.Id > 10
                || (GmTables.TryGetValue(t.Id, out old) && old.Status != 0 && old.Status != 5))
            {
                Print(s, "table refused");
                return;
            }
            GmTables[t.Id] = t;
            _gmCurrent[s.Account] = t;

            // S:18-1 [table u16][group u8][style u8][pwd u16][10×u8][n u16]{str}
            PacketWriter w = new PacketWriter().U16(t.Id).U8(t.Group).U8(t.Style).U16(t.Pwd);
            foreach (byte sec in t.Sec)
                w.U8(sec);
            w.U16(ExamBank.Count);
            foreach (ExamQuestion q in ExamBank)
                w.Str(q.Quest);
            Send(s, 18, 1, w, string.Format("table {0}, {1} questions", t.Id, ExamBank.Count));
            SendTableStatus(s, t);
        }

        // C:18-2..4 [table u16][1|2]: 1 takes the first change when `first` allows it, 2 the second when `second` does.
        void GmChange(Session s, PacketReader r, int sub, string what, Func<GmTable, bool> first, Func<GmTable, bool> second, Action<GmTable, bool> change)
        {
            ushort id = r.U16();
            byte kind = r.U8();
            Print(s, string.Format("C:18-{0} table {1} {2} {3}", sub, id, what, kind));
            GmTable t = GmTableOf(s, id, what);
            if (t == null)
                return;
            if ((kind == 1 && first(t)) || (kind == 2 && second(t)))
                change(t, kind == 1);
            else
                Print(s, string.Format("{0} {1} not possible in status {2}", what, kind, t.Status));
            _gmCurrent[s.Account] = t;
            SendTableStatus(s, t);
        }

        // C:18-5: the next question of the administrator's table, in style 2.
        void GmNext(Session s, PacketReader r)
        {
            GmTable t;
            Print(s, "C:18-5 next question");
            if (s.Account == null || !_gmCurrent.TryGetValue(s.Account, out t))
                return;
            if (t.Style == 2 && (t.Status == 2 || t.Status == 3) && t.Question < ExamBank.Count)
                t.Question++;
            SendTableStatus(s, t);
        }

        // S:18-2 [players u32][question u16][status u8]; an open room takes in the players online.
        void SendTableStatus(Session s, GmTable t)
        {
            if (t.RoomOpen)
            {
                foreach (Session other in _sessions)
                {
                    if (other.Account != null && other.Account.Competence == 0 && !t.Players.Contains(other.Account))
                        t.Players.Add(other.Account);
                }
            }
            Send(s, 18, 2, new PacketWriter().U32((uint)t.Players.Count).U16(t.Question).U8(t.Status),
                string.Format("table {0}: {1} players, question {2}, status {3}", t.Id, t.Players.Count, t.Question, t.Status));
        }

        // C:18-6 [table u16] -> S:18-3 [table u16][questions u16][players u32][type u8][n u16] + rows: while the table
        // runs, type = its style and [question u16] 10×{[wrong u8][players u32]} (nobody answered wrong here);
        // once over, type 5 and per player [card u32][name str][answered u16][ms u32].
        void GmRanks(Session s, PacketReader r)
        {
            ushort id = r.U16();
            Print(s, "C:18-6 ranks of table " + id);
            GmTable t = GmTableOf(s, id, "ranks");
            if (t == null)
                return;
            bool over = t.Status == 5;
            PacketWriter w = new PacketWriter().U16(t.Id).U16(t.Question).U32((uint)t.Players.Count).U8(over ? 5 : t.Style).U16(t.Players.Count);
            if (over)
            {
                foreach (Account a in t.Players)
                    w.U32(a.CardID).Str(a.Nick).U16(t.Question).U32(0);
            }
            else if (t.Players.Count > 0)
            {
                w.U16(t.Question);
                for (int wrong = 0; wrong < 10; wrong++)
                    w.U8(wrong).U32(wrong == 0 ? (uint)t.Players.Count : 0);
            }
            Send(s, 18, 3, w, string.Format("table {0} {1}, {2} players", t.Id, over ? "ranks" : "wrong answers", t.Players.Count));
        }
    }
}
