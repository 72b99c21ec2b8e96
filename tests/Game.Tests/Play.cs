using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>Drives the example host as a player would: a fresh data folder and database file a test.</summary>
public static class Play
{
    public static string Dir;

    /// <summary>A new machine: its own data folder and database file; then the start.</summary>
    public static void Fresh(string language = "English")
    {
        Dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Dir, "player"));
        Environment.SetEnvironmentVariable("GAME_DB", Path.Combine(Dir, "database.json"));
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
        Restart();
    }

    /// <summary>The next run on the same machine.</summary>
    public static void Restart()
    {
        Commands.Start();
    }

    public static string Do(params string[] lines)
    {
        var w = new StringWriter();
        foreach (var l in lines) Commands.Run(l, w);
        return w.ToString();
    }

    public static string Show() { return Commands.Show(); }

    public static JsonNode Db(string path)
    {
        JsonNode n = JsonNode.Parse(File.ReadAllText(Path.Combine(Dir, "database.json")))["db"];
        foreach (var p in path.Split('/')) n = n?[p];
        return n;
    }

    public static string Uid { get { return User.Instance.UserID; } }
}
