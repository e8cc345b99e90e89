using UnityEngine;
using UnityEngine.UI;

public class CourseSettingsController : MonoBehaviour
{    
    private FileManager _fm;

    [SerializeField]private InputField if_cn;
    [SerializeField]private InputField if_cd;
    [SerializeField]private InputField if_cc;
    [SerializeField]private InputField if_cid;
    [SerializeField]private InputField if_cr;
    [SerializeField]private InputField if_ck;
    [SerializeField]private InputField if_img;
    [SerializeField]private InputField if_hcol;
    [SerializeField]private InputField if_scol;
    [SerializeField]private InputField if_bgimg;

    public GameObject imgButton;
    public GameObject clearImgButton;
    public GameObject bgImgButton;
    public GameObject clearBgImgButton;

    public GameObject toggleSequentialModeBtn;
    public GameObject toggleFinalTestModeBtn;
    public GameObject toggleModuleHoverBtn;

    string tCN;
    string tCD;
    string tCC;
    string tCID;
    string tCR;
    string tCK;
    string tImg;
    string hCol;
    string sCol;

    string bgImg;

    void Start ()
    {
        // Set reference to to FileManager script.
        _fm = GetComponent<FileManager> ();

        // Update the Course Header Data.
        UpdateData ();
    }

    // Used to close the settings window and returns to the main dashboard of the user interface.
    public void CloseSettings()
    {
        ViewController.vc.CloseDialogView (ViewController.ViewToClose.eViewToClose.COURSE_TOOLS_SETTINGS);
    }

    // Updates the UI with the values pulled from the course data.
    public void UpdateData ()
    {
        if (_fm != null)
        {
            if_cn.text = FileManager.fm.dataSet.courseGeneralData.CourseName;
        }

        if_cd.text = FileManager.fm.dataSet.courseGeneralData.CourseDescription;
        if_cc.text = FileManager.fm.dataSet.courseGeneralData.CourseCost;
        if_cid.text = FileManager.fm.dataSet.courseGeneralData.CourseIDCode;
        if_cr.text = FileManager.fm.dataSet.courseGeneralData.CourseRepeat;
        if_ck.text = FileManager.fm.dataSet.courseGeneralData.CourseKeywords;
        if_img.text = FileManager.fm.dataSet.courseGeneralData.CourseHeaderImg;
        if_hcol.text = FileManager.fm.dataSet.courseGeneralData.HeaderColorHex;
        if_scol.text = FileManager.fm.dataSet.courseGeneralData.SubtitleColorHex;
        if_bgimg.text = FileManager.fm.dataSet.courseGeneralData.CourseBGImg;

        if(if_img.text != "")
        {
            tImg = FileManager.fm.dataSet.courseGeneralData.CourseHeaderImg;
            clearImgButton.SetActive(true);
            imgButton.SetActive(false);
        }

        if(if_bgimg.text != "")
        {
            bgImg = FileManager.fm.dataSet.courseGeneralData.CourseBGImg;
            clearBgImgButton.SetActive(true);
            bgImgButton.SetActive(false);
        }

        UpdateCourseMode();
    }

    // Updates the course mode toggles from the course settings.
    void UpdateCourseMode()
    {
        if(FileManager.fm.dataSet.courseGeneralData.isModuleHover){toggleModuleHoverBtn.GetComponent<Animator>().SetTrigger("enabled");}
        else{toggleModuleHoverBtn.GetComponent<Animator>().SetTrigger("disabled");}

        if(FileManager.fm.dataSet.courseGeneralData.isSequencialModules){toggleSequentialModeBtn.GetComponent<Animator>().SetTrigger("enabled");toggleFinalTestModeBtn.GetComponent<Animator>().SetTrigger("disabled");}
        else if(FileManager.fm.dataSet.courseGeneralData.isFinalModule){toggleSequentialModeBtn.GetComponent<Animator>().SetTrigger("disabled");toggleFinalTestModeBtn.GetComponent<Animator>().SetTrigger("enabled");}
        else{toggleSequentialModeBtn.GetComponent<Animator>().SetTrigger("disabled");toggleFinalTestModeBtn.GetComponent<Animator>().SetTrigger("disabled");}
    }

    // Used to enable or disable sequential courses mode within the Course settings window.
    public void ToggleSequenceMode()
    {
        if(FileManager.fm.dataSet.courseGeneralData.isSequencialModules){FileManager.fm.dataSet.courseGeneralData.isSequencialModules = false;toggleSequentialModeBtn.GetComponent<Animator>().SetTrigger("disabled");}
        else{FileManager.fm.dataSet.courseGeneralData.isSequencialModules = true;toggleSequentialModeBtn.GetComponent<Animator>().SetTrigger("enabled");
            if(FileManager.fm.dataSet.courseGeneralData.isFinalModule){FileManager.fm.dataSet.courseGeneralData.isFinalModule = false;toggleFinalTestModeBtn.GetComponent<Animator>().SetTrigger("disabled");}}
    }

