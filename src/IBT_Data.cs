/*
 * Data holders for the portal: courses the user is enrolled in, training records with their module
 * records, catalog courses, and the user profile that gathers the enrolled courses and records in
 * two lists. Two one-field wrappers follow, for a view object and a company logo. Most values are
 * kept as text, even counts and dates, so code that compares or adds them has to parse them first.
 */
using System.Collections.Generic;
using UnityEngine;

//Enrolled course of the logged in user, as sent by the web service
[System.Serializable]
public class EnrolledCourses
{
    public string coursename = "";
    public string courseNameID = "";
    public string coursevalidity = "";
    public string courseduration = "";
    /// <summary>
    /// Counts such as this one, pageCount and pageNumber are strings; an unfilled one stays ""
    /// rather than 0.
    /// </summary>
    public string coursemodulecount = "";
    public string coursethumbnail = "";
    public string imageURL = "";
    public string loginid = "";
    public string pid = "";
    public string courseVersion = "";
    public string courseStatus = "";
    public string courseLinkDate = "";
    public string modulesCompleted = "";
    public string pageCount = "";
    public string pageNumber = "";
    /// <summary>
    /// The texture is not one of the text fields; it stays null until code assigns it.
    /// </summary>
    public Texture2D course_img;
}

//Training record of the logged in user
[System.Serializable]
public class Records
{
    public string coursename = "";
    public string completiondate = "";
    public string expirydate = "";
    public bool isValid;
    public bool isExpiringSoon;
    public string type = "";
    public bool hasFile;
    public string key = "";
    /// <summary>
    /// Starts as an empty list rather than null, so it can be looped over or added to at once.
    /// </summary>
    public List<ModuleRecord> moduleRecord = new List<ModuleRecord>();
}

//Course of the catalog
[System.Serializable]
public class Course
{
    public string coursename = "";
    public string courseNameID = "";
    public string coursevalidity = "";
    public string courseduration = "";
    public string coursemodulecount = "";
    public int coursepurchasetype;
    public string coursesubtitle = "";
    public string coursedesc = "";
    public string coursecost = "";
    public string coursecostdetails = "";
    public string course_thumbnail = "";
    public Texture2D course_img;
}

//Profile shown in the portal, filled from EmployeeProfile
public class UserProfile
{
    /// <summary>
    /// UserProfile has no [System.Serializable], unlike the classes around it, so Unity does not
    /// show or save it as a field of a component.
    /// </summary>
    public string companyname = "";
    public string firstname = "";
    public string lastname = "";
    public string dateofbirth = "";
    public string emailaddress = "";
    public string phonenumber = "";
    public string username = "";
    public string password = "";
    public string zip_postalcode = "";
    public string welvozoID = "";
    public int CompanyLogoID;
    public Texture2D profileImg;
    public Texture2D qrImg;
    /// <summary>
    /// Both lists start empty, so a new profile can be filled with Add straight away.
    /// </summary>
    public List<EnrolledCourses> enrolledCourses = new List<EnrolledCourses>();
    public List<Records> userRecords = new List<Records>();
}

/// <summary>
/// Being Serializable lets an array or list of these show as expandable entries in the Inspector.
/// </summary>
[System.Serializable]
public class Views
{
    public GameObject viewObj;
}

[System.Serializable]
public class CompanyLogos
{
    public Texture2D companyLogo;
}
