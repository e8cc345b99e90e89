// The authoring tool's course contents (example editor): course settings (E3), resources (E4), modules (E6), slides
// (E7), test modules (E12), questions and answers (E13); the rules they rest on: a dropped row lands where it was
// dropped, removing or moving a question keeps the slides on their questions, a question has at most 8 answers, an
// item's ID (read as its index by the rows, the forms and the player) is its place in its list after every edit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds a fresh editor scene through NewCourse and drives it with console commands. It
/// then checks both the shared data set and the rows the lists show.
/// </summary>
public class EditorCourseTests
{
    /// <summary>
    /// The getter reads FileManager.fm on every access, so it always reaches the data set of the
    /// scene built last.
    /// </summary>
    static DataSet Data { get { return FileManager.fm.dataSet; } }

    /// <summary>
    /// The scene is rebuilt from scratch and the first File menu entry is run, so no test sees
    /// another test's course.
    /// </summary>
    static void NewCourse()
    {
        TestScene.Build("editor");
        EditorFileTests.Menu("_File 0");
    }

    /// <summary>Console commands, then time for the lists' delayed rebuilds.</summary>
    static void Do(params string[] commands)
    {
        TestScene.Do(commands);
        // Calls that go straight to TestScene.Do, as in the answer loops below, skip this wait and
        // run back to back.
        Player.Run(0.4);
    }

    static string Text(string path) { return Player.Resolve(path).GetComponent<Text>().text; }

    /// <summary>A row (TYPE#N.tGO) dragged by whole rows (100 px each; down is positive here).</summary>
    static void Drag(string row, int places) { Do("pointer drag " + row + " 0 " + (-100 * places)); }

    /// <summary>A course module with slides, opened in the Module Slides window.</summary>
    static void NewModuleSlides(int slides)
    {
        NewCourse();
        EditorFileTests.Menu("_Window 0");
        Do("click AddModule");
        // With one module there is one row, so the row path needs no #N index.
        Do("call ModuleListItem.GoSlidesBtn");
        // The tests below expect the slides to be named by their count, as "New Untitled Slide 3"
        // for the third.
        for (int i = 0; i < slides; i++) Do("click AddSlide");
    }

    /// <summary>A test module with questions, opened in the Test Questions window.</summary>
    static void NewTestQuestions(int questions)
    {
        NewCourse();
        EditorFileTests.Menu("_Window 6");
        Do("click AddTestModule");
        Do("call TestModuleListItem.GoQuestionsBtn");
        for (int i = 0; i < questions; i++) Do("click AddQuestion");
    }

    /// <summary>
    /// Like Data, this is re-read on each use, so it follows the live question list after every
    /// edit.
    /// </summary>
    static CourseTestItem Question { get { return Data.courseTestModule[0].CourseTestItem[0]; } }

    /// <summary>In the open list the first row is duplicated and the copy (row #count) dragged to the top, then the first
    /// row is removed; after each round, with the lists closed (no row renumbers the items), its edits are undone and
    /// redone: every step holds each item's ID at its place.</summary>
    static void IdsStayPlaces(string row, string what, int count, Action open, Func<IEnumerable<int>> ids)
    {
        // With count rows (#0 to #count-1), the copy of row #0 becomes row #count. For example,
        // with 2 rows the copy is #2.
        Do("call " + row + "#0.GoBtn", "call " + row + "#0.Duplicate" + what);
        // With count 2, the drag offset is -100 * -2 = +200, which lifts the copy two rows to the
        // top.
        Drag(row + "#" + count + ".tGO", -count);
        // The duplicate and the move make two edits, so two steps are undone and redone.
        UndoRedoClosed(2, ids);
        // UndoRedoClosed leaves window 5 open, so the list is reopened before its rows can be
        // called again.
        open();
        Do("call " + row + "#0.GoBtn", "call " + row + "#0.Delete" + what);  // selecting a slide or question restarts the undo steps
        // The delete is the only edit since selecting a row, so one step is undone and redone.
        UndoRedoClosed(1, ids);
    }

    static void UndoRedoClosed(int steps, Func<IEnumerable<int>> ids)
    {
        // Window 5 takes the place of the list, so the IDs checked come from undo and redo alone,
        // with no row renumbering them.
        EditorFileTests.Menu("_Window 5");
        // All steps are undone first, then redone one by one; the IDs are checked only after each
        // redo.
        for (int i = 0; i < steps; i++) EditorFileTests.Menu("_Edit 0");
        for (int i = 0; i < steps; i++)
        {
            EditorFileTests.Menu("_Edit 1");
            // The expected sequence is 0 to n-1 for the current count. After redoing the duplicate
            // of 2 items, 3 items must read 0, 1, 2, and after redoing the move they must read the
            // same in list order.
            Assert.Equal(Enumerable.Range(0, ids().Count()), ids());
        }
    }

