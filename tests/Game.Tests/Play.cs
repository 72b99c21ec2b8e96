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
        // A new process: the store's controller, static in PurchaseManager, starts empty again.
        foreach (var f in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(PurchaseManager).GetField(f, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        // ... and so do the turn's statics and the game events' subscribers.
        EventManager.TriggerResetEvents();
        TurnManager.Turn = PlayerID.PlayerA;
        TurnManager.turnNo = 0;
        TurnManager.PlayerTurn = TurnManager.isCountingForUs = TurnManager.isOppoDiceRolled = false;
        Commands.Start();
    }

    /// <summary>Writes into the database as another party (the support team, a date gone by) would.</summary>
    public static void Set(string path, object value)
    {
        Host.Run(() => Firebase.Database.FirebaseDatabase.DefaultInstance.GetReference(path).SetValueAsync(value));
        Host.Wait(0.2f);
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
        foreach (var p in path.Split('/')) n = n is JsonObject o ? o[p] : null;
        return n;
    }

    public static string Uid { get { return User.Instance.UserID; } }
}
