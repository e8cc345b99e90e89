using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]

//Parent Class to commit the following serialzed data
public class DataSet
{
    //File Data
    public FileData fileData = new FileData();

    //Main Course Data
    public CourseGeneralData courseGeneralData = new CourseGeneralData();

    //Course Modules
    public List<CourseModule> courseModule = new List<CourseModule>();

    //Course Tests
    public List<CourseTestModule> courseTestModule = new List<CourseTestModule>();
}

[System.Serializable] //Apply folders of files
public class ProjectSettings
{
    //Root Directory to apply subfolders
    public string Path = "";
    public string PathRoot = "";
    public string PathLoaded = "";
    public string PathCourse = "";

    //File pathing
    public string PathFile = "manifest.xc";

    public string PathVideo = "/videos";
    public string PathImages = "/images";
    public string PathAudio = "/audio";
    public string PathAssets = "/Assets";
    public string PathGlossary = "/glossary";
    public string PathHTML = "/html";
    public string PathText = "/text";
    public string PathEtc = "/etc";


    //Load and Save Formats
    public enum DataFormat
    {
        None,
        Video,
        Images,
        Audio,
        Assets,
        Glossary,
        HTML,
        Text,
        Etc,
    }
}

//Project Data , FileCount and File Creation
[System.Serializable]
public class FileData
{
    //Save Datas
    public int FileSavedCount = 0;
    public int FileOpenedCount = 0;

    //File name and infos
    public string FileVersion = "";
    public string FileOriginallyCreated = "";
    public string FileModifiedDate = "";
    public string MachineInformation = "";
}


//Files to be saved
[System.Serializable]
public class FileDoc
{
    public string dataStream;
    public string filename;
}

//=============================================================//
//============== GENERAL COURSE DATA MODULE ===================//
//=============================================================//

[System.Serializable]

//General Course Data
public class CourseGeneralData
{
    //Module progression settings
    public bool isSequencialModules = false;
    public bool isFinalModule = false;

    //QRCode Data and Settings
    public bool CourseInHouseOnly = false;

    //Course Information
    public string CourseName = "";
    public string CourseDescription = "";
    public string CourseCost = "";
    public string CourseIDCode = "";
    public string CourseKeywords = "";
    public string CourseHeaderImg = "";

    //Course Visual Data
    public string HeaderColorHex = "";
    public string SubtitleColorHex = "";
    public string CourseBGImg = "";
    public List<CourseColorData> CourseColors = new List<CourseColorData>();

    //Course Misc Info
    public string CourseRepeat = "";
    public string CourseTime = "";
    public string CourseMajorVersion = "";
    public string CourseMinorVersion = "";

    //Course Resource items
    public List<CourseResourcesData> CourseResourceData = new List<CourseResourcesData>();

    //XCPan Enabled OR Disabled by Design
    public bool isModuleHover = true;

    //Are course tests enabled by default
    public bool CourseTestEnabledByDefault = true;
}

[System.Serializable]
//Resource Data to be attached to Course
public class CourseResourcesData
{
    public string CourseResourceName;
    public string CourseResourceURL;
}

[System.Serializable]

//Color Data for gradient
public class CourseColorData
{
    public float r;
    public float g;
    public float b;
    public float a;
}

//=============================================================//
//================== COURSE MODULE SYSTEM =====================//
//=============================================================//

[System.Serializable]
//Course Modules
public class CourseModule
{
    public int CourseModuleID;

    //Module Info
    public string CourseModuleName = "";
    public string CourseModuleDescription = "";
    public string CourseModuleImage = "";
    public string CourseModuleMobileImage = "";

    //Module Completion Status
    public bool CourseModuleComplete = false;

    //List of slides and their slide data
    public List<CourseModuleSlide> ModuleSlides = new List<CourseModuleSlide>();

    //Determines if the lesson has a pre-test or no
    public bool PreTestAvailable;
    public bool PreTestPassed;
    public bool PreTestFailed;

    //Test Module available when Pre Test is complete
    public bool ModuleAvailable;

    public int ModuleType; //0 slide, 1 test, 2 final test
}

[System.Serializable]
//Course Module Slide
public class CourseModuleSlide
{
    public int SlideID;

    //Slide Name
    public string SlideName = "";

    //Slide Audio Track String Location
    public string SlideAudioClipString = "";

    //Slide Video String Location
    public string SlideVideoClipString = "";

    //Length of Slide
    public float SlideDuration = 1f;

    //Has the slide been completed for progression, does it act as a blocker?
    public bool SlideCompleted = false;

    //Data for an Asset bundle to be loaded. Asset routing information
    public List<CourseModuleSlideBundleData> courseModuleSlideBundleData = new List<CourseModuleSlideBundleData>();

    //Data related to a slide consisting of a test
    public CourseModuleSlideTestSettings courseModuleSlideTestSettings = new CourseModuleSlideTestSettings();

    //Data for a slide that is done through the XCPAN
    public List<CourseSlideEventNode> CourseSlideEventNode = new List<CourseSlideEventNode>();
}

[System.Serializable]
//Package Data to Load External Assets
public class CourseModuleSlideBundleData
{
    public string SlideBundleString = "";
    public string SlideBundleAssetNameString = "";
}

[System.Serializable]
//Test Data for A Slide that is a test
public class CourseModuleSlideTestSettings
{
    //Is this an Interactive Slide?
    public bool isTestQuestion = false;
    public int QuestionID = -1;

