/*
 * Drives one row of the module list. UpdateModuleItem copies a module's name, description, images,
 * id, type and completion into the row, then DebugAccount configures the debug buttons. Hovering
 * forwards this item to PlayBack_Engine.p for the preview panel, and clicks load the module or its
 * pre-test. The debug buttons send SetUserAccountPage for this module, either with page "1" or
 * with a page typed into an IMGUI popup. Update relaunches the course when the Database reports
 * that call done. modID is zero-based; the number shown and sent is modID + 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;

public class ModuleMenuItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Text typed in the popup; it persists between openings and is sent as the page string
    /// unchanged.
    /// </summary>
    string jumpPageNumber = "";

    [SerializeField] private Text nameTxt;
    [SerializeField] private Text descTxt;
    [SerializeField] private RawImage prevImg;
    [SerializeField] private Text numTxt;
    [SerializeField] private Text slideCountTxt;
    [SerializeField] private GameObject slideCounterObj;
    [SerializeField] private Text runningTimeTxt;

    [SerializeField] private GameObject s_obj, pt_obj, ft_obj, completeObj, lockedObj;
    [SerializeField] private GameObject preTestButton;

    /// <summary>
    /// While true, OnGUI draws the popup window every GUI event.
    /// </summary>
    bool showPopUp = false;

    public GameObject buttonDebugResetModule;
    public GameObject buttonDebugPageCountSet;

    Database database;
    /// <summary>
    /// Public copies, so code that receives this item, as OnPointerEnter passes it, can read the
    /// module data.
    /// </summary>
    public string moduleItemName = "", moduleItemDesc = "", moduleItemImg = "";
    public int moduleSlides;
    public float runningTime;
    public int modType, modID;

    public void OnPointerEnter(PointerEventData eventData)
    {
        PlayBack_Engine.p.UpdateModulePreview(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        PlayBack_Engine.p.HideModulePreview();
    }

    /// <summary>
    /// The database is found here, and UpdateModuleItem calls this method, so Update and the debug
    /// buttons depend on UpdateModuleItem having run first.
    /// </summary>
    public void DebugAccount()
    {
        if (database == null)
        {
            database = FindObjectOfType<Database>();
        }

        if (FileManager.fm.editorBuild)
        {
            buttonDebugResetModule.SetActive(false);
            buttonDebugPageCountSet.SetActive(false);
        }
        else
        {
            if (FileManager.fm.allowDatabaseDebug)
            {
                if (buttonDebugPageCountSet && buttonDebugResetModule)
                {
                    buttonDebugResetModule.SetActive(true);
                    buttonDebugPageCountSet.SetActive(true);
                }

            }
            else
            {
                if (buttonDebugPageCountSet && buttonDebugResetModule)
                {
                    buttonDebugResetModule.SetActive(false);
                    buttonDebugPageCountSet.SetActive(false);
                }
            }
        }
    }

    public void Update()
    {
        
        // Every item polls the same Database flag. Whichever item's Update runs first clears it,
        // so the course relaunches once however many rows exist.
        if (database.doneSetUserAccountPage)
        {
            database.doneSetUserAccountPage = false;
            List<EnrolledCourses> ec = database.dataStore.employeeProfile.enrolledCourses.Where(q => q.courseNameID.Equals(FileManager.fm.GetCourse())).ToList();
            if (ec.Count > 0)
            {
                if (ec[0].courseVersion == "10")
                {
                    FindObjectOfType<PlayBack_Engine>().StopPlayback();
                    IBT_Engine.ibte.LaunchCourse(ec[0].courseNameID, ec[0].loginid, ec[0].pid);
                }
            }
        }
    }

    public void BTN_DebugResetModule()
    {
        List<EnrolledCourses> ec = database.dataStore.employeeProfile.enrolledCourses.Where(q => q.courseNameID.Equals(FileManager.fm.GetCourse())).ToList();
        if (ec.Count > 0)
        {
            // Sends the one-based module number and page "1"; for example, modID 2 sends "3" and
            // "1".
            database.callWS("SetUserAccountPage", new object[] { ec[0].loginid, (modID + 1).ToString(), "1" });
        }
    }

    private void OnGUI()
    {
        if (showPopUp)
        {
            // Offsetting by half of the 300 width centres the window horizontally.
            GUI.Window(0, new Rect((Screen.width / 2) - 150, (Screen.height / 2) - 75, 300, 250), ShowGUI, "");
        }
    }

    void ShowGUI(int windowID)
    {

        GUI.Label(new Rect(50, 40, 200, 40), "Enter the page number you want to be moved to");

        // Input is limited to 25 characters.
        jumpPageNumber = GUI.TextField(new Rect(50, 95, 200, 30), jumpPageNumber, 25);

        if (GUI.Button(new Rect(50, 150, 90, 30), "OK"))
        {
            // The popup closes on OK even when no enrolment matches and nothing is sent.
            showPopUp = false;
            List<EnrolledCourses> ec = database.dataStore.employeeProfile.enrolledCourses.Where(q => q.courseNameID.Equals(FileManager.fm.GetCourse())).ToList();
            if (ec.Count > 0)
            {
                database.callWS("SetUserAccountPage", new object[] { ec[0].loginid, (modID + 1).ToString(), jumpPageNumber });
            }

        }
        else if (GUI.Button(new Rect(155, 150, 90, 30), "CANCEL"))
        {
            showPopUp = false;
        }
    }

    public void BTN_DebugSetPageCount()
    {
        showPopUp = true;
    }

    public void UpdateModuleItem(string moduleName, string moduleDesc, string moduleImg, string moduleMobileImg, int moduleID, int moduleType, int slideCount, bool moduleComplete, bool preTestAvailable)
    {

        nameTxt.text = moduleName;
        moduleItemName = moduleName;
        moduleItemDesc = moduleDesc;
        moduleItemImg = moduleImg;
        modID = moduleID;
        numTxt.text = (modID + 1).ToString();
        modType = moduleType;

        if (descTxt != null)
        {
            descTxt.text = moduleDesc;
        }
        if (prevImg != null)
        {
            // On mobile the mobile image path is loaded whatever its value; on desktop an empty
            // path hides the preview.
            if (PlayBack_Engine.p.isMobile)
            {
                prevImg.enabled = true;
                prevImg.texture = FileManager.fm.GetImageFromPath(moduleMobileImg);
            }
            else
            {
                if (moduleImg != "")
                {
                    prevImg.enabled = true;
                    prevImg.texture = FileManager.fm.GetImageFromPath(moduleImg);
                }
                else
                {
                    prevImg.enabled = false;
                }

            }
        }

        // All type markers are reset first, then one is shown: type 0 shows the slide counter with
        // its count, type 1 pt_obj, type 2 ft_obj. Any other type shows none.
        pt_obj.SetActive(false);
        ft_obj.SetActive(false);
        slideCounterObj.SetActive(false);

        if (moduleComplete)
        {
            completeObj.SetActive(true);
        }
        else
        {
            completeObj.SetActive(false);
        }

        if (moduleType == 0)
        {
            slideCounterObj.SetActive(true);
            slideCountTxt.text = slideCount.ToString();
        }
        else if (moduleType == 1)
        {
            pt_obj.SetActive(true);
        }
        else if (moduleType == 2)
        {
            ft_obj.SetActive(true);
        }
        




        if (preTestAvailable)
        {
            preTestButton.SetActive(true);
        }
        else
        {
            preTestButton.SetActive(false);
        }

        DebugAccount();
    }


    public void ToggleLock(bool locked)
    {
        if (locked)
        {
            lockedObj.SetActive(true);
        }
        else
        {
            lockedObj.SetActive(false);
        }
    }

    public void PreTestLock(bool locked)
    {
        if (locked)
        {
            preTestButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            preTestButton.GetComponent<Button>().interactable = true;
        }
    }

    public void LoadPreTest()
    {
        // currentModule is set one below modID before loading; for example, modID 0 sets -1.
        PlayBack_Engine.p.currentModule = modID - 1;
        PlayBack_Engine.p.LoadPreTest(modID);
    }

    public void LoadModule()
    {
        PlayBack_Engine.p.currentModule = modID - 1;
        PlayBack_Engine.p.LoadNewModule(modID);
        // Scratch pad records are compared against this one-based module number.
        int curModID = modID + 1;
        // Skipped in editor builds. Only the first matching record's key is reported as "In Use"
        // together with the employee key.
        if (!FileManager.fm.editorBuild)
        {

            List<ScratchPadRecord> spr = database.dataStore.scratchPadRecords.scratchPadRecord.Where(q => q.courseID.Equals(FileManager.fm.GetCourse()))
                .Where(q => q.ModuleID.Equals(curModID)).ToList();
            if (spr.Count > 0)
            {

                FileManager.fm.UpdateTrainingLabMachine("In Use", spr[0].ScratchPadKey.ToString(), database.dataStore.employeeProfile.ACMEmployeeKey.ToString());
            }
        }
    }
}
