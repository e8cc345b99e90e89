// Stand-in for the product's web service (https://webtraining.example/Svc/ws.asmx/...), its course host
// (https://courses.example/Courses/<id>/...) and its update host (https://updates.example/myibt/downloads/...):
// the real ones are not available here. One loopback server answers all three (UNITY_HOSTS maps the hosts to it).
// Calls take form fields and answer bare JSON with the field names the client parses; every answer is computed
// from the state (seed.json, changed by the calls) and the request.
using System.Globalization;
using System.Text.Json;
using System.Xml;
using System.Xml.Linq;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.FileProviders;

namespace WebService;

/// <summary>A running service: its base URL (http://127.0.0.1:PORT, no trailing slash), its live state, Stop.</summary>
public sealed class RunningWebService : IDisposable
{
    readonly WebApplication app;
    bool stopped;

    internal RunningWebService(WebApplication app, ServiceState state, string dataDir, string baseUrl)
    {
        this.app = app; State = state; DataDir = dataDir; BaseUrl = baseUrl.TrimEnd('/');
    }

    public string BaseUrl { get; }
    public int Port => new Uri(BaseUrl).Port;
    /// <summary>The live state; lock it while reading it if calls may still be running.</summary>
    public ServiceState State { get; }
    public string DataDir { get; }

    public void Stop()
    {
        if (stopped) return;
        stopped = true;
        app.StopAsync().GetAwaiter().GetResult();
        app.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }

    public void Dispose() => Stop();
}

public static class WebServiceHost
{
    public const string DefaultUrl = "http://127.0.0.1:5080";

    /// <summary>The build output folder: seed.json, wwwroot/ and documents/ are copied there.</summary>
    public static string DefaultDataDir => AppContext.BaseDirectory;

    /// <summary>Starts the service in this process on 127.0.0.1:port (0: a free port). seed: a seed file, or a folder
    /// holding seed.json (its wwwroot/ and documents/ are served); null: DefaultDataDir.</summary>
    public static RunningWebService Start(string? seed = null, int port = 0)
    {
        var (dataDir, seedFile) = Locate(seed);
        var state = ServiceState.Load(seedFile);
        var app = Build(Array.Empty<string>(), dataDir, state, $"http://127.0.0.1:{port}", quiet: true);
        app.StartAsync().GetAwaiter().GetResult();
        return new RunningWebService(app, state, dataDir, app.Urls.First());
    }

    /// <summary>The command line start: DefaultDataDir's seed, on DefaultUrl unless --urls (or ASPNETCORE_URLS) says otherwise.</summary>
    public static void Run(string[] args)
    {
        var (dataDir, seedFile) = Locate(null);
        Build(args, dataDir, ServiceState.Load(seedFile), url: null, quiet: false).Run();
    }

    static (string dir, string file) Locate(string? seed)
    {
        seed = Path.GetFullPath(seed ?? DefaultDataDir);
        return Directory.Exists(seed) ? (seed, Path.Combine(seed, "seed.json")) : (Path.GetDirectoryName(seed)!, seed);
    }

    static WebApplication Build(string[] args, string dataDir, ServiceState state, string? url, bool quiet)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args, ContentRootPath = dataDir, ApplicationName = typeof(WebServiceHost).Assembly.GetName().Name,
        });
        if (quiet) builder.Logging.ClearProviders();
        else builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        if (url != null) builder.WebHost.UseUrls(url);
        else if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls(DefaultUrl);

        var app = builder.Build();
        var types = new FileExtensionContentTypeProvider();
        types.Mappings[".xc"] = "application/xml";
        types.Mappings[".bundle"] = "application/octet-stream";
        var wwwroot = Path.Combine(dataDir, "wwwroot");
        if (Directory.Exists(wwwroot))
            app.UseStaticFiles(new StaticFileOptions
            {
                FileProvider = new PhysicalFileProvider(wwwroot), ContentTypeProvider = types,
                ServeUnknownFileTypes = true, DefaultContentType = "application/octet-stream",
            });
        new Calls(state, dataDir).Map(app);
        return app;
    }
}

/// <summary>The web service calls.</summary>
sealed class Calls(ServiceState state, string dataDir)
{
    const string Svc = "/Svc/ws.asmx/";

