// Drives the game as the player program does (stubs/Player Commands), in a fresh save folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // Starts the game from its scene with an empty save folder (or the one given) and the language.
    public static string Start(string lang = "en_US.UTF-8", string saveDir = null)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        Environment.SetEnvironmentVariable("SAVE_DIR", saveDir ?? NewSaveDir());
        FreshStatics();
        return Commands.Start();
    }

    // Each start is as in a new process: the game's static fields get back their first values.
    static List<(FieldInfo, object)> statics;
    static void FreshStatics()
    {
        if (statics == null)
        {
            statics = new List<(FieldInfo, object)>();
            foreach (Type t in typeof(GameManager).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition) continue;
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) statics.Add((f, f.GetValue(null)));
            }
        }
        foreach (var (f, v) in statics) f.SetValue(null, v is Array a ? a.Clone() : v);
    }

    public static string NewSaveDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Runs the command lines and returns all they printed.
    public static string Do(params string[] lines)
    {
        var sb = new StringBuilder();
        foreach (string line in lines) sb.Append(Commands.Run(line));
        return sb.ToString();
    }

    // From the start to the squad pick of stage 2 (not a tutorial stage).
    public static string ToSquadPick(string lang = "en_US.UTF-8", string saveDir = null)
    {
        Start(lang, saveDir);
        return Do("tap Play", "wait 4", "tap Right", "wait 1", "tap NewGame", "wait 3");
    }

    // On to the battle with Sword and Bow chickens in the first two slots.
    public static string ToBattle(string lang = "en_US.UTF-8", string saveDir = null)
    {
        ToSquadPick(lang, saveDir);
        return Do("drag 243 443 242 562", "tap RightPage", "drag 243 443 310 562", "tap Start", "wait 1");
    }

    public static GameManager.GameFlow Flow { get { return GameManager.Instance.GetFlow(); } }
}
