// The training lab, the offline save queue, the updater and the public calls (example player) against the web
// service stand-in; and the rules they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static WithService;

public class PlayerLabTests
{
    /// <summary>
    /// Location of the save queue file in the player's persistent data folder. The tests read its
    /// existence as calls still waiting to be sent, and its absence as every queued call having
    /// gone out.
    /// </summary>
    static string QueueFile { get { return Application.persistentDataPath + "\\IBTqueue"; } }

    [Fact]
    public void P19_LabAdminSeesFloorPlanAndMachineStatusAndSignsLearnersInAndOut()
    {
        // LogIn waits for the virtual lab view rather than the dashboard, because this account is
        // a lab admin.
        using (var s = new Session().LogIn("larry.admin@welvozo.org", "LabAdmin#1"))
        {
            VirtualLab_Master lab = FileManager.fm.virtualLabView.GetComponent<VirtualLab_Master>();
            // Rows waits up to 3 seconds for exactly two lab rows; their labels must come in this
            // order.
            Assert.Equal(new[] { "Room 101", "Room 204" }, Session.Rows<VirtualLab_LabItem>(lab.virtualLabContainer, 2).Select(l => l.LabText.text));
            var pcs = Session.Rows<VirtualLab_PC>(lab.virtualPCContainer, 4);
            Assert.Equal(new[] { "PC 01", "PC 02", "PC 03", "PC 04" }, pcs.Select(p => p.PCText.text));
            Assert.Equal(new[] { Color.green, Color.yellow, Color.red, Color.blue }, pcs.Select(p => p.GetComponent<Button>().colors.normalColor));
            Assert.Equal(new Vector3(110, 0, 0), pcs[1].transform.localPosition);

            Player.Execute("call VirtualLab_PC#1.BTN_Login");                                  // PC 02, Alice in module 2
            // Local shorthand for reading the Text on one of the admin panel's objects.
            Text Admin(GameObject g) => g.GetComponent<Text>();
            // RunUntil advances frames until the condition holds and returns whether it did, so
            // every wait is also an assertion.
            Assert.True(TestScene.RunUntil(() => Admin(lab.Admin_NORCATID).text == "WZ100234"));
            // Course, module and page of the learner on PC 02 are joined with '|' so that one
            // comparison checks all three.
            Assert.Equal("Workplace Safety Basics|2|2 / 9", Admin(lab.Admin_CourseName).text + "|" + Admin(lab.Admin_Module).text + "|" + Admin(lab.Admin_Page).text);
            Player.Execute("click VirtualLab_Master.Admin_BTNLogout");
            WebService.MachineInfo[] machines = s.Service.State.labs[0].MachineInfo.ToArray();
            // Logging out from the admin panel leaves a "Logout" command pending on machine index
            // 1 (PC 02). The lab machine itself picks it up later.
            Assert.True(TestScene.RunUntil(() => machines[1].pendingCommand == "Logout"));

            Player.Execute("call VirtualLab_PC#0.BTN_Login");                                  // PC 01, free
            // A free machine shows "N/A" as the signed-in ID and offers the admin's login button
            // instead.
            Assert.True(TestScene.RunUntil(() => Admin(lab.Admin_NORCATID).text == "N/A" && lab.Admin_BTNLogin.activeSelf));
            Player.Execute("type VirtualLab_Master.Admin_Login_WelvozoID WZ100577");
            Player.Execute("click VirtualLab_Master.Admin_BTNLogin");
            Assert.True(TestScene.RunUntil(() => machines[0].pendingLoginKey == 2002 && !File.Exists(QueueFile)));
            // Selecting the second lab changes the header and reloads the machine list with that
            // lab's two machines.
            Player.Execute("call VirtualLab_LabItem#1.BTN_SelectLab");
            Assert.Equal("Viewing Lab: Room 204", lab.browsingLabText.text);
            Assert.Equal(2, Session.Rows<VirtualLab_PC>(lab.virtualPCContainer, 2).Count);
        }
    }

    [Fact]
    public void P20_LabMachineReportsItsQuitAtTheNextStart()
    {
        using (var s = new Session("player", "--lab"))
        {
            WebService.MachineInfo pc = s.Service.State.labs[0].MachineInfo[0];                 // SN-A01, Available
            Player.Quit();                                                                     // no frame runs after it
            // Because no frame runs after the quit, the "Offline" status call is only written to
            // the queue file.
            Assert.Contains("Offline", File.ReadAllText(QueueFile));
            Scenes.Build("player", "--lab");                                                   // the next start reads the queue
            Assert.True(TestScene.RunUntil(() => pc.Status == "Offline" && !File.Exists(QueueFile)));
            // The machine is identified to the service by this device's name.
            Assert.Equal(SystemInfo.deviceName, pc.Hostname);
        }
    }

