// Stand-in game server: what the device code nothing starts yet reads back. Phone binding by SMS (src/PhoneLogin.cs):
// C:1-11 asks for a code for a number, which the server "texts" by printing it; C:1-12 checks the code. Wrong codes are
// counted in sign count 0x0132 (the client shows the count); at 3 no more codes are given. Bound numbers are kept in
// memory only. The console command `ad <youtube link>` pushes one video ad (S:1-17 type 1) that ADAsk's movie mode plays.
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class GameServer
    {
        const int CountPhoneWrong = 0x0132;              // PhoneLogin.SIGN_COUNT_ID_PHONE_INPUT_VERIFIED
        const int PhoneMaxWrong = 3;

        readonly Dictionary<string, Account> _phones = new Dictionary<string, Account>();
        readonly Dictionary<Account, (string Phone, uint Code)> _phoneCodes = new Dictionary<Account, (string, uint)>();
        readonly Random _codeRandom = new Random();

        void RegisterDevice()
        {
            // ad <link>: S:1-17 [1][ver u16][n u8]{[idx u8][platform u8][kind u8][sign u16][name str][link str]}, one Android video ad
            OnCommand("ad", args =>
            {
                if (args.Length != 1)
                    return false;
                ForEach(true, s => Send(s, 1, 17, new PacketWriter().U8(1).U16(State.ADVer).U8(1).U8(1).U8(2).U8(3).U16(0).Str(args[0]).Str(args[0]), "video ad " + args[0]));
                return true;
            });
            // C:1-11 [phone str][true name str] -> S:1-11 [0 code sent, 1 number taken, 2 bad data, 3 too many wrong codes]
            On(1, 11, (s, r) =>
            {
                string phone = r.Str();
                string name = r.Str();
                Print(s, string.Format("C:1-11 bind phone {0} name \"{1}\"", phone, name));
                if (s.Account == null)
                    return;
                Account owner;
                int wrong;
                s.Account.Counts.TryGetValue(CountPhoneWrong, out wrong);
                byte result = 0;
                if (_phones.TryGetValue(phone, out owner) && owner != s.Account)
                    result = 1;
                else if (phone.Length == 0 || name.Length == 0 || !ulong.TryParse(phone, out _))
                    result = 2;
                else if (wrong >= PhoneMaxWrong)
                    result = 3;
                if (result == 0)
                {
                    uint code = (uint)_codeRandom.Next(100000, 1000000);
                    _phoneCodes[s.Account] = (phone, code);
                    Print(s, string.Format("SMS to {0}: code {1}", phone, code));
                }
                Send(s, 1, 11, new PacketWriter().U8(result), "bind phone result " + result);
            });
            // C:1-12 [code u32] -> S:1-12 [0 bound, 1 wrong code, 2 no code pending]
            On(1, 12, (s, r) =>
            {
                uint code = r.U32();
                Print(s, "C:1-12 verify code " + code);
                if (s.Account == null)
                    return;
                (string Phone, uint Code) pending;
                byte result = 0;
                if (!_phoneCodes.TryGetValue(s.Account, out pending))
                    result = 2;
                else if (pending.Code != code)
                {
                    result = 1;
                    int wrong;
                    s.Account.Counts.TryGetValue(CountPhoneWrong, out wrong);
                    s.Account.Counts[CountPhoneWrong] = ++wrong;
                    SendCount(s, CountPhoneWrong, wrong, "wrong phone codes");
                    Changed();
                }
                else
                {
                    _phoneCodes.Remove(s.Account);
                    _phones[pending.Phone] = s.Account;
                }
                Send(s, 1, 12, new PacketWriter().U8(result), "verify phone result " + result + (result == 0 ? ", " + pending.Phone + " bound" : ""));
            });
        }
    }
}
