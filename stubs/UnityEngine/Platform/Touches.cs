// Part of the engine stand-in: the console's commands for the player's screen and touches (Input hands
// it the lines that name no key). "tap <name>" presses an active Button or Toggle, "type <name> <text>"
// sets an active InputField's text, "pick <name> <n>" sets an active Dropdown's value, "look" prints the
// active Texts, InputFields, Buttons, Toggles and Dropdowns of the shown screens (the topmost scene objects
// cloned from a prefab of an asset bundle; the message dialogs live in MessageUI). A name is an object's
// name or the tail of its path from the screen's root ("Qpoint0/ObjL/BtnL", "[1]/BookArray2/BookButton" for a
// list's second row); it must match one object only. "pause" and "resume" send the game to the background and
// back (OnApplicationPause), as a phone's home key and return do.
// Commands run on the main thread at the start of the next frame. Only the components an object holds
// are read: nothing is made on placeholders.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Touches
    {
        static readonly List<string> _queued = new List<string>();

        static Touches()
        {
            PlayerLoop.BeforeFrame += NextFrame;
        }

        // Called from the console thread; runs at the start of the next frame.
        internal static void Command(string line)
        {
            lock (_queued)
                _queued.Add(line);
        }

        static void NextFrame()
        {
            string[] lines;
            lock (_queued)
            {
                lines = _queued.ToArray();
                _queued.Clear();
            }
            foreach (string line in lines)
            {
                try { Run(line); }
                catch (Exception e) { PlayerLoop.LogException(e); }
            }
        }

        static void Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            string command = words[0].ToLowerInvariant();
            if (command == "look" && words.Length == 1) Look();
            else if ((command == "pause" || command == "resume") && words.Length == 1)
            {
                PlayerLoop.Pause(command == "pause");
                Console.Out.WriteLine(command + ": targetFrameRate " + Application.targetFrameRate);
            }
            else if (command == "tap" && words.Length >= 2)
            {
                // The rest of the line: a list cell's name may hold spaces ("A04_level (1)(Clone)[1]/BookArray2/BookButton").
                Component c = Find("tap", line.Trim().Substring(words[0].Length).Trim(), typeof(Button), typeof(Toggle));
                if (c is Button b) b.OnPointerClick(null);
                else if (c is Toggle t) t.OnPointerClick(null);
                if (c != null) Console.Out.WriteLine("tap: " + Path(c.go));
            }
            else if (command == "type" && words.Length >= 2)
            {
                InputField input = (InputField)Find("type", words[1], typeof(InputField));
                if (input == null) return;
                input.text = words.Length > 2 ? words[2] : "";
                Console.Out.WriteLine("type: " + Path(input.go) + " \"" + input.text + "\"");
            }
            else if (command == "pick" && words.Length == 3)
            {
                int n;
                if (!int.TryParse(words[2], out n)) { Console.Out.WriteLine("pick: " + words[2] + " is not a number"); return; }
                Dropdown dropdown = (Dropdown)Find("pick", words[1], typeof(Dropdown));
                if (dropdown == null) return;
                dropdown.value = n;
                Console.Out.WriteLine("pick: " + Path(dropdown.go) + " " + dropdown.value + " " + Option(dropdown));
            }
            else
                Console.Out.WriteLine("Commands: escape, pause, resume, tap <name>, type <name> <text>, pick <name> <n>, look");
        }

        // The topmost active scene objects cloned from a prefab of an asset bundle.
        static List<GameObject> Screens()
        {
            List<GameObject> screens = new List<GameObject>();
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (go.screen == null || go.destroyed || !go.InScene || !go.activeInHierarchy) continue;
                bool top = true;
                for (Transform t = go.transform.parentField; t != null && top; t = t.parentField)
                    top = t.go.screen == null;
                if (top) screens.Add(go);
            }
            return screens;
        }

        // Every active object under the shown screens, in tree order.
        static List<GameObject> Shown()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject screen in Screens()) Walk(screen, all);
            return all;
        }

        static void Walk(GameObject go, List<GameObject> all)
        {
            if (!go.activeInHierarchy) return;
            all.Add(go);
            foreach (Transform child in go.transform.children)
                Walk(child.go, all);
        }

        // The path from the topmost screen's root, which is named by its prefab; where siblings share a name
        // (the cells of a list), each is told by its place among them: "A04_level (1)(Clone)[1]".
        static string Path(GameObject go)
        {
            string path = null, top = null;
            for (Transform t = go.transform; t != null; t = t.parentField)
            {
                string name = t.go.screen ?? t.go.name;
                List<Transform> twins = t.parentField == null ? null : t.parentField.children.FindAll(c => c.name == t.name);
                if (twins != null && twins.Count > 1) name += "[" + twins.IndexOf(t) + "]";
                path = name + (path == null ? "" : "/" + path);
                if (t.go.screen != null) top = path;
            }
            return top ?? path;
        }

        // An enabled behaviour of an active object, not destroyed.
        static bool Live(Component c) { return c is Behaviour b && b.isActiveAndEnabled && !c.destroyed; }

        // The one enabled component of these types on an active object so named, or null (said why).
        static Component Find(string command, string name, params Type[] types)
        {
            List<Component> found = new List<Component>();
            List<string> paths = new List<string>();
            foreach (GameObject go in Shown())
            {
                string path = Path(go);
                // The whole path, or a tail of it that starts a name or a sibling's place ("[1]/BookArray2/BookButton").
                if (!path.EndsWith(name) || path.Length > name.Length && path[path.Length - name.Length - 1] != '/' && name[0] != '[') continue;
                foreach (Component c in go.components)
                    if (Live(c) && Array.Exists(types, t => t.IsInstanceOfType(c)))
                    {
                        found.Add(c);
                        paths.Add(path);
                        break;
                    }
            }
            if (found.Count == 0) Console.Out.WriteLine(command + ": nothing active named " + name);
            else if (found.Count > 1) Console.Out.WriteLine(command + ": " + found.Count + " named " + name + ": " + string.Join(", ", paths));
            return found.Count == 1 ? found[0] : null;
        }

        static void Look()
        {
            List<GameObject> screens = Screens();
            if (screens.Count == 0) Console.Out.WriteLine("look: no screen shown");
            foreach (GameObject screen in screens)
            {
                Console.Out.WriteLine(screen.screen + ":");
                List<GameObject> all = new List<GameObject>();
                Walk(screen, all);
                foreach (GameObject go in all)
                    foreach (Component c in go.components)
                    {
                        if (!Live(c)) continue;
                        if (c is Text text && !string.IsNullOrEmpty(text.text)) Show("text", go, Quote(text.text));
                        else if (c is InputField input) Show("input", go, Quote(input.text));
                        else if (c is Button) Show("button", go, "");
                        else if (c is Toggle toggle) Show("toggle", go, toggle.isOn ? "on" : "off");
                        else if (c is Dropdown dropdown) Show("dropdown", go, dropdown.value + " " + Option(dropdown));
                    }
            }
        }

        static void Show(string kind, GameObject go, string what)
        {
            Console.Out.WriteLine("  " + kind.PadRight(6) + " " + Path(go) + (what.Length > 0 ? " " + what : ""));
        }

        static string Option(Dropdown dropdown)
        {
            int i = dropdown.value;
            return Quote(i < dropdown.options.Count ? dropdown.options[i].text ?? "" : "");
        }

        // On one line, cut when long.
        static string Quote(string s)
        {
            s = s.Replace("\r", "").Replace('\n', ' ');
            return "\"" + (s.Length > 60 ? s.Substring(0, 60) + "..." : s) + "\"";
        }
    }
}
