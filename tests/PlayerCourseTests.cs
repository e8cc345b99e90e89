// The course player (example player) against the web service stand-in: the module menu (P10), playing a module (P11),
// the slide index and resume (P12), review questions (P13), tests (P14), help and feedback (P15), the demo account's
// tools (P16); the rules they rest on: module unlocking, resuming at the saved page, scoring, the question draw.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerCourseTests : WithService
{
    /// <summary>
    /// Each constant is an email and a password joined by one space, which Open splits. The first
    /// account has module 1 complete and module 2 saved at page 2. The second account is the demo
    /// account: it has the demo tools and its final test is disabled.
    /// </summary>
    internal const string Alice = "alice.martin@welvozo.org Safety2024!", Dana = "dana.demo@welvozo.org DemoOnly1";

    /// <summary>
    /// These accessors read the live singletons on every call, so after a relaunch they point at
    /// the new scene's objects and not at destroyed ones.
    /// </summary>
    internal static PlayBack_Engine P { get { return PlayBack_Engine.p; } }
    internal static PlaybackToolbarController Tbc { get { return P.tbc; } }
    /// <summary>
    /// The menu object is picked by P.isMobile, so the same tests work with the mobile and the
    /// desktop module menu.
    /// </summary>
    internal static ModuleMenuController Menu { get { return (P.isMobile ? P.ModuleMenuMobileObj : P.ModuleMenuObj).GetComponent<ModuleMenuController>(); } }
    /// <summary>
    /// Children of moduleItemHolder without a ModuleMenuItem are dropped, so the count covers
    /// module rows only. The tests wait for it to reach 3, the course's module count.
    /// </summary>
    internal static List<ModuleMenuItem> Items { get { return Menu.moduleItemHolder.Cast<Transform>().Select(t => t.GetComponent<ModuleMenuItem>()).Where(i => i != null).ToList(); } }
    static TestDisplayController Tdc { get { return FileManager.fm.GetComponent<TestDisplayController>(); } }
    /// <summary>
    /// The slide name is read from the toolbar label, so it is the name the user sees, not an
    /// index.
    /// </summary>
    internal static string Slide { get { return Tbc.slideNameText.text; } }

    /// <summary>A user ("EMAIL PASSWORD") logs in and launches course 1001: its module menu.</summary>
    internal static void Launch(string user, params string[] flags)
    {
        // "player" always comes first, and any extra flags, such as "--lab", follow it.
        TestScene.Build(new[] { "player" }.Concat(flags).ToArray());
        Open(user);
    }
    /// <summary>In the built scene: the user logs in and launches course 1001.</summary>
    internal static void Open(string user)
    {
        // login[0] is the email and login[1] the password. Neither may hold a space, because any
        // text after a second space is never typed.
        string[] login = user.Split(' ');
        // Mobile builds name their login fields with a "mobile_" prefix, so the typed field names
        // must match the build.
        string p = FileManager.fm.mobileBuild ? "mobile_" : "";
        TestScene.Do("type IBT_Engine." + p + "IF_username " + login[0], "type IBT_Engine." + p + "IF_password " + login[1], "call IBT_Engine.DebugLogin");
        // The course can only be launched once the dashboard has listed an enrolled course item.
        Assert.True(TestScene.RunUntil(() => UnityEngine.Object.FindObjectOfType<IBT_EnrolledCourseItem>() != null));
        TestScene.Do("call IBT_EnrolledCourseItem.BTN_LaunchCourse");
        // This waits until playback is active and all three module rows exist. It passes 15 as
        // RunUntil's second argument, where most other waits use the default.
        Assert.True(TestScene.RunUntil(() => P.playbackActive && Items.Count == 3, 15));
    }

    /// <summary>Console commands, then a little time for the player's delayed loads.</summary>
    internal static void Do(params string[] commands)
    {
        TestScene.Do(commands);
        // Without this pause, an assertion right after a command could see the scene before the
        // player's delayed loads have run.
        Player.Run(0.3);
    }

    /// <summary>
    /// This uses activeSelf, so an object counts as shown even when a parent is hidden. It checks
    /// the object's own flag only.
    /// </summary>
    internal static bool Field(string typeField) { return Player.Resolve(typeField).activeSelf; }

    /// <summary>
    /// The search covers every user's enrolments on the server side. First throws if no record has
    /// the key. Edits made here before Launch change what the login reply carries.
    /// </summary>
    WebService.ScratchPadRecord Record(int key) { return Service.State.users.SelectMany(u => u.enrolments).SelectMany(e => e.scratchPadRecord).First(r => r.ScratchPadKey == key); }

    /// <summary>A demo tool's commands, then the course's relaunch: a new module menu.</summary>
    static void Relaunch(params string[] commands)
    {
        // Unity's overloaded == makes a destroyed row equal null. The wait therefore ends only
        // after the old menu is torn down and a new one with three rows is built.
        ModuleMenuItem before = Items[0];
        TestScene.Do(commands);
        Assert.True(TestScene.RunUntil(() => before == null && Items.Count == 3, 15));
    }

    static void Answer(params int[] answers)
    {
        // Each value picks an answer key by its index, as in the "#n" form. Do pauses after every
        // click, so each answer's feedback appears before the next one.
        foreach (int a in answers) Do("call AnswerKeyController#" + a + ".SelectAnswerButton");
    }

    [Fact]
    public void P10_ModuleMenuShowsLocksProgressAndResources()
    {
        Launch(Alice);
        Assert.Equal("Workplace Safety Basics", Menu.CourseNameTxt.text);
        // "1 / 3" counts module 1, the only completed one in this account's records.
        Assert.Equal("1 / 3", Menu.modulesCompletedText.text);
        Assert.Equal(new[] { "Introduction", "Hazards", "Final Test" }, Items.Select(i => i.moduleItemName));
        // The final module is locked while module 2 is unfinished. Module 2 is open because it
        // follows a completed module.
        Assert.Equal(new[] { true, true, false }, Items.Select(i => i.GetComponent<Button>().interactable));
        Assert.True(Field("ModuleMenuItem#0.completeObj") && Field("ModuleMenuItem#2.lockedObj") && !Field("ModuleMenuItem#1.lockedObj"));
        Assert.True(Field("ModuleMenuItem#1.preTestButton"));

        Do("pointer enter ModuleMenuItem(Clone)");
        Assert.Equal("What a hazard is and why it matters.", Menu.moduleDescTxt.text);
        Do("click ModuleMenuController.courseResourceButton");
        // Each resource row must hold exactly one Text, or Single throws.
        Assert.Equal(new[] { "Safety handbook", "Hazard report form" }, Menu.courseResourceContainer.GetComponentsInChildren<CourseResourceMenuItem>().Select(r => r.GetComponentsInChildren<Text>().Single().text));
        Do("click CourseResourceMenuItem(Clone)");
        // Player.OpenedUrls records the URLs the player asks to open, so the test checks the
        // request without leaving the scene.
        Assert.Contains("https://webtraining.example/docs/safety-handbook.pdf", Player.OpenedUrls);
        Do("click ModuleMenu/Support");
        // Opening Support must also close the resource view opened just before.
        Assert.True(Menu.courseSupportView.activeSelf);
        Assert.False(Menu.CourseResourceView.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P11_ModulePlaysTimedAudioVideoAndNodeSlidesAndSavesPages()
    {
        Launch(Dana);
        Do("click ModuleMenuItem(Clone)");
        Assert.Equal("Welcome", Slide);
        Assert.Contains("Welcome to Workplace Safety Basics", Player.Show("ViewPanel"));
        // Moving the scrubber to 0.995 of the slide's length makes the timed slide reach its end.
        Do("set ToolbarDesktop/s_Scrubber 0.995");                                     // a timed slide ends...
        Assert.True(TestScene.RunUntil(() => Slide == "Narration"));                    // ...and the next one plays
        Assert.True(P.mp.isOpen);                                                       // slide audio through winmm (MusicPlayer)
        Assert.Equal(2, P.mp.audioLength);
        Assert.True(TestScene.RunUntil(() => Slide == "Safety video"));                 // the audio's end moves on
        Assert.True(TestScene.RunUntil(() => P.isPlaying));
        Do("click ToolbarDesktop/pause_BTN");                                           // pause, scrub to the end, play
        Assert.True(Tbc.play_BTN.activeSelf && !P.isPlaying);
        Do("set ToolbarDesktop/s_Scrubber 0.99", "click ToolbarDesktop/play_BTN");
        Assert.True(TestScene.RunUntil(() => Slide == "Three steps"));
        Assert.Contains("Step 1: Look around", Player.Show("ViewPanel"));               // elements at their node times: 0, 2, 4 s
        Do("set ToolbarDesktop/s_Scrubber 0.5");
        Assert.Contains("Step 2: Think about what could go wrong", Player.Show("ViewPanel"));
        Do("set ToolbarDesktop/s_Scrubber 0.8");
        Assert.Contains("Step 3: Act and report", Player.Show("ViewPanel"));

        // After four slides have been shown, the server record's page reaches 4.
        Assert.True(TestScene.RunUntil(() => Record(9201).PageNumber == 4));
        // Pages are saved once each, in order, and each save was applied. A skipped or repeated
        // save would change this sequence.
        Assert.Equal(new[] { 1, 2, 3, 4 }, Service.State.PageSaves.Where(s => s.ScratchPadKey == 9201 && s.Applied).Select(s => s.PageNumber));
        Do("click ToolbarDesktop/menuHomeButton");                                      // home: the module menu
        Assert.True(Menu.gameObject.activeInHierarchy && !P.isPlaying);
        Do("click ModuleMenu/playbackQuit");                                            // stop: back to the dashboard
        // views[1] is the dashboard view, the one the stop button returns to.
        Assert.True(TestScene.RunUntil(() => IBT_Engine.ibte.views[1].viewObj.activeInHierarchy));
        Assert.False(P.playbackActive);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P12_IndexListsCompletedSlidesAndContinueResumes()
    {
        Launch(Alice);                                                                  // module 2 saved at page 2
        Do("call ModuleMenuItem#1.LoadModule");
        // A saved page past the first opens the slide index with a continue button instead of
        // starting the first slide.
        Assert.True(Tbc.IndexViewObj.activeSelf && Tbc.continueButtonObject.activeSelf);
        IndexMenuItem[] rows = Tbc.IndexMenuItemHolder.GetComponentsInChildren<IndexMenuItem>();
        Assert.Equal(new[] { "Forklift scene", "Hazard signs" }, rows.Select(r => r.slideNameText.text));
        Assert.Equal(new[] { false, true }, rows.Select(r => r.slideButton.interactable));   // a bundle slide is not resumed
        Do("click ToolbarDesktop/IndexViewObj/continueButtonObject");
        Assert.False(Tbc.IndexViewObj.activeSelf);
        Assert.Equal("Hazard signs", Slide);
        // The count "2 / 3" shows that resuming lands on the second slide, the saved page 2.
        Assert.Equal("2 / 3", Tbc.slideCountText.text);
        // Resuming saves the same page again, with ScratchPadKey 9102 as module 2's record.
        Assert.True(TestScene.RunUntil(() => Service.State.PageSaves.Any(s => s.ScratchPadKey == 9102 && s.PageNumber == 2 && s.Applied)));

        Do("click ToolbarDesktop/previous_BTN");                                        // back to the bundle slide
        Assert.True(TestScene.RunUntil(() => Slide == "Forklift scene"));
        Assert.Contains("ForkliftScene(Clone)  bundle asset", Player.Show("ViewPanel"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P13_ReviewQuestionRefusesAWrongAnswerAndTakesTheRightOne()
    {
        Launch(Dana);
        // The client-side record is edited after login and before the module loads, so page 5
        // resumes at slide index 4, the question. Pages count from 1.
        Db.dataStore.scratchPadRecords.scratchPadRecord[0].PageNumber = 5;              // saved at the question
        Do("call ModuleMenuItem#0.LoadModule", "click continueButtonObject");
        Assert.True(TestScene.RunUntil(() => UnityEngine.Object.FindObjectOfType<ReviewQuestionItem>() != null));
        ReviewQuestionItem q = UnityEngine.Object.FindObjectOfType<ReviewQuestionItem>();
        Assert.Equal("What is a hazard?", q.QuestionTextImage.text);
        Assert.True(TestScene.RunUntil(() => P.a_src.isPlaying));                       // the question's audio
        // The clip named "narration" is the question's own audio, checked before any answer is
        // given.
        Assert.Equal("narration", P.a_src.clip.name);

        Answer(0);
        Assert.True(q.IncorrectResponseView.activeSelf && !q.CorrectResponseView.activeSelf);
        // Channel2 shows the feedback audio, so a wrong answer plays "incorrect_a" and later the
        // right answer plays "correct_a".
        Assert.Contains("audio \"incorrect_a\"", Player.Show("Channel2"));
        Do("click TryAgain");
        Answer(1);
        Assert.True(q.CorrectResponseView.activeSelf);
        Assert.Contains("audio \"correct_a\"", Player.Show("Channel2"));
        Do("click Continue");                                                           // the last slide: the module is done
        Assert.True(TestScene.RunUntil(() => Menu.gameObject.activeInHierarchy && Items.Count == 3));
        // Slide index 4 is page 5, the question slide.
        Assert.True(Data.courseModule[0].ModuleSlides[4].SlideCompleted);
        Assert.True(TestScene.RunUntil(() => Record(9201).Completed == 1));
        // Finishing a module with no test saves a test record with pass code "C", and the module's
        // server record is marked Completed.
        Assert.Contains(Service.State.TestRecords, r => r.ScratchPadKey == 9201 && r.PassCode == "C" && r.Applied);
        Assert.Empty(Player.Errors);
    }

    /// <summary>
    /// This is the player's parsed course data. The tests edit it in place to change rules or banks
    /// without a new server reply.
    /// </summary>
    static DataSet Data { get { return FileManager.fm.dataSet; } }

    [Fact]
    public void P14_FinalTestIsScoredSavedAndReviewed()
    {
        // Completing module 2 on the server before login unlocks the final module in the menu.
        Record(9102).Completed = 1;                                                     // Alice has done module 2
        Launch(Alice);
        Do("call ModuleMenuItem#2.LoadModule");
        Assert.Equal("60%", Tdc.BeginPercentRequired.text);
        Do("click Tests/BeginView/Begin");
        // Two of three answers are right: 2 / 3 × 100 is 66.67, shown as 66%. This passes the 60%
        // shown at the start.
        Answer(1, 0, 1);                                                                // right, wrong, right
        Assert.True(TestScene.RunUntil(() => Record(9103).Completed == 1));
        Assert.Equal("PASSED", Tdc.resultTitle.text);
        Assert.Equal("x 100 = 66%", Tdc.FSText.text);
        WebService.TestRecord saved = Service.State.TestRecords.Last();
        // The saved record has key 9103 (the final module), 3 questions asked, 2 correct, pass
        // code "P", and was applied.
        Assert.Equal((9103, 3, 2, "P", true), (saved.ScratchPadKey, saved.Asked, saved.Correct, saved.PassCode, saved.Applied));

        // Passing below 100% leads to a review of the missed questions.
        Do("click Tests/ResultsViews/OK");                                              // passed, not perfect: review
        Assert.Equal("Final Test Review", Tdc.reviewTitle.text);
        Do("click Tests/ReviewView/OK");
        FinalTestQuestionItem review = UnityEngine.Object.FindObjectOfType<FinalTestQuestionItem>();
        Assert.Equal("Final Test Review", review.titleText.text);
        // QuestionData holds one ';'-separated entry per question. Exactly one entry ends in ":0",
        // matching the single wrong answer.
        Assert.Equal(1, saved.QuestionData.Split(';').Count(q => q.EndsWith(":0")));
        Answer(1);                                                                      // the right answer ends the review
        // Answering the review question correctly completes the course and returns to the
        // dashboard.
        Assert.True(TestScene.RunUntil(() => IBT_Engine.ibte.views[1].viewObj.activeInHierarchy));   // the course is complete
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P14_FinalTestDisabledForTheAccountRunsOnlyOnALabMachine()
    {
        // Completing modules 1 and 2 on the server unlocks the final module, so the check reaches
        // the test's own disabled rule.
        foreach (int key in new[] { 9201, 9202 }) Record(key).Completed = 1;             // Dana: FinalTestEnabled false
        Launch(Dana);
        Do("call ModuleMenuItem#2.LoadModule");
        Assert.Equal("Final Test has been disabled. Must complete at a WELVOZO location.", P.remoteTestDisabledNotification.GetComponent<Text>().text);
        Assert.True(P.remoteTestDisabledNotification.activeSelf && !Tdc.BeginView.activeSelf);
        // Launch builds a new scene, so the "--lab" flag makes the same account run on a lab
        // machine.
        Launch(Dana, "--lab");
        Do("call ModuleMenuItem#2.LoadModule");
        Assert.True(Tdc.BeginView.activeSelf && !P.remoteTestDisabledNotification.activeSelf);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P15_HelpCallsTheAttendantAndFeedbackReachesTheServer()
    {
        // The help call needs the lab machine, so this scene is built with "--lab".
        Launch(Alice, "--lab");
        Do("call ModuleMenuItem#1.LoadModule", "click continueButtonObject", "click ToolbarDesktop/HelpButton");
        // Opening help pauses playback.
        Assert.True(Tbc.HelpView.activeSelf && !P.isPlaying);
        // The machine with serial SN-A01 is the one this scene's lab session uses, and its status
        // is watched on the server.
        WebService.MachineInfo pc = Service.State.labs[0].MachineInfo.First(m => m.serial == "SN-A01");
        Do("click HelpView/RequestSupport");
        Assert.True(TestScene.RunUntil(() => pc.Status == "Help"));
        // The help call reports the employee and module 2's record key (9102), the module being
        // played.
        Assert.Equal((2001, 9102), (pc.employeeKey, pc.scratchKey));
        Do("click HelpView/Feedback", "type PlaybackToolbarController.FeedbackInput The sign slide needs captions.", "click FeedbackView/Submit");
        Assert.True(TestScene.RunUntil(() => Tbc.submitTitleText.text == "FEEDBACK SUBMITTED"));
        WebService.Feedback f = Service.State.FeedbackReceived.Single();
        // Module 2 and slide 2 come from resuming at the saved page 2 of module 2.
        Assert.Equal(("WZ100234", "Workplace Safety Basics", 2, 2, "The sign slide needs captions."), (f.WelvozoID, f.CourseName, f.Module, f.Slide, f.Text));
        Do("click FeedbackView/Close", "click HelpView/Exit");
        // Closing help sets the machine back to "In Use" and resumes playback.
        Assert.True(TestScene.RunUntil(() => pc.Status == "In Use"));
        Assert.True(P.isPlaying);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P16_DemoToolsResetUnlockAndSetPagesAndRelaunch()
    {
        Launch(Dana);
        Assert.True(Menu.unlockAllAccount.activeSelf && Field("ModuleMenuItem#0.buttonDebugPageCountSet"));
        Relaunch("click ModuleMenu/unlockAllAccount");
        Assert.Equal("2 / 3", Menu.modulesCompletedText.text);
        // Unlock all completes the two ordinary modules and leaves the final module at 0, so the
        // menu shows "2 / 3" and the final module opens.
        Assert.Equal(new[] { 1, 1, 0 }, new[] { 9201, 9202, 9203 }.Select(k => Record(k).Completed));
        Assert.True(Items[2].GetComponent<Button>().interactable);

        // The dialog's text field gets 3, so module 2 is moved to page 3.
        Relaunch("call ModuleMenuItem#1.BTN_DebugSetPageCount", "gui \"Enter the page number you want to be moved to\" 3", "gui OK");
        Assert.Equal("1 / 3", Menu.modulesCompletedText.text);
        // Setting the page leaves module 2 not completed, which drops the count back to "1 / 3".
        Assert.Equal((3, 0), (Record(9202).PageNumber, Record(9202).Completed));
        Relaunch("call ModuleMenuItem#0.BTN_DebugResetModule");
        // Resetting module 1 sets its page to 1 and clears its completion, so no module counts as
        // done.
        Assert.Equal((1, "0 / 3"), (Record(9201).PageNumber, Menu.modulesCompletedText.text));
        Relaunch("click ModuleMenu/resetAccount");
        // Resetting the account zeroes every module's page.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { 9201, 9202, 9203 }.Select(k => Record(k).PageNumber));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P10_AnotherCoursesRecordsLeaveTheMenuAsItIs()
    {
        Launch(Alice);                                                                  // a reply with her course 1002's records too
        // Course 1002's records are copied into the client store, so the menu rebuild sees records
        // from two courses.
        foreach (WebService.ScratchPadRecord r in Service.State.users.SelectMany(u => u.enrolments).SelectMany(e => e.scratchPadRecord).Where(r => r.courseID == "1002"))
            Db.dataStore.scratchPadRecords.scratchPadRecord.Add(new ScratchPadRecord { ScratchPadKey = r.ScratchPadKey, ModuleID = r.ModuleID, courseID = r.courseID, PreTestEnabled = r.PreTestEnabled, Completed = r.Completed });
        // Going home rebuilds the menu from the client store. The count and pre-test button must
        // come from course 1001's records only.
        Do("click ToolbarDesktop/menuHomeButton");
        Assert.Equal("1 / 3", Menu.modulesCompletedText.text);
        Assert.True(Field("ModuleMenuItem#1.preTestButton"));                            // course 1001's module 2 still offers its pre-test
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P12_NextIsOffOnTheLastSlide()
    {
        Launch(Dana);
        // Page 6 is past the module's five slides, so all five are marked done.
        Db.dataStore.scratchPadRecords.scratchPadRecord[0].PageNumber = 6;              // every slide of module 1 done
        // Index row 3 is the fourth slide, so Next then reaches the fifth and last slide.
        Do("call ModuleMenuItem#0.LoadModule", "click IndexMenuItem#3.slideButton");
        Assert.True(Tbc.next_BTN.GetComponent<Button>().interactable);
        Do("click ToolbarDesktop/next_BTN");
        Assert.True(TestScene.RunUntil(() => Slide == "Review question"));
        Assert.False(Tbc.next_BTN.GetComponent<Button>().interactable);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P14_PreTestWithAnEmptyBankCompletesThePreTest()
    {
        Launch(Alice);
        // Index 1 is module 2's bank, so the pre-test has no question to ask.
        Data.courseTestModule[1].CourseTestItem.Clear();                                // module 2's bank holds no question
        Do("click ModuleMenuItem#1.preTestButton", "click Tests/BeginView/Begin");
        // With no question, the pre-test ends at once and returns to the menu. Module 2 counts as
        // complete, giving "2 / 3".
        Assert.True(TestScene.RunUntil(() => Menu.gameObject.activeInHierarchy && Items.Count == 3));
        Assert.Equal("2 / 3", Menu.modulesCompletedText.text);
        Assert.True(Data.courseModule[1].PreTestPassed);
        Assert.Empty(Player.Errors);
    }

    // ---------- the rules ----------

    [Fact]
    public void P10_UnlockRules_SequentialFinalModuleAndPreTest()
    {
        Launch(Alice);                                                                  // module 1 done, module 2 offers a pre-test
        CourseGeneralData g = Data.courseGeneralData;
        // Each call sets both unlock flags on the parsed data, then rebuilds the menu through the
        // home button. It returns each row's interactable state in order.
        Func<bool, bool, bool[]> unlocked = (sequential, final) =>
        {
            g.isSequencialModules = sequential;
            g.isFinalModule = final;
            Do("click ToolbarDesktop/menuHomeButton");
            return Items.Select(i => i.GetComponent<Button>().interactable).ToArray();
        };
        Assert.Equal(new[] { true, true, false }, unlocked(true, false));              // the one after a completed one
        Assert.True(Field("ModuleMenuItem#1.preTestButton") && Player.Resolve("ModuleMenuItem#1.preTestButton").GetComponent<Button>().interactable);
        Assert.Equal(new[] { true, true, true }, unlocked(false, false));              // no rule: all open
        Assert.Equal(new[] { true, false, false }, unlocked(true, true));              // both: only the first
        // Under both rules, module 2's pre-test button is disabled along with its row.
        Assert.False(Player.Resolve("ModuleMenuItem#1.preTestButton").GetComponent<Button>().interactable);
        Assert.Equal(new[] { true, true, false }, unlocked(false, true));              // the final module waits for the others
        // Marking module 2 complete in the client store satisfies the final-module rule, so the
        // third row opens.
        Db.dataStore.scratchPadRecords.scratchPadRecord[1].Completed = 1;
        Do("click ToolbarDesktop/menuHomeButton");
        Assert.Equal(new[] { true, true, true }, unlocked(false, true));
        Assert.False(Field("ModuleMenuItem#1.preTestButton"));                          // a completed module offers no pre-test
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P12_ResumeAtTheSavedPage()
    {
        Launch(Dana);
        // Each call sets module 1's saved page and reloads it. It returns "index" when the index
        // opens and the slide name otherwise.
        Func<int, string> open = page =>
        {
            Db.dataStore.scratchPadRecords.scratchPadRecord[0].PageNumber = page;
            Do("click ToolbarDesktop/menuHomeButton", "call ModuleMenuItem#0.LoadModule");
            return Tbc.IndexViewObj.activeSelf ? "index" : Slide;
        };
        // Page 0, no save yet, and page 1 both start at the first slide.
        Assert.Equal("Welcome", open(0));
        Assert.Equal("Welcome", open(1));                                               // the server counts pages from 1
        Assert.Equal("index", open(4));
        // Saved page 4 marks slides 0 to 2 as completed, the pages before it.
        Assert.Equal(new[] { true, true, true, false, false }, Data.courseModule[0].ModuleSlides.Select(s => s.SlideCompleted));
        Do("click continueButtonObject");
        // Continue opens slide index 3, page 4, and that page is saved again.
        Assert.Equal("Three steps", Slide);
        Assert.True(TestScene.RunUntil(() => Record(9201).PageNumber == 4));
        Assert.Empty(Player.Errors);
    }

    /// <summary>A test of module 2's question bank (2 questions) run in the player's test container, answered.</summary>
    string TakeTest(bool preTest, int count, int passMark, params int[] answers)
    {
        // One pass mark is used for both the final and the pre-test requirement, so the same
        // number governs whichever test is generated.
        var s = new CourseModuleSlideTestSettings { QuestionCount = count, ScorePercentageRequirement = passMark, PreTestScorePercentageRequirement = passMark };
        Transform box = Player.Resolve("SlideCanvas/Elements").transform;
        if (preTest) Tdc.GeneratePreTest(box, 1, 2, false, s, true); else Tdc.GenerateFinalTest(box, 1, 2, false, s);
        // The record count before the test lets the wait detect the one new record this test
        // saves.
        int saved = Service.State.TestRecords.Count;
        Do("click Tests/BeginView/Begin");
        Answer(answers);
        Assert.True(TestScene.RunUntil(() => Service.State.TestRecords.Count > saved));
        WebService.TestRecord r = Service.State.TestRecords.Last();
        // The result is the title, pass code, correct/asked and score text, e.g. "PASSED P 1/2 x
        // 100 = 50%".
        return Tdc.resultTitle.text + " " + r.PassCode + " " + r.Correct + "/" + r.Asked + " " + Tdc.FSText.text;
    }

    [Fact]
    public void P14_ScoringAgainstThePassMarkWithFinalAndPreTestCodes()
    {
        Launch(Alice);
        // One of two right is 50%. It passes at a mark of 50 and fails at 51, since the score must
        // reach the mark.
        Assert.Equal("PASSED P 1/2 x 100 = 50%", TakeTest(false, 2, 50, 1, 0));
        Assert.Equal("FAILED F 1/2 x 100 = 50%", TakeTest(false, 2, 51, 0, 1));
        // Pre-tests save "PTP" or "PTF", where final tests save "P" or "F".
        Assert.Equal("PASSED PTP 2/2 x 100 = 100%", TakeTest(true, 2, 100, 1, 1));
        Assert.Equal("FAILED PTF 1/2 x 100 = 50%", TakeTest(true, 2, 100, 1, 0));
        // Every record here belongs to module 2's key 9102, since TakeTest uses that module's
        // bank.
        Assert.All(Service.State.TestRecords, r => Assert.True(r.Applied && r.ScratchPadKey == 9102));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void P14_QuestionDrawAsksTheCountOrTheWholeSmallerBank()
    {
        Launch(Alice);
        Assert.Equal("PASSED P 1/1 x 100 = 100%", TakeTest(false, 1, 100, 1));        // one of the two questions
        // Asking for five questions from a bank of two asks both, and the results show 2 as the
        // total.
        Assert.Equal("PASSED P 2/2 x 100 = 100%", TakeTest(false, 5, 100, 1, 1));     // five wanted, the bank holds two
        Assert.Equal("2", Tdc.resultTotalQuestions.text);
        Assert.Empty(Player.Errors);
    }
}
