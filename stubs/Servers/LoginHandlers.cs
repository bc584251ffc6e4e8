// Stand-in game server: the login and upkeep handlers (C:1-x, C:2-9, C:3-7) and the player-data packets they
// send (S:1-x, S:3-1, S:3-3), with the field orders of src/PlayerControl.cs and src/ProtocolDecoder.cs.
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class GameServer
    {
        // Login results (src/CStr.cs LoginResult).
        public const byte LoginOK = 0;
        public const byte LoginWrongPassword = 1;    // "帳號已存在或密碼錯誤"
        public const byte LoginAccountTaken = 11;    // "此帳號已有人登錄"
        public const byte LoginAccountNotFound = 12; // "帳號不存在"
        public const byte RoleEditOK = 10;           // S:1-3 "編輯個人資料成功" (src/CStr.cs CreateRoleResults)

        const byte WayNewAccount = 1;                // LOGIN_WAY.NEWACCOUNT
        const byte TypeNormal = 0;                   // Login.AccountType
        const byte TypeFacebook = 1;

        // Signs the server sets (inferred from how the client reads them).
        const int SignHasPicture = 4;                // uploaded a picture (C:1-15); LoginCallback uploads without it
        const int SignRegistered = 12;               // sent the profile (C:1-2); UI_Main then opens the exam lobby

        void RegisterLogin()
        {
            On(1, 1, Login);
            On(1, 2, RoleEdit);
            On(1, 6, (s, r) => Print(s, "C:1-6 ping echo"));
            On(1, 8, (s, r) =>
            {
                Print(s, "C:1-8 heartbeat");
                Send(s, 1, 8, new PacketWriter(), "heartbeat");
            });
            On(1, 13, (s, r) =>
            {
                string token = r.Str();
                Print(s, "C:1-13 token " + token);
                if (s.Account != null)
                {
                    s.Account.Token = token;
                    Changed();
                }
            });
            On(1, 15, (s, r) =>
            {
                byte kind = r.U8();
                Print(s, "C:1-15 upload complete, kind " + kind);
                if (s.Account != null && kind == 1)
                {
                    SetSign(s, SignHasPicture);
                    Changed();
                }
            });
            On(1, 16, (s, r) =>
            {
                string model = r.Str();
                byte os = r.U8();
                Print(s, string.Format("C:1-16 device \"{0}\" os {1}", model, os));
                if (s.Account != null)
                {
                    s.Account.Device = model;
                    s.Account.OsMajor = os;
                    Changed();
                }
            });
            On(1, 17, AskAdMovie);
            On(2, 9, (s, r) =>
            {
                ushort mask = r.U16();
                Print(s, "C:2-9 mask " + mask);
                if (s.Account != null)
                {
                    SetSign(s, mask);
                    Changed();
                }
            });
            On(3, 7, (s, r) => Print(s, "C:3-7 local test " + (r.U8() == 1 ? "passed" : "failed")));
        }

        // C:1-1 [way u8][111][accType u8][account str][pwd str][ClientPlatformID u32][IMEI str]
        void Login(Session s, PacketReader r)
        {
            byte way = r.U8();
            byte check = r.U8();
            byte type = r.U8();
            string name = r.Str();
            string password = r.Str();
            uint platform = r.U32();
            string imei = r.Str();
            Print(s, string.Format("C:1-1 login way {0} ({1}) type {2} account \"{3}\" platform {4} imei \"{5}\"",
                way, check, type, name, platform, imei));

            Account account;
            State.Accounts.TryGetValue(name, out account);
            byte result = LoginOK;
            if (way == WayNewAccount)
            {
                if (account != null)
                    result = LoginAccountTaken;
                else
                    account = State.Create(name, password, type);
            }
            else if (account == null)
            {
                // Facebook and fast logins have no sign-up step: their first login makes the account.
                if (type == TypeNormal)
                    result = LoginAccountNotFound;
                else
                    account = State.Create(name, password, type);
            }
            else if (type != TypeFacebook && account.Password != password)
            {
                // A Facebook login sends its access token as the password, which changes between logins.
                result = LoginWrongPassword;
            }

            if (result != LoginOK)
            {
                Send(s, 1, 1, new PacketWriter().U8(result), "login result " + result);
                return;
            }

            // A newer login of the same account pushes the older one out.
            foreach (Session other in _sessions.ToArray())
            {
                if (other != s && other.Account == account)
                {
                    Send(other, 2, 1, new PacketWriter().U8(KickReasons["relogin"]), "disconnect reason relogin");
                    other.Account = null;
                }
            }

            s.Account = account;
            account.Platform = platform;
            account.Imei = imei;
            Changed();
            SendLoggedIn(s, way);
        }

        // S:1-1 must come before S:1-4 for the client to run LoginCallback; signs come before the profile
        // because LoginCallback checks signs 3 and 4.
        void SendLoggedIn(Session s, byte way)
        {
            Send(s, 1, 1, new PacketWriter().U8(LoginOK), "login result 0");
            SendClock(s);
            SendSigns(s);
            SendCompetence(s);
            SendProfile(s, way);
        }

        // C:1-2 [name str][gender u8][year u16][month u8][day u8][star u8][city u8][unit u8] -> S:1-3 [result u8]
        void RoleEdit(Session s, PacketReader r)
        {
            string nick = r.Str();
            byte gender = r.U8();
            ushort year = r.U16();
            byte month = r.U8();
            byte day = r.U8();
            byte star = r.U8();
            byte city = r.U8();
            byte unit = r.U8();
            Print(s, string.Format("C:1-2 profile \"{0}\" gender {1} birth {2}-{3}-{4} star {5} city {6} unit {7}",
                nick, gender, year, month, day, star, city, unit));

            // Results index CStr.CreateRoleResults; 10 "編輯個人資料成功" makes the client show R_Message 29 and the lobby.
            if (s.Account == null)
                return;                                       // no player data to register
            byte result = RoleEditOK;
            if (nick.Length > 8)
                result = 6;                                   // "中文名稱不得超過8個字"
            Send(s, 1, 3, new PacketWriter().U8(result), "register result " + result);
            if (result != RoleEditOK)
                return;

            Account a = s.Account;
            a.Nick = nick;
            a.Gender = gender;
            a.Year = year;
            a.Month = month;
            a.Day = day;
            a.Star = star;
            a.City = city;
            a.Unit = unit;
            SetSign(s, SignRegistered);
            Changed();
        }

        // C:1-17 [kind u8] -> S:1-17 [type u8][ver u16][n u8]: the ad (1) and movie (2) lists, empty here.
        void AskAdMovie(Session s, PacketReader r)
        {
            byte kind = r.U8();
            Print(s, "C:1-17 ask list kind " + kind);
            if (kind != 1 && kind != 2)
                return;
            ushort version = kind == 1 ? State.ADVer : State.MovieVer;
            Send(s, 1, 17, new PacketWriter().U8(kind).U16(version).U8(0), string.Format("{0} list v{1}, 0 entries", kind == 1 ? "ad" : "movie", version));
        }

        // S:1-4 [way u8][card u32][name str][gender u8][city u8][age u8][y u16][m u8][d u8][diamond u32][gold u64]
        //       [ADVer u16][MovieVer u16][lv u16][exp u32]
        void SendProfile(Session s, byte way)
        {
            Account a = s.Account;
            PacketWriter w = new PacketWriter().U8(way).U32(a.CardID).Str(a.Nick).U8(a.Gender).U8(a.City).U8(a.Age(DateTime.Now))
                .U16(a.Year).U8(a.Month).U8(a.Day).U32(a.Diamond).U64(a.Gold).U16(State.ADVer).U16(State.MovieVer).U16(a.Lv).U32(a.Exp);
            Send(s, 1, 4, w, string.Format("profile card {0} \"{1}\" lv {2} exp {3} gold {4} diamond {5}", a.CardID, a.Nick, a.Lv, a.Exp, a.Gold, a.Diamond));
        }

        // S:1-5 [y u16][m u8][d u8][h u8][min u8]
        void SendClock(Session s)
        {
            DateTime now = DateTime.Now;
            Send(s, 1, 5, new PacketWriter().U16(now.Year).U8(now.Month).U8(now.Day).U8(now.Hour).U8(now.Minute), now.ToString("clock yyyy-MM-dd HH:mm"));
        }

        // S:3-3 kind 1 [n u16]{[byte index u16, 1-based][bits u8]}, kind 2 [n u16]{[id u16][count u16]}
        void SendSigns(Session s)
        {
            Account a = s.Account;
            SortedSet<int> bytes = new SortedSet<int>();
            foreach (int id in a.Signs)
                bytes.Add((id - 1) / 8);
            PacketWriter w = new PacketWriter().U8(1).U16(bytes.Count);
            foreach (int index in bytes)
                w.U16(index + 1).U8(a.SignByte(index));
            Send(s, 3, 3, w, "signs [" + string.Join(",", a.Signs) + "]");

            w = new PacketWriter().U8(2).U16(a.Counts.Count);
            List<string> counts = new List<string>();
            foreach (KeyValuePair<int, int> pair in a.Counts)
            {
                w.U16(pair.Key).U16(pair.Value);
                counts.Add(pair.Key + "=" + pair.Value);
            }
            Send(s, 3, 3, w, "sign counts [" + string.Join(",", counts) + "]");
        }

        // S:3-1 kind 8 [byte index u16, 1-based][bits u8]
        void SetSign(Session s, int id)
        {
            if (id <= 0)
                return;
            s.Account.SetSign(id);
            int index = (id - 1) / 8;
            Send(s, 3, 1, new PacketWriter().U8(8).U16(index + 1).U8(s.Account.SignByte(index)), "sign " + id);
        }

        // S:3-1 kind 1 [diamond u32], kind 2 [gold u64], kind 5 [lv u16][exp u32]
        void SendDiamond(Session s) { Send(s, 3, 1, new PacketWriter().U8(1).U32(s.Account.Diamond), "diamond " + s.Account.Diamond); }
        void SendGold(Session s) { Send(s, 3, 1, new PacketWriter().U8(2).U64(s.Account.Gold), "gold " + s.Account.Gold); }
        void SendCount(Session s, int id, int value, string why) { Send(s, 3, 1, new PacketWriter().U8(6).U16(id).U16(value), string.Format("count {0} = {1} ({2})", id, value, why)); }
        void SendLevel(Session s) { Send(s, 3, 1, new PacketWriter().U8(5).U16(s.Account.Lv).U32(s.Account.Exp), string.Format("level {0} exp {1}", s.Account.Lv, s.Account.Exp)); }
    }
}