    [Fact]
    public void E3_CourseSettingsLandInTheCourseDataAndAreSaved()
    {
        NewCourse();
        // The course folder and the header image both live under the test directory.
        string folder = Path.Combine(TestScene.Dir, "course"), png = Path.Combine(TestScene.Dir, "header.png");
        // The menu entry asks for a folder; the queued pick answers it, and the header image is
        // later copied into this folder.
        EditorFileTests.Menu("_File 3", "pick " + folder);
        // The image content is never read back; the test only checks that the file is copied.
        File.WriteAllBytes(png, new byte[] { 137, 80, 78, 71 });
        EditorFileTests.Menu("_Edit 5");
        // The pick is queued before the HeaderImage click opens the file dialog, so the dialog
        // finds its answer waiting.
        Player.Enqueue("pick " + png);
        Do("type CourseSettingsController.if_cn Fire Safety", "type CourseSettingsController.if_cd Basics", "type CourseSettingsController.if_cc 49.99",
            "type CourseSettingsController.if_cid FS-101", "type CourseSettingsController.if_hcol #FF0000", "type CourseSettingsController.if_scol #00FF00",
            "click CourseSettings/HeaderImage", "click CourseSettings/SequentialMode", "click CourseSettings/Save");
        CourseGeneralData g = Data.courseGeneralData;
        // The image is stored by its path relative to the course folder, while the file itself
        // lands in folder/images.
        Assert.Equal(new[] { "Fire Safety", "Basics", "49.99", "FS-101", "#FF0000", "#00FF00", "/images/header.png" },
            new[] { g.CourseName, g.CourseDescription, g.CourseCost, g.CourseIDCode, g.HeaderColorHex, g.SubtitleColorHex, g.CourseHeaderImg });
        Assert.True(g.isSequencialModules);
        Assert.True(File.Exists(Path.Combine(folder, "images", "header.png")));

        // This menu entry writes manifest.xc into the course folder, where the settings appear as
        // elements.
        EditorFileTests.Menu("_File 2");
        string manifest = File.ReadAllText(Path.Combine(folder, "manifest.xc"));
        Assert.Contains("<CourseName>Fire Safety</CourseName>", manifest);
        Assert.Contains("<CourseHeaderImg>/images/header.png</CourseHeaderImg>", manifest);
    }

    [Fact]
    public void E4_ResourcesAreAddedEditedAndRemoved()
    {
        NewCourse();
        EditorFileTests.Menu("_Edit 6");
        // Each resource is entered through its own Add window, giving two rows.
        foreach (string[] r in new[] { new[] { "Manual", "http://docs.example/m.pdf" }, new[] { "Map", "http://docs.example/map.png" } })
            Do("click CourseResources/Add", "type CourseResources.ResourceNameInput " + r[0], "type CourseResources.ResourceURLInput " + r[1], "click AddWindow/Add");
        Assert.Equal(2, Player.Resolve("CourseResources/Resources").transform.childCount);

        // Row #1, the second resource, is renamed; row #0 is then removed, so only the renamed one
        // remains.
        Do("call CourseResourceItem#1.EditBtn", "type CourseResources.EditResourceNameInput Site Map", "click EditWindow/Save");
        Do("call CourseResourceItem#0.RemoveBtn");
        CourseResourcesData left = Assert.Single(Data.courseGeneralData.CourseResourceData);
        Assert.Equal(new[] { "Site Map", "http://docs.example/map.png" }, new[] { left.CourseResourceName, left.CourseResourceURL });
        // The remaining row shows the new name, not just the data.
        Assert.Equal("Site Map", Text("CourseResourceItem(Clone)/ResourceNameText"));
    }