    // Used to enable or disable module hover mode within the Course settings window.
    public void ToggleModuleHoverMode()
    {
        if(FileManager.fm.dataSet.courseGeneralData.isModuleHover){FileManager.fm.dataSet.courseGeneralData.isModuleHover = false;toggleModuleHoverBtn.GetComponent<Animator>().SetTrigger("disabled");}
        else{FileManager.fm.dataSet.courseGeneralData.isModuleHover = true;toggleModuleHoverBtn.GetComponent<Animator>().SetTrigger("enabled");}
    }

    // Used to enable or disable final test mode within the Course settings window.
    public void ToggleFinalTestMode()
    {
        if(FileManager.fm.dataSet.courseGeneralData.isFinalModule){FileManager.fm.dataSet.courseGeneralData.isFinalModule = false;toggleFinalTestModeBtn.GetComponent<Animator>().SetTrigger("disabled");}
        else{FileManager.fm.dataSet.courseGeneralData.isFinalModule = true;toggleFinalTestModeBtn.GetComponent<Animator>().SetTrigger("enabled");
            if(FileManager.fm.dataSet.courseGeneralData.isSequencialModules){FileManager.fm.dataSet.courseGeneralData.isSequencialModules = false;toggleSequentialModeBtn.GetComponent<Animator>().SetTrigger("disabled");}}
    }

    // Clears the input fields.
    public void ClearFields ()
    {
        if_cn.text = "";
        if_cd.text = "";
        if_cc.text = "";
        if_cid.text = "";
        if_cr.text = "";
        if_ck.text = "";
        if_img.text = "";
        if_hcol.text = "";
        if_scol.text = "";
        if_bgimg.text = "";
    }

    // Saves and applies the new settings to the course data.
    public void SaveForm ()
    {
        _fm.dataSet.courseGeneralData.CourseName = tCN;
        _fm.dataSet.courseGeneralData.CourseDescription = tCD;
        _fm.dataSet.courseGeneralData.CourseCost = tCC;
        _fm.dataSet.courseGeneralData.CourseIDCode = tCID;
        _fm.dataSet.courseGeneralData.CourseRepeat = tCR;
        _fm.dataSet.courseGeneralData.CourseKeywords = tCK;
        _fm.dataSet.courseGeneralData.CourseHeaderImg = tImg;
        _fm.dataSet.courseGeneralData.HeaderColorHex = hCol;
        _fm.dataSet.courseGeneralData.SubtitleColorHex = sCol;
        _fm.dataSet.courseGeneralData.CourseBGImg = bgImg;
    }

    // Cancels out the current values in the form and clears the temporal values.
    public void CancelForm ()
    {
        tCN = "";
        tCD = "";
        tCC = "";
        tCID = "";
        tCR = "";
        tCK = "";
        tImg = "";
        hCol = "";
        sCol = "";
        bgImg = "";

        CloseSettings ();
        ClearFields();
    }

    // Updates the temporal course name from the form.
    public void UpdateCourseName (string txt)
    {
        tCN = txt;
    }

    // Updates the temporal description from the form.
    public void UpdateCourseDescription (string txt)
    {
        tCD = txt;
    }

    // Updates the temporal course cost from the form.
    public void UpdateCourseCost (string txt)
    {
        tCC = txt;
    }

    // Updates the temporal course ID code from the form.
    public void UpdateCourseCode (string txt)
    {
        tCID = txt;
    }

    // Updates the temporal course repeat from the form.
    public void UpdateCourseRepeat (string txt)
    {
        tCR = txt;
    }

    // Updates the temporal course keyqords from the form.
    public void UpdateCourseKeywords (string txt)
    {
        tCK = txt;
    }

    // Updates the temporal colour hex within the header form.
    public void UpdateHeaderColor (string txt)
    {
        hCol = txt;
    }

    // Updates the temporal colour hex within the subtitle form.
    public void UpdateSubtitleColor (string txt)
    {
        sCol = txt;
    }

    // Used to open the photo path for the course background image.
    public void UpdateCourseBGImage ()
    {
        bgImg = FileManager.fm.OpenImagePath ();
        if_bgimg.text = bgImg;
        clearBgImgButton.SetActive(true);
        bgImgButton.SetActive(false);
    }

    // Used to clear the course background image.
    public void ClearCourseBGImage ()
    {
        bgImg = "";
        if_bgimg.text = "";
        FileManager.fm.dataSet.courseGeneralData.CourseBGImg = "";
        clearBgImgButton.SetActive(false);
        bgImgButton.SetActive(true);
    }

    // Used to open the photo path for the header image.
    public void UpdateCourseHeaderImage ()
    {
        tImg = FileManager.fm.OpenImagePath ();
        if_img.text = tImg;
        clearImgButton.SetActive(true);
        imgButton.SetActive(false);
    }

    // Clears the header image.
    public void ClearHeaderImage ()
    {
        tImg = "";
        if_img.text = "";
        FileManager.fm.dataSet.courseGeneralData.CourseHeaderImg = "";
        clearImgButton.SetActive(false);
        imgButton.SetActive(true);
    }
}
