// The learner portal and course player's scene ("My IBT", FileManager.editorBuild = false): the manager, the portal
// (IBT_Engine's views, desktop and mobile), the course player (PlayBack_Engine, panel 9 of the ViewController),
// the virtual lab, the updater, the WebGL cache, the modal; the prefabs of their lists and the buttons' bindings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Scenes
{
    /// <summary>
    /// PlayerScene passes its four build flags through unchanged to PlayerParts.Build, which
    /// creates every object of this scene in one pass.
    /// </summary>
    static void PlayerScene(bool webgl, bool mobile, bool lab, bool appstore) { PlayerParts.Build(webgl, mobile, lab, appstore); }

    /// <summary>The player scene's parts and the helpers only it uses (the shared ones are in Scenes.cs).</summary>
    static class PlayerParts
    {
        /// <summary>
        /// Build works top to bottom, and later steps read fields that earlier steps filled. The
        /// manager comes first because FileManager later receives the portal root and the lab view.
        /// The portal comes before the course player because pb.IBT_ takes the portal root. Each
        /// Put comes before any line that reads the fields it sets.
        /// </summary>
        internal static void Build(bool webgl, bool mobile, bool lab, bool appstore)
        {
            // ---------- the manager ----------
            GameObject manager = Obj("Manager", (Transform)null, typeof(FileManager), typeof(Database), typeof(ViewController), typeof(TestDisplayController),
                typeof(SlideController), typeof(FontData), typeof(AudioController), typeof(Resizer));
            // FileManager gets the flags as given. Only the mobile flag is also read again later,
            // to decide which portal flavour starts hidden.
            FileManager fm = manager.GetComponent<FileManager>();
            fm.editorBuild = false;
            fm.UseWebGL = webgl;
            fm.mobileBuild = mobile;
            fm.isLabMachine = lab;
            // The serial is read from the LAB_SERIAL environment variable at build time. The
            // fallback applies only when the variable is unset, because ?? does not replace an
            // empty string.
            fm.labserial = Environment.GetEnvironmentVariable("LAB_SERIAL") ?? "SN-A01";
            fm.buildForAppleAppStore = appstore;
            // The Text component is added in the same call, so the GetComponent<Text>() on the
            // next line finds it.
            fm.ResolutionWarningView = Hidden("ResolutionWarning", manager, typeof(Text));   // Resizer's warning over a window of an unsupported shape
            fm.ResolutionWarningView.GetComponent<Text>().text = "Unsupported window shape";
            SlideController slides = manager.GetComponent<SlideController>();       // the editor's slide folder (panel 7), closed
            // This hidden folder is both the parent of SlideController's settings object and
            // ViewController panel 7 (see the UI_View array below), so the two must stay the same
            // object.
            GameObject slideFolder = Hidden("SlideFolder", manager);
            slides.slide_Setting_Controller = Hidden("SlideSettings", slideFolder);
            // Put creates a child named "_sb" under the folder and stores it in the controller's
            // _sb field, adding whatever component that field's type requires.
            Put(slides, slideFolder, "_sb");
            // Both font assets are created in code with only a name set, one named Regular and one
            // Bold.
            manager.GetComponent<FontData>().validFonts = new[] { new TMP_FontAsset { name = "Regular" }, new TMP_FontAsset { name = "Bold" } };
            AudioController audio = manager.GetComponent<AudioController>();
            // Three AudioSources are created, each on its own child (Channel0 to Channel2). Wire
            // stores the resulting array in the controller's "channels" field by reflection.
            Wire(audio, "channels", Enumerable.Range(0, 3).Select(i => Obj("Channel" + i, manager, typeof(AudioSource)).GetComponent<AudioSource>()).ToArray());
            // Each of the five named sounds gets a clip of one sample, one channel, 44100 Hz, not
            // streamed. This is enough for the lookup by name to find a clip.
            Wire(audio, "sounds", new[] { "transition", "correct_a", "incorrect_a", "test_passed", "test_failed" }
                .Select(n => new AudioController.NamedSound { name = n, clip = AudioClip.Create(n, 1, 1, 44100, false) }).ToList());
            Obj("Main Camera", (Transform)null, typeof(Camera));

            // ---------- the portal ----------
            GameObject ibtObj = Obj("IBT", (Transform)null, typeof(IBT_Engine));
            // The same IBT_Engine receives both portal flavours: the desktop fields unprefixed and
            // the mobile twins through the "mobile_" prefix.
            IBT_Engine ibt = ibtObj.GetComponent<IBT_Engine>();
            GameObject portal = Obj("MyIBT", ibtObj);
            // FileManager is handed the portal root, which holds both the Desktop and the Mobile
            // subtrees.
            fm.myIBTView = portal;
            // The desktop call must run first, because only it fills ibt.qrPanel, which the QR
            // camera below is parented to.
            Portal(ibt, Obj("Desktop", portal), "");
            Portal(ibt, Obj("Mobile", portal), "mobile_");
            (mobile ? ibt.views[0] : ibt.mobile_views[0]).viewObj.transform.parent.gameObject.SetActive(false);
            // The decode camera becomes a child of the desktop QR panel. This works only after
            // Portal(..., "") has set qrPanel.
            Put(ibt, ibt.qrPanel, "qrDecodeCamera");
            // The decode controller is added to the camera's own object, which exists only after
            // the previous Put.
            ibt.qrcodedecodecontroller = ibt.qrDecodeCamera.gameObject.AddComponent<QRCodeDecodeController>();
            IBT_Modal modal = Obj("Modal", (Transform)null, typeof(IBT_Modal)).GetComponent<IBT_Modal>();
            // modalView is a child of the modal's own object, and the title and description texts
            // are created under it by the next Put.
            Put(modal, modal.gameObject, "modalView");
            Put(modal, modal.modalView, "titleText descText");
            // The Close button calls BTN_CloseModal on the modal component, not on the view
            // object.
            Btn(modal.modalView, "Close", modal, "BTN_CloseModal");

            // ---------- the course player: ViewController panel 9 ----------
            GameObject playObj = Obj("Playback", (Transform)null, typeof(PlayBack_Engine));
            PlayBack_Engine pb = playObj.GetComponent<PlayBack_Engine>();
            // The player keeps the portal root, the same object FileManager.myIBTView holds.
            pb.IBT_ = portal;
            pb.editorUI = Obj("EditorUI", playObj, typeof(CanvasGroup));
            // This hidden panel is the player's whole view. It is registered below as
            // ViewController panel 9.
            GameObject panel = Hidden("PlaybackView", playObj);
            panel.AddComponent<PlaybackToolbarInit>();
            // Wire stores viewPanel by reflection, and the next line reads it back with Get to
            // parent the slide canvas. That is why the order of these two lines matters.
            Wire(pb, "viewPanel", Obj("ViewPanel", panel));
            GameObject canvas = Obj("SlideCanvas", Get<GameObject>(pb, "viewPanel"), typeof(SlideCanvasController), typeof(MobileElementResizer));
            MobileElementResizer resizer = canvas.GetComponent<MobileElementResizer>();
            // The video container and the element container are both children of the slide canvas,
            // with the video container created first.
            resizer.videoContainer = Obj("Video_", canvas, typeof(AspectRatioFitter));
            resizer.elementContainer = Obj("Elements", canvas);
            SlideCanvasController scc = canvas.GetComponent<SlideCanvasController>();
            // The controller's editor element container is the same transform as the resizer's
            // element container, so both components work on one list of slide elements.
            Wire(scc, "element_container_editor", resizer.elementContainer.transform);
            Wire(scc, "ui_element_text", SlideTextPrefab());
            Wire(scc, "ui_element_image", SlideImagePrefab());
            // The video prefab carries the VideoPlayer, and a RawImage child named RenderView is
            // added as its display surface.
            GameObject video = Prefab("VideoAsset", typeof(VideoPlayer));
            Obj("RenderView", video, typeof(RawImage));
            pb.videoComponentAsset = video;
            // Row creates slideNameText and slideButton as children and fills both fields. Because
            // slideButton is Button-typed, the next line can use its onClick directly.
            GameObject indexItem = Row("IndexMenuItem", typeof(IndexMenuItem), "slideNameText slideButton");
            On(indexItem.GetComponent<IndexMenuItem>().slideButton.onClick, indexItem.GetComponent<IndexMenuItem>(), "BTN_LoadSlide");
            // Both toolbars share the one index row prefab built above.
            pb.toolbarDesktop = Toolbar("ToolbarDesktop", panel, pb, indexItem);
            pb.toolbarMobile = Toolbar("ToolbarMobile", panel, pb, indexItem);
            // Only the mobile toolbar gets PlaybackToolMobile, whose btnObject is a child carrying
            // a CanvasGroup. It also gets an Animator and starts hidden, while the desktop toolbar
            // stays active.
            pb.toolbarMobile.AddComponent<PlaybackToolMobile>().btnObject = Obj("Buttons", pb.toolbarMobile, typeof(CanvasGroup));
            pb.toolbarMobile.AddComponent<Animator>();
            pb.toolbarMobile.SetActive(false);
            // The module row and resource row prefabs are built once and shared by the desktop and
            // mobile module menus.
            GameObject moduleItem = ModuleItemPrefab();
            GameObject resourceItem = Row("CourseResourceMenuItem", typeof(CourseResourceMenuItem), "nameTxt");
            // Row adds no Button, so the resource row gets one here before its click is bound to
            // BTN_OpenResource.
            On(resourceItem.AddComponent<Button>().onClick, resourceItem.GetComponent<CourseResourceMenuItem>(), "BTN_OpenResource");
            pb.ModuleMenuObj = ModuleMenu("ModuleMenu", panel, pb, moduleItem, resourceItem);
            pb.ModuleMenuMobileObj = ModuleMenu("ModuleMenuMobile", panel, pb, moduleItem, resourceItem);
            // Only the desktop module menu starts active. The mobile one is hidden here, matching
            // the toolbars.
            pb.ModuleMenuMobileObj.SetActive(false);
            // The loading screen and the notification must exist before the next line, which
            // creates loadingBackground inside the loading screen.
            Put(pb, panel, "LoadingScreen remoteTestDisabledNotification");
            Put(pb, pb.LoadingScreen, "loadingBackground");
            pb.LoadingScreen.SetActive(false);
            pb.remoteTestDisabledNotification.SetActive(false);
            pb.remoteTestDisabledNotification.AddComponent<Text>().text = "Final Test has been disabled. Must complete at a WELVOZO location.";
            // The Close button calls SetActive(false) on the notification itself, so it hides its
            // own parent view.
            Btn(pb.remoteTestDisabledNotification, "Close", pb.remoteTestDisabledNotification, "SetActive", false);
            // The test views sit under the player panel, but their controller is the manager's
            // TestDisplayController.
            Tests(manager.GetComponent<TestDisplayController>(), Obj("Tests", panel));

            // ViewController: panel 6 the dialog window, 7 the editor's slide folder (closed), 9 the player
            GameObject dialogObj = Hidden("Dialog", playObj, typeof(DialogWindow));
            DialogWindow dialog = dialogObj.GetComponent<DialogWindow>();
            // button1 and button2 are Button-typed fields filled by this Put. The next two lines
            // read them back to bind the dialog's confirm choices.
            Put(dialog, dialogObj, "dialogTitle dialogDescription statusDialog button1 button2");
            // Both buttons call the same ConfirmDialog method: button1 passes true and button2
            // passes false.
            On(Get<Button>(dialog, "button1").onClick, dialog, "ConfirmDialog", true);
            On(Get<Button>(dialog, "button2").onClick, dialog, "ConfirmDialog", false);
            // Btn returns the new button, so button3Text is created as a child of that button's
            // object.
            Put(dialog, Btn(dialogObj, "Button3", dialog, "CancelDialog").gameObject, "button3Text");
            // ViewController gets ten entries with view_ID equal to the index, 0 to 9. Only
            // indexes 6, 7 and 9 hold an object (the dialog, the slide folder, the player panel);
            // the other seven hold null.
            manager.GetComponent<ViewController>().UI_View = Enumerable.Range(0, 10).Select(i => new ViewItem
            {
                view_ID = i,
                view_Obj = i == 6 ? dialogObj : i == 7 ? slideFolder : i == 9 ? panel : null,
            }).ToArray();

            // ---------- the virtual lab (a lab admin's view) ----------
            GameObject labView = Hidden("VirtualLab", (GameObject)null, typeof(VirtualLab_Master));
            // The lab view is a hidden root object, and FileManager holds a reference to it.
            fm.virtualLabView = labView;
            VirtualLab_Master vl = labView.GetComponent<VirtualLab_Master>();
            // The PC row gets a Button added here, since Row adds none, and its click calls
            // BTN_Login on the row's own VirtualLab_PC.
            GameObject pc = Row("VirtualLab_PC", typeof(VirtualLab_PC), "PCText");
            On(pc.AddComponent<Button>().onClick, pc.GetComponent<VirtualLab_PC>(), "BTN_Login");
            // The lab row works the same way, with its click calling BTN_SelectLab on its
            // VirtualLab_LabItem.
            GameObject labItem = Row("VirtualLab_LabItem", typeof(VirtualLab_LabItem), "LabText");
            On(labItem.AddComponent<Button>().onClick, labItem.GetComponent<VirtualLab_LabItem>(), "BTN_SelectLab");
            vl.virtualPCItem = pc;
            vl.virtualLabItem = labItem;
            // adminOptionsContainer must be filled here, because the next Put parents all the
            // admin fields under it.
            Put(vl, labView, "browsingLabText virtualLabContainer virtualPCContainer noMachineSelected machineOffline adminOptionsContainer");
            Put(vl, vl.adminOptionsContainer, "Admin_PC Admin_NORCATID Admin_CourseName Admin_Module Admin_Page Admin_BTNLogin Admin_BTNLogout Admin_Login_WelvozoID");
            // These five admin fields are GameObjects, so Put adds no component to them, and each
            // gets its Text here.
            foreach (GameObject g in new[] { vl.Admin_PC, vl.Admin_NORCATID, vl.Admin_CourseName, vl.Admin_Module, vl.Admin_Page }) g.AddComponent<Text>();
            vl.adminOptionsContainer.SetActive(false);
            vl.machineOffline.SetActive(false);
            // Both admin buttons get a Button component but no click binding in this method.
            vl.Admin_BTNLogin.AddComponent<Button>();
            vl.Admin_BTNLogout.AddComponent<Button>();
            vl.Admin_Login_WelvozoID_Text = Obj("Text", vl.Admin_Login_WelvozoID, typeof(Text)).GetComponent<Text>();   // shows what is typed
            // The InputField is given the child Text as its textComponent, so typed input is drawn
            // in that child.
            vl.Admin_Login_WelvozoID.AddComponent<InputField>().textComponent = vl.Admin_Login_WelvozoID_Text;

            // ---------- the updater, the WebGL cache ----------
            GameObject updater = Obj("Updater", (Transform)null, typeof(xcUpdate));
            // The update UI is a hidden child of the updater object.
            GameObject updateUIObj = Hidden("UpdateUI", updater, typeof(xcUpdateUI));
            xcUpdateUI updateUI = updateUIObj.GetComponent<xcUpdateUI>();
            // Both containers are component-typed fields, hence the .gameObject calls on the next
            // lines.
            Put(updateUI, updateUIObj, "UpdateContainer DownloadContainer");
            // Skip and Update call the same method: Skip passes 0 and Update passes 1.
            Btn(updateUI.UpdateContainer.gameObject, "Skip", updateUI, "OnUpdateSelection", 0);
            Btn(updateUI.UpdateContainer.gameObject, "Update", updateUI, "OnUpdateSelection", 1);
            Put(updateUI, updateUI.DownloadContainer.gameObject, "windowsVersionText DownloadBar");
            // The WebGL manager and the memory cache display share one object. Each gets its own
            // panel child, and both panels start hidden.
            GameObject web = Obj("WebGL", (Transform)null, typeof(xcWebGLManager), typeof(displayMemoryCache));
            xcWebGLManager wgl = web.GetComponent<xcWebGLManager>();
            Put(wgl, web, "panelBuffer");
            Put(wgl, wgl.panelBuffer, "txtCachingFile sldCachingProgress");
            wgl.panelBuffer.SetActive(false);
            displayMemoryCache dmc = web.GetComponent<displayMemoryCache>();
            Put(dmc, web, "memoryDisplay");
            Put(dmc, dmc.memoryDisplay, "txtMemoryCache");
            dmc.memoryDisplay.SetActive(false);
        }

        /// <summary>One flavour's portal (prefix "" desktop, "mobile_" mobile): IBT_Engine's views 0-12 and their fields.</summary>
        static void Portal(IBT_Engine ibt, GameObject root, string p)
        {
            // The array index is the view number. Entries 6, 7 and 10 are null and produce views
            // with no object, and entry 11 is Loading.
            string[] names = { "Login", "Dashboard", "MyTraining", "BrowseCourses", "CourseDetails", "Purchase", null, null, "Logout", "Profile", null, "Loading" };
            // A null name yields a Views entry whose viewObj is null, so the list keeps its
            // indexes.
            var views = names.Select(n => new Views { viewObj = n == null ? null : Obj(n, root) }).ToList();
            views.Add(views[4]);                                    // SetNav(4) shows the course details as view 12
            // The field name is the prefix plus "views", so the mobile call fills mobile_views.
            Wire(ibt, p + "views", views);
            // Local aliases for the views by index: 0 login, 1 dashboard, 2 training, 3 browse, 4
            // details, 5 purchase, 8 logout, 9 profile.
            GameObject login = views[0].viewObj, dash = views[1].viewObj, train = views[2].viewObj, browse = views[3].viewObj;
            GameObject details = views[4].viewObj, buy = views[5].viewObj, logout = views[8].viewObj, profile = views[9].viewObj;

            // header (masterView) and login (view 0)
            Put(ibt, root, "masterView", p);
            // G reads back the field just set. With p = "mobile_" it reads mobile_masterView.
            GameObject header = G(ibt, p + "masterView");
            string[] nav = { "B_Dashboard", "B_MyTraining", "B_BrowseCourses", "B_AccountProfile" };
            Put(ibt, header, string.Join(" ", nav) + " profileImage userWelcomeText", p);
            // Nav button i calls SetNav(i): B_Dashboard passes 0, B_MyTraining 1, B_BrowseCourses
            // 2, B_AccountProfile 3.
            for (int i = 0; i < nav.Length; i++) Bind(G(ibt, p + nav[i]), ibt, "SetNav", i);
            Btn(header, "Logout", ibt, "DebugLogout");
            // Each link button's child name is also the name of the method it calls.
            foreach (string link in new[] { "BTN_SupportURL", "BTN_WelvozoURL", "BTN_MyIBTURL", "BTN_Contact", "BTN_Privacy_Policy", "BTN_Terms" }) Btn(header, link, ibt, link);
            Put(ibt, login, "mainLoginPanel qrPanel statusView", p);
            // If the flavour has no mainLoginPanel field, G returns null and the form fields go
            // straight into the login view.
            GameObject form = G(ibt, p + "mainLoginPanel") ?? login;
            Put(ibt, form, "IF_username IF_password saveLoginInfo loginSB", p);
            Btn(form, "LoginButton", ibt, "DebugLogin");
            Btn(form, "ForgotPassword", ibt, "BTN_ForgotPassword");
            // Only the desktop flavour gets QR login, because only it has a QR panel.
            if (p == "")
            {
                Btn(form, "QRLogin", ibt, "loadQRCamera");
                Btn(ibt.qrPanel, "CloseQR", ibt, "closeQRCamera");
                ibt.qrPanel.SetActive(false);
            }
            // statusView, and then errorLogin, must be filled in this order, since each Put reads
            // the object the previous one created.
            Put(ibt, G(ibt, p + "statusView"), "loadingLogin errorLogin", p);
            Put(ibt, G(ibt, p + "errorLogin"), "errorLoginTitle errorLoginDesc", p);
            Btn(G(ibt, p + "errorLogin"), "Retry", ibt, "BTN_LoginRetry");

            // dashboard (view 1): the enrolled courses
            GameObject enrolled = Row("IBT_EnrolledCourseItem", typeof(IBT_EnrolledCourseItem), "courseName courseImg courseModules courseValidity courseDuration courseProgressText courseProgressBar loader");
            IBT_EnrolledCourseItem ec = enrolled.GetComponent<IBT_EnrolledCourseItem>();
            // These three texts sit inside their container objects, not directly on the row.
            Put(ec, ec.courseModules, "courseModulesText");
            Put(ec, ec.courseValidity, "courseValidityText");
            Put(ec, ec.courseDuration, "courseDurationText");
            On(enrolled.AddComponent<Button>().onClick, ec, "BTN_LaunchCourse");
            Wire(ibt, p + "enrolledCourseItem", enrolled);
            // Any listed field with no mobile_ twin is skipped in the mobile call instead of
            // throwing.
            Put(ibt, dash, "B_Dash_ViewAll B_Dash_ViewRecent B_Dash_ViewInSession B_Dash_ViewHideLegacy B_Dash_ViewRefresh enrolledCourseSearch " +
                "fullname company dash_welvozoID welvozoQRID enrolledCourseCount completionPercent completion_progress_wheel statusTitleDashboardFilter noEnrolledFilterFound dashSB", p);
            string[] filters = { "BTN_EP_ViewAll", "BTN_EP_ViewRecent", "BTN_EP_ViewInSession", "BTN_EP_Legacy", "BTN_Refresh" };
            string[] filterButtons = { "B_Dash_ViewAll", "B_Dash_ViewRecent", "B_Dash_ViewInSession", "B_Dash_ViewHideLegacy", "B_Dash_ViewRefresh" };
            // The two arrays are paired by index. For example, i = 3 binds B_Dash_ViewHideLegacy
            // to BTN_EP_Legacy, and i = 4 binds B_Dash_ViewRefresh to BTN_Refresh.
            for (int i = 0; i < 5; i++) Bind(G(ibt, p + filterButtons[i]), ibt, filters[i]);
            // The InputField comes from Put, which adds the field's component type to the created
            // child. onEndEdit then reaches EnrolledSearch.
            On(G(ibt, p + "enrolledCourseSearch").GetComponent<InputField>().onEndEdit, ibt, "EnrolledSearch");
            Btn(dash, "ClearSearch", ibt, "BTN_ClearEnrolledSearch");
            // Scroll returns the viewport, so enrolledCourseContainer is created under it and
            // becomes the scroll content.
            Put(ibt, Scroll("EnrolledCourses", dash), "enrolledCourseContainer", p);

            // my training (view 2): the training records and a record's details
            GameObject record = Row("IBT_TrainingRecordItem", typeof(IBT_TrainingRecordItem), "courseName completionDate expiryDate validityText validityIcon detailsButton");
            // The details button is the row's Button-typed field, and Bind reuses that Button
            // instead of adding one.
            Bind(record.GetComponent<IBT_TrainingRecordItem>().detailsButton, record.GetComponent<IBT_TrainingRecordItem>(), "BTN_ViewDetails");
            Wire(ibt, p + "mytraining_record_item", record);
            // The record details module row is a prefab handed to the engine. It is separate from
            // the record row above.
            Wire(ibt, p + "mt_record_details_object", Row("IBT_RecordDetailsModuleItem", typeof(IBT_RecordDetailsModuleItem), "moduleName moduleResult moduleResultBar"));
            Put(ibt, train, "B_MT_ViewAll B_MT_ViewValid mytraining_search MT_fullname mytraining_norcatid mytraining_qr mytraining_profileimg " +
                "mytraining_recordscount MT_ViewTypeText noRecordsAvailable mytrainingSB mt_record_details_view", p);
            Bind(G(ibt, p + "B_MT_ViewAll"), ibt, "BTN_MT_ViewAll");
            Bind(G(ibt, p + "B_MT_ViewValid"), ibt, "BTN_MT_ViewValid");
            On(G(ibt, p + "mytraining_search").GetComponent<InputField>().onEndEdit, ibt, "MyTrainingSearch");
            Btn(train, "ClearSearch", ibt, "BTN_ClearMyTrainingSearch");
            Put(ibt, Scroll("Records", train), "mytraining_container", p);
            // The record details view is filled after the training Put has created it.
            GameObject recordView = G(ibt, p + "mt_record_details_view");
            Put(ibt, recordView, "mt_record_details_courseName mt_record_details_moduleCount mt_record_valid_until_field mt_record_details_score_counter " +
                "mt_record_details_score_percent mt_record_details_nodata mt_record_details_downloadBtn", p);
            // The download button gets a Button component but no click binding here.
            G(ibt, p + "mt_record_details_downloadBtn").AddComponent<Button>();
            Btn(recordView, "Close", ibt, "BTN_CloseRecordDetails");
            Put(ibt, Scroll("Modules", recordView), "mt_record_details_container", p);

            // browse courses (view 3): the catalogue; ScrollRect -> viewport -> content (the mobile list reads it)
            GameObject course = Row("IBT_CourseItem", typeof(IBT_CourseItem), "courseName courseImg courseModules courseValidity courseDuration loader");
            IBT_CourseItem ci = course.GetComponent<IBT_CourseItem>();
            Put(ci, ci.courseModules, "courseModulesText");
            Put(ci, ci.courseValidity, "courseValidityText");
            Put(ci, ci.courseDuration, "courseDurationText");
            On(course.AddComponent<Button>().onClick, ci, "BTN_ViewCourse");
            Wire(ibt, p + "courseItem", course);
            Put(ibt, browse, "courseSearch courseCount coursesSB next_browse prev_browse", p);
            On(G(ibt, p + "courseSearch").GetComponent<InputField>().onEndEdit, ibt, "CourseSearch");
            Btn(browse, "ClearSearch", ibt, "BTN_ClearCourseSearch");
            Put(ibt, Scroll("Courses", browse), "courseItemContainer", p);

            // course details (views 4 and 12), purchase (view 5)
            Put(ibt, details, "courseTitle courseSubtitle courseBody courseDetailsImg courseModules courseValid courseDuration priceDetails " +
                "purchaseBtn requestBtn callReplace courseDetailsSB", p);
            // The Loader child is created inside the course details image.
            Obj("Loader", G(ibt, p + "courseDetailsImg"));
            // These are the engine's own courseModules, courseValid and courseDuration fields,
            // distinct from the same-named fields on the course rows.
            Put(ibt, G(ibt, p + "courseModules"), "courseModulesText", p);
            Put(ibt, G(ibt, p + "courseValid"), "courseValidText", p);
            Put(ibt, G(ibt, p + "courseDuration"), "courseDurationText", p);
            Put(ibt, G(ibt, p + "priceDetails"), "coursePrice coursePriceDetails", p);
            Bind(G(ibt, p + "purchaseBtn"), ibt, "BTN_BuyCourse");
            Bind(G(ibt, p + "requestBtn"), ibt, "BTN_RequestCourse");
            Btn(details, "Close", ibt, "BTN_CloseCourseDetails");
            Put(ibt, buy, "purchase_coursename purchase_course_cost purchase_course_cost_hst purchase_course_cost_total purchase_billing_address " +
                "cardholder_name card_number card_expiry_month card_expiry_year card_ccv payment_verify payment_error payment_success", p);
            Btn(buy, "Confirm", ibt, "BTN_PurchaseConfirm");
            Btn(buy, "Close", ibt, "BTN_ClosePurchase");
            Put(ibt, G(ibt, p + "payment_error"), "purchase_response_message", p);
            Btn(G(ibt, p + "payment_error"), "OK", ibt, "BTN_PurchaseFailureConfirm");
            Btn(G(ibt, p + "payment_success"), "OK", ibt, "BTN_PurchaseSuccessConfirm");
            // All three payment states start hidden, and the purchase view shows none of them at
            // first.
            foreach (string s in new[] { "payment_verify", "payment_error", "payment_success" }) G(ibt, p + s).SetActive(false);

            // log out (view 8, over the current view), profile (view 9), loading a streamed course (view 11)
            Btn(logout, "Confirm", ibt, "DebugLogoutConfirm");
            // Cancel hides the logout view itself. Confirm instead calls DebugLogoutConfirm on the
            // engine.
            Btn(logout, "Cancel", logout, "SetActive", false);
            Put(ibt, profile, "profile_firstname profile_lastname profile_email profile_dateofbirth profile_phonenumber profile_username profile_password " +
                "profile_image profile_qr profile_welvozoID profileFullname noCompany companyName companyLogo streamingToggle profileSB codeView call_to_action_qr_object", p);
            // Only the desktop flavour gets the code view and its toggle.
            if (p == "")
            {
                // ToggleCodeView is called with true by ShowCode and with false by the Close
                // button below.
                Btn(profile, "ShowCode", ibt, "ToggleCodeView", true);
                // These fields must be filled before the two Bind calls that read qrCodeButton and
                // barCodeButton.
                Put(ibt, ibt.codeView, "qrCodeContainer barCodeContainer qrCodeButton barCodeButton e_qrController");
                Bind(ibt.qrCodeButton.gameObject, ibt, "BTN_ViewQRCode");
                Bind(ibt.barCodeButton.gameObject, ibt, "BTN_ViewBarcode");
                Btn(ibt.codeView, "Close", ibt, "ToggleCodeView", false);
                ibt.codeView.SetActive(false);
            }
        }

        /// <summary>A playback toolbar: transport buttons (an icon as child 0), scrubber, texts in their own containers, index and help views.</summary>
        static GameObject Toolbar(string name, GameObject parent, PlayBack_Engine pb, GameObject indexItem)
        {
            // Each toolbar gets its own PlaybackToolbarController. Transport and exit calls go to
            // the shared PlayBack_Engine, while index and help calls go to the toolbar's own
            // controller.
            GameObject bar = Obj(name, parent, typeof(PlaybackToolbarController));
            PlaybackToolbarController tbc = bar.GetComponent<PlaybackToolbarController>();
            // The two arrays are paired by index. Both play_BTN and pause_BTN call PausePlayback.
            string[] buttons = { "play_BTN", "pause_BTN", "previous_BTN", "next_BTN" };
            string[] calls = { "PausePlayback", "PausePlayback", "SlidePrevious_BTN", "SlideNext_BTN" };
            Put(tbc, bar, string.Join(" ", buttons) + " menuHomeButton menuIndexButton mute_BTN audio_volume s_Scrubber slideNameText HelpButton");
            // Bind adds a Button if the child has none. The Icon is the button's first child,
            // because Put created the button with no children.
            for (int i = 0; i < 4; i++) { Bind(G(tbc, buttons[i]), pb, calls[i]); Obj("Icon", G(tbc, buttons[i]), typeof(Image)); }
            On(tbc.menuHomeButton.onClick, pb, "GoHome");
            On(tbc.menuIndexButton.onClick, tbc, "ViewIndexButton");
            Bind(tbc.HelpButton, tbc, "BTN_ViewHelp");
            // Every change of the scrubber's value is passed to UpdateClipScrub on the engine.
            On(tbc.s_Scrubber.onValueChanged, pb, "UpdateClipScrub");
            // Each of these texts is wrapped in its own container object instead of sitting
            // directly on the bar.
            Put(tbc, Obj("SlideTime", bar), "slideTimeText");
            Put(tbc, Obj("SlideCount", bar), "slideCountText");
            Put(tbc, bar, "IndexViewObj HelpMasterView");
            tbc.IndexMenuItemObject = indexItem;
            // IndexViewObj must be filled by the previous Put before these index fields can be
            // parented under it.
            Put(tbc, tbc.IndexViewObj, "indexTitleText continueButtonObject indexCloseButton IndexMenuScroller");
            Bind(tbc.continueButtonObject, tbc, "ContinueButton");
            Bind(tbc.indexCloseButton, tbc, "CloseIndexButton");
            // The index rows are created under the Slides scroll view's viewport.
            Put(tbc, Scroll("Slides", tbc.IndexViewObj), "IndexMenuItemHolder");
            Put(tbc, tbc.HelpMasterView, "HelpView FeedbackView NotifyFeedbackSubmitted");
            Btn(tbc.HelpView, "RequestSupport", tbc, "BTN_RequestSupport");
            Btn(tbc.HelpView, "Feedback", tbc, "BTN_Feedback");
            Btn(tbc.HelpView, "Exit", tbc, "BTN_ExitHelpMenu");
            // SupportNotification is a child of HelpView, and its OK button clears it through the
            // toolbar controller.
            Put(tbc, tbc.HelpView, "SupportNotification");
            Btn(tbc.SupportNotification, "OK", tbc, "ClearSupportNotification");
            Put(tbc, tbc.FeedbackView, "FeedbackInput");
            Btn(tbc.FeedbackView, "Submit", tbc, "BTN_SubmitFeedback");
            Btn(tbc.FeedbackView, "Close", tbc, "BTN_CloseFeedback");
            Put(tbc, tbc.NotifyFeedbackSubmitted, "iconSubmitContainer submitTitleText submitDescText");
            // These four views start hidden. The index view and HelpView stay active, but HelpView
            // is still unseen because its parent HelpMasterView is hidden.
            foreach (GameObject g in new[] { tbc.HelpMasterView, tbc.SupportNotification, tbc.FeedbackView, tbc.NotifyFeedbackSubmitted }) g.SetActive(false);
            return bar;
        }

        /// <summary>A module menu: course header and progress, the module list, the resources and support views, the demo account's tools.</summary>
        static GameObject ModuleMenu(string name, GameObject parent, PlayBack_Engine pb, GameObject moduleItem, GameObject resourceItem)
        {
            GameObject menu = Obj(name, parent, typeof(ModuleMenuController));
            ModuleMenuController mmc = menu.GetComponent<ModuleMenuController>();
            // modulePreviewAnimator is a component field, so the next line parents the preview
            // fields under its object.
            Put(mmc, menu, "CourseNameTxt CourseDescTxt headerImg noImgIcon bgImage modulesCompletedText moduleCompletedIcon moduleIcon courseModules courseTime courseValidity " +
                "moduleProgressCircular moduleProgressBar modulePreviewAnimator courseResourceButton CourseResourceView courseSupportView resetAccount unlockAllAccount playbackQuit scrollbar");
            Put(mmc, mmc.modulePreviewAnimator.gameObject, "moduleNameTxt moduleDescTxt moduleImgPreview emptyImgPreviewIcon unlockWarning");
            // The module rows are created under the Modules scroll view's viewport.
            Put(mmc, Scroll("Modules", menu), "moduleItemHolder");
            mmc.moduleItemObj = moduleItem;
            mmc.courseResourceItem = resourceItem;
            Bind(mmc.courseResourceButton, mmc, "ViewCourseResources_BTN");
            Put(mmc, mmc.CourseResourceView, "courseResourceContainer");
            Btn(mmc.CourseResourceView, "Close", mmc, "CloseCourseResources_BTN");
            Btn(menu, "Support", mmc, "ShowSupportView");
            Btn(mmc.courseSupportView, "Close", mmc, "CloseSupportView_BTN");
            Bind(mmc.resetAccount, mmc, "ResetAccount_BTN");
            Bind(mmc.unlockAllAccount, mmc, "UnlockAllAccount_BTN");
            // Quit calls StopPlayback on the engine, while every other menu button calls the
            // menu's own controller.
            Bind(mmc.playbackQuit, pb, "StopPlayback");
            // The resources view and the support view start hidden.
            mmc.CourseResourceView.SetActive(false);
            mmc.courseSupportView.SetActive(false);
            return menu;
        }

        static GameObject ModuleItemPrefab()
        {
            // Row creates every listed field as a child of the row, including the counter, the
            // state markers and the debug buttons.
            GameObject item = Row("ModuleMenuItem", typeof(ModuleMenuItem), "nameTxt descTxt prevImg numTxt slideCounterObj runningTimeTxt s_obj pt_obj ft_obj completeObj lockedObj " +
                "preTestButton buttonDebugResetModule buttonDebugPageCountSet");
            ModuleMenuItem mmi = item.GetComponent<ModuleMenuItem>();
            // slideCountTxt is nested inside the slide counter object, which is read back from the
            // row's field by reflection.
            Put(mmi, Get<GameObject>(mmi, "slideCounterObj"), "slideCountTxt");
            // A click anywhere on the row calls LoadModule. The pre-test button is a separate
            // child with its own binding to LoadPreTest.
            On(item.AddComponent<Button>().onClick, mmi, "LoadModule");
            Bind(Get<GameObject>(mmi, "preTestButton"), mmi, "LoadPreTest");
            Bind(mmi.buttonDebugResetModule, mmi, "BTN_DebugResetModule");
            Bind(mmi.buttonDebugPageCountSet, mmi, "BTN_DebugSetPageCount");
            return item;
        }

        /// <summary>The test views of TestDisplayController and its question prefabs (answers: text with a fading group, correct mark, user's pick).</summary>
        static void Tests(TestDisplayController tdc, GameObject parent)
        {
            // BeginView, ResultsViews and ReviewView must be filled here, because every later Put
            // in this method parents fields under one of them.
            Put(tdc, parent, "BeginView ResultsViews ReviewView");
            Put(tdc, tdc.BeginView, "BeginTitle BeginSubtitle BeginPercentRequired BeginPercentRequiredDesc BeginWheelFill");
            Btn(tdc.BeginView, "Begin", tdc, "BeginTestButton");
            Put(tdc, tdc.ResultsViews, "ResultIcon resultTitle resultSubtitle resultCorrectAnswers resultTotalQuestions FSresultCorrectAnswers FSresultTotalQuestions resultNeedPassText FSText");
            Btn(tdc.ResultsViews, "OK", tdc, "ResultsButtonOK");
            Put(tdc, tdc.ReviewView, "reviewTitle reviewSubtitle");
            Btn(tdc.ReviewView, "OK", tdc, "StartReviewButton");
            // HideViews runs only after all three views and their contents exist.
            tdc.HideViews();

            // The answer prefab's children are Text, Correct and Chosen, in that order.
            GameObject answer = Prefab("AnswerKey", typeof(AnswerKeyController), typeof(Button));
            AnswerKeyController akc = answer.GetComponent<AnswerKeyController>();
            // The answer text's CanvasGroup starts at alpha 0, so the text is invisible until
            // something raises the alpha.
            akc.answerText = Obj("Text", answer, typeof(TextMeshProUGUI), typeof(CanvasGroup)).GetComponent<TextMeshProUGUI>();
            akc.answerText.GetComponent<CanvasGroup>().alpha = 0;
            Obj("Correct", answer).SetActive(false);
            Obj("Chosen", answer).SetActive(false);
            // A click calls SelectAnswerButton on the answer's own controller.
            On(answer.GetComponent<Button>().onClick, akc, "SelectAnswerButton");

            // Both question rows share these field names. The review row adds the response views,
            // and the final-test row adds its title texts.
            const string question = "AnswerKeyHolder QuestionText QuestionTextImage QuestionImage QuestionImageFullScreenContainer questionIDText";
            GameObject review = Row("ReviewQuestionItem", typeof(ReviewQuestionItem), question + " CorrectResponseView IncorrectResponseView");
            ReviewQuestionItem rqi = review.GetComponent<ReviewQuestionItem>();
            // Both question row prefabs reference the same answer prefab.
            rqi.AnswerKeyObject = answer;
            Put(rqi, rqi.CorrectResponseView, "CorrectResponseText");
            Btn(rqi.CorrectResponseView, "Continue", rqi, "CorrectAnswerSubmit");
            Put(rqi, rqi.IncorrectResponseView, "IncorrectResponseText");
            Btn(rqi.IncorrectResponseView, "TryAgain", rqi, "IncorrectAnswerSubmit");
            rqi.CorrectResponseView.SetActive(false);
            rqi.IncorrectResponseView.SetActive(false);
            GameObject final = Row("FinalTestQuestionItem", typeof(FinalTestQuestionItem), question + " titleText subtitleText");
            FinalTestQuestionItem ftqi = final.GetComponent<FinalTestQuestionItem>();
            ftqi.AnswerKeyObject = answer;
            // The same wiring works for both question types because G, Put and Bind find fields by
            // name on the component's runtime type.
            foreach (Component q in new Component[] { rqi, ftqi })
            {
                GameObject full = G(q, "QuestionImageFullScreenContainer");
                Put(q, full, "QuestionImageFullScreen");
                // Close hides the full-screen container itself, and clicking the question image
                // calls BTN_Enlarge_PreviewImg on the item.
                Btn(full, "Close", full, "SetActive", false);
                Bind(G(q, "QuestionImage"), q, "BTN_Enlarge_PreviewImg");
                full.SetActive(false);
            }
            tdc.ReviewQuestionItem = review;
            tdc.FinalTestQuestionItem = final;
        }

        /// <summary>Slide element prefabs: child 0 the selection outline, child 1 the hover highlight.</summary>
        static GameObject SlideTextPrefab()
        {
            // The text element carries an Image. Its Outline child is child 0 and its Hover child
            // is child 1.
            GameObject g = Prefab("SlideTextElement", typeof(SlideTextElement), typeof(Image));
            Obj("Outline", g);
            Obj("Hover", g, typeof(Image));
            SlideTextElement te = g.GetComponent<SlideTextElement>();
            Put(te, g, "textMask");
            // textMask is a component field, and the input container is created inside the mask's
            // object.
            Put(te, te.textMask.gameObject, "textInputContainer");
            return g;
        }
        static GameObject SlideImagePrefab()
        {
            GameObject g = Prefab("SlideImageElement", typeof(SlideImageElement), typeof(RawImage));
            // The image element's container is the RawImage on the element's own object, not on a
            // child.
            g.GetComponent<SlideImageElement>().imgContainer = g.GetComponent<RawImage>();
            Obj("Outline", g);
            Obj("Hover", g, typeof(Image));
            return g;
        }

        // ---------- helpers of this scene ----------
        /// <summary>A list row prefab carrying component, with its fields placed as children.</summary>
        static GameObject Row(string name, Type component, string fields)
        {
            // The row is built from Prefab with just the one component. Any Button must be added
            // by the caller.
            GameObject g = Prefab(name, component);
            // Every field listed in fields is created as a child of the row and stored on that
            // same component.
            Put(g.GetComponent(component), g, fields);
            return g;
        }
        /// <summary>A scroll view: name (ScrollRect) -> Viewport; returns the viewport, whose child is the content.</summary>
        static GameObject Scroll(string name, GameObject parent) { return Obj("Viewport", Obj(name, parent, typeof(ScrollRect))); }

        /// <summary>The Inspector's click binding of g's Button (added if g has none).</summary>
        static void Bind(GameObject g, UnityEngine.Object target, string method, object argument = null)
        {
            // An existing Button is reused, so a Button-typed field filled by Put is bound without
            // adding a second one.
            Button b = g.GetComponent<Button>(); if (b == null) b = g.AddComponent<Button>();
            On(b.onClick, target, method, argument);
        }

        /// <summary>Children of parent named after fields of c (prefix + name), each carrying the field's component, set in
        /// the fields (a missing prefixed field is skipped: the mobile twins cover part of the desktop's fields).</summary>
        static void Put(Component c, GameObject parent, string names, string prefix = "")
        {
            // Names are separated by spaces. Repeated spaces produce no empty entries.
            foreach (string n in names.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                FieldInfo f = Field(c.GetType(), prefix + n);
                // With a prefix, a missing field is skipped, so the mobile call can list the
                // desktop's full field set.
                if (f == null && prefix != "") continue;
                // Without a prefix, a missing field stops the build with the component's type and
                // the field's name in the message.
                if (f == null) throw new ArgumentException("no field " + c.GetType().Name + "." + n);
                Type t = f.FieldType;
                // Transform types are left out because every GameObject already has one. Any other
                // component type is added to the new child.
                bool component = typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t);
                GameObject g = component ? Obj(n, parent, t) : Obj(n, parent);
                // The stored value follows the field's type. A GameObject field gets the child, a
                // Text field gets the child's Text, and anything else gets the child's transform.
                f.SetValue(c, t == typeof(GameObject) ? g : component ? (object)g.GetComponent(t) : g.transform);
            }
        }
        /// <summary>
        /// Get reads a field by name and casts its value. Unlike G, it does not check whether the
        /// field exists.
        /// </summary>
        static T Get<T>(object o, string field) { return (T)Field(o.GetType(), field).GetValue(o); }
        /// <summary>The GameObject a field holds (a GameObject or a component's), or null.</summary>
        static GameObject G(object o, string field)
        {
            FieldInfo f = Field(o.GetType(), field);
            // A missing field and a null value both end as null.
            object v = f == null ? null : f.GetValue(o);
            // A component field yields its object, so callers can treat GameObject fields and
            // component fields alike.
            return v is GameObject ? (GameObject)v : v is Component ? ((Component)v).gameObject : null;
        }
    }
}
