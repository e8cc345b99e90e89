// The authoring tool's slide timeline (E8) and course preview (E15), on a copy of the sample course 1001, and the
// rules they rest on: keyframes sorted by time and renumbered, the active keyframe at a time, one final test per module,
// the slide's length from its media, bundle links per platform.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The sample course opened in the editor, its slides opened in the timeline, and the test's media.</summary>
static class EditorCourse
{
    /// <summary>Builds the editor's scene and opens a copy of the sample course 1001 (returned: the copy's folder).</summary>
    public static string Open()
    {
        // The editor scene is built first, so each call to Open starts from a fresh editor.
        TestScene.Build("editor");
        string sample = null;
        // Walks up from the test's base directory through its parents until one of them holds the
        // sample course folder.
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); sample == null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "stubs/WebService/wwwroot/Courses/1001"))) sample = Path.Combine(d.FullName, "stubs/WebService/wwwroot/Courses/1001");
        string dir = Path.Combine(TestScene.Dir, "course");
        // Every file of the sample is copied, with its relative path, into the test's own folder.
        // The tests then edit the copy, and the sample is left as it was.
        foreach (string f in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(dir, Path.GetRelativePath(sample, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        // The folder answer is queued before _File 1, so the open command's folder picker takes
        // it.
        Player.Enqueue("pick " + dir);
        Player.Execute("call NavigationController._File 1");
        return dir;
    }

    /// <summary>Opens slide s of module m in the timeline, through the module and slide lists.</summary>
    public static CourseModuleSlide Slide(int m, int s)
    {
        Player.Run(0.35);                                  // the menus take a new command 0.3 s after the last one
        // Module m's Go Slides button opens its slide list, whose rows take a moment to number
        // themselves.
        TestScene.Do("call NavigationController._Window 0", "click ModuleListItem(Clone)#" + m + "/GoSlidesBtn");
        Player.Run(0.1);                                   // the rows number themselves
        // The current clip is noted before the slide is clicked, so a slide with audio can be
        // waited on until its own clip replaces it. An empty SlideAudioClipString means no audio,
        // and then there is no wait.
        AudioClip clip = TimelineEditor.tle.a_src.clip;
        TestScene.Do("click SlideListItem(Clone)#" + s);
        CourseModuleSlide slide = FileManager.fm.dataSet.courseModule[m].ModuleSlides[s];
        if (slide.SlideAudioClipString != "") TestScene.RunUntil(() => TimelineEditor.tle.a_src.clip != clip);   // its audio is read
        return slide;
    }

    /// <summary>The texts of the text elements on the editor's slide canvas.</summary>
    public static string[] CanvasTexts()
    {
        // Walks the canvas element container's children in order and keeps those with a
        // SlideTextElement, returning their shown text. Image elements are skipped.
        return FileManager.fm.GetComponent<SlideElementsController>().scc.GetElementContainer().Cast<Transform>()
            .Select(t => t.GetComponent<SlideTextElement>()).Where(e => e != null).Select(e => e.textInputContainer.textComponent.text).ToArray();
    }

    public static string Text(string target) { return Player.Resolve(target).GetComponent<Text>().text; }

    /// <summary>A 16-bit mono WAV of the given length.</summary>
    public static string Wav(string path, int seconds)
    {
        // The file holds 8000 samples a second for the given seconds, at 2 bytes each, so the data
        // chunk is 2 × n bytes. For 2 seconds, n is 16000, the data is 32000 bytes and the RIFF
        // size is 36 + 32000 = 32036.
        int rate = 8000, n = rate * seconds;
        using (var w = new BinaryWriter(File.Create(path)))
        {
            // The header follows the standard PCM WAV layout. It gives the RIFF size, then a
            // 16-byte fmt chunk with format 1 and one channel, then the rate, a byte rate of 2 ×
            // rate, a block align of 2 and 16 bits per sample, then the data chunk size.
            w.Write("RIFF"u8); w.Write(36 + 2 * n); w.Write("WAVEfmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1);
            w.Write(rate); w.Write(2 * rate); w.Write((short)2); w.Write((short)16); w.Write("data"u8); w.Write(2 * n);
            // Each sample follows a sine of amplitude 8000 with a period of about 63 samples,
            // roughly 127 Hz at this rate, which gives the waveform something to draw.
            for (int i = 0; i < n; i++) w.Write((short)(8000 * Math.Sin(i / 10.0)));
        }
        return path;
    }
}

public class EditorTimelineTests
{
    [Fact]
    public void E8_AudioKeyframesCopyPasteAndPlay()
    {
        string dir = EditorCourse.Open();
        CourseModuleSlide slide = EditorCourse.Slide(0, 0);
        // Typing 5 in the time input sets the slide's duration to 5 seconds.
        TestScene.Do("type TimelineEditor/TimeInput 5");
        Assert.Equal(5, slide.SlideDuration);

        Player.Enqueue("pick " + EditorCourse.Wav(Path.Combine(TestScene.Dir, "two.wav"), 2));
        TestScene.Do("click TimelineEditor/LoadAudio");
        // Loading the two-second clip replaces that duration with the clip's length. It also
        // copies the file into the course's audio folder and stores it by that relative path.
        Assert.True(TestScene.RunUntil(() => slide.SlideDuration == 2));
        Assert.Equal("/audio/two.wav", slide.SlideAudioClipString);
        Assert.True(File.Exists(dir + "/audio/two.wav"));
        Assert.Equal("0:02 min", EditorCourse.Text("TimelineEditor.clip_Total_Time"));
        RawImage wave = Player.Resolve("TimelineEditor.wave_RawImg").GetComponent<RawImage>();
        // The waveform texture is 2048 wide. Decoding it as PNG and finding more than two distinct
        // byte values shows a drawn wave rather than a blank image.
        Assert.True(TestScene.RunUntil(() => wave.texture != null && wave.texture.width == 2048, 1));       // the waveform
        Assert.True(StbImageSharp.ImageResult.FromMemory(((Texture2D)wave.texture).EncodeToPNG()).Data.Distinct().Count() > 2);   // drawn: not black on black

        // a keyframe at 1 s with a text element of its own, copied and pasted at 1.5 s
        string scrub = "set TimelineEditor/Scrubber/Scrubber(Clone) ";
        // Scrubber values are fractions of the 2-second slide: 0.5 puts the new keyframe at 1 s,
        // and 0.75 pastes the copy at 1.5 s. The text element added to keyframe 1 is copied with
        // it, so the pasted keyframe holds "New Text Element 0".
        TestScene.Do(scrub + "0.5", "click TimelineEditor/AddEvent", "call SlideElementsController.AddNewElement 0",
            "pointer down Events/EventNode(Clone)#1", "pointer up Events/EventNode(Clone)#1", "key LeftControl C", scrub + "0.75", "key LeftControl V");
        Assert.Equal(new[] { 0f, 1f, 1.5f }, slide.CourseSlideEventNode.Select(n => n._timePos));
        // Keyframes stay sorted by time, and their IDs follow their positions, 0 to 2.
        Assert.Equal(new[] { 0, 1, 2 }, slide.CourseSlideEventNode.Select(n => n._EventID));
        Assert.Equal("New Text Element 0", slide.CourseSlideEventNode[2].courseSlideElement[0].courseSlideElementText.textString);
        Assert.Equal("3  <color=grey>Event Nodes</color>", EditorCourse.Text("TimelineEditor.event_Count_Txt"));

        // playing moves through the keyframes and shows their elements
        TestScene.Do("click TimelineEditor/StopClip", "click TimelineEditor/PlayClip");
        Assert.Equal(new[] { "Welcome to Workplace Safety Basics" }, EditorCourse.CanvasTexts());
        Assert.True(TestScene.RunUntil(() => TimelineEditor.tle.ActiveNode == 1, 3));
        Player.Frame();
        Assert.Equal(new[] { "New Text Element 0" }, EditorCourse.CanvasTexts());
        Assert.True(TestScene.RunUntil(() => TimelineEditor.tle.ActiveNode == 2, 3));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Timeline_MovedKeyframeIsSortedByTimeAndRenumbered()
    {
        EditorCourse.Open();
        CourseModuleSlide slide = EditorCourse.Slide(0, 3);               // "Three steps": 6 s, keyframes at 0, 2 and 4 s
        CourseSlideEventNode third = slide.CourseSlideEventNode[2];
        // Marker values are fractions of the 6-second slide, so 0.1 is 0.6 s. The moved keyframe
        // is sorted in before the one at 2 s and renumbered, and the same object now sits at index
        // 1.
        TestScene.Do("set Events/EventNode(Clone)#2 0.1");                // its marker dragged to 0.6 s
        Assert.Equal(new[] { 0f, 0.6f, 2f }, slide.CourseSlideEventNode.Select(n => (float)Math.Round(n._timePos, 3)));
        Assert.Equal(new[] { 0, 1, 2 }, slide.CourseSlideEventNode.Select(n => n._EventID));
        Assert.Same(third, slide.CourseSlideEventNode[1]);
        // The markers follow the new order as well: 0, then 0.1, then 2 / 6 = 1/3.
        Assert.Equal(new[] { 0, 0.1f, 1 / 3f }, Player.Resolve("TimelineEditor.event_Holder").transform.Cast<Transform>().Select(t => t.GetComponent<Slider>().value));

        // Marker 1 is now the moved keyframe. Deleting it leaves the keyframes at 0 and 2 s,
        // renumbered 0 and 1.
        TestScene.Do("pointer down Events/EventNode(Clone)#1", "pointer up Events/EventNode(Clone)#1", "key Delete");
        Assert.Equal(new[] { 0f, 2f }, slide.CourseSlideEventNode.Select(n => n._timePos));
        Assert.Equal(new[] { 0, 1 }, slide.CourseSlideEventNode.Select(n => n._EventID));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Timeline_ActiveKeyframeIsTheLastStartedAtTheTime()
    {
        EditorCourse.Open();
        CourseModuleSlide slide = EditorCourse.Slide(0, 3);
        // Worked through against the 6-second slide with keyframes at 0, 2 and 4 s. 0.3 is 1.8 s,
        // still keyframe 0. 0.34 is 2.04 s, just past 2 s, so keyframe 1. 0.6 is 3.6 s, still
        // keyframe 1. 0.7 is 4.2 s, keyframe 2. Going back to 0 gives keyframe 0. The canvas must
        // show that keyframe's first text each time.
        foreach (var (at, node) in new[] { (0.3f, 0), (0.34f, 1), (0.6f, 1), (0.7f, 2), (0f, 0) })
        {
            TestScene.Do("set TimelineEditor/Scrubber/Slider " + at);
            Assert.Equal(node, TimelineEditor.tle.ActiveNode);
            Assert.Equal(slide.CourseSlideEventNode[node].courseSlideElement[0].courseSlideElementText.textString, EditorCourse.CanvasTexts()[0]);
        }
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Timeline_OneFinalTestPerModuleAndReviewQuestions()
    {
        EditorCourse.Open();
        CourseModuleSlide slide = EditorCourse.Slide(1, 0);               // module 2 already has its final test (slide 3)
        // Module 2 already has its final test, so turning the option on for another of its slides
        // is refused in the data, and the toggle is set back off.
        TestScene.Do("set TestSettings/FinalTest on");
        Assert.False(slide.courseModuleSlideTestSettings.isFinalTest);
        Assert.False(Player.Resolve("TestSettings/FinalTest").GetComponent<Toggle>().isOn);

        // Choosing the second row in the question selector stores QuestionID 1, which is shown
        // one-based as review question 2.
        TestScene.Do("set TestSettings/TestQuestion on", "click TestSettings/SelectQuestion", "click TestQuestionSelectorItem(Clone)#1", "click QuestionSelection/Confirm");
        Assert.True(slide.courseModuleSlideTestSettings.isTestQuestion);
        Assert.Equal(1, slide.courseModuleSlideTestSettings.QuestionID);
        Assert.Equal("Assigned Review Question: 2", EditorCourse.Text("TimelineEditor.testQuestionIDTxt"));

        TestScene.Do("click SlideListItem(Clone)#2");                    // slide 3, the final test: its question count and pass mark
        // A pass mark of 150 is capped at 100. The question count only has to come out at 1 or
        // more.
        TestScene.Do("type TestSettings/QuestionCount 1", "type TestSettings/PercentRequired 150");
        CourseModuleSlideTestSettings final = FileManager.fm.dataSet.courseModule[1].ModuleSlides[2].courseModuleSlideTestSettings;
        Assert.Equal((true, 100), (final.isFinalTest, final.ScorePercentageRequirement));
        Assert.True(final.QuestionCount >= 1);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Timeline_SlideOfAModuleWithoutTestQuestionsOpens()
    {
        EditorCourse.Open();
        Player.Run(0.35);
        // A fourth module with one slide is added and its slide opened. Module index 3 has no test
        // questions, so the question count field and the total must both read zero without errors.
        TestScene.Do("call NavigationController._Window 0", "click CourseModules/AddModule", "click ModuleListItem(Clone)#3/GoSlidesBtn", "click ModuleSlides/AddSlide");
        Player.Run(0.1);
        TestScene.Do("click SlideListItem(Clone)#0");
        Assert.Equal(3, TimelineEditor.tle.editingModuleID);                 // the course has test questions for modules 1-3 only
        Assert.Equal("0", Player.Resolve("TestSettings/QuestionCount").GetComponent<InputField>().text);
        Assert.Equal("[ 0 ]  Total Questions", EditorCourse.Text("TimelineEditor.standardQuestionCountText"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E8_UnreadableAudioNoQuestionPickedAndCountWithoutTestModule()
    {
        EditorCourse.Open();
        CourseModuleSlide slide = EditorCourse.Slide(0, 0);
        // A text file named .wav is picked. Within a second the slide must neither take it as
        // audio nor log an error.
        File.WriteAllText(Path.Combine(TestScene.Dir, "bad.wav"), "not a sound");
        Player.Enqueue("pick " + Path.Combine(TestScene.Dir, "bad.wav"));
        TestScene.Do("click TimelineEditor/LoadAudio");
        Assert.False(TestScene.RunUntil(() => slide.SlideAudioClipString != "" || Player.Errors.Count > 0, 1));   // not taken
        // Passing -1 stands for no question picked, and it must not log an error.
        TestScene.Do("call TimelineEditor.UpdateSelectedQuestion -1");                                               // none picked
        TestScene.Do("call NavigationController._Window 0", "click CourseModules/AddModule", "click ModuleListItem(Clone)#3/GoSlidesBtn", "click ModuleSlides/AddSlide");
        Player.Run(0.1);
        // Typing 2 for the new module's slide must store 0 rather than 2.
        TestScene.Do("click SlideListItem(Clone)#0", "type TestSettings/QuestionCount 2");   // the course has no test questions for module 4
        Assert.Equal(0, FileManager.fm.dataSet.courseModule[3].ModuleSlides[0].courseModuleSlideTestSettings.QuestionCount);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Timeline_VideoLengthAndBundleLinkPerPlatform()
    {
        string dir = EditorCourse.Open();
        CourseModuleSlide slide = EditorCourse.Slide(0, 0);
        Player.Enqueue("pick " + dir + "/videos/intro.mp4");
        // Loading the 4-second video sets the slide's duration to its length and stores the file
        // by its path inside the course.
        TestScene.Do("click TimelineEditor/LoadVideo");
        Assert.True(TestScene.RunUntil(() => slide.SlideDuration == 4));
        Assert.Equal("/videos/intro.mp4", slide.SlideVideoClipString);
        Assert.Equal("0:04 min", EditorCourse.Text("TimelineEditor.clip_Total_Time"));

        // The slide keeps one bundle entry per platform. Choosing android and a bundle asset fills
        // only the fourth entry and leaves the others empty.
        TestScene.Do("click BundleSettings/Open", "click BundleSelection/Platform android");
        Player.Enqueue("pick " + dir + "/Assets/safety_scene.bundle");
        TestScene.Do("click BundleSelection/SelectBundle", "click BundleAssetSelectorItem(Clone)#1", "click BundleSelection/Confirm");
        Assert.Equal(new[] { "", "", "", "/Assets/safety_scene.bundle" }, slide.courseModuleSlideBundleData.Select(b => b.SlideBundleString));
        Assert.Equal(new[] { "", "", "", "HazardSign" }, slide.courseModuleSlideBundleData.Select(b => b.SlideBundleAssetNameString));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E15_PreviewPlaysTheOpenCourseAndStops()
    {
        EditorCourse.Open();
        // Play opens the playback panel at index 9 and leaves editor mode, and the module menu
        // lists the course's first module.
        TestScene.Do("click EditorUI/Toolbar/Play");
        Assert.True(ViewController.vc.getUIPanel(9).activeSelf);
        Assert.False(FileManager.fm.isEditorMode);
        Assert.Equal("Introduction", Player.Resolve("ModuleMenuItem(Clone)/nameTxt").GetComponent<Text>().text);

        TestScene.Do("click ModuleMenuItem(Clone)");                      // the editor marks every slide seen: the index opens
        Assert.True(TestScene.RunUntil(() => UnityEngine.Object.FindObjectOfType<PlaybackToolbarController>().IndexViewObj.activeInHierarchy, 2));
        TestScene.Do("click IndexMenuItem(Clone)");
        // The slide counter reads current over total. The first of five slides must appear within
        // 2 s along with its text, and after its 3 seconds the counter moves to the second.
        Text count = Player.Resolve("PlaybackView/Toolbar/SlideCount/Text").GetComponent<Text>();
        Assert.True(TestScene.RunUntil(() => count.text == "1 / 5", 2));
        Player.Frame();
        string[] shown = Player.Resolve("PlaybackView/SlideView/SlideCanvas/Elements").GetComponentsInChildren<SlideTextElement>().Select(e => e.textInputContainer.text).ToArray();
        Assert.Equal(new[] { "Welcome to Workplace Safety Basics" }, shown);
        Assert.True(TestScene.RunUntil(() => count.text == "2 / 5", 5));  // the 3-second slide ends, the next one plays

        // Quit returns to editor mode and closes the playback panel.
        TestScene.Do("click PlaybackView/Toolbar/Quit");
        Assert.True(FileManager.fm.isEditorMode);
        Assert.False(ViewController.vc.getUIPanel(9).activeSelf);
        Assert.False(File.Exists(Application.persistentDataPath + "\\IBTqueue"));   // no progress was sent or queued
        Assert.Empty(Player.Errors);
    }
}
