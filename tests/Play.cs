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

    /// <summary>Asserts that each fragment is printed, each after the one before it.</summary>
    public static void InOrder(string output, params string[] fragments)
    {
        int at = 0;
        foreach (string fragment in fragments)
        {
            int found = output.IndexOf(fragment, at, StringComparison.Ordinal);
            Xunit.Assert.True(found >= 0, "not printed after position " + at + ": " + fragment);
            at = found + fragment.Length;
        }
    }

    /// <summary>Commands that fire each animation event in turn.</summary>
    public static string Events(params string[] methods)
    {
        return string.Concat(methods.Select(m => "event " + m + "\n"));
    }

    /// <summary>Commands that aim at an enemy and shoot it five times, then wait.</summary>
    public static string Shoot(string enemy, float after = 2.5f)
    {
        return "look " + enemy + "\nwait 0.1\n" + string.Concat(Enumerable.Repeat("press\nwait 0.2\n", 5)) + Wait(after);
    }

    /// <summary>Commands that wait, aim at a probe and click it.</summary>
    public static string Click(string probe, float before = 0f)
    {
        return Wait(before) + "look " + probe + "\nwait 0.5\npress\nwait 1\n";
    }

    public static string Wait(float seconds)
    {
        return "wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
    }

    /// <summary>A field of a game object that no public member shows, as a person would see it on screen.</summary>
    public static T Field<T>(object owner, string name)
    {
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            if (f != null) return (T)f.GetValue(owner);
        }
        throw new ArgumentException(name);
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
