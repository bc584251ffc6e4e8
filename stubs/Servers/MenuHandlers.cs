// Stand-in game server: what the main menu gets pushed: the live video link (S:1-17 type 3, which the
// menu's video player plays) and the player's rights (S:18-4 Competence, which the exam button and the setting
// button branch on), both from console commands.
using System;

namespace Servers
{
    public partial class GameServer
    {
        void RegisterMenu()
        {
            // live <link>: S:1-17 [3][link str]
            OnCommand("live", args =>
            {
                if (args.Length != 1)
                    return false;
                ForEach(true, s => Send(s, 1, 17, new PacketWriter().U8(3).Str(args[0]), "live link " + args[0]));
                return true;
            });
            // competence <n>: S:18-4 [n u8]
            OnCommand("competence", args =>
            {
                byte competence;
                if (args.Length != 1 || !byte.TryParse(args[0], out competence))
                    return false;
                ForEach(true, s =>
                {
                    s.Account.Competence = competence;
                    Send(s, 18, 4, new PacketWriter().U8(competence), "competence " + competence);
                });
                return true;
            });
        }
    }
}
