// The start: stands in for Unity. It builds the scenes, runs frames and passes on the player's
// commands, one a line, from standard input.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        string saves = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SAVES") ?? "saves";
        // A seed makes a session repeat itself, as the README's example does.
        string seed = Environment.GetEnvironmentVariable("GAME_SEED");
        if (seed != null)
            UnityEngine.Random.InitState(int.Parse(seed));
        Host.Open(saves);
        Console.WriteLine("saves in " + UnityEngine.Application.persistentDataPath);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string answer = Host.Run(line);
            if (answer.Length > 0)
                Console.WriteLine(answer);
        }
    }
}