    public void Map(WebApplication app)
    {
        void Post(string name, Func<IFormCollection, object?> handler) =>
            app.MapPost(Svc + name, async (HttpRequest req) =>
            {
                var form = req.HasFormContentType ? await req.ReadFormAsync() : FormCollection.Empty;
                lock (state) return Reply(handler(form));
            });

        app.MapGet(Svc + "getCatalog", () => { lock (state) return Reply(new { course = state.catalogue }); });
        Post("getLogin", f => Login(F(f, "emailAddress"), F(f, "p")));
        Post("CheckRemoteLogin", f => CheckRemoteLogin(F(f, "serial"), F(f, "hostname")));
        Post("LabStatus", f => LabStatus(F(f, "email"), F(f, "pw")));
        Post("LabAdminUpdate", f => MachineStatus(AdminMachine(F(f, "u"), F(f, "p"), F(f, "hostname"), out _)));
        Post("LabMachineUpdate", f => LabMachineUpdate(F(f, "serial"), F(f, "hostname"), F(f, "status"), F(f, "strachkey"), F(f, "employeeKey")));
        Post("LabMachineCheck", f => LabMachineCheck(F(f, "serial"), F(f, "hostname")));
        Post("LabAdminLogin", f => LabAdmin(F(f, "u"), F(f, "p"), F(f, "hostname"), F(f, "welvozoID"), login: true));
        Post("LabAdminLogout", f => LabAdmin(F(f, "u"), F(f, "p"), F(f, "hostname"), F(f, "welvozoID"), login: false));
        Post("ResetPassword", f => ResetPassword(F(f, "firstName"), F(f, "lastName"), F(f, "emailAddress")));
        Post("processPayment", f => Payment(F(f, "paymentData")));
        Post("LoginToCourse", f => new { scratchPadRecord = CourseLogin(f)?.e.scratchPadRecord ?? new List<ScratchPadRecord>() });
        Post("LoginToCourse_WebGL", f =>
        {
            var x = CourseLogin(f);
            return new
            {
                employeeProfile = x == null ? Denied("No enrolment matches this course login.") : Profile(x.Value.u),
                scratchPadRecords = new { scratchPadRecord = x?.e.scratchPadRecord ?? new List<ScratchPadRecord>() },
            };
        });
        Post("savePage", f => SavePage(F(f, "sk"), F(f, "mid"), F(f, "pg")));
        Post("updateTestRecord", f => UpdateTestRecord(F(f, "scratchKey"), F(f, "moduleID"), F(f, "qData"), F(f, "qAsked"), F(f, "qCorrect"), F(f, "passCode")));
        Post("ResetUserAccount", f => ChangeEnrolment(F(f, "userID"), "0", "", (e, name) =>
        {
            foreach (var r in e.scratchPadRecord) { r.PageNumber = 0; r.Completed = 0; }
            return $"Progress in {name} was reset: {e.scratchPadRecord.Count} modules back to the start.";
        }));
        Post("UnlockCourse", f => ChangeEnrolment(F(f, "userID"), "0", "", (e, name) =>
        {
            // Every module but the last is marked completed, so every module is open and the course is not finished.
            var open = e.scratchPadRecord.OrderBy(r => r.ModuleID).SkipLast(1).ToList();
            foreach (var r in open) r.Completed = 1;
            return $"{open.Count} of {e.scratchPadRecord.Count} modules of {name} were unlocked.";
        }));
        Post("SetUserAccountPage", f => ChangeEnrolment(F(f, "userID"), F(f, "moduleID"), F(f, "pageNumber"), (e, name) =>
        {
            int.TryParse(F(f, "moduleID"), out var module);
            int.TryParse(F(f, "pageNumber"), out var page);
            var r = e.scratchPadRecord.FirstOrDefault(x => x.ModuleID == module);
            if (r == null || page < 0) return null;
            r.PageNumber = page; r.Completed = 0;
            return $"Module {module} of {name} was set to page {page}.";
        }));
        Post("SubmitFeedback", f => SubmitFeedback(F(f, "norcatid"), F(f, "courseName"), F(f, "module"), F(f, "slide"), F(f, "feedback")));
        Post("UploadCourse", f => UploadCourse(F(f, "filename"), F(f, "data"), F(f, "manifest")));

        // Legacy WWW POST with an "Authorization: Basic" header; answers FileDoc {dataStream (base64), filename}.
        app.MapPost(Svc + "getDocument", async (HttpRequest req) =>
        {
            if (!req.Headers.Authorization.ToString().StartsWith("Basic", StringComparison.OrdinalIgnoreCase))
                return Results.Text("Basic authorization required.", "text/plain", statusCode: 401);
            var f = req.HasFormContentType ? await req.ReadFormAsync() : FormCollection.Empty;
            lock (state)
            {
                int.TryParse(F(f, "n"), out var key);
                var record = state.UserByKey(key)?.userRecords.FirstOrDefault(r => r.key == F(f, "r") && string.Equals(r.type, F(f, "c"), StringComparison.OrdinalIgnoreCase));
                var doc = record == null ? null : state.documents.FirstOrDefault(d => d.recordKey == record.key && d.employeeKey == key);
                var path = doc == null ? null : Path.Combine(dataDir, doc.file);
                if (path == null || !File.Exists(path))
                    return Results.Text($"No document for record '{F(f, "r")}' ({F(f, "c")}) of employee {F(f, "n")}.", "text/plain", statusCode: 404);
                return Reply(new { dataStream = Convert.ToBase64String(File.ReadAllBytes(path)), doc!.filename });
            }
        });
    }

