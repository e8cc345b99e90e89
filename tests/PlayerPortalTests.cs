// The learner portal (example player) against the web service stand-in: remembered and QR login, log-out,
// dashboard, course launch, training records, catalogue and purchase, profile, links; and the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test's web service stand-in and player scene (args as `example player` takes them).</summary>
sealed class Session : WithService
{
    /// <summary>
    /// Shorthand for the scene's single IBT_Engine instance.
    /// </summary>
    public static IBT_Engine Ibt { get { return IBT_Engine.ibte; } }

    /// <summary>
    /// With no arguments the scene is built as a plain player; "--lab" and the like are passed
    /// through as given.
    /// </summary>
    public Session(params string[] args) { TestScene.Build(args.Length == 0 ? new[] { "player" } : args); }

    /// <summary>Types the credentials and logs in; waits for the dashboard (a lab admin: the virtual lab) with the pictures.</summary>
    public Session LogIn(string user, string password)
    {
        // The credentials are typed into the login fields, as a user would type them, before the
        // login call.
        Player.Execute("type IBT_Engine.IF_username " + user);
        Player.Execute("type IBT_Engine.IF_password " + password);
        Player.Execute("call IBT_Engine.DebugLogin");
        // Either view counts as logged in. The wait also holds until the database's image counter
        // is back to zero, so the pictures have arrived.
        Assert.True(TestScene.RunUntil(() => (Ibt.masterView.activeInHierarchy || FileManager.fm.virtualLabView.activeSelf) && Db.imgCounter == 0));
        Player.Run(0.3);                                                          // the second pass once the pictures are in
        return this;
    }

    /// <summary>The rows of a list (live children carrying T), once count of them are there.</summary>
    public static List<T> Rows<T>(Transform list, int count) where T : Component
    {
        // Recomputed on each call from the container's current children. Children without T are
        // dropped.
        Func<List<T>> rows = () => Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetComponent<T>()).Where(r => r != null).ToList();
        // The wait's result is ignored: after 3 s the caller gets whatever rows exist and asserts
        // on them itself.
        TestScene.RunUntil(() => rows().Count == count, 3);
        return rows();
    }

    /// <summary>A call of the web service as another client (the lab admin's machine) makes it.</summary>
    public string Post(string call, params string[] fields)
    {
        var form = new Dictionary<string, string>();
        // Fields come as name, value pairs. A repeated name keeps its last value.
        for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
        using (var http = new HttpClient())
            return http.PostAsync(Service.BaseUrl + "/Svc/ws.asmx/" + call, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
    }
}

public class PlayerPortalTests
{
    /// <summary>
    /// Shorthand for the scene's single IBT_Engine instance.
    /// </summary>
    static IBT_Engine Ibt { get { return IBT_Engine.ibte; } }

    [Fact]
    public void P1_SavedLoginAndStreamingAreReadAtStart()
    {
        using (var s = new Session())
        {
            // Set before the login so that the credentials are written to the settings file.
            Player.Execute("set IBT_Engine.saveLoginInfo true");
            s.LogIn("alice.martin@welvozo.org", "Safety2024!");
            Player.Execute("call IBT_Engine.SetNav 3");
            Player.Execute("set IBT_Engine.streamingToggle true");
            // Switching the toggle takes effect in FileManager at once, not only at the next
            // start.
            Assert.True(FileManager.fm.forceStreamingCourse);
            // settings.xc in the data folder holds both the user name and the streaming choice.
            string settings = File.ReadAllText(Path.Combine(Application.persistentDataPath, "settings.xc"));
            Assert.Contains("<user_username>alice.martin@welvozo.org</user_username>", settings);
            Assert.Contains("<saveStreamSetting>true</saveStreamSetting>", settings);

            Scenes.Build("player");                                              // the next start, same data folder
            // At the next start the saved credentials log the user in with no typing.
            Assert.True(TestScene.RunUntil(() => Ibt.userWelcomeText.text == "Welcome, <b>Alice Martin</b>" && Ibt.masterView.activeInHierarchy));
            Assert.Equal("Safety2024!", Ibt.IF_password.text);
            Assert.True(FileManager.fm.forceStreamingCourse && Ibt.streamingToggle.isOn);
            // The restart must log no errors.
            Assert.Empty(Player.Errors);
        }
    }

