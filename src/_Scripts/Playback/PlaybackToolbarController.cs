/*
 * Runs the playback toolbar, the help and feedback panels and the slide index for the current
 * module. It reads progress from FileManager.fm.dataSet and the current module and slide from
 * PlayBack_Engine.p. Navigation buttons are enabled or disabled through ToggleButton, which also
 * tints their icon. Opening help or the index pauses playback with IndexPause, and closing them
 * calls IndexResume. Feedback goes out through Database.callWS, and Update then polls the database
 * flag each frame to swap the pending notice for a result notice that hides itself after three
 * seconds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PlaybackToolbarController : MonoBehaviour
{
    //BUTTON
    public GameObject play_BTN;
    public GameObject pause_BTN;

    public GameObject previous_BTN;
    public GameObject next_BTN;

    //MENUS
    public Button menuHomeButton;
    public Button mute_BTN;

    public Slider s_Scrubber;
    public Slider audio_volume;

    public Text slideTimeText;
    public Text slideCountText;
    public Text slideNameText;

    public Button menuIndexButton;

    public GameObject IndexViewObj;
    public GameObject IndexMenuItemObject;
    public Transform IndexMenuItemHolder;

    public Scrollbar IndexMenuScroller;

   public bool closeStart;
    /// <summary>
    /// Set by PopulateIndex to the first uncompleted slide and read by ContinueButton to jump
    /// there.
    /// </summary>
    [SerializeField] private int lastSlideID;
    [SerializeField] private bool lastSlideResume;
    public GameObject continueButtonObject;
    public GameObject indexCloseButton;

    public Text indexTitleText;


    //HELP MENU
    public GameObject HelpMasterView;
    public GameObject HelpButton;
    public GameObject HelpView;
    public GameObject SupportNotification;

    public GameObject FeedbackView;
    public GameObject NotifyFeedbackSubmitted;
    public InputField FeedbackInput;

    public Image iconSubmitContainer;
    public Sprite iconSubmit;
    public Sprite iconSubmitFailed;
    public Sprite iconSubmitSuccess;
    public Text submitTitleText;
    public Text submitDescText;

    public Database database;

    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Runs each time the object is enabled, so the index always starts closed, and it finds the
    /// Database that Update and the network calls use.
    /// </summary>
    void Init()
    {
        ToggleIndexView(false);

        database = FindObjectOfType<Database>();
    }

    public void Update()
    {
         if (database.doneSubmitFeedback)
        {
            // The flag is cleared first, so each finished submission is reported only once.
            database.doneSubmitFeedback = false;

            if(database.blnFeedbackResult)
            {
                SubmitFeedbackNotification(true, "FEEDBACK SUBMITTED", "Thank you for submitting feedback.", true, false);
            }

            else
            {
                SubmitFeedbackNotification(true, "SUBMISSION ERROR", "Feedback submission failed, please check your connection and try again.", false, true);
            }
                
        }
    }

    ////////////////
    ////TOOLBAR/////
    ////////////////

    public void ToggleHomeButton(bool active)
    {
        menuHomeButton.interactable = active;
    }

    public void ToggleIndexButton(bool active)
    {
        menuIndexButton.interactable = active;
    }

    /// <summary>
    /// Question slides hide the time display, the index button and help, and they disable play and
    /// pause. When isFTPT is also true, every navigation, title, count and scrubber element is
    /// hidden as well. Any other slide reactivates all of them. The mute and volume controls change
    /// only when both references are assigned.
    /// </summary>
    public void SetToolbar(bool isQuestion, bool isFTPT)
    {
        if (isQuestion){
            slideTimeText.transform.parent.gameObject.SetActive(false);
            menuIndexButton.gameObject.SetActive(false);

            ToggleHelpButton(false);

            if (isFTPT)
            {
                pause_BTN.SetActive(false);
                play_BTN.SetActive(false);
                next_BTN.SetActive(false);
                previous_BTN.SetActive(false);
                menuHomeButton.gameObject.SetActive(false);
                menuIndexButton.gameObject.SetActive(false);
                slideCountText.transform.parent.gameObject.SetActive(false);
                slideNameText.gameObject.SetActive(false);

                if (mute_BTN && audio_volume)
                {
                    mute_BTN.gameObject.SetActive(false);
                    audio_volume.gameObject.SetActive(false);
                }

                s_Scrubber.gameObject.SetActive(false);
            }

            // Runs for both question variants, so play and pause end up disabled as well as
            // possibly hidden.
            ToggleButton(pause_BTN, false);
            ToggleButton(play_BTN, false);

            return;
        }

        slideTimeText.transform.parent.gameObject.SetActive(true);
        s_Scrubber.gameObject.SetActive(true);

        play_BTN.SetActive(true);
        pause_BTN.SetActive(true);

        next_BTN.SetActive(true);
        previous_BTN.SetActive(true);

        ToggleHelpButton(true);

        menuHomeButton.gameObject.SetActive(true);
        menuIndexButton.gameObject.SetActive(true);
    
        slideCountText.transform.parent.gameObject.SetActive(true);
        slideNameText.gameObject.SetActive(true);

        if (mute_BTN && audio_volume)
        {
            mute_BTN.gameObject.SetActive(true);
            audio_volume.gameObject.SetActive(true);
        }

        ToggleButton(pause_BTN, true);
        ToggleButton(play_BTN, true);
    }

    public void PauseSlideOverride(bool pauseActive)
    {
        if (pauseActive)
        {
            ToggleButton(pause_BTN, false);
            ToggleButton(play_BTN, false);
            return;
        }

        ToggleButton(pause_BTN, true);
        ToggleButton(play_BTN, true);
    }

    /// <summary>
    /// Needs a Button on g and an Image on its first child. Active sets the icon to white. Inactive
    /// dims it to translucent black (alpha 0.15) on mobile, or to half-transparent grey elsewhere.
    /// </summary>
    public void ToggleButton(GameObject g, bool active)
    {
        g.GetComponent<Button>().interactable = active;

        if (active)
        {
            g.transform.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
        }
        else
        {
            if (PlayBack_Engine.p.isMobile)
            {
                g.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(0, 0, 0, 0.15f);
            }
            else
            {
                g.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(.5f, .5f, .5f, .5f);
            }
        }
    }

    void ToggleHelpButton(bool active)
    {
        // App Store builds always hide the help button, whatever value active has.
        if (FileManager.fm.buildForAppleAppStore && HelpButton)
        {
            HelpButton.SetActive(false);
            return;
        }

        if (HelpButton)
        {
            HelpButton.SetActive(active);
        }
    }

    /// <summary>
    /// Next is enabled only when the current slide is completed and is not the module's last slide.
    /// Previous is enabled for any slide after the first. Example: with 5 slides and slide 4
    /// completed, the check 4 &gt;= 4 keeps next disabled.
    /// </summary>
    public void UpdateFB_Controls(int currentModule, int currentSlide)
    {
        //NEXT
        //If its completed, well then they don't need to see the next button
        if (FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].SlideCompleted == true)
        {
            //If its the last module, hide it
            if (currentSlide >= FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides.Count - 1)
            {
                ToggleButton(next_BTN, false);
            }
            else
            {
                ToggleButton(next_BTN, true);
            }
        }
        //Since its not completed, hide the next button
        else
        {
            ToggleButton(next_BTN, false);
        }

        //PREVIOUS
        //Since we complete them as we go, if we're on slide 0 well, we don't need it.
        if (currentSlide <= 0)
        {
            ToggleButton(previous_BTN, false);
        }
        else
        {
            ToggleButton(previous_BTN, true);
        }

    }

    //IMPLEMENTED FOR THE TEST MODULES TO DETTER THE USERS
    public void TogglePlaybackButton(bool active)
    {
        // Changes only Button.interactable on next and previous, without the icon tint that
        // ToggleButton applies.
        if (active == true)
        {
            //NEXT BUTTON
            this.next_BTN.GetComponent<Button>().interactable = true;
            this.previous_BTN.GetComponent<Button>().interactable = true;

        }
        else
        {
            //NEXT BUTTON
            this.next_BTN.GetComponent<Button>().interactable = false;
            this.previous_BTN.GetComponent<Button>().interactable = false;
        }
    }

    ////////////////
    ////HELPMENU////
    ////////////////

    public void BTN_ViewHelp()
    {
        HelpMasterView.SetActive(true);
        HelpView.SetActive(true);

        // Playback stays paused while help is open. On non-lab machines the help page is skipped
        // and the feedback form opens directly.
        PlayBack_Engine.p.IndexPause();
        if (!FileManager.fm.isLabMachine) { BTN_Feedback(); }
    }

    void AttendantNotification(bool active)
    {
        SupportNotification.SetActive(active);
    }

    public void BTN_ExitHelpMenu()
    {
        //CLOSE UI
        HelpView.SetActive(false);
        HelpMasterView.SetActive(false);
        PlayBack_Engine.p.IndexResume();


        //NETWORK
        int currentModuleNumber = PlayBack_Engine.p.currentModule + 1;

        // Records hold 1-based module IDs, hence currentModule + 1. Only the first record matching
        // the course and module is used; if none match, no status is sent.
        var history = database.dataStore.scratchPadRecords.scratchPadRecord
            .Where(q => q.courseID.Equals(FileManager.fm.GetCourse()))
            .Where(q => q.ModuleID.Equals(currentModuleNumber)).ToList();

        if (history.Count > 0)
            FileManager.fm.UpdateTrainingLabMachine("In Use", history[0].ScratchPadKey.ToString(),
                database.dataStore.employeeProfile.ACMEmployeeKey.ToString());


    }

    public void BTN_RequestSupport()
    {
        AttendantNotification(true);
        NetCallAttendant();
    }

    public void ClearAttendantCall()
    {
        AttendantNotification(false);
    }

    void NetCallAttendant()
    {
        // Uses the same record lookup as BTN_ExitHelpMenu but sends the "Help" status.
        // BTN_RequestSupport shows the on-screen notice separately.
        int currentModuleNumber = PlayBack_Engine.p.currentModule + 1;

        var history = database.dataStore.scratchPadRecords.scratchPadRecord
            .Where(q => q.courseID.Equals(FileManager.fm.GetCourse()))
            .Where(q => q.ModuleID.Equals(currentModuleNumber)).ToList();

        if (history.Count > 0)
            FileManager.fm.UpdateTrainingLabMachine("Help", history[0].ScratchPadKey.ToString(),
                database.dataStore.employeeProfile.ACMEmployeeKey.ToString());
    }

    public void ClearSupportNotification()
    {
        SupportNotification.SetActive(false);
    }

    ////////////////
    ////FEEDBACK////
    ////////////////

    public void BTN_Feedback()
    {
        HelpView.SetActive(false);
        FeedbackView.SetActive(true);

        FeedbackInput.text = "";
    }

    public void BTN_CloseFeedback()
    {
        FeedbackView.SetActive(false);
        HelpView.SetActive(true);

        // On non-lab machines feedback is the only help page, so closing it exits the whole help
        // menu and resumes playback. Lab machines return to the help view.
        if (!FileManager.fm.isLabMachine) { BTN_ExitHelpMenu(); }
    }

    public void BTN_SubmitFeedback()
    {
        // Module and slide numbers are sent 1-based.
        int cModuleID = PlayBack_Engine.p.currentModule + 1;
        int cSlideID = PlayBack_Engine.p.currentSlide + 1;

        string welvozoID = database.dataStore.employeeProfile.OCGCTWelvozo_ID;
        string CourseName = FileManager.fm.dataSet.courseGeneralData.CourseName.Trim();
        string FeedbackTextbox = FeedbackInput.text.Trim();

        // Text that is empty or only whitespace trims to "" and simply closes the form, with no
        // web call.
        if (FeedbackTextbox == "")
        {
            BTN_CloseFeedback();
            return;
        }

        database.callWS("submitFeedback", new object[] { welvozoID, CourseName, cModuleID, cSlideID, FeedbackTextbox});

        // A pending notice has neither flag set, so it shows the plain submit icon and does not
        // hide itself. Update replaces it once the database reports a result.
        SubmitFeedbackNotification(true, "SUBMITTING FEEDBACK", "Please wait while we submit your feedback.", false, false);
    }

    /// <summary>
    /// Passing false for active only hides the panel. Otherwise the flags choose the icon: neither
    /// flag gives the pending icon, success alone gives the success icon, and failed alone gives
    /// the failure icon. When either flag is set, DelayedSubmitReset is scheduled three seconds
    /// later.
    /// </summary>
    public void SubmitFeedbackNotification(bool active, string title, string desc, bool success, bool failed)
    {
        NotifyFeedbackSubmitted.SetActive(active);

        if (!active)
        {
            return;
        }

        submitTitleText.text = title;
        submitDescText.text = desc;


        if (!success && !failed)
        {
            iconSubmitContainer.sprite = iconSubmit;
        }

        if (success && !failed) 
        {
            iconSubmitContainer.sprite = iconSubmitSuccess; 
        }

        if (!success && failed) 
        {
            iconSubmitContainer.sprite = iconSubmitFailed;
        }

        if (success || failed) { Invoke("DelayedSubmitReset", 3f); }
        
    }

    private void DelayedSubmitReset()
    {
        SubmitFeedbackNotification(false, "", "", false, false);
    }

    ////////////////
    ////Main MENU///
    ////////////////

    public void ViewIndexButton()
    {
        ToggleIndexView(true);
        PlayBack_Engine.p.IndexPause();

        continueButtonObject.SetActive(false);
        indexCloseButton.SetActive(true);
    }

    /// <summary>
    /// Opens the same index as ViewIndexButton but shows the continue button instead of close, so
    /// the user can resume at the first unfinished slide.
    /// </summary>
    public void ViewIndexResume()
    {
        ToggleIndexView(true);
        PlayBack_Engine.p.IndexPause();

        continueButtonObject.SetActive(true);
        indexCloseButton.SetActive(false);
    }

    public void CloseIndexButton()
    {
        ToggleIndexView(false);
        PlayBack_Engine.p.IndexResume();
    }

    /// <summary>
    /// Each opening sets the title from the current module and rebuilds the list. On mobile builds
    /// the orientation call gets true on open and false on close.
    /// </summary>
    public void ToggleIndexView(bool visible)
    {
        IndexViewObj.SetActive(visible);

        //IF OPEN
        if (visible)
        {
            if (FileManager.fm.mobileBuild) { IBT_Engine.ibte.SetDeviceOrientation(true); }

            indexTitleText.text = FileManager.fm.dataSet.courseModule[PlayBack_Engine.p.currentModule].CourseModuleName;
            PopulateIndex();
        }
        else
        {
            if (FileManager.fm.mobileBuild) { IBT_Engine.ibte.SetDeviceOrientation(false); }
        }
    }

    /// <summary>
    /// Lists the module's slides in order, up to and including the first uncompleted one. Example:
    /// if A and B are completed, C is not and D follows, then A, B and C are shown, lastSlideID
    /// becomes C's ID and D is left out. If every slide is completed, all are listed and
    /// lastSlideID keeps its previous value.
    /// </summary>
    void PopulateIndex()
    {
        foreach (Transform child in IndexMenuItemHolder)
        {
            // Destroy is deferred to the end of the frame, so the old items remain until then
            // while the new ones are added.
            Destroy(child.gameObject);
        }

        foreach (CourseModuleSlide slide in FileManager.fm.dataSet.courseModule[PlayBack_Engine.p.currentModule].ModuleSlides)
        {
            if (slide.SlideCompleted == true)
            {
                CreateIndexItem(slide.SlideName, slide.SlideID, CanResume(slide));

            }
            else
            {
                lastSlideID = slide.SlideID;
                lastSlideResume = CanResume(slide);

                CreateIndexItem(slide.SlideName, slide.SlideID, CanResume(slide));
                break;
            }
        }

        // Resets the scrollbar to value 1 after each rebuild.
        IndexMenuScroller.value = 1;
    }

    void CreateIndexItem(string slideName, int slideID, bool canResume)
    {
        GameObject temp = Instantiate(IndexMenuItemObject);
        temp.transform.SetParent(IndexMenuItemHolder);

        // SetParent keeps the world transform by default, so the local scale is set back to 1
        // under the holder.
        temp.transform.localScale = new Vector3(1, 1, 1);
        IndexMenuItem indexItem = temp.GetComponent<IndexMenuItem>(); 
        indexItem.InitIndexItem(slideName, slideID, canResume);
    }

    public void ContinueButton()
    {
        // Uses the lastSlideID from the most recent PopulateIndex and closes the index through the
        // engine's toolbar reference.
        PlayBack_Engine.p.LoadNewSlide(lastSlideID);
        PlayBack_Engine.p.tbc.ToggleIndexView(false); 
    }

    bool hasBundleContent(CourseModuleSlide c)
    {
        // True only when both the bundle string and the asset name for the current platform are
        // non-empty.
        if (c.courseModuleSlideBundleData[PlayBack_Engine.p.currentPlatformID].SlideBundleString != "" && c.courseModuleSlideBundleData[PlayBack_Engine.p.currentPlatformID].SlideBundleAssetNameString != "") { return true; }
        return false;
    }

    /// <summary>
    /// Slides with bundle content, and any final-test, pre-test or test-question slide, are marked
    /// as not resumable in the index.
    /// </summary>
    bool CanResume(CourseModuleSlide c)
    {
        if (hasBundleContent(c)) { return false; }
        if (c.courseModuleSlideTestSettings.isFinalTest) { return false; }
        if (c.courseModuleSlideTestSettings.isPreTest) { return false; }
        if (c.courseModuleSlideTestSettings.isTestQuestion) { return false; }
        return true;
    }

    
}