    static string F(IFormCollection f, string key) => f[key].ToString();
    static string Now() => DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
    static IResult Reply(object? body) =>
        Results.Text(body == null ? "" : JsonSerializer.Serialize(body, ServiceState.Json), "application/json");
    static object Result(bool success, string message) => new { success, message };
    static object Denied(string why) => new { Authenticated = false, AuthError = why };

    // ---------- sign-in and profile ----------

    object Profile(User u) => new
    {
        Authenticated = true, u.ACMEmployeeFirstName, u.ACMEmployeeLastName, u.OCGCTWelvozo_ID, u.ACMEmployeePhone,
        u.ACMEmployeeEmail, u.CompanyName, u.QRID, u.ACMEmployeeKey, u.picture, AuthError = "", u.DoB, PW = u.password,
        u.PostalCode, enrolledCourses = u.enrolments.Select(Enrolled).ToList(), u.userRecords, u.LabAdmin, u.DemoAccount,
        ep = u.password, eu = u.ACMEmployeeEmail,
    };

    object Enrolled(Enrolment e)
    {
        var c = state.CourseById(e.courseNameID) ?? new Course { coursename = e.courseNameID };
        int done = e.scratchPadRecord.Count(r => r.Completed == 1), page = e.scratchPadRecord.Sum(r => r.PageNumber);
        return new
        {
            e.courseNameID, e.loginid, e.pid, e.courseVersion, courseStatus = done + page > 0 ? "1 -SES" : "0 -ENR",
            c.coursename, coursethumbnail = c.course_thumbnail, c.coursevalidity, c.courseduration, c.coursemodulecount,
            modulesCompleted = done.ToString(), e.pageCount, pageNumber = page.ToString(), imageURL = c.course_thumbnail,
            e.courseLinkDate,
        };
    }

    // The QR login sends the scanned code (the user's Welvozo ID) with the password "QRLOGIN" (IBT_Engine.getQRResult).
    object Login(string email, string password)
    {
        var u = password == "QRLOGIN" ? state.UserByWelvozoID(email) : state.SignIn(email, password);
        return u == null ? Denied($"Unknown user or wrong password for '{email}'.") : Profile(u);
    }

    (User u, Enrolment e)? CourseLogin(IFormCollection f)
    {
        var x = state.EnrolmentByLoginId(F(f, "CLID"));
        return x is { } found && found.enrolment.pid == F(f, "CPID") && found.enrolment.courseNameID == F(f, "CN") ? (found.user, found.enrolment) : null;
    }

    object ResetPassword(string first, string last, string email)
    {
        var u = state.users.FirstOrDefault(x => string.Equals(x.ACMEmployeeEmail, email.Trim(), StringComparison.OrdinalIgnoreCase)
            && string.Equals(x.ACMEmployeeFirstName, first.Trim(), StringComparison.OrdinalIgnoreCase)
            && string.Equals(x.ACMEmployeeLastName, last.Trim(), StringComparison.OrdinalIgnoreCase));
        return u == null ? Result(false, $"No account matches {first} {last} <{email}>.")
                         : Result(true, $"Password reset instructions were sent to {u.ACMEmployeeEmail}.");
    }

    // ---------- labs ----------

