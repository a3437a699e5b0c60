// Stand-in for the Unity engine's player (Unity engine): starts the scene, then runs one command a
// line from standard input and prints what changed on the text screen. Commands: README "Commands".
public static class Program
{
    public static int Main()
    {
        System.Console.Write(Commands.Start());
        string line;
        while (!Commands.Ended && (line = System.Console.ReadLine()) != null)
            System.Console.Write(Commands.Run(line));
        if (!Commands.Ended) System.Console.Write(Commands.Run("quit"));
        return 0;
    }
}
