// The player's WebGL and mobile builds (example player --webgl / --mobile) against the web service stand-in: a course
// streamed from the course host through xcWebGLManager's cache and its overlay (P23), the mobile views, toolbar and
// layout (P24); the rules they rest on: the cache's slide window and eviction, the desktop window-shape warning.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerCourseTests;

public class PlayerWebMobileTests : WithService
{
    static bool Cached(string file)
    {
        // A file counts as cached only when it is both held in memStorage and written to disk
        // under its bare file name.
        return FileManager.fm.xcWebGL.memStorage.ContainsKey(file) && File.Exists(Path.Combine(Application.temporaryCachePath, Path.GetFileName(file)));
    }

    /// <summary>Lets the cache finish the slides around the current one, as a learner's pace does (two slides'
    /// caching at once share xcWebGLManager's one request field).</summary>
    static void Settle()
    {
        // Caching must finish before the next step, or two slides would compete for the one
        // request field.
        Assert.True(TestScene.RunUntil(() => !FileManager.fm.xcWebGL.CachingFiles));
        Player.Run(1);
    }

    [Fact]
    public void P23_WebGLCourseStreamsThroughTheCacheAndTheOverlayListsIt()
    {
        Launch(Dana, "--webgl");
        // The WebGL build loads the course from the course host, not from a local folder.
        Assert.Equal("https://courses.example/Courses/1001", FileManager.fm.projectSettings.PathLoaded);
        Assert.True(Cached("/images/module1.png") && Cached("/images/header.png"));
        Do("click ModuleMenuItem(Clone)");
        Assert.True(TestScene.RunUntil(() => Slide == "Welcome"));
        Settle();
        // 0.995 puts the scrubber at the slide's end, so playback moves on to the next slide.
        Do("set ToolbarDesktop/s_Scrubber 0.995");
        Assert.True(TestScene.RunUntil(() => Slide == "Narration" && P.a_src.clip != null));
        Assert.Equal(2f, P.a_src.clip.length, 2);                                       // the cached WAV, whole
        Assert.False(P.mp.isOpen);                                                      // no winmm on the web

        Do("key BackQuote");
        string overlay = Player.Show("txtMemoryCache");
        // The overlay pads the name to a column and prints the size with a thousands separator,
        // here 64,044 bytes.
        Assert.Contains("/audio/narration.wav                                   64,044", overlay);
        Assert.Contains("Cached  /images/welcome.png", overlay);
        // The overlay also lists each file's disk path under temporaryCachePath.
        Assert.Contains(Path.Combine(Application.temporaryCachePath, "narration.wav"), overlay);
        // BackQuote toggles the overlay, so this second press hides it.
        Do("key BackQuote");
        Assert.False(FileManager.fm.xcWebGL.GetComponent<displayMemoryCache>().memoryDisplay.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P23_CacheKeepsTheSlidesAroundTheCurrentOneAndEvictsTheRest()
    {
        Launch(Dana, "--webgl");                                                        // the launch fetches every file
        Do("click ModuleMenuItem(Clone)");                                              // slide 0: window 0..1
        Assert.True(TestScene.RunUntil(() => Cached("/images/welcome.png") && Cached("/audio/narration.wav")));
        Assert.False(Cached("/images/step1.png"));
        Settle();
        // welcome.png belongs only to slide 0, so it falls outside the window and is evicted.
        Do("call PlayBack_Engine.LoadNewSlide 3");                                      // slide 3: window 2..4
        Assert.True(TestScene.RunUntil(() => Cached("/images/step1.png") && !Cached("/images/welcome.png")));
        Assert.True(Cached("/audio/narration.wav"));                                    // used twice (slide 1, a question): kept
        Assert.True(Cached("/images/module1.png"));                                     // the menu's files stay
        Settle();

        // Without this, modules open in order and the second module could not be loaded from the
        // menu.
        FileManager.fm.dataSet.courseGeneralData.isSequencialModules = false;           // every module open
        Do("click ToolbarDesktop/menuHomeButton", "call ModuleMenuItem#1.LoadModule");  // another module: the last one's files go
        Assert.True(TestScene.RunUntil(() => Cached("/Assets/safety_scene.bundle") && !Cached("/audio/narration.wav") && !Cached("/images/step1.png")));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P23_SlideAudioTheHostLacksLeavesTheSlideWaitingWithoutAnError()
    {
        Launch(Dana, "--webgl");
        // The host has no such file; the slide must wait without a clip and still let the learner
        // leave.
        FileManager.fm.dataSet.courseModule[0].ModuleSlides[1].SlideAudioClipString = "/audio/missing.wav";
        Do("click ModuleMenuItem(Clone)");
        Assert.True(TestScene.RunUntil(() => Slide == "Welcome"));
        Settle();
        Do("set ToolbarDesktop/s_Scrubber 0.995");
        Assert.True(TestScene.RunUntil(() => Slide == "Narration"));
        Player.Run(1);
        Assert.Null(P.a_src.clip);
        Do("click ToolbarDesktop/menuHomeButton");
        Assert.True(Menu.gameObject.activeInHierarchy);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P23_QuestionAudioTheHostLacksLeavesTheQuestionAnswerable()
    {
        Launch(Dana, "--webgl");
        FileManager.fm.dataSet.courseTestModule[0].CourseTestItem[0].TestQuestionAudioClip = "/audio/missing.wav";
        Db.dataStore.scratchPadRecords.scratchPadRecord[0].PageNumber = 5;              // saved at the question
        // Continue resumes at the saved page, so the question loads directly.
        Do("call ModuleMenuItem#0.LoadModule", "click continueButtonObject");
        Assert.True(TestScene.RunUntil(() => Object.FindObjectOfType<ReviewQuestionItem>() != null));
        Do("call AnswerKeyController#1.SelectAnswerButton");
        Assert.True(Object.FindObjectOfType<ReviewQuestionItem>().CorrectResponseView.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P24_MobileBuildUsesTheMobileViewsToolbarAndLayout()
    {
        TestScene.Build("player", "--mobile");
        Do("screen 1080 2400");                                                         // a tall phone
        Open(Dana);                                                                     // through the mobile views
        Assert.True(P.isMobile);
        Assert.True(P.ModuleMenuMobileObj.activeSelf && !P.ModuleMenuObj.activeSelf);
        // The menu runs in portrait, and a slide turns the screen to landscape left.
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Do("click ModuleMenuItem(Clone)");
        // tbc must be the mobile toolbar's controller so that playback drives the toolbar that is
        // shown.
        Assert.Same(P.toolbarMobile.GetComponent<PlaybackToolbarController>(), P.tbc);
        Assert.True(P.toolbarMobile.activeSelf && !P.toolbarDesktop.activeSelf);
        Assert.Equal("Welcome", Slide);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Contains("Elements  scale 0.85 0.85", Player.Show("SlideCanvas"));     // two elements on a tall screen: shrunk

        Do("call PlaybackToolMobile.ToggleView");
        Assert.True(P.toolbarMobile.GetComponent<PlaybackToolMobile>().isViewOpen);
        Do("click ToolbarMobile/menuHomeButton");
        // Going home also closes the open view.
        Assert.False(P.toolbarMobile.GetComponent<PlaybackToolMobile>().isViewOpen);
        Assert.True(P.ModuleMenuMobileObj.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P24_ResizerWarnsOfAnUnsupportedDesktopWindowShape()
    {
        TestScene.Build("player");
        string[] shapes = { "1920 1080", "1280 1024", "1024 768", "2560 1080", "1000 1000" };
        // 1920x1080 (16:9) and 1024x768 (4:3) pass, while 1280x1024 (5:4), 2560x1080 and 1000x1000
        // (1:1) raise the warning.
        Assert.Equal(new[] { false, true, false, true, true }, shapes.Select(s => { Do("screen " + s); return FileManager.fm.ResolutionWarningView.activeSelf; }));
        TestScene.Build("player", "--mobile");
        Do("screen 1000 1000");
        // The mobile build shows no warning, even for the square screen the desktop build warns
        // about.
        Assert.False(FileManager.fm.ResolutionWarningView.activeSelf);
        Assert.Empty(Player.Errors);
    }
}