    static object LabJson(Lab l) => new
    {
        l.LabID, l.Name, l.RoomName,
        MachineInfo = l.MachineInfo.Select(m => new { m.IP, m.Hostname, m.FriendlyName, m.X, m.Y, m.Status }).ToList(),
        l.SizeX, l.SizeY,
    };

    object LabStatus(string email, string password)
    {
        var u = state.SignIn(email, password);
        if (u == null) return new { Authenticated = false, LabInfo = new List<object>() };
        return new { LabInfo = state.labs.Where(l => u.LabAdmin && u.adminLabs.Contains(l.LabID)).Select(LabJson).ToList() };
    }

    MachineInfo? AdminMachine(string email, string password, string hostname, out string problem)
    {
        var admin = state.SignIn(email, password);
        var m = admin is { LabAdmin: true } ? state.labs.Where(l => admin.adminLabs.Contains(l.LabID)).SelectMany(l => l.MachineInfo)
            .FirstOrDefault(x => string.Equals(x.Hostname, hostname.Trim(), StringComparison.OrdinalIgnoreCase)) : null;
        problem = admin is not { LabAdmin: true } ? $"'{email}' is not a lab administrator." : m == null ? $"No machine '{hostname}' in {email}'s labs." : "";
        return m;
    }

    object MachineStatus(MachineInfo? m)
    {
        var who = m == null ? null : state.UserByKey(m.employeeKey != 0 ? m.employeeKey : m.pendingLoginKey);
        var s = who == null ? null : state.Scratch(m!.scratchKey);
        if (s?.user != who) s = null;
        return new
        {
            WelvozoID = who?.OCGCTWelvozo_ID ?? "",
            CourseName = s == null ? "" : state.CourseById(s.Value.enrolment.courseNameID)?.coursename ?? s.Value.enrolment.courseNameID,
            ModuleNumber = s?.record.ModuleID.ToString() ?? "", PageNumber = s?.record.PageNumber.ToString() ?? "",
            PageCount = s?.enrolment.pageCount ?? "",
        };
    }

    object LabMachineUpdate(string serial, string hostname, string status, string scratchKey, string employeeKey)
    {
        var m = state.Machine(serial, hostname);
        if (m == null) return Result(false, $"Unknown lab machine (serial '{serial}', host '{hostname}').");
        if (hostname != "") m.Hostname = hostname;
        if (m.serial == "") m.serial = serial;
        m.Status = status;
        int.TryParse(employeeKey, out var key);
        int.TryParse(scratchKey, out var sk);
        var who = state.UserByKey(key);
        m.employeeKey = who?.ACMEmployeeKey ?? 0;
        m.scratchKey = who != null && state.Scratch(sk)?.user == who ? sk : 0;
        return Result(true, $"{m.FriendlyName} ({m.Hostname}) is now {status}" + (who == null ? "." : $", used by {who.OCGCTWelvozo_ID}."));
    }

    object LabMachineCheck(string serial, string hostname)
    {
        var m = state.Machine(serial, hostname);
        if (m == null) return Result(false, $"Unknown lab machine (serial '{serial}', host '{hostname}').");
        var command = m.pendingCommand == "" ? "None" : m.pendingCommand;
        m.pendingCommand = "";
        return Result(true, command);
    }

    object? CheckRemoteLogin(string serial, string hostname)
    {
        var m = state.Machine(serial, hostname);
        if (m == null) return Denied($"Unknown lab machine (serial '{serial}', host '{hostname}').");
        var who = state.UserByKey(m.pendingLoginKey);
        if (who == null) return null;   // empty body: nobody was signed in from the admin's floor plan
        m.pendingLoginKey = 0; m.employeeKey = who.ACMEmployeeKey; m.scratchKey = 0;
        return Profile(who);
    }

    object LabAdmin(string email, string password, string hostname, string welvozoID, bool login)
    {
        var m = AdminMachine(email, password, hostname, out var problem);
        if (m == null) return Result(false, problem);
        if (!login)
        {
            m.pendingLoginKey = 0; m.pendingCommand = "Logout";
            return Result(true, $"{m.FriendlyName} will sign out {state.UserByKey(m.employeeKey)?.OCGCTWelvozo_ID ?? "its user"}.");
        }
        var who = state.UserByWelvozoID(welvozoID);
        if (who == null) return Result(false, $"Unknown Welvozo ID '{welvozoID}'.");
        m.pendingLoginKey = who.ACMEmployeeKey; m.pendingCommand = "";
        return Result(true, $"{who.OCGCTWelvozo_ID} will be signed in on {m.FriendlyName}.");
    }

