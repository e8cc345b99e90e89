// Stand-in for the product's web service (the real one is not available here): the service's state, loaded
// from seed.json at start and changed by the calls. Fields named like the client's C# fields (DataCache.cs and
// the project's Course/EnrolledCourses/Records) are sent to the client under those names.
using System.Text.Encodings.Web;
using System.Text.Json;

namespace WebService;

public sealed class ServiceState
{
    // ---- seed data (changed by the calls) ----
    public List<User> users = new();
    public List<Course> catalogue = new();
    public List<Lab> labs = new();
    public List<Document> documents = new();

    // ---- what the calls received (for tests to read) ----
    public List<PageSave> PageSaves = new();
    public List<TestRecord> TestRecords = new();
    public List<Feedback> FeedbackReceived = new();
    public List<UploadedCourse> UploadedCourses = new();
    public List<PaymentRequest> PaymentRequests = new();

    public static readonly JsonSerializerOptions Json = new()
    {
        IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, ReadCommentHandling = JsonCommentHandling.Skip,
    };

    public static ServiceState Load(string seedFile) =>
        JsonSerializer.Deserialize<ServiceState>(File.ReadAllText(seedFile), Json)
        ?? throw new InvalidDataException("Empty seed file: " + seedFile);

    public User? UserByKey(int key) => users.FirstOrDefault(u => u.ACMEmployeeKey == key);
    public User? UserByWelvozoID(string id) =>
        users.FirstOrDefault(u => string.Equals(u.OCGCTWelvozo_ID, id.Trim(), StringComparison.OrdinalIgnoreCase));
    public User? SignIn(string email, string password) =>
        users.FirstOrDefault(u => string.Equals(u.ACMEmployeeEmail, email.Trim(), StringComparison.OrdinalIgnoreCase) && u.password == password);
    public Course? CourseById(string id) => catalogue.FirstOrDefault(c => c.courseNameID == id);

    public (User user, Enrolment enrolment)? EnrolmentByLoginId(string loginid)
    {
        foreach (var u in users)
            foreach (var e in u.enrolments)
                if (e.loginid == loginid) return (u, e);
        return null;
    }

    public (User user, Enrolment enrolment, ScratchPadRecord record)? Scratch(int key)
    {
        foreach (var u in users)
            foreach (var e in u.enrolments)
                foreach (var r in e.scratchPadRecord)
                    if (r.ScratchPadKey == key) return (u, e, r);
        return null;
    }

    public MachineInfo? Machine(string serial, string hostname) =>
        labs.SelectMany(l => l.MachineInfo).FirstOrDefault(m => serial != "" && m.serial == serial)
        ?? labs.SelectMany(l => l.MachineInfo).FirstOrDefault(m => hostname != "" && string.Equals(m.Hostname, hostname, StringComparison.OrdinalIgnoreCase));
}

/// <summary>A user: sign-in password, the EmployeeProfile fields, enrolments and training records.</summary>
public sealed class User
{
    public string password = "";
    public List<string> adminLabs = new();          // labs a LabAdmin manages
    public string ACMEmployeeFirstName = "", ACMEmployeeLastName = "", OCGCTWelvozo_ID = "", ACMEmployeePhone = "";
    public string ACMEmployeeEmail = "", CompanyName = "", QRID = "", picture = "", DoB = "", PostalCode = "";
    public int ACMEmployeeKey;
    public bool LabAdmin;
    public string DemoAccount = "False";             // the client compares it with "True"
    public List<Enrolment> enrolments = new();
    public List<Records> userRecords = new();
}

/// <summary>An enrolment; the client's EnrolledCourses is built from it, the catalogue entry and its scratch-pad records.</summary>
public sealed class Enrolment
{
    public string courseNameID = "", loginid = "", pid = "", courseVersion = "10", courseLinkDate = "", pageCount = "0";
    public List<ScratchPadRecord> scratchPadRecord = new();   // one per course module, ModuleID 1-based
}

public sealed class ScratchPadRecord
{
    public int ScratchPadKey;
    public int ModuleID;
    public string courseID = "";
    public int PageNumber;
    public int PreTestEnabled;
    public int Completed;
    public bool FinalTestEnabled;
}

public sealed class Course
{
    public string coursename = "", coursevalidity = "", courseduration = "", coursemodulecount = "";
    public int coursepurchasetype;
    public string coursesubtitle = "", coursedesc = "", coursecost = "", coursecostdetails = "", courseNameID = "", course_thumbnail = "";
}

public sealed class Records
{
    public string coursename = "", completiondate = "", expirydate = "";
    public bool isValid, isExpiringSoon;
    public List<ModuleRecord> moduleRecord = new();
    public string type = "";
    public bool hasFile;
    public string key = "";
}

public sealed class ModuleRecord
{
    public int ModuleNumber;
    public double TestResult;
    public string ModuleName = "";
}

/// <summary>A document of a training record (getDocument r=recordKey, c=record type, n=employee key).</summary>
public sealed class Document
{
    public string recordKey = "", filename = "", file = "";  // file: path relative to the data folder
    public int employeeKey;
}

public sealed class Lab
{
    public string LabID = "", Name = "", RoomName = "", SizeX = "", SizeY = "";
    public List<MachineInfo> MachineInfo = new();
}

public sealed class MachineInfo
{
    public string IP = "", Hostname = "", FriendlyName = "", X = "0", Y = "0", Status = "Offline";
    public string serial = "";
    public int employeeKey;          // who is signed in there (0: nobody)
    public int scratchKey;           // the scratch-pad record (course module) in use there (0: menus)
    public int pendingLoginKey;      // set by LabAdminLogin, handed out once by CheckRemoteLogin
    public string pendingCommand = ""; // set by LabAdminLogout, handed out once by LabMachineCheck
}

public sealed record PageSave(DateTime At, int ScratchPadKey, int ModuleID, int PageNumber, bool Applied);
public sealed record TestRecord(DateTime At, int ScratchPadKey, int ModuleID, string QuestionData, int Asked, int Correct, string PassCode, bool Applied);
public sealed record Feedback(DateTime At, string WelvozoID, string CourseName, int Module, int Slide, string Text);
public sealed record UploadedCourse(DateTime At, string FileName, byte[] Data, byte[] Manifest, string CourseName, int Upload);
public sealed record PaymentRequest(string PaymentData, int EmployeeKey, List<string> CourseIDs, bool Valid, string Message);
