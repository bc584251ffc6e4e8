// Stand-in servers for running the game here: starts the file server replacement (HTTP) and the game server
// stand-in (TCP) on 127.0.0.1 in one process, then reads console commands until `quit`; with stdin closed
// (e.g. under nohup) it keeps running.
// Usage: dotnet run --project stubs/Servers -- [--files DIR] [--http-port N] [--game-port N] [--state FILE]
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string projectDir = ProjectDir();
            string files = Path.Combine(projectDir, "files");
            int httpPort = FileIPPort(Path.Combine(projectDir, "..", "..", "src", "Resources"));
            int gamePort = 3587;
            string state = null;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--files": files = value; i++; break;
                    case "--http-port": httpPort = int.Parse(value); i++; break;
                    case "--game-port": gamePort = int.Parse(value); i++; break;
                    case "--state": state = Path.GetFullPath(value); i++; break;
                    default:
                        Console.WriteLine("usage: Servers [--files DIR] [--http-port N] [--game-port N] [--state FILE]");
                        return 1;
                }
            }

            FileServer fileServer = new FileServer(files, httpPort, state == null ? null : Path.Combine(Path.GetDirectoryName(state), "photos"));
            GameServer gameServer = new GameServer(gamePort, state);
            fileServer.Start();
            gameServer.Start();
            Console.WriteLine(GameServer.CommandHelp);

            string line;
            while ((line = Console.In.ReadLine()) != null && line.Trim() != "quit")
            {
                if (!gameServer.Command(line))
                    Console.WriteLine(GameServer.CommandHelp);
            }
            if (line == null)
            {
                Console.WriteLine("stdin closed; running until stopped");
                Thread.Sleep(Timeout.Infinite);
            }
            gameServer.Stop();
            fileServer.Stop();
            return 0;
        }

        static string ProjectDir()
        {
            foreach (AssemblyMetadataAttribute a in typeof(Program).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>())
            {
                if (a.Key == "ProjectDir")
                    return a.Value;
            }
            return AppContext.BaseDirectory;
        }

        // The port of the first 127.0.0.1 entry of src/Resources/FileIP (any extension), else 8089.
        static int FileIPPort(string resources)
        {
            if (Directory.Exists(resources))
            {
                foreach (string file in Directory.GetFiles(resources, "FileIP*"))
                {
                    if (Path.GetFileNameWithoutExtension(file) != "FileIP")
                        continue;
                    Match m = Regex.Match(File.ReadAllText(file), "127\\.0\\.0\\.1:(\\d+)");
                    if (m.Success)
                        return int.Parse(m.Groups[1].Value);
                }
            }
            return 8089;
        }
    }
}
