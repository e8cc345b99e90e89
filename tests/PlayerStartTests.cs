// The learner portal's start (example player): the login view, and a login against the web service stand-in.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerStartTests
{
    /// <summary>
    /// Build gives the scene a fresh data folder and runs three frames, so the settings file
    /// checked below must have been written during that start.
    /// </summary>
    [Fact]
    public void P1_StartShowsLoginView()
    {
        TestScene.Build("player");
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
        // Everything below runs inside one Session, which is disposed at the end of the block,
        // even if an assertion fails.
        using (new Session())
        {
            Player.Execute("type IBT_Engine.IF_username alice.martin@welvozo.org");
            Player.Execute("type IBT_Engine.IF_password Safety2024!");
            Player.Execute("call IBT_Engine.DebugLogin");
            // RunUntil polls in 0.1-second steps for up to ten seconds of play, so the dashboard
            // view, the welcome name and the picture may arrive in any order.
            Assert.True(TestScene.RunUntil(() => IBT_Engine.ibte.views[1].viewObj.activeInHierarchy && IBT_Engine.ibte.userWelcomeText.text.Contains("Alice Martin")
                && IBT_Engine.ibte.profileImage.texture.width > 1));                 // the picture, once downloaded
            Assert.Equal("WZ100234", IBT_Engine.ibte.dash_welvozoID.text);
            Assert.True(IBT_Engine.ibte.welvozoQRID.texture.width > 1);
            Assert.Empty(Player.Errors);

            // A fresh scene in a new data folder, so nothing from the successful login carries
            // over into the failed one.
            TestScene.Build("player");
            Player.Execute("type IBT_Engine.IF_username alice.martin@welvozo.org");
            Player.Execute("type IBT_Engine.IF_password wrong");
            Player.Execute("call IBT_Engine.DebugLogin");
            // The wrong password must raise the login error view and never reach the master view.
            Assert.True(TestScene.RunUntil(() => IBT_Engine.ibte.errorLogin.activeInHierarchy));
            Assert.Equal("Unable to log in", IBT_Engine.ibte.errorLoginTitle.text);
            Assert.False(IBT_Engine.ibte.masterView.activeInHierarchy);
            Assert.Empty(Player.Errors);
        }
    }

    [Fact]
    public void P2_PictureThatFailedToDownloadIsFetchedAtTheNextStart()
    {
        using (var s = new Session())
        {
            s.Service.State.users[0].picture = "https://courses.example/images/profiles/alice.png";    // Alice's picture on another host
            Environment.SetEnvironmentVariable("UNITY_HOSTS", "webtraining.example=" + s.Service.BaseUrl);   // that host out of reach
            s.LogIn("alice.martin@welvozo.org", "Safety2024!");
            // From here on, all three hosts, the picture host among them, reach the service, so
            // only the next start can fetch the missing picture.
            TestScene.MapHosts(s.Service.BaseUrl);
            // Scenes.Build, unlike TestScene.Build, leaves the data and cache path variables
            // unchanged, so the second start reads what the first one stored.
            Scenes.Build("player");                                                  // the next start, same data folder
            s.LogIn("alice.martin@welvozo.org", "Safety2024!");
            Assert.True(IBT_Engine.ibte.profileImage.texture.width > 1);
        }
    }

    [Fact]
    public void P2_PictureAtAnAddressWithoutExtensionIsReadBackFromTheCache()
    {
        using (var s = new Session())
        {
            // The address has no file extension, so the cached copy cannot be named or typed from
            // its address.
            s.Service.State.users[0].picture = "https://courses.example/pictures/alice";
            // a picture host whose addresses have no extension (here it answers alice.png for any address)
            Environment.SetEnvironmentVariable("UNITY_HOSTS", "webtraining.example=" + s.Service.BaseUrl + ",courses.example=" + s.Service.BaseUrl + "/images/profiles/alice.png#");
            s.LogIn("alice.martin@welvozo.org", "Safety2024!");                      // its second pass reads the picture from the cache
            Assert.True(IBT_Engine.ibte.profileImage.texture.width > 1);
            // A second start that must still show the picture read back from the cache, with no
            // errors logged.
            Scenes.Build("player");                                                  // the next start, same data folder
            s.LogIn("alice.martin@welvozo.org", "Safety2024!");
            Assert.True(IBT_Engine.ibte.profileImage.texture.width > 1);
            Assert.Empty(Player.Errors);
        }
    }
}
