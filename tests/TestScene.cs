// What every test does first: a fresh scene of a flavour (as `example` builds it) with its own data folders, frames
// run until a condition holds, and the web service stand-in started in-process with the code's hosts mapped to it.
using System;
using System.IO;
using UnityEngine;

static class TestScene
{
    /// <summary>This test's folder: data/ and cache/ are the Application paths.</summary>
    public static string Dir;

    /// <summary>Builds the scene of `editor` or `player [--webgl] [--mobile] [--lab] [--appstore]` and runs three frames.</summary>
    public static void Build(params string[] args)
    {
        // A new folder per build keeps tests from reading each other's saved data or cache.
        Dir = Path.Combine(Path.GetTempPath(), "xcape-tests", Guid.NewGuid().ToString("N"));
        // These are set before Scenes.Build so that the new scene takes these folders as its
        // Application paths.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Dir, "data"));
        Environment.SetEnvironmentVariable("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(Dir, "cache"));
        Scenes.Build(args);
        for (int i = 0; i < 3; i++) Player.Frame();
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds of play.</summary>
    public static bool RunUntil(Func<bool> done, double seconds = 10)
    {
        // Steps are 0.1 s, so the default allows 100 steps; done is checked once more after the
        // loop so a condition met on the last step still counts.
        for (double t = 0; t < seconds && !done(); t += 0.1) Player.Run(0.1);
        return done();
    }

    /// <summary>Runs console commands, one frame after each.</summary>
    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Player.Execute(c);
    }

    public static void MapHosts(string baseUrl)
    {
        // All three hosts go to one base URL; a test that needs a host out of reach sets
        // UNITY_HOSTS itself afterwards.
        Environment.SetEnvironmentVariable("UNITY_HOSTS", "webtraining.example=" + baseUrl + ",courses.example=" + baseUrl + ",updates.example=" + baseUrl);
    }
}

/// <summary>The web service stand-in on a free loopback port with the code's hosts mapped to it, until disposed.</summary>
public class WithService : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port, so concurrent services don't clash.
    /// </summary>
    public readonly WebService.RunningWebService Service = WebService.WebServiceHost.Start(seed: null, port: 0);
    public static Database Db { get { return FileManager.fm.GetComponent<Database>(); } }

    public WithService() { TestScene.MapHosts(Service.BaseUrl); }

    public void Dispose()
    {
        // Clearing the mapping stops a later test from aiming at this stopped service.
        Environment.SetEnvironmentVariable("UNITY_HOSTS", null);
        Service.Stop();
    }
}