    //Pull a random question? OR A specific one? OR a range of questions?
    public bool randomQuestion = false;

    //Is this a final test for grading?
    public bool isFinalTest = false;

    //Specifies how many questions to load from the referenced test module
    public int QuestionCount = 0;

    //How many tests need to be passed to be complete
    public int ScorePercentageRequirement = 100;
    public int PreTestScorePercentageRequirement = 100;

    //Use specific module tests to load as module
    public bool SpecificModulesRequired = false;

    //if specific modules are needed
    public int[] SpecificTestModules;

    public bool testComplete = false;

    //Is this a pretest?
    public bool isPreTest = false;

    //Use all questions in total module
    public bool isUsingAllQuestions = false;
}

//=============================================================//
//============= COURSE MODULE INTERNALS =======================//
//=============================================================//

//checks for the event
[System.Serializable]
public class CourseSlideEventNode
{
        public int _EventID = 0;
        public float _markerPos = 0; //Node object position var
        public float _timePos = 0; //Node time position.
        public bool eventDisplayed = false;
        public string _debugOutput = ""; //Univesal log for node

        //Slide Element Container Index per item.
        public List<CourseSlideElement> courseSlideElement = new List<CourseSlideElement>();
}

//checks for the event
[System.Serializable]
public class CourseSlideElement
{
    //ID of the element used for sorting and type deterination
    public int _ElementID = 0;
    public int _ElementType = 0;

    //Information for the event
    public string _ElementName = "";

    //Clip Event Specific inforamtion
    //General
    public bool isVisible = true;
    public bool isLocked = false;

    //Text data
    public CourseSlideElementText courseSlideElementText = new CourseSlideElementText();

    //Image data
    public CourseSlideElementImage courseSlideElementImage = new CourseSlideElementImage();

    public CourseSlideElementRectData courseSlideRectData = new CourseSlideElementRectData();
}

[System.Serializable]
//Text container for element child class.
public class CourseSlideElementText
{
    public int languageID = 0;
    public string textString = "";

    public float colorR = 0;
    public float colorG = 0;
    public float colorB = 0;
    public float colorA = 1;

    public int fontIndex = 0;
    public  int fontWeight = -1;
    public int fontSize = 90;
    public float lineSpacing = 1;

    public bool isBulletMode = false;

    public int alignmentX = 0;
    public int alignmentY = 0;

    public bool bestFit = false;
    public int bestFitMin = 0;
    public int bestFitMax = 0;

    public int textOverflow = 0;
}

[System.Serializable]

public class CourseSlideElementImage
{
    public int languageID = 0;

    public string imgLocation = "";

    //Color of the image
    //Fade Value
    public float colorR = 1;
    public float colorG = 1;
    public float colorB = 1;
    public float colorA = 1;

    public bool isAspectLocked = false;


    //interactable features
    public bool pauseOnElement = false;

    public int interatableType = 0; //default if there is none
    //1. open URL on mouse down
    public string customURL = ""; // 1
}


//Rect Holder for RectTransform
[System.Serializable]
public class CourseSlideElementRectData
{
    public float PosX = 0;
    public float PosY = 0;
    public float Top = 0;
    public float Right = 0;
    public float Left = 0;
    public float Bottom = 0;
    public float Width = 0;
    public float Height = 0;
    public float ScaleX = 0;
    public float ScaleY = 0;
    public float anchorMinX = 0;
    public float anchorMaxX = 0;
    public float anchorMinY = 0;
    public float anchorMaxY = 0;

    public float pivotX = 0;
    public float pivotY = 0;
    public int anchorID = 0;
}
//=============================================================//
//============= COURSE MODULE TEST INTERNALS ==================//
//=============================================================//

[System.Serializable]
//Course Test Modules
public class CourseTestModule
{
    public int TestModuleID;
    public string TestModuleName = "";
    public string TestModuleDescription = "";
    public List<CourseTestItem> CourseTestItem = new List<CourseTestItem>();
}

[System.Serializable]
//Course Module Tests
public class CourseTestItem
{
    public int TestItemID;
    public string TestItemName = "";

    //Linking for Seperate AssetBundle
    public string CustomTestItemBundleLocation = "";
    public string CustomTestItemBundleAssetName = "";

    //Audio Track Info for this Question and does it loop
    public string TestQuestionAudioClip = "";
    public bool TestQuestionAudioLoop = false;

    //Difficulty Focus = 0 is easiest
    public int DifficultyLevel = 0;

    //Is Question Prompt
    public string Question = "";

    //Is This Question a Mandatory Question 
    public bool isMandatory = false;

    //Question Prompt Image 
    public string QuestionImage = "";

    //Does the user need to use this test question?
    public List<CourseTestItemAnswer> CourseTestItemAnswer = new List<CourseTestItemAnswer>();

    //Correct or Incorrect Response
    public string CorrectResponse = "";
    public string IncorrectResponse = "";

    //Is Answered Correct OR Not
    public bool QuestionAnsweredCorrect = false;

    //Last Question Answered And at what ID
    public int QuestionAnsweredID = 0;
}

[System.Serializable]
//Test Answers
public class CourseTestItemAnswer
{
    public int AnswerID;
    public string Answer = "";
    public bool CorrectAnswer = false;

    //Fill in the gap OR Answer
    public bool FITB = false;
}