    // ---------- course progress ----------

    object SavePage(string sk, string mid, string pg)
    {
        int.TryParse(sk, out var key); int.TryParse(mid, out var module);
        bool ok = int.TryParse(pg, out var page) & page >= 0;
        var s = state.Scratch(key);
        ok &= s != null && s.Value.record.ModuleID == module;
        state.PageSaves.Add(new PageSave(DateTime.UtcNow, key, module, page, ok));
        if (!ok) return Result(false, $"No scratch-pad record {sk} for module {mid}, or bad page '{pg}'.");
        var (u, e, r) = s!.Value;
        r.PageNumber = page;
        e.courseLinkDate = Now();
        foreach (var m in state.labs.SelectMany(l => l.MachineInfo).Where(m => m.employeeKey == u.ACMEmployeeKey)) m.scratchKey = key;
        return Result(true, $"Page {page} of module {module} of {state.CourseById(e.courseNameID)?.coursename ?? e.courseNameID} saved.");
    }

    // passCode: C module completed (no test), P/F final test passed/failed, PTP/PTF pre-test passed/failed.
    object UpdateTestRecord(string sk, string mid, string qData, string qAsked, string qCorrect, string passCode)
    {
        int.TryParse(sk, out var key); int.TryParse(mid, out var module);
        int.TryParse(qAsked, out var asked); int.TryParse(qCorrect, out var correct);
        var code = passCode.Trim().ToUpperInvariant();
        var s = state.Scratch(key);
        bool ok = s != null && s.Value.record.ModuleID == module && code is "C" or "P" or "F" or "PTP" or "PTF" && correct >= 0 && correct <= asked;
        state.TestRecords.Add(new TestRecord(DateTime.UtcNow, key, module, qData, asked, correct, code, ok));
        if (!ok) return Result(false, $"Rejected test record: scratch-pad record {sk}, module {mid}, code '{passCode}', {qCorrect}/{qAsked}.");
        var (u, e, r) = s!.Value;
        if (code is "C" or "P" or "PTP") r.Completed = 1;
        if (code is "PTP" or "PTF") r.PreTestEnabled = 0;
        e.courseLinkDate = Now();
        var course = state.CourseById(e.courseNameID);
        bool finished = e.scratchPadRecord.All(x => x.Completed == 1);
        if (asked > 0 || finished)
        {   // the training record of the course carries the module scores and, once every module is done, the completion
            var name = course?.coursename ?? e.courseNameID;
            var rec = u.userRecords.FirstOrDefault(x => x.coursename == name);
            if (rec == null) u.userRecords.Add(rec = new Records { coursename = name, type = "IBT", key = "R-" + e.loginid });
            if (asked > 0)
            {
                rec.moduleRecord.RemoveAll(x => x.ModuleNumber == module);
                rec.moduleRecord.Add(new ModuleRecord { ModuleNumber = module, ModuleName = ModuleName(e.courseNameID, module), TestResult = Math.Round(100.0 * correct / asked, 1) });
                rec.moduleRecord.Sort((a, b) => a.ModuleNumber.CompareTo(b.ModuleNumber));
            }
            if (finished)
            {
                var today = DateTime.UtcNow.Date;
                rec.completiondate = today.ToString("yyyy-MM-dd");
                rec.expirydate = today.AddMonths(int.TryParse(course?.coursevalidity, out var months) ? months : 12).ToString("yyyy-MM-dd");
                rec.isValid = true; rec.isExpiringSoon = false;
            }
        }
        return Result(true, $"Module {module} of {course?.coursename ?? e.courseNameID}: " + code switch
        {
            "C" => "completed.", "P" => $"test passed ({correct}/{asked}).", "F" => $"test failed ({correct}/{asked}).",
            "PTP" => $"pre-test passed ({correct}/{asked}).", _ => $"pre-test failed ({correct}/{asked}).",
        } + (finished ? " The course is complete." : ""));
    }

