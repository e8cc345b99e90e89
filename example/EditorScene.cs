// The authoring tool's scene (`example editor`): the manager object with FileManager (editorBuild) and the components
// the code reaches through FileManager.fm / ViewController.vc GetComponent, the objects it finds, the panels 0-14 of
// ViewController, the menus and the toolbar, the shapes read by child index, the prefabs it instantiates and the
// Inspector wiring it relies on but never adds. Everything else is filled by Player.Load.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.ColorPicker;
using UnityEngine.Video;

public static partial class Scenes
{
    /// <summary>
    /// Builds the editor scene in a set order: the manager and its controllers, the font and audio
    /// utilities, the element prefabs, the playback view, then the editor UI with menus, toolbar,
    /// slide view and panels 0-14. The local functions capture locals such as textElement,
    /// imageElement, scaleHandles, view9, panels and views, so each one is only called after the
    /// locals it reads have been assigned.
    /// </summary>
    static void Editor()
    {
        // ---------- helpers of this scene (the shared ones are in Scenes.cs) ----------
        // An input field whose end of edit (or change, for the settings forms' temporary values) calls target.method
        InputField Field(GameObject parent, string name, UnityEngine.Object target, string method, object owner = null, string field = null, bool change = false)
        {
            // Ui makes the InputField named name under parent and receives owner and field as
            // well. With a null target the field is made but gets no listener.
            InputField f = Ui<InputField>(parent, name, owner, field);
            // The cast to UnityEventBase gives the conditional a common type, because
            // onValueChanged and onEndEdit are different event classes. With change true, every
            // keystroke reaches method, which suits the forms that hold values until Save or
            // Cancel. Otherwise method runs once, when editing ends.
            if (target != null) On(change ? (UnityEngine.Events.UnityEventBase)f.onValueChanged : f.onEndEdit, target, method);
            return f;
        }
        // A list: root (ReorderableList; a dropped row calls reorder) > Viewport > Content, the rows' parent
        Transform List(GameObject parent, string name, UnityEngine.Object target, string reorder, params Type[] more)
        {
            // The extra component types in more go on the root. For example, the module list
            // passes ScrollRect and the other lists pass none.
            GameObject root = Obj(name, parent, more);
            ReorderableList list = root.AddComponent<ReorderableList>();
            // The drop event of the ReorderableList goes to target.reorder. Each controller passes
            // its own reorder method, such as ReorderSlide on the slide controller.
            On(list.OnElementDropped, target, reorder);
            // Viewport is created under root and Content under Viewport. Content is what gets
            // returned, so callers wire the rows' parent as their m_tList and never the root.
            return Obj("Content", Obj("Viewport", root)).transform;
        }
        // A list row prefab: its Button calls go, each child button calls the method of its name
        GameObject Row(string name, Type type, string go, params string[] buttons)
        {
            GameObject row = Prefab(name, typeof(Button), type);
            // The row's own controller of the given type is the target of its click and of all its
            // child buttons.
            Component c = row.GetComponent(type);
            // A null go leaves the row's own Button without a listener. The review, final test and
            // course resource items use this, and only their child buttons act.
            if (go != null) On(row.GetComponent<Button>().onClick, c, go);
            // Each button's name is also its method name. For example, the slide row's
            // "DeleteSlide" button calls DeleteSlide on that row's SlideListItem, so renaming a
            // button means renaming the method too.
            foreach (string b in buttons) Btn(row, b, c, b);
            return row;
        }

        // ---------- the manager ----------
        GameObject manager = Obj("Manager", (Transform)null, typeof(FileManager), typeof(ViewController), typeof(NavigationController),
            typeof(SlideController), typeof(SlidePropertiesInspector), typeof(TimelineEditor), typeof(SlideElementsController),
            typeof(SlideElementInspector), typeof(ModuleController), typeof(TestModuleController), typeof(TestQuestionController),
            typeof(CourseSettingsController), typeof(CourseResources), typeof(TestDisplayController), typeof(AudioSource));
        // This flag is set on the FileManager instance that sits on the manager object, before
        // anything else is built.
        manager.GetComponent<FileManager>().editorBuild = true;
        // These are fetched once from the manager, so all of the wiring below refers to the same
        // component instances that live together on that one object.
        ViewController vc = manager.GetComponent<ViewController>();
        NavigationController nc = manager.GetComponent<NavigationController>();
        SlideController sc = manager.GetComponent<SlideController>();
        TimelineEditor te = manager.GetComponent<TimelineEditor>();
        SlideElementsController sec = manager.GetComponent<SlideElementsController>();
        SlideElementInspector sei = manager.GetComponent<SlideElementInspector>();
        ModuleController mc = manager.GetComponent<ModuleController>();
        TestModuleController tmc = manager.GetComponent<TestModuleController>();
        TestQuestionController tqc = manager.GetComponent<TestQuestionController>();
        CourseSettingsController csc = manager.GetComponent<CourseSettingsController>();
        CourseResources cr = manager.GetComponent<CourseResources>();
        TestDisplayController tdc = manager.GetComponent<TestDisplayController>();
        // The timeline editor plays clips through the manager's own AudioSource, which was added
        // by the type list above.
        te.a_src = manager.GetComponent<AudioSource>();

        // Utilities is a second root object. It holds the element helpers, the font list and the
        // audio channels, apart from the manager.
        GameObject utilities = Obj("Utilities", (Transform)null, typeof(ElementUtilities), typeof(ElementAlignmentTools), typeof(FontData), typeof(AudioController));
        // The font assets are created in code with only a name set. The names are the only thing
        // that identifies them here.
        var sans = new TMP_FontAsset { name = "LiberationSans SDF" };
        // TextMeshPro indexes the weight table by weight / 100, so slot 7 is weight 700. This
        // gives the sans font a bold face, while the serif font gets no bold entry.
        sans.fontWeightTable[7].regularTypeface = new TMP_FontAsset { name = "LiberationSans Bold SDF" };
        // There are two valid fonts, and sans comes first. The font dropdown in the element
        // inspector starts with only a placeholder and is filled from this list.
        utilities.GetComponent<FontData>().validFonts = new[] { sans, new TMP_FontAsset { name = "LiberationSerif SDF" } };
        // Three AudioSources named Channel 0 to Channel 2 are made under Utilities and go into the
        // controller's channels field in that order.
        Wire(utilities.GetComponent<AudioController>(), "channels", new[] { Ui<AudioSource>(utilities, "Channel 0"), Ui<AudioSource>(utilities, "Channel 1"), Ui<AudioSource>(utilities, "Channel 2") });

        // ---------- prefabs ----------
        GameObject textElement = Prefab("TextElement", typeof(Image), typeof(SlideTextElement));
        GameObject imageElement = Prefab("ImageElement", typeof(RawImage), typeof(SlideImageElement));
        // Outline is created before Hover on both element prefabs, which fixes their child order.
        // Swapping the two calls swaps the indices the code reads.
        foreach (GameObject e in new[] { textElement, imageElement }) { Obj("Outline", e, typeof(Image)); Obj("Hover", e, typeof(Image)); }
        imageElement.GetComponent<SlideImageElement>().imgContainer = imageElement.GetComponent<RawImage>();
        GameObject scaleHandles = Prefab("ScaleHandles", typeof(SlideElementScaleHandles));
        GameObject videoAsset = Prefab("VideoAsset", typeof(VideoPlayer));
        // The video prefab draws through a RawImage on its RenderView child.
        Obj("RenderView", videoAsset, typeof(RawImage));
        // The slide canvas (1920x1080): child 0 the video layer, child 1 the elements, stretched over it
        SlideCanvasController Canvas(GameObject parent)
        {
            // Each call makes a new canvas under parent. It is called twice, once for the playback
            // view and once for the editor's slide view, and each canvas gets its own containers.
            SlideCanvasController c = Ui<SlideCanvasController>(parent, "SlideCanvas");
            ((RectTransform)c.transform).sizeDelta = new Vector2(1920, 1080);
            // Video_ has to be created before Elements. Reversing the two calls would swap child 0
            // and child 1, which are read by index.
            Obj("Video_", c.gameObject);
            RectTransform container = (RectTransform)Obj("Elements", c.gameObject).transform;
            // Anchors from 0 to 1 with a zero sizeDelta stretch the container edge to edge over
            // the 1920x1080 canvas, so element positions are relative to the full slide.
            container.anchorMin = Vector2.zero;
            container.anchorMax = Vector2.one;
            container.sizeDelta = Vector2.zero;
            Wire(c, "element_container_editor", container);
            // Both canvases share the same text and image prefabs and the same scale handle
            // prefab. Only the element container differs per canvas.
            Wire(c, "ui_element_text", textElement);
            Wire(c, "ui_element_image", imageElement);
            c.scaleHandlesPrefab = scaleHandles;
            return c;
        }

        // ---------- the playback (preview, panel 9) ----------
        GameObject playback = Obj("Playback", (Transform)null, typeof(PlayBack_Engine), typeof(Database));
        PlayBack_Engine pbe = playback.GetComponent<PlayBack_Engine>();
        // PlaybackView is panel 9. Panel reuses this object instead of making a new one, and
        // registers it under id 9.
        GameObject view9 = Hidden("PlaybackView", playback);
        GameObject playSlide = Obj("SlideView", view9);
        Canvas(playSlide);
        // The engine's viewPanel is the SlideView holder, not the canvas inside it.
        Wire(pbe, "viewPanel", playSlide);
        pbe.videoComponentAsset = videoAsset;
        GameObject menu9 = Obj("ModuleMenu", view9, typeof(ModuleMenuController));
        ModuleMenuController mmc = menu9.GetComponent<ModuleMenuController>();
        pbe.ModuleMenuObj = menu9;
        // Clicking a module menu row calls LoadModule on that row's ModuleMenuItem.
        GameObject moduleItem = Row("ModuleMenuItem", typeof(ModuleMenuItem), "LoadModule");
        // The extra PreTest button calls LoadPreTest and is also stored as that item's
        // preTestButton.
        Btn(moduleItem, "PreTest", moduleItem.GetComponent<ModuleMenuItem>(), "LoadPreTest", null, moduleItem.GetComponent<ModuleMenuItem>(), "preTestButton");
        mmc.moduleItemObj = moduleItem;
        mmc.courseResourceItem = Row("CourseResourceMenuItem", typeof(CourseResourceMenuItem), "BTN_OpenResource");
        // The Resources button opens CourseResourceView, and the Close button inside that view
        // calls CloseCourseResources_BTN.
        Btn(menu9, "Resources", mmc, "ViewCourseResources_BTN", null, mmc, "courseResourceButton");
        mmc.CourseResourceView = Obj("CourseResourceView", menu9);
        Btn(mmc.CourseResourceView, "Close", mmc, "CloseCourseResources_BTN");
        GameObject bar9 = Obj("Toolbar", view9, typeof(PlaybackToolbarController));
        PlaybackToolbarController ptc = bar9.GetComponent<PlaybackToolbarController>();
        pbe.toolbarDesktop = bar9;
        // Play and Pause call the same TogglePlay, with true and false. The engine gets the
        // direction from that argument, not from which button was pressed.
        Btn(bar9, "Play", pbe, "TogglePlay", true, ptc, "play_BTN");
        Btn(bar9, "Pause", pbe, "TogglePlay", false, ptc, "pause_BTN");
        Btn(bar9, "Previous", pbe, "SlidePrevious_BTN", null, ptc, "previous_BTN");
        Btn(bar9, "Next", pbe, "SlideNext_BTN", null, ptc, "next_BTN");
        Btn(bar9, "Home", pbe, "GoHome", null, ptc, "menuHomeButton");
        Btn(bar9, "Index", ptc, "ViewIndexButton", null, ptc, "menuIndexButton");
        // Quit ends playback on the engine, and the button is stored on the engine itself instead
        // of on the toolbar controller.
        Btn(bar9, "Quit", pbe, "StopPlayback", null, pbe, "quitButton");
        // The slider is stored on the toolbar controller as s_Scrubber, but its value changes go
        // to the engine's UpdateClipScrub.
        On(Ui<Slider>(bar9, "Scrubber", ptc, "s_Scrubber").onValueChanged, pbe, "UpdateClipScrub");
        // Each Text sits one level down, inside its own SlideTime or SlideCount container.
        Ui<Text>(Obj("SlideTime", bar9), "Text", ptc, "slideTimeText");
        Ui<Text>(Obj("SlideCount", bar9), "Text", ptc, "slideCountText");
        // The index view is nested inside the playback toolbar, and its list of slide rows goes
        // under the Slides child.
        GameObject index9 = Obj("IndexView", bar9);
        ptc.IndexViewObj = index9;
        Btn(index9, "Continue", ptc, "ContinueButton", null, ptc, "continueButtonObject");
        Btn(index9, "Close", ptc, "CloseIndexButton", null, ptc, "indexCloseButton");
        ptc.IndexMenuItemHolder = Obj("Slides", index9).transform;
        GameObject indexItem = Row("IndexMenuItem", typeof(IndexMenuItem), "BTN_LoadSlide");
        // slideButton is the row's own Button, the same one that Row wired to BTN_LoadSlide.
        indexItem.GetComponent<IndexMenuItem>().slideButton = indexItem.GetComponent<Button>();
        ptc.IndexMenuItemObject = indexItem;
        // the test views of TestDisplayController, shown in the slide's test container
        GameObject begin = Obj("BeginView", view9);
        // The Begin, Results and Review views are created under the playback view and handed to
        // TestDisplayController. Their texts and buttons act on that same controller.
        Wire(tdc, "BeginView", begin);
        Btn(begin, "Begin", tdc, "BeginTestButton");
        foreach (string f in new[] { "BeginTitle", "BeginSubtitle", "BeginPercentRequired", "BeginPercentRequiredDesc" }) Ui<Text>(begin, f, tdc);
        GameObject results = Obj("ResultsView", view9);
        Wire(tdc, "ResultsViews", results);
        Btn(results, "OK", tdc, "ResultsButtonOK");
        Btn(results, "Review", tdc, "StartReviewButton");
        foreach (string f in new[] { "resultTitle", "resultSubtitle", "resultCorrectAnswers", "resultTotalQuestions", "resultNeedPassText" }) Ui<Text>(results, f, tdc);
        GameObject review = Obj("ReviewView", view9);
        Wire(tdc, "ReviewView", review);
        Btn(review, "Next", tdc, "NextReviewButton");
        Btn(review, "OK", tdc, "ReviewTestButtonOK");
        foreach (string f in new[] { "reviewTitle", "reviewSubtitle" }) Ui<Text>(review, f, tdc);
        // Each call builds a new AnswerKey prefab, so the review item and the final test item each
        // get their own instance.
        GameObject AnswerKey()
        {
            GameObject key = Prefab("AnswerKey", typeof(Button), typeof(AnswerKeyController));
            // Clicking the key calls SelectAnswerButton on its own AnswerKeyController.
            On(key.GetComponent<Button>().onClick, key.GetComponent<AnswerKeyController>(), "SelectAnswerButton");
            // The answer label is a TextMeshProUGUI under a Text child that has a CanvasGroup. It
            // is stored as the controller's answerText.
            key.GetComponent<AnswerKeyController>().answerText = Ui<TextMeshProUGUI>(Obj("Text", key, typeof(CanvasGroup)), "Label");
            Obj("Correct", key, typeof(Image));
            Obj("Incorrect", key, typeof(Image));
            return key;
        }
        // Review rows have no click action of their own. Their single child button enlarges the
        // preview image.
        GameObject reviewItem = Row("ReviewQuestionItem", typeof(ReviewQuestionItem), null, "BTN_Enlarge_PreviewImg");
        Wire(reviewItem.GetComponent<ReviewQuestionItem>(), "AnswerKeyObject", AnswerKey());
        // Final test rows add an AnswerReview button ahead of the image enlarge button.
        GameObject testItem = Row("FinalTestQuestionItem", typeof(FinalTestQuestionItem), null, "AnswerReview", "BTN_Enlarge_PreviewImg");
        Wire(testItem.GetComponent<FinalTestQuestionItem>(), "AnswerKeyObject", AnswerKey());
        Wire(tdc, "ReviewQuestionItem", reviewItem);
        Wire(tdc, "FinalTestQuestionItem", testItem);
        Player.LeaveEmpty(typeof(PlayBack_Engine), "IBT_");
        Player.LeaveEmpty(typeof(FileManager), "xcWebGL");

        // ---------- the editor's UI ----------
        GameObject ui = Obj("EditorUI", (Transform)null, typeof(CanvasGroup));
        // The engine gets a reference to the whole editor UI root, which has a CanvasGroup on it.
        pbe.editorUI = ui;

        // menus: the items of each Dropdown come from the template's item (ToggleListener, label at child 2)
        string[][] items = {
            new[] { "New Course", "Open Course", "Save Course", "Save Course As", "Close Course", "Exit" },
            new[] { "Undo", "Redo", "Copy", "Paste", "Delete", "Course Settings", "Course Resources", "Toggle Snapping" },
            new[] { "Course Modules", "Timeline Editor", "Slide Inspector", "Element Inspector", "Slide Elements", "File Information", "Test Modules" },
            new[] { "About", "Support" } };
        // Menu entries go into the navigation lists in the same order as items. For example, the
        // toolbar's New, Open and Save pass 0, 1 and 2 to _File, which are the positions of New
        // Course, Open Course and Save Course here.
        foreach (string n in items[0]) nc._file.Add(new m_File { _name = n });
        // Only "Toggle Snapping" gets _isToggle set, so it is the one Edit entry flagged as a
        // toggle.
        foreach (string n in items[1]) nc._edit.Add(new m_Edit { _name = n, _isToggle = n == "Toggle Snapping" });
        foreach (string n in items[2]) nc._window.Add(new m_Window { _name = n });
        foreach (string n in items[3]) nc._help.Add(new m_Help { _name = n });
        GameObject menuBar = Obj("MenuBar", ui);
        string[] menus = { "File", "Edit", "Window", "Help" };
        var dropdowns = new Dropdown[4];
        for (int m = 0; m < 4; m++)
        {
            // Each menu is a Dropdown with an EventTrigger. The four menus are created under
            // MenuBar in File, Edit, Window, Help order.
            GameObject menu = Obj(menus[m], menuBar, typeof(Dropdown), typeof(EventTrigger));
            GameObject template = Hidden("Template", menu);
            // The single template Item has a Toggle and a ToggleListener, and the Dropdown clones
            // it for each entry.
            GameObject item = Obj("Item", template, typeof(Toggle), typeof(ToggleListener));
            // The tag is built from the menu name, for example "_Edit" when m is 1.
            item.tag = "_" + menus[m];
            // The cast relies on navType values 0 to 3 lining up with File, Edit, Window and Help
            // in this loop's order.
            item.GetComponent<ToggleListener>().nt = (ToggleListener.navType)m;
            // Background, Checkmark and Label are created in that order, which puts Label at child
            // 2. Adding a child before Label would move it.
            Obj("Item Background", item, typeof(Image));
            Obj("Item Checkmark", item, typeof(Image));
            Obj("Item Label", item, typeof(Text));
            dropdowns[m] = menu.GetComponent<Dropdown>();
            // The Dropdown builds its list from this template, so the template must be set before
            // the menu opens.
            dropdowns[m].template = (RectTransform)template.transform;
            var check = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
            // A click on the menu also calls NavigationCheck with the menu's index, on top of the
            // Dropdown's own click handling.
            On(check.callback, nc, "NavigationCheck", m);
            menu.GetComponent<EventTrigger>().triggers.Add(check);
        }
        nc.d_file = dropdowns[0];
        nc.d_edit = dropdowns[1];
        nc.d_window = dropdowns[2];
        nc.d_help = dropdowns[3];

        // toolbar: each button's icon is child 0
        GameObject toolbar = Obj("Toolbar", ui, typeof(ToolbarController), typeof(EditorPlaybackControls));
        ToolbarController tbc = toolbar.GetComponent<ToolbarController>();
        // New, Open and Save pass 0, 1 and 2 to _File on the navigation controller, and are also
        // stored on the toolbar controller.
        Btn(toolbar, "New", nc, "_File", 0, tbc, "_NewFile");
        Btn(toolbar, "Open", nc, "_File", 1, tbc, "_OpenFile");
        Btn(toolbar, "Save", nc, "_File", 2, tbc, "_SaveFile");
        // Lock, Reload and Publish get a null target, so no click listener is added. They are only
        // stored in the toolbar controller's fields.
        Btn(toolbar, "Lock", null, null, null, tbc, "_LockFile");
        Btn(toolbar, "Reload", null, null, null, tbc, "_ReloadFile");
        Btn(toolbar, "Publish", null, null, null, tbc, "_PublishFile");
        // Play, Stop and Pause go straight to the playback engine.
        Btn(toolbar, "Play", pbe, "StartPlayback", null, tbc, "_PlayFile");
        Btn(toolbar, "Stop", pbe, "StopPlayback", null, tbc, "_StopFile");
        Btn(toolbar, "Pause", pbe, "PausePlayback", null, tbc, "_PauseFile");

        // the slide being edited: TimelineEditor.viewPanel, the canvas at child 1
        GameObject slideView = Obj("SlideView", ui);
        // Background is created first, so the canvas made on the next line is child 1 of
        // SlideView.
        Obj("Background", slideView, typeof(Image));
        // The elements controller and the element inspector share this one editor canvas.
        sec.scc = Canvas(slideView);
        Wire(sei, "scc", sec.scc);
        te.viewPanel = slideView;

        // panels 0-14 (9 is the playback view above)
        GameObject panels = Obj("Panels", ui);
        // There are fifteen slots, one per panel id. Every id from 0 to 14 is passed to Panel once
        // below, so no slot is left empty.
        var views = new ViewItem[15];
        GameObject Panel(int id, string name, params Type[] types)
        {
            // For id 9 the playback view is returned and name and types are ignored. Every other
            // id makes a new child of Panels with the given components.
            GameObject p = id == 9 ? view9 : Obj(name, panels, types);
            // Only the splash panel, id 0, starts active.
            p.SetActive(id == 0);
            // Each entry records the id, the object and the name, so the name given here becomes
            // the view's name in ViewController.
            views[id] = new ViewItem { view_ID = id, view_Obj = p, view_Name = name };
            return p;
        }
        Ui<Text>(Panel(0, "Splash"), "Title").text = "XCape";

        GameObject p1 = Panel(1, "FileInformation", typeof(FileDetails));
        GameObject details = Obj("Details", p1);
        // The five Texts under Details are created in this order. FileDetails receives only their
        // parent transform, so their order is what places them.
        foreach (string n in new[] { "FileName", "FileVersion", "Created", "Modified", "Machine" }) Obj(n, details, typeof(Text));
        Wire(p1.GetComponent<FileDetails>(), "tc", details.transform);

        Ui<Text>(Panel(2, "About"), "Title").text = "About XCape";

        // 3: timeline of the selected slide
        GameObject p3 = Panel(3, "TimelineEditor");
        Btn(p3, "Close", te, "ClosePanel");
        foreach (string f in new[] { "track_Name_Txt", "clip_Current_Time", "clip_Total_Time", "event_Count_Txt", "selectedNodeTxt" }) Ui<Text>(p3, f, te);
        Btn(p3, "PlayClip", te, "PlayClip");
        Btn(p3, "PauseClip", te, "PauseClip");
        Btn(p3, "StopClip", te, "StopClip");
        Btn(p3, "LoadAudio", te, "LoadAudio_BTN", null, te, "loadAudioFileBtn");
        Btn(p3, "LoadVideo", te, "LoadVideo_BTN", null, te, "loadVideoFileBtn");
        Btn(p3, "ClearAudio", te, "ClearAudioFile", null, te, "clearAudioFileBtn");
        Btn(p3, "ClearVideo", te, "ClearVideoFile", null, te, "clearVideoFileBtn");
        // The inspector's audio and video load buttons call the same LoadAudio_BTN and
        // LoadVideo_BTN as the panel's buttons, but are stored in separate fields.
        Btn(p3, "LoadAudioInspector", te, "LoadAudio_BTN", null, te, "loadAudioInspectorBtn");
        Btn(p3, "LoadVideoInspector", te, "LoadVideo_BTN", null, te, "loadVideoInspectorBtn");
        Btn(p3, "AddEvent", te, "AddEventMarkerNode", null, te, "addEventBtn");
        Btn(p3, "DuplicateEvent", te, "DuplicateNodeButton", null, te, "duplicateEventBtn");
        Btn(p3, "DebugPanel", te, "DebugPanel");
        // TrackTime and TimeInput both send their text to SetTimeFromFileT when editing ends. Only
        // TimeInput is also stored as TimeSetObj.
        Field(p3, "TrackTime", te, "SetTimeFromFileT", te, "trackTime");
        Wire(te, "TimeSetObj", Field(p3, "TimeInput", te, "SetTimeFromFileT", te, "timeInputTimeline"));
        // The Scrubber container is wired as scrubberContainer. It holds a built-in Slider stored
        // as s_Scrubber.
        GameObject scrubbers = Obj("Scrubber", p3);
        Wire(te, "scrubberContainer", scrubbers.transform);
        // A separate Slider prefab, stored as scrubberObject, is wired to the same UpdateClipScrub
        // as the built-in slider.
        GameObject scrubber = Prefab("Scrubber", typeof(Slider));
        On(scrubber.GetComponent<Slider>().onValueChanged, te, "UpdateClipScrub");
        Wire(te, "scrubberObject", scrubber);
        On(Ui<Slider>(scrubbers, "Slider", te, "s_Scrubber").onValueChanged, te, "UpdateClipScrub");
        Wire(te, "event_Holder", Obj("Events", p3).transform);
        // Event nodes are Sliders with a TimelineEventNode, and their holder is the Events child.
        Wire(te, "event_Node_Obj", Prefab("EventNode", typeof(Slider), typeof(TimelineEventNode)));
        te.videoComponentAsset = videoAsset;
        Wire(te, "backgroundColor", new Color(0.15f, 0.15f, 0.15f));        // a light wave on a dark ground
        // The waveform is a light blue on the dark gray background set above.
        Wire(te, "waveformColor", new Color(0.4f, 0.8f, 1f));
        GameObject tests = Obj("TestSettings", p3);
        // Both toggles are stored on the editor and report their changes to separate handlers.
        On(Ui<Toggle>(tests, "TestQuestion", te, "testQuestionToggle").onValueChanged, te, "ToggleTestQuestionBtn");
        On(Ui<Toggle>(tests, "FinalTest", te, "testFinalTestToggle").onValueChanged, te, "ToggleFinalTestBtn");
        // The three number fields commit when editing ends. Each is stored on the editor under its
        // own field name.
        Field(tests, "QuestionCount", te, "UpdateFinalTestQuestionCount", te, "testQuestionCount");
        Field(tests, "PercentRequired", te, "UpdateFinalTestPercentRequirement", te, "testQuestionPercentRequired");
        Field(tests, "PreTestPercentRequired", te, "UpdatePreTestPercentRequirement", te, "testPreTestPercentRequired");
        Btn(tests, "UseAllQuestions", te, "UpdateUseAllQuestionsToggle");
        Btn(tests, "PreTest", te, "UpdatePreTestToggle");
        Btn(tests, "SelectQuestion", te, "SelectQuestionBtn");
        // Question selection is a child of TestSettings. Its rows go under Questions and call
        // Select on their own item.
        GameObject questions = Hidden("QuestionSelection", tests);
        te.questionSelectionPanel = questions;
        Btn(questions, "Confirm", te, "ConfirmQuestionSelectedBtn", null, te, "confirmQuestionButton");
        Btn(questions, "Close", te, "CloseSelectQuestion");
        te.questionSelectorHolder = Obj("Questions", questions).transform;
        te.questionSelectorItem = Row("TestQuestionSelectorItem", typeof(TestQuestionSelectorItem), "Select");
        GameObject bundles = Obj("BundleSettings", p3);
        Btn(bundles, "Open", te, "EnableBundleSettingsButton");
        GameObject bundleView = Hidden("BundleSelection", bundles);
        te.assetBundleSelectionPanel = bundleView;
        string[] platforms = { "windows", "mac", "ios", "android" };
        // The platform buttons pass their index: windows 0, mac 1, ios 2, android 3.
        for (int i = 0; i < 4; i++) Btn(bundleView, "Platform " + platforms[i], te, "SelectBundlePlatform", i);
        Btn(bundleView, "SelectBundle", te, "SelectAssetBundleButton");
        Btn(bundleView, "ClearBundle", te, "ClearAssetBundleButton", null, te, "clearBundleButton");
        // The bundle Confirm button also gets a CanvasGroup.
        Btn(bundleView, "Confirm", te, "ConfirmBundleAssetItemButton", null, te, "bundleConfirmButton").gameObject.AddComponent<CanvasGroup>();
        // Close passes false to ToggleBundleItemSelector, so the same method serves to open and to
        // close the selector.
        Btn(bundleView, "Close", te, "ToggleBundleItemSelector", false);
        te.assetBundleItemHolder = Obj("Assets", bundleView).transform;
        te.assetBundleSelectorItem = Row("BundleAssetSelectorItem", typeof(BundleAssetSelectorItem), "Select");
        Player.LeaveEmpty(typeof(TimelineEditor), "nodeSelected");

        // 4: course settings (the form keeps typed values until SaveForm)
        GameObject p4 = Panel(4, "CourseSettings");
        string[][] courseFields = { new[] { "if_cn", "UpdateCourseName" }, new[] { "if_cd", "UpdateCourseDescription" }, new[] { "if_cc", "UpdateCourseCost" },
            new[] { "if_cid", "UpdateCourseCode" }, new[] { "if_cr", "UpdateCourseRepeat" }, new[] { "if_ck", "UpdateCourseKeywords" },
            new[] { "if_hcol", "UpdateHeaderColor" }, new[] { "if_scol", "UpdateSubtitleColor" } };
        // Each pair is a field name and the method it feeds. For example, if_cn sends every
        // keystroke to UpdateCourseName and is stored under the name if_cn. Typed values only take
        // effect through SaveForm.
        foreach (string[] f in courseFields) Field(p4, f[0], csc, f[1], csc, f[0], true);
        // The two image path fields have no listener. Their buttons below select and clear the
        // images instead.
        Ui<InputField>(p4, "if_img", csc);
        Ui<InputField>(p4, "if_bgimg", csc);
        Btn(p4, "HeaderImage", csc, "UpdateCourseHeaderImage", null, csc, "imgButton");
        Btn(p4, "ClearHeaderImage", csc, "ClearHeaderImage", null, csc, "clearImgButton");
        Btn(p4, "BackgroundImage", csc, "UpdateCourseBGImage", null, csc, "bgImgButton");
        Btn(p4, "ClearBackgroundImage", csc, "ClearCourseBGImage", null, csc, "clearBgImgButton");
        // Each of the three mode buttons also gets an Animator.
        Btn(p4, "SequentialMode", csc, "ToggleSequenceMode", null, csc, "toggleSequentialModeBtn").gameObject.AddComponent<Animator>();
        Btn(p4, "FinalTestMode", csc, "ToggleFinalTestMode", null, csc, "toggleFinalTestModeBtn").gameObject.AddComponent<Animator>();
        Btn(p4, "ModuleHover", csc, "ToggleModuleHoverMode", null, csc, "toggleModuleHoverBtn").gameObject.AddComponent<Animator>();
        Btn(p4, "Save", csc, "SaveForm");
        Btn(p4, "Cancel", csc, "CancelForm");

        // 5: course modules
        GameObject p5 = Panel(5, "CourseModules");
        // Only the module list gets a ScrollRect on its root, and its drops call ReorderModule.
        Wire(mc, "m_tList", List(p5, "ModuleList", mc, "ReorderModule", typeof(ScrollRect)));
        // Module rows call GoBtn on click and carry GoSlidesBtn, DeleteModule and DuplicateModule
        // buttons.
        Wire(mc, "m_Item", Row("ModuleListItem", typeof(ModuleListItem), "GoBtn", "GoSlidesBtn", "DeleteModule", "DuplicateModule"));
        Btn(p5, "AddModule", mc, "AddNewModule");
        GameObject moduleSettings = Hidden("ModuleSettings", p5, typeof(ModuleSettingController));
        ModuleSettingController msc = moduleSettings.GetComponent<ModuleSettingController>();
        // The controller gets the settings GameObject, not the ModuleSettingController component.
        mc.module_Setting_Controller = moduleSettings;
        // These fields pass msc as owner with no field name. Every keystroke goes to the matching
        // Update method.
        Field(moduleSettings, "moduleName", msc, "UpdateModuleName", msc, null, true);
        Field(moduleSettings, "moduleDesc", msc, "UpdateModuleDesc", msc, null, true);
        Field(moduleSettings, "moduleFileImg", msc, "UpdateModuleFileImg", msc, null, true);
        Dropdown moduleType = Ui<Dropdown>(moduleSettings, "moduleType", msc);
        // The option indexes are 0 Slides, 1 Test and 2 Final Test. UpdateModuleType receives that
        // index.
        foreach (string t in new[] { "Slides", "Test", "Final Test" }) moduleType.options.Add(new Dropdown.OptionData(t));
        On(moduleType.onValueChanged, msc, "UpdateModuleType");
        Btn(moduleSettings, "SelectImage", msc, "SelectImage", null, msc, "selectImgButton");
        Btn(moduleSettings, "ClearImage", msc, "ClearImage", null, msc, "clearImgButton");
        Btn(moduleSettings, "SelectMobileImage", msc, "SelectMobileImage", null, msc, "selectMobileImgButton");
        Btn(moduleSettings, "ClearMobileImage", msc, "ClearMobileImage", null, msc, "clearMobileImgButton");
        Btn(moduleSettings, "Save", msc, "SaveForm");
        Btn(moduleSettings, "Cancel", msc, "CancelForm");
        Player.LeaveEmpty(typeof(ModuleSettingController), "mli");

        // 6: the confirm / error dialog
        GameObject p6 = Panel(6, "Dialog", typeof(DialogWindow));
        DialogWindow dw = p6.GetComponent<DialogWindow>();
        // Save and DontSave both call ConfirmDialog, with true and false.
        Btn(p6, "Save", dw, "ConfirmDialog", true, dw, "button1");
        Btn(p6, "DontSave", dw, "ConfirmDialog", false, dw, "button2");
        // Cancel calls CancelDialog. Its Label text is stored as button3Text.
        Ui<Text>(Btn(p6, "Cancel", dw, "CancelDialog").gameObject, "Label", dw, "button3Text");

        // 7: slides of the module
        GameObject p7 = Panel(7, "ModuleSlides");
        // The slide list has no ScrollRect. Drops call ReorderSlide on the slide controller.
        Wire(sc, "m_tList", List(p7, "SlideList", sc, "ReorderSlide"));
        Wire(sc, "m_Item", Row("SlideListItem", typeof(SlideListItem), "GoBtn", "DeleteSlide", "DuplicateSlide"));
        Btn(p7, "AddSlide", sc, "AddNewSlide");
        GameObject slideSettings = Hidden("SlideSettings", p7, typeof(SlideSettingController));
        SlideSettingController ssc = slideSettings.GetComponent<SlideSettingController>();
        sc.slide_Setting_Controller = slideSettings;
        // The slide form has one field, which sends each change to UpdateSlideName until Save or
        // Cancel.
        Field(slideSettings, "slideName", ssc, "UpdateSlideName", ssc, null, true);
        Btn(slideSettings, "Save", ssc, "SaveForm");
        Btn(slideSettings, "Cancel", ssc, "CancelForm");
        Player.LeaveEmpty(typeof(SlideSettingController), "sli");

        GameObject p8 = Panel(8, "SlideInspector");
        SlidePropertiesInspector spi = manager.GetComponent<SlidePropertiesInspector>();
        // NoSlide and Properties are separate children of panel 8, stored as noSlideWarning and
        // viewContent.
        Wire(spi, "noSlideWarning", Obj("NoSlide", p8));
        GameObject properties = Obj("Properties", p8);
        Wire(spi, "viewContent", properties);
        foreach (string f in new[] { "slideName", "slideNumber", "slideType", "slideDuration", "slideNodes", "slideAudio", "slideVideo" }) Ui<Text>(properties, f, spi);
        // This call only registers the existing playback view under id 9.
        Panel(9, "PlaybackView");

        // 10: inspector of the selected element
        GameObject p10 = Panel(10, "ElementInspector");
        Field(p10, "ElementName", sei, "UpdateElementName", sei, "elementNameInput");
        GameObject content = Obj("Content", p10);
        Wire(sei, "viewContent", content);
        // Text, Rect, Image and Interaction are sibling sections under Content. Each section is
        // handed to the inspector as its own field.
        GameObject text = Obj("Text", content);
        Wire(sei, "textInspector", text);
        // the font dropdowns start with one option: the inspector fills them from FontData on first use
        Dropdown font = Ui<Dropdown>(text, "FontFamily", sei, "dd_fontFamily");
        // Each font dropdown gets its helper component, TextFontDropdown or
        // TextFontWeightDropdown, next to it.
        font.gameObject.AddComponent<TextFontDropdown>();
        font.options.Add(new Dropdown.OptionData("Font"));
        On(font.onValueChanged, sei, "SetFont");
        Dropdown weight = Ui<Dropdown>(text, "FontWeight", sei, "dd_fontWeight");
        weight.gameObject.AddComponent<TextFontWeightDropdown>();
        weight.options.Add(new Dropdown.OptionData("Weight"));
        On(weight.onValueChanged, sei, "SetFontWeight");
        // TextValue has no owner and commits the whole text once, when editing ends.
        Field(text, "TextValue", sei, "SetNewTextValue");
        // Bold, Italic and Bullets each pass true to their setter and are stored as buttons on the
        // inspector.
        Btn(text, "Bold", sei, "SetFontBold", true, sei, "b_boldTextBut");
        Btn(text, "Italic", sei, "SetFontItalic", true, sei, "b_italcizeTextBut");
        Btn(text, "Bullets", sei, "SetFontBulletMode", true, sei, "b_bulletPointToggle");
        // TextColor opens ColorPicker with true. Its added Image is stored as text_color, while
        // the image section opens the same picker with false.
        Wire(sei, "text_color", Btn(text, "TextColor", sei, "ColorPicker", true).gameObject.AddComponent<Image>());
        // a number field's label: dragging it sideways changes the value
        InputField Number(InputField f) { Obj("Label", f.gameObject, typeof(Text), typeof(DraggableInputLabel)).GetComponent<Text>().text = f.name; return f; }
        Number(Field(text, "FontSize", sei, "SetFontSizeValue", sei, "fontsize_input", true));
        Number(Field(text, "LineSpacing", sei, "SetFontLineSpacingValue", sei, "fontspacing_input", true));
        string[] alignX = { "b_font_align_left", "b_font_align_center", "b_font_align_right" }, alignY = { "b_font_align_top", "b_font_align_mid", "b_font_align_bottom" };
        // The alignment buttons pass i, so left and top are 0, center and mid are 1, and right and
        // bottom are 2. Each is given sei as owner.
        for (int i = 0; i < 3; i++) { Btn(text, alignX[i], sei, "SetFontAlignmentX", i, sei); Btn(text, alignY[i], sei, "SetFontAlignmentY", i, sei); }
        Dropdown overflow = Ui<Dropdown>(text, "Overflow", sei, "dd_text_overflow");
        // The overflow option indexes are 0 Overflow and 1 Masked.
        overflow.options.AddRange(new[] { new Dropdown.OptionData("Overflow"), new Dropdown.OptionData("Masked") });
        On(overflow.onValueChanged, sei, "UpdateTextOverflow");
        On(Ui<Toggle>(text, "BestFit", sei, "tog_font_best_fit").onValueChanged, sei, "UpdateFontBestFit");
        // The best fit sizes sit in a container whose CanvasGroup is stored as bestfit_container.
        GameObject bestFitSizes = Ui<CanvasGroup>(text, "BestFitSizes", sei, "bestfit_container").gameObject;
        Number(Field(bestFitSizes, "BestFitMin", sei, "UpdateBestFitMinSize", sei, "font_best_fit_min", true));
        Number(Field(bestFitSizes, "BestFitMax", sei, "UpdateBestFitMaxSize", sei, "font_best_fit_max", true));
        GameObject rect = Obj("Rect", content);
        foreach (string f in new[] { "PosX", "PosY", "Width", "Height", "MinX", "MinY", "MaxX", "MaxY", "PivotX", "PivotY", "ScaleX", "ScaleY" })
            Number(Field(rect, f, sei, "Update" + f, sei, char.ToLower(f[0]) + f.Substring(1), true));
        On(Ui<Toggle>(rect, "AspectLock", sei, "aspectToggle").onValueChanged, sei, "UpdateAspectToggle");
        Btn(rect, "MirrorX", sei, "ToggleMirrorElementX");
        Btn(rect, "MirrorY", sei, "ToggleMirrorElementY");
        Btn(rect, "AnchorPreset", sei, "ToggleRectPositioning");
        GameObject presets = Hidden("AnchorPresets", rect);
        Wire(sei, "RectPositionHolder", presets);
        var sprites = new Sprite[16];
        // The preset buttons pass 0 to 15. Each gets a blank sprite named "anchor 0" to "anchor
        // 15" at the same index of RectSprites.
        for (int i = 0; i < 16; i++) { Btn(presets, "Preset " + i, sei, "UpdateRectPositioning", i); sprites[i] = new Sprite { name = "anchor " + i }; }
        Wire(sei, "RectSprites", sprites);
        GameObject image = Obj("Image", content);
        Wire(sei, "imageInspector", image);
        // The image color button opens ColorPicker with false. Its added Image is stored as
        // image_color.
        Wire(sei, "image_color", Btn(image, "ImageColor", sei, "ColorPicker", false).gameObject.AddComponent<Image>());
        // LoadImage calls the timeline editor's LoadImage_BTN, even though the button is stored on
        // the inspector as imageLoadBtn.
        Btn(image, "LoadImage", te, "LoadImage_BTN", null, sei, "imageLoadBtn");
        Btn(image, "ClearImage", sei, "ClearInspectorImage", null, sei, "imageDeleteBtn");
        foreach (string f in new[] { "imageLocationFileStatus", "imageSrcWidth", "imageSrcHeight" }) Ui<Text>(image, f, sei);
        // SourceSize and FullScreen each get a CanvasGroup, stored as imageSrcSize and imageSrcFS.
        Wire(sei, "imageSrcSize", Btn(image, "SourceSize", sei, "SetImageSourceSize").gameObject.AddComponent<CanvasGroup>());
        Wire(sei, "imageSrcFS", Btn(image, "FullScreen", sei, "SetImageFullScreen").gameObject.AddComponent<CanvasGroup>());
        GameObject interaction = Obj("Interaction", content);
        Wire(sei, "interactionInspector", interaction);
        Dropdown interactionType = Ui<Dropdown>(interaction, "Type", sei, "interactionTypeDropDown");
        // The interaction type indexes are 0 None and 1 Custom URL.
        interactionType.options.AddRange(new[] { new Dropdown.OptionData("None"), new Dropdown.OptionData("Custom URL") });
        On(interactionType.onValueChanged, sei, "DD_SetInteractivityType");
        // The URL field sits inside the CustomURL container, whose CanvasGroup is stored as
        // interactionCustomURLContainer. The field commits when editing ends.
        Field(Ui<CanvasGroup>(interaction, "CustomURL", sei, "interactionCustomURLContainer").gameObject, "URL", sei, "IF_InteractionCustomURL", sei, "interactionCustomURLInputField");
        Btn(interaction, "PausePlayback", sei, "TOG_SetPausePlaybackOption", null, sei, "togglePausePlaybackBtn").gameObject.AddComponent<Animator>();
        // One color picker, a child of panel 10, serves both the text and the image color buttons.
        GameObject picker = Hidden("ColorPicker", p10, typeof(ColorPickerControl));
        Wire(sei, "colorPicker", picker);
        Wire(sei, "colorPickerController", picker.GetComponent<ColorPickerControl>());
        Btn(picker, "Close", sei, "CloseColorPicker");
        Player.LeaveEmpty(typeof(SlideElementInspector), "currentElementObj");

        // 11: elements of the active node
        GameObject p11 = Panel(11, "SlideElements", typeof(SlideElementLayerUpdateManager));
        // The same Content transform is the elements controller's row parent and the layer
        // manager's contentParent.
        Transform elements = List(p11, "ElementList", sec, "ReorderElement");
        Wire(sec, "m_tList", elements);
        Wire(p11.GetComponent<SlideElementLayerUpdateManager>(), "contentParent", elements);
        // Element rows call GoBtn on click and carry a LockButton.
        Wire(sec, "m_Item", Row("SlideElementItem", typeof(SlideElementItem), "GoBtn", "LockButton"));
        // AddText passes 0 and AddImage passes 1. The two Buttons are stored in that order.
        Wire(sec, "addElementButtons", new[] { Btn(p11, "AddText", sec, "AddNewElement", 0), Btn(p11, "AddImage", sec, "AddNewElement", 1) });
        Player.LeaveEmpty(typeof(SlideElementsController), "lastSelectedElement");

        // 12: test modules
        GameObject p12 = Panel(12, "TestModules");
        // Test module drops call ReorderModule on the test module controller.
        Wire(tmc, "m_tList", List(p12, "TestModuleList", tmc, "ReorderModule"));
        Wire(tmc, "m_Item", Row("TestModuleListItem", typeof(TestModuleListItem), "GoBtn", "GoQuestionsBtn", "DeleteModule", "DuplicateModule"));
        Btn(p12, "AddTestModule", tmc, "AddNewModule");
        GameObject testModuleSettings = Hidden("TestModuleSettings", p12, typeof(TestModuleSettingController));
        TestModuleSettingController tmsc = testModuleSettings.GetComponent<TestModuleSettingController>();
        tmc.module_Setting_Controller = testModuleSettings;
        // The test module form sends every change of name and description to its controller until
        // Save or Cancel.
        Field(testModuleSettings, "moduleName", tmsc, "UpdateModuleName", tmsc, null, true);
        Field(testModuleSettings, "moduleDesc", tmsc, "UpdateModuleDesc", tmsc, null, true);
        Btn(testModuleSettings, "Save", tmsc, "SaveForm");
        Btn(testModuleSettings, "Cancel", tmsc, "CancelForm");
        Player.LeaveEmpty(typeof(TestModuleSettingController), "tmli");

        // 13: questions of the test module
        GameObject p13 = Panel(13, "TestQuestions");
        // Question drops call ReorderSlide on the test question controller.
        Wire(tqc, "m_tList", List(p13, "QuestionList", tqc, "ReorderSlide"));
        Wire(tqc, "m_Item", Row("TestQuestionListItem", typeof(TestQuestionListItem), "GoBtn", "DeleteSlide", "DuplicateSlide"));
        Btn(p13, "AddQuestion", tqc, "AddNewQuestion");
        GameObject questionSettings = Hidden("QuestionSettings", p13, typeof(TestQuestionSettingController));
        TestQuestionSettingController tqsc = questionSettings.GetComponent<TestQuestionSettingController>();
        tqc.slide_Setting_Controller = questionSettings;
        // AddAnswer calls AddNewAnswserItem and is also stored on the settings controller as
        // AddAnswerButton.
        tqsc.AddAnswerButton = Btn(questionSettings, "AddAnswer", tqsc, "AddNewAnswserItem");
        Btn(questionSettings, "AddTrueFalse", tqsc, "AddTrueFalseAnswers");
        Btn(questionSettings, "AddFillIn", tqsc, "AddFITBAnswer");
        Btn(questionSettings, "Mandatory", tqsc, "SetMandatoryToggle");
        // Several buttons are stored on the settings controller as GameObjects instead of Buttons.
        tqsc.toggleAudioLoop = Btn(questionSettings, "AudioLoop", tqsc, "ToggleAudioLoop").gameObject;
        tqsc.imageBtn = Btn(questionSettings, "Image", tqsc, "GetFileImgBtn").gameObject;
        tqsc.clearImageBtn = Btn(questionSettings, "ClearImage", tqsc, "ClearFileImgBtn").gameObject;
        Btn(questionSettings, "Audio", tqsc, "GetAudioFileBtn");
        tqsc.clearAudioFieldButton = Btn(questionSettings, "ClearAudio", tqsc, "ClearAudioFileBtn").gameObject;
        Btn(questionSettings, "Save", tqsc, "SaveForm");
        Btn(questionSettings, "Cancel", tqsc, "CancelForm");
        // Each answer row prefab has an Answer field that commits on end edit and is stored as
        // AnswerInput, plus a Correct toggle and a Delete button.
        GameObject answer = Prefab("TestQuestionAnswerListItem", typeof(TestQuestionAnswerListItem));
        TestQuestionAnswerListItem ali = answer.GetComponent<TestQuestionAnswerListItem>();
        Field(answer, "Answer", ali, "UpdateAnswerText", ali, "AnswerInput");
        var correct = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
        // A click on the Correct toggle calls SetToggle through an added EventTrigger. The
        // toggle's own onValueChanged gets no listener.
        On(correct.callback, ali, "SetToggle");
        ali.CorrectAnswerToggle = Ui<Toggle>(answer, "Correct");
        ali.CorrectAnswerToggle.gameObject.AddComponent<EventTrigger>().triggers.Add(correct);
        Btn(answer, "Delete", ali, "DeleteAnswer");
        // The settings controller receives the answer row prefab as AnswerObject.
        tqsc.AnswerObject = answer;
        Player.LeaveEmpty(typeof(TestQuestionSettingController), "tqli");

        // 14: course resources
        GameObject p14 = Panel(14, "CourseResources");
        Btn(p14, "Add", cr, "ShowAddView");
        Btn(p14, "Close", cr, "CloseView");
        // Resource rows go under Resources. Rows carry Edit and Remove buttons and have no click
        // action of their own.
        cr.ResourceContainer = Obj("Resources", p14).transform;
        cr.ResourceItem = Row("CourseResourceItem", typeof(CourseResourceItem), null, "EditBtn", "RemoveBtn");
        cr.AddNewWindow = Hidden("AddWindow", p14);
        // The Name and URL inputs carry no listeners. The Add button in this window calls
        // AddNewResource.
        cr.ResourceNameInput = Ui<InputField>(cr.AddNewWindow, "Name");
        cr.ResourceURLInput = Ui<InputField>(cr.AddNewWindow, "URL");
        Btn(cr.AddNewWindow, "Add", cr, "AddNewResource");
        Btn(cr.AddNewWindow, "Cancel", cr, "HideAddView");
        cr.EditWindow = Hidden("EditWindow", p14);
        // The edit window has its own pair of inputs, and its Save button calls EditResource.
        cr.EditResourceNameInput = Ui<InputField>(cr.EditWindow, "Name");
        cr.EditResourceURLInput = Ui<InputField>(cr.EditWindow, "URL");
        Btn(cr.EditWindow, "Save", cr, "EditResource");
        Btn(cr.EditWindow, "Cancel", cr, "HideEditView");

        // The panel array is handed over last, once every slot from 0 to 14 has been filled by
        // Panel.
        vc.UI_View = views;
        Player.LeaveEmpty(typeof(ViewController), "previousPanel");
        Player.LeaveEmpty(typeof(ViewController), "currentPanel");
    }
}
