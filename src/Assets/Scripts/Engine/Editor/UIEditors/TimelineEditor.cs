/*
 * Drives the slide timeline editor. It loads a slide's audio clip, video or typed duration, maps a
 * normalized scrubber (0 to 1) onto seconds, and places event-marker keyframes whose times decide
 * which slide content is shown. All authored data lives in FileManager.fm.dataSet and is reached
 * through editingModuleID and editingSlideID. The marker objects under event_Holder are rebuilt
 * from that list by RefreshKeyframes after every add, delete, paste or sort. Playback in Update
 * and scrubbing in UpdateClipScrub both turn the current time into an active node through
 * CheckEventNode, which shows each node's content once until its flag is reset. The same component
 * also edits per-slide test-question settings and per-platform asset bundle choices, and draws the
 * audio waveform into a texture.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Video;
using System.IO;
using TMPro;

/// <summary>
/// Almost every method reads or writes
/// FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID], so both
/// indices must point at an existing slide before any editing, playback or settings call below
/// runs.
/// </summary>
public class TimelineEditor : MonoBehaviour {

    #region Declarations

        [Header("Timeline Editor Static")]
        public static TimelineEditor tle;

        [Header("Keyframe (Nodes)")]
        [SerializeField]
        Transform event_Holder;
        [SerializeField]
        GameObject event_Node_Obj;

        [SerializeField]
        Text event_Count_Txt;

        /// <summary>
        /// PCM samples of the loaded clip with channels interleaved (length = samples × channels).
        /// ProcessAudio fills it and GetWaveData reads it on every redraw.
        /// </summary>
        float[] samples;

        [SerializeField] AudioClip a_clip;
        [SerializeField] public AudioSource a_src;

        [Header("Inspector Audio and Video Buttons")]
        [SerializeField]
        GameObject audioTimelineObj;
        [SerializeField] GameObject clearAudioFileBtn;
        [SerializeField] GameObject clearVideoFileBtn;
        [SerializeField] GameObject loadAudioFileBtn;
        [SerializeField] GameObject loadVideoFileBtn;

        [SerializeField]
        Text clip_Total_Time;
        [SerializeField]
        Text clip_Current_Time;
        [SerializeField]
        Text track_Name_Txt;

        #region Drawing
            /// <summary>
            /// Seconds that ProcessAudio waits between waveform redraws.
            /// </summary>
            [SerializeField] private float resolution = 0.05f;
            [SerializeField] private int width = 2048;
            [SerializeField] private int height = 160;
            /// <summary>
            /// Number of points plotted across the waveform. GetWaveData reads every
            /// (samples.Length / size)-th sample and spreads the points over width pixels.
            /// </summary>
            [SerializeField] private int size = 2048;
            [SerializeField] private Color backgroundColor = Color.black;
            [SerializeField] private Color waveformColor = Color.black;

            [SerializeField] RawImage wave_RawImg;

            [SerializeField] GameObject videoScrubImage;

            /// <summary>
            /// Buffer the size of the texture, filled with backgroundColor. It is copied over the
            /// texture at the start of each redraw to erase the previous frame.
            /// </summary>
            [SerializeField] Color[] blank;

            [SerializeField] Texture2D texture;
        #endregion

        /// <summary>
        /// Normalized playhead from 0 to 1 along the current duration. InitScrubber destroys and
        /// replaces this object, so code reads it through this field each time rather than keeping
        /// another reference.
        /// </summary>
        [SerializeField]
        Slider s_Scrubber;

        [SerializeField] Transform scrubberContainer;
        [SerializeField] GameObject scrubberObject;

        [SerializeField]
        Text selectedNodeTxt;
        [SerializeField]
        Image selectedIco;

        [SerializeField]
        Color disabledColor;

        bool panel_Maximized;
        
        [SerializeField]
        GameObject debugPanel;

        [SerializeField]
        Text debugPanelTxt;

        bool debugPanelOpen;

        [SerializeField]
        Button addEventBtn;
        [SerializeField]
        Button duplicateEventBtn;

        /// <summary>
        /// Duration in seconds used when no audio clip is set. SetTimeFromFile sets it from the
        /// typed value, the audio length or the video length.
        /// </summary>
        float slideTDuration;

        [SerializeField] GameObject TimeSetObj;

        public GameObject nodeSelected;
        /// <summary>
        /// Clipboard for copy and paste. It holds a deep copy of the copied node, or null when
        /// nothing has been copied.
        /// </summary>
        CourseSlideEventNode tCourseSlideEventNode;

        public bool isSelectingEventMarkerNode;

        /// <summary>
        /// Scrubber position converted to seconds. UpdateClipScrub recomputes it, and Update also
        /// sets it during playback when only a typed duration is present.
        /// </summary>
        float currentTimeMarker;
        /// <summary>
        /// Offset that CheckEventNode and GetTimePos add to t. PlayClip resets it to 0.
        /// </summary>
        float timePoint;
        /// <summary>
        /// Playback clock in seconds. Update adds the frame time to it and then, in every branch,
        /// replaces it with currentTimeMarker.
        /// </summary>
        float t;
        /// <summary>
        /// Seconds at the scrubber position when play, pause or stop last took a snapshot.
        /// ResetEventNodeFlagScrub clears display flags only for nodes at or after this time.
        /// </summary>
        float timeSnap;

        bool isPaused;
        bool isPlaying;

        public int editingSlideID;
        public int editingModuleID;

        [SerializeField] public GameObject viewPanel;
        SlideCanvasController slide;

        /// <summary>
        /// When true, UpdateClipScrub returns at once, so no time text, seeking or node display
        /// follows scrubbing. SetTimeFromFile sets it for any duration of 0 or less.
        /// </summary>
        bool lockTimeScrub;

        public Image audioLoadedBG;
        public Text audioInspectorFilePath;
        public Button loadAudioInspectorBtn;

        public Image videoLoadedBG;
        public Text videoInspectorFilePath;
        public Button loadVideoInspectorBtn;

        public InputField trackTime;

        public GameObject audioTimeDisabled;
        public Color colorLoaded;
        public Color colorNotLoaded;
        public Text audioTimeDisabledTime;

        public InputField timeInputTimeline;

        [Space(15f)]
        [Header("TEST SETTINGS UI")]
        public Toggle testQuestionToggle;
        public Toggle testFinalTestToggle;
        public GameObject testQuestionActiveObj;
        public GameObject testFinalTestActiveObj;
        public InputField testQuestionCount;
        public InputField testQuestionPercentRequired;
        public Text testQuestionTitle;
        public Text testFinalTestTitle;
        public Text testQuestionIDTxt;
        public Color tqActive;
        public Color tqDeactive;
        public GameObject tqOverridenObj;
        public GameObject questionSelectionPanel;
        public Transform questionSelectorHolder;
        public GameObject questionSelectorItem;
        public GameObject questionAvailableObj;
        public GameObject confirmQuestionButton;
        public Text selectedQuestionDetailsText;
        public Text browsingModuleForQuestion;

        public RawImage testQuestionPreviewImage;

        /// <summary>
        /// Question picked in the selector but not yet confirmed. A value of -1 means nothing is
        /// picked.
        /// </summary>
        private int tempQuestionSelected = -1;

        public Animator preTestToggleAnim;
        public Animator allQuestionToggleAnim;

        public Image mandatoryGraph;
        public Text mandatoryQuestionCountText;
        public Text standardQuestionCountText;
        public InputField testPreTestPercentRequired;

        [Space(15f)]
        [Header("CUSTOM BUNDLE SETTINGS UI")]

        public GameObject clearBundleButton;

        public Text assetBundleLocationText;

        public Text assetBundleItemLNameText;

        public GameObject assetBundleSelectionPanel;
        public GameObject assetBundleSelectorItem;
        public Transform assetBundleItemHolder;

        public GameObject assetBundleLockPanel;

        public GameObject assetBundleOverrideObj;

        /// <summary>
        /// Index into courseModuleSlideBundleData: 0 Windows, 1 Mac, 2 iOS, 3 Android. This matches
        /// the image fields below and the switch in SetPlatformSelection. Awake sets it to 0.
        /// </summary>
        public int currentPlatformID = -1;

        /// <summary>
        /// Asset name picked in the bundle list. ConfirmBundleAssetItemButton writes it to the
        /// slide, and it is cleared whenever the platform changes.
        /// </summary>
        string temporaryBundleAssetName;

        public GameObject bundleAssetAvailableObj;

        public GameObject noPlatformSelectedObj;

        public GameObject bundleConfirmButton;

        public Image activeImg_windows;
        public Image activeImg_mac;
        public Image activeImg_ios;
        public Image activeImg_android;

        public Image assignedImg_windows;
        public Image assignedImg_mac;
        public Image assignedImg_ios;
        public Image assignedImg_android;

        public Image b_ico_windows;
        public Image b_ico_mac;
        public Image b_ico_ios;
        public Image b_ico_android;

        #endregion

        #region Declarations

        [Space(15f)]
        [Header("Node System")]
        int lastEventID;
        /// <summary>
        /// Index in the time-sorted event node list of the node in effect at the current time, set
        /// by CheckEventNode. It is -1 when the time lies before the first node.
        /// </summary>
        public int ActiveNode;
        public int lastActiveNode;

        [Space(15f)]
        public GameObject videoComponentAsset;
        /// <summary>
        /// The instantiated video prefab and its player. SetupVideo replaces them and
        /// ClearVideoAsset destroys the prefab object.
        /// </summary>
        GameObject localVC;
        VideoPlayer localVP;
        #endregion

        /// <summary>
        /// Records that playback was running when the scrubber was grabbed, so TouchingScrubber can
        /// restore isPlaying on release.
        /// </summary>
        bool wasPlaying;

        /// <summary>
        /// Keeps only the first instance alive across scene loads. currentPlatformID starts at 0,
        /// so the bundle settings refer to the Windows entry until a platform is chosen.
        /// </summary>
        void Awake () {
            print("<color=lime>INIT:</color><color=white>AWAKE: TIMELINE EDITOR</color>");
            if (tle == null) {
                tle = this;
                DontDestroyOnLoad (this);
            } else {
                DestroyImmediate (this.gameObject);
            }

            currentPlatformID = 0;
        }

        /// <summary>
        /// Resets the UI to an empty, no-slide state and takes the SlideCanvasController from
        /// viewPanel's second child (index 1). It then hooks the navigation copy, paste and delete
        /// events and the file refresh event to this editor.
        /// </summary>
        void Start () {
            ClearAudioData ();
            ToggleAddEventNode (false);
            ClearEventNodes ();
            UpdateNodeSelected (false);

            slide = viewPanel.transform.GetChild (1).GetComponent<SlideCanvasController> ();

            NavigationController.OnCopy += CopyEventMarkerNode;
            NavigationController.OnPaste += PasteEventMarkerNode;
            NavigationController.OnDelete += DeleteEventMarkerNode;

            FileManager.OnRefresh += InitRefresh;
        }

        /// <summary>
        /// Each guard returns early: when the timeline dialog (view 3, the one CloseTimeline
        /// closes) is hidden, when the slide index no longer exists (ElementAtOrDefault yields null
        /// instead of throwing), or when no slide is selected. This keeps a refresh from rebuilding
        /// markers for a missing slide.
        /// </summary>
        void InitRefresh () {
            if (!ViewController.vc.getUIPanel (3).gameObject.activeSelf) { return; }
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides.ElementAtOrDefault(editingSlideID) == null) { return; }
            if (FileManager.fm.GetComponent<SlideController> ().hasSelectedSlide () == false) { return; }
            RefreshKeyframes ();
        }

        /// <summary>
        /// Clears the audio texts, add buttons, markers and selection before closing dialog 3, so
        /// the next Init starts from an empty timeline.
        /// </summary>
        public void CloseTimeline () {
            ClearAudioData ();
            ToggleAddEventNode (false);
            ClearEventNodes ();
            UpdateNodeSelected (false);

            ClearAudioData ();

            ViewController.vc.CloseDialogView (3);
        }

        /// <summary>
        /// Only resets the display (scrubber to 0, waveform hidden, placeholder texts). The clip on
        /// a_src and the stored paths are left as they are.
        /// </summary>
        void ClearAudioData () {
            s_Scrubber.value = 0;
            wave_RawImg.enabled = false;
            clip_Total_Time.text = "0:00s";
            clip_Current_Time.text = "0:00 / 0:00";
            track_Name_Txt.text = "No Slide Selected";
        }

        /// <summary>
        /// Order matters. The old video object is removed and the playing flag cleared first, and
        /// editingSlideID is set before anything reads slide data. AudioVideoCheck then sets the
        /// button state from the stored paths, and LoadSlideData loads media and keyframes last.
        /// </summary>
        public void Init (int selectedSlideID) {
            Debug.Log ("SELECTED SLIDE: " + selectedSlideID);
        
            ClearVideoAsset ();

            if (isPlaying) { isPlaying = false; }

            editingSlideID = selectedSlideID;

            GetComponent<AudioSource> ().clip = null;
            track_Name_Txt.gameObject.SetActive (false);
            TimeSetObj.SetActive (true);

            ClearAudioData ();
            ToggleAddEventNode (false);
            UpdateNodeSelected (false);

            AudioVideoCheck ();
            LoadSlideData ();
        }

        /// <summary>
        /// Builds one marker per stored node, in list order, copying its position, debug text and
        /// id. It also clears each node's eventDisplayed flag, so every node may display again
        /// after a rebuild. Zeroing both offsets stretches the marker over the holder, and its
        /// Slider value then places it along the track.
        /// </summary>
        void RefreshKeyframes () {
            ClearEventNodes ();
            foreach (CourseSlideEventNode c in FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode) {
                GameObject _node = Instantiate (event_Node_Obj, transform.position, Quaternion.identity) as GameObject;
                c.eventDisplayed = false;
                _node.transform.SetParent (event_Holder);
                _node.transform.localScale = new Vector3 (1f, 1f, 1f);

                _node.GetComponent<RectTransform> ().offsetMin = new Vector2 (0f, 0f);
                _node.GetComponent<RectTransform> ().offsetMax = new Vector2 (0f, 0f);
                _node.GetComponent<Slider> ().value = c._markerPos;
                // After SortKeyFrames, id 0 is the earliest node, so the start keyframe cannot be
                // dragged.
                if (c._EventID == 0) {
                    _node.GetComponent<Slider> ().interactable = false;
                }
                TimelineEventNode tln = _node.GetComponent<TimelineEventNode>();
                tln.debugOutput = c._debugOutput;
                tln.markerPos = c._markerPos;
                tln.eventNodeID = c._EventID;

                UpdateNodeCountStatus ();
            }
            UpdateClipScrub ();
        }

        // Load EVENT MARKER DATA
        void LoadSlideData () {   
            Debug.Log ("MODULE: " + editingModuleID + " SLIDE: " + editingSlideID);
            // A slide with no nodes gets one at the scrubber position, which ClearAudioData has
            // just set to 0 during Init. This gives every slide a keyframe at the start.
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.Count == 0) {
                AddEventMarkerNode ();
            }
            // A stored audio path takes priority. It starts the asynchronous load and hides the
            // manual time field, and the duration is set later in ProcessAudio. With neither audio
            // nor video, the stored SlideDuration is applied and shown in the time field.
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideAudioClipString != "") {
                string path = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideAudioClipString;
                StartCoroutine (Load_Audio (path));
                TimeSetObj.SetActive (false);
            } else {
                if (!hasVideo ()) {
                    SetTimeFromFile ((int) FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideDuration);
                    s_Scrubber.value = 0;
                    TimeSetObj.SetActive (true);
                    TimeSetObj.GetComponent<InputField> ().text = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideDuration.ToString ();
                }
            }
            RefreshKeyframes ();
            // A video's length is unknown until the player has prepared, so the duration comes
            // later through VideoReady.
            if (hasVideo ()) {
                SetupVideo (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideVideoClipString);
                Debug.Log ("[ SLIDE VIDEO LOADED ]");
            }
            // Builds the canvas from whatever ActiveNode currently holds. The CheckEventNode(0)
            // call that follows recomputes ActiveNode for time 0 and displays that node.
            SetSlideContent ();

            // When we load our slides, we want to make sure that we have a valid slide content.. if we have more than 0 Slide content, then we want to make sure we activate the first node, which is a 0:00 point within the timeline
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.Count > 0) {
                CheckEventNode (0);
            }

            // We want to make sure that the BUNDLE ASSET is up to date - we can add to this if we need to at any time.
            InitBundleData ();

            // We want to configure the test question data
            InitTestData();

            Debug.Log ("[ SLIDE LOADED ]");
        }
                
        public void ClosePanel () {
            ViewController.vc.CloseDialogView (3);
        }

        public void Maximize () {
            if (panel_Maximized == true) {
                panel_Maximized = false;
            } else {
                panel_Maximized = true;
            }
        }

        /// <summary>
        /// Applies a duration in whole seconds. For example, t = 125 gives "2:05 min" (125 / 60 =
        /// 2, 125 % 60 = 5). The value is written to the slide of
        /// SlideController.currentModuleIndex, not editingModuleID. Markers are then repositioned
        /// and the time display refreshed. A value of 0 or less locks scrubbing.
        /// </summary>
        public void SetTimeFromFile (int t) {
            s_Scrubber.value = 0;
            if (t > 0) {
                lockTimeScrub = false;
            } else {
                lockTimeScrub = true;
            }
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController> ().currentModuleIndex].ModuleSlides[editingSlideID].SlideDuration = t;
            slideTDuration = t;
            audioTimeDisabledTime.text = string.Format ("{0}:{1:00}", t / 60, t % 60) + " min";
            clip_Total_Time.text = string.Format ("{0}:{1:00}", t / 60, t % 60) + " min";
            UpdateNodeFrames ();        
            UpdateClipScrub ();
        }

        /// <summary>
        /// Path taken by text entry. It mirrors the text into both time fields and parses it;
        /// non-numeric text parses to 0, which locks scrubbing. Each marker then recomputes its
        /// data from the new duration.
        /// </summary>
        public void SetTimeFromFileT (string t) {
            trackTime.text = t;
            timeInputTimeline.text = t;
            int tt;
            int.TryParse (t, out tt);
            SetTimeFromFile (tt);
            UpdateNodeTimes ();
        }

        void UpdateNodeTimes () {
            foreach (Transform child in event_Holder) {
                child.GetComponent<TimelineEventNode>().RefreshNodeData();
            }
        }

        /// <summary>
        /// Removes the clip and the stored path, then falls back to the stored SlideDuration by
        /// going through SetTimeFromFileT. AudioVideoCheck re-enables the loaders, and the undo
        /// history is reset.
        /// </summary>
        public void ClearAudioFile () {
            a_src.clip = null;
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideAudioClipString = "";
            s_Scrubber.value = 0;
            wave_RawImg.enabled = false;

            trackTime.text = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideDuration.ToString ();
            SetTimeFromFileT (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideDuration.ToString ());

            audioTimeDisabled.SetActive (false);

            AudioVideoCheck ();
            UpdateNodeTimes ();

            FileManager.fm.ResetUndoRedo ();
        }

        /// <summary>
        /// Expects a_src.clip to already hold the decoded clip; Load_Audio assigns it just before
        /// calling. The 3-second Invoke stops every coroutine on this component, which ends
        /// ProcessAudio's redraw loop.
        /// </summary>
        public void LoadAudioFromFile (string fileLocation) {
            StopClip ();
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideAudioClipString = fileLocation;
            s_Scrubber.value = 0;
            StartCoroutine (ProcessAudio (a_src.clip));
            AudioVideoCheck ();
            UpdateNodeTimes ();
            FileManager.fm.ResetUndoRedo ();
            Invoke ("StopCoroutines", 3f);
        }

        IEnumerator Load_Audio (string path) {
            string fullOSPath = (FileManager.fm.projectSettings.PathLoaded + path).Replace ('/', '\\');
            AudioClip ac = null;
            using (var www = UnityWebRequestMultimedia.GetAudioClip ("file:///" + fullOSPath, AudioType.UNKNOWN)) {
                yield return www.SendWebRequest ();

                // On a request error this only logs and stops, leaving the clip and the stored
                // path unchanged.
                if (www.error != null) {
                    UnityEngine.Debug.Log (www.error);
                    yield break;
                } else {
                    ac = DownloadHandlerAudioClip.GetContent (www);
                }
            }
            a_src.clip = ac;
            LoadAudioFromFile (path);
        }        

        void StopCoroutines () {
            StopAllCoroutines ();
        }

        public void LoadAudio_BTN () {
            FileManager.fm.OpenAudioFromFile ();
        }

        /// <summary>
        /// Loading either audio or video disables both loaders, so a slide has at most one media
        /// source. The loaders and the manual time field return only when both paths are empty. The
        /// add-event buttons are enabled in every branch.
        /// </summary>
        public void AudioVideoCheck () {
            // AUDIO
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideAudioClipString != "") {
                ToggleAddEventNode (true);

                clearAudioFileBtn.SetActive (true);

                loadAudioFileBtn.GetComponent<Button> ().interactable = false; // AUDIO
                loadAudioFileBtn.transform.GetChild (0).GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.3f); // icon change color % AUDIO
                loadVideoFileBtn.GetComponent<Button> ().interactable = false;
                loadVideoFileBtn.transform.GetChild (0).GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.3f); // icon change color %

                loadAudioInspectorBtn.interactable = false; //AUDIO
                loadAudioInspectorBtn.transform.GetChild (0).GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.3f); // icon change color % AUDIO
                loadVideoInspectorBtn.interactable = false;
                loadVideoInspectorBtn.transform.GetChild (0).GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.3f); // icon change color %

                audioLoadedBG.color = colorLoaded;

                TimeSetObj.SetActive (false);
                audioTimeDisabled.SetActive (true);
                audioInspectorFilePath.text = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideAudioClipString;

                track_Name_Txt.gameObject.SetActive (true);
                track_Name_Txt.text = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideAudioClipString;
            } else {
                // AUDIO
                clearAudioFileBtn.SetActive (false);
                audioInspectorFilePath.text = "";
                audioLoadedBG.color = colorNotLoaded;
            }
            // VIDEO
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideVideoClipString != "") {
                ToggleAddEventNode (true);

                clearVideoFileBtn.SetActive (true);

                loadAudioFileBtn.GetComponent<Button> ().interactable = false; // AUDIO
                loadAudioFileBtn.transform.GetChild (0).GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.3f); // icon change color % AUDIO
                loadVideoFileBtn.GetComponent<Button> ().interactable = false;
                loadVideoFileBtn.transform.GetChild (0).GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.3f); // icon change color %

                loadAudioInspectorBtn.interactable = false; //AUDIO
                loadAudioInspectorBtn.transform.GetChild (0).GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.3f); // icon change color % AUDIO
                loadVideoInspectorBtn.interactable = false;
                loadVideoInspectorBtn.transform.GetChild (0).GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.3f); // icon change color %

                videoLoadedBG.color = colorLoaded;

                TimeSetObj.SetActive (false);
                audioTimeDisabled.SetActive (true);
                videoInspectorFilePath.text = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideVideoClipString;

                track_Name_Txt.gameObject.SetActive (true);
                track_Name_Txt.text = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideVideoClipString;

                videoScrubImage.SetActive (true);
            } else {
                // VIDEO
                clearVideoFileBtn.SetActive (false);
                videoInspectorFilePath.text = "";
                videoLoadedBG.color = colorNotLoaded;
                videoScrubImage.SetActive (false);
            }
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideAudioClipString == "" && FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideVideoClipString == "") {
                ToggleAddEventNode (true);

                loadAudioFileBtn.GetComponent<Button> ().interactable = true; // ACTIVE FOR BOTH AUDIO AND VIDEO
                loadAudioFileBtn.transform.GetChild (0).GetComponent<Image> ().color = Color.white;
                loadVideoFileBtn.GetComponent<Button> ().interactable = true; // ACTIVE FOR BOTH AUDIO AND VIDEO
                loadVideoFileBtn.transform.GetChild (0).GetComponent<Image> ().color = Color.white;
                loadAudioInspectorBtn.interactable = true; // ACTIVE FOR BOTH AUDIO AND VIDEO
                loadAudioInspectorBtn.transform.GetChild (0).GetComponent<Image> ().color = Color.white;
                loadVideoInspectorBtn.interactable = true; // ACTIVE FOR BOTH AUDIO AND VIDEO
                loadVideoInspectorBtn.transform.GetChild (0).GetComponent<Image> ().color = Color.white;

                TimeSetObj.SetActive (true);
                audioTimeDisabled.SetActive (false);
                track_Name_Txt.gameObject.SetActive (false);
            }
        }

        /// <summary>
        /// Clears any audio first, including its stored path and the undo history, so the video
        /// replaces it. It then stores the path and creates the player.
        /// </summary>
        public void LoadVideoFromFile (string path) {
            Debug.Log ("VIDEO PATH: " + path);
            ClearAudioFile ();

            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideVideoClipString = path;
            videoInspectorFilePath.text = path;
            AudioVideoCheck ();

            SetupVideo (path);

        }

        /// <summary>
        /// Restores the typed duration from SlideDuration, removes the elements shown on the slide
        /// canvas and destroys the player object.
        /// </summary>
        public void ClearVideoFile () {
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideVideoClipString = "";
            s_Scrubber.value = 0;

            trackTime.text = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideDuration.ToString ();
            SetTimeFromFileT (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideDuration.ToString ());

            AudioVideoCheck ();
            UpdateNodeTimes ();

            slide.ClearAllElements ();

            ClearVideoAsset ();

            videoScrubImage.SetActive (false);

            FileManager.fm.ResetUndoRedo ();
        }

        void ToggleVideoICO (bool showing) {
            if (localVC == null) { return; }
        }

        void ClearVideoAsset () {
            if (localVC != null) {
                Destroy (localVC);
            }
        }

        /// <summary>
        /// The player is placed under the slide canvas's first child at its origin, and its audio
        /// goes straight to output. Unlike Load_Audio, the URL keeps the project path's slashes
        /// unchanged. Prepare runs asynchronously and VideoReady fires when it finishes; each call
        /// creates a new player, so the handler is attached to that player only.
        /// </summary>
        void SetupVideo (string path) {
            ClearVideoAsset ();

            localVC = Instantiate (videoComponentAsset, slide.transform.GetChild (0)) as GameObject;

            localVC.GetComponent<VideoPlayer> ().audioOutputMode = VideoAudioOutputMode.Direct;
            localVC.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
            localVC.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);

            string fullOSPath = FileManager.fm.projectSettings.PathLoaded + path;
            string fullvideoPath = "file:///" + fullOSPath;

            localVP = localVC.GetComponent<VideoPlayer> ();
            localVP.url = fullvideoPath;
            localVP.prepareCompleted += VideoReady;
            localVP.Prepare ();
        }

        /// <summary>
        /// Once frame count and rate are known, their ratio becomes the slide duration, truncated
        /// to whole seconds by SetTimeFromFile.
        /// </summary>
        void VideoReady (VideoPlayer localVP) {
            Debug.Log ("FRAMES: " + localVP.frameCount + " FPS: " + localVP.frameRate + " Prepared: " + localVP.isPrepared);

            clip_Total_Time.text = string.Format ("{0}:{1:00}", (int) GetVideoDuration () / 60, (int) GetVideoDuration () % 60) + " min";
            UpdateClipScrub ();

            SetTimeFromFile ((int) GetVideoDuration ());
        }

        /// <summary>
        /// True whenever a video path is stored, whether or not a player exists or has prepared.
        /// Callers check localVP separately.
        /// </summary>
        bool hasVideo () {
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideVideoClipString != "") {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Frames divided by frame rate; for example, 900 frames at 30 fps gives 30 s. The value is
        /// meaningful only after the player is prepared.
        /// </summary>
        float GetVideoDuration () {
            return (float) localVP.frameCount / localVP.frameRate;
        }

        public void LoadVideo_BTN () {
            FileManager.fm.OpenVideoFromFile ();
        }

        /// <summary>
        /// After the file dialog call, layer representations are refreshed only when view 10 or 11
        /// is the current panel.
        /// </summary>
        public void LoadImage_BTN () {
            FileManager.fm.OpenImageFromFile ();
            if (ViewController.vc.currentPanelID == 10 || ViewController.vc.currentPanelID == 11 ) {
                SlideElementLayerUpdateManager.sharedInstance.UpdateLayerRepresentations();
            }
        }

        /// <summary>
        /// Switches the add and duplicate buttons together, turning their icons white when enabled
        /// and grey when disabled.
        /// </summary>
        void ToggleAddEventNode (bool showing) {
            if (showing) {
                addEventBtn.interactable = true;
                addEventBtn.transform.GetChild (0).GetComponent<Image> ().color = Color.white;
                duplicateEventBtn.interactable = true;
                duplicateEventBtn.transform.GetChild (0).GetComponent<Image> ().color = Color.white;
            } else {
                addEventBtn.interactable = false;
                addEventBtn.transform.GetChild (0).GetComponent<Image> ().color = Color.grey;
                duplicateEventBtn.interactable = false;
                duplicateEventBtn.transform.GetChild (0).GetComponent<Image> ().color = Color.grey;
            }
        }

        /// <summary>
        /// Clears the selection and closes dialog 10 first. The new node's id is the current count,
        /// so it is appended, storing the scrubber position and currentTimeMarker seconds.
        /// SortKeyFrames then reorders by time, renumbers ids and rebuilds the markers. For
        /// example, with nodes at 0 s and 20 s, adding at 10 s appends id 2, which the sort turns
        /// into id 1 while the 20 s node becomes id 2.
        /// </summary>
        public void AddEventMarkerNode () {
            Debug.Log ("ADDING EVENT MARKER NODE");

            UpdateNodeSelected (false);
            FileManager.fm.GetComponent<ViewController> ().CloseDialogView (10);

            int id = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.Count;
            GameObject _node = Instantiate (event_Node_Obj, transform.position, Quaternion.identity) as GameObject;
            _node.transform.SetParent (event_Holder);
            _node.transform.localScale = new Vector3 (1f, 1f, 1f);

            _node.GetComponent<RectTransform> ().offsetMin = new Vector2 (0f, 0f);
            _node.GetComponent<RectTransform> ().offsetMax = new Vector2 (0f, 0f);
            _node.GetComponent<Slider> ().value = s_Scrubber.value;
            TimelineEventNode tln = _node.GetComponent<TimelineEventNode> ();
            tln.debugOutput = "User Added Keyframe";

            tln.timePos = currentTimeMarker;
            tln.markerPos = s_Scrubber.value;
            tln.eventNodeID = id;

            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.Count == 0) {
                // This is the first node in this slides lifespan, for clarity, lets disable this node interactability
                _node.GetComponent<Slider> ().interactable = false;
            }

            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.Add (new CourseSlideEventNode ());
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[id]._markerPos = s_Scrubber.value;
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[id]._timePos = currentTimeMarker;
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[id]._EventID = id;
            UpdateNodeCountStatus ();
            SortKeyFrames ();
            FileManager.fm.Activity ();
        }

        /// <summary>
        /// Works only when a marker is selected, but the count label is refreshed either way.
        /// </summary>
        void DeleteEventMarkerNode () {
            if (nodeSelected != null) {
                RemoveFromNodeList (nodeSelected);
                Debug.Log ("REMOVED ELEMENT");
                FileManager.fm.Activity ();
            }
            UpdateNodeCountStatus ();
        }

        /// <summary>
        /// Finds the stored node whose time equals the marker's time; if several share that time,
        /// the last match is removed. Afterwards the list is sorted, the markers rebuilt and the
        /// selection cleared.
        /// </summary>
        void RemoveFromNodeList (GameObject selectedObj) {
            int nodeIndex = 0;
            TimelineEventNode tln = selectedObj.GetComponent<TimelineEventNode> ();
            foreach (CourseSlideEventNode c in FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode) {
                if (c._timePos == tln.timePos) {
                    nodeIndex = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.IndexOf (c);
                    Debug.Log (nodeIndex);
                }
            }
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.RemoveAt (nodeIndex);

            SortKeyFrames ();
            RefreshKeyframes ();

            UpdateNodeSelected (false);

            UpdateClipScrub ();
        }

        /// <summary>
        /// Appends a node that the caller has already deep-copied, then overwrites its position and
        /// time with the scrubber's, so pasted content lands at the current time. The object itself
        /// becomes a list entry, which is why callers pass a fresh copy. The sort then renumbers
        /// it.
        /// </summary>
        void AddNodeCopy (CourseSlideEventNode e) {
            int id = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.Count;
            GameObject _node = Instantiate (event_Node_Obj, transform.position, Quaternion.identity) as GameObject;
            _node.transform.SetParent (event_Holder);
            _node.transform.localScale = new Vector3 (1f, 1f, 1f);

            _node.GetComponent<RectTransform> ().offsetMin = new Vector2 (0f, 0f);
            _node.GetComponent<RectTransform> ().offsetMax = new Vector2 (0f, 0f);
            _node.GetComponent<Slider> ().value = s_Scrubber.value;
            TimelineEventNode tln = _node.GetComponent<TimelineEventNode> ();
            tln.debugOutput = "Pasted Keyframe";

            tln.timePos = currentTimeMarker;
            tln.markerPos = s_Scrubber.value;
            tln.eventNodeID = id;

            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.Add (e);
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[id]._markerPos = s_Scrubber.value;
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[id]._timePos = currentTimeMarker;
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[id]._EventID = id;

            UpdateNodeCountStatus ();
            SortKeyFrames ();
            FileManager.fm.Activity ();
        }

        public void DuplicateNodeButton () {
            Debug.Log ("DUPLICATING CURRENT NODE");
            // Copies the node at ActiveNode, the node in effect at the current time, which may
            // differ from the selected marker. ActiveNode must be a valid index here.
            CourseSlideEventNode node = FileManager.DeepCopy (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[ActiveNode]);
            AddNodeCopy (node);
        }

        /// <summary>
        /// Matches the selected marker's eventNodeID against the stored _EventID values, then
        /// deep-copies that node and pastes it at the scrubber position.
        /// </summary>
        void AddToNodeList () {
            Debug.Log ("DUPLICATING EVENT MARKER NODE");
            int nodeIndex = 0;
            foreach (CourseSlideEventNode c in FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode) {
                if (c._EventID == nodeSelected.GetComponent<TimelineEventNode> ().eventNodeID) {
                    nodeIndex = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.IndexOf (c);
                }
            }
            CourseSlideEventNode node = FileManager.DeepCopy (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[nodeIndex]);
            AddNodeCopy (node);
        }

        public void ClearNodeCopy () {
            tCourseSlideEventNode = null;
        }

        /// <summary>
        /// State queries for menus: copy and delete need a selected marker, and paste needs
        /// clipboard contents.
        /// </summary>
        public bool CanCopyNode () {
            if (nodeSelected != null) {
                return true;
            }
            return false;
        }
        public bool CanPasteNode () {
            if (tCourseSlideEventNode != null) {
                return true;
            }
            return false;
        }
        public bool CanDeleteNode () {
            if (nodeSelected != null) {
                return true;
            }
            return false;
        }

        public void CopyEventMarkerNode () {
            Debug.Log ("COPYING");

            if (nodeSelected != null) {
                // ElementUtilities' own copy is cleared first. The deep copy is taken now, so
                // later edits to the original do not change what gets pasted.
                ElementUtilities.eu._ClearCopy ();

                int nodeIndex = 0;
                foreach (CourseSlideEventNode c in FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode) {
                    if (c._EventID == nodeSelected.GetComponent<TimelineEventNode> ().eventNodeID) {
                        nodeIndex = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.IndexOf (c);
                    }
                }
                CourseSlideEventNode node = FileManager.DeepCopy (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[nodeIndex]);
                tCourseSlideEventNode = node;
            }
        }

        public void PasteEventMarkerNode () {
            if (tCourseSlideEventNode != null) {
                Debug.Log ("PASTING EVENT MARKER NODE");
                UpdateNodeSelected (false);

                // Copies the clipboard again on each paste, so it can be pasted several times
                // without list entries sharing one object.
                CourseSlideEventNode node = FileManager.DeepCopy (tCourseSlideEventNode);
                AddNodeCopy (node);
            }
        }

        public void DuplicateEventMarkerNode () {
            if (nodeSelected != null) {
                AddToNodeList ();
            }
        }

        /// <summary>
        /// Converts a dragged marker's 0–1 value to seconds using the audio length, or
        /// slideTDuration otherwise; VideoReady has already set slideTDuration to the video length.
        /// For example, slideTDuration 60 and scrubValue 0.25 give _timePos 15. Passing sort =
        /// false defers reordering, for example while a drag is still in progress.
        /// </summary>
        public void UpdateNodeMarkerValues (int id, float scrubValue, bool sort) {
            foreach (CourseSlideEventNode c in FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode) {
                if (c._EventID == id) {
                    if (a_src.clip != null) {
                        c._markerPos = scrubValue;
                        c._timePos = a_src.clip.length * scrubValue;
                    } else {
                        c._markerPos = scrubValue;
                        c._timePos = slideTDuration * scrubValue;
                    }
                }
            }
            if (sort) {
                SortKeyFrames ();
            }
        }

        void SortKeyFrames () {
            // LINQ orderby is stable, so nodes with equal times keep their previous order. The
            // sorted list replaces the slide's list object.
            List<CourseSlideEventNode> c = new List<CourseSlideEventNode> (from e in FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode orderby e._timePos ascending select e);

            // We want to set this new list as my current Slide event node!
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode = c;

            // Ids are rewritten to list positions, so after a sort _EventID always equals the
            // node's index. CheckEventNode and DisplaySlideContent depend on this.
            for (int i = 0; i < FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.Count; i++) {
                FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[i]._EventID = i;
            }
            RefreshKeyframes ();
            UpdateClipScrub ();
        }

        /// <summary>
        /// Passing true expects nodeSelected to be set already. Passing false tells the old marker
        /// to deselect and clears the selection state.
        /// </summary>
        public void UpdateNodeSelected (bool active) {
            if (active) {
                selectedNodeTxt.text = "NODE : " + nodeSelected.GetComponent<TimelineEventNode> ().eventNodeID;
                selectedNodeTxt.color = Color.white;
                selectedIco.color = Color.white;
            } else {
                selectedNodeTxt.text = "No Node Selected";
                selectedNodeTxt.color = disabledColor;
                selectedIco.color = disabledColor;
                if (nodeSelected != null) {
                    nodeSelected.GetComponent<TimelineEventNode> ().Deselect ();
                }
                nodeSelected = null;
                isSelectingEventMarkerNode = false;
            }
        }

        void UpdateNodeCountStatus () {
            event_Count_Txt.text = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.Count.ToString () + "  <color=grey>Event Nodes</color>";
        }

        /// <summary>
        /// Unity defers Destroy to the end of the frame, so old markers remain children for the
        /// rest of the frame, alongside any that RefreshKeyframes adds in that frame.
        /// </summary>
        void ClearEventNodes () {
            foreach (Transform child in event_Holder) {
                Destroy (child.gameObject);
            }
        }

        /// <summary>
        /// Sets the total-time text, copies all samples, and sets the duration to the clip length
        /// truncated to whole seconds. It then redraws the waveform texture from the same samples
        /// every resolution seconds until stopped; LoadAudioFromFile stops it after 3 s.
        /// </summary>
        IEnumerator ProcessAudio (AudioClip _clip) {
            wave_RawImg.enabled = true;

            clip_Total_Time.text = string.Format ("{0}:{1:00}", (int) _clip.length / 60, (int) _clip.length % 60) + " min";
            UpdateClipScrub ();

            samples = new float[a_src.clip.samples * a_src.clip.channels];
            a_src.clip.GetData (samples, 0);
            SetTimeFromFile ((int) a_src.clip.length);


            //  DRAW TIMELINE AUDIO
            texture = new Texture2D (width, height);
            blank = new Color[width * height];

            for (int i = 0; i < blank.Length; i++) {
                blank[i] = backgroundColor;
            }

            while (true) {
                GetWaveData ();
                yield return new WaitForSeconds (resolution);

                wave_RawImg.texture = texture;
                wave_RawImg.color = Color.white;
                UpdateNodeFrames ();
            }
        }

        //Get samples and update texture.
        void GetWaveData () {
            //Clear last frame
            texture.SetPixels (blank, 0);

            // Sample stride. For example, 441000 interleaved samples with size 2048 gives step
            // 215, so point i reads samples[i × 215]. With width equal to size, the column x is
            // simply i.
            int step = samples.Length / size;

            Vector2 pointPos = Vector2.zero;
            Vector2 linePos = Vector2.zero;

            for (int i = 0; i < size; i++) {
                // Maps a sample in −1..1 onto the texture's height, with the midline at height /
                // 2. With height 160, 0.5 plots at y 120 and −0.5 at y 40. Both branches compute
                // the same mapping.
                if (samples[i * step] >= 0) {
                    pointPos.x = width * i / size;
                    pointPos.y = (int) (height / 2f + (height / 2f * samples[i * step]));

                    texture.SetPixel ((int) pointPos.x, (int) pointPos.y, waveformColor);
                } else {
                    if (samples[i * step] < 0) {
                        pointPos.x = width * i / size;
                        pointPos.y = (int) (height / 2f - (height / 2f) * (samples[i * step] * -1));
                        texture.SetPixel ((int) pointPos.x, (int) pointPos.y, waveformColor);
                    }
                }
                // The first point starts the line at itself. After that, each segment joins the
                // previous point to the new one.
                if (i == 0) {
                    linePos = pointPos;
                }

                DrawLine (texture, (int) linePos.x, (int) linePos.y, (int) pointPos.x, (int) pointPos.y, waveformColor);

                linePos = pointPos;
            }

            texture.Apply ();
        }

        /// <summary>
        /// With a clip this returns seconds; without one it returns the raw 0–1 scrubber value.
        /// </summary>
        float GetMarkerTimePos () {
            if (a_src.clip != null) {
                return a_src.clip.length * s_Scrubber.value;
            } else {
                return s_Scrubber.value;
            }
        }

        /// <summary>
        /// Source priority is audio, then a prepared video, then the typed duration. For example, a
        /// 90 s clip with the scrubber at 0.5 gives currentTimeMarker 45 and the text "0:45 /
        /// 1:30".
        /// </summary>
        public void UpdateClipScrub () {
            if (lockTimeScrub) {
                return;
            }
            if (a_src.clip != null) {
                currentTimeMarker = a_src.clip.length * s_Scrubber.value;

                string curMinutes = string.Format ("{0}:{1:00}", (int) currentTimeMarker / 60, (int) currentTimeMarker % 60);
                string totalMinutes = string.Format ("{0}:{1:00}", (int) a_src.clip.length / 60, (int) a_src.clip.length % 60);
                clip_Current_Time.text = curMinutes + " / " + totalMinutes;
            } else if ((hasVideo () && localVP != null) && localVP.isPrepared == true) {
                currentTimeMarker = GetVideoDuration () * s_Scrubber.value;

                string curMinutes = string.Format ("{0}:{1:00}", (int) currentTimeMarker / 60, (int) currentTimeMarker % 60);
                string totalMinutes = string.Format ("{0}:{1:00}", (int) GetVideoDuration () / 60, (int) GetVideoDuration () % 60);
                clip_Current_Time.text = curMinutes + " / " + totalMinutes;
            } else {
                currentTimeMarker = slideTDuration * s_Scrubber.value;
                string curMinutes = string.Format ("{0}:{1:00}", (int) currentTimeMarker / 60, (int) currentTimeMarker % 60);
                string totalMinutes = string.Format ("{0}:{1:00}", (int) slideTDuration / 60, (int) slideTDuration % 60);
                clip_Current_Time.text = curMinutes + " / " + totalMinutes;
            }
            GetTimeSnap ();

            // While stopped or paused, the scrubber drives the media by seeking the source to the
            // marker time. During playback, Update makes the media drive the scrubber instead.
            if (!isPlaying) {
                Debug.Log ("<color=red>TimelineEditor UpdateClipScrub</color>");
                if (a_src.clip != null) {
                    a_src.time = currentTimeMarker;
                } else if (hasVideo () && localVP != null) {
                    localVP.time = currentTimeMarker;
                }
            }

            // UPDATE CONTENT VISUAL DISPLAY
            UpdateSlideViewContent ();
        }

        /// <summary>
        /// Each marker recomputes its on-track position, used after the duration changes.
        /// </summary>
        void UpdateNodeFrames () {
            foreach (Transform child in event_Holder) {
                child.GetComponent<TimelineEventNode> ().UpdateMarkerPos ();
            }
        }

        /// <summary>
        /// Both branches pass currentTimeMarker on, so the node shown always follows the scrubber
        /// time.
        /// </summary>
        void UpdateSlideViewContent () {
            if (a_src.clip != null) {
                t = currentTimeMarker;
            } else {
                t = currentTimeMarker;
            }
            CheckEventNode (t);
        }

        /// <summary>
        /// Continues the audio or video from where it paused without moving the scrubber.
        /// </summary>
        public void ResumeClip () {
            isPaused = false;
            isPlaying = true;
            if (a_src.clip != null) {
                a_src.UnPause ();
            } else if (hasVideo () && localVP != null) {
                localVP.Play ();
            }
        }

        /// <summary>
        /// x is true when the scrubber is grabbed and false on release. Only the flags change:
        /// grabbing stops Update from writing the scrubber, and releasing restores playback if it
        /// was running. The media itself is not paused or resumed here.
        /// </summary>
        public void TouchingScrubber (bool x) {
            // Wish to activate pause state only if the clip is playing / has been touched before only.
            if (isPaused && !isPlaying) { return; }
            if (x) {
                if (isPlaying) {
                    wasPlaying = true;
                }
                isPlaying = false;
            } else {
                if (wasPlaying) {
                    isPlaying = true;
                }
                wasPlaying = false;
            }
        }

        /// <summary>
        /// Destroys the scrubber and creates a fresh one from the prefab under the container, with
        /// fixed horizontal offsets. It then calls GoBtn on the slide list item stored by
        /// SetSlideListItem, if any.
        /// </summary>
        void InitScrubber () {
            if (s_Scrubber) {
                Destroy (s_Scrubber.gameObject);
            }
            s_Scrubber = Instantiate (scrubberObject).GetComponent<Slider> ();
            s_Scrubber.transform.SetParent (scrubberContainer);
            
            RectTransform rect = s_Scrubber.GetComponent<RectTransform> ();
            rect.offsetMin = new Vector2 (1.148438f, rect.offsetMin.y);
            rect.offsetMax = new Vector2 (2.351563f, rect.offsetMax.y);

            if (currentSlideItem) {
                currentSlideItem.GoBtn ();
            }
        }

        SlideListItem currentSlideItem;
        public void SetSlideListItem (SlideListItem s) {
            currentSlideItem = s;
        }

        /// <summary>
        /// A paused clip simply resumes. Otherwise, with a positive duration, it snapshots the
        /// scrubber time, clears display flags for nodes from there on so they replay, and starts
        /// the audio or video from its current position.
        /// </summary>
        public void PlayClip () {
            if (isPaused) {
                ResumeClip ();
                return;
            }
            Debug.Log ("[ Init Play Timeline Clip ] " + slideTDuration);
            if (slideTDuration <= 0) {
                return;
            }
            GetTimeSnap ();

            ResetEventNodeFlagScrub ();
            timePoint = 0;
            t = timePoint;
            isPlaying = true;
            if (isPaused) {
                if (a_src.clip != null) {
                    a_src.UnPause();
                } else if (hasVideo () && localVP != null) {
                    localVP.Play ();
                }
                isPaused = false;
            } else {
                if (a_src.clip != null) {
                    Debug.Log ("[ Playing Timeline Audio ]");
                    a_src.Play ();
                } else if (hasVideo () && localVP != null) {
                    Debug.Log ("[ Playing Timeline Video ]");
                    ToggleVideoICO (false);
                    localVP.Play ();
                }
            }
        }

        /// <summary>
        /// Seconds at the scrubber position, using the same source priority as UpdateClipScrub,
        /// except that video is used whenever localVP exists, prepared or not.
        /// </summary>
        void GetTimeSnap () {
            if (a_src.clip != null) {
                timeSnap = a_src.clip.length * s_Scrubber.value;
            } else if (hasVideo () && localVP != null) {
                timeSnap = GetVideoDuration () * s_Scrubber.value;
            } else {
                timeSnap = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].SlideDuration * s_Scrubber.value;
            }
        }

        /// <summary>
        /// Rewinds audio and video to 0 and clears every node's display flag. It then recreates the
        /// scrubber, so playback starts over on the next play.
        /// </summary>
        public void StopClip () {
            if (a_src.clip != null) {
                a_src.Stop ();
                a_src.time = 0;
            }
            if (hasVideo () && localVP != null) {
                localVP.Stop ();
                localVP.time = 0;
                ToggleVideoICO (true);
            }
            isPaused = false;
            s_Scrubber.value = 0;
            isPlaying = false;
            t = 0;
            DisplayDebugEvent ("Clip has stopped no event node data");
            ResetEventNodeFlags ();
            GetTimeSnap ();

            InitScrubber ();
        }

        /// <summary>
        /// Same time sum that CheckEventNode uses, logged for debugging.
        /// </summary>
        float GetTimePos () {
            float tPos = t + timePoint;
            Debug.Log ("TIME POS: " + tPos);
            return tPos;
        }

        void ResetEventNodeFlags () {
            foreach (CourseSlideEventNode c in FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode) {
                c.eventDisplayed = false;
            }
        }

        /// <summary>
        /// For example, pausing at 20 s gives timeSnap 20. On the next play, nodes at 20 s and 35 s
        /// have their flags cleared and show again, while a node at 10 s keeps its flag.
        /// </summary>
        void ResetEventNodeFlagScrub () {
            // For time scrubbing - we need to make sure that after we have played a slide, this event node will repeat the node data over again.
            foreach (CourseSlideEventNode c in FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode) {
                if (c._timePos >= timeSnap) { // Only want to reset the nodes starting from present snapshot position to the remainder of the timeline.
                    Debug.Log ("Time Snapshop: " + timeSnap + "   Time Position Event Marker: " + c._timePos);
                    c.eventDisplayed = false;
                }
            }
        }

        /// <summary>
        /// Takes the time snapshot before pausing, so the next play replays only nodes from this
        /// point onward.
        /// </summary>
        public void PauseClip () {
            GetTimeSnap ();
            if (a_src.clip != null) {
                a_src.Pause ();
            } else if (hasVideo () && localVP != null) {
                localVP.Pause ();
            }
            isPaused = true;
            isPlaying = false;
        }

        // WE SET THE CONTENT AT THE INIT : FIRST TIME LOAD
        public void SetSlideContent () {
            Debug.Log ("SET SLIDE CONTENT: MODULE: " + editingModuleID + " SLIDE: " + editingSlideID + " NODE: " + ActiveNode);
            slide.AddElements (editingModuleID, editingSlideID, ActiveNode);
        }

        // WE DISPLAY THE CONTENT ON THE SLIDE DURING NODE EXECUTION!
        public void DisplaySlideContent (int nodeID) {
            Debug.Log ("<color=lime>DISPLAYED ELEMENT CONTENT FOR NODE </color>  /  ID: " + nodeID);

            // Closes dialog 10 first. Id −1 (time before the first node) is rejected. Otherwise
            // ActiveNodeData runs, and then the node whose id matches is added to the canvas.
            ViewController.vc.CloseDialogView (10);

            if (nodeID == -1) {
                Debug.LogWarning ("Index Error: We do not have a -1 NODE");
                return;
            }

            FileManager.fm.GetComponent<SlideElementsController> ().ActiveNodeData ();

            foreach (CourseSlideEventNode c in FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode) {
                if (c._EventID == nodeID) {
                    Debug.Log ("<color=magenta>ADDING SLIDE ELEMENT OF - EVENT ID</color> : " + c._EventID + "   " + c._timePos);
                    slide.AddElements (editingModuleID, editingSlideID, nodeID);
                }
            }
        }

        public void UpdateEventNode () {
            DisplaySlideContent (ActiveNode);
        }

        /// <summary>
        /// Nodes are sorted by time, so counting the nodes reached and subtracting one gives the
        /// last node at or before tPos. For example, with nodes at 0, 5 and 12 s and t = 7,
        /// spawnIndex ends at 1. With t = 3 it ends at 0, and before the first node it stays −1.
        /// </summary>
        void CheckEventNode (float t) {
            float tPos = t + timePoint;

            int spawnIndex = -1;
            foreach (CourseSlideEventNode c in FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode) {
                if (tPos >= c._timePos) {
                    spawnIndex++;
                } else if (tPos < c._timePos) {
                    break;
                }
            }

            // Apply the node ID to the running total - meaning we will need to keep track of this active node to determine which clip must be displayed.
            ActiveNode = spawnIndex;

            for (int i = 0; i < FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode.Count; i++) {
                // Clearing every other node's flag means that returning to a node after visiting
                // another shows its content again, while staying on one node shows it only once.
                if (i != ActiveNode) {
                    FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[i].eventDisplayed = false;
                }
            }

            DisplayDebugEvent ("[ NODE Executed ] :  ID - " + ActiveNode);
            if (ActiveNode < 0) {
                return;
            }
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[ActiveNode].eventDisplayed == false) {
                FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].CourseSlideEventNode[ActiveNode].eventDisplayed = true;
                DisplaySlideContent (ActiveNode);
                Debug.Log ("<color=lime>CURRENT:</color> " + spawnIndex);
            }
        }

        //Bresenham line algorithm
        void DrawLine (Texture2D tex, int x0, int y0, int x1, int y1, Color col) {
            int dy = y1 - y0;
            int dx = x1 - x0;
            int stepx, stepy;

            if (dy < 0) {
                dy = -dy; stepy = -1;
            } else {
                stepy = 1;
            }
            if (dx < 0) {
                dx = -dx; stepx = -1;
            } else {
                stepx = 1;
            }
            // Both deltas are doubled so the error term, which starts at dy − dx/2 or dx − dy/2,
            // stays a whole number.
            dy <<= 1;
            dx <<= 1;

            float fraction = 0;

            tex.SetPixel (x0, y0, col);
            if (dx > dy) {
                fraction = dy - (dx >> 1);
                // Steps along the longer axis and stops one pixel short of the end point.
                // GetWaveData has already plotted each end point with SetPixel.
                while (Mathf.Abs (x0 - x1) > 1) {
                    if (fraction >= 0) {
                        y0 += stepy;
                        fraction -= dx;
                    }
                    x0 += stepx;
                    fraction += dy;
                    tex.SetPixel (x0, y0, col);
                }
            } else {
                fraction = dx - (dy >> 1);
                while (Mathf.Abs (y0 - y1) > 1) {
                    if (fraction >= 0) {
                        x0 += stepx;
                        fraction -= dy;
                    }
                    y0 += stepy;
                    fraction += dx;
                    tex.SetPixel (x0, y0, col);
                }
            }
        }

        void Update () {
            // Input is handled only while the timeline panel is open. Delete removes the selected
            // marker, and Ctrl+D, Ctrl+C and Ctrl+V duplicate, copy and paste it.
            if (!ViewController.vc.getUIPanel (3).activeSelf) { return; }
            if (Input.GetKeyUp (KeyCode.Delete)) {
                DeleteEventMarkerNode ();
            }
            // DUPLICATE SELECTED NODE
            if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl)) {
                if (Input.GetKeyDown (KeyCode.D)) {
                    DuplicateEventMarkerNode ();
                }
            }

            // COPY SELECTED NODE
            if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl)) {
                if (Input.GetKeyDown (KeyCode.C)) {
                    CopyEventMarkerNode ();
                }
            }

            // PASTE SELECTED NODE
            if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl)) {
                if (Input.GetKeyDown (KeyCode.V)) {
                    PasteEventMarkerNode ();
                }
            }
            
            // Space toggles playback unless dialog 8, 9, 10 or 11 is open. A pause before the end
            // resumes, a clip playing with the scrubber exactly at 1 restarts, a stopped clip
            // plays, and a playing clip pauses.
            if (Input.GetKeyUp (KeyCode.Space)) {
                if (ViewController.vc.getUIPanel (8).activeSelf == true) {
                    return;
                }

                if (ViewController.vc.getUIPanel (11).activeSelf == true) {
                    return;
                }

                if (ViewController.vc.getUIPanel (10).activeSelf == true) {
                    return;
                }

                if (ViewController.vc.getUIPanel (9).activeSelf == true) {
                    return;
                }

                if (isPaused && s_Scrubber.value < 1) {
                    ResumeClip ();
                } else if (isPlaying && s_Scrubber.value == 1) {
                    // if the timeline is at the end of the clip -> We want to restart the timeline :D
                    PlayClip ();
                } else if (!isPlaying) {
                    PlayClip ();
                } else if (isPlaying) {
                    PauseClip ();
                }
            }
            if (isPlaying) {
                t += Time.deltaTime;

                if (a_src.clip != null) {
                    // The scrubber follows the audio. For example, 30 s into a 120 s clip gives
                    // 0.25. Negative values are clamped to 0.
                    float s = a_src.time / a_src.clip.length;
                    if (s < 0) {
                        s = 0;
                    }
                    s_Scrubber.value = s;
                    t = currentTimeMarker;
                } else if (hasVideo () && localVP != null) {
                    float v = (float)localVP.time / GetVideoDuration ();
                    if (v < 0) {
                        v = 0;
                    }
                    s_Scrubber.value = v;
                    t = currentTimeMarker;
                    // The video branch returns here, so the CheckEventNode call at the end of this
                    // block does not run for video.
                    return;
                } else {
                    // With only a typed duration, t itself is the clock. For example, t = 15 on a
                    // 60 s slide gives a scrubber value of 0.25. The duration is read from the
                    // module at SlideController.currentModuleIndex.
                    currentTimeMarker = t;

                    float tof = currentTimeMarker / FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController> ().currentModuleIndex].ModuleSlides[editingSlideID].SlideDuration;
                    if (tof < 0) {
                        tof = 0;
                    }
                    s_Scrubber.value = tof;
                    t = currentTimeMarker;
                }
                CheckEventNode (t);
            }
        }


        #region question selector
        /// <summary>
        /// A test question takes precedence over a final test. When the slide is neither, both are
        /// switched off. The question id, percentage fields, toggles and question counts are then
        /// loaded from the slide's settings.
        /// </summary>
        void InitTestData () {
            var settings = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings;
            if (settings.isTestQuestion) {
                ToggleTestQuestionBtn (true);
            } else if (settings.isFinalTest) {
                ToggleFinalTestBtn (true);
            } else {
                ToggleTestQuestionBtn (false);
                ToggleFinalTestBtn (false);
            }

            SetQuestionID (settings.QuestionID);
            testQuestionPercentRequired.text = settings.ScorePercentageRequirement.ToString ();
            testPreTestPercentRequired.text = settings.PreTestScorePercentageRequirement.ToString ();

            UpdateFinalTestToggles ();
            GetQuestionStats (settings.isUsingAllQuestions);

            Debug.Log ("[ TEST SETTINGS LOADED ]");
        }

        /// <summary>
        /// Sets the animator states from the stored flags and re-clamps the stored question count.
        /// The pre-test percentage field is editable only while pre-test is on.
        /// </summary>
        public void UpdateFinalTestToggles () {
            var settings = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings;
            if (settings.isUsingAllQuestions) {
                allQuestionToggleAnim.SetTrigger("enabled");
            } else {
                allQuestionToggleAnim.SetTrigger("disabled");
            }

            UpdateFinalTestQuestionCount(settings.QuestionCount.ToString());

            if (settings.isPreTest) {
                preTestToggleAnim.SetTrigger("enabled");
                testPreTestPercentRequired.interactable = true;
            } else {
                preTestToggleAnim.SetTrigger("disabled");
                testPreTestPercentRequired.interactable = false;
            }
        }

        /// <summary>
        /// Resets the preview and details, then rebuilds the list from the test module at the same
        /// index as the course module being edited. Each row is told the current assignment and
        /// whether any slide in this module already uses the question.
        /// </summary>
        public void SelectQuestionBtn() {
            testQuestionPreviewImage.enabled = false;
            browsingModuleForQuestion.text = "Currently Browsing Test Module ( " + editingModuleID + " )";
            selectedQuestionDetailsText.text = "";
            confirmQuestionButton.SetActive(false);
            questionSelectionPanel.SetActive(true);
            foreach(Transform child in questionSelectorHolder) {
                Destroy(child.gameObject);
            }
            if (FileManager.fm.dataSet.courseTestModule.Count > editingModuleID && FileManager.fm.dataSet.courseTestModule[editingModuleID].CourseTestItem.Count > 0) {
                foreach (var t in FileManager.fm.dataSet.courseTestModule[editingModuleID].CourseTestItem) {
                    GameObject item = Instantiate(questionSelectorItem);
                    item.transform.SetParent(questionSelectorHolder);
                    item.transform.localScale = new Vector3(1f, 1f, 1f);
                    item.GetComponent<TestQuestionSelectorItem>().SetData(t.TestItemName, t.TestItemID, FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.QuestionID, GetUsedQuestion(t.TestItemID));
                }
                questionAvailableObj.SetActive(false);
            }
            // Unity removes destroyed children only at the end of the frame, so the empty check is
            // delayed until the old rows are gone.
            Invoke("CheckQuestionContainer", .05f);
        }

        /// <summary>
        /// True when any slide in this module, the current one included, is assigned this question
        /// id.
        /// </summary>
        private bool GetUsedQuestion(int TestItemID) {
            foreach (var slide in FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides) {
                if (slide.courseModuleSlideTestSettings.QuestionID == TestItemID) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Joins the SlideID of every slide in the module using the question, for example "2, 5".
        /// It returns "NONE" when none does.
        /// </summary>
        private string GetUsedQuestionSlideIndex(int TestItemID, int ModuleID) {
            List<string> usedModuleSlideIndexList = new List<string>();
            foreach (var slide in FileManager.fm.dataSet.courseModule[ModuleID].ModuleSlides) {
                if (slide.courseModuleSlideTestSettings.QuestionID == TestItemID) {
                    usedModuleSlideIndexList.Add(slide.SlideID.ToString());
                }
            }
            string usedModuleSlideIndex = String.Join(", ", usedModuleSlideIndexList.ToArray());
            if (String.IsNullOrEmpty(usedModuleSlideIndex)) {
                return "NONE";
            }
            return usedModuleSlideIndex;
        }

        void CheckQuestionContainer () {
            if (questionSelectorHolder.childCount == 0) {
                questionAvailableObj.SetActive(true);
            }
        }

        /// <summary>
        /// Shows the id counted from 1, so id 0 displays as question 1. An id of −1 means none is
        /// assigned.
        /// </summary>
        void SetQuestionID (int ID) {
            if (ID == -1) {
                testQuestionIDTxt.text = "No Review Question Assigned";
                return;
            }
            testQuestionIDTxt.text = "Assigned Review Question: " + (ID + 1).ToString ();
        }

        /// <summary>
        /// Stores the picked question, which may be −1 to clear it, closes the picker and resets
        /// the pick.
        /// </summary>
        public void ConfirmQuestionSelectedBtn () {
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.QuestionID = tempQuestionSelected;
            SetQuestionID(tempQuestionSelected);
            CloseSelectQuestion();
            tempQuestionSelected = -1;
        }

        /// <summary>
        /// The confirm button and details appear only for a real pick (id 0 or more). questionID is
        /// used as the index into the module's CourseTestItem list. The preview is shown only when
        /// that item has an image path.
        /// </summary>
        public void UpdateSelectedQuestion(int questionID) {
            if (questionID >= 0) {
                confirmQuestionButton.SetActive(true);
            } else {
                confirmQuestionButton.SetActive(false);
            }
            selectedQuestionDetailsText.text = questionID >= 0 ? GetQuestionDetails(questionID) : "";

            if (questionID >= 0 && FileManager.fm.dataSet.courseTestModule[editingModuleID].CourseTestItem[questionID].QuestionImage != "" ) {
                testQuestionPreviewImage.enabled = true;
                testQuestionPreviewImage.texture = FileManager.fm.GetImageFromPath(FileManager.fm.dataSet.courseTestModule[editingModuleID].CourseTestItem[questionID].QuestionImage);
            } else {
                testQuestionPreviewImage.enabled = false;
            }

            tempQuestionSelected = questionID;
        }

        /// <summary>
        /// Builds a multi-line summary of the question. If several answers are flagged correct, the
        /// last one is reported.
        /// </summary>
        private string GetQuestionDetails(int questionID) {
            CourseTestItem ct = FileManager.fm.dataSet.courseTestModule[editingModuleID].CourseTestItem[questionID];
            string questionName = ct.TestItemName;
            string questionIDString = (ct.TestItemID + 1).ToString();
            string question = ct.Question;
            string isMandatory = ct.isMandatory.ToString();
            string usedModuleSlideIndex = GetUsedQuestionSlideIndex(questionID, editingModuleID); // our current Module selected, need to pass that through to make sure its the same moduleID.
            string bundleLocation = ct.CustomTestItemBundleLocation;
            if (String.IsNullOrEmpty(bundleLocation)) {
                bundleLocation = "NONE";
            }
            string correctResponse = ct.CorrectResponse;
            string incorrectResponse = ct.IncorrectResponse;
            List<string> answers = new List<string>();
            foreach (var a in FileManager.fm.dataSet.courseTestModule[editingModuleID].CourseTestItem[questionID].CourseTestItemAnswer) {
                answers.Add(a.Answer);
            }
            string answersString = String.Join(", ", answers.ToArray());
            string correctAnswerDetails = "";
            foreach (var a in FileManager.fm.dataSet.courseTestModule[editingModuleID].CourseTestItem[questionID].CourseTestItemAnswer) {
                if (a.CorrectAnswer) {
                    correctAnswerDetails = a.AnswerID.ToString() + " " + a.Answer;
                }
            }
            string consoleOut = "Question Item Name: " + questionName +
                                "\nQuestion ID: " + questionIDString +
                                "\nQuestion: " + question +
                                "\nAnswers: " + answersString +
                                "\nMandatory: " + isMandatory +
                                "\nBundle Location: " + bundleLocation +
                                "\nCorrect Response: " + correctResponse +
                                "\nIncorrect Response: " + incorrectResponse + 
                                "\nCorrect Answer: " + correctAnswerDetails + 
                                "\n\nAssigned to Slides: " + usedModuleSlideIndex;

            return consoleOut;
        }

        public void CloseSelectQuestion() {
            questionSelectionPanel.SetActive(false);
        }


        /// <summary>
        /// Flips between counting every test module and counting only this module, then refreshes
        /// the stats and re-clamps the typed count against the new range.
        /// </summary>
        public void UpdateUseAllQuestionsToggle () {
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isUsingAllQuestions) {
                allQuestionToggleAnim.SetTrigger("disabled");
                FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isUsingAllQuestions = false;
                GetQuestionStats(false);
                UpdateFinalTestQuestionCount(testQuestionCount.text);
            } else {
                allQuestionToggleAnim.SetTrigger("enabled");
                FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isUsingAllQuestions = true;
                GetQuestionStats(true);
                UpdateFinalTestQuestionCount(testQuestionCount.text);
            }
        }

        public void UpdatePreTestToggle () {
            // If the test is enabled, we want to disable the Q&A Before the slide, if the test is disabled, we want to enable it :)
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isPreTest) {
                preTestToggleAnim.SetTrigger("disabled");
                FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isPreTest = false;
                testPreTestPercentRequired.interactable = false;
                // We only need one module available to run a pre test index tally for that module
                FileManager.fm.dataSet.courseModule[editingModuleID].PreTestAvailable = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides.Exists(s => s.courseModuleSlideTestSettings.isPreTest);
            } else {
                preTestToggleAnim.SetTrigger("enabled");
                FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isPreTest = true;
                // Turning pre-test on also sets the final-test percentage to 100, in the field and
                // in the stored setting.
                testQuestionPercentRequired.text = "100";
                UpdateFinalTestPercentRequirement("100");
                testPreTestPercentRequired.interactable = true;
                // We only need one module available to run a pre test index tally for that module
                FileManager.fm.dataSet.courseModule[editingModuleID].PreTestAvailable = true;
            }
        }
        
        public void UpdateFinalTestQuestionCount(string val) { // the display of how many questions will be displayed in the drop down list
            int i;
            // Clamped to the range from the mandatory count to the total count. For example, with
            // 12 questions of which 3 are mandatory, "20" becomes 12 and "1" becomes 3;
            // non-numeric text parses to 0 and becomes 3.
            int.TryParse(val, out i);
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isUsingAllQuestions) {
                // if we are accessing all the questions, we need to set it to be the counter of ALL QUESTIONS.. witl least being the ALL MANDATORY QUESTION COUNT
                if (i > GetAllQuestionCount(false)) {
                    i = GetAllQuestionCount(false);
                } else if (i < GetAllQuestionCount(true)) {
                    i = GetAllQuestionCount(true);
                }
            } else {
                if (i > GetQuestionCount(false)) {
                    i = GetQuestionCount(false);
                } else if (i < GetQuestionCount(true)) {
                    i = GetQuestionCount(true);
                }
            }
           
            testQuestionCount.text = i.ToString();
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.QuestionCount = i;
        }

        /// <summary>
        /// Counts questions across every test module, returning the mandatory count or the total.
        /// </summary>
        private int GetAllQuestionCount(bool getMandatory) {
            int questionCount = 0;
            int mandatoryCount = 0;
            if (FileManager.fm.dataSet.courseTestModule.Count > 0) {
                Debug.Log("We have question in the counter?");
                for (int i = 0; i < FileManager.fm.dataSet.courseTestModule.Count; i++) {
                    for (int j = 0; j < FileManager.fm.dataSet.courseTestModule[i].CourseTestItem.Count; j++) {
                        if (FileManager.fm.dataSet.courseTestModule[i].CourseTestItem.Count <= 0) {
                            break;
                        }
                        questionCount++;
                        if (FileManager.fm.dataSet.courseTestModule[i].CourseTestItem[j].isMandatory) {
                            mandatoryCount++;
                        }
                    }
                }
            }
            if (getMandatory) {
                return mandatoryCount;
            } else {
                return questionCount;
            }
        }

        /// <summary>
        /// Counts only the test module at editingModuleID, giving 0 when that module does not
        /// exist.
        /// </summary>
        private int GetQuestionCount(bool getMandatory) {
            int questionCount = 0;
            int mandatoryCount = 0;

            if (FileManager.fm.dataSet.courseTestModule.Count > editingModuleID) {
                Debug.Log("We have question in the counter?");
                for (int i = 0; i < FileManager.fm.dataSet.courseTestModule[editingModuleID].CourseTestItem.Count; i++) {
                    if (FileManager.fm.dataSet.courseTestModule[editingModuleID].CourseTestItem.Count <= 0) {
                        break;
                    }
                    questionCount++;
                    if (FileManager.fm.dataSet.courseTestModule[editingModuleID].CourseTestItem[i].isMandatory) {
                        mandatoryCount++;
                    }
                }
            }
            if (getMandatory) {
                return mandatoryCount;
            } else {
                return questionCount;
            }
        }

        /// <summary>
        /// Fills the total and mandatory labels and the fill graph. For example, 3 mandatory of 12
        /// gives fillAmount 0.25; either count being 0 gives an empty graph.
        /// </summary>
        private void GetQuestionStats(bool GetAllQuestion) {
            int questionCount = 0;
            int mandatoryCount = 0;

            if (FileManager.fm.dataSet.courseTestModule.Count > 0) {
                if (GetAllQuestion) {
                    for (int i = 0; i < FileManager.fm.dataSet.courseTestModule.Count; i++) {
                        for (int j = 0; j < FileManager.fm.dataSet.courseTestModule[i].CourseTestItem.Count; j++) {
                            if (FileManager.fm.dataSet.courseTestModule[i].CourseTestItem.Count <= 0) {
                                break;
                            }
                            questionCount++;
                            if (FileManager.fm.dataSet.courseTestModule[i].CourseTestItem[j].isMandatory) {
                                mandatoryCount++;
                            }
                        }
                    }
                } else if (FileManager.fm.dataSet.courseTestModule.Count > editingModuleID) {
                    for (int i = 0; i < FileManager.fm.dataSet.courseTestModule[editingModuleID].CourseTestItem.Count; i++) {
                        questionCount++;
                        if (FileManager.fm.dataSet.courseTestModule[editingModuleID].CourseTestItem[i].isMandatory) {
                            mandatoryCount++;
                        }
                    }
                }
            }

            standardQuestionCountText.text = "[ " + questionCount + " ]  Total Questions";
            mandatoryQuestionCountText.text = "[ " + mandatoryCount + " ]  Mandatory Questions";

            if (mandatoryCount == 0 || questionCount == 0) {
                mandatoryGraph.fillAmount = 0;
            } else {
                mandatoryGraph.fillAmount = (float)mandatoryCount / (float)questionCount;
            }
        }

        /// <summary>
        /// Values above 100 become 100 and non-numeric text becomes 0. The result is written back
        /// to the field and stored.
        /// </summary>
        public void UpdatePreTestPercentRequirement(string val) {
            int i;
            int.TryParse(val, out i);

            if (i > 100) {
                i = 100;
            }
            testPreTestPercentRequired.text = i.ToString();
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.PreTestScorePercentageRequirement = i;
        }

        /// <summary>
        /// Same clamping as the pre-test percentage, applied to the final-test score requirement.
        /// </summary>
        public void UpdateFinalTestPercentRequirement(string val) {
            int i;
            int.TryParse(val, out i);

            if (i > 100) {
                i = 100;
            }

            testQuestionPercentRequired.text = i.ToString();
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.ScorePercentageRequirement = i;
        }
        
        /// <summary>
        /// A slide is either a test question or a final test: this always clears isFinalTest.
        /// Turning it on hides testQuestionActiveObj and shows testFinalTestActiveObj.
        /// </summary>
        public void ToggleTestQuestionBtn (bool active) {
            if (active) {
                TestQuestion (false);
                TestFinalTest (true);
                testQuestionTitle.color = tqActive;
                testFinalTestTitle.color = tqDeactive;
                testQuestionToggle.isOn = true;
                testFinalTestToggle.isOn = false;
                tqOverridenObj.SetActive (true);
            } else {
                TestQuestion (true);
                testQuestionToggle.isOn = false;
                testQuestionTitle.color = tqDeactive;
                tqOverridenObj.SetActive (false);
            }
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isTestQuestion = active;
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isFinalTest = false;
        }

        public void ToggleFinalTestBtn (bool active) {
            if (active) {
                // Only one final test per module is allowed. If another slide already holds it,
                // the toggle is switched back off and nothing is stored.
                if (hasFinalTest () && FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isFinalTest == false) {
                    testFinalTestToggle.isOn = false;
                    return;
                }
                TestQuestion (true);
                TestFinalTest (false);
                testQuestionTitle.color = tqDeactive;
                testFinalTestTitle.color = tqActive;
                testQuestionToggle.isOn = false;
                testFinalTestToggle.isOn = true;
                tqOverridenObj.SetActive (true);
            } else {
                TestFinalTest (true);
                testFinalTestToggle.isOn = false;
                testFinalTestTitle.color = tqDeactive;
                // When the module has a final test and this slide is a test question, this returns
                // before the stored flags are written, leaving them and the overridden marker as
                // they were.
                if (hasFinalTest () && FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isTestQuestion == true) {
                    return;
                }
                tqOverridenObj.SetActive (false);
            }
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isTestQuestion = false;
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideTestSettings.isFinalTest = active;
        }

        bool hasFinalTest () {
            // Loop through the slides of this module to see if any of them is a final test.
            foreach (CourseModuleSlide c in FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides) {
                // The current slide counts too, which is why ToggleFinalTestBtn also checks this
                // slide's own flag.
                if (c.courseModuleSlideTestSettings.isFinalTest) {
                    return true;
                }
            }
            return false;
        }

        void TestQuestion (bool x) {
            testQuestionActiveObj.SetActive (x);
        }

        void TestFinalTest (bool x) {
            testFinalTestActiveObj.SetActive (x);
        }
        #endregion

        #region BUNDLE CONFIG SETTINGS
        /// <summary>
        /// Opens the bundle picker with no pending asset name, no platform highlighted and the list
        /// emptied.
        /// </summary>
        public void EnableBundleSettingsButton () {
            temporaryBundleAssetName = "";
            ToggleBundleItemSelector (true);
            InitBundleView ();
        }

        void InitBundleView () {
            foreach (Transform child in assetBundleItemHolder) {
                Destroy (child.gameObject);
            }
            activeImg_windows.enabled = false;
            activeImg_mac.enabled = false;
            activeImg_ios.enabled = false;
            activeImg_android.enabled = false;
            noPlatformSelectedObj.SetActive (true);

            UpdateBundleAssigned ();
        }

        /// <summary>
        /// Assumes the slide has four bundle entries and marks each platform that has a manifest
        /// path.
        /// </summary>
        void UpdateBundleAssigned () {
            assignedImg_windows.enabled = false;
            assignedImg_mac.enabled = false;
            assignedImg_ios.enabled = false;
            assignedImg_android.enabled = false;

            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[0].SlideBundleString != "") {
                assignedImg_windows.enabled = true;
            }
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[1].SlideBundleString != "") {
                assignedImg_mac.enabled = true;
            }
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[2].SlideBundleString != "") {
                assignedImg_ios.enabled = true;
            }
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[3].SlideBundleString != "") {
                assignedImg_android.enabled = true;
            }
        }

        /// <summary>
        /// currentPlatformID must be set before SetPlatformSelection, because InitPlatformBundle
        /// reads the field rather than its argument. The pending asset name is cleared, so confirm
        /// stays disabled until a new asset is picked.
        /// </summary>
        public void SelectBundlePlatform (int platformID) {
            noPlatformSelectedObj.SetActive (false);
            currentPlatformID = platformID;
            SetPlatformSelection (platformID);
            ClearBundleTempItemName ();
            CanConfirmBundleAssetSelection ();
        }

        void SetPlatformSelection (int pID) {
            activeImg_windows.enabled = false;
            activeImg_mac.enabled = false;
            activeImg_ios.enabled = false;
            activeImg_android.enabled = false;
            switch (pID) {
                case 0:
                activeImg_windows.enabled = true;
                break;
                case 1: activeImg_mac.enabled = true; break;
                case 2: activeImg_ios.enabled = true; break;
                case 3: activeImg_android.enabled = true; break;
            }
            InitPlatformBundle (pID);
        }

        /// <summary>
        /// With a manifest path, the lock panel is hidden and the bundle's asset names are listed.
        /// Without one, the lock panel covers the list.
        /// </summary>
        void InitPlatformBundle (int ID) {
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[currentPlatformID].SlideBundleString != "") {
                assetBundleLocationText.text = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[currentPlatformID].SlideBundleString;
                assetBundleLockPanel.SetActive (false);
                PopulateAssetBundleItems ();
                clearBundleButton.SetActive (true);
            } else {
                assetBundleLocationText.text = "No Manifest File Assigned";
                clearBundleButton.SetActive (false);
                assetBundleLockPanel.SetActive (true);
            }
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[currentPlatformID].SlideBundleAssetNameString != "") {
                assetBundleItemLNameText.text = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[currentPlatformID].SlideBundleAssetNameString;
            } else {
                assetBundleItemLNameText.text = "No Asset Assigned";
            }
        }

        public void SelectAssetBundleButton () {
            // The path from the dialog is stored even when empty. Only a non-empty path updates
            // the label and lists the bundle's assets.
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[currentPlatformID].SlideBundleString = FileManager.fm.OpenBundlePath ();
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[currentPlatformID].SlideBundleString != "") {
                assetBundleLocationText.text = FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[currentPlatformID].SlideBundleString;
                InitPlatformBundle (currentPlatformID);
            }
        }

        void ToggleBundleAssetSelection (bool x) {
            if (x) {
                assetBundleLockPanel.SetActive (false);
            } else {
                assetBundleLockPanel.SetActive (true);
            }
            UpdateBundleOverride ();
        }

        void UpdateBundleOverride () {
        }

        /// <summary>
        /// Clears both the manifest path and the asset name for the current platform, relocks the
        /// list, and refreshes the platform icons and the assigned marks.
        /// </summary>
        public void ClearAssetBundleButton () {
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[currentPlatformID].SlideBundleString = "";
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[currentPlatformID].SlideBundleAssetNameString = "";
            assetBundleLocationText.text = "No Manifest File Assigned";
            assetBundleItemLNameText.text = "No Asset Assigned";
            clearBundleButton.SetActive (false);
            ToggleBundleAssetSelection (false);
            InitBundleData ();
            UpdateBundleAssigned ();
        }

        /// <summary>
        /// Each platform icon is dimmed to alpha 0.1 unless that platform has a manifest path. The
        /// override marker shows when any platform has one.
        /// </summary>
        void InitBundleData () {
            assetBundleOverrideObj.SetActive (false);
            b_ico_windows.color = new Color (1f, 1f, 1f, 0.1f);
            b_ico_mac.color = new Color (1f, 1f, 1f, 0.1f);
            b_ico_ios.color = new Color (1f, 1f, 1f, 0.1f);
            b_ico_android.color = new Color (1f, 1f, 1f, 0.1f);
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[0].SlideBundleString != "") {
                assetBundleOverrideObj.SetActive (true);
                b_ico_windows.color = new Color (1f, 1f, 1f, 1f);
            }
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[1].SlideBundleString != "") {
                assetBundleOverrideObj.SetActive (true);
                b_ico_mac.color = new Color (1f, 1f, 1f, 1f);
            }
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[2].SlideBundleString != "") {
                assetBundleOverrideObj.SetActive (true);
                b_ico_ios.color = new Color (1f, 1f, 1f, 1f);
            }
            if (FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[3].SlideBundleString != "") {
                assetBundleOverrideObj.SetActive (true);
                b_ico_android.color = new Color (1f, 1f, 1f, 1f);
            }
        }

        /// <summary>
        /// Loads the bundle from disk just to list its asset names, giving each row an id counted
        /// from 1. Unload(true) releases the bundle afterwards, so a later LoadFromFile of the same
        /// file is not refused as already loaded.
        /// </summary>
        void PopulateAssetBundleItems () {
            foreach (Transform child in assetBundleItemHolder) {
                Destroy (child.gameObject);
            }
            string t = (FileManager.fm.projectSettings.PathLoaded + FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[currentPlatformID].SlideBundleString);
            AssetBundle ab = AssetBundle.LoadFromFile (t);

            Debug.Log (ab == null ? "Failed to Load Asset Bundle" : "<color=yellow>[Asset Bundle Information]</color> Bundle Name:" + ab.name + " Items: ");
            if (ab != null) {
                ab.GetAllAssetNames ();
                int sID = 0;
                foreach (string s in ab.GetAllAssetNames ()) {
                    sID++;
                    GameObject item = Instantiate (assetBundleSelectorItem);
                    item.transform.SetParent (assetBundleItemHolder);
                    item.transform.localScale = new Vector3 (1f, 1f, 1f);
                    item.GetComponent<BundleAssetSelectorItem> ().SetData (s, sID, s);

                    Debug.Log (s);
                }
                ab.Unload (true);
            }
            bundleAssetAvailableObj.SetActive (false);
            // The check is delayed for the same reason as CheckQuestionContainer: destroyed rows
            // leave only at the end of the frame.
            Invoke ("CheckAssetBundleContainer", .05f);
        }

        void CheckAssetBundleContainer () {
            if (assetBundleItemHolder.childCount == 0) {
                bundleAssetAvailableObj.SetActive (true);
            }
        }

        /// <summary>
        /// Writes the pending asset name to the current platform, even if it is empty, then clears
        /// it and refreshes the marks and icons.
        /// </summary>
        public void ConfirmBundleAssetItemButton () {
            FileManager.fm.dataSet.courseModule[editingModuleID].ModuleSlides[editingSlideID].courseModuleSlideBundleData[currentPlatformID].SlideBundleAssetNameString = temporaryBundleAssetName;
            assetBundleItemLNameText.text = temporaryBundleAssetName;
            ClearBundleTempItemName ();
            UpdateBundleAssigned ();

            InitBundleData ();
        }

        void ClearBundleTempItemName () {
            temporaryBundleAssetName = "";
        }

        /// <summary>
        /// Confirm is usable only when an asset name is pending; otherwise it is faded to 30%
        /// opacity.
        /// </summary>
        public void CanConfirmBundleAssetSelection () {
            if (string.IsNullOrEmpty (temporaryBundleAssetName)) {
                bundleConfirmButton.GetComponent<Button> ().interactable = false;
                bundleConfirmButton.GetComponent<CanvasGroup> ().alpha = 0.3f;
            } else {
                bundleConfirmButton.GetComponent<Button> ().interactable = true;
                bundleConfirmButton.GetComponent<CanvasGroup> ().alpha = 1f;
            }
        }

        public void ToggleBundleItemSelector (bool x) {
            assetBundleSelectionPanel.SetActive (x);
        }

        public void UpdateTempBundleAssetName (string s) {
            temporaryBundleAssetName = s;
            CanConfirmBundleAssetSelection ();
        }
        #endregion

        #region Debug
        public void DebugPanel () {
            if (debugPanelOpen) {
                debugPanel.SetActive (false);
                debugPanelOpen = false;
            } else {
                debugPanel.SetActive (true);
                debugPanelOpen = true;
            }
        }

        /// <summary>
        /// CheckEventNode and StopClip write their status lines here.
        /// </summary>
        void DisplayDebugEvent (string debugString) {
            debugPanelTxt.text = debugString;
        }
        #endregion
    }
