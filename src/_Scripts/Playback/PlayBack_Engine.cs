/*
 * Drives course playback: a persistent singleton builds the module menu, loads a module's slides
 * one after another, and plays each slide as an asset bundle, a review or final test, an audio
 * clip, a video, or a timed page. Each slide's position comes from one of four clocks: the
 * AudioSource clip, the MusicPlayer, the VideoPlayer, or the slide's own duration. Update and
 * UpdateClipScrub turn that clock into a scrubber fraction and a time, and CheckEventNode maps the
 * time to the slide's timed event nodes and their content. Completion flags on modules and slides,
 * held in FileManager's data set, decide which menu items unlock; outside editor builds,
 * scratchpad records resume a module at a saved page, and savePage and saveTest calls report
 * progress. A session runs StartPlayback, then InitModuleMenu, LoadNewModule, repeated
 * LoadNewSlide calls until the index passes the slide count, and StopPlayback to return to the
 * editor or dashboard.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SCD;

/// <summary>
/// Holds all playback state in instance fields and exposes itself through the static p; most
/// methods read and write FileManager.fm.dataSet directly.
/// </summary>
public class PlayBack_Engine : MonoBehaviour
{
    //Playback Managers
    [Header("Playback Engine Static")]
    public static PlayBack_Engine p;

    public UnityEngine.Audio.AudioMixerGroup output;

    /// <summary>
    /// Index into each slide's courseModuleSlideBundleData list when choosing which bundle entry to
    /// load; Awake sets it to 0.
    /// </summary>
    public int currentPlatformID;

    [SerializeField]
    int moduleCount;

    [SerializeField]
    public int currentModule;

    [SerializeField]
    public int currentSlide;

    [SerializeField]
    int slideCount;

    [SerializeField]
    AudioClip a_clip;

    [SerializeField]
    public AudioSource a_src;

    //---- USING FOR VIDEOS
    public GameObject videoComponentAsset;
    GameObject localVC;
    VideoPlayer localVP;

    //Audio Settings
    [SerializeField]
    bool usingAudioSrc;

    //if you are not using an audio source that exist, use this time settings
    [SerializeField]
    float currentTimeMarker; //IF NO AUDIO CLIP SLIDE, CURRENT SLIDELENGTH IN TIME WHEN USER SCRUBS TIMELINE

    /// <summary>
    /// Offset added to t when matching event nodes; every assignment in this class sets it to 0.
    /// </summary>
    [SerializeField]
    float timePoint; //RESET WHEN USER MOVES THE SCRUBBER AND MOVES TO EVENT NODES AFTER...

    /// <summary>
    /// Playback position in seconds that CheckEventNode compares against node times; Update and
    /// UpdateSlideViewContent copy currentTimeMarker into it.
    /// </summary>
    [SerializeField]
    float t; //IF NO AUDIO CLIP SLIDE, CURRENT SLIDELENGTH IN TIME

    /// <summary>
    /// Taken from SlideDuration for slides with no audio or video; PlayBackStatusComplete treats t
    /// / slideTime &gt;= 0.99 as the end of such a slide.
    /// </summary>
    [SerializeField]
    public float slideTime; //IF NO AUDIO CLIP SLIDE, CURRENT SLIDELENGTH IN TIME IN SECONDS

    /// <summary>
    /// Seconds at the scrubber's current position, computed by GetTimeSnap; ResetEventNodeFlagScrub
    /// re-arms every event node at or after it so scrubbing back replays their content.
    /// </summary>
    [SerializeField]
    float timeSnap;

    /// <summary>
    /// isPaused marks an audio source that PlayClip should resume rather than restart; isPlaying
    /// gates the clock in Update. PauseClip, PlayClip, PlayNoClip and PlayVideo set both together.
    /// </summary>
    [SerializeField]
    public bool isPaused;

    [SerializeField]
    public bool isPlaying;

    /// <summary>
    /// True once a slide inside a module is loaded; SlideComplete only advances to the next slide
    /// while it is set, and GoHome and ResetData clear it.
    /// </summary>
    [SerializeField]
    bool moduleActive;

    /// <summary>
    /// Its first child must carry a SlideCanvasController; tests are built under that child's
    /// second child.
    /// </summary>
    [SerializeField]
    GameObject viewPanel; //WHERE WE CAN LOAD SLIDE CONTENT

    //requests to plug in other components

    SlideCanvasController slide;

    /// <summary>
    /// playbackRunning gates Update and UpdateClipScrub and makes a second StartPlayback return
    /// early; playbackActive spans the session from StartPlayback until EndPlayback.
    /// </summary>
    public bool playbackRunning;
    public bool playbackActive;

    public bool isMobile;

    [SerializeField]
    public GameObject ModuleMenuObj;
    [SerializeField]
    public GameObject ModuleMenuMobileObj;

    [SerializeField]
    public GameObject IndexMenuObj;

    //RenderTexture
    [SerializeField]
    RenderTexture videoRenderTexture;

    /// <summary>
    /// Tracks whether the hover preview should be visible; HidePreview reads it after a delay to
    /// decide whether to hide.
    /// </summary>
    bool previewShowing;

    [SerializeField]
    Animator toolbarAnimator;

    //FinalTest
    bool finalTest;
    /// <summary>
    /// Index in the current slide's event node list of the last node whose time has passed, or -1
    /// before the first; set by CheckEventNode.
    /// </summary>
    public int ActiveNode;
    /// <summary>
    /// Result of the latest final test or pre-test; the completion branch of LoadNewSlideActions
    /// copies it into the module's completion flag when finalTest is set, then clears it.
    /// </summary>
    bool testPassed;

    public PlaybackToolbarController tbc;

    [SerializeField]
    public MusicPlayer mp = new MusicPlayer();

    public GameObject toolbarDesktop;
    public GameObject toolbarMobile;

    public GameObject quitButton;

    public Image loadingBackground;
    public GameObject LoadingScreen;

    public GameObject editorUI; //disabled when we press preview

    /// <summary>
    /// Bundle of the current slide, unloaded together with its loaded assets by ClearBundle before
    /// another one is loaded.
    /// </summary>
    AssetBundle assetBundle;

    //IBT
    public GameObject IBT_;


    //RESUME DATA
    bool resumingSession;
    /// <summary>
    /// Stored by ResumeSessionPlayback and read in StartPlayback and LoadNewModule; resumingSession
    /// stays set until LoadNewSlide clears it, and LoadNewModule can also set it from scratchpad
    /// data.
    /// </summary>
    int resumeModuleID;
    int resumeSlideID;

    /// <summary>
    /// Set when an interaction pauses playback so IndexResume cannot restart it; LoadNewSlide
    /// clears it for the next slide.
    /// </summary>
    bool stopOverride;

    Database database;

    public GameObject remoteTestDisabledNotification;

    /// <summary>
    /// Keeps the screen awake during playback, chooses the mobile or desktop layout from
    /// FileManager's build flag and shows the matching module menu; FileManager.fm must already
    /// exist when this runs.
    /// </summary>
    private void Awake()
    {
        print("<color=lime>INIT:</color><color=purple>AWAKE: PLAYBACK ENGINE</color>");
        if (p == null)
        {
            p = this;
            // Keeps the engine alive across scene loads so state such as the current module
            // survives them.
            DontDestroyOnLoad(this);
        } else
        {
            Destroy(gameObject);
        }
        if(database == null)
        {
            database = FindObjectOfType<Database>();
        }
        // NeverSleep stops the device dimming or locking while a slide plays without touch input.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        currentPlatformID = 0;
        if (FileManager.fm.mobileBuild)
        {
            isMobile = true;
        }

        SetDevice();

        ShowModuleMenu();
    }

    /// <summary>
    /// Gives each enable a fresh AudioSource, and moves this object to the end of its parent so the
    /// playback UI draws above its siblings.
    /// </summary>
    private void OnEnable()
    {
        ClearAudioData();
        if(a_src.clip != null)
        {
            PauseClip();
        }
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Hides or shows the editor through its CanvasGroup without deactivating it: alpha 0 with
    /// interactable and blocksRaycasts false makes it invisible and lets clicks reach the playback
    /// view.
    /// </summary>
    void ToggleEditorUI(bool showing)
    {
        if (showing)
        {
            editorUI.GetComponent<CanvasGroup>().alpha = 1;
            editorUI.GetComponent<CanvasGroup>().interactable = true;
            editorUI.GetComponent<CanvasGroup>().blocksRaycasts = true;
        } else
        {
            editorUI.GetComponent<CanvasGroup>().alpha = 0;
            editorUI.GetComponent<CanvasGroup>().interactable = false;
            editorUI.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
    }

    /// <summary>
    /// Activates one toolbar and points tbc at its controller; later toolbar calls all go through
    /// tbc, so this runs first in both Awake and StartPlayback.
    /// </summary>
    void SetDevice()
    {
        if (isMobile)
        {
            toolbarMobile.SetActive(true);
            toolbarDesktop.SetActive(false);
            tbc = toolbarMobile.GetComponent<PlaybackToolbarController>();
        } else
        {
            toolbarDesktop.SetActive(true);
            toolbarMobile.SetActive(false);
            tbc = toolbarDesktop.GetComponent<PlaybackToolbarController>();
        }
    }

    private void OnApplicationQuit()
    {
        StopMusicPlayer();
    }

    void OnApplicationFocus(bool hasFocus)
    {
    }


    /// <summary>
    /// Pauses the MusicPlayer when the app is sent to the background and resumes it on return, but
    /// only while it is open.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if(mp != null && mp.isOpen)
        {
            if (pauseStatus)
            {
                mp.Pause();
            } else
            {
                mp.Resume();
            }
        }
    }


    //reset to main page when user loads view first time
    public void GoHome()
    {
        // Returns to the module menu: sources stop before InitModuleMenu rebuilds the menu, then
        // the scrubber, clocks and test views are reset and slide content is cleared.
        playbackRunning = false;
        StopPlaybackSources();
        InitModuleMenu();

        timePoint = 0;
        t = 0;
        currentTimeMarker = 0;
        tbc.s_Scrubber.value = 0;
        tbc.pause_BTN.gameObject.SetActive(true);
        tbc.play_BTN.gameObject.SetActive(false);

        moduleActive = false;

        //Hide views
        FileManager.fm.GetComponent<TestDisplayController>().HideViews();


        ClearSlideContent();
    }

    /// <summary>
    /// Fills the hover preview with the hovered item's name, description and image, and does
    /// nothing unless the course enables module hover. The show trigger fires only when the preview
    /// was hidden, so moving between items updates text without replaying the animation.
    /// </summary>
    public void UpdateModulePreview(ModuleMenuItem mmi)
    {
        if (!FileManager.fm.dataSet.courseGeneralData.isModuleHover)
        {
            return;
        }


        if (!previewShowing)
        {
            GetModuleMenu().modulePreviewAnimator.SetTrigger("show");
        }

        previewShowing = true;

        GetModuleMenu().moduleNameTxt.text = mmi.moduleItemName;
        GetModuleMenu().moduleDescTxt.text = mmi.moduleItemDesc;

        // A non-interactable button means InitModuleMenu locked this module, so the preview warns
        // that it must be unlocked first.
        if (!mmi.gameObject.GetComponent<Button>().interactable)
        {
            GetModuleMenu().unlockWarning.SetActive(true);
        } else
        {
            GetModuleMenu().unlockWarning.SetActive(false);
        }

        // An empty image path shows a 30% opaque black box with the placeholder icon instead of a
        // texture.
        if(mmi.moduleItemImg != "")
        {
            GetModuleMenu().moduleImgPreview.texture = FileManager.fm.GetImageFromPath(mmi.moduleItemImg);
            GetModuleMenu().emptyImgPreviewIcon.enabled = false;
            GetModuleMenu().moduleImgPreview.color = Color.white;
        } else
        {
            GetModuleMenu().moduleImgPreview.color = new Color(0,0,0,0.3f);
            GetModuleMenu().moduleImgPreview.texture = null;
            GetModuleMenu().emptyImgPreviewIcon.enabled = true;
        }
    }


    /// <summary>
    /// Marks the preview hidden but defers the animation by half a second; if UpdateModulePreview
    /// runs for another item in that time, HidePreview finds previewShowing true again and keeps
    /// the preview open.
    /// </summary>
    public void HideModulePreview()
    {
        if (!FileManager.fm.dataSet.courseGeneralData.isModuleHover)
        {
            return;
        }

        previewShowing = false;
        Invoke("HidePreview", 0.5f);
    }

    void HidePreview()
    {
        if (previewShowing) { return; }
        GetModuleMenu().modulePreviewAnimator.SetTrigger("hide");
    }

    //if we have no modules or slides error out...
    bool ErrorCheck()
    {
        // Returns true, meaning playback cannot start, when the course has no modules or its first
        // module has no slides; later modules are not checked here.
        if(FileManager.fm.dataSet.courseModule.Count > 0)
        {
            if(FileManager.fm.dataSet.courseModule[0].ModuleSlides.Count > 0)
            {
                return false;
            } else
            {
                Debug.Log("<color=red>WARNING:</color> You have not created your first Slide.");
                Debug.LogWarning("You have not created your first Slide.");
                return true;
            }
        } else
        {
            Debug.Log("<color=red>WARNING:</color> You have not created your first Module.");
            Debug.LogWarning("You have not created your first Module.");
            return true;
        }
    }


    /// <summary>
    /// Sets the resume target before StartPlayback, which then skips the menu and opens that module
    /// directly at the stored slide.
    /// </summary>
    public void ResumeSessionPlayback(int module, int slide)
    {
        resumingSession = true;
        resumeModuleID = module;
        resumeSlideID = slide;

        StartPlayback();
    }



    /// <summary>
    /// Switches from editor or dashboard to playback: hides IBT and editor UI, checks that there is
    /// content, then either resumes or shows the module menu. When playback is already running it
    /// returns after the first clears and setting playbackActive, before any reset.
    /// </summary>
    public void StartPlayback()
    {

        if(FileManager.fm.MyIBTManager != null)
        {
            FileManager.fm.ToggleIBT(false);
        }

        ClearVideoAsset();
        ClearAudioData();

        if (IBT_ != null) IBT_.SetActive(false);

        ToggleEditorUI(false);
        SetDevice();

        // StopPlayback undoes the UI changes made above when there is no content to play.
        if (ErrorCheck())
        {
            StopPlayback();
            return;
        }

        playbackActive = true;

        if (playbackRunning)
        {
            return;
        }

        GoHome();

        playbackRunning = false;

        // Opens the playback dialog view with id 9; StopPlayback closes the same id.
        ViewController.vc.SetDialogView(9);

        FileManager.fm.isEditorMode = false;

        ClearSlideContent();

        ResetData();

        // ResetData leaves currentSlide at -1; it is set back to 0 here, while currentModule stays
        // -1 until a module is chosen.
        currentSlide = 0;
        tbc.s_Scrubber.value = 0;

        moduleCount = FileManager.fm.dataSet.courseModule.Count;

        //IF WE ARE RESUMING THE SESSION
        if (resumingSession)
        {
            // Resumed indices are written before LoadNewModule, which leaves currentModule
            // unchanged while resumingSession is set.
            currentModule = resumeModuleID;
            currentSlide = resumeSlideID;
            LoadNewModule(resumeModuleID);
        } else
        {
            InitModuleMenu();
        }
    }



    /// <summary>
    /// Closes an open MusicPlayer and drops the reference; runs from OnApplicationQuit.
    /// </summary>
    void StopMusicPlayer()
    {
        if (mp != null && mp.isOpen)
        {
            mp.Close();
            mp = null;
        }
    }

    //cleanup
    public void StopPlayback()
    {

        // Tears down a session in a fixed order: restores orientation and background running,
        // hands control back to the editor or the IBT dashboard, resets indices through
        // EndPlayback, closes the dialog and clears module progress.
        if(isMobile)
        {
            IBT_Engine.ibte.SetDeviceOrientation(true);
        }

        Application.runInBackground = true; //ALLOW COURSE TESTING IN THE BACKGROUND...

        if (FileManager.fm.editorBuild)
        {
            FileManager.fm.isEditorMode = true;
        }

        if(IBT_ != null){
            if (!FileManager.fm.editorBuild)
            {
                FileManager.fm.ToggleIBT(true);
                IBT_Engine.ibte.SetView(1);
                IBT_Engine.ibte.ClearDashboard();
                // Outside editor builds the login is requested again with the cached user and
                // password; when forceLogoutSub is set the request is skipped and the flag
                // cleared, so the next stop sends it.
                if(!database.forceLogoutSub)
                {
                    database.callWS("getLogin", new object[] { database.dataStore.loginCache.u, database.dataStore.loginCache.p });
                } else
                {
                    database.forceLogoutSub = false;
                }
            }
        }

        ToggleEditorUI(true);

        //always end playback
        EndPlayback();

        //STOP MUSIC IF RUNNING
        if (FileManager.fm.editorBuild)
        {
            EditorPlaybackControls epc = FindObjectOfType<EditorPlaybackControls>();
            epc.Stop();
        }

        ViewController.vc.CloseDialogView(9);

        // Module completion and availability are cleared on each stop; slide completion is cleared
        // only in editor builds, so other builds keep their slide flags.
        ResetModules();
        if (FileManager.fm.editorBuild)
        {
            ResetSlideComplete();
        }

        if (!FileManager.fm.editorBuild)
        {
            // Non-editor builds drop the loaded project settings, including PathLoaded, which
            // every asset path here is built from.
            FileManager.fm.projectSettings = new ProjectSettings();
        }


        //Reset the PC

        if (FileManager.fm.isLabMachine)
        {
            // Reports this lab machine's status together with the employee key from the cached
            // profile.
            FileManager.fm.UpdateTrainingLabMachine("In Use", "0", database.dataStore.employeeProfile.ACMEmployeeKey.ToString());
        }
    }

    /// <summary>
    /// Sets both indices to 0 rather than -1 and clears both running flags so Update stops
    /// advancing.
    /// </summary>
    void EndPlayback()
    {
        t = 0;
        currentTimeMarker = 0;
        tbc.s_Scrubber.value = 0;
        currentSlide = 0;
        currentModule = 0;

        playbackActive = false;

        playbackRunning = false;
    }

    /// <summary>
    /// Pause and resume used around the index view; IndexResume is ignored while an interaction
    /// holds stopOverride.
    /// </summary>
    public void IndexPause()
    {
        isPaused = true;
        TogglePlay(false);
    }

    public void IndexResume()
    {
        if (stopOverride)
        {
            return;
        }
        isPaused = false;
        TogglePlay(true);
    }

    /// <summary>
    /// Toggles on isPlaying, so two calls in a row return to the original state.
    /// </summary>
    public void PausePlayback()
    {
        if (isPlaying)
        {
            isPaused = true;
            TogglePlay(false);
        } else
        {
            isPaused = false;
            TogglePlay(true);
        }
    }

    public void ResetSlideComplete()
    {
        foreach(CourseModule cm in FileManager.fm.dataSet.courseModule)
        {
            for(int x = 0; x < cm.ModuleSlides.Count; x++)
            {
                cm.ModuleSlides[x].SlideCompleted = false;
            }
        }
    }

    /** PLAYBACK BUTTONS **/
    public void SlideNext_BTN()
    {
        // Stops every source and loads the next index after a short delay; an index equal to
        // slideCount leads LoadNewSlideActions into the module completion branch.
        tbc.TogglePlaybackButton(false);

        Debug.Log("<<<<  NEXT SLIDE !");

        StopPlaybackSources();
        LoadDelaySlide(currentSlide + 1);
    }

    public void SlidePrevious_BTN()
    {
        tbc.TogglePlaybackButton(false);
        Debug.Log("<<<<  PREVIOUS SLIDE !");

        StopPlaybackSources();
        LoadDelaySlide(currentSlide - 1);
    }

    /// <summary>
    /// Clears isPlaying first so Update stops advancing the clock and cannot call SlideComplete
    /// again during the 0.15 s spent clearing old content and loading the new slide. Playback calls
    /// StopAllCoroutines, which would end this coroutine if it ran during the waits.
    /// </summary>
    IEnumerator ClearAndLoad(int slideID)
    {
        isPlaying = false;

        yield return new WaitForSeconds(0.05f);
        ClearSlideContent();

        yield return new WaitForSeconds(0.1f);
        LoadNewSlide(slideID);
    }

    void SlideScrubCheck()
    {
    }

    /******/

    void LoadDelaySlide(int slideID)
    {
        // Next and previous moves, and SlideComplete, go through this coroutine so clearing and
        // loading are spread over several frames.
        StartCoroutine(ClearAndLoad(slideID));
    }

    //INTERACTION
    public void PausePlaybackFromInteraction()
    {
        // Locks the scrubber and the toolbar, sets stopOverride and pauses through PausePlayback;
        // this assumes playback is running, since PausePlayback would start it if isPlaying were
        // false.
        stopOverride = true;
        tbc.s_Scrubber.interactable = false;
        tbc.PauseSlideOverride(true);
        PausePlayback();
    }

    public void ResumePlaybackFromInteraction()
    {
        // Releases the toolbar override and toggles back through PausePlayback; stopOverride stays
        // set until LoadNewSlide clears it.
        tbc.PauseSlideOverride(false);
        PausePlayback();
    }

    //CALLED WITHIN MODULE MENU STUFF
    void UpdateMenuCourseDetails()
    {
        GetModuleMenu().UpdateMenuCourseDetails();
    }


    /// <summary>
    /// Returns the mobile or desktop menu controller by isMobile; each call repeats the
    /// GetComponent lookup.
    /// </summary>
    ModuleMenuController GetModuleMenu()
    {
        if (isMobile)
        {
            return ModuleMenuMobileObj.GetComponent<ModuleMenuController>();
        }
        else
        {
            return ModuleMenuObj.GetComponent<ModuleMenuController>();
        }
    }


    /// <summary>
    /// The desktop branch leaves the mobile menu's active state unchanged.
    /// </summary>
    void ShowModuleMenu()
    {
        if (isMobile)
        {
            ModuleMenuMobileObj.SetActive(true);
            ModuleMenuObj.SetActive(false);
        } else
        {
            ModuleMenuObj.SetActive(true);
        }
    }

    void HideModuleMenu()
    {
        if (isMobile)
        {
            ModuleMenuMobileObj.SetActive(false);
            ModuleMenuObj.SetActive(false);
        }
        else
        {
            ModuleMenuObj.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the module menu from scratch: resets playback indices, stops audio and video,
    /// recomputes availability, merges completion from scratchpad records outside the editor, then
    /// instantiates one item per module. Outside editor builds, a course where every module is
    /// complete ends the session through StopPlayback.
    /// </summary>
    void InitModuleMenu()
    {
        if (isMobile)
        {
            IBT_Engine.ibte.SetDeviceOrientation(true);
        }

        if(database == null)
        {
            database = FindObjectOfType<Database>();
        }

        Debug.Log("<color=yellow>[ INIT MODULE MENU ]</color>");
        if (isMobile)
        {
            tbc.transform.GetComponent<PlaybackToolMobile>().HideView();
        }

        ResetData();

        FileManager.fm.GetComponent<TestDisplayController>().HideViews();

        a_src.Stop();

        if (localVP != null)
        {
            // Release frees the render texture's hardware resources before the video player stops.
            videoRenderTexture.Release();
            localVP.Stop();
        }

        ClearVideoAsset();

        ShowModuleMenu();


        ClearModuleMenu();
        UpdateMenuCourseDetails();

        //check if modules are unlocked...
        ModuleAvailable();

        //AUTO UPDATE MODULES - REALTIME
		if (!FileManager.fm.editorBuild)
		{
            // Scratchpad ModuleID is one-based, so a record with ModuleID 3 updates
            // courseModule[2]. A completed record closes the pre-test; otherwise PreTestEnabled
            // decides whether one is offered.
            int modulesComplete = 0;
			//update ALL Modules completed from ScratchPadLoadRequest
			foreach(ScratchPadRecord spr in database.dataStore.scratchPadRecords.scratchPadRecord.Where(q => q.courseID.Equals(FileManager.fm.GetCourse())))
			{
				if(spr.Completed == 1)
				{
	                FileManager.fm.dataSet.courseModule[spr.ModuleID - 1].CourseModuleComplete = true;
                    FileManager.fm.dataSet.courseModule[spr.ModuleID - 1].PreTestAvailable = false;
				}  else if(spr.PreTestEnabled == 0)
                {
                    FileManager.fm.dataSet.courseModule[spr.ModuleID - 1].PreTestAvailable = false;

                } else
                {
                    FileManager.fm.dataSet.courseModule[spr.ModuleID - 1].PreTestAvailable = true;
                }
			} 

            // Counts completed modules after the merge; when the count equals the module count the
            // whole course is done and playback stops.
            for(int x = 0; x < FileManager.fm.dataSet.courseModule.Count(); x++)
            {
                if(FileManager.fm.dataSet.courseModule[x].CourseModuleComplete == true)
                {
                    modulesComplete++;
                }
            }

            if(modulesComplete == FileManager.fm.dataSet.courseModule.Count())
            {
                //STOP THE TEST
                StopPlayback();
            }
            
		} else
        {
            // In editor builds every slide is marked complete, which makes hasProgress true and
            // sends LoadNewModule to the index view.
            foreach (CourseModule cm in FileManager.fm.dataSet.courseModule)
            {
                foreach (CourseModuleSlide cms in cm.ModuleSlides)
                {
                    cms.SlideCompleted = true;
                }
            }
        }



        foreach(CourseModule cm in FileManager.fm.dataSet.courseModule)
        {
            // Each item's slide count is read from courseModule[cm.CourseModuleID], so
            // CourseModuleID must equal the module's list index.
            GameObject newMenuItem = Instantiate(GetModuleMenu().moduleItemObj, transform.position, Quaternion.identity);
            newMenuItem.transform.SetParent(GetModuleMenu().moduleItemHolder);
            newMenuItem.transform.localScale = new Vector3(1, 1, 1); //could be inheriting default size from parent
            newMenuItem.GetComponent<ModuleMenuItem>().UpdateModuleItem(cm.CourseModuleName,
                                                                        cm.CourseModuleDescription,
                                                                        cm.CourseModuleImage,
                                                                        cm.CourseModuleMobileImage,
                                                                        cm.CourseModuleID, 
                                                                        cm.ModuleType,
                                                                        FileManager.fm.dataSet.courseModule[cm.CourseModuleID].ModuleSlides.Count,
                                                                        cm.CourseModuleComplete,
                                                                        CanPreTest(cm));

            // Unavailable modules are locked and made non-clickable, except the module with id 0,
            // which is left with the prefab's defaults.
            if (cm.ModuleAvailable)
            {
                newMenuItem.GetComponent<Button>().interactable = true;
                newMenuItem.GetComponent<ModuleMenuItem>().ToggleLock(false);
                newMenuItem.GetComponent<ModuleMenuItem>().PreTestLock(false);
            }
            else
            {
                if(cm.CourseModuleID != 0)
                {
                    newMenuItem.GetComponent<Button>().interactable = false;
                    newMenuItem.GetComponent<ModuleMenuItem>().ToggleLock(true);
                    newMenuItem.GetComponent<ModuleMenuItem>().PreTestLock(true);
                }
            }
        }

        GetModuleMenu().ResetScrollbar();
    }

    /// <summary>
    /// A pre-test is offered only when it is available, has been neither passed nor failed, and the
    /// module is not already complete.
    /// </summary>
    bool CanPreTest(CourseModule cm)
    {
        if(cm.PreTestAvailable && !cm.PreTestPassed && !cm.PreTestFailed)
        {
            if (cm.CourseModuleComplete)
            {
                return false;
            } else
            {
                return true;
            }
        } else
        {
            return false;
        }
    }


    /// <summary>
    /// Recomputes availability from two course flags. Sequential only: a module opens when the one
    /// before it is complete, e.g. with modules 0 to 2 and only 0 complete, just 1 is marked. Final
    /// only: all open but the last, which needs every other module complete. Neither: all open.
    /// With both set none of these branches runs. Editor builds then open every module.
    /// </summary>
    void ModuleAvailable()
    {
        //RESET
        foreach (CourseModule cm in FileManager.fm.dataSet.courseModule)
        {
            cm.ModuleAvailable = false;
        }

        //UNLOCK SEQUENTIAL
        if (FileManager.fm.dataSet.courseGeneralData.isSequencialModules && !FileManager.fm.dataSet.courseGeneralData.isFinalModule)
        {
            foreach(CourseModule cm in FileManager.fm.dataSet.courseModule)
            {
                if(cm.CourseModuleComplete)
                {
                    // The bound check skips the last module, which has no successor.
                    if(cm.CourseModuleID + 1 < FileManager.fm.dataSet.courseModule.Count)
                    {
                        FileManager.fm.dataSet.courseModule[cm.CourseModuleID + 1].ModuleAvailable = true;
                    }
                }
            }
        }


        //IF Final Module, need to auto set all available & complete
        if (!FileManager.fm.dataSet.courseGeneralData.isSequencialModules && FileManager.fm.dataSet.courseGeneralData.isFinalModule)
        {
            bool allAvailable = true;
            //FIRST SET ALL TO AVAILABLE
            foreach(CourseModule cm in FileManager.fm.dataSet.courseModule)
            {
                //set all available
                cm.ModuleAvailable = true;

                //final module only unlocks when all other modules are completed
                if (cm.CourseModuleID != FileManager.fm.dataSet.courseModule.Count - 1)
                {
                    // The last module is left out of this check because it is the final module
                    // itself.
                    if (!cm.CourseModuleComplete)
                    {
                        allAvailable = false;
                    }
                }

            }


            FileManager.fm.dataSet.courseModule[FileManager.fm.dataSet.courseModule.Count - 1].ModuleAvailable = allAvailable;
        }

        if(!FileManager.fm.dataSet.courseGeneralData.isSequencialModules && !FileManager.fm.dataSet.courseGeneralData.isFinalModule)
        {
            foreach(CourseModule cm in FileManager.fm.dataSet.courseModule)
            {
                cm.ModuleAvailable = true;
            }
        }


        //Editor Only
        if (FileManager.fm.editorBuild)
        {
            foreach (CourseModule cm in FileManager.fm.dataSet.courseModule)
            {
                cm.ModuleAvailable = true;
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the old children are still under the holder
    /// while new items are added in the same call.
    /// </summary>
    void ClearModuleMenu()
    {
        foreach (Transform child in GetModuleMenu().moduleItemHolder)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Opens a module's pre-test instead of its slides; the home button stays hidden until
    /// CompletePreTest brings it back.
    /// </summary>
    public void LoadPreTest(int currentModuleID)
    {
        HideModuleMenu();
        currentModule = currentModuleID;
        tbc.SetToolbar(true, true);
        tbc.ToggleHomeButton(false);
        SetupPreTest();
    }

    //RESET PLAYBACK
    void ResetData()
    {
        // -1 for both indices marks no module or slide loaded; hasVideo returns false for that
        // state.
        Debug.Log("RESET DATA");
        currentSlide = -1;
        currentModule = -1;

        currentTimeMarker = 0;
        timePoint = 0;
        t = 0;
        timeSnap = 0; //to reset timeline scrub

        moduleActive = false;
        playbackRunning = false;
    }

    /// <summary>
    /// Enters a module: sets indices, checks it has slides, pulls the saved page from the
    /// scratchpad, then shows the index view or starts the first or resumed slide. Slide count and
    /// scratchpad lookups use currentModule, while the argument only drives the empty-module check
    /// and the log.
    /// </summary>
    public void LoadNewModule(int currentModuleID)
    {
        if (isMobile)
        {
            IBT_Engine.ibte.SetDeviceOrientation(false);
        }

        // Without a resume, currentModule steps forward by one; coming from the menu it is -1
        // after ResetData, so it becomes 0.
        if (!resumingSession)
        {
            currentModule++;
            currentSlide = 0;
        } else
        {
            currentSlide = resumeSlideID;
        }

        if(FileManager.fm.dataSet.courseModule[currentModuleID].ModuleSlides.Count <= 0)
        {
            Debug.LogError("You have not created any slides inside this module you are trying to preview.");
            ResetData();
            return;
        }

        HideModuleMenu();

        Debug.Log("CURRENT MODULE: " + currentModuleID);
        // currentModule may be at most moduleCount here; above that the course is over and nothing
        // is loaded.
        if (currentModule > moduleCount)
        {
            Debug.Log("<color=lime>[ COURSE PLAYBACK COMPLETED ]</color>");
            return;
        }

        slideCount = FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides.Count;

        Debug.Log("SLIDE COUNT: " + slideCount);
        Debug.Log("CURRENT SLIDE: " + currentSlide);

        //get any update data from scratchpad...
        if (!FileManager.fm.editorBuild)
        {
            List<ScratchPadRecord> scratchData = database.dataStore.scratchPadRecords.scratchPadRecord.Where(q => q.courseID.Equals(FileManager.fm.GetCourse())).Where(q => q.ModuleID.Equals(currentModule + 1)).ToList();


            if (scratchData.Count > 0)
            {

                int count = 0;
                // PageNumber counts from 1, so it is shifted down: PageNumber 4 becomes
                // resumeSlideID 3, and the loop below marks slides 0, 1 and 2 complete.
                resumeSlideID = scratchData[0].PageNumber;

                //-1 issue since base website counts different
                if (resumeSlideID > 0)
                {
                    resumeSlideID--;
                }

                resumingSession = true;
                // The inner checks keep the loop inside the slide list when a stored page is
                // larger than the module.
                while (count < resumeSlideID)
                {
                    if(FileManager.fm.dataSet.courseModule[currentModule] != null)
                    {
                        if(FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides.Count > count)
                        {
                            if(FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[count] != null)
                            {
                                FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[count].SlideCompleted = true;
                            }
                        }
                    }
                    

                    count++;
                }

            }
        }



       

        // A completed first slide means earlier progress exists, so the index view opens;
        // otherwise a resume goes straight to its slide and a fresh start to slide 0.
        if (hasProgress())
        {
            tbc.closeStart = true;
            tbc.ViewIndexResume();
        }
        else if (resumingSession)
        {
            LoadNewSlide(resumeSlideID);
            return;
        }
        else
        {
            LoadNewSlide(0);
        }
        
    }

    /// <summary>
    /// Looks only at slide 0 of the current module.
    /// </summary>
    bool hasProgress()
    {
        if (FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[0].SlideCompleted)
        {
            return true;
        }

        return false;
    }

    public void ResetModules()
    {
        foreach (CourseModule cm in FileManager.fm.dataSet.courseModule)
        {
            cm.CourseModuleComplete = false;
            cm.ModuleAvailable = false;
        }
    }

    /// <summary>
    /// Entry point for showing a slide index: clears per-slide flags and video, then on WebGL waits
    /// for the module's files to be cached first. runInBackground is turned off while slides play,
    /// and StopPlayback turns it back on.
    /// </summary>
    public void LoadNewSlide(int currentSlideID)
    {
        Application.runInBackground = false;

        if(FindObjectOfType<PlaybackToolMobile>())
        {
            FindObjectOfType<PlaybackToolMobile>().ActivateInteraction(true);
        }

        stopOverride = false;
        resumingSession = false;
        ClearVideoAsset();
        videoRenderTexture.Release();

        if (FileManager.fm.UseWebGL)
        {
            //check if we need another module
            if(currentSlideID == slideCount)
            {
                LoadNewSlideActions(currentSlideID);
                return;
            } else
            {
                StartCoroutine(CheckIfWeNeedCacheObjects(currentSlideID));
            }
        } else
        {
            LoadNewSlideActions(currentSlideID);
        }  
    }

    /// <summary>
    /// Starts caching for the module and slide, polls CachingFiles once a frame, and waits one more
    /// frame before loading the slide.
    /// </summary>
    IEnumerator CheckIfWeNeedCacheObjects(int currentSlideID)
    {
        FileManager.fm.xcWebGL.preCacheModule(currentModule, currentSlideID);
        while(FileManager.fm.xcWebGL.CachingFiles)
        {
            yield return null;
        }

        yield return null;
        LoadNewSlideActions(currentSlideID);
    }

    /// <summary>
    /// Does the actual slide load. Outside editor builds it first reports the page through savePage
    /// and mirrors it into the cached enrolled course. Inside the module it takes one path: asset
    /// bundle, review question, final test, audio, video or timed page; past the last slide it
    /// records module completion and returns to the menu.
    /// </summary>
    public void LoadNewSlideActions(int currentSlideID)
    {
        currentSlide = currentSlideID;

        Debug.Log("<color=yellow>CURRENT SLIDE: " + currentSlide + ":MODULE:" + (currentModule + 1) + "</color>");

        if (!FileManager.fm.editorBuild)
        {
            List<ScratchPadRecord> scratchData = database.dataStore.scratchPadRecords.scratchPadRecord.Where(q => q.courseID.Equals(FileManager.fm.GetCourse())).Where(q => q.ModuleID.Equals(currentModule + 1)).ToList();

            if (scratchData.Count > 0 )
            {
                // The page is stored one-based: slide index 2 is saved as 3, matching the shift in
                // LoadNewModule.
                database.callWS("savePage", new object[] { scratchData[0].ScratchPadKey.ToString(), scratchData[0].ModuleID.ToString(), (currentSlide + 1).ToString() });
                // The enrolled course list is rebuilt with the matching entry's pageNumber updated
                // and then assigned back to the profile.
                List<EnrolledCourses> courses = new List<EnrolledCourses>();
                foreach (EnrolledCourses classCourse in database.dataStore.employeeProfile.enrolledCourses)
                {
                    if (classCourse.courseNameID.Equals(FileManager.fm.GetCourse()))
                    {
                        classCourse.pageNumber = (currentSlide + 1).ToString();
                    }
                    courses.Add(classCourse);
                }
                database.dataStore.employeeProfile.enrolledCourses = new List<EnrolledCourses>();
                database.dataStore.employeeProfile.enrolledCourses = courses;
            }
        }

        //check if we are outside slide length
        if (currentSlide < slideCount) //not completed slide
        {
            moduleActive = true;
            timePoint = 0;
            t = 0;
            currentTimeMarker = 0;
            tbc.s_Scrubber.value = 0;

            usingAudioSrc = false;

            ClearAudioData();

            SlideScrubCheck();


            tbc.slideCountText.text = (currentSlide + 1) + " / " + FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides.Count;
            tbc.slideNameText.text = FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].SlideName;
            tbc.UpdateFB_Controls(currentModule, currentSlide);

            // A slide takes the bundle path only when both the bundle file and the asset name are
            // set for currentPlatformID.
            if (FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].courseModuleSlideBundleData[currentPlatformID].SlideBundleString != "" && FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].courseModuleSlideBundleData[currentPlatformID].SlideBundleAssetNameString != "")
            {
                InitBundle();
                tbc.SetToolbar(true, false);
            } else
            {
                CourseModuleSlideTestSettings testSettings = FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].courseModuleSlideTestSettings;

                if (isMobile)
                {
                    tbc.GetComponent<PlaybackToolMobile>().btnObject.SetActive(false);
                    tbc.GetComponent<PlaybackToolMobile>().HideView();
                }

                if (testSettings.isTestQuestion)
                {
                    tbc.SetToolbar(true, false);
                    SetupReviewQuestion();
                }
                else if (testSettings.isFinalTest)
                {
                    // An already completed module skips its final test and goes back to the menu.
                    if (FileManager.fm.dataSet.courseModule[currentModule].CourseModuleComplete)
                    {
                        InitModuleMenu();
                    } else
                    {
                        int id = currentModule + 1;
                        bool testEnabled = true;

                        if (!FileManager.fm.editorBuild)
                        {
                            List<ScratchPadRecord> scratchData = database.dataStore.scratchPadRecords.scratchPadRecord.Where(q => q.courseID.Equals(FileManager.fm.GetCourse())).Where(q => q.ModuleID.Equals(id)).ToList();

                            if (scratchData.Count > 0)
                            {
                                testEnabled = scratchData[0].FinalTestEnabled;
                            }
                        }

                        // The scratchpad's FinalTestEnabled flag can block the final test; lab
                        // machines run it regardless.
                        if (!testEnabled && !FileManager.fm.isLabMachine)
                        {
                            Debug.Log("Final Test has been disabled.  Must complete at a WELVOZO location.");
                            remoteTestDisabledNotification.SetActive(true);
                        } else
                        {
                            tbc.SetToolbar(true, true);
                            SetupFinalTest();
                        }
                    }
                }
                else
                {
                    if (isMobile)
                    {
                        tbc.GetComponent<PlaybackToolMobile>().btnObject.SetActive(true);
                    }
                    tbc.SetToolbar(false, false);
                    // Audio loads asynchronously; usingAudioSrc makes Update wait until Load_Audio
                    // has a clip or an open MusicPlayer.
                    if (FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].SlideAudioClipString != "")
                    {
                        usingAudioSrc = true;

                        StopPlaybackSources();
                        ClearAudioData();
                        StartCoroutine(Load_Audio(FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].SlideAudioClipString));

                        Debug.Log("USING AUDIO CLIP SLIDE");
                    }
                    else
                    {
                        // Video slides return before playbackRunning is set; PlayVideo sets it
                        // once VideoReady fires.
                        if (hasVideo())
                        {
                            SetupVideo(FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].SlideVideoClipString);


                            Debug.Log("USING VIDEO SLIDE");
                            return;
                        }
                        else
                        {
                            // Timed slides play for SlideDuration seconds, with the scrubber
                            // filled as t / slideTime.
                            slideTime = FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].SlideDuration;

                            ClearAudioData();
                            UpdateClipScrub();


                            Playback();
                            Debug.Log("USING NON AUDIO CLIP SLIDE");
                        }
                    }

                    Debug.Log("Setting playbackRunning to true");
                    playbackRunning = true;
                    TogglePlay(true);
                }
            }
        } else //completed slide (last slide in module)
        {
                // Reached when currentSlide equals slideCount, so currentSlide - 1 is the last
                // slide. After a final test, module and last-slide completion follow the test
                // result; otherwise both are set and, outside editor builds, a saveTest call
                // reports the module.
                Debug.Log("<color=yellow>[ MODULE COMPLETED ]</color> " + currentModule);
                Debug.Log("Is final test? " + finalTest);
                if(finalTest)
                {
                    FileManager.fm.dataSet.courseModule[currentModule].CourseModuleComplete = testPassed;
                    FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide - 1].SlideCompleted = testPassed;
                    testPassed = false;
                } else
                {
                    FileManager.fm.dataSet.courseModule[currentModule].CourseModuleComplete = true;
                    FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide - 1].SlideCompleted = true;
                    testPassed = false;

                    int id = 0;
                    int mymodID = currentModule + 1;

                    if (!FileManager.fm.editorBuild)
                    {
                        List<ScratchPadRecord> scratchData = database.dataStore.scratchPadRecords.scratchPadRecord.Where(q => q.courseID.Equals(FileManager.fm.GetCourse())).Where(q => q.ModuleID.Equals(mymodID)).ToList();

                        if (scratchData.Count > 0)
                        {
                            id = scratchData[0].ScratchPadKey;
                            database.callWS("saveTest", new object[] { id.ToString(), mymodID.ToString(), "", "0", "0", "C" });
                        }
                    }
                }
                

                // finalTest is cleared before InitModuleMenu so the next module starts as a normal
                // one.
                finalTest = false;
                InitModuleMenu();
        }
    }


    /// <summary>
    /// Marks the slide done, stops the clock, clears content, closes the MusicPlayer and unloads
    /// the bundle before moving on; reached from Update at 99%, from the end of a video, and from
    /// completed questions and tests.
    /// </summary>
    public void SlideComplete()
    {
        Debug.Log("SLIDE COMPLETED!");

        FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].SlideCompleted = true;

        isPlaying = false;
        ClearSlideContent();
        if(mp.isOpen)
        {
            mp.Close();
        }

        ClearBundle();

        // Advances only while a module is active; GoHome and ResetData clear moduleActive, so a
        // late completion after them loads no slide.
        if (moduleActive)
        {
            //delay call
            LoadDelaySlide(currentSlide + 1);
        } 
    }

    void GoNextSlide()
    {
        if (moduleActive)
        {
            LoadNewSlide(currentSlide + 1);
        }
    }

    /// <summary>
    /// Unload(true) also unloads assets already loaded from the bundle, so it runs before slide
    /// content is rebuilt.
    /// </summary>
    void ClearBundle()
    {
        if (assetBundle != null)
        {
            assetBundle.Unload(true);
            assetBundle = null;
        }
    }

    /// <summary>
    /// Loads the slide's bundle from the WebGL cache or from PathLoaded plus the bundle file,
    /// instantiates the named asset inside the slide canvas's element container and stretches it to
    /// fill that container.
    /// </summary>
    void InitBundle()
    {
        ClearBundle();
        ClearSlideContent();

        string path = "";

        if (FileManager.fm.UseWebGL)
        {
            assetBundle = FileManager.fm.xcWebGL.getCacheAssetBundle(FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].courseModuleSlideBundleData[currentPlatformID].SlideBundleString);
        }
        else
        {
            path = FileManager.fm.projectSettings.PathLoaded + FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].courseModuleSlideBundleData[currentPlatformID].SlideBundleString;
            assetBundle = AssetBundle.LoadFromFile(path);
        }



        GameObject bundleContent = Instantiate(assetBundle.LoadAsset(FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].courseModuleSlideBundleData[currentPlatformID].SlideBundleAssetNameString)) as GameObject;
        bundleContent.transform.SetParent(viewPanel.transform.GetChild(0).GetComponent<SlideCanvasController>().GetElementContainer());

        //force non-scaled positioning
        RectTransform bundleRect = bundleContent.GetComponent<RectTransform>();
        // Anchors from 0 to 1 with zero sizeDelta and position make the rect match its parent's
        // size and centre, whatever size it was authored at.
        bundleRect.localScale = new Vector3(1f, 1f, 1f);
        bundleRect.anchoredPosition = new Vector2(0, 0);
        bundleRect.sizeDelta = new Vector2(0, 0);
        bundleRect.anchorMin = new Vector2(0, 0);
        bundleRect.anchorMax = new Vector2(1, 1);
        bundleRect.pivot = new Vector2(.5f, .5f);
    }

    /// <summary>
    /// Finds the test item whose TestItemID matches the slide's QuestionID in the module's test
    /// list, or null when none matches; courseTestModule is indexed by the same module index as
    /// courseModule.
    /// </summary>
    CourseTestItem GetCourseTestItem()
    {
        int ID = FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].courseModuleSlideTestSettings.QuestionID;

        foreach(CourseTestItem cti in FileManager.fm.dataSet.courseTestModule[currentModule].CourseTestItem)
        {
            if(cti.TestItemID == ID)
            {
                return cti;
            }
        }
        return null;
    }

    public CourseTestItem GetCourseTestItem_()
    {
        return GetCourseTestItem();
    }

    /// <summary>
    /// Builds the question under the slide canvas's second child and locks the scrubber, since a
    /// question has no timeline.
    /// </summary>
    void SetupReviewQuestion()
    {
        Debug.Log("<color=cyan>WE ARE NOW ON A REVIEW QUESTION!</color>");
        FileManager.fm.GetComponent<TestDisplayController>().GenerateReviewQuestion(viewPanel.transform.GetChild(0).transform.GetChild(1).transform, GetCourseTestItem(), currentModule, currentSlide);
        tbc.s_Scrubber.interactable = false;
    }


    /// <summary>
    /// Sets finalTest so that, once the test reports through CompleteTest, the completion branch
    /// uses the test result for the module.
    /// </summary>
    void SetupFinalTest()
    {
        finalTest = true;
        Debug.Log("<color=orange>WE ARE NOW ON A FINAL TEST!</color>");
        FileManager.fm.GetComponent<TestDisplayController>().GenerateFinalTest(viewPanel.transform.GetChild(0).transform.GetChild(1).transform, currentModule, currentSlide, FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].courseModuleSlideTestSettings.isUsingAllQuestions, FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].courseModuleSlideTestSettings);
        tbc.s_Scrubber.interactable = false;
    }

    /// <summary>
    /// Uses the last slide's test settings, as the pre-test runs that module's final test; it also
    /// sets finalTest.
    /// </summary>
    void SetupPreTest()
    {
        finalTest = true;
        Debug.Log("<color=orange>WE ARE NOW ON A PRE-TEST!</color>");
        FileManager.fm.GetComponent<TestDisplayController>().GeneratePreTest(viewPanel.transform.GetChild(0).transform.GetChild(1).transform, currentModule, currentSlide, FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides.Count - 1].courseModuleSlideTestSettings.isUsingAllQuestions, FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides.Count - 1].courseModuleSlideTestSettings, true);
    }

    //USER COMPLETE THE SLIDE
    public void CompletedQuestion()
    {
        SlideComplete();
    }

    /// <summary>
    /// Marks the module and its last slide complete whatever passed is; passed is only stored in
    /// testPassed.
    /// </summary>
    public void CompletePreTestReview(bool passed)
    {
        FileManager.fm.dataSet.courseModule[currentModule].CourseModuleComplete = true;
        FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides.Count - 1].SlideCompleted = true;

        testPassed = passed;
        finalTest = false;
        InitModuleMenu();
    }

    /// <summary>
    /// With allowDatabaseDebug set the result is recorded as failed whatever passed is.
    /// SlideComplete then moves to slideCount, where LoadNewSlideActions writes testPassed into the
    /// module's completion.
    /// </summary>
    public void CompleteTest(bool passed)
    {
        if (FileManager.fm.allowDatabaseDebug)
        {
            testPassed = false;
            SlideComplete();
        } else
        {
            testPassed = passed;
            SlideComplete();
        }
    }

    /// <summary>
    /// Records pass or fail on the given module; a pass also completes it, which opens the next
    /// module in sequential courses when InitModuleMenu recomputes availability.
    /// </summary>
    public void CompletePreTest(bool passed, int moduleCompleted)
    {
        FileManager.fm.dataSet.courseModule[moduleCompleted].PreTestFailed = !passed;
        FileManager.fm.dataSet.courseModule[moduleCompleted].PreTestPassed = passed;
        FileManager.fm.dataSet.courseModule[moduleCompleted].CourseModuleComplete = passed;
        testPassed = passed;
        finalTest = false;
        InitModuleMenu();
        tbc.SetToolbar(false, true);
        tbc.ToggleHomeButton(true);
    }




    //VIDEO ASSET
    void ClearVideoAsset()
    {
        // Releases the render texture, hides the loading screen and destroys the video object
        // created by SetupVideo.
        videoRenderTexture.Release();
        loadingBackground.color = new Color(255, 255, 255, 255);
        LoadingScreen.SetActive(false);

        if (localVC != null)
        {
            Destroy(localVC);
        }
    }

    /// <summary>
    /// Instantiates the video prefab under the slide canvas's Video_ child, points its VideoPlayer
    /// at the file or the WebGL cache URL, routes its audio to the video channel and starts
    /// asynchronous preparation. Playback begins in VideoReady, and the clip's end raises
    /// loopPointReached, which completes the slide. slide must already be set, as ClearSlideContent
    /// does.
    /// </summary>
    void SetupVideo(string path)
    {
        if (localVP != null)
        {
            localVP.Stop();
        }


        ClearVideoAsset();
        loadingBackground.color = new Color(0, 0, 0, 255);
        LoadingScreen.SetActive(true);

        localVC = Instantiate(videoComponentAsset, slide.transform.Find("Video_"));
        localVC.transform.GetChild(0).gameObject.SetActive(false); //hide RT
        localVC.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        localVC.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

        string pathLoaded = FileManager.fm.projectSettings.PathLoaded + path;
        // Desktop builds load the video as a file URL built from PathLoaded; WebGL replaces it
        // with the cache's URL.
        string innerPath = "file:///" + pathLoaded;

        if(FileManager.fm.UseWebGL)
        {
            innerPath = FileManager.fm.xcWebGL.getCacheVideo(path);
        }



        //setup source
        localVP = localVC.GetComponent<VideoPlayer>();
        localVP.url = innerPath;
        localVP.SetTargetAudioSource(0, AudioController.ac.videochannel);
        localVP.prepareCompleted += VideoReady;
        localVP.loopPointReached += VideoPlaybackCompleted;
        localVP.Prepare();
    }

    /// <summary>
    /// Runs when Prepare finishes: duration is frame count over frame rate, e.g. 3000 frames at 25
    /// fps is 120 s, shown as 2:00 min, and Playback then starts the player.
    /// </summary>
    void VideoReady(VideoPlayer localVP)
    {
        Debug.Log("FRAMES: " + localVP.frameCount + " FPS: " + localVP.frameRate + " Prepared: " + localVP.isPrepared);

        tbc.slideTimeText.text = string.Format("{0}:{1:00}", (int)GetVideoDuration() / 60, (int)GetVideoDuration() % 60) + " min";
        UpdateClipScrub();

        LoadingScreen.SetActive(false);
        Playback();
    }

    void VideoPlaybackCompleted(VideoPlayer localVP)
    {
        SlideComplete();
    }

    /// <summary>
    /// Guards the -1 indices left by ResetData before reading the slide's video path.
    /// </summary>
    bool hasVideo()
    {
        if(currentModule == -1 || currentSlide == -1)
        {
            return false;
        }

        if (FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].SlideVideoClipString != "")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns 0 with no player; frameCount is cast to float so the division is not done in
    /// integers.
    /// </summary>
    float GetVideoDuration()
    {
        if(localVP == null) { return 0; }
        return ((float)localVP.frameCount / localVP.frameRate);
    }

    /** AUDIO/REGULAR LOAD AND PLAYBACK FILE **/

    public void LoadAudioFromFile(float audioClipLength)
    {
        // Rewinds the scrubber and leaves the start of playback to ProcessAudio.
        tbc.s_Scrubber.value = 0;
        StartCoroutine(ProcessAudio(audioClipLength));
    }


    /// <summary>
    /// Destroys the current clip and AudioSource component and adds a fresh, non-looping one; code
    /// must read a_src again afterwards rather than keep the old reference.
    /// </summary>
    void ClearAudioData()
    {
        if (a_src != null)
        {
            if (a_src.clip != null)
            {
                Destroy(a_src.clip);
            }

            Destroy(a_src);
        }

        a_src = gameObject.AddComponent<AudioSource>();
        a_src.loop = false;
    }

    /// <summary>
    /// Opens a slide's audio. Desktop builds play it through a new MusicPlayer and leave a_src.clip
    /// null, so timing comes from the MusicPlayer; WebGL polls the cache once a frame until the
    /// clip arrives. Either way the length goes to LoadAudioFromFile.
    /// </summary>
    IEnumerator Load_Audio(string path)
    {
        AudioClip ac = null;

        if (mp != null && mp.isOpen)
        {
            mp.Close();
        }

        float musicLength = 0;

        if (!FileManager.fm.UseWebGL)
        {
            string innerPath = (FileManager.fm.projectSettings.PathLoaded + path).Replace('/', '\\');

            mp = new MusicPlayer();
            Debug.Log("FILE IS : " + innerPath);
            mp.Open(innerPath);
            mp.Play();

            Debug.Log("AUDIO TRACK IS:" + mp.audioLength);
            musicLength = mp.audioLength;

            if (a_src == null)
            {
                a_src = new AudioSource();
            }

            a_src.clip = null;
            a_src.loop = false;
        }
        else 
        {
            while (ac == null)
            {
                a_src.loop = false;
                ac = FileManager.fm.xcWebGL.getCacheAudio(path);
                if (ac == null) { yield return null; continue; }
                // The WebGL length is truncated to whole seconds, e.g. 62.7 s becomes 62.
                musicLength = (int)ac.length;
            }

        }
      
        if (ac != null)
        {
            Debug.Log("SETTING CLIP");
            a_src.clip = ac;
        }

        LoadAudioFromFile(musicLength);

        yield return null;
    }
    //Question Audio Only...
    public void LoadQuestionAudio(string path)
    {
        StartCoroutine(Load_Question_Audio(path));
    }

    /// <summary>
    /// Plays a question's audio on a fresh AudioSource: desktop builds load it through
    /// UnityWebRequest from a file URL, WebGL polls the cache. A request error is logged, leaves ac
    /// null and ends the coroutine without playing.
    /// </summary>
    IEnumerator Load_Question_Audio(string path)
    {
        ClearAudioData();

        AudioClip ac = null;

        if (!FileManager.fm.UseWebGL)
        {
            string innerPath = (FileManager.fm.projectSettings.PathLoaded + path).Replace('/', '\\');
        
            using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequestMultimedia.GetAudioClip("file:///" + innerPath, AudioType.UNKNOWN))
            {
                yield return www.SendWebRequest();

                if (www.error != null)
                {
                    Debug.Log(www.error);
                }
                else
                {
                    ac = UnityEngine.Networking.DownloadHandlerAudioClip.GetContent(www);
                }
            }
        } else //Use Web GL
        {
            while(ac == null)
            { 
                a_src.loop = false;
                ac = FileManager.fm.xcWebGL.getCacheAudio(path);
                if (ac == null) { yield return null; }
            }

        }

        if (ac == null) { yield break; }
        // A copy is played and the loaded clip destroyed, so a_src holds the only clip.
        a_src.clip = Instantiate(ac);
        Destroy(ac); //to fully safe memory

        a_src.Play();
    }

    //Play the slide...
    void Playback()
    {
        // Cancels every coroutine on this component, including pending slide loads and audio
        // polling, before choosing video, timed or audio playback; reached from VideoReady,
        // ProcessAudio and timed slides.
        StopAllCoroutines();

        //video
        if (hasVideo())
        {
            Debug.Log("<color=cyan>PLAYING SLIDE WITH VIDEO</color>");
            PlayVideo();
        }
        else if (a_src.clip == null && mp.isOpen == false)
        {
            Debug.Log("<color=red>PLAYING SLIDE WITH NO AUDIO</color>");
            PlayNoClip();
        }
        else
        {
            Debug.Log("<color=lime>PLAYING SLIDE WITH AUDIO</color>");
            PlayClip();
        }
    }

    /// <summary>
    /// Starts a timed slide: timeSnap from the scrubber re-arms the nodes ahead, and isPlaying lets
    /// Update advance the clock.
    /// </summary>
    public void PlayNoClip()
    {
        timeSnap = (slideTime * tbc.s_Scrubber.value);
        ResetEventNodeFlagScrub();
        timePoint = 0;
        t = timePoint;
        isPaused = false;
        isPlaying = true;
    }


    /// <summary>
    /// Unlike PlayClip it also sets playbackRunning and calls TogglePlay(true), because the video
    /// path in LoadNewSlideActions returns before doing either.
    /// </summary>
    public void PlayVideo()
    {
        GetTimeSnap();

        //allows user to still resume, not start from 0
        ResetEventNodeFlagScrub();

        timePoint = 0; //time marker
        t = timePoint;

        localVP.Play();
        isPaused = false;
        isPlaying = true;

        Debug.Log("-- Video Playback Enabled --");

        playbackRunning = true;
        TogglePlay(true);
    }

    /// <summary>
    /// A paused source is resumed in place instead of restarted, keeping its position; otherwise
    /// the AudioSource clip or the MusicPlayer starts playing.
    /// </summary>
    public void PlayClip()
    {
        if (a_src.clip == null && mp.isOpen == false)
        {
            return; //ERROR From Missing File
        }

        GetTimeSnap();

        //allows user to still resume, not start from 0
        ResetEventNodeFlagScrub();

        timePoint = 0; //time marker
        t = timePoint;

        if (a_src.clip != null)
        {
            if (isPaused)
            {
                if (a_src != null && a_src.clip != null)
                {
                    a_src.UnPause();
                }

                if (mp.isOpen)
                {
                    mp.Resume();
                }

                isPaused = false;
                return;
            }
            else
            {
                a_src.Play();
            }
        } else
        {
            if (isPaused)
            {
                isPaused = false;
                return;
            }

            mp.Play();
        }

        isPaused = false;
        isPlaying = true;
    }

    /// <summary>
    /// Shows the total length, updates the scrubber, waits 0.1 s and then starts playback.
    /// </summary>
    IEnumerator ProcessAudio(float audioClipLength)
    {
        tbc.slideTimeText.text = string.Format("{0}:{1:00}", (audioClipLength) / 60, (audioClipLength) % 60) + " min";
        UpdateClipScrub();
        yield return new WaitForSeconds(0.1f);

        Playback();
    }


    /// <summary>
    /// Converts the scrubber fraction into seconds for the active source, checked in the order
    /// AudioSource clip, MusicPlayer, video, timed slide. E.g. a 150 s clip at 0.4 gives 60 s,
    /// shown as 1:00 / 2:30. It then refreshes event node content, and does nothing unless
    /// playbackRunning is set.
    /// </summary>
    public void UpdateClipScrub()
    {
        if (!playbackRunning) { return; }

        if (a_src.clip != null)
        {
            currentTimeMarker = (a_src.clip.length * tbc.s_Scrubber.value);
            string currentSec = string.Format("{0}:{1:00}", (int)(currentTimeMarker) / 60, (int)(currentTimeMarker) % 60);
            string totalSec = string.Format("{0}:{1:00}", (int)(a_src.clip.length) / 60, (int)(a_src.clip.length) % 60);
            tbc.slideTimeText.text = currentSec + " / " + totalSec;
        }
        else if(mp.isOpen)
        {
            currentTimeMarker = (mp.audioLength * tbc.s_Scrubber.value);
            string currentSec = string.Format("{0}:{1:00}", (int)(currentTimeMarker) / 60, (int)(currentTimeMarker) % 60);
            string totalSec = string.Format("{0}:{1:00}", mp.audioLength / 60, mp.audioLength % 60);
            tbc.slideTimeText.text = currentSec + " / " + totalSec;
        } 
        else if(hasVideo() && localVP != null)
        {
            currentTimeMarker = (GetVideoDuration() * tbc.s_Scrubber.value);
            string currentSec = string.Format("{0}:{1:00}", (int)(currentTimeMarker) / 60, (int)(currentTimeMarker) % 60);
            string totalSec = string.Format("{0}:{1:00}", (int)(GetVideoDuration()) / 60, (int)(GetVideoDuration()) % 60);
            tbc.slideTimeText.text = currentSec + " / " + totalSec;
        } 
        else
        {
            currentTimeMarker = (slideTime * tbc.s_Scrubber.value);
            string currentSec = string.Format("{0}:{1:00}", (int)(currentTimeMarker) / 60, (int)(currentTimeMarker) % 60);
            string totalSec = string.Format("{0}:{1:00}", (int)(slideTime) / 60, (int)(slideTime) % 60);
            tbc.slideTimeText.text = currentSec + " / " + totalSec;
        }

        // A negative time formats with a minus sign; that case is shown as 0/0.
        if(tbc.slideTimeText.text.Contains("-"))
        {
            tbc.slideTimeText.text = "0/0";
        }
        GetTimeSnap();

        // While paused, the chosen source jumps to the new time so resuming starts from there.
        if (!isPlaying)
        {
            if(hasVideo() && localVP != null)
            {
                localVP.time = currentTimeMarker;
            }
            else if (a_src.clip != null)
            {
                a_src.time = currentTimeMarker;
            }
            else if (mp.isOpen)
            {
                mp.time = currentTimeMarker;
            }
            else
            {
                t = currentTimeMarker;
            }
        }

        UpdateSlideViewContent();
    }

    /// <summary>
    /// Copies the marker into t and shows the event node for that time; a timed slide with no
    /// positive duration sets t to 1 and skips node matching.
    /// </summary>
    void UpdateSlideViewContent()
    {
        if (a_src.clip != null)
        {
            t = currentTimeMarker;
        }
        else if (mp.isOpen)
        {
            t = currentTimeMarker;
        }
        else if (hasVideo() && localVP != null)
        {
            t = currentTimeMarker;
        }
        else
        {
            if (slideTime <= 0)
            {
                t = 1;
                return;
            }
            else
            {
                t = currentTimeMarker;
            }
        }

        CheckEventNode(t);
    }

    float GetTimePos()
    {
        float timePos = t + timePoint;
        Debug.Log("TIME POS: " + timePos);
        return timePos;
    }


    //when the PlayerView triggers... show the next model to animate...
    void ResetEventNodeFlags()
    {
        // Clears every node's displayed flag so content shows again, but only during an active
        // session while playing.
        if (!playbackActive || !isPlaying) { return; }

        foreach (CourseSlideEventNode node in FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].CourseSlideEventNode)
        {
            node.eventDisplayed = false;
        }

    }


    /// <summary>
    /// Re-arms nodes at or after timeSnap; e.g. slideTime 20 at scrubber 0.25 gives 5 s, so nodes
    /// at 5 s and 10 s display again while a node at 2 s keeps its flag.
    /// </summary>
    void ResetEventNodeFlagScrub()
    {
        foreach (CourseSlideEventNode node in FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].CourseSlideEventNode)
        {
            if (node._timePos >= timeSnap)
            {
                Debug.Log("Time Snapshop: " + timeSnap + "   Time Position Event Marker: " + node._timePos);
                node.eventDisplayed = false;
            }
        }
    }


    /// <summary>
    /// Pauses both audio paths and records the scrubber time; video is paused separately by
    /// TogglePlay.
    /// </summary>
    public void PauseClip()
    {
        GetTimeSnap();

        if (a_src != null && a_src.clip != null)
        {
            a_src.Pause();
        }

        if (mp.isOpen)
        {
            mp.Pause();
        }

        isPaused = true;
        isPlaying = false;
    }

    public void ResumeClip()
    {
        GetTimeSnap();

        a_src.Play();
        isPaused = false;
        isPlaying = true;
    }

    /****/
    void DisplaySlideContent(int nodeID)
    {
        // Replaces the slide canvas content with the elements of the node whose _EventID equals
        // nodeID; CheckEventNode passes a list index, so event ids must match node positions.
        Debug.Log("NODE ID: " + nodeID);
        slide = viewPanel.transform.GetChild(0).GetComponent<SlideCanvasController>();

        foreach (CourseSlideEventNode node in FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].CourseSlideEventNode)
        {
            if (node._EventID == nodeID)
            {
                Debug.Log("EVENT ID : " + node._EventID + "   " + node._timePos);
                Debug.Log("Module: " + currentModule + " Slide: " + currentSlide);
                slide.ClearAllElements();
                slide.AddElements(currentModule, currentSlide, nodeID);
            }
        }
    }

    /// <summary>
    /// Also refreshes slide, which SetupVideo and DisplaySlideContent use.
    /// </summary>
    void ClearSlideContent()
    {
        ClearVideoAsset();
        loadingBackground.color = new Color(255, 255, 255, 255);

        slide = viewPanel.transform.GetChild(0).GetComponent<SlideCanvasController>();
        slide.ClearAllElements();

       
    }

    /// <summary>
    /// Finds the active node by counting nodes whose _timePos has passed, stopping at the first
    /// that has not, so the list must be ordered by time. E.g. nodes at 0, 5 and 10 s with timePos
    /// 7 give index 1. Other nodes are un-flagged, and the active node's content is shown only when
    /// its flag was clear, so nothing is rebuilt until the active node changes.
    /// </summary>
    void CheckEventNode(float t)
    {
        float timePos = t + timePoint;
        int _nodeID = -1;

        foreach (CourseSlideEventNode node in FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].CourseSlideEventNode)
        {
            if (timePos >= node._timePos)
            {
                _nodeID++;
            } else if(timePos < node._timePos)
            {
                break;
            }
        }

        ActiveNode = _nodeID;

        //loop through and disable others that match up...
        for(int x = 0; x < FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].CourseSlideEventNode.Count; x++)
        {
            if(x != ActiveNode)
            {
                FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].CourseSlideEventNode[x].eventDisplayed = false;
            }
        }

        if (ActiveNode != -1)
        {
            if (!FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].CourseSlideEventNode[ActiveNode].eventDisplayed)
            {
                FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides[currentSlide].CourseSlideEventNode[ActiveNode].eventDisplayed = true;
                DisplaySlideContent(ActiveNode);
            }
        }
    }
    /****/
    public void TogglePlay(bool play)
    {
        // Switches the play and pause buttons and drives every source present: AudioSource clip,
        // MusicPlayer and video. On mobile, starting also hides the mobile tool view.
        if (play)
        {
            tbc.pause_BTN.SetActive(true);
            tbc.play_BTN.SetActive(false);
            isPlaying = true;
            if (a_src.clip != null)
            {
                ResumeClip();
            }

            if(mp.isOpen)
            {
                mp.Resume();
            }

            if(hasVideo() && localVP != null)
            {
                localVP.Play();
            }

            if(isMobile)
            {
                 tbc.GetComponent<PlaybackToolMobile>().HideView();
            }

        }
        else
        {
            tbc.pause_BTN.SetActive(false);
            tbc.play_BTN.SetActive(true);
            isPlaying = false;
            if (a_src.clip != null)
            {
                PauseClip();
            }
            if (mp.isOpen)
            {
                mp.Pause();
            }
            if(hasVideo() && localVP != null)
            {
                localVP.Pause();
            }
        }
    }

    /// <summary>
    /// Converts the scrubber fraction to seconds for the active source, checking video first; with
    /// the MusicPlayer it also refreshes the player's position.
    /// </summary>
    void GetTimeSnap()
    {
        if (hasVideo())
        {
            timeSnap = GetVideoDuration() * tbc.s_Scrubber.value;
        }
        else if(a_src.clip != null)
        {
            timeSnap = (a_src.clip.length * tbc.s_Scrubber.value);
        }
        else if(mp.isOpen)
        {
            timeSnap = (mp.audioLength * tbc.s_Scrubber.value);
            mp.Position(); //need to refresh music player position
        } 
        else
        {
            timeSnap = (slideTime * tbc.s_Scrubber.value);
        }
    }


    /// <summary>
    /// Stops video and AudioSource, closes the MusicPlayer and rewinds scrubber and clocks to 0, so
    /// the next slide starts from a clean state.
    /// </summary>
    public void StopPlaybackSources()
    {
        if(hasVideo() && localVP != null)
        {
            localVP.Stop();
        }

        if (a_src != null && a_src.clip != null)
        {
            a_src.Stop();
        }

        if (mp.isOpen)
        {
            mp.Close();
        }

        isPaused = false;

        tbc.s_Scrubber.value = 0;
        isPlaying = false;

        a_src.time = 0;
        mp.time = 0;
        t = 0;

        ResetEventNodeFlags();
    }


    //ALWAYS UPDATING
    private void Update()
    {
        // Refreshes the MusicPlayer position each frame, even when idle, so mp.time stays current.
        if(mp != null)
        {
            mp.Position();
        }

        if(!playbackRunning) { return; }

        // While playing: keeps the toolbar buttons current, waits while audio is still loading,
        // eases the scrubber toward the source's position, matches event nodes and completes the
        // slide at 99%.
        if (isPlaying)
        {
            tbc.UpdateFB_Controls(currentModule, currentSlide);
            //asset bundle check..
            if (a_src.clip == null && usingAudioSrc && mp.isOpen == false)
            {
                return;
            }

            t += Time.deltaTime;

            if (a_src.clip != null)
            {
                // Lerp by deltaTime * 3 closes about 5% of the gap per frame at 60 fps, so the
                // scrubber glides instead of jumping.
                tbc.s_Scrubber.value = Mathf.Lerp(tbc.s_Scrubber.value, a_src.time / a_src.clip.length, Time.deltaTime * 3);
                t = currentTimeMarker;
            }
            else if(mp.isOpen)
            {
                tbc.s_Scrubber.value = Mathf.Lerp(tbc.s_Scrubber.value, mp.time / mp.audioLength, Time.deltaTime * 3);
                t = currentTimeMarker;
            }
            else if (hasVideo())
            {
                tbc.s_Scrubber.value = Mathf.Lerp(tbc.s_Scrubber.value, (float)localVP.time / GetVideoDuration(), Time.deltaTime * 3);
                t = currentTimeMarker;
            } else
            {
                tbc.s_Scrubber.value = t / slideTime;
                t = currentTimeMarker;
            }

            CheckEventNode(t);

            if (PlayBackStatusComplete())
            {
                SlideComplete();
            }
        }
    }

    /// <summary>
    /// Treats 99% as the end, so a 120 s clip completes at 118.8 s. Videos return false here
    /// because the VideoPlayer's loopPointReached completes them.
    /// </summary>
    bool PlayBackStatusComplete()
    {
        bool pstatus = false;
        if (a_src.clip != null)
        {
            if(a_src.time / a_src.clip.length >= .99f)
            {
                pstatus = true;
            }
        } 
        else if(mp.isOpen)
        {
            if(mp.time / mp.audioLength >= .99f)
            {
                pstatus = true;
            }
        }
        else
        {
            if (hasVideo())
            {
                return false;
            }

            if(t / slideTime >= .99f)
            {
                pstatus = true;
            }
        }

        return pstatus;
    }

    /// <summary>
    /// Copies an object graph by serializing it to memory with BinaryFormatter and reading it back;
    /// T and everything it reaches must be marked Serializable, or Serialize throws.
    /// </summary>
    public static T DeepCopy<T>(T other)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, other);
            ms.Position = 0;
            return (T)formatter.Deserialize(ms);
        }
    }

    /// <summary>
    /// True only when indices are set and a node is active; the first check rejects only the case
    /// where both indices are -1.
    /// </summary>
    bool HasIndex()
    {
        if (currentModule == -1 && currentSlide == -1)
        {
            return false;
        }

        if (FileManager.fm.dataSet.courseModule.ElementAt(currentModule) == null)
        {
            return false;
        }

        if (FileManager.fm.dataSet.courseModule[currentModule].ModuleSlides.ElementAt(currentSlide) == null)
        {
            return false;
        }

        if (ActiveNode == -1)
        {
            return false;
        }

        return true;
    }

}
