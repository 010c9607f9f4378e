// Stand-in for the Unity engine: Input and KeyCode. Keys and typed text come from the typed commands
// (Engine.Execute: "key", "scan"): a key is down for one frame and up the next.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static string pendingString = "";
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> up = new HashSet<KeyCode>();
        static string m_InputString = "";

        /// The text typed during this frame.
        public static string inputString { get { return m_InputString; } }

        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        /// Key names as the engine spells them ("enter" is the keypad's Enter, "return" the main one).
        public static bool GetKeyDown(string name) { return down.Contains(KeyByName(name)); }

        static KeyCode KeyByName(string name)
        {
            if (name == "enter") return KeyCode.KeypadEnter;
            KeyCode k;
            if (Enum.TryParse(name, true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        /// Presses the keys (and types text) during the next frame.
        internal static void Press(IEnumerable<KeyCode> keys, string text)
        {
            foreach (KeyCode k in keys) pending.Add(k);
            pendingString += text;
        }

        internal static void BeginFrame()
        {
            up = down;
            down = new HashSet<KeyCode>(pending);
            pending.Clear();
            m_InputString = pendingString;
            pendingString = "";
        }

        internal static void Clear()
        {
            pending.Clear();
            pendingString = "";
            down = new HashSet<KeyCode>();
            up = new HashSet<KeyCode>();
            m_InputString = "";
        }
    }
}
