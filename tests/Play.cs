// Runs the host as a user does: the host's scene builders, a first scene, and host commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>Starts the game at the scene, carries out the commands and returns what was printed.</summary>
    public static string Run(string scene, string commands = "")
    {
        Engine.Reset();
        Engine.Out = new StringWriter();
        Scenes.Register();
        Engine.LoadScene(scene);
        Then(commands);
        return Engine.Out.ToString();
    }

    /// <summary>Carries out more commands in the running game and returns what they printed.</summary>
    public static string Then(string commands)
    {
        var output = (StringWriter)Engine.Out;
        int from = output.GetStringBuilder().Length;
        foreach (string line in commands.Split('\n')) Host.Execute(line);
        return output.ToString().Substring(from);
    }

    /// <summary>The printed lines without their time prefix.</summary>
    public static string[] Lines(string output)
    {
        return output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Substring(l.IndexOf(' ') + 1).TrimEnd('\r')).ToArray();
    }

    /// <summary>The time at which a line was printed.</summary>
    public static float TimeOf(string output, string line)
    {
        string found = output.Split('\n').First(l => l.Contains(line));
        return float.Parse(found.Substring(0, found.IndexOf(' ')), System.Globalization.CultureInfo.InvariantCulture);
    }
}