    [Fact]
    public void E6_ModulesAreAddedEditedDuplicatedAndRemoved()
    {
        NewCourse();
        EditorFileTests.Menu("_Window 0");
        Do("click AddModule");
        // The Test choice is stored as ModuleType 1 and turns on the row's test_Obj marker.
        Do("call ModuleListItem.GoBtn", "type ModuleSettingController.moduleName Intro", "type ModuleSettingController.moduleDesc First steps",
            "set ModuleSettingController.moduleType Test", "click ModuleSettings/Save");
        CourseModule m = Data.courseModule[0];
        Assert.Equal(new object[] { "Intro", "First steps", 1 }, new object[] { m.CourseModuleName, m.CourseModuleDescription, m.ModuleType });
        Assert.Equal("Intro", Text("ModuleListItem(Clone)/module_Name"));
        Assert.True(Player.Resolve("ModuleListItem(Clone)/test_Obj").activeSelf);

        // The copy takes the original's name with "Duplicated " in front.
        Do("call ModuleListItem.GoBtn", "call ModuleListItem.DuplicateModule");
        Assert.Equal(new[] { "Intro", "Duplicated Intro" }, Data.courseModule.Select(x => x.CourseModuleName));
        Do("call ModuleListItem#0.GoBtn", "call ModuleListItem#0.DeleteModule");
        Assert.Equal("Duplicated Intro", Assert.Single(Data.courseModule).CourseModuleName);
        // One row is left after the delete, matching the single module.
        Assert.Equal(1, Player.Resolve("ModuleList/Viewport/Content").transform.childCount);
        // The edits are recorded as undo steps.
        Assert.True(FileManager.fm.CanUndo());
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E6_DuplicatedMovedAndRemovedModulesLeaveEachIdAtItsPlace()
    {
        NewCourse();
        EditorFileTests.Menu("_Window 0");
        // IdsStayPlaces needs two modules, so its count is 2.
        Do("click AddModule", "click AddModule");
        IdsStayPlaces("ModuleListItem", "Module", 2, () => EditorFileTests.Menu("_Window 0"), () => Data.courseModule.Select(m => m.CourseModuleID));
    }

    [Fact]
    public void E7_SlidesAreListedWithTheirIconsRenamedDuplicatedAndRemoved()
    {
        NewModuleSlides(2);
        // Only the second slide is renamed, so removing row #0 below leaves "Safety" first and its
        // copy after it.
        Do("call SlideListItem#1.GoBtn", "type SlideSettingController.slideName Safety", "click SlideSettings/Save");
        Do("call SlideListItem#1.GoBtn", "call SlideListItem#1.DuplicateSlide");
        Do("call SlideListItem#0.GoBtn", "call SlideListItem#0.DeleteSlide");
        Assert.Equal(new[] { "Safety", "Duplicated Safety" }, Data.courseModule[0].ModuleSlides.Select(s => s.SlideName));

        CourseModuleSlide slide = Data.courseModule[0].ModuleSlides[0];
        // The fields are set on the data directly; SlideController.Init then rebuilds the rows
        // from them.
        slide.SlideDuration = 75;
        slide.SlideAudioClipString = "/audio/a.wav";
        slide.courseModuleSlideTestSettings.isTestQuestion = true;
        Do("call SlideController.Init");
        SlideListItem row = Player.Resolve("SlideListItem.tGO").GetComponent<SlideListItem>();
        // A duration of 75 shows as "1:15" (1 × 60 + 15). Slide index 0 shows position "1".
        Assert.Equal(new[] { "Safety", "1", "1:15", "1" }, new[] { "slide_Name", "slide_PosTxt", "slide_TimeTxt", "slide_NodesTxt" }.Select(t => row.transform.Find(t).GetComponent<Text>().text));
        // The audio icon is white because an audio path is set; the video icon is not, since no
        // video is set.
        Assert.Equal(Color.white, row.ico_audio.color);
        Assert.NotEqual(Color.white, row.ico_video.color);
        // isTestQuestion turns on the question icon; the final-test icon stays off.
        Assert.True(row.transform.Find("ico_question").gameObject.activeSelf);
        Assert.False(row.transform.Find("ico_finalTest").gameObject.activeSelf);
    }

    [Fact]
    public void E7_DuplicatedMovedAndRemovedSlidesLeaveEachIdAtItsPlace()
    {
        NewModuleSlides(2);
        // Window 5 replaces the slide list, so reopening goes through the module list and then its
        // slides.
        IdsStayPlaces("SlideListItem", "Slide", 2, () => { EditorFileTests.Menu("_Window 0"); Do("call ModuleListItem.GoSlidesBtn"); },
            () => Data.courseModule[0].ModuleSlides.Select(x => x.SlideID));
    }

    [Fact]
    public void E12_TestModulesAreAddedRenamedDuplicatedAndRemoved()
    {
        NewCourse();
        EditorFileTests.Menu("_Window 6");
        Do("click AddTestModule");
        Do("call TestModuleListItem.GoBtn", "type TestModuleSettingController.moduleName Final Quiz", "type TestModuleSettingController.moduleDesc All modules",
            "click TestModuleSettings/Save");
        Assert.Equal(new[] { "Final Quiz", "All modules" }, new[] { Data.courseTestModule[0].TestModuleName, Data.courseTestModule[0].TestModuleDescription });
        Assert.Equal("Final Quiz", Text("TestModuleListItem(Clone)/test_module_Name"));

        Do("call TestModuleListItem.GoBtn", "call TestModuleListItem.DuplicateModule");
        Do("call TestModuleListItem#0.GoBtn", "call TestModuleListItem#0.DeleteModule");
        Assert.Equal("Duplicated Final Quiz", Assert.Single(Data.courseTestModule).TestModuleName);
        // The remaining module, formerly second, now shows position "1".
        Assert.Equal("1", Text("TestModuleListItem(Clone)/test_module_PosTxt"));
    }

    [Fact]
    public void E12_DuplicatedMovedAndRemovedTestModulesLeaveEachIdAtItsPlace()
    {
        NewCourse();
        EditorFileTests.Menu("_Window 6");
        Do("click AddTestModule", "click AddTestModule");
        IdsStayPlaces("TestModuleListItem", "Module", 2, () => EditorFileTests.Menu("_Window 6"), () => Data.courseTestModule.Select(m => m.TestModuleID));
    }

    [Fact]
    public void E13_DuplicatedMovedAndRemovedQuestionsLeaveEachIdAtItsPlace()
    {
        NewTestQuestions(2);
        // Question rows use the Slide suffix for their duplicate and delete calls.
        IdsStayPlaces("TestQuestionListItem", "Slide", 2, () => { EditorFileTests.Menu("_Window 6"); Do("call TestModuleListItem.GoQuestionsBtn"); },
            () => Data.courseTestModule[0].CourseTestItem.Select(q => q.TestItemID));
    }

    [Fact]
    public void E13_AQuestionIsWrittenWithFourAnswersOneCorrectAndItsOptions()
    {
        NewTestQuestions(1);
        Do("call TestQuestionListItem.GoBtn", "type TestQuestionSettingController.inp_QuestionItemName Extinguisher",
            "type TestQuestionSettingController.inp_Question What colour is it?", "type TestQuestionSettingController.inp_CorrectResponse Right",
            "click QuestionSettings/AddAnswer", "click QuestionSettings/AddAnswer", "click QuestionSettings/AddAnswer", "click QuestionSettings/AddAnswer");
        string[] answers = { "Red", "Blue", "Green", "Yellow" };
        for (int i = 0; i < 4; i++) TestScene.Do("type TestQuestionAnswerListItem#" + i + ".AnswerInput " + answers[i]);
        // Toggling row #2 marks the third answer, "Green", as the only correct one.
        Do("click TestQuestionAnswerListItem#2.CorrectAnswerToggle", "click QuestionSettings/Mandatory", "click QuestionSettings/AudioLoop", "click QuestionSettings/Save");

        CourseTestItem q = Question;
        Assert.Equal(new[] { "Extinguisher", "What colour is it?", "Right" }, new[] { q.TestItemName, q.Question, q.CorrectResponse });
        Assert.Equal(answers, q.CourseTestItemAnswer.Select(a => a.Answer));
        Assert.Equal(new[] { false, false, true, false }, q.CourseTestItemAnswer.Select(a => a.CorrectAnswer));
        Assert.True(q.isMandatory && q.TestQuestionAudioLoop);
        Assert.Equal("4", Text("TestQuestionListItem(Clone)/answerCountText"));

        // AddTrueFalse adds "True" and "False" at indexes 4 and 5. AddFillIn adds a seventh answer
        // at index 6, which is both fill-in and correct.
        Do("call TestQuestionListItem.GoBtn", "click QuestionSettings/AddTrueFalse", "click QuestionSettings/AddFillIn");
        Assert.Equal(new[] { "True", "False", "Enter Answer" }, q.CourseTestItemAnswer.Skip(4).Select(a => a.Answer));
        Assert.True(q.CourseTestItemAnswer[6].FITB && q.CourseTestItemAnswer[6].CorrectAnswer);
        // The path matches the first answer row, so "Red" is removed. The six answers left are
        // renumbered 0 to 5, with "Blue" first.
        Do("click AnswerContainer/TestQuestionAnswerListItem(Clone)/Delete");
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, q.CourseTestItemAnswer.Select(a => a.AnswerID));
        Assert.Equal("Blue", q.CourseTestItemAnswer[0].Answer);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E13_AQuestionTakesAtMostEightAnswers()
    {
        NewTestQuestions(1);
        Do("call TestQuestionListItem.GoBtn");
        // Nine clicks are sent without waiting; the ninth is refused and the button turns off at
        // eight.
        for (int i = 0; i < 9; i++) TestScene.Do("click QuestionSettings/AddAnswer");
        Assert.Equal(8, Question.CourseTestItemAnswer.Count);
        Assert.False(Player.Resolve("QuestionSettings/AddAnswer").GetComponent<Button>().interactable);
    }

    [Fact]
    public void E13_RemovingOrMovingAQuestionKeepsTheSlidesOnTheirQuestions()
    {
        NewTestQuestions(3);
        // This module's three slides point at questions 0, 1 and 2 by QuestionID and are added
        // straight to the data.
        var module = new CourseModule();
        for (int i = 0; i < 3; i++)
        {
            var s = new CourseModuleSlide();
            s.courseModuleSlideTestSettings.isTestQuestion = true;
            s.courseModuleSlideTestSettings.QuestionID = i;
            module.ModuleSlides.Add(s);
        }
        Data.courseModule.Add(module);
        Do("call TestQuestionListItem#1.GoBtn", "call TestQuestionListItem#1.GoBtn", "call TestQuestionListItem#1.DeleteSlide");  // a second click keeps it selected
        Assert.Equal(new[] { "New Untitled Test Question 1", "New Untitled Test Question 3" }, Data.courseTestModule[0].CourseTestItem.Select(q => q.TestItemName));
        // After question 2 at index 1 is removed, the first slide keeps 0 and the third moves from
        // 2 to 1. The second slide's value is not checked.
        Assert.Equal(0, module.ModuleSlides[0].courseModuleSlideTestSettings.QuestionID);
        Assert.Equal(1, module.ModuleSlides[2].courseModuleSlideTestSettings.QuestionID);

        Drag("TestQuestionListItem#1.tGO", -1);  // question 3 to the top: its slide follows it, question 1's slide too
        // Only [Q1, Q3] are left, so lifting row #1 one place puts Q3 first. The third slide's ID
        // goes from 1 to 0, and the first slide's from 0 to 1.
        Assert.Equal(1, module.ModuleSlides[0].courseModuleSlideTestSettings.QuestionID);
        Assert.Equal(0, module.ModuleSlides[2].courseModuleSlideTestSettings.QuestionID);
    }

    [Fact]
    public void ReorderLists_MoveTheDroppedRowToWhereItWasDropped()
    {
        NewModuleSlides(3);
        // Row #2 is lifted two places, so slides 1, 2, 3 become 3, 1, 2.
        Drag("SlideListItem#2.tGO", -2);
        // Each slide is identified by the number at the end of its name.
        Assert.Equal(new[] { 3, 1, 2 }, Data.courseModule[0].ModuleSlides.Select(s => int.Parse(s.SlideName.Split(' ').Last())));
        Assert.Equal("New Untitled Slide 3", Text("SlideListItem(Clone)/slide_Name"));

        EditorFileTests.Menu("_Window 0");
        // The module from NewModuleSlides plus these two make modules 1, 2 and 3; dropping row #0
        // two places down moves module 1 to the end.
        Do("click AddModule", "click AddModule");
        Drag("ModuleListItem#0.tGO", 2);
        Assert.Equal(new[] { "New Untitled Module 2", "New Untitled Module 3", "New Untitled Module 1" }, Data.courseModule.Select(m => m.CourseModuleName));

        EditorFileTests.Menu("_Window 6");
        Do("click AddTestModule", "click AddTestModule");
        Drag("TestModuleListItem#1.tGO", -1);
        Assert.Equal("New Untitled Test Module 2", Data.courseTestModule[0].TestModuleName);
        // The questions go to the test module now first, "New Untitled Test Module 2"; dropping
        // row #0 one place down swaps the two questions.
        Do("call TestModuleListItem.GoQuestionsBtn", "click AddQuestion", "click AddQuestion");
        Drag("TestQuestionListItem#0.tGO", 1);
        Assert.Equal(new[] { "New Untitled Test Question 2", "New Untitled Test Question 1" }, Data.courseTestModule[0].CourseTestItem.Select(q => q.TestItemName));
        Assert.Empty(Player.Errors);
    }
}
