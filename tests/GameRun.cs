// Runs the start as a player does: a child process on its own data folder, fed typed commands.
// Saved state is then read back through the game's own Serializer.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

// The game shares the process's statics (the engine, PlayerPrefs), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
    public static string NewDataDir()
    {
        return Directory.CreateTempSubdirectory("game-").FullName;
    }

    public static string Play(string dataDir, params string[] commands)
    {
        return PlayOn(null, dataDir, commands);
    }

    // As Play, with the code's HTTP hosts pointed at httpHost (a replacement server's address).
    public static string PlayOn(string httpHost, string dataDir, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        start.Environment["GAME_DATA_DIR"] = dataDir;
        if (httpHost != null) start.Environment["GAME_HTTP_HOST"] = httpHost;
        using var process = Process.Start(start);
        var output = process.StandardOutput.ReadToEndAsync();
        var errors = process.StandardError.ReadToEndAsync();
        foreach (var command in commands) process.StandardInput.WriteLine(command);
        process.StandardInput.Close();
        if (!process.WaitForExit(600000))
        {
            process.Kill(true);
            throw new TimeoutException(string.Join("; ", commands));
        }
        return output.Result + errors.Result;
    }

    public static T Saved<T>(string dataDir, string key)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        EngineLoop.Reset();
        return Serializer.Crypto2DeserializeXML<T>(key);
    }

    // Changes a saved value, as the game's next start on that folder will read it.
    public static void Change<T>(string dataDir, string key, Action<T> change)
    {
        var value = Saved<T>(dataDir, key);
        change(value);
        Serializer.Crypto2SerializeXML(key, value);
        PlayerPrefs.Save();
    }
}

// The replacement server answering the connectivity probe and the public-IP lookup, for the runs of a test class.
public sealed class ProbeServer : IDisposable
{
    readonly Microsoft.AspNetCore.Builder.WebApplication server;

    public ProbeServer()
    {
        var www = Directory.CreateTempSubdirectory("www-").FullName;
        File.WriteAllText(Path.Combine(www, "index"), "ok");
        server = Server.Start(www);
    }

    public string Address { get { return Server.Address(server); } }

    public void Dispose()
    {
        server.StopAsync().Wait();
    }
}
