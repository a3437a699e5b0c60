// Stand-in for DebugConsole and WatchVar (the DebugConsole plugin): an in-game log console. It keeps
// the logged lines (the last MaxLines) and watched variables; while open, lines are printed to
// standard error (the console panel's stand-in), and opening it prints the kept lines.
using System.Collections.Generic;
using UnityEngine;

namespace SystemLibrary3
{
    public static class DebugConsole
    {
        public struct Message
        {
            public string text;
            public Color color;
        }

        public const int MaxLines = 200;
        static readonly List<Message> lines = new List<Message>();
        static readonly List<WatchVar> watches = new List<WatchVar>();
        static bool open;

        public static bool IsOpen
        {
            get { return open; }
            set
            {
                bool opening = value && !open;
                open = value;
                if (!opening) return;
                foreach (Message m in lines) Print(m);
                foreach (WatchVar w in watches) System.Console.Error.WriteLine("[console] " + w.Name + " = " + w.GetValue());
            }
        }

        public static void Clear() { lines.Clear(); }

        public static void Log(string message, Color color)
        {
            var m = new Message { text = message ?? "", color = color };
            lines.Add(m);
            if (lines.Count > MaxLines) lines.RemoveAt(0);
            if (open) Print(m);
        }

        internal static void AddWatch(WatchVar w) { watches.Add(w); }

        internal static void Reset() { lines.Clear(); watches.Clear(); open = false; }

        static void Print(Message m) { System.Console.Error.WriteLine("[console] " + m.text); }
    }
}

// A named value shown by the console; WatchInt/WatchBool in the game derive from it.
public abstract class WatchVar
{
    public string Name { get; private set; }

    protected WatchVar(string name)
    {
        Name = name;
        SystemLibrary3.DebugConsole.AddWatch(this);
    }

    public abstract object GetValue();
}