    // the module's name as the course host's manifest.xc has it
    string ModuleName(string courseId, int module)
    {
        try
        {
            return XDocument.Load(Path.Combine(dataDir, "wwwroot", "Courses", courseId, "manifest.xc")).Root?.Element("courseModule")?
                .Elements("CourseModule").ElementAtOrDefault(module - 1)?.Element("CourseModuleName")?.Value ?? "Module " + module;
        }
        catch (Exception e) when (e is IOException or XmlException) { return "Module " + module; }
    }

    object ChangeEnrolment(string loginid, string module, string page, Func<Enrolment, string, string?> change)
    {
        var x = state.EnrolmentByLoginId(loginid);
        if (x == null) return Result(false, $"No enrolment with login id '{loginid}'.");
        var e = x.Value.enrolment;
        var message = change(e, state.CourseById(e.courseNameID)?.coursename ?? e.courseNameID);
        if (message == null) return Result(false, $"No module '{module}' or bad page '{page}' in login id '{loginid}'.");
        e.courseLinkDate = Now();
        return Result(true, message);
    }

    // ---------- feedback, upload, payment ----------

    object SubmitFeedback(string welvozoID, string courseName, string module, string slide, string text)
    {
        int.TryParse(module, out var m); int.TryParse(slide, out var s);
        if (state.UserByWelvozoID(welvozoID) == null) return Result(false, $"Unknown Welvozo ID '{welvozoID}'.");
        if (text.Trim() == "") return Result(false, "The feedback is empty.");
        state.FeedbackReceived.Add(new Feedback(DateTime.UtcNow, welvozoID.Trim(), courseName, m, s, text.Trim()));
        return Result(true, $"Feedback {state.FeedbackReceived.Count} received from {welvozoID.Trim()} on {courseName}, module {m}, slide {s}.");
    }

    object UploadCourse(string filename, string data, string manifest)
    {
        byte[] bytes, manifestBytes;
        try { bytes = Convert.FromBase64String(data); manifestBytes = Convert.FromBase64String(manifest); }
        catch (FormatException) { return Result(false, "The course file or its manifest is not base64 data."); }
        if (filename.Trim() == "" || bytes.Length == 0) return Result(false, "No course file was sent.");
        string? name = null;
        try
        {
            var root = XDocument.Load(new MemoryStream(manifestBytes)).Root;
            if (root?.Name == "DataSet") name = root.Element("courseGeneralData")?.Element("CourseName")?.Value ?? "";
        }
        catch (XmlException) { }
        if (name == null) return Result(false, $"The manifest sent with {filename} is not a course file (manifest.xc).");
        int upload = state.UploadedCourses.Count(u => u.FileName == filename) + 1;
        state.UploadedCourses.Add(new UploadedCourse(DateTime.UtcNow, filename, bytes, manifestBytes, name, upload));
        return Result(true, $"Course '{(name == "" ? "Untitled Course" : name)}' was uploaded as {filename} ({bytes.Length:N0} bytes)"
            + (upload > 1 ? $", replacing upload {upload - 1}." : "."));
    }

    // Billing stand-in: records the request as sent and always answers unpaid; nothing is ever charged.
    object Payment(string json)
    {
        int key = 0; var ids = new List<string>(); string message;
        try
        {
            using var doc = JsonDocument.Parse(json);
            var p = doc.RootElement;
            key = (int)Num(p, "EmployeeKey");
            if (Get(p, "courseList").ValueKind == JsonValueKind.Array)
                ids.AddRange(Get(p, "courseList").EnumerateArray().Select(c => ((int)Num(c, "courseKey")).ToString()));
            string what = ids.Count == 0 ? "no course" : string.Join(", ", ids.Select(id => state.CourseById(id) is { } c ? $"{c.coursename} (course {id})" : "course " + id));
            message = $"No charge was made for {what} (amount {Num(p, "processamount").ToString("$#,##0.00", CultureInfo.InvariantCulture)}): online payment is not available on this service.";
        }
        catch (Exception e) when (e is JsonException or InvalidOperationException or FormatException or OverflowException)
        {
            message = "The payment data could not be read: " + e.Message;
        }
        state.PaymentRequests.Add(new PaymentRequest(json, key, ids, false, message));
        return new { valid = false, message };
    }

    static JsonElement Get(JsonElement e, string name) =>
        e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out var v) ? v : default;
    static double Num(JsonElement e, string name) => Get(e, name) is { ValueKind: JsonValueKind.Number } v ? v.GetDouble() : 0;
}
