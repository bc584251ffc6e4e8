// Stand-in game server: listens on 127.0.0.1 (3587 by default) in the game's frame format, answers the client's
// packets from its own state through one handler table keyed by (main, sub), pings logged-in clients with S:1-6,
// and sends the server's own messages on console commands. Handlers live in partial files by area
// (login, menu, exam, GM, practice stages, ...), each registered in the constructor.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Servers
{
    public partial class GameServer
    {
        public delegate void Handler(Session s, PacketReader r);

        public class Session
        {
            public int Id;
            public TcpClient Client;
            public NetworkStream Stream;
            public Account Account;       // set by a successful C:1-1
        }

        // S:2-1 reasons for `kick`, mirroring src/NETWORK_DISCONNECT.cs (any other value can be given as a number).
        public static readonly Dictionary<string, byte> KickReasons = new Dictionary<string, byte>
        {
            { "relogin", 44 },     // RELOGIN
            { "maintain", 69 },    // SYSTEM_MAINTAIN_69
            { "full", 46 },        // LOGIN_PLAYER_MAX_NUM_FULL
            { "changeip", 48 },    // ChangeIP
        };

        public int Port { get; private set; }
        public string StateFile;
        public GameState State;
        public TimeSpan PingInterval = TimeSpan.FromSeconds(30);
        public Action<string> Log = Console.WriteLine;

        readonly object _sync = new object();
        readonly Dictionary<int, Handler> _handlers = new Dictionary<int, Handler>();
        readonly Dictionary<string, Func<string[], bool>> _commands = new Dictionary<string, Func<string[], bool>>();
        readonly List<Session> _sessions = new List<Session>();
        TcpListener _listener;
        Timer _pingTimer;
        int _nextSessionId;

        public GameServer(int port = 3587, string stateFile = null)
        {
            Port = port;
            StateFile = stateFile;
            State = GameState.Load(stateFile);
            RegisterLogin();
            RegisterGm();
            RegisterStages();
            RegisterExam();
            RegisterMenu();
            RegisterDormant();
            RegisterDevice();
        }

        /// <summary>Sets the handler of client packet C:main-sub.</summary>
        public void On(byte main, byte sub, Handler handler) { _handlers[main * 256 + sub] = handler; }

        /// <summary>Adds a console command from a handler file: it gets the words after its name, false if they are wrong.</summary>
        public void OnCommand(string name, Func<string[], bool> command) { _commands[name] = command; }

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, Port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Thread accept = new Thread(AcceptLoop);
            accept.IsBackground = true;
            accept.Start();
            _pingTimer = new Timer(_ => Ping(), null, PingInterval, PingInterval);
            Log(string.Format("[game] listening on 127.0.0.1:{0}, {1} accounts", Port, State.Accounts.Count));
        }

        public void Stop()
        {
            if (_pingTimer != null)
                _pingTimer.Dispose();
            if (_listener != null)
                _listener.Stop();
            lock (_sync)
            {
                foreach (Session s in _sessions)
                    s.Client.Close();
                _sessions.Clear();
            }
        }

        public int SessionCount { get { lock (_sync) return _sessions.Count; } }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                Session s = new Session();
                s.Client = client;
                s.Stream = client.GetStream();
                lock (_sync)
                {
                    s.Id = ++_nextSessionId;
                    _sessions.Add(s);
                }
                Print(s, "connected from " + client.Client.RemoteEndPoint);
                Thread reader = new Thread(() => ReadLoop(s));
                reader.IsBackground = true;
                reader.Start();
            }
        }

        void ReadLoop(Session s)
        {
            try
            {
                byte main, sub;
                byte[] body;
                while (Frame.Read(s.Stream, out main, out sub, out body))
                    Dispatch(s, main, sub, body);
            }
            catch (Exception e)
            {
                Print(s, "read stopped: " + e.Message);
            }
            s.Client.Close();
            lock (_sync)
                _sessions.Remove(s);
            Print(s, "disconnected");
        }

        void Dispatch(Session s, byte main, byte sub, byte[] body)
        {
            lock (_sync)
            {
                Handler handler;
                if (!_handlers.TryGetValue(main * 256 + sub, out handler))
                {
                    Print(s, string.Format("C:{0}-{1} ({2} bytes) not handled", main, sub, body.Length));
                    return;
                }
                try
                {
                    handler(s, new PacketReader(body));
                }
                catch (Exception e)
                {
                    Print(s, string.Format("C:{0}-{1} handler failed: {2}", main, sub, e));
                }
            }
        }

        public void Send(Session s, byte main, byte sub, PacketWriter body, string note = "")
        {
            byte[] frame = Frame.Encode(main, sub, body.ToArray());
            lock (s)
            {
                try
                {
                    s.Stream.Write(frame, 0, frame.Length);
                }
                catch (Exception e)
                {
                    Print(s, string.Format("S:{0}-{1} not sent: {2}", main, sub, e.Message));
                    return;
                }
            }
            Print(s, string.Format("S:{0}-{1} {2}", main, sub, note));
        }

        void Print(Session s, string text)
        {
            Log(string.Format("[game {0:HH:mm:ss}] #{1} {2}", DateTime.Now, s.Id, text));
        }

        void Changed() { State.Save(StateFile); }

        void Ping()
        {
            lock (_sync)
            {
                foreach (Session s in _sessions)
                {
                    if (s.Account != null)
                        Send(s, 1, 6, new PacketWriter(), "ping");
                }
            }
        }

        /// <summary>Runs a console command on every connected client; false if the command is unknown.</summary>
        public bool Command(string line)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
            string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            lock (_sync)
            {
                switch (words[0])
                {
                    case "clock":
                        ForEach(false, s => SendClock(s));
                        return true;
                    case "ping":
                        ForEach(true, s => Send(s, 1, 6, new PacketWriter(), "ping"));
                        return true;
                    case "kick":
                        byte reason;
                        if (!KickReasons.TryGetValue(arg, out reason) && !byte.TryParse(arg, out reason))
                            return false;
                        ForEach(false, s => Send(s, 2, 1, new PacketWriter().U8(reason), "disconnect reason " + reason));
                        return true;
                    case "ip":
                        if (!arg.StartsWith("127."))
                        {
                            Log("[game] only 127.x addresses");
                            return true;
                        }
                        ForEach(false, s => Send(s, 2, 3, new PacketWriter().Str(arg), "server ip " + arg));
                        return true;
                    case "restart":
                        byte kind;
                        if (!byte.TryParse(arg, out kind))
                            return false;
                        ForEach(false, s => Send(s, 2, 5, new PacketWriter().U8(kind), "update kind " + kind));
                        return true;
                    case "text":
                        ForEach(false, s => Send(s, 2, 7, new PacketWriter().Str(arg), "dialog \"" + arg + "\""));
                        return true;
                    case "msg":
                        ushort id;
                        if (!ushort.TryParse(arg, out id))
                            return false;
                        ForEach(false, s => Send(s, 2, 9, new PacketWriter().U16(id), "message id " + id));
                        return true;
                    case "gold":
                        ulong gold;
                        if (!ulong.TryParse(arg, out gold))
                            return false;
                        ForEach(true, s => { s.Account.Gold = gold; SendGold(s); });
                        break;
                    case "diamond":
                        uint diamond;
                        if (!uint.TryParse(arg, out diamond))
                            return false;
                        ForEach(true, s => { s.Account.Diamond = diamond; SendDiamond(s); });
                        break;
                    case "level":
                        ushort lv;
                        uint exp = 0;
                        if (args.Length < 1 || !ushort.TryParse(args[0], out lv) || (args.Length > 1 && !uint.TryParse(args[1], out exp)))
                            return false;
                        ForEach(true, s => { s.Account.Lv = lv; s.Account.Exp = exp; SendLevel(s); });
                        break;
                    case "sign":
                        int sign;
                        if (!int.TryParse(arg, out sign) || sign <= 0)
                            return false;
                        ForEach(true, s => SetSign(s, sign));
                        break;
                    default:
                        Func<string[], bool> command;
                        if (!_commands.TryGetValue(words[0], out command) || !command(args))
                            return false;
                        break;
                }
                Changed();
                return true;
            }
        }

        void ForEach(bool loggedInOnly, Action<Session> action)
        {
            int count = 0;
            foreach (Session s in _sessions.ToArray())
            {
                if (!loggedInOnly || s.Account != null)
                {
                    action(s);
                    count++;
                }
            }
            if (count == 0)
                Log(loggedInOnly ? "[game] no client logged in" : "[game] no client connected");
        }

        public const string CommandHelp =
            "commands: clock | ping | kick relogin|maintain|full|changeip|<n> | ip <127.x.x.x> | restart 1|2 | text <msg> | msg <id>\n" +
            "          gold <n> | diamond <n> | level <lv> [exp] | sign <id> | quit\n" +
            "          competence <n> | live <youtube link> | exam open auto|manual|toend|onelife [pwd] [questions] [sec] | exam start|next|close\n" +
            "          marquee <text> | marqueeid <id> | ad <youtube link>";
    }
}