    [Fact]
    public void P20_LabMachineSignsInTheLearnerTheAdminSignedInThere()
    {
        using (var s = new Session("player", "--lab"))
        {
            // Posted as the admin's own machine would post it: credentials, the lab machine's host
            // name and the learner's ID.
            s.Post("LabAdminLogin", "u", "larry.admin@welvozo.org", "p", "LabAdmin#1", "hostname", "LABA-PC01", "welvozoID", "WZ100234");
            // Without any further call from the test, the lab player ends up on the dashboard
            // welcoming the learner whose ID the admin gave.
            Assert.True(TestScene.RunUntil(() => Session.Ibt.masterView.activeInHierarchy && Session.Ibt.userWelcomeText.text.Contains("Alice Martin")));
        }
    }

    [Fact]
    public void P21_SaveMadeWhileServerIsDownReachesItOnceBack()
    {
        using (var s = new Session())
        {
            // Kept so that the service can be started again on the same address the player already
            // uses.
            int port = s.Service.Port;
            s.Service.Stop();
            // Scratch pad 9101, module 1, page 4. With the server stopped, the send fails and the
            // call goes to the queue.
            Db.callWS("savePage", "9101", "1", "4");
            Assert.True(TestScene.RunUntil(() => File.Exists(QueueFile)));
            Player.Run(1);                                                                     // retried, still there
            Assert.Contains("<function>savePage</function>", File.ReadAllText(QueueFile));
            // A fresh service on the old port. The try/finally stops it even when an assertion
            // fails.
            WebService.RunningWebService back = WebService.WebServiceHost.Start(null, port);
            try
            {
                // The queue drains on its own once the server answers.
                Assert.True(TestScene.RunUntil(() => !File.Exists(QueueFile)));
                WebService.PageSave saved = back.State.PageSaves.Single();
                // Exactly one save arrives, carrying the original arguments, and the service
                // applied it.
                Assert.True(saved.ScratchPadKey == 9101 && saved.ModuleID == 1 && saved.PageNumber == 4 && saved.Applied);
                // The scratch pad now records page 4.
                Assert.Equal(4, back.State.Scratch(9101).Value.record.PageNumber);
            }
            finally { back.Stop(); }
        }
    }

    [Fact]
    public void P21_QueueIsKeptUntilServerAnswers200AndAcrossRestarts()
    {
        using (var s = new Session())
        {
            TestScene.MapHosts(s.Service.BaseUrl + "/gone");                                    // every call answers 404
            Db.callWS("saveTest", "9102", "2", "", "3", "3", "P");
            Player.Run(1);
            // A 404 is not treated as delivered, so the call stays in the file.
            Assert.Contains("<function>saveTest</function>", File.ReadAllText(QueueFile));
            // Nothing reached the real service while the hosts were mapped away.
            Assert.Empty(s.Service.State.TestRecords);

            TestScene.MapHosts(s.Service.BaseUrl);
            Scenes.Build("player");                                                            // the next start reads the queue
            Assert.True(TestScene.RunUntil(() => !File.Exists(QueueFile)));
            // After the restart the queued test result is delivered once and applied, and it sets
            // the scratch pad's completion count to 1.
            Assert.True(s.Service.State.TestRecords.Single().Applied);
            Assert.Equal(1, s.Service.State.Scratch(9102).Value.record.Completed);
        }
    }

    [Fact]
    public void P21_SaveCalledDirectlyLeavesTheQueuedSaveToBeSent()
    {
        using (var s = new Session())
        {
            Db.callWS("saveTest", "9102", "2", "", "3", "3", "P");                               // queued, goes out at the next frame
            Db.savePage("9101", "1", "4");                                                     // called directly before that
            // The queued test save still goes out after the direct page save, and the queue
            // empties.
            Assert.True(TestScene.RunUntil(() => s.Service.State.TestRecords.Count == 1 && !File.Exists(QueueFile)));
            // The direct save is recorded exactly once.
            Assert.Single(s.Service.State.PageSaves);
        }
    }

