// The learner portal's start (example player): the login view, and a login against the web service stand-in.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerStartTests
{
    static void BuildPlayer()
    {
        string dir = Path.Combine(Path.GetTempPath(), "xcape-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(dir, "data"));
        Environment.SetEnvironmentVariable("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(dir, "cache"));
        Scenes.Build("player");
        for (int i = 0; i < 3; i++) Player.Frame();
    }

    /// <summary>Runs frames until the condition holds (at most 10 s of play).</summary>
    static bool RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 50 && !done(); i++) Player.Run(0.2);
        return done();
    }

    [Fact]
    public void P1_StartShowsLoginView()
    {
        BuildPlayer();
        IBT_Engine ibt = IBT_Engine.ibte;
        Assert.True(ibt.views[0].viewObj.activeInHierarchy);
        Assert.False(ibt.masterView.activeInHierarchy);
        Assert.True(Player.Resolve("IBT_Engine.IF_username").activeInHierarchy);
        Assert.True(Player.Resolve("IBT_Engine.IF_password").activeInHierarchy);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "settings.xc")));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P2_LoginShowsDashboard()
    {
        WebService.RunningWebService service = WebService.WebServiceHost.Start(seed: null, port: 0);
        try
        {
            Environment.SetEnvironmentVariable("UNITY_HOSTS", "webtraining.example=" + service.BaseUrl + ",courses.example=" + service.BaseUrl);
            BuildPlayer();
            Player.Execute("type IBT_Engine.IF_username alice.martin@welvozo.org");
            Player.Execute("type IBT_Engine.IF_password Safety2024!");
            Player.Execute("call IBT_Engine.DebugLogin");
            Assert.True(RunUntil(() => IBT_Engine.ibte.views[1].viewObj.activeInHierarchy && IBT_Engine.ibte.userWelcomeText.text.Contains("Alice Martin")
                && IBT_Engine.ibte.profileImage.texture.width > 1));                 // the picture, once downloaded
            Assert.Equal("WZ100234", IBT_Engine.ibte.dash_welvozoID.text);
            Assert.True(IBT_Engine.ibte.welvozoQRID.texture.width > 1);
            Assert.Empty(Player.Errors);

            BuildPlayer();
            Player.Execute("type IBT_Engine.IF_username alice.martin@welvozo.org");
            Player.Execute("type IBT_Engine.IF_password wrong");
            Player.Execute("call IBT_Engine.DebugLogin");
            Assert.True(RunUntil(() => IBT_Engine.ibte.errorLogin.activeInHierarchy));
            Assert.Equal("Unable to log in", IBT_Engine.ibte.errorLoginTitle.text);
            Assert.False(IBT_Engine.ibte.masterView.activeInHierarchy);
            Assert.Empty(Player.Errors);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_HOSTS", null);
            service.Stop();
        }
    }
}
