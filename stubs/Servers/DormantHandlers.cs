// Stand-in game server: what the code nothing starts yet reads back: the ticker notices the server
// pushes (S:2-2 text, S:2-8 table id) on console commands, and the automatic role creation (C:1-3 -> S:1-3).
using System;

namespace Servers
{
    public partial class GameServer
    {
        const byte RoleExists = 9;                    // S:1-3 "應該是已經建過角色" (src/ProtocolDecoder.cs Protocol_Login_3)

        void RegisterDormant()
        {
            // C:1-3 (no body) -> S:1-3 [result u8]: 0 makes the role and logs the player in again (S:1-1 0 and the
            // login packets), 9 when the account has its role already.
            On(1, 3, (s, r) =>
            {
                Print(s, "C:1-3 auto create role");
                if (s.Account == null)
                    return;
                if (s.Account.HasSign(SignRegistered))
                {
                    Send(s, 1, 3, new PacketWriter().U8(RoleExists), "create role result " + RoleExists);
                    return;
                }
                Send(s, 1, 3, new PacketWriter().U8(0), "create role result 0");
                s.Account.SetSign(SignRegistered);
                Changed();
                SendLoggedIn(s, 0);
            });
            // marquee <text>: S:2-2 [str]; marqueeid <id>: S:2-8 [id u16], a row of the client's GKBulletin table.
            OnCommand("marquee", args =>
            {
                string text = string.Join(" ", args);
                if (text.Length == 0)
                    return false;
                ForEach(true, s => Send(s, 2, 2, new PacketWriter().Str(text), "marquee \"" + text + "\""));
                return true;
            });
            OnCommand("marqueeid", args =>
            {
                ushort id;
                if (args.Length != 1 || !ushort.TryParse(args[0], out id))
                    return false;
                ForEach(true, s => Send(s, 2, 8, new PacketWriter().U16(id), "marquee id " + id));
                return true;
            });
        }
    }
}
