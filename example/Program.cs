// The start: it does the engine's part and no more. It loads the first scene (Boot), runs frames
// until nothing is pending, prints what the screen shows and reads the player's commands:
//   tap <path>            tap the object at that path
//   type <path> <text>    type text into the input at that path
//   wait <seconds>        let game time pass
//   quit
// The argument is the replies folder: the game server's replies (<CMDID name>.json), the server
// directory (Tdir.json) and the web files the game downloads (web/<host>/<path>).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    private const float MaxSettleSeconds = 30f;

    public static int Main(string[] args)
    {
        string replies = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(AppContext.BaseDirectory, "replies");
        GameServer.Server.RepliesFolder = replies;
        TDir.TdirService.folder = replies;
        Apollo.ApolloUpdate.folder = replies;
        WWW.webRoot = Path.Combine(replies, "web");

        Engine.LoadScene("Boot", false);
        Settle();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            string[] parts = line.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string command = parts[0];
            if (command == "quit")
            {
                break;
            }
            if (command == "tap" && parts.Length >= 2)
            {
                string path = line.Substring(line.IndexOf(' ') + 1).Trim();
                if (!UIScreenReader.Tap(path))
                {
                    Console.WriteLine("cannot tap " + path);
                }
            }
            else if (command == "type" && parts.Length >= 2)
            {
                string text = parts.Length > 2 ? parts[2] : string.Empty;
                if (!UIScreenReader.Type(parts[1], text))
                {
                    Console.WriteLine("no input at " + parts[1]);
                }
            }
            else if (command == "wait" && parts.Length >= 2)
            {
                float seconds;
                if (float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                {
                    Engine.Run(seconds);
                }
            }
            else
            {
                Console.WriteLine("commands: tap <path> | type <path> <text> | wait <seconds> | quit");
                continue;
            }
            Settle();
        }
        return 0;
    }

    private static void Settle()
    {
        do
        {
            Engine.RunUntilIdle(MaxSettleSeconds);
        }
        while (GameServer.Server.Pending);
        Console.WriteLine("----");
        foreach (string row in UIScreenReader.Describe())
        {
            Console.WriteLine(row);
        }
        Console.Out.Flush();
    }
}
