using System;

/// <summary>
/// Every string field starts as an empty string, so a fresh profile holds no null text, while the
/// two lists stay null and the bools and key start at false and zero until filled.
/// </summary>
[System.Serializable]
public class EmployeeProfile
{
    public bool Authenticated;
    public string ACMEmployeeFirstName = "";
    public string ACMEmployeeLastName = "";
    public string OCGCTWelvozo_ID = "";
    public string ACMEmployeePhone = "";
    public string ACMEmployeeEmail = "";
    public string CompanyName = "";
    public string QRID = "";       //the internal QR ID
    public int ACMEmployeeKey;  //the employee record key
    public string picture = "";
    public string AuthError = "";
    public string DoB = "";
    public string PW = "";
    public string PostalCode = "";
    /// <summary>
    /// No list is created here, so this and userRecords stay null until something assigns them.
    /// </summary>
    public System.Collections.Generic.List<EnrolledCourses> enrolledCourses;
    public System.Collections.Generic.List<Records> userRecords;
    public bool LabAdmin;
    public string DemoAccount = "";
    public string ep = "";
    public string eu = "";

}

[System.Serializable]
public class TrainingRecords
{

}

[System.Serializable]
public class TrainingRecord
{
    public string CourseID = "";
    public int Version ;
    public string DownloadPath = "";
    public string Status = "";
    public int Key;
    public string courseName = "";
    public int MajorVersion;
    public int MinorVersion;
    /// <summary>
    /// Null until assigned; Version, MajorVersion and MinorVersion are kept as separate fields and
    /// nothing here derives one from the others.
    /// </summary>
    public System.Collections.Generic.List<ModuleRecord> moduleRecord;

}

[System.Serializable]
public class ModuleRecord
{
    /// <summary>
    /// Both numbers start at zero, so a record that was never filled reads as module 0 with a
    /// result of 0.
    /// </summary>
    public int ModuleNumber = 0;
    public double TestResult = 0;
    public string ModuleName;
}

[System.Serializable]
public class Courses
{
public System.Collections.Generic.List<Course> course;
}


[System.Serializable]
public class Result
{
    public bool success;
    public string message = "";
}

[System.Serializable]
public class Payment
{
    public System.Collections.Generic.List<CourseList> courseList;
    public int EmployeeKey;
    public string method;
    public string ccn;
    public string ccc;
    public string cce;
    /// <summary>
    /// The amounts are double while CourseList.defaultRate is decimal, so copying a rate into these
    /// fields needs an explicit conversion.
    /// </summary>
    public double baseamount;
    public double processamount;
    public string po;
    public string paymentOrderID;
    public string location;

}

[System.Serializable]
public class CourseList
{
    public int courseKey;
    public string courseName;
    public decimal defaultRate;
    public string taxCode;
}

[System.Serializable]
public class CourseLists
{
    public System.Collections.Generic.List<CourseList> courseList;
}

[System.Serializable]
public class PaymentStatus
{
    public bool valid;
    public string message;
}

[System.Serializable]
public class ScratchPadRecords
{
    public System.Collections.Generic.List<ScratchPadRecord> scratchPadRecord;
}

[System.Serializable]
public class ScratchPadRecord
{
    public int ScratchPadKey;
    public int ModuleID;
    public string courseID;
    public int PageNumber;
    /// <summary>
    /// PreTestEnabled and Completed are ints while FinalTestEnabled is a bool, so the three flags
    /// are not read the same way.
    /// </summary>
    public int PreTestEnabled;
    public int Completed;
    public bool FinalTestEnabled;
}

[System.Serializable]
public class LoginCache
{
    public string u;
    public string p;
}

[System.Serializable]
public class LabAccess
{
    public System.Collections.Generic.List<LabInfo> LabInfo;
}

[System.Serializable]
public class LabInfo
{
    public string LabID;
    public string Name;
    public string RoomName;
    /// <summary>
    /// This is the only list in the file that starts as an empty list, so a new LabInfo can be
    /// iterated or appended to at once.
    /// </summary>
    public System.Collections.Generic.List<MachineInfo> MachineInfo = new System.Collections.Generic.List<MachineInfo>();
    /// <summary>
    /// Lab sizes here and machine X and Y positions are stored as text, not numbers.
    /// </summary>
    public string SizeX;
    public string SizeY;
}

[System.Serializable]
public class MachineInfo
{
    public string IP;
    public string Hostname;
    public string FriendlyName;
    public string X;
    public string Y;
    public string Status;
}

[System.Serializable]
public class AdminMachineStatus
{
    public string WelvozoID;
    public string CourseName;
    public string ModuleNumber;
    public string PageNumber;
    public string PageCount;
}