    [Fact]
    public void P3_ScannedIdLogsThatUserIn()
    {
        using (new Session())
        {
            Player.Execute("call IBT_Engine.loadQRCamera");
            // Opening the camera shows the QR panel.
            Assert.True(Ibt.qrPanel.activeInHierarchy);
            // The scanned text is the user's ID, which alone logs Dana Lee in.
            Player.Execute("scan WZ100577");
            Assert.True(TestScene.RunUntil(() => Ibt.userWelcomeText.text == "Welcome, <b>Dana Lee</b>"));
            Assert.Equal("WZ100577", Ibt.dash_welvozoID.text);
            // A successful scan closes the panel.
            Assert.False(Ibt.qrPanel.activeInHierarchy);
        }
    }

    [Fact]
    public void P4_LogoutClearsSessionAndCachedImages()
    {
        using (new Session().LogIn("dana.demo@welvozo.org", "DemoOnly1"))
        {
            // Two cached pictures are kept per user, named from the ID and from the ID with the
            // last name.
            string[] cached = { FileManager.fm.myIBTCachePath + "WZ100577.jpg", FileManager.fm.myIBTCachePath + "WZ100577_Lee.jpg" };
            Assert.All(cached, f => Assert.True(File.Exists(f)));
            Player.Execute("click IBT/MyIBT/Desktop/masterView/Logout");
            // Logout first opens the confirmation view (index 8).
            Assert.True(Ibt.views[8].viewObj.activeInHierarchy);
            Player.Execute("click IBT/MyIBT/Desktop/Logout/Confirm");
            // Confirming returns to the first view (index 0) and hides the dashboard.
            Assert.True(Ibt.views[0].viewObj.activeInHierarchy && !Ibt.masterView.activeInHierarchy);
            // The user's cached pictures are deleted.
            Assert.All(cached, f => Assert.False(File.Exists(f)));
            // The profile ID, the cached login and the user name field are all cleared.
            Assert.Equal("", Session.Db.dataStore.employeeProfile.OCGCTWelvozo_ID);
            Assert.Null(Session.Db.dataStore.loginCache.u);
            Assert.Equal("", Ibt.IF_username.text);
        }
    }

    [Fact]
    public void P4_LabAdminsLogoutCommandLogsTheLabMachineOut()
    {
        using (var s = new Session("player", "--lab").LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            WebService.MachineInfo pc = s.Service.State.labs[0].MachineInfo[0];           // SN-A01, this machine
            // A lab login marks this machine In Use with the learner's employee key 2001.
            Assert.True(TestScene.RunUntil(() => pc.Status == "In Use" && pc.employeeKey == 2001));
            // The admin's logout is addressed by this device's name. The service's answer names
            // the learner it will sign out.
            Assert.Contains("will sign out WZ100234", s.Post("LabAdminLogout", "u", "larry.admin@welvozo.org", "p", "LabAdmin#1", "hostname", SystemInfo.deviceName));
            Player.Execute("call IBT_Engine.CheckForRemoteCommand");                       // the dashboard's 10 s poll
            // The player acts on the command by logging out to the first view.
            Assert.True(TestScene.RunUntil(() => Ibt.views[0].viewObj.activeInHierarchy && !Ibt.masterView.activeInHierarchy));
            // After logging out, the machine reports itself Available with no employee key.
            Assert.True(TestScene.RunUntil(() => pc.Status == "Available" && pc.employeeKey == 0));
            Assert.Equal("", Session.Db.dataStore.employeeProfile.OCGCTWelvozo_ID);
        }
    }

    [Fact]
    public void P5_DashboardListsEnrolmentsWithProgressAndSearchNarrowsIt()
    {
        using (new Session().LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            // Rows come in the order the server lists the enrolments.
            List<IBT_EnrolledCourseItem> rows = Session.Rows<IBT_EnrolledCourseItem>(Ibt.enrolledCourseContainer, 2);
            Assert.Equal(new[] { "Workplace Safety Basics", "Forklift Operator Refresher" }, rows.Select(r => r.courseName.text));
            // Modules completed over the course's module count.
            Assert.Equal("1 / 3 Modules", rows[0].courseModulesText.text);
            Assert.Equal("78%", rows[0].courseProgressText.text);                           // 7 of 9 pages
            Assert.Equal("77%", Ibt.completionPercent.text);                                // 16 of 21 pages
            Assert.Equal("2 Enrolled Courses.", Ibt.enrolledCourseCount.text);
            // The search ignores case, so "FORK" matches "Forklift Operator Refresher".
            Player.Execute("type IBT_Engine.enrolledCourseSearch FORK");
            Assert.Equal("Forklift Operator Refresher", Session.Rows<IBT_EnrolledCourseItem>(Ibt.enrolledCourseContainer, 1).Single().courseName.text);
        }
    }

