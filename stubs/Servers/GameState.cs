// Stand-in game server: what it remembers (accounts and each player's data), kept in memory and, when a state
// file is given, saved to it as JSON after each change. The practice-stage handlers keep their
// fields here too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Servers
{
    public class Account
    {
        public string Name;            // login account (C:1-1)
        public string Password;
        public byte Type;              // Login.AccountType: 0 normal, 1 Facebook, 2 social, 3 fast
        public uint CardID;

        // Profile (S:1-4; set by C:1-2)
        public string Nick = string.Empty;
        public byte Gender;
        public byte City;
        public byte Unit;
        public byte Star;
        public ushort Year;
        public byte Month;
        public byte Day;
        public uint Diamond;
        public ulong Gold;
        public ushort Lv = 1;
        public uint Exp;
        public byte Competence;        // S:18-4: 0 a player; any other value an administrator (exam gate, GM panel)

        // Signs by 1-based id (sign n is bit (n-1)%8 of byte (n-1)/8) and counters by id (S:3-3).
        public List<int> Signs = new List<int>();
        public Dictionary<int, int> Counts = new Dictionary<int, int>();

        // Practice stages (StageHandlers.cs): best right count by stage, answer totals, stages given one more
        // attempt by an ad (C:10-13). Attempts used are counted in Counts under the stage's PlayTimeMark.
        public Dictionary<int, int> StageBest = new Dictionary<int, int>();
        public uint AnsTotal;
        public uint AnsRight;
        public uint AnsWrong;
        public List<int> StageAds = new List<int>();

        // What the client told about itself.
        public uint Platform;
        public string Imei;
        public string Device;
        public byte OsMajor;
        public string Token;

        public bool HasSign(int id) { return Signs.Contains(id); }

        public void SetSign(int id)
        {
            if (id > 0 && !Signs.Contains(id))
            {
                Signs.Add(id);
                Signs.Sort();
            }
        }

        /// <summary>The sign byte holding sign id, as the client stores it (its index on the wire is 1-based).</summary>
        public byte SignByte(int byteIndex)
        {
            byte bits = 0;
            foreach (int id in Signs)
            {
                if ((id - 1) / 8 == byteIndex)
                    bits |= (byte)(1 << ((id - 1) % 8));
            }
            return bits;
        }

        public byte Age(DateTime now)
        {
            if (Year < 1900 || Month < 1 || Month > 12)
                return 0;
            int age = now.Year - Year;
            if (now.Month < Month || (now.Month == Month && now.Day < Day))
                age--;
            return (byte)Math.Clamp(age, 0, 255);
        }
    }

    public class GameState
    {
        public uint NextCardID = 100001;
        public ushort ADVer = 1;       // S:1-4 versions of the ad and movie lists (S:1-17)
        public ushort MovieVer = 1;
        public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public Account Create(string name, string password, byte type)
        {
            Account account = new Account();
            account.Name = name;
            account.Password = password;
            account.Type = type;
            account.CardID = NextCardID++;
            account.Nick = name;
            Accounts[name] = account;
            return account;
        }

        public static GameState Load(string file)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return new GameState();
            return JsonSerializer.Deserialize<GameState>(File.ReadAllText(file), Options) ?? new GameState();
        }

        public void Save(string file)
        {
            if (string.IsNullOrEmpty(file))
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, JsonSerializer.Serialize(this, Options));
        }
    }
}
