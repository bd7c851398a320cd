// Stand-in for the Unity engine's Input and KeyCode (UnityEngine); the host sets what is held. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// Only four keys, numbered from 0 in this stub; Unity's KeyCode holds every key, and
        /// KeyCode.A there is 97.
        /// </summary>
        A, D, F, S
    }

    public static class Input
    {
        // Held states set by the host; Down/Up are the transitions seen at the start of a frame, for that frame only.
        sealed class Edges<K>
        {
            internal readonly HashSet<K> held = new HashSet<K>(), prev = new HashSet<K>(), down = new HashSet<K>(), up = new HashSet<K>();
            internal void Set(K k, bool h) { if (h) held.Add(k); else held.Remove(k); }
            internal void Begin()
            {
                foreach (K k in held) if (!prev.Contains(k)) down.Add(k);
                foreach (K k in prev) if (!held.Contains(k)) up.Add(k);
                prev.Clear(); prev.UnionWith(held);
            }
            internal void End() { down.Clear(); up.Clear(); }
            internal void Reset() { held.Clear(); prev.Clear(); End(); }
        }

        static readonly Edges<KeyCode> keys = new Edges<KeyCode>();
        static readonly Edges<int> mouse = new Edges<int>();
        static readonly Edges<string> buttons = new Edges<string>();

        /// <summary>
        /// Holds whatever the host last set, and zero at the start and after Reset; Unity reports
        /// the pointer's position in screen pixels.
        /// </summary>
        public static Vector3 mousePosition { get; private set; }
        public static void SetMousePosition(Vector3 p) => mousePosition = p;
        public static void SetMouseButton(int button, bool held) => mouse.Set(button, held);
        public static void SetKey(KeyCode key, bool held) => keys.Set(key, held);
        public static void SetButton(string name, bool held) => buttons.Set(name, held);

        public static bool GetMouseButtonDown(int b) => mouse.down.Contains(b);
        public static bool GetMouseButtonUp(int b) => mouse.up.Contains(b);
        public static bool GetKey(KeyCode k) => keys.held.Contains(k);
        public static bool GetButtonDown(string n) => buttons.down.Contains(n);
        public static bool GetButtonUp(string n) => buttons.up.Contains(n);

        internal static void BeginFrame() { keys.Begin(); mouse.Begin(); buttons.Begin(); }
        internal static void EndFrame() { keys.End(); mouse.End(); buttons.End(); }
        internal static void Reset() { keys.Reset(); mouse.Reset(); buttons.Reset(); mousePosition = Vector3.zero; }
    }
}
