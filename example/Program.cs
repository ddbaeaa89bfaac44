using System;

// The console host: plays the Unity player's part. Starts at the title scene (or the scene named on the command
// line), then reads one command a line from standard input.
public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        var host = new Host();
        host.Start(args.Length > 0 ? args[0] : "游戏入口");
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null) host.Do(line);
    }
}
