using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test opens the game from the start command's host, in a save folder of its own, with
/// Random seeded.
/// </summary>
public abstract class GameTest
{
    protected readonly string saves = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());

    protected GameTest()
    {
        UnityEngine.Random.InitState(7);
        Host.Open(saves);
    }

    protected static string Run(string command)
    {
        string answer = Host.Run(command);
        Assert.DoesNotContain("cannot", answer);
        return answer;
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
