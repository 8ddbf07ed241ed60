using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// A fresh launch of the example as its own process, with its own PlayerPrefs and parameters
/// files, played one command at a time as a player would.
/// </summary>
public sealed class Game : IDisposable
{
    readonly Process process;
    public readonly List<string> Log = new List<string>();
    public Dictionary<string, string> Screen;
    public readonly string Prefs;

    public static string NewFile(string text = null)
    {
        string path = Path.Combine(Path.GetTempPath(), "knife-" + Guid.NewGuid() + ".json");
        if (text != null)
            File.WriteAllText(path, text);
        return path;
    }

    /// <summary>Remote-config parameters: the shipped ones with some values replaced.</summary>
    public static string Config(params (string key, string value)[] changes)
    {
        string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "remote-config.json"));
        foreach ((string key, string value) in changes)
            text = Regex.Replace(text, "\"" + key + "\": \"[^\"]*\"", "\"" + key + "\": \"" + value + "\"");
        return NewFile(text);
    }

    public Game(string prefs = null, string config = null)
    {
        Prefs = prefs ?? NewFile();
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        info.Environment["PLAYERPREFS_FILE"] = Prefs;
        info.Environment["REMOTE_CONFIG_FILE"] = config ?? Path.Combine(AppContext.BaseDirectory, "remote-config.json");
        process = Process.Start(info);
        Read();
    }

    /// <summary>Sends a command and returns the screen it leads to; null once the game has quit.</summary>
    public Dictionary<string, string> Send(string command)
    {
        try
        {
            process.StandardInput.WriteLine(command);
        }
        catch (IOException)
        {
            return null;
        }
        return Read();
    }

    Dictionary<string, string> Read()
    {
        Screen = null;
        while (true)
        {
            var next = process.StandardOutput.ReadLineAsync();
            Assert.True(next.Wait(TimeSpan.FromSeconds(60)), "the example stopped answering");
            string line = next.Result;
            if (line == null)
                return null;
            Assert.False(line.StartsWith("Exception:"), line);
            if (!line.StartsWith("[screen]"))
            {
                Log.Add(line);
                continue;
            }
            Screen = Regex.Matches(line, "(\\w+)=(\"[^\"]*\"|\\S*)").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value.Trim('"'));
            return Screen;
        }
    }

    public int this[string key] => int.Parse(Screen[key]);
    public string Panel => Screen["panel"];

    public int Count(string text) => Log.Count(l => l.Contains(text));

    /// <summary>Play, then the 0.3 s in which taps are ignored.</summary>
    public void Play()
    {
        Send("play");
        Send("wait 0.3");
    }

    public Dictionary<string, string> Throw(string hit = "target")
    {
        Send("tap");
        return Send("hit " + hit);
    }

    /// <summary>A knife meets a stuck one; a knife is stuck first where none is.</summary>
    public void Lose()
    {
        if (this["stuck"] == 0)
            Throw();
        Throw("knife");
    }

    /// <summary>Loses, waits out the game-over delay and plays again.</summary>
    public void Replay()
    {
        Lose();
        if (Panel.StartsWith("second chance"))
            Send("skip");
        Send("wait 0.9");
        Play();
    }

    /// <summary>Every knife shown sticks, the last one breaking the target; the next stage starts
    /// 1.8 s later and takes taps 0.3 s after.</summary>
    public void ClearStage()
    {
        while (this["knives"] > 0)
        {
            bool last = this["knives"] == 1;
            Assert.Equal(last, Throw()["fx"].Contains("sound:win"));
        }
        Send("wait 2.1");
    }

    public void Dispose()
    {
        if (!process.HasExited)
            process.Kill();
        process.Dispose();
    }
}
