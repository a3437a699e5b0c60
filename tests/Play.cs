// Drives the game as the player program does (stubs/Player Commands), in a fresh save folder.
using System;
using System.IO;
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
        return Commands.Start();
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

    public static GameManager.GameFlow Flow { get { return GameManager.Instance.GetFlow(); } }
}
