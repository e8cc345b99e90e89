/*
 * Runs the course menu screen. On enable it caches the Database and shows or hides the reset and
 * unlock debug buttons from FileManager.fm build flags. UpdateMenuCourseDetails fills the header,
 * background, title, description, resource button and progress widgets from
 * FileManager.fm.dataSet. The reset and unlock buttons send web-service calls through Database
 * with the login id of the enrolment matching the current course. Update polls the Database
 * completion flags each frame and, for matching enrolments, stops playback and relaunches the
 * course.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Linq;
using Dummiesman;


public class ModuleMenuController : MonoBehaviour
{
    public Text CourseNameTxt, CourseDescTxt;

    public Animator modulePreviewAnimator;

    public Transform moduleItemHolder;
    public GameObject moduleItemObj;

    public Text moduleNameTxt, moduleDescTxt;
    public RawImage moduleImgPreview;

    public Image emptyImgPreviewIcon;

    public GameObject unlockWarning;
    public RawImage headerImg;
    public Image noImgIcon;
    public RawImage bgImage;
    public Scrollbar scrollbar;
    public Text modulesCompletedText;
    public GameObject moduleCompletedIcon, moduleIcon;

    public Text courseModules, courseTime, courseValidity;

    public Image moduleProgressCircular, moduleProgressBar;

    public GameObject CourseResourceView;
    public GameObject courseResourceButton;
    public GameObject courseResourceItem;
    public Transform courseResourceContainer;

    public GameObject courseSupportView;

    public GameObject resetAccount, unlockAllAccount, playbackQuit;

    /// <summary>
    /// Found lazily in OnEnable; Update dereferences it every frame, so OnEnable must have located
    /// a Database before the first Update.
    /// </summary>
    Database database;

    private void OnDisable()
    {
        // Hides the resource panel whenever the menu is disabled, so it is closed the next time
        // the menu opens.
        CloseCourseResources_BTN();
    }

    public void OnEnable()
    {
        // Searched for only once; later enables reuse the cached reference.
        if(database ==null)
        {
            database = FindObjectOfType<Database>();
        }
        // Editor builds always hide both debug buttons. Other builds show them only when
        // allowDatabaseDebug is set. The editor branch assumes both references are assigned.
        if (FileManager.fm.editorBuild)
        {
            resetAccount.SetActive(false);
            unlockAllAccount.SetActive(false);
        }
        else
        {
            if (resetAccount != null)
            {
                if (FileManager.fm.allowDatabaseDebug)
                {
                    if (resetAccount && unlockAllAccount)
                    {
                        resetAccount.SetActive(true);
                        unlockAllAccount.SetActive(true);
                    }

                }
                else
                {
                    if (resetAccount && unlockAllAccount)
                    {
                        resetAccount.SetActive(false);
                        unlockAllAccount.SetActive(false);
                    }
                }
            }
        }

        
    }

    public void Update()
    {
        // The flag is cleared before acting, so the relaunch runs once per completion. Because of
        // the else-if, only one flag is handled per frame; if both are set, the unlock flag waits
        // one frame.
        if(database.doneResetUserAccount)
        {
            database.doneResetUserAccount = false;
            // Only the first enrolment whose courseNameID equals the current course is used. With
            // no match, the flag is still consumed and nothing is relaunched.
            List<EnrolledCourses> ec = database.dataStore.employeeProfile.enrolledCourses.Where(q => q.courseNameID.Equals(FileManager.fm.GetCourse())).ToList();
            if (ec.Count > 0)
            {
                // The relaunch happens only when courseVersion is the string "10"; for any other
                // value the flag is simply cleared.
                if (ec[0].courseVersion == "10")
                {
                    // Playback is stopped before LaunchCourse starts the course again with the
                    // same name id, login id and pid.
                    FindObjectOfType<PlayBack_Engine>().StopPlayback();
                    IBT_Engine.ibte.LaunchCourse(ec[0].courseNameID, ec[0].loginid, ec[0].pid);
                }
            }
        }
        else if (database.doneUnlockCourse)
        {
            database.doneUnlockCourse = false;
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

    public void UpdateMenuCourseDetails()
    {

      
        // Header image and title colours are applied only on non-mobile builds; the background,
        // texts, resource button and progress widgets are applied on all builds.
        if (!FileManager.fm.mobileBuild)
        {
            if (FileManager.fm.dataSet.courseGeneralData.CourseHeaderImg != "")
            {
                headerImg.texture = FileManager.fm.GetImageFromPath(FileManager.fm.dataSet.courseGeneralData.CourseHeaderImg);
                headerImg.color = Color.white;
                noImgIcon.enabled = false;

                // A set path whose image fails to load falls back to the same grey tint and
                // placeholder icon as an empty path.
                if (headerImg.texture == null)
                {
                    headerImg.color = new Color(.7f, .7f, .7f, 1);
                    noImgIcon.enabled = true;
                }
            }
            else
            {
                headerImg.color = new Color(.7f, .7f, .7f, 1);
                noImgIcon.enabled = true;
            }

            if (FileManager.fm.dataSet.courseGeneralData.HeaderColorHex != "")
            {
                Color col;
                // An unparsable hex string gets the same near-black colour as an empty one; for
                // example, "#FF0000" gives red.
                if (!ColorUtility.TryParseHtmlString(FileManager.fm.dataSet.courseGeneralData.HeaderColorHex, out col)) { col = new Color(.1f, .1f, .1f, 1); }
                CourseNameTxt.color = col;
            }
            else
            {
                CourseNameTxt.color = new Color(.1f, .1f, .1f, 1);
            }

            if (FileManager.fm.dataSet.courseGeneralData.SubtitleColorHex != "")
            {
                Color col;
                if (!ColorUtility.TryParseHtmlString(FileManager.fm.dataSet.courseGeneralData.SubtitleColorHex, out col)) { col = new Color(.1f, .1f, .1f, 1); }
                CourseDescTxt.color = col;
            }
            else
            {
                CourseDescTxt.color = new Color(.1f, .1f, .1f, 1);
            }
        }
        
        if (FileManager.fm.dataSet.courseGeneralData.CourseBGImg != "")
        {
            bgImage.enabled = true;
            bgImage.texture = FileManager.fm.GetImageFromPath(FileManager.fm.dataSet.courseGeneralData.CourseBGImg);
        }
        else
        {
            bgImage.enabled = false;
        }

        CourseNameTxt.text = FileManager.fm.dataSet.courseGeneralData.CourseName;
        CourseDescTxt.text = FileManager.fm.dataSet.courseGeneralData.CourseDescription;

        // Placeholders are checked after assignment, so an empty name or description shows default
        // text.
        if(CourseNameTxt.text == "")
        {
            CourseNameTxt.text = "Untitled Course";
        }
        if (CourseDescTxt.text == "")
        {
            CourseDescTxt.text = "No Course Description Available";
        }

        
        if (courseResourceButton)
        {

            // The button is visible only when at least one resource exists.
            if(FileManager.fm.dataSet.courseGeneralData.CourseResourceData.Count == 0)
            {
                courseResourceButton.SetActive(false);
            }
            else
            {
                courseResourceButton.SetActive(true);
            }
        }

        // The whole stats block runs only when courseModules is assigned, and it assumes the other
        // stats references are assigned too.
        if (courseModules)
        {
            modulesCompletedText.text = GetModulesCompleted().ToString() + " / " + FileManager.fm.dataSet.courseModule.Count;

            // With zero modules, 0 equals 0, so the completed icon is shown even though the
            // progress fill stays 0.
            if (GetModulesCompleted() == FileManager.fm.dataSet.courseModule.Count)
            {
                moduleCompletedIcon.SetActive(true);
                moduleIcon.SetActive(false);
            }
            else
            {
                moduleCompletedIcon.SetActive(false);
                moduleIcon.SetActive(true);
            }

            // Example: 3 of 4 complete gives 0.75, filling both images three quarters. The
            // zero-count guard avoids a float division that would yield NaN.
            float perc = FileManager.fm.dataSet.courseModule.Count == 0 ? 0 : (float)GetModulesCompleted() / FileManager.fm.dataSet.courseModule.Count;

            moduleProgressCircular.fillAmount = perc;
            moduleProgressBar.fillAmount = perc;



            

            courseValidity.text = FileManager.fm.CourseValidity;
            courseTime.text = FileManager.fm.CourseDuration;
            courseModules.text = FileManager.fm.dataSet.courseModule.Count + " Modules";


            // Null or empty validity and duration strings are replaced by "Not Available" after
            // the raw values were assigned.
            if (string.IsNullOrEmpty(FileManager.fm.CourseValidity))
            {
                courseValidity.text = "Not Available";
            }

            if (string.IsNullOrEmpty(FileManager.fm.CourseDuration))
            {
                courseTime.text = "Not Available";
            }
        }

    }

    /// <summary>
    /// Counts modules flagged CourseModuleComplete. UpdateMenuCourseDetails calls it three times,
    /// and each call rescans the list.
    /// </summary>
    int GetModulesCompleted()
    {
        int items = 0;

        foreach (CourseModule cm in FileManager.fm.dataSet.courseModule)
        {
            if (cm.CourseModuleComplete)
            {
                items++;
            }
        }

        return items;
    }


    public void ResetScrollbar()
    {
        // Invoke finds the method by name after 0.1 seconds, so renaming ResetScrollbarMethod
        // silently breaks this call.
        Invoke("ResetScrollbarMethod", .1f);
    }

    void ResetScrollbarMethod()
    {
        if (scrollbar)
        {
            scrollbar.value = 1;
        }
    }


    public void ViewCourseResources_BTN()
    {
        CourseResourceView.SetActive(true);

        // Old items are destroyed so repeated openings do not duplicate entries. Destroy is
        // deferred to the end of the frame, so iterating the children while destroying them is
        // fine.
        foreach (Transform t in courseResourceContainer.transform)
        {
            Destroy(t.gameObject);
        }
        foreach(CourseResourcesData cd in FileManager.fm.dataSet.courseGeneralData.CourseResourceData)
        {
            GameObject item = Instantiate(courseResourceItem);
            // SetParent keeps world position by default, which can alter local scale under a
            // scaled canvas, so scale is reset to one afterwards.
            item.transform.SetParent(courseResourceContainer);
            item.GetComponent<CourseResourceMenuItem>().SetData(cd.CourseResourceName, cd.CourseResourceURL);
            item.transform.localScale = Vector3.one;


        }
        
    }

    public void ResetAccount_BTN()
    {
        // Sends the first matching enrolment's login id; Update reacts once the Database sets
        // doneResetUserAccount.
        List<EnrolledCourses> ec = database.dataStore.employeeProfile.enrolledCourses.Where(q => q.courseNameID.Equals(FileManager.fm.GetCourse())).ToList();
        if (ec.Count > 0)
        {
            database.callWS("ResetUserAccount", new object[] { ec[0].loginid });
        }
        else { Debug.Log("NOTHING FOUND"); }
    }

    public void UnlockAllAccount_BTN()
    {
        List<EnrolledCourses> ec = database.dataStore.employeeProfile.enrolledCourses.Where(q => q.courseNameID.Equals(FileManager.fm.GetCourse())).ToList();
        if (ec.Count > 0)
        {
            // Update reacts through doneUnlockCourse; unlike the reset button, no log is written
            // when no enrolment matches.
            database.callWS("UnlockCourse", new object[] { ec[0].loginid });
        }
    }

    public void CloseCourseResources_BTN()
    {
        // The resource view is hidden only when a resource button is assigned.
        if (courseResourceButton)
        {
            CourseResourceView.SetActive(false);
        }
        
    }

    public void ShowSupportView()
    {
        // Closes the resource panel first, so the support and resource panels are never open
        // together.
        if (CourseResourceView.activeSelf)
        {
            CourseResourceView.SetActive(false);
        }
 
        courseSupportView.SetActive(true);

    }
    public void CloseSupportView_BTN()
    {
        courseSupportView.SetActive(false);
    }
}
