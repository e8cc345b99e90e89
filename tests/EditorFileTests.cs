// The authoring tool's course file (example editor): new, save as, close, open and the unsaved-changes dialog (E1),
// undo and redo (E2), file information (E5); the file round trip and the undo steps they rest on.
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorFileTests
{
    /// <summary>
    /// A shortcut to the file manager's shared instance, which holds the open course's data set,
    /// its file state and its undo history.
    /// </summary>
    static FileManager Fm { get { return FileManager.fm; } }

    /// <summary>A menu command; the menus take the next one 0.3 s later.</summary>
    internal static void Menu(string command, string dialogAnswer = null)
    {
        // The answer is queued before the command runs, so a file picker or dialog that the
        // command opens takes it.
        if (dialogAnswer != null) Player.Enqueue(dialogAnswer);
        Player.Execute("call NavigationController." + command);
        // 0.4 s of play time is more than the menus' 0.3 s gap, so the next Menu call is accepted.
        Player.Run(0.4);
    }

    /// <summary>A new course with one module added in the Course Modules window.</summary>
    static void NewCourseWithModule()
    {
        TestScene.Build("editor");
        Menu("_File 0");
        Menu("_Window 0");
        TestScene.Do("click AddModule");
        Player.Run(0.2);
    }

    static string Xml<T>(T data)
    {
        // Serialises the whole object tree to XML, so two data sets can be compared as strings
        // covering every serialised field at once.
        var w = new StringWriter();
        new XmlSerializer(typeof(T)).Serialize(w, data);
        return w.ToString();
    }

    static string Text(string path) { return Player.Resolve(path).GetComponent<Text>().text; }

    [Fact]
    public void E1_SaveAsThenOpenReadsTheCourseBack()
    {
        NewCourseWithModule();
        string folder = Path.Combine(TestScene.Dir, "course");
        // Save As with the picked folder writes manifest.xc and creates the images, audio, videos
        // and Assets folders inside it.
        Menu("_File 3", "pick " + folder);
        Assert.True(File.Exists(Path.Combine(folder, "manifest.xc")));
        Assert.All(new[] { "images", "audio", "videos", "Assets" }, d => Assert.True(Directory.Exists(Path.Combine(folder, d))));
        // The modules are captured as XML before closing. The reopened course is then compared
        // with what was saved rather than with objects that stayed in memory.
        string modules = Xml(Fm.dataSet.courseModule);

        Menu("_File 4");
        Assert.False(Fm.activeFile);
        Assert.False(Player.Resolve("Toolbar/Save").GetComponent<Button>().interactable);
        Menu("_File 1", "pick " + folder);
        Assert.True(Fm.activeFile);
        Assert.Equal(modules, Xml(Fm.dataSet.courseModule));
        // Opening counts as one, so a course opened once after being saved reads 1.
        Assert.Equal(1, Fm.dataSet.fileData.FileOpenedCount);
        Assert.True(Player.Resolve("Toolbar/Save").GetComponent<Button>().interactable);
        Menu("_Window 0");
        Assert.Equal("New Untitled Module 1", Text("ModuleListItem(Clone)/module_Name"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E1_UnsavedChangesAskThroughTheDialogWindow()
    {
        NewCourseWithModule();
        Menu("_File 4");
        // Closing with unsaved changes raises the dialog instead of closing.
        Assert.Equal("Unsaved Changes", Text("Dialog/dialogTitle"));
        TestScene.Do("click Dialog/Cancel");
        Assert.True(Fm.activeFile);
        Assert.False(ViewController.vc.getUIPanel(6).activeSelf);

        Menu("_File 4");
        string folder = Path.Combine(TestScene.Dir, "saved");
        Player.Enqueue("pick " + folder);
        TestScene.Do("click Dialog/Save");                 // no folder yet: save as, then close
        Assert.True(File.Exists(Path.Combine(folder, "manifest.xc")));
        Assert.False(Fm.activeFile);

        // The reopened course gets a second module that is never saved. New then asks, and Don't
        // Save starts an empty "Untitled" course while the file on disk keeps the saved module.
        Menu("_File 1", "pick " + folder);
        Menu("_Window 0");
        TestScene.Do("click AddModule");
        Menu("_File 0");
        TestScene.Do("click Dialog/DontSave");
        Assert.Empty(Fm.dataSet.courseModule);
        Assert.Equal("Untitled", Fm.currentFileName);
        Assert.Contains("<CourseModuleName>New Untitled Module 1</CourseModuleName>", File.ReadAllText(Path.Combine(folder, "manifest.xc")));
    }

    [Fact]
    public void E1_ClosingOrReplacingTheCourseDropsItsSlideSelection()
    {
        string folder = EditorCourse.Open();
        EditorCourse.Slide(0, 1);
        Player.Run(0.35);
        Menu("_File 4");
        // Closing while a slide is open must disable both Save and Play.
        Assert.False(Player.Resolve("Toolbar/Save").GetComponent<Button>().interactable || Player.Resolve("Toolbar/Play").GetComponent<Button>().interactable);
        Menu("_File 1", "pick " + folder);
        // After reopening and opening a slide again, New must replace the course and clear the
        // slide selection, so no slide of the old course stays selected.
        EditorCourse.Slide(0, 1);
        Player.Run(0.35);
        Menu("_File 0");
        Assert.Empty(Fm.dataSet.courseModule);
        Assert.False(FileManager.fm.GetComponent<SlideController>().hasSelectedSlide());
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E1_OpeningAFolderWithoutACourseFileShowsAnError()
    {
        TestScene.Build("editor");
        string empty = Path.Combine(TestScene.Dir, "empty");
        Directory.CreateDirectory(empty);
        // An empty folder has no manifest.xc, so nothing opens and the dialog shows an error, with
        // its Cancel button labelled OK.
        Menu("_File 1", "pick " + empty);
        Assert.False(Fm.activeFile);
        Assert.Equal("Error", Text("Dialog/statusDialog"));
        Assert.Equal("OK", Text("Dialog/Cancel/Label"));
    }

    [Fact]
    public void E1_TheFileRoundTripKeepsEveryPartOfTheCourse()
    {
        TestScene.Build("editor");
        Menu("_File 0");
        // Each part of the data set gets non-default values: the course name and a resource, a
        // module with a slide, a keyframe with an element, test settings, and a test module with a
        // question and two answers. The XML comparison therefore covers each of them.
        DataSet d = Fm.dataSet;
        d.courseGeneralData.CourseName = "Fire Safety";
        d.courseGeneralData.CourseResourceData.Add(new CourseResourcesData { CourseResourceName = "Manual", CourseResourceURL = "http://docs.example/m.pdf" });
        var slide = new CourseModuleSlide { SlideName = "Welcome", SlideDuration = 12.5f, SlideAudioClipString = "/audio/a.wav" };
        var node = new CourseSlideEventNode { _timePos = 3f };
        node.courseSlideElement.Add(new CourseSlideElement { _ElementType = 1 });
        slide.CourseSlideEventNode.Add(node);
        slide.courseModuleSlideTestSettings.isTestQuestion = true;
        slide.courseModuleSlideTestSettings.QuestionID = 1;
        var module = new CourseModule { CourseModuleName = "Intro", ModuleType = 2 };
        module.ModuleSlides.Add(slide);
        d.courseModule.Add(module);
        var question = new CourseTestItem { TestItemName = "Q1", Question = "Colour?", isMandatory = true };
        question.CourseTestItemAnswer.Add(new CourseTestItemAnswer { Answer = "Red", CorrectAnswer = true });
        question.CourseTestItemAnswer.Add(new CourseTestItemAnswer { AnswerID = 1, Answer = "Enter Answer", FITB = true });
        var test = new CourseTestModule { TestModuleName = "Quiz" };
        test.CourseTestItem.Add(question);
        d.courseTestModule.Add(test);
        string folder = Path.Combine(TestScene.Dir, "course");
        Menu("_File 3", "pick " + folder);
        string saved = Xml(Fm.dataSet);

        Menu("_File 4");
        Menu("_File 1", "pick " + Path.Combine(folder, "manifest.xc"));    // the course file itself opens its folder
        // Opening raises FileOpenedCount by one, so that one is taken back before comparing with
        // the XML captured at save time.
        Fm.dataSet.fileData.FileOpenedCount--;
        Assert.Equal(saved, Xml(Fm.dataSet));
        Assert.Equal(folder, Fm.projectSettings.PathLoaded);
    }

    [Fact]
    public void E2_UndoRestoresTheCourseAndRefreshesTheListRedoReappliesIt()
    {
        NewCourseWithModule();
        // A second module makes two undoable steps, so one undo leaves one module rather than
        // none.
        TestScene.Do("click AddModule");
        Player.Run(0.2);
        Assert.Equal(2, Fm.dataSet.courseModule.Count);

        // Undo must both restore the data and rebuild the module list, which then shows one row.
        Menu("_Edit 0");
        Assert.Single(Fm.dataSet.courseModule);
        Assert.Equal(1, Player.Resolve("ModuleList/Viewport/Content").transform.childCount);
        Assert.True(Fm.CanRedo());

        // Redo reapplies the add: the list shows two rows again and nothing is left to redo.
        Menu("_Edit 1");
        Assert.Equal(2, Fm.dataSet.courseModule.Count);
        Assert.Equal(2, Player.Resolve("ModuleList/Viewport/Content").transform.childCount);
        Assert.False(Fm.CanRedo());
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E2_UndoStepsEndAtTheOpenedCourseAndANewEditDropsRedo()
    {
        NewCourseWithModule();
        // Undoing the only module returns to the course as created, the first undo step, so
        // CanUndo turns false.
        Menu("_Edit 0");
        Assert.Empty(Fm.dataSet.courseModule);
        Assert.False(Fm.CanUndo());
        Menu("_Edit 0");                                    // nothing more to undo: the course stays
        Assert.Empty(Fm.dataSet.courseModule);

        // A new edit after an undo drops the redo step.
        TestScene.Do("click AddModule");
        Player.Run(0.2);
        Assert.False(Fm.CanRedo());
        Assert.True(Fm.CanUndo());

        Menu("_File 3", "pick " + Path.Combine(TestScene.Dir, "course"));
        // Closing a saved course also clears the undo history.
        Menu("_File 4");                                    // saved: no question
        Assert.False(Fm.activeFile);
        Assert.False(Fm.CanUndo());
    }

    [Fact]
    public void E5_FileInformationShowsNameVersionDatesAndMachine()
    {
        TestScene.Build("editor");
        Menu("_File 0");
        Menu("_File 3", "pick " + Path.Combine(TestScene.Dir, "FireSafety"));
        Menu("_Window 5");
        FileData f = Fm.dataSet.fileData;
        // Each label is a caption followed by a space and the value, hence EndsWith. The created
        // and modified dates must also parse as dates.
        Assert.EndsWith(" FireSafety", Text("Details/FileName"));
        Assert.EndsWith(" " + Application.version, Text("Details/FileVersion"));
        Assert.True(DateTime.TryParse(f.FileOriginallyCreated, out _) && DateTime.TryParse(f.FileModifiedDate, out _));
        Assert.EndsWith(" " + f.FileOriginallyCreated, Text("Details/Created"));
        Assert.EndsWith(" " + f.FileModifiedDate, Text("Details/Modified"));
        Assert.EndsWith(" " + SystemInfo.deviceName, Text("Details/Machine"));
    }
}