    [Fact]
    public void P22_UpdaterOffersNewerVersionAndDownloadsTheInstaller()
    {
        using (var s = new Session())
        {
            // The update UI is reached through the xcUpdate component in the scene.
            xcUpdateUI ui = UnityEngine.Object.FindObjectOfType<xcUpdate>().xcUpdateUIManager;
            Assert.True(TestScene.RunUntil(() => ui.gameObject.activeInHierarchy && ui.UpdateContainer.gameObject.activeSelf));
            Player.Frame();                                                                    // drawn (its Start has run) before it can be clicked
            Player.Execute("click Updater/UpdateUI/UpdateContainer/Update");
            Assert.True(TestScene.RunUntil(() => !ui.gameObject.activeInHierarchy));              // the Windows installer cannot start here: the code's failure path
            // The 32-bit Windows build is the one chosen for download.
            Assert.Equal("Windows 32", ui.windowsVersionText.text);
            // The installer written to the update folder is byte-for-byte the server's 32-bit
            // update file.
            Assert.Equal(File.ReadAllBytes(Path.Combine(s.Service.DataDir, "wwwroot", "myibt", "downloads", "myibt_update_32.bin")),
                File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "update", "myibt_update.exe")));
            // The failed installer start does not ask the player to quit.
            Assert.False(Player.QuitRequested);
        }
    }

    [Fact]
    public void P22_OnlyANewerServerVersionIsOffered()
    {
        using (new Session())                                                                  // the server has 1.2.0
        {
            // Each pair is a player version and whether an update should be offered against the
            // server's 1.2.0. Only older versions such as 1.1.9 or 0.9.9 get an offer; equal or
            // newer ones do not.
            foreach (var (version, offered) in new[] { ("1.2.0", false), ("1.1.9", true), ("1.2.1", false), ("0.9.9", true), ("1.3.0", false) })
            {
                // A new scene for each version, so no earlier offer remains visible.
                Scenes.Build("player");
                // Set before RunUntil advances any frame, so the update check reads this version.
                Player.Version = version;
                xcUpdateUI ui = UnityEngine.Object.FindObjectOfType<xcUpdate>().xcUpdateUIManager;
                // The 1.5 s limit lets the wait fail when no offer comes. Its result must then
                // equal the expected answer, and the version labels the failure.
                Assert.True(offered == TestScene.RunUntil(() => ui.gameObject.activeInHierarchy, 1.5), version);
            }
        }
    }

    [Fact]
    public void P25_ResetPasswordAndCourseUploadStoreTheServersResult()
    {
        using (var s = new Session())
        {
            Player.Execute("call Database.ResetPassword Alice Martin alice.martin@welvozo.org");
            // The stored result stays null until the service answers.
            Assert.True(TestScene.RunUntil(() => Db.dataStore.result != null));
            Assert.Equal("Password reset instructions were sent to alice.martin@welvozo.org.", Db.dataStore.result.message);

            string zip = Path.Combine(TestScene.Dir, "course.zip"), manifest = Path.Combine(s.Service.DataDir, "wwwroot", "Courses", "1001", "manifest.xc");
            // An 8-byte file, which is also the size the service reports back in its message.
            File.WriteAllBytes(zip, new byte[] { 80, 75, 5, 6, 0, 0, 0, 0 });
            Player.Execute("call Database.UploadCourse " + zip + " " + manifest);
            Assert.True(TestScene.RunUntil(() => Db.doneUploadCourse));
            WebService.UploadedCourse up = s.Service.State.UploadedCourses.Single();
            // The course name is taken from the manifest, not from the zip's file name.
            Assert.Equal("course.zip|Workplace Safety Basics", up.FileName + "|" + up.CourseName);
            // The manifest reaches the service unchanged.
            Assert.Equal(File.ReadAllBytes(manifest), up.Manifest);
            Assert.True(Db.dataStore.result.success);
            Assert.Equal("Course 'Workplace Safety Basics' was uploaded as course.zip (8 bytes).", Db.dataStore.result.message);
        }
    }

    [Fact]
    public void P25_UnknownAccountIsRefusedAndFailedUploadShowsInDialog()
    {
        using (var s = new Session())
        {
            // The name does not match the account with that email, so the service refuses the
            // reset.
            Player.Execute("call Database.ResetPassword Alice Smith alice.martin@welvozo.org");
            Assert.True(TestScene.RunUntil(() => Db.dataStore.result != null));
            Assert.False(Db.dataStore.result.success);

            // With the service down, the upload fails at the network level.
            s.Service.Stop();
            string manifest = Path.Combine(s.Service.DataDir, "wwwroot", "Courses", "1001", "manifest.xc");
            Player.Execute("call Database.UploadCourse " + manifest + " " + manifest);
            Assert.True(TestScene.RunUntil(() => Db.doneUploadCourse));
            // A network failure is shown in the dialog as "Network Error: 0" under the title
            // "Upload Failed".
            Assert.Equal("Network Error: 0", Player.Resolve("DialogWindow.dialogDescription").GetComponent<Text>().text);
            Assert.Equal("Upload Failed", Player.Resolve("DialogWindow.statusDialog").GetComponent<Text>().text);
        }
    }

    [Fact]
    public void P25_CancelledUploadLetsTheSaveUnderWayFinish()
    {
        using (var s = new Session())
        {
            string manifest = Path.Combine(s.Service.DataDir, "wwwroot", "Courses", "1001", "manifest.xc");
            Db.callWS("savePage", "9101", "1", "4");
            Player.Execute("call Database.UploadCourse " + manifest + " " + manifest);         // and a frame: the save goes out
            // Cancelling the upload must not drop the save that is already on its way.
            Player.Execute("call Database.CancelUploadCourse");
            Assert.True(TestScene.RunUntil(() => !File.Exists(QueueFile)));
            // The page save arrives exactly once.
            Assert.Single(s.Service.State.PageSaves);
        }
    }
}