    [Fact]
    public void P5_FiltersSelectByStatusLinkDateAndVersion()
    {
        using (new Session().LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            List<EnrolledCourses> ec = Ibt.userprofile.enrolledCourses;
            // The loaded enrolments are edited in place to give each filter exactly one match.
            ec[0].courseStatus = "0 -ENR"; ec[0].courseLinkDate = DateTime.UtcNow.AddDays(-5).ToString("s"); ec[0].courseVersion = "10";
            ec[1].courseStatus = "1 -SES"; ec[1].courseLinkDate = DateTime.UtcNow.AddDays(-40).ToString("s"); ec[1].courseVersion = "9";
            // Each filter button, with the one course it should leave.
            var expected = new Dictionary<string, string>
            {
                { "BTN_EP_ViewRecent", "Workplace Safety Basics" }, { "BTN_EP_ViewInSession", "Forklift Operator Refresher" }, { "BTN_EP_Legacy", "Workplace Safety Basics" },
            };
            foreach (var f in expected)
            {
                Player.Execute("call IBT_Engine." + f.Key);
                Assert.Equal(f.Value, Session.Rows<IBT_EnrolledCourseItem>(Ibt.enrolledCourseContainer, 1).Single().courseName.text);
            }
            ec[0].courseLinkDate = DateTime.UtcNow.AddDays(-31).ToString("s");                 // enrolled, but not within 30 days
            Player.Execute("call IBT_Engine.BTN_EP_ViewRecent");
            // Rows is asked for zero rows, so the wait ends as soon as the list is empty.
            Assert.Empty(Session.Rows<IBT_EnrolledCourseItem>(Ibt.enrolledCourseContainer, 0));
            // An empty filter result shows the "no match" notice.
            Assert.True(TestScene.RunUntil(() => Ibt.noEnrolledFilterFound.activeSelf));

            // The overall figure adds up pages across courses: (3 + 0) / (10 + 5) = 0.2, which
            // shows as 20%.
            ec[0].pageNumber = "3"; ec[0].pageCount = "10"; ec[1].pageNumber = "0"; ec[1].pageCount = "5";
            // Navigating to the dashboard recomputes the completion from the edited values.
            Player.Execute("call IBT_Engine.SetNav 0");
            Assert.Equal("20%", Ibt.completionPercent.text);
            // The wheel's fill is the same fraction, compared to 3 decimals.
            Assert.Equal(0.2f, Ibt.completion_progress_wheel.fillAmount, 3);
        }
    }

    [Fact]
    public void P6_LaunchOpensModuleMenuWithServersProgress()
    {
        using (new Session().LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            // Waits until the rows exist, so the click below has a target.
            Session.Rows<IBT_EnrolledCourseItem>(Ibt.enrolledCourseContainer, 2);
            Player.Execute("click enrolledCourseContainer/IBT_EnrolledCourseItem(Clone)");      // the first row
            ModuleMenuController menu = PlayBack_Engine.p.ModuleMenuObj.GetComponent<ModuleMenuController>();
            Assert.True(TestScene.RunUntil(() => menu.gameObject.activeInHierarchy && menu.CourseNameTxt.text == "Workplace Safety Basics"));
            // The launched course's ID becomes the current course.
            Assert.Equal("1001", FileManager.fm.GetCourse());
            // Page numbers from the server's scratch pad records, one per module.
            Assert.Equal(new[] { 5, 2, 0 }, Session.Db.dataStore.scratchPadRecords.scratchPadRecord.Select(r => r.PageNumber));
            Assert.Equal("1 / 3", menu.modulesCompletedText.text);
            // One of three modules done gives a fill of 1/3.
            Assert.Equal(1f / 3, menu.moduleProgressBar.fillAmount, 3);
            string course = Path.Combine(Application.persistentDataPath, "1001");
            // The course is downloaded into a folder named by its ID in the data folder, images
            // included.
            Assert.True(File.Exists(Path.Combine(course, "manifest.xc")) && File.Exists(Path.Combine(course, "images", "module1.png")));
            // The course is loaded from that downloaded folder.
            Assert.Equal(course, FileManager.fm.projectSettings.PathLoaded);
        }
    }

