// Stand-in for Unity's UnityEngine.Input: no touch screen and no mouse; keys and touches come from the
// game's console. A stdin line naming a key ("escape", "esc", "back", "q", ...) makes GetKeyDown/GetKey
// true for exactly the next frame of the player loop. Tests may call Input.PressKey. Any other line goes
// to Touches: "tap <name>", "type <name> <text>", "pick <name> <n>", "look" (what the shown screens show),
// "pause" or "resume" (the app sent to the background and back).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        E = 101,
        Q = 113,
        R = 114,
        W = 119,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<KeyCode> _queued = new List<KeyCode>();
        static HashSet<KeyCode> _down = new HashSet<KeyCode>();

        static Input()
        {
            PlayerLoop.BeforeFrame += NextFrame;
            Thread reader = new Thread(ReadConsole);
            reader.IsBackground = true;
            reader.Start();
        }

        static void ReadConsole()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string name = line.Trim().ToLowerInvariant();
                KeyCode key;
                if (name == "esc" || name == "back")
                    PressKey(KeyCode.Escape);
                else if (name.Length > 0 && Enum.TryParse(name, true, out key) && Enum.IsDefined(key))
                    PressKey(key);
                else if (name.Length > 0)
                    Touches.Command(line);
            }
        }

        // The key is down during the next frame only.
        public static void PressKey(KeyCode key)
        {
            lock (_queued)
                _queued.Add(key);
        }

        static void NextFrame()
        {
            lock (_queued)
            {
                _down = new HashSet<KeyCode>(_queued);
                _queued.Clear();
            }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return _down.Contains(key);
        }

        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount)
                throw new ArgumentException("Index out of bounds.");
            return new Touch();
        }

        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
    }
}