    [Fact]
    public void P6_CourseMissingOnCourseHostLeavesUserOnDashboard()
    {
        using (new Session().LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            Session.Rows<IBT_EnrolledCourseItem>(Ibt.enrolledCourseContainer, 2)[1].BTN_LaunchCourse();   // 1002: not on the course host
            // A failed download is only logged.
            Assert.True(TestScene.RunUntil(() => Player.Log.Any(e => e.Contains("Course 1002 could not be downloaded"))));
            Assert.Equal(2, Session.Rows<IBT_EnrolledCourseItem>(Ibt.enrolledCourseContainer, 2).Count);
            // The dashboard view (index 1) stays active and the module menu never opens.
            Assert.True(Ibt.views[1].viewObj.activeInHierarchy);
            Assert.False(PlayBack_Engine.p.ModuleMenuObj.activeInHierarchy);
        }
    }

    [Fact]
    public void P7_RecordsShowDatesValidityModuleScoresAndTheDocument()
    {
        using (var s = new Session().LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            Player.Execute("click IBT_Engine.B_MyTraining");
            List<IBT_TrainingRecordItem> rows = Session.Rows<IBT_TrainingRecordItem>(Ibt.mytraining_container, 2);
            // Dates are written out as "Month day, year".
            Assert.Equal(new[] { "March 12, 2025", "March 12, 2028", "Valid" }, new[] { rows[0].completionDate.text, rows[0].expiryDate.text, rows[0].validityText.text });
            Assert.Equal("Expiring Soon", rows[1].validityText.text);
            // Opens the details of the first record.
            Player.Execute("click mytraining_container/IBT_TrainingRecordItem(Clone)/detailsButton");
            List<IBT_RecordDetailsModuleItem> modules = Session.Rows<IBT_RecordDetailsModuleItem>(Ibt.mt_record_details_container, 2);
            // Each module row shows the module name and its result.
            Assert.Equal(new[] { "Pre-operation checks 90%", "Safe operation 85%" }, modules.Select(m => m.moduleName.text + " " + m.moduleResult.text));
            Assert.Equal("88%", Ibt.mt_record_details_score_percent.text);
            Player.Execute("click IBT_Engine.mt_record_details_downloadBtn");
            // The download button opens the document link for record R-3001 and employee key 2001
            // in the browser.
            Assert.Contains("https://webtraining.training-centre.example/svc/ws.asmx/getDocument?r=R-3001&c=IBT&n=2001", Player.OpenedUrls);

            // The same document fetched through Database is saved in the data folder.
            Player.Execute("call Database.getDocument R-3001 IBT 2001");
            Assert.True(TestScene.RunUntil(() => Session.Db.doneRequestGetDocument));
            // The saved file is byte-for-byte the service's certificate.
            Assert.Equal(File.ReadAllBytes(Path.Combine(s.Service.DataDir, "documents", "alice_forklift_certificate.pdf")),
                File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "Certificate_WZ100234_Forklift.pdf")));
        }
    }

    [Fact]
    public void P7_ViewValidHidesInvalidRecordsAndAMissingDocumentIsAnError()
    {
        using (new Session().LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            Player.Execute("call IBT_Engine.SetNav 1");
            Player.Execute("click IBT_Engine.B_MT_ViewAll");
            // "View all" lists three records, including the expired one.
            Assert.Equal(new[] { "Valid", "Expiring Soon", "Expired" }, Session.Rows<IBT_TrainingRecordItem>(Ibt.mytraining_container, 3).Select(r => r.validityText.text));
            Player.Execute("click IBT_Engine.B_MT_ViewValid");
            // "View valid" drops the expired record, leaving two.
            Assert.Equal(2, Session.Rows<IBT_TrainingRecordItem>(Ibt.mytraining_container, 2).Count);
            Assert.Equal("Viewing Valid Training Records", Ibt.MT_ViewTypeText.text);
            Player.Execute("type IBT_Engine.mytraining_search whmis");                         // a search looks at all the records
            Assert.Equal("WHMIS 2015", Session.Rows<IBT_TrainingRecordItem>(Ibt.mytraining_container, 1).Single().courseName.text);

            Player.Execute("call Database.getDocument R-3002 IBT 2001");                      // a record without a document
            Assert.True(TestScene.RunUntil(() => Session.Db.doneRequestGetDocument));
            // A record without a document ends in the "Connection Error" header.
            Assert.Equal("Connection Error", Session.Db.errorOccurredHeader);
        }
    }

    /// <summary>Opens the catalogue (waits for the rows' pictures) and a course's details (the n-th row).</summary>
    static List<IBT_CourseItem> OpenCatalogue(int details)
    {
        // Opens the course catalogue.
        Player.Execute("click IBT_Engine.B_BrowseCourses");
        List<IBT_CourseItem> rows = Session.Rows<IBT_CourseItem>(Ibt.courseItemContainer, 3);
        // Waits until every row has a downloaded picture, not a 1-pixel texture.
        Assert.True(TestScene.RunUntil(() => rows.All(r => r.courseImg.texture != null && r.courseImg.texture.width > 1)));
        // Opens the details of the row at the given index.
        rows[details].BTN_ViewCourse();
        return rows;
    }

    [Fact]
    public void P8_CatalogueListsServersCoursesAndDetails()
    {
        using (new Session().LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            List<IBT_CourseItem> rows = OpenCatalogue(2);
            Assert.Equal(new[] { "Workplace Safety Basics", "Forklift Operator Refresher", "First Aid Essentials" }, rows.Select(r => r.courseName.text));
            // Course details are view index 4.
            Assert.True(Ibt.views[4].viewObj.activeInHierarchy);
            Assert.Equal("First Aid Essentials", Ibt.courseTitle.text);
            // Price, validity (with its leading space), duration and module count, as the details
            // view shows them.
            Assert.Equal(new[] { "$89.50", " Valid for 2 years", "4 hours", "4 Modules" },
                new[] { Ibt.coursePrice.text, Ibt.courseValidText.text, Ibt.courseDurationText.text, Ibt.courseModulesText.text });
            Assert.StartsWith("First aid for the workplace.", Ibt.courseBody.text);
            // Closes the details, then searches the catalogue for "first".
            Player.Execute("call IBT_Engine.BTN_CloseCourseDetails");
            Player.Execute("type IBT_Engine.courseSearch first");
            Assert.Single(Session.Rows<IBT_CourseItem>(Ibt.courseItemContainer, 1));
        }
    }

    [Fact]
    public void P8_CataloguePagesShowTheirCourses()
    {
        using (new Session().LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            Player.Execute("click IBT_Engine.B_BrowseCourses");
            Session.Rows<IBT_CourseItem>(Ibt.courseItemContainer, 3);
            // Two per page, re-paginated over the loaded course list: three courses make pages of
            // two and one.
            Ibt.coursesPerPage = 2;
            Ibt.Paginate(Session.Db.dataStore.courses.course);
            // The first NextPageLoad after Paginate shows the first page.
            Player.Execute("call IBT_Engine.NextPageLoad");
            Assert.Equal(new[] { "Workplace Safety Basics", "Forklift Operator Refresher" }, Session.Rows<IBT_CourseItem>(Ibt.courseItemContainer, 2).Select(r => r.courseName.text));
            Player.Execute("call IBT_Engine.NextPageLoad");
            Assert.Equal("First Aid Essentials", Session.Rows<IBT_CourseItem>(Ibt.courseItemContainer, 1).Single().courseName.text);
        }
    }

    [Fact]
    public void P8_RemovedCatalogueRowsNoLongerTakeImages()
    {
        using (new Session().LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            Player.Execute("click IBT_Engine.B_BrowseCourses");
            Session.Rows<IBT_CourseItem>(Ibt.courseItemContainer, 3);
            Player.Execute("type IBT_Engine.courseSearch first");                              // the three rows go, one comes
            Session.Rows<IBT_CourseItem>(Ibt.courseItemContainer, 1);
            // Reads Database's private image event by reflection.
            var handlers = (Delegate)typeof(Database).GetField("onWWWImageReady", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Session.Db);
            // The cast selects Unity's == operator, which also treats destroyed objects as null.
            // So every subscriber must be a live object, and the destroyed rows must have
            // unsubscribed.
            Assert.All(handlers.GetInvocationList(), h => Assert.True((UnityEngine.Object)h.Target != null));
        }
    }

    [Fact]
    public void P9_PurchaseSendsTypedCardAndShowsUnpaidAnswer()
    {
        using (var s = new Session().LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            // Index 2 is First Aid Essentials, at $89.50.
            OpenCatalogue(2);
            Player.Execute("click IBT_Engine.purchaseBtn");
            Assert.Equal("$101.14", Ibt.purchase_course_cost_total.text);
            // Card fields are typed one by one into their inputs.
            foreach (string f in new[] { "cardholder_name Alice Martin", "card_number 4111111111111111", "card_expiry_month 12", "card_expiry_year 29", "card_ccv 123" })
                Player.Execute("type IBT_Engine." + f);
            Player.Execute("click IBT/MyIBT/Desktop/Purchase/Confirm");
            Assert.True(TestScene.RunUntil(() => Ibt.payment_error.activeInHierarchy));
            // Exactly one payment request reaches the service, and it judges the card invalid.
            WebService.PaymentRequest sent = s.Service.State.PaymentRequests.Single();
            Assert.False(sent.Valid);
            // The request carries the viewed course's ID and the learner's employee key.
            Assert.Equal(new[] { "1003" }, sent.CourseIDs);
            Assert.Equal(2001, sent.EmployeeKey);
            // The typed month 12 and year 29 are sent as "2912", year first. The base amount is
            // the course price as a number.
            foreach (string field in new[] { "\"ccn\":\"Alice Martin\"", "\"ccc\":\"4111111111111111\"", "\"cce\":\"2912\"", "\"baseamount\":89.5" })
                Assert.Contains(field, sent.PaymentData);
            // The server's message is shown word for word.
            Assert.Equal(sent.Message, Ibt.purchase_response_message.text);
            Assert.StartsWith("No charge was made for First Aid Essentials", sent.Message);
            // An unpaid purchase adds no enrolment.
            Assert.Equal(2, Ibt.userprofile.enrolledCourses.Count);
        }
    }

    [Fact]
    public void P17_ProfileShowsFieldsAndQrEncodedFromId()
    {
        using (new Session().LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            Player.Execute("click IBT_Engine.B_AccountProfile");
            // Profile fields as the server holds them for this user.
            Assert.Equal(new[] { "Alice", "Martin", "alice.martin@welvozo.org", "705-555-0101", "WZ100234", "Northwind Logistics" }, new[] {
                Ibt.profile_firstname.text, Ibt.profile_lastname.text, Ibt.profile_email.text, Ibt.profile_phonenumber.text, Ibt.profile_welvozoID.text, Ibt.companyName.text });
            // The date of birth is shown in the current culture's short date format.
            Assert.Equal(DateTime.Parse("1990-04-12").ToShortDateString(), Ibt.profile_dateofbirth.text);
            // Switches the code view on before the code button is clicked.
            Player.Execute("call IBT_Engine.ToggleCodeView true");
            Player.Execute("click IBT_Engine.barCodeButton");
            Assert.Contains("QR code of \"WZ100234\"", Player.Show("IBT_Engine.e_qrController"));       // the encoder is handed the user's ID
            Assert.True(Ibt.barCodeContainer.gameObject.activeInHierarchy && Ibt.barCodeContainer.texture.width > 2);   // and its image shows
        }
    }

    [Fact]
    public void P18_LinksOpenTheirUrlsAndModalShowsTitleAndText()
    {
        using (new Session().LogIn("alice.martin@welvozo.org", "Safety2024!"))
        {
            // Only URLs opened after this point are checked.
            int before = Player.OpenedUrls.Count;
            // The six footer links, clicked in this order.
            foreach (string link in new[] { "BTN_Contact", "BTN_WelvozoURL", "BTN_Privacy_Policy", "BTN_Terms", "BTN_MyIBTURL", "BTN_SupportURL" })
                Player.Execute("click masterView/" + link);
            List<string> urls = Player.OpenedUrls.Skip(before).ToList();
            Assert.Equal(new[] { "https://training-centre.example/contact-us.html", "https://www.training-centre.example",
                "https://training-centre.example/downloads/PrivacyPolicy.pdf", "https://www.training-centre.example/downloads/TermsConditions.pdf",
                "https://portal.training-centre.example/" }, urls.Take(5));
            // The support link is a mailto address whose body includes the user's ID.
            Assert.StartsWith("mailto:support@training-centre.example?subject=Training%20Support&body=", urls[5]);
            Assert.Contains("WZ100234", urls[5]);
            // The quoted arguments become the modal's title and text.
            Player.Execute("call IBT_Engine.NotificationModal \"Course saved\" \"Your progress was saved.\"");
            Assert.True(IBT_Modal._instance.modalView.activeInHierarchy);
            Assert.Equal("Course saved|Your progress was saved.", IBT_Modal._instance.titleText.text + "|" + IBT_Modal._instance.descText.text);
        }
    }
}
