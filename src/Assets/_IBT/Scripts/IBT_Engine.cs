/*
 * Runs the training app's whole front end as one persistent MonoBehaviour. It sends login,
 * catalog, payment, course-login and lab requests through database.callWS, then Update polls the
 * Database's done flags every frame and reacts to each result: it fills userprofile, switches
 * views, shows errors or starts a course download. The dashboard, training records, course
 * browser, course details, profile and payment panels are each filled from userprofile or the
 * courses list. SetView switches panels by index into views, and SetNav wraps it with nav-button
 * state and per-section setup. On mobile builds, Awake points every desktop-named UI field at its
 * mobile twin, so the rest of the code uses only the desktop names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;

public class IBT_Engine : MonoBehaviour
{
    // IBT Engine that tracks performances, invokes teaching and
    // VR assets.

    public static IBT_Engine ibte;

    private Database database;

    /// <summary>
    /// Settings store for the saved-login credentials, the save-login flag and the streaming flag.
    /// Start points it at settings.xc under persistentDataPath before LoadAll, so no other settings
    /// call is valid before Start.
    /// </summary>
    SettingsController sc = new SettingsController();
    public QRCodeDecodeController qrcodedecodecontroller;
    public Camera qrDecodeCamera;

    private string internalStoragePath;
    private string downloadInstalledFolder = "/courses/";
    /// <summary>
    /// Start replaces this literal with FileManager's cache path. Image file names such as the
    /// user's ID plus ".jpg" are appended straight to it, both when images are cached at login and
    /// when they are deleted at logout.
    /// </summary>
    private string myIBTCache = "/myIBTCache/";

    /// <summary>
    /// InitCourse stores the course name here. Update reads it once the LoginToCourse call
    /// completes successfully and passes it to FileManager.DownloadCourseData.
    /// </summary>
    private string login_courseName = "";

    [Space(15), Header("Data Data Data!")]
    public UserProfile userprofile = new UserProfile();
    public List<Course> courses = new List<Course>();

    /// <summary>
    /// While true, FillLoginInfo submits the form at once. DebugLogoutConfirm clears it, so any
    /// later FillLoginInfo call only fills the fields. getQRResult submits by itself in that case.
    /// </summary>
    private bool autoLogin = true;

    /// <summary>
    /// True while Enter can submit the login form. Reset sets it, and DebugLogin clears it first,
    /// so a held key sends only one login request until the form is reset.
    /// </summary>
    private bool login = false;
    /// <summary>
    /// Set by LoginError so that Enter in Update means "retry" rather than "submit". BTN_LoginRetry
    /// clears it again.
    /// </summary>
    private bool loginError = false;
    public bool saveLogin;

    /// <summary>
    /// SetNav records the section being left in previousNav, and GoToPreviousNav returns to it.
    /// Only one step of history is kept.
    /// </summary>
    private int previousNav = 0;
    private int currentNav = 0;

    [Space(15), Header("------------------------------------------------")]
    [Space(15)]
    public List<Views> views = new List<Views>();

    [Space(15), Header("Pagination Bools")]
    public bool paginate;
    /// <summary>
    /// Page size used by Paginate. It must be above zero for the page count and the fill loop to be
    /// meaningful.
    /// </summary>
    public int coursesPerPage;
    public int totalCourses_B;
    public int noOfPages;
    private int currentPage;
    /// <summary>
    /// Index of the next page that NextPageLoad will show. NextPageLoad advances it after each
    /// load. IncIndex and DecIndex move it by hand, and PrevPageLoad reads it without changing it.
    /// </summary>
    public int pageIndex;
    private bool hasLoaded;
    /// <summary>
    /// Result of Paginate: a list of pages, each holding up to coursesPerPage courses, plus one
    /// trailing empty page.
    /// </summary>
    private List<List<Course>> paginatedCourses = new List<List<Course>>();

    public GameObject masterView;


    #region LAB REFERENCES

    [Space(15), Header("Company Logo Database")]
    public List<CompanyLogos> company_logos = new List<CompanyLogos>();

    [Space(15), Header("Header Navigation")]
    public Button B_Dashboard;
    public Button B_MyTraining;
    public Button B_BrowseCourses;
    public Button B_AccountProfile;
    public RawImage profileImage;
    public Text userWelcomeText;
    public Texture2D defaultProfileImage;
    public GameObject notifIcon;
    [Space(15), Header("IBT Login")]
    public InputField IF_username;
    public InputField IF_password;
    public Scrollbar loginSB;
    public GameObject statusView;
    public GameObject loadingLogin;
    public GameObject errorLogin;
    public Text errorLoginTitle;
    public Text errorLoginDesc;
    public Toggle saveLoginInfo;
    public GameObject qrPanel;
    public GameObject mainLoginPanel;
    public GameObject ibt_Login;
    public GameObject mobile_ibt_Login;

    [Space(15), Header("Dashboard")]
    public Button B_Dash_ViewAll;
    public Button B_Dash_ViewRecent;
    public Button B_Dash_ViewInSession;
    public Button B_Dash_ViewHideLegacy;
    public Button B_Dash_ViewRefresh;
    public Transform enrolledCourseContainer;
    public GameObject enrolledCourseItem;
    public InputField enrolledCourseSearch;
    public Text enrolledCourseCount;
    public Text completionPercent;
    public Text dash_welvozoID;
    public Image completion_progress_wheel;
    public Scrollbar dashSB;
    public Text fullname;
    public Text company;
    public RawImage welvozoQRID;
    public Text statusTitleDashboardFilter;
    public GameObject noEnrolledFilterFound;
    private int last_state;

    [Space(15), Header("My Training")]
    public Transform mytraining_container;
    public GameObject mytraining_record_item;
    public InputField mytraining_search;
    public Text mytraining_recordscount;
    public RawImage mytraining_qr;
    public Text mytraining_norcatid;
    public RawImage mytraining_profileimg;
    public Scrollbar mytrainingSB;
    public Button B_MT_ViewAll;
    public Button B_MT_ViewValid;
    public Text MT_fullname;
    public GameObject noRecordsAvailable;
    public Text MT_ViewTypeText;

    public GameObject mt_record_details_view;
    public Text mt_record_details_moduleCount;
    public Text mt_record_details_courseName;
    public Transform mt_record_details_container;
    public GameObject mt_record_details_object;
    public Image mt_record_details_score_counter;
    public Text mt_record_details_score_percent;
    public GameObject mt_record_details_downloadBtn;
    public GameObject mt_record_details_nodata;
    public Text mt_record_valid_until_field;

    [Space(15), Header("Browse Courses")]
    public Text courseCount;
    public Transform courseItemContainer;
    public GameObject courseItem;
    public Scrollbar coursesSB;
    public InputField courseSearch;
    public Button next_browse;
    public Button prev_browse;

    [Space(15), Header("Course Details")]
    public Text courseTitle;
    public Text courseSubtitle;
    public Text courseBody;
    public Text coursePrice;
    public Text coursePriceDetails;
    public RawImage courseDetailsImg;
    public GameObject purchaseBtn;
    public GameObject requestBtn;
    public GameObject callReplace;
    public GameObject courseModules;
    public Text courseModulesText;
    public GameObject courseValid;
    public Text courseValidText;
    public GameObject courseDuration;
    public Text courseDurationText;
    public Scrollbar courseDetailsSB;
    public string courseNameID;
    public GameObject priceDetails;

    [Space(15), Header("My Profile")]
    public InputField profile_firstname;
    public InputField profile_lastname;
    public InputField profile_email;
    public InputField profile_dateofbirth;
    public InputField profile_phonenumber;
    public InputField profile_username;
    public InputField profile_password;
    public GameObject clearConfirm;
    public RawImage profile_qr;
    public Text profile_welvozoID;
    public RawImage profile_image;
    public Scrollbar profileSB;
    public Text profileFullname;
    public GameObject noCompany;
    public Text companyName;
    public RawImage companyLogo;
    public Texture2D company_default_image;
    public Toggle streamingToggle;

    [Space(15), Header("Settings Page")]

    [Space(15), Header("Payment System")]
    public InputField cardholder_name;
    public InputField card_number;
    public InputField card_expiry_month;
    public InputField card_expiry_year;
    public InputField card_ccv;
    public GameObject payment_verify;
    public GameObject payment_error;
    public GameObject payment_success;
    public Text purchase_coursename;
    public Text purchase_course_cost;
    public Text purchase_course_cost_hst;
    public Text purchase_course_cost_total;
    public Text purchase_billing_address;
    public Text purchase_response_message;

    [SerializeField]
    private GameObject ibt_splash;
    public Texture2D defaultCourseImage;

    bool catalogEnabled = false;

    public GameObject mobile_masterView;


    [Space(15), Header("Mobile Header Navigation")]
    public Button mobile_B_Dashboard;
    public Button mobile_B_MyTraining;
    public Button mobile_B_BrowseCourses;
    public Button mobile_B_AccountProfile;
    public RawImage mobile_profileImage;
    public Text mobile_userWelcomeText;
    public Texture2D mobile_defaultProfileImage;
    [Space(15), Header("Mobile Login Assets")]
    public InputField mobile_IF_username;
    public InputField mobile_IF_password;
    public Scrollbar mobile_loginSB;
    public GameObject mobile_statusView;
    public GameObject mobile_loadingLogin;
    public GameObject mobile_errorLogin;
    public Text mobile_errorLoginTitle;
    public Text mobile_errorLoginDesc;
    public Toggle mobile_saveLoginInfo;
    
    [Space(15), Header("Mobile Dashboard")]
    public Button mobile_B_Dash_ViewAll;
    public Button mobile_B_Dash_ViewRecent;
    public Button mobile_B_Dash_ViewInSession;
    public Button mobile_B_Dash_ViewHideLegacy;
    public Button mobile_B_Dash_ViewRefresh;
    public Transform mobile_enrolledCourseContainer;
    public GameObject mobile_enrolledCourseItem;
    public InputField mobile_enrolledCourseSearch;
    public Text mobile_enrolledCourseCount;
    public Text mobile_completionPercent;
    public Text mobile_dash_welvozoID;
    public Image mobile_completion_progress_wheel;
    public Scrollbar mobile_dashSB;
    public Text mobile_fullname;
    public Text mobile_company;
    public RawImage mobile_welvozoQRID;
    public Text mobile_statusTitleDashboardFilter;
    public GameObject mobile_noEnrolledFilterFound;

    [Space(15), Header("Mobile My Training")]
    public Transform mobile_mytraining_container;
    public GameObject mobile_mytraining_record_item;
    public InputField mobile_mytraining_search;
    public Text mobile_mytraining_recordscount;
    public RawImage mobile_mytraining_qr;
    public Text mobile_mytraining_norcatid;
    public RawImage mobile_mytraining_profileimg;
    public Scrollbar mobile_mytrainingSB;
    public Button mobile_B_MT_ViewAll;
    public Button mobile_B_MT_ViewValid;
    public Text mobile_MT_fullname;
    public GameObject mobile_noRecordsAvailable;
    public Text mobile_MT_ViewTypeText;
    public GameObject mobile_mt_record_details_view;
    public Text mobile_mt_record_details_moduleCount;
    public Text mobile_mt_record_details_courseName;
    public Transform mobile_mt_record_details_container;
    public GameObject mobile_mt_record_details_object;
    public Image mobile_mt_record_details_score_counter;
    public Text mobile_mt_record_details_score_percent;
    public GameObject mobile_mt_record_details_downloadBtn;
    public GameObject mobile_mt_record_details_nodata;
    public Text mobile_mt_record_valid_until_field;


    [Space(15), Header("Mobile Course Browser")]
    public Text mobile_courseCount;
    public Transform mobile_courseItemContainer;
    public GameObject mobile_courseItem;
    public Scrollbar mobile_coursesSB;
    public InputField mobile_courseSearch;

    public Button mobile_next_browse;
    public Button mobile_prev_browse;

    [Space(15), Header("Mobile Course Details")]
    public Text mobile_courseTitle;
    public Text mobile_courseSubtitle;
    public Text mobile_courseBody;
    public Text mobile_coursePrice;
    public Text mobile_coursePriceDetails;
    public RawImage mobile_courseDetailsImg;
    public GameObject mobile_purchaseBtn;
    public GameObject mobile_requestBtn;
    public GameObject mobile_callReplace;
    public GameObject mobile_courseModules;
    public Text mobile_courseModulesText;
    public GameObject mobile_courseValid;
    public Text mobile_courseValidText;
    public GameObject mobile_courseDuration;
    public Text mobile_courseDurationText;
    public Scrollbar mobile_courseDetailsSB;
    public string mobile_courseNameID;
    public GameObject mobile_priceDetails;

    [Space(15), Header("Mobile Profile")]
    public InputField mobile_profile_firstname;
    public InputField mobile_profile_lastname;
    public InputField mobile_profile_email;
    public InputField mobile_profile_dateofbirth;
    public InputField mobile_profile_phonenumber;
    public InputField mobile_profile_username;
    public InputField mobile_profile_password;
    public RawImage mobile_profile_qr;
    public Text mobile_profile_welvozoID;
    public RawImage mobile_profile_image;
    public Scrollbar mobile_profileSB;
    public Text mobile_profileFullname;
    public GameObject mobile_noCompany;
    public Text mobile_companyName;
    public RawImage mobile_companyLogo;
    public Texture2D mobile_company_default_image;

    [Space(15), Header("Mobile Payment System")]
    public InputField mobile_cardholder_name;
    public InputField mobile_card_number;
    public InputField mobile_card_expiry_month;
    public InputField mobile_card_expiry_year;
    public InputField mobile_card_ccv;
    public GameObject mobile_payment_verify;
    public GameObject mobile_payment_error;
    public GameObject mobile_payment_success;
    public Text mobile_purchase_coursename;
    public Text mobile_purchase_course_cost;
    public Text mobile_purchase_course_cost_hst;
    public Text mobile_purchase_course_cost_total;
    public Text mobile_purchase_billing_address;
    public Text mobile_purchase_response_message;

    [SerializeField]
    private GameObject mobile_ibt_splash;
    public Texture2D mobile_defaultCourseImage;

    [Space(15), Header("Mobile References")]
    [Space(15), Header("------------------------------------------------")]
    [Space(15), Header("Mobile Views")]
    public List<Views> mobile_views = new List<Views>();

    [Space(15), Header("Company Logo Database")]
    public List<CompanyLogos> mobile_company_logos = new List<CompanyLogos>();

    [Header("QR and Barcode")] 
    public RawImage qrCodeContainer;
    public RawImage barCodeContainer;
    public GameObject codeView;
    public QRCodeEncodeController e_qrController;
    public Button qrCodeButton;
    public Button barCodeButton;
    
    #endregion
    /// <summary>
    /// Screen class decided by GetDeviceType from the physical diagonal and the aspect ratio.
    /// </summary>
    private enum DeviceType
    {
        Tablet,
        Phone
    }

    private DeviceType _deviceType;

    public Animator call_to_action_qr_object;

    public bool loginUpdate;
    public bool catalogUpdate;

    /// <summary>
    /// Mobile course-list windowing state. courseScrollRect is found once and gets its listener
    /// once. currentCourseIndex is the index in courses of the last item created.
    /// removedCourseIndex counts items dropped from the front. searchingCourses turns windowing off
    /// while search results are listed.
    /// </summary>
    private ScrollRect courseScrollRect;
    private int currentCourseIndex;
    private int removedCourseIndex;
    private float lastInitValue;
    private bool searchingCourses;

    /// <summary>
    /// Claims the singleton and keeps it across scene loads. On a mobile build it calls SetupMobile
    /// before any Start runs, so Start and every later method already see the mobile UI references.
    /// It then locks orientation to portrait; other builds get landscape.
    /// </summary>
    private void Awake()
    {
        if (ibte == null)
        {
            ibte = this;
            DontDestroyOnLoad(this);
        }
        else
            DestroyImmediate(this.gameObject);

        bool mobile = false;

        if (FileManager.fm.mobileBuild)
            mobile = true;

        // MOBILE //
        if (mobile)
        {
            SetupMobile();
            SetDeviceOrientation(true);
            FileManager.fm.mobileBuild = true;
        }
        else
            SetDeviceOrientation(false);

    }

    /// <summary>
    /// Sets the starting orientation and allows autorotation only within the chosen family.
    /// Portrait mode allows portrait and upside-down portrait, and landscape mode allows both
    /// landscape sides. This means the UI never rotates into the layout it was not built for.
    /// </summary>
    public void SetDeviceOrientation(bool portrait)
    {
        if (portrait)
        {
            Screen.orientation = ScreenOrientation.Portrait;
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.autorotateToPortraitUpsideDown = true;
            Screen.autorotateToPortrait = true;
        }
        else
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.autorotateToPortrait = false;
        }
    }

    /// <summary>
    /// Converts the pixel size to inches with Screen.dpi and applies Pythagoras. For example,
    /// 1536×2048 px at 264 dpi gives about 5.82 × 7.76 in, which is a diagonal of about 9.7 in.
    /// </summary>
    private float DeviceDiagonalSizeInInches()
    {
        float screenWidth = Screen.width / Screen.dpi;
        float screenHeight = Screen.height / Screen.dpi;
        float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

        return diagonalInches;
    }

    private DeviceType GetDeviceType()
    {   
        // Screen.width and Screen.height are ints, so Mathf.Max and Mathf.Min return ints and the
        // division is an integer quotient. For example, 2048×1536 gives 1 and 2400×1080 gives 2,
        // so only devices whose long side is under twice the short side pass the "< 2" test.
        float aspRatio = Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
        // A tablet needs both a diagonal above 6.5 inches and a ratio under 2. A large but very
        // elongated screen is still treated as a phone.
        if (DeviceDiagonalSizeInInches() > 6.5f && aspRatio < 2f) //tablet
        {
            Debug.Log("DEVICE TYPE TABLET: " + aspRatio + " / " + DeviceDiagonalSizeInInches()); // <--- We could add more variables for different devices that are over 6.5 and not phones.
            return DeviceType.Tablet;
        }
        
        Debug.Log("DEVICE TYPE PHONE" + aspRatio + " / " + DeviceDiagonalSizeInInches());
        return DeviceType.Phone;
    }

    /// <summary>
    /// Runs after every Awake, so FileManager.fm exists and the mobile UI swap is done. Order
    /// matters here: Reset needs the UI fields, the settings path must be set before LoadAll, and
    /// the saved flags are written to the toggles before any listener is added. Because of that,
    /// those first isOn writes do not fire the save logic below.
    /// </summary>
    void Start()
    {
        internalStoragePath = Application.persistentDataPath;
        myIBTCache = FileManager.fm.myIBTCachePath;
        Reset();

        database = FindObjectOfType<Database>();

        // Setting Manager
        sc.SetPath(Application.persistentDataPath + "/settings.xc");
        sc.LoadAll();

        // On a lab machine, asks the server for a remote login every 10 s, starting after 1 s.
        // Update stops this polling when a non-admin logs in, and DebugLogoutConfirm starts it
        // again.
        if (FileManager.fm.isLabMachine) InvokeRepeating("CheckForRemoteLogin", 1f, 10f);

        // Test-user builds fill the form from FileManager and submit at once, before the
        // saved-credential check below.
        if (FileManager.fm.useTestUser)
        {
            IF_username.text = FileManager.fm.useTestUserLogin;
            IF_password.text = FileManager.fm.useTestUserPassword;
            DebugLogin();
        }

        // Check to see if there is cached information

        if (sc.HaveLoginInfo())
        {
            saveLoginInfo.isOn = true;
            saveLogin = true;
            sc.LoadLogin();
        }
        else
        {
            Debug.Log("Have Login Info: " + sc.HaveLoginInfo() + "\nGet Save Login: " + sc.GetSaveLogin());
            saveLoginInfo.isOn = false;
            saveLogin = false;
        }

        // A stored streaming flag forces streaming in FileManager and shows the toggle as on. This
        // happens before the listener is attached, so it does not invert the stored flag.
        if (sc.GetStreamBool())
        {
            FileManager.fm.forceStreamingCourse = true;
            streamingToggle.isOn = true;
        }

        // Each user change hands the toggle to FileManager and then inverts the stored streaming
        // flag and saves it. The stored value is flipped from its previous stored state rather
        // than read from the toggle.
        streamingToggle.onValueChanged.AddListener(delegate {
            FileManager.fm.ToggleStreaming(streamingToggle);

            if (sc.GetStreamBool())
            {
                sc.SetStreamBool(false);
                sc.Save(false);
            }
            else
            {
                sc.SetStreamBool(true); 
                sc.Save(true);
            }
        });

        // Inverts the stored save-login flag on every toggle change. DebugLogin reads this flag
        // back when the form is submitted to decide whether credentials are kept.
        saveLoginInfo.onValueChanged.AddListener(delegate
        {
            if (sc.GetSaveLogin())
                sc.SetSaveLogin(false);
            else
                sc.SetSaveLogin(true);
        });

        // The encode controller reports results through an event, so EncodeFinished must be
        // subscribed before EncodeBarcode is first called.
        if(e_qrController != null)
        {
            e_qrController.onQREncodeFinished += EncodeFinished;
        }
        
    }
    /// <summary>
    /// Receives the image produced by the encode controller and places it in the barcode container.
    /// ToggleCodeView shows that container first when the code view opens.
    /// </summary>
    void EncodeFinished(Texture2D tex)
    {
        barCodeContainer.texture = tex;
    }

    /// <summary>
    /// Asks the encode controller to encode userprofile.welvozoID. A return value of 0 means the
    /// request succeeded, and the image arrives later through EncodeFinished rather than from this
    /// call.
    /// </summary>
    public void EncodeBarcode()
    {
        if (e_qrController != null)
        {
            if (e_qrController.Encode(userprofile.welvozoID) == 0)
                Debug.Log("Encode Success !");
            else
                Debug.Log("Encode Error !");
        }
    }
    public void ClearCode()
    {
        qrCodeContainer.texture = null;
    }
    /// <summary>
    /// Always fires the "off" trigger on the call-to-action animator, then shows or hides the code
    /// panel. Opening the panel re-encodes the ID and starts on the barcode tab.
    /// </summary>
    public void ToggleCodeView(bool showing)
    {
        call_to_action_qr_object.SetTrigger("off");
        
        codeView.SetActive(showing);
        if (showing)
        {
            EncodeBarcode();
            BTN_ViewBarcode();
        }
    }

    /// <summary>
    /// The two tab buttons are always set to opposite states, so the button for the tab being shown
    /// is the one disabled.
    /// </summary>
    public void BTN_ViewBarcode()
    {
        barCodeContainer.gameObject.SetActive(true);
        qrCodeContainer.gameObject.SetActive(false);
        barCodeButton.interactable = false;
        qrCodeButton.interactable = true;
    }

    public void BTN_ViewQRCode()
    {
        // The QR tab uses the QR image cached at login rather than encoding a new one.
        qrCodeContainer.texture = userprofile.qrImg; // set to qr code
        barCodeContainer.gameObject.SetActive(false);
        qrCodeContainer.gameObject.SetActive(true);
        barCodeButton.interactable = true;
        qrCodeButton.interactable = false;
    }

    /// <summary>
    /// Drops the cached profile picture and shows the default image in all three places where a
    /// profile picture appears.
    /// </summary>
    public void ClearProfileImages()
    {
        userprofile.profileImg = null;
        profileImage.texture = defaultProfileImage;
        mytraining_profileimg.texture = defaultProfileImage;
        profile_image.texture = defaultProfileImage;
    }

    /// <summary>
    /// Repoints each desktop-named UI reference to its mobile counterpart, so every other method
    /// works unchanged on both layouts. It must run before Start uses these fields. Fields not
    /// reassigned here keep their desktop values, for example streamingToggle, qrPanel,
    /// mainLoginPanel and ibt_splash.
    /// </summary>
    private void SetupMobile()
    {
        // nav panels //
        views = mobile_views;
        masterView = mobile_masterView;

        B_Dashboard = mobile_B_Dashboard;
        B_MyTraining = mobile_B_MyTraining;
        B_BrowseCourses = mobile_B_BrowseCourses;
        B_AccountProfile = mobile_B_AccountProfile;

        // login //
        profileImage = mobile_profileImage;
        userWelcomeText = mobile_userWelcomeText;
        defaultProfileImage = mobile_defaultProfileImage;

        IF_username = mobile_IF_username;
        IF_password = mobile_IF_password;
        loginSB = mobile_loginSB;
        statusView = mobile_statusView;
        loadingLogin = mobile_loadingLogin;
        errorLogin = mobile_errorLogin;
        errorLoginTitle = mobile_errorLoginTitle;
        errorLoginDesc = mobile_errorLoginDesc;
        saveLoginInfo = mobile_saveLoginInfo;

        // Dashboard //
        B_Dash_ViewAll = mobile_B_Dash_ViewAll;
        B_Dash_ViewRecent = mobile_B_Dash_ViewRecent;
        B_Dash_ViewInSession = mobile_B_Dash_ViewInSession;
        B_Dash_ViewHideLegacy = mobile_B_Dash_ViewHideLegacy;
        B_Dash_ViewRefresh = mobile_B_Dash_ViewRefresh;
        enrolledCourseContainer = mobile_enrolledCourseContainer;
        enrolledCourseItem = mobile_enrolledCourseItem;
        enrolledCourseSearch = mobile_enrolledCourseSearch;
        enrolledCourseCount = mobile_enrolledCourseCount;
        completionPercent = mobile_completionPercent;
        dash_welvozoID = mobile_dash_welvozoID;
        completion_progress_wheel = mobile_completion_progress_wheel;
        dashSB = mobile_dashSB;
        fullname = mobile_fullname;
        company = mobile_company;
        welvozoQRID = mobile_welvozoQRID;
        statusTitleDashboardFilter = mobile_statusTitleDashboardFilter;
        noEnrolledFilterFound = mobile_noEnrolledFilterFound;

        // My Training //
        mytraining_container = mobile_mytraining_container;
        mytraining_record_item = mobile_mytraining_record_item;
        mytraining_search = mobile_mytraining_search;
        mytraining_recordscount = mobile_mytraining_recordscount;
        mytraining_qr = mobile_mytraining_qr;
        mytraining_norcatid = mobile_mytraining_norcatid;
        mytraining_profileimg = mobile_mytraining_profileimg;
        mytrainingSB = mobile_mytrainingSB;
        B_MT_ViewAll = mobile_B_MT_ViewAll;
        B_MT_ViewValid = mobile_B_MT_ViewValid;
        MT_fullname = mobile_MT_fullname;
        noRecordsAvailable = mobile_noRecordsAvailable;
        MT_ViewTypeText = mobile_MT_ViewTypeText;
        mt_record_details_view = mobile_mt_record_details_view;
        mt_record_details_moduleCount = mobile_mt_record_details_moduleCount;
        mt_record_details_courseName = mobile_mt_record_details_courseName;
        mt_record_details_container = mobile_mt_record_details_container;
        mt_record_details_object = mobile_mt_record_details_object;
        mt_record_details_score_counter = mobile_mt_record_details_score_counter;
        mt_record_details_score_percent = mobile_mt_record_details_score_percent;
        mt_record_details_downloadBtn = mobile_mt_record_details_downloadBtn;
        mt_record_details_nodata = mobile_mt_record_details_nodata;
        mt_record_valid_until_field = mobile_mt_record_valid_until_field;
        
        

        // Course Browser //
        courseCount = mobile_courseCount;
        courseItemContainer = mobile_courseItemContainer;
        courseItem = mobile_courseItem;
        coursesSB = mobile_coursesSB;
        courseSearch = mobile_courseSearch;
        next_browse = mobile_next_browse;
        prev_browse = mobile_prev_browse;

        // Course Details //
        courseTitle = mobile_courseTitle;
        courseSubtitle = mobile_courseSubtitle;
        courseBody = mobile_courseBody;
        coursePrice = mobile_coursePrice;
        coursePriceDetails = mobile_coursePriceDetails;
        courseDetailsImg = mobile_courseDetailsImg;
        purchaseBtn = mobile_purchaseBtn;
        requestBtn = mobile_requestBtn;
        callReplace = mobile_callReplace;
        courseModules = mobile_courseModules;
        courseModulesText = mobile_courseModulesText;
        courseValid = mobile_courseValid;
        courseValidText = mobile_courseValidText;
        courseDuration = mobile_courseDuration;
        courseDurationText = mobile_courseDurationText;
        courseDetailsSB = mobile_courseDetailsSB;
        courseNameID = mobile_courseNameID;
        priceDetails = mobile_priceDetails;

        // Profile //
        profile_firstname = mobile_profile_firstname;
        profile_lastname = mobile_profile_lastname;
        profile_email = mobile_profile_email;
        profile_dateofbirth = mobile_profile_dateofbirth;
        profile_phonenumber = mobile_profile_phonenumber;
        profile_username = mobile_profile_username;
        profile_password = mobile_profile_password;
        profile_qr = mobile_profile_qr;
        profile_welvozoID = mobile_profile_welvozoID;
        profile_image = mobile_profile_image;
        profileSB = mobile_profileSB;
        profileFullname = mobile_profileFullname;
        noCompany = mobile_noCompany;
        companyName = mobile_companyName;
        companyLogo = mobile_companyLogo;
        company_default_image = mobile_company_default_image;

        // Payment //
        cardholder_name = mobile_cardholder_name;
        card_number = mobile_card_number;
        card_expiry_month = mobile_card_expiry_month;
        card_expiry_year = mobile_card_expiry_year;
        card_ccv = mobile_card_ccv;
        payment_verify = mobile_payment_verify;
        payment_error = mobile_payment_error;
        payment_success = mobile_payment_success;
        purchase_coursename = mobile_purchase_coursename;
        purchase_course_cost = mobile_purchase_course_cost;
        purchase_course_cost_hst = mobile_purchase_course_cost_hst;
        purchase_course_cost_total = mobile_purchase_course_cost_total;
        purchase_billing_address = mobile_purchase_billing_address;
        purchase_response_message = mobile_purchase_response_message;

        // Splash //
        defaultCourseImage = mobile_defaultCourseImage;

        company_logos = mobile_company_logos;
    }

    /// <summary>
    /// Runs in two passes, chosen by the update flags. On the first call it marks loginUpdate, sets
    /// doneGetLogin again so Update repeats the profile copy (this time without registering), and
    /// deregisters. On a later call, after LoadCourseCatalog has registered the engine again, it
    /// marks catalogUpdate and fills the browser. Once both flags are set, further calls do
    /// nothing.
    /// </summary>
    public void onImagesDownloaded()
    {
        if(!loginUpdate)
        {
            loginUpdate = true;
            database.doneGetLogin = true;
            database.deregisterObject(this);
            print("<color=orange>DE REGISTERED</color>");
            return;
        }

        if(!catalogUpdate)
        {
            catalogUpdate = true;
            InitBrowseCourses();
            database.deregisterObject(this);
            print("<color=orange>DE REGISTERED</color>");
        }
    }

    /// <summary>
    /// On a lab machine, stops the remote-login poll and reports the machine as offline before the
    /// app exits.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (FileManager.fm.isLabMachine)
        {
            CancelInvoke("CheckForRemoteLogin");
            FileManager.fm.UpdateTrainingLabMachine("Offline", "0", "0");
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount still includes these children
    /// until then.
    /// </summary>
    public void ClearDashboard()
    {
        foreach (Transform child in enrolledCourseContainer)
            GameObject.Destroy(child.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
       

        // LOGIN //
        if (login)
        {
            // Enter, keypad Enter or joystick button 0 submits the login form. The return skips
            // the rest of this frame's polling, so no server flags are handled in the same frame.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                DebugLogin();
                return;
            }
        }

        // While the error panel is up, Enter (but not the joystick button) triggers a retry.
        if (loginError)
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                BTN_LoginRetry();
        }

        // Login result. The flag is cleared at once so this branch runs once per completion. On
        // the first pass the engine registers with the Database. onImagesDownloaded later sets the
        // flag again, so the profile is copied a second time with loginUpdate already true.
        if (database.doneGetLogin)
        {
            database.doneGetLogin = false;
            print("<color=orange>REGISTERED</color>");
            if (!loginUpdate)
                database.registerObject(this);

            EmployeeProfile employeeProfile = database.dataStore.employeeProfile;

            // An unauthenticated result sets invalidAuth instead. The error section at the end of
            // Update reports it in this same frame.
            if(employeeProfile.Authenticated)
            {

                // SET LAB CHECKER //
                if (employeeProfile.LabAdmin)
                {
                    CancelInvoke("labStatusRoutine");
                    InvokeRepeating("labStatusRoutine", 0.5f, 10f);
                    return;
                }
                else
                {
                    // A non-admin on a lab machine stops the remote-login poll and reports the
                    // machine as in use, together with the employee key.
                    if (FileManager.fm.isLabMachine)
                    {
                        CancelInvoke("CheckForRemoteLogin");
                        FileManager.fm.UpdateTrainingLabMachine("In Use", "0", database.dataStore.employeeProfile.ACMEmployeeKey.ToString());
                    }

                }
                

                // The demo flag arrives as the string "True", so any other text, including "true",
                // leaves database debugging unchanged.
                if (database.dataStore.employeeProfile.DemoAccount == "True")
                    FileManager.fm.allowDatabaseDebug = true;

                // Prepopulate User Data //

                userprofile.companyname = employeeProfile.CompanyName;
                userprofile.firstname = employeeProfile.ACMEmployeeFirstName;
                userprofile.lastname = employeeProfile.ACMEmployeeLastName;
                
                // An unparsable or empty date of birth becomes an empty string rather than an
                // error.
                if (DateTime.TryParse(employeeProfile.DoB, out DateTime date))
                    userprofile.dateofbirth = date.ToShortDateString();
                else
                    userprofile.dateofbirth = "";
                
                userprofile.emailaddress = employeeProfile.ACMEmployeeEmail;
                userprofile.enrolledCourses = employeeProfile.enrolledCourses;
                userprofile.welvozoID = employeeProfile.OCGCTWelvozo_ID;
                userprofile.password = employeeProfile.PW;
                userprofile.phonenumber = employeeProfile.ACMEmployeePhone;
                // "NoPic" marks a user without a picture. Otherwise the picture is cached as
                // "<ID>_<lastname>", and the QR image is cached under the ID alone.
                // DebugLogoutConfirm deletes files by these same names.
                if(employeeProfile.picture != "NoPic")
                    userprofile.profileImg = database.ReadWriteImage(employeeProfile.OCGCTWelvozo_ID + "_" + employeeProfile.ACMEmployeeLastName, myIBTCache, ref employeeProfile.picture);

                userprofile.username = employeeProfile.ACMEmployeeEmail;
                userprofile.userRecords = employeeProfile.userRecords;
                userprofile.zip_postalcode = employeeProfile.PostalCode;
                userprofile.qrImg = database.ReadWriteImage(employeeProfile.OCGCTWelvozo_ID, myIBTCache, ref employeeProfile.QRID);

                // Shows the main shell and lands on the dashboard section. SetNav(0) runs
                // InitDashboard with the data copied above.
                ToggleMasterView(true);
                SetNav(0);
            }
            else
                database.invalidAuth = true;
        }

        // Lab status has arrived. FileManager activates the lab, and the scene's VirtualLab_Master
        // builds its floor plan.
        if (database.doneGetLabStatus)
        {
            database.doneGetLabStatus = false;
            FileManager.fm.activateLab();
            FindObjectOfType<VirtualLab_Master>().makeFloorPlan();
        }

        // Catalog has arrived. catalogEnabled ends the wait in InitCourseCatalog and lets
        // NavigationState enable the browse button.
        if (database.doneGetCatalog)
        {
            database.doneGetCatalog= false;
            catalogEnabled = true;
        }

        if(database.doneResetPassword)
        {
            database.doneResetPassword = false;
        }

        // ==== // PAYMENT // ==== //
        if (database.doneProcessPayment)
        {
            // Payment result. A valid status shows the success panel; otherwise the server's
            // message is shown with the error panel. Any exception while reading paymentStatus
            // shows a generic message instead, so the verify panel never stays up.
            database.doneProcessPayment = false;
            try
            { 
                if (database.dataStore.paymentStatus.valid)
                {
                    PurchaseSuccess();
                }
                else
                {
                    purchase_response_message.text = database.dataStore.paymentStatus.message;
                    PurchaseFailure();
                }

            }
            catch (Exception e)
            {
                purchase_response_message.text = "Error Processing";
                PurchaseFailure();
            }
        }

        // ==== // LOGIN TO COURSE // ==== //
        if (database.doneLoginToCourse || database.doneLoginToCourse_WebGL)
        {
            // clear browser containers!
            foreach (Transform child in mytraining_container)
                GameObject.Destroy(child.gameObject);

            // Every list container is emptied before a course opens. Destroying the items also
            // ends any coroutines running on them.
            foreach (Transform child in enrolledCourseContainer)
                GameObject.Destroy(child.gameObject);

            foreach (Transform child in enrolledCourseContainer)
                GameObject.Destroy(child.gameObject);

            foreach (Transform child in mytraining_container)
                GameObject.Destroy(child.gameObject);

            foreach (Transform child in courseItemContainer)
                GameObject.Destroy(child.gameObject);

            // Both course-login flags are cleared together, so the standard and WebGL results
            // share one handler and it runs once.
            database.doneLoginToCourse = false;
            database.doneLoginToCourse_WebGL = false;

            // On success, the course named in InitCourse is downloaded, with the second argument
            // true except under WebGL. On failure, the dashboard is rebuilt by BTN_Refresh.
            if (database.loginToCourseSuccess)
            {
                if(!FileManager.fm.UseWebGL)
                    FileManager.fm.DownloadCourseData(login_courseName, true);
                else
                    FileManager.fm.DownloadCourseData(login_courseName, false);
            }
            else
            {
                Debug.LogError("[Database] Could not login to course successfully.");
                BTN_Refresh();
            }
        }
        else if(database.forceLogout)
        {
            // A forced logout first sends playback home and stops it. Each call has its own try
            // block, so an exception from either one does not stop the other or the logout that
            // follows.
            database.forceLogout = false;

            try 
            {
                PlayBack_Engine.p.GoHome();
            }
            catch (Exception e){ }

            try
            {
                PlayBack_Engine.p.StopPlayback();
            }
            catch (Exception e){ }

            DebugLogoutConfirm();
        }

        // ==== // ERROR HANDLING // ==== //
        if (database.noServer)
        {
            // The early return keeps an unreachable-server error from being replaced by the
            // credentials error in the same frame.
            database.noServer = false;
            LoginError("Cannot reach server", "Please verify you have Internet connectivity.");
            return;
        }
            
        if (database.invalidAuth)
        {
            database.invalidAuth = false;
            LoginError("Unable to log in", "Please verify your login credentials.");
        }
            
    }

    /// <summary>
    /// Polls lab status using the credentials cached at login. The result is picked up in Update
    /// through doneGetLabStatus.
    /// </summary>
    private void labStatusRoutine()
    {
        database.callWS("getLabStatus", new object[]
        {
            database.dataStore.loginCache.u,
            database.dataStore.loginCache.p
        });

       
    }
    
    /// <summary>
    /// Starts the catalog wait as a coroutine. Any StopAllCoroutines call elsewhere, which many
    /// navigation methods make, cancels it.
    /// </summary>
    private void LoadCatalogue()
    {
        StartCoroutine(InitCourseCatalog());

    }

    /// <summary>
    /// If the catalog is already loaded, it only copies the list, because SetNav has already filled
    /// the browser. Otherwise it sends getCatalog and waits a frame at a time until Update sets
    /// catalogEnabled, then copies the list and fills the browser.
    /// </summary>
    private IEnumerator InitCourseCatalog()
    {
        if (catalogEnabled)
        {
            courses = database.dataStore.courses.course;
        }
        else
        {
            database.callWS("getCatalog", new object[] { });

            while (!catalogEnabled)
            {
                yield return null;
            }

            courses = database.dataStore.courses.course;
            InitBrowseCourses();
        }
    }


    private void DisableIBTSplash()
    {
        ibt_splash.SetActive(false);
    }

    /// <summary>
    /// Returns the UI to the logged-out state: hides the shell, shows view 0, hides the status
    /// panel, re-enables Enter submission and sets every scrollbar value to 1.
    /// </summary>
    private void Reset()
    {
        ToggleMasterView(false);
        SetView(0);
        statusView.SetActive(false);
        login = true;
        loginSB.value = 1;
        mytrainingSB.value = 1;
        profileSB.value = 1;
        dashSB.value = 1;
        coursesSB.value = 1;
        courseDetailsSB.value = 1;
    }

    /// <summary>
    /// Sends LoginToCourse. Update handles the result and downloads the course named here. When
    /// FileManager forces streaming, view 11 is shown immediately rather than after the result.
    /// </summary>
    public void InitCourse(string courseName, string courseLoginID, string coursePID)
    {
        login_courseName = courseName;
        database.callWS("LoginToCourse", new object[] { courseName, courseLoginID, coursePID });

        bool streaming = false;

        if (FileManager.fm.forceStreamingCourse)
            streaming = true;

        if (streaming)
            SetView(11);
    }

    /// <summary>
    /// Empty fields go straight to LoginError without a request. Otherwise, credentials are saved
    /// only when settings exist and the stored save-login flag is on; in every other case they are
    /// wiped. It then sends getLogin and shows the spinner, and Update handles the reply. login is
    /// cleared first so Enter cannot send a second request.
    /// </summary>
    public void DebugLogin()
    {
        login = false;
        if (IF_username.text == "" || IF_password.text == "")
        {
            LoginError("Unable to Authorize", "Invalid Account Credentials. Please enter a valid username and password to access your account.");
        }
        else
        {
            // Save all login pw and account details.
            saveLogin = sc.GetSaveLogin();
            if (sc.HaveSettings() && sc.GetSaveLogin())
            {
                sc.PopulateVars(IF_username.text, IF_password.text);
                sc.Save(IF_username.text, IF_password.text, true);
                Debug.Log("Saving username and password");
            }
            else
            {
                sc.DeleteInfo();
                sc.Save("", "", false);
                Debug.Log("Not Saving username and password");
                Debug.Log("Have Settings Bool: " + sc.HaveSettings() + "\nGetSaveLogin bool " + sc.GetSaveLogin());
            }

            database.callWS("getLogin", new object[] { IF_username.text, IF_password.text });

            statusView.SetActive(true);
            loadingLogin.SetActive(true);
            errorLogin.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the error panel with the given text. It also sets loginError so that Enter in Update
    /// calls BTN_LoginRetry.
    /// </summary>
    public void LoginError(string title, string desc)
    {
        statusView.SetActive(true);
        loadingLogin.SetActive(false);
        errorLogin.SetActive(true);
        errorLoginTitle.text = title;
        errorLoginDesc.text = desc;
        loginError = true;
    }

    /// <summary>
    /// Hides every status panel and resets the form. Reset sets login again, so Enter submits once
    /// more.
    /// </summary>
    public void BTN_LoginRetry()
    {
        statusView.SetActive(false);
        loadingLogin.SetActive(false);
        errorLogin.SetActive(false);
        Reset();
        loginError = false;

    }

    /// <summary>
    /// View 8 is treated by SetView as an overlay, so the confirm prompt appears over the current
    /// screen without hiding it.
    /// </summary>
    public void DebugLogout()
    {
        SetView(8);
    }

    /// <summary>
    /// Ends the session. autoLogin is cleared first so credentials loaded here are only filled in,
    /// not submitted. The cached images must be removed before employeeProfile is replaced, because
    /// their names come from its ID and last name. The picture file is only checked for when the QR
    /// file existed. Afterwards the lab machine is marked available, the admin and command polls
    /// stop, and lab machines resume remote-login polling.
    /// </summary>
    public void DebugLogoutConfirm()
    {
        autoLogin = false;
        ToggleMasterView(false);
        SetView(0);
        Reset();
        IF_username.text = "";
        IF_password.text = "";

        if (sc.HaveLoginInfo())
        {
            Debug.Log("We have Login info");
            sc.LoadLogin();
        }

        string imagePath = myIBTCache + database.dataStore.employeeProfile.OCGCTWelvozo_ID;

        if (File.Exists(imagePath + ".jpg"))
        {
            File.Delete(imagePath + ".jpg");

            if (File.Exists(imagePath + "_" + database.dataStore.employeeProfile.ACMEmployeeLastName + ".jpg"))
                File.Delete(imagePath + "_" + database.dataStore.employeeProfile.ACMEmployeeLastName + ".jpg");
        }

        database.dataStore.employeeProfile = new EmployeeProfile();
        database.dataStore.loginCache = new LoginCache();
        database.dataStore.scratchPadRecords = new ScratchPadRecords();

        FileManager.fm.UpdateTrainingLabMachine("Available", "0", "0");
        CancelInvoke("CheckForRemoteCommand");
        CancelInvoke("labStatusRoutine");
        if (FileManager.fm.isLabMachine) InvokeRepeating("CheckForRemoteLogin", 1f, 10f);

        ClearProfileImages();
    }

    /// <summary>
    /// Entry point for filling credentials from outside the form. It submits only while autoLogin
    /// is set.
    /// </summary>
    public void FillLoginInfo(string username, string password)
    {
        IF_username.text = username;
        IF_password.text = password;
        if (autoLogin)
            DebugLogin();
    }


    // ========================================================================================= //
    // =============================== COURSE DETAILS FUNCTIONS ================================ //
    // ========================================================================================= //
    public void ViewCourseDetails()
    {
        // View 4 is course details and view 3 is the course browser; BTN_CloseCourseDetails
        // returns from one to the other.
        SetView(4);
    }

    public void BTN_CloseCourseDetails()
    {
        SetView(3);
    }

    /// <summary>
    /// Wipes every card field. This runs when the purchase view is closed and after a successful
    /// purchase.
    /// </summary>
    private void ClearPaymentData()
    {
        card_number.text = "";
        card_expiry_year.text = "";
        card_expiry_month.text = "";
        cardholder_name.text = "";
        card_ccv.text = "";
    }

    // ========================================================================================= //
    // ================================ PURCHASE FUNCTIONS ===================================== //
    // ========================================================================================= //

    public void PurchaseCourse()
    {
        // View 5 is shown before the price is checked. The displayed price is parsed after
        // removing "$", and tax is a fixed 13%. For example, "$100.00" gives $13.00 tax and a
        // $113.00 total; prices of 1000 or more get comma grouping, such as "$1,130.00". An
        // unparsable price returns to details view 4.
        SetView(5);

        float coursePriceFloat = 0;
        if (float.TryParse(coursePrice.text.Replace("$", ""), out coursePriceFloat))
        {
            // populate data
            purchase_coursename.text = courseTitle.text;
            purchase_course_cost.text = coursePrice.text;
            purchase_course_cost_hst.text = "$" + (coursePriceFloat * .13).ToString("#,##0.00");
            purchase_course_cost_total.text = "$" + (coursePriceFloat * 1.13).ToString("#,##0.00");
            purchase_billing_address.text = userprofile.lastname + ", " + userprofile.firstname + "\n" + userprofile.companyname + "\n" + userprofile.zip_postalcode + "\n" + userprofile.emailaddress + "\n" + userprofile.phonenumber;

        }
        else
        {
            SetView(4);
        }

    }

    public void BTN_ClosePurchase()
    {
        SetView(4);

        ClearPaymentData();
    }

    /// <summary>
    /// Rebuilds the price from the details text and sends one ProcessPayment request as JSON. The
    /// expiry is year then month, so year "26" and month "09" give "2609". processamount is price ×
    /// 1.13 as a double. courseNameID must be numeric for int.Parse. The verify panel is shown
    /// after the if block in either case, and Update replaces it with the result.
    /// </summary>
    public void BTN_PurchaseConfirm()
    {
        float coursePriceFloat = 0;
        if (float.TryParse(coursePrice.text.Replace("$", ""), out coursePriceFloat))
        {
            Payment payload = new Payment();
            payload.ccc = card_number.text;
            payload.cce = card_expiry_year.text + card_expiry_month.text;
            payload.ccn = cardholder_name.text;
            payload.courseList = new List<CourseList>();
            payload.EmployeeKey = database.dataStore.employeeProfile.ACMEmployeeKey;
            payload.baseamount = coursePriceFloat;
            payload.processamount = coursePriceFloat * 1.13;
            payload.method = "Credit Card";

            CourseList c = new CourseList();
            c.courseKey = int.Parse(courseNameID);
            payload.courseList.Add(c);

            database.callWS("ProcessPayment", new object[] { JsonUtility.ToJson(payload) });
        }

        payment_verify.SetActive(true);
    }

    public void BTN_PurchaseRequest()
    {
    }

    /// <summary>
    /// After each of these two helpers, exactly one of the three payment panels is visible.
    /// </summary>
    private void PurchaseSuccess()
    {
        payment_verify.SetActive(false);
        payment_success.SetActive(true); 
        payment_error.SetActive(false);
    }

    private void PurchaseFailure()
    {
        payment_verify.SetActive(false);
        payment_success.SetActive(false);
        payment_error.SetActive(true);
    }

    public void BTN_PurchaseFailureConfirm()
    {
        payment_verify.SetActive(false);
        payment_success.SetActive(false);
        payment_error.SetActive(false);
    }

    /// <summary>
    /// After a purchase, logs in again with the cached credentials, so the new enrolment arrives
    /// through the normal doneGetLogin path in Update. View 1 is the dashboard.
    /// </summary>
    public void BTN_PurchaseSuccessConfirm()
    {
        payment_verify.SetActive(false);
        payment_success.SetActive(false);
        payment_error.SetActive(false);

        ClearPaymentData();

        // Relog based on the stored information.
        database.callWS("getLogin", new object[] { database.dataStore.loginCache.u, database.dataStore.loginCache.p });

        statusView.SetActive(true);
        loadingLogin.SetActive(true);
        errorLogin.SetActive(false);
        SetView(1);
    }


    // ========================================================================================= //
    //  =============================== NAVIGATION BUTTONS ======================================  //
    // ========================================================================================= //

    public void BTN_Contact()
    {
        Application.OpenURL("https://training-centre.example/contact-us.html");
    }

    public void BTN_ForgotPassword()
    {
        Application.OpenURL("https://portal.training-centre.example/");
    }

    public void BTN_WelvozoURL()
    {
        Application.OpenURL("https://www.training-centre.example");
    }

    /// <summary>
    /// Opens a mail draft whose subject and body are percent-encoded: %20 is a space, %3A a colon
    /// and %0d%0a a line break. The body carries the current course from FileManager and the user's
    /// ID.
    /// </summary>
    public void BTN_SupportURL()
    {
        Application.OpenURL("mailto:support@training-centre.example?subject=Training%20Support&body=Course%3A%20" +
            FileManager.fm.GetCourse() +
            "%0d%0a" + 
            "Training ID%3A%20" + 
            userprofile.welvozoID + 
            "%0d%0a" +
            "%0d%0a" + 
            "Please describe your issue below%3A" + 
            "%0d%0a" + 
            "%0d%0a");
    }

    public void BTN_Privacy_Policy()
    {
        Application.OpenURL("https://training-centre.example/downloads/PrivacyPolicy.pdf");
    }

    public void BTN_Terms()
    {
        Application.OpenURL("https://www.training-centre.example/downloads/TermsConditions.pdf");
    }

    public void BTN_MyIBTURL()
    {
        Application.OpenURL("https://portal.training-centre.example/");
    }

    // ======================================================================================== //
    // ================================= VIRTUAL LAB ============================================//
    // ======================================================================================== //

    void iOS_Modal(string title, string desc)
    {
        // All modals go through the IBT_Modal singleton, which must exist in the scene.
        IBT_Modal._instance.SetModal(title, desc);
    }

    public void NotificationModal(string title, string desc)
    {
        iOS_Modal(title, desc);
    }

    public void BTN_BuyCourse()
    {
        PurchaseCourse();
    }

    public void BTN_RequestCourse()
    {
    }


    /// <summary>
    /// Stops running coroutines so half-filled lists stop adding items, clears the dashboard, then
    /// asks the server to log in to the course.
    /// </summary>
    public void LaunchCourse(string coursename, string courseLoginID, string coursePID)
    {
        StopAllCoroutines();
        ClearDashboard();
        InitCourse(coursename, courseLoginID, coursePID);
    }

    /// <summary>
    /// Loads the course image. On a connection, data or protocol error it only logs, leaving the
    /// previous texture destroyed by ViewCourse. The image's first child, which ViewCourse
    /// activates, is hidden in both cases, and the request is disposed.
    /// </summary>
    private IEnumerator GetCourseImage(string url)
    {
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(url);
 
        yield return request.SendWebRequest();
        
        if (request.result == UnityWebRequest.Result.ConnectionError ||
            request.result == UnityWebRequest.Result.DataProcessingError ||
            request.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.Log("<color=yellow>Request: </color> " + request.error);
        }
        else
        {
            courseDetailsImg.texture = ((DownloadHandlerTexture)request.downloadHandler).texture;
        }

        courseDetailsImg.transform.GetChild(0).gameObject.SetActive(false);

        request.Dispose();
    }

    /// <summary>
    /// Fills the details view. The old texture is destroyed before the new download starts, so each
    /// viewed course does not leave a texture behind. bt picks the call-to-action button, and
    /// courseNameID is stored for BTN_PurchaseConfirm.
    /// </summary>
    public void ViewCourse(string coursename, string coursesubtitle, string coursebody, int bt, string validity, string modulecount, string duration, Texture2D courseImg, string price, string pricedetails, string id, string courseImgUrl)
    {
        SetView(4); // move to courseDetails

        // apply parameters
        Destroy(courseDetailsImg.texture);
        courseDetailsImg.transform.GetChild(0).gameObject.SetActive(true);
        StartCoroutine(GetCourseImage(courseImgUrl));
        courseTitle.text = coursename;

        // Flattens the HTML body into plain text. Paragraph and bold tags are removed, lists get
        // blank lines around them, and each item becomes a bullet line. For example,
        // "<p>Intro</p><ul><li>A</li><li>B</li></ul>" becomes "Intro", a blank line, "•  A", "•
        // B" and a trailing blank line.
        string cleanString = coursebody;
        cleanString = Regex.Replace(cleanString, "<b.*?>", "", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        cleanString = Regex.Replace(cleanString, "</b>", "", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        cleanString = Regex.Replace(cleanString, "<p.*?>", "", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        cleanString = Regex.Replace(cleanString, "</p>", "", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        cleanString = Regex.Replace(cleanString, "<ul.*?>", "\n\n", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        cleanString = Regex.Replace(cleanString, "</ul>", "\n", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        cleanString = Regex.Replace(cleanString, "<li.*?>", "•  ", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        cleanString = Regex.Replace(cleanString, "</li>", "\n", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        cleanString = Regex.Replace(cleanString, "<br.*?>", "\n\n", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        courseBody.text = cleanString;
        purchaseBtn.SetActive(false);
        requestBtn.SetActive(false);
        callReplace.SetActive(false);

        courseNameID = id;

        // SET THE RIGH PURCHASE BUTTON
        switch (bt)
        {
            case 0:
                purchaseBtn.SetActive(true);
                break;
            case 1:
                requestBtn.SetActive(true); 
                break;
            case 2:
                callReplace.SetActive(true); 
                break;
        }

        if (string.IsNullOrEmpty(validity))
            courseValid.SetActive(false);
        else
        {
            courseValidText.text = validity;
            courseValid.SetActive(true);
        }

        if (string.IsNullOrEmpty(duration))
            courseDuration.SetActive(false);
        else
        {
            courseDurationText.text = duration;
            courseDuration.SetActive(true);
        }

        if (string.IsNullOrEmpty(modulecount))
            courseModules.SetActive(false);
        else
        {
            courseModulesText.text = modulecount;
            courseModules.SetActive(true);
            // A module count that reads exactly "0 Modules" hides the row even though the text was
            // set.
            if (courseModulesText.text == "0 Modules")
                courseModules.SetActive(false);
        }

        coursePrice.text = price;
        // A fixed set of literal price strings, and any courseNameID starting with "SALE", hide
        // the price details. Every other price shows them. These are exact text comparisons, so
        // the price must be formatted identically for them to match.
        if (coursePrice.text == "$-807.00")
            priceDetails.SetActive(false);
        else if(coursePrice.text == "$-452.00")
            priceDetails.SetActive(false);
        else if (coursePrice.text == "$-647.00")
            priceDetails.SetActive(false);
        else if (coursePrice.text == "$-269.00")
            priceDetails.SetActive(false);
        else if (coursePrice.text == "$-705.00")
            priceDetails.SetActive(false);
        else if (coursePrice.text == "$-866.00")
            priceDetails.SetActive(false);

        else if (courseNameID.StartsWith("SALE"))
            priceDetails.SetActive(false);
        else
            priceDetails.SetActive(true);

        // Builds for the Apple App Store always show only callReplace, overriding whatever bt
        // selected.
        if (FileManager.fm.buildForAppleAppStore)
        {
            purchaseBtn.SetActive(false);
            requestBtn.SetActive(false);
            callReplace.SetActive(true);
        }
           
    }

    public void InitDashboard()
    {
        // Stops running list coroutines and clears every list and search field before the
        // dashboard is rebuilt.
        StopAllCoroutines();

        ClearAllSearchFields();
        ClearDashboard();
        ClearCourses();

        // prepare all information.
        if (userprofile.profileImg != null)
            profileImage.texture = userprofile.profileImg;
        else
            profileImage.texture = defaultProfileImage;

        userWelcomeText.text = "Welcome, <b>" + userprofile.firstname + " " + userprofile.lastname + "</b>";
        dash_welvozoID.text = userprofile.welvozoID;

        /*
            User View All Button to refresh dashboard
        */
        BTN_EP_ViewAll();

        // count
        enrolledCourseCount.text = userprofile.enrolledCourses.Count + " Enrolled Courses.";

        fullname.text = userprofile.lastname + ", " + userprofile.firstname;

        if (userprofile.qrImg != null)
            welvozoQRID.texture = userprofile.qrImg;

        // Calculate courses %
        int pageNum = 0;
        int pageCount = 0;
        foreach (EnrolledCourses ec in userprofile.enrolledCourses)
        {
            pageNum += int.Parse(ec.pageNumber);
            pageCount += int.Parse(ec.pageCount);
        }

        float completion = 0;

        if (pageCount == 0) 
            completion = 1;
        else
            completion = (float)pageNum / pageCount;

        completionPercent.text = Math.Ceiling(completion * 100).ToString("#0") + "%";
        completion_progress_wheel.fillAmount = completion;
        dashSB.value = 1;
        dash_welvozoID.text = userprofile.welvozoID;

        Debug.Log("<color=lime>< INIT DASHBOARD ></color>");

        // On a lab machine, restarts the remote-command poll every 10 s, starting after 10 s. It
        // cancels first so that repeated dashboard visits keep only one poll running.
        if (FileManager.fm.isLabMachine)
        {
            if (IsInvoking("CheckForRemoteCommand"))
                CancelInvoke("CheckForRemoteCommand");

            InvokeRepeating("CheckForRemoteCommand", 10, 10f);
        }
    }

    public void CheckForRemoteCommand()
    {
        database.callWS("CheckForRemoteCommand", new object[] { });
    }

    /// <summary>
    /// Sends the lab serial so the server can match a pending remote login to this machine.
    /// </summary>
    void CheckForRemoteLogin()
    {
        database.callWS("getRemoteLogin", new object[] { FileManager.fm.labserial });
    }

    /// <summary>
    /// Re-enables the filter buttons for "all", clears the lists and lists every enrolled course
    /// again.
    /// </summary>
    public void BTN_Refresh()
    {
        ToggleEPSortBtn(0);

        ClearDashboard();
        ClearCourses();

        BTN_EP_ViewAll();
    }

    /// <summary>
    /// Shows all enrolled courses through the staggered coroutine. The filter buttons are set first
    /// so the active filter's button is disabled.
    /// </summary>
    public void BTN_EP_ViewAll()
    {
        ToggleEPSortBtn(0);

        StartCoroutine(ShowDashboardCourses(userprofile.enrolledCourses));

        statusTitleDashboardFilter.text = "Viewing All Enrolled Courses";

    }

    public void BTN_EP_Legacy()
    {
        ToggleEPSortBtn(3);

        // Keeps only courses whose courseVersion is exactly "10"; every other version is hidden
        // under this filter.
        List<EnrolledCourses> filteredResult = userprofile.enrolledCourses.Where(q => q.courseVersion.Equals("10")).ToList();
        StartCoroutine(ShowDashboardCourses(filteredResult));

        statusTitleDashboardFilter.text = "Viewing Non-Legacy Courses"; 
    }

    public void BTN_EP_ViewRecent()
    {
        ToggleEPSortBtn(1);

        // Keeps courses with status "0 -ENR" whose courseLinkDate falls within the 30 days before
        // the current UTC time. DateTime.Parse throws if any remaining date cannot be parsed.
        List<EnrolledCourses> filteredResult = userprofile.enrolledCourses.Where(q => q.courseStatus.Equals("0 -ENR")).ToList();
        filteredResult = filteredResult.Where(d => DateTime.Parse(d.courseLinkDate) >= DateTime.UtcNow.AddDays(-30)).ToList();
        StartCoroutine(ShowDashboardCourses(filteredResult));

        statusTitleDashboardFilter.text = "Viewing Recently Visited Courses";
     
    }

    public void BTN_EP_ViewInSession()
    {
        ToggleEPSortBtn(2);
        // Keeps only courses whose status is exactly "1 -SES".
        List<EnrolledCourses> filteredResult = userprofile.enrolledCourses.Where(q => q.courseStatus.Equals("1 -SES")).ToList();
        StartCoroutine(ShowDashboardCourses(filteredResult));

        statusTitleDashboardFilter.text = "Viewing In-Session Courses";
    }

    /// <summary>
    /// The All and Valid buttons are always set to opposite states, and the banner text follows the
    /// list that was built.
    /// </summary>
    public void BTN_MT_ViewAll()
    {
        B_MT_ViewAll.interactable = false;
        B_MT_ViewValid.interactable = true;
        PopulateTrainingRecords(false);

        MT_ViewTypeText.text = "Viewing All Training Records";
    }

    public void BTN_MT_ViewValid()
    {
        B_MT_ViewValid.interactable = false;
        B_MT_ViewAll.interactable = true;
        PopulateTrainingRecords(true);

        MT_ViewTypeText.text = "Viewing Valid Training Records";
    }

    /// <summary>
    /// Stops each item's own coroutines before destroying it. Every child must carry
    /// IBT_EnrolledCourseItem, or GetComponent returns null and the stop call throws.
    /// </summary>
    private void ClearDashboardCourses()
    {
        foreach (Transform c in enrolledCourseContainer)
        {
            IBT_EnrolledCourseItem itemScript = c.GetComponent<IBT_EnrolledCourseItem>();
            itemScript.StopAllCoroutines();
            Destroy(c.gameObject);
        }
           
    }

    /// <summary>
    /// ClearCourses also empties this container. New items are added one every 0.05 s, and each is
    /// initialised only while the container is active in the hierarchy. The empty-result check runs
    /// 0.05 s after the last item, so children destroyed this frame are no longer counted.
    /// </summary>
    private IEnumerator ShowDashboardCourses(List<EnrolledCourses> enrolledCourses)
    {
        noEnrolledFilterFound.SetActive(false);
        ClearCourses();

        foreach (EnrolledCourses c in enrolledCourses)
        {
            GameObject item = Instantiate(enrolledCourseItem);
            item.transform.SetParent(enrolledCourseContainer);
            item.transform.localScale = Vector3.one;

            if(enrolledCourseContainer.gameObject.activeInHierarchy)
                item.GetComponent<IBT_EnrolledCourseItem>().InitCourseItem(c.coursename, c.course_img, c.coursevalidity, c.courseduration, c.coursemodulecount,
                                                                       c.courseNameID, c.loginid, c.pid, c.courseVersion, c.modulesCompleted, c.pageCount, c.pageNumber, c.imageURL);

            yield return new WaitForSeconds(0.05f);
        }

        Invoke("LateDashboardFilterUpdate", 0.05f);
    }

    /// <summary>
    /// Shows the "nothing found" notice when the container has no children. Callers run it through
    /// Invoke after a short delay so that deferred Destroy calls have already taken effect.
    /// </summary>
    private void LateDashboardFilterUpdate()
    {
        if(enrolledCourseContainer.childCount == 0)
        {
            noEnrolledFilterFound.SetActive(true);
        }
        else
        {
            noEnrolledFilterFound.SetActive(false);
        }

    }

    /// <summary>
    /// Stops any running listing, then matches a case-insensitive substring of the course name. An
    /// empty string matches every course.
    /// </summary>
    public void EnrolledSearch(string s)
    {
        StopAllCoroutines();
        ToggleEPSortBtn(0);
        noEnrolledFilterFound.SetActive(false);
        // should just be a call to the set of enrolled courses.
        List<EnrolledCourses> filteredResult = userprofile.enrolledCourses.Where(q => q.coursename.ToLower().Contains(s.ToLower())).ToList();
        StartCoroutine(ShowDashboardCourses(filteredResult));
        Invoke("LateDashboardFilterUpdate", 0.05f);

    }

    /// <summary>
    /// BTN_MT_ViewAll first lists every record. This method then clears the container and lists
    /// only the matching records. Each item receives the record's index in userRecords, so the
    /// details view can find the full record. Unparsable dates are left blank, and parsable ones
    /// show the full month name, a two-digit day and a four-digit year.
    /// </summary>
    public void MyTrainingSearch(string s)
    {
        // should just be a call to the set of enrolled courses.
        BTN_MT_ViewAll();

        foreach (Transform child in mytraining_container)
            GameObject.Destroy(child.gameObject);

        List<Records> filteredResult = userprofile.userRecords.Where(q => q.coursename.ToLower().Contains(s.ToLower())).ToList();

        // parse date
        DateTime dt = DateTime.Now;

        // instantiate records
        foreach (Records courseRecord in filteredResult)
        {
            GameObject item = Instantiate(mytraining_record_item);
            item.transform.SetParent(mytraining_container);
            item.transform.localScale = new Vector3(1.18f, 1.18f, 1.18f);
            string cc = "";
            string ed = "";

            if (DateTime.TryParse(courseRecord.completiondate, out dt))
                cc = Convert.ToDateTime(courseRecord.completiondate).ToString("MMMM dd, yyyy");

            if (DateTime.TryParse(courseRecord.expirydate, out dt))
                ed = Convert.ToDateTime(courseRecord.expirydate).ToString("MMMM dd, yyyy");

            item.GetComponent<IBT_TrainingRecordItem>().InitRecordItem(courseRecord.coursename, cc, ed, courseRecord.isValid, courseRecord.isExpiringSoon, 
                                                                                hasModuleData(courseRecord), userprofile.userRecords.IndexOf(courseRecord));

        }
    }

    /// <summary>
    /// Stops running listings and sets searchingCourses. This makes PopulateCourses build every
    /// result directly and makes OnCourseScrollChange ignore scrolling.
    /// </summary>
    public void CourseSearch(string s)
    {
        StopAllCoroutines();
        List<Course> courseSearch = courses.Where(q => q.coursename.ToLower().Contains(s.ToLower())).ToList();

        searchingCourses = true;
        StartCoroutine(PopulateCourses(courseSearch));
    }

    /// <summary>
    /// Copies the list so the caller's list is not emptied, then splits it into pages of
    /// coursesPerPage. noOfPages rounds up, so 23 courses at 10 per page give 3 pages. The list
    /// holds noOfPages + 1 entries, and the fill loop leaves the last one empty, giving pages of
    /// 10, 10, 3 and 0.
    /// </summary>
    public List<List<Course>> Paginate(List<Course> allCourses)
    {
        int totalCourses = allCourses.Count;
        List<Course> c = new List<Course>(allCourses.ToArray());
        paginatedCourses = new List<List<Course>>();


        Debug.Log("Total Courses: " + totalCourses);
        noOfPages = (int)Math.Ceiling((double)totalCourses / coursesPerPage);
        Debug.Log("Total Number of Pages: " + noOfPages);

        for (var i = 0; i <= noOfPages; i++)
        {
            paginatedCourses.Add(new List<Course>());
        }

        for (var j = 0; j <= paginatedCourses.Count; j++)
        {
            for (var i = 0; i < coursesPerPage; i++)
            {
                if (c.Any())
                {
                    paginatedCourses[j].Add(c.First());
                    c.RemoveAt(0);
                }

            }
        }
        return paginatedCourses;
    }

    /// <summary>
    /// Loads the next page once the scrollbar is within the last tenth of its range.
    /// </summary>
    public void ScrollbarLoad(float position)
    {
        if (position <= 0.1f)
        {
            NextPageLoad();
        }
    }

    /// <summary>
    /// Leaves pageIndex unchanged at the last page, and steps it back when it lands on an empty
    /// page. For pages after the first, it destroys up to coursesPerPage children from the front
    /// before listing the next page, then advances pageIndex.
    /// </summary>
    public void NextPageLoad()
    {

        if (pageIndex > paginatedCourses.Count)
        {
            pageIndex = paginatedCourses.Count;
            return;
        }
        if (pageIndex == noOfPages)
        {
            return;
        }

        if (!paginatedCourses[pageIndex].Any())
        {
            pageIndex -= 1;
            return;
        }
        if (pageIndex != 0)
        {
            for (var i = 0; i < coursesPerPage; i++)
            {
                if(courseItemContainer.childCount <= i)
                    break;

                Destroy(courseItemContainer.GetChild(i).gameObject);
                Debug.Log("Deleting course: " + i);
            }
        }

        StartCoroutine(PopulateCourses(paginatedCourses[pageIndex]));
        pageIndex += 1;

    }

    /// <summary>
    /// Shows the page at the current pageIndex without moving it. IncIndex and DecIndex change the
    /// index separately, and a negative index is reset to 0 with nothing shown.
    /// </summary>
    public void PrevPageLoad()
    {
        StopAllCoroutines();
        if (pageIndex < 0)
        {
            pageIndex = 0;
            return;
        }
        StartCoroutine(PopulateCourses(paginatedCourses[pageIndex]));
    }

    public void IncIndex()
    {
        pageIndex += 1;
    }

    public void DecIndex()
    {
        pageIndex -= 1;
    }



    /// <summary>
    /// Does nothing when the search field is already empty. Otherwise it clears the field and lists
    /// every enrolled course.
    /// </summary>
    public void BTN_ClearEnrolledSearch()
    {
        if (enrolledCourseSearch.text == "")
            return;

        enrolledCourseSearch.text = "";
        EnrolledSearch("");

    }

    /// <summary>
    /// Clears the field, lists all matching records (which is every record), then switches to the
    /// valid-only view.
    /// </summary>
    public void BTN_ClearMyTrainingSearch()
    {
        if (mytraining_search.text == "")
            return;

        mytraining_search.text = "";
        MyTrainingSearch("");
        BTN_MT_ViewValid();
    }

    /// <summary>
    /// Turns search mode off before listing the full catalog, so mobile windowing applies again.
    /// </summary>
    public void BTN_ClearCourseSearch()
    {
        if (courseSearch.text == "")
            return;

        courseSearch.text = "";
        searchingCourses = false;
        StartCoroutine(PopulateCourses(courses));
    }

    /// <summary>
    /// Resets search mode and empties all three search fields. This runs each time a section is
    /// entered.
    /// </summary>
    private void ClearAllSearchFields()
    {
        searchingCourses = false;
        courseSearch.text = "";
        mytraining_search.text = "";
        enrolledCourseSearch.text = "";
    }

    /// <summary>
    /// States 0 to 3 disable the matching filter button (all, recent, in session, legacy) and
    /// enable the rest. Refresh is always enabled, and the state is kept in last_state.
    /// </summary>
    private void ToggleEPSortBtn(int state)
    {
        last_state = state;

        switch (state)
        {
            case 0:
                B_Dash_ViewAll.interactable = false;
                B_Dash_ViewRecent.interactable = true;
                B_Dash_ViewInSession.interactable = true;
                B_Dash_ViewHideLegacy.interactable = true;
                B_Dash_ViewRefresh.interactable = true;
                break;
            case 1:
                B_Dash_ViewAll.interactable = true;
                B_Dash_ViewRecent.interactable = false;
                B_Dash_ViewInSession.interactable = true;
                B_Dash_ViewHideLegacy.interactable = true;
                B_Dash_ViewRefresh.interactable = true;
                break;
            case 2:
                B_Dash_ViewAll.interactable = true;
                B_Dash_ViewRecent.interactable = true;
                B_Dash_ViewInSession.interactable = false;
                B_Dash_ViewHideLegacy.interactable = true;
                B_Dash_ViewRefresh.interactable = true;
                break;

            case 3:
                B_Dash_ViewAll.interactable = true;
                B_Dash_ViewRecent.interactable = true;
                B_Dash_ViewInSession.interactable = true;
                B_Dash_ViewHideLegacy.interactable = false;
                B_Dash_ViewRefresh.interactable = true;
                break;
        }

    }

    // ========================================================================================= //
    // ================================== TRAINING RECORDS ===================================== //
    // ========================================================================================= //

    public void InitMyTraining()
    {
        // Entry point for the training section. It stops list coroutines, clears the other lists,
        // shows only valid records and fills the ID card from userprofile.
        StopAllCoroutines();
        ClearAllSearchFields();
        ClearCourses();
        ClearDashboardCourses();
        // Method to handle when users press MyTraining
        PopulateTrainingRecords(true); // pass in recorded and populate

        if (userprofile.profileImg != null)
            mytraining_profileimg.texture = userprofile.profileImg;
        else
            mytraining_profileimg.texture = defaultProfileImage;

        mytraining_norcatid.text = userprofile.welvozoID;
        MT_fullname.text = userprofile.lastname + ", " + userprofile.firstname;
        mytraining_qr.texture = userprofile.qrImg;
        mytraining_recordscount.text = userprofile.userRecords.Count + " Records";

        Debug.Log("<color=lime>< Populated User Profile - [ User Records ] ></color>");
    }

    /// <summary>
    /// Opens the details panel first and then fills it for the record at recordIndex in
    /// userRecords.
    /// </summary>
    public void InitRecordDetails(int recordIndex)
    {
        Debug.Log("Showing Record Details:");

        ToggleRecordDetails(true);
        DisplayRecordModuleData(recordIndex);
        

    }

    /// <summary>
    /// Listeners are removed first, so the download button never fires for a previously viewed
    /// record. Each module counts as 100 points. For example, three modules scoring 80, 90 and 100
    /// give 270/300, which shows as "90%". A record without modules shows "N/A" and a full wheel.
    /// Downloads appear for records that have a file or whose type is "IBT".
    /// </summary>
    private void DisplayRecordModuleData(int recordIndex)
    {
        mt_record_details_downloadBtn.GetComponent<Button>().onClick.RemoveAllListeners();

        double cScore = 0;
        float mxScore = userprofile.userRecords[recordIndex].moduleRecord.Count * 100;

        foreach (Transform child in mt_record_details_container)
            GameObject.Destroy(child.gameObject);

        foreach (ModuleRecord m in userprofile.userRecords[recordIndex].moduleRecord)
        {
                // instantiate rows
                GameObject item = Instantiate(mt_record_details_object, this.transform);
                item.transform.SetParent(mt_record_details_container);
                item.transform.localScale = Vector3.one;

                // init module data
                item.GetComponent<IBT_RecordDetailsModuleItem>().InitItem(m.ModuleName, m.TestResult.ToString());

                // calculate
                cScore += m.TestResult;
        }

        mt_record_details_courseName.text = userprofile.userRecords[recordIndex].coursename;
        mt_record_details_moduleCount.text = userprofile.userRecords[recordIndex].moduleRecord.Count + " Available Modules";

        string ed = "";
        DateTime dt = DateTime.Now;

        if (DateTime.TryParse(userprofile.userRecords[recordIndex].expirydate, out dt))
            ed = Convert.ToDateTime(userprofile.userRecords[recordIndex].expirydate).ToString("MMMM dd, yyyy");

        mt_record_valid_until_field.text = ed;

        if (userprofile.userRecords[recordIndex].hasFile || userprofile.userRecords[recordIndex].type == "IBT")
        {
            mt_record_details_downloadBtn.SetActive(true);
            mt_record_details_downloadBtn.GetComponent<Button>().onClick.AddListener(delegate { 
                            GetRecordFile(userprofile.userRecords[recordIndex]);
            });
        }
        else 
        {
            mt_record_details_downloadBtn.SetActive(false);
        }


        // Calculate Score.
        if (hasModuleData(userprofile.userRecords[recordIndex]))
        {
            Debug.Log("Current Course Score: " + cScore + " / " + mxScore);
            float p = (float)cScore / mxScore;
            mt_record_details_score_counter.fillAmount = p;
            mt_record_details_score_percent.text = Mathf.Round(p * 100) + "%";
            mt_record_details_nodata.SetActive(false);
        }
        else
        {
            mt_record_details_score_counter.fillAmount = 1;
            mt_record_details_score_percent.text = "N/A";
            mt_record_details_nodata.SetActive(true);
        }
        
    }

    /// <summary>
    /// Opens the document endpoint in the browser, with the record key, the record type and the
    /// employee key as query parameters.
    /// </summary>
    public void GetRecordFile(Records record)
    {
        Application.OpenURL("https://webtraining.training-centre.example/svc/ws.asmx/getDocument?r=" + record.key + "&c=" + record.type + "&n=" + database.dataStore.employeeProfile.ACMEmployeeKey);
    }


    // record details page.
    private void ToggleRecordDetails(bool visible)
    {
        // Guarded because a layout can leave the details view unassigned. SetView calls this on
        // every view change.
        if (mt_record_details_view != null)
            mt_record_details_view.SetActive(visible);

    }

    public void BTN_CloseRecordDetails()
    {
        ToggleRecordDetails(false);
    }
    

    /// <summary>
    /// Clears the other lists and rebuilds the training list. With showValidOnly, records whose
    /// isValid is false are skipped. Each item receives its record's index in userRecords. The
    /// empty notice is checked 0.1 s later so that destroyed children are no longer counted.
    /// </summary>
    private void PopulateTrainingRecords(bool showValidOnly)
    {
       
        ClearCourses();
        ClearDashboardCourses();
        noRecordsAvailable.SetActive(false);
        foreach (Transform child in mytraining_container)
            GameObject.Destroy(child.gameObject);
        

        // parse date
        DateTime dt = DateTime.Now;

        // instantiate records
        if (showValidOnly)
        {
            foreach (Records courseRecord in userprofile.userRecords)
            {
                if(courseRecord.isValid)
                {
                    GameObject item = Instantiate(mytraining_record_item);
                    item.transform.SetParent(mytraining_container);
                    item.transform.localScale = new Vector3(1.18f, 1.18f, 1.18f);
                    string cc = "";
                    string ed = "";

                    if (DateTime.TryParse(courseRecord.completiondate, out dt))
                        cc = Convert.ToDateTime(courseRecord.completiondate).ToString("MMMM dd, yyyy");

                    if (DateTime.TryParse(courseRecord.expirydate, out dt))
                        ed = Convert.ToDateTime(courseRecord.expirydate).ToString("MMMM dd, yyyy");

                    item.GetComponent<IBT_TrainingRecordItem>().InitRecordItem(courseRecord.coursename, cc, ed, courseRecord.isValid, courseRecord.isExpiringSoon, hasModuleData(courseRecord), userprofile.userRecords.IndexOf(courseRecord));
                }
            }
        }
        else
        {
            foreach (Records courseRecord in userprofile.userRecords)
            {
                GameObject item = Instantiate(mytraining_record_item);
                item.transform.SetParent(mytraining_container);
                item.transform.localScale = new Vector3(1.18f, 1.18f, 1.18f);
                string cc = "";
                string ed = "";

                if (DateTime.TryParse(courseRecord.completiondate, out dt))
                    cc = Convert.ToDateTime(courseRecord.completiondate).ToString("MMMM dd, yyyy");
                
                if (DateTime.TryParse(courseRecord.expirydate, out dt))
                    ed = Convert.ToDateTime(courseRecord.expirydate).ToString("MMMM dd, yyyy");

                item.GetComponent<IBT_TrainingRecordItem>().InitRecordItem(courseRecord.coursename, cc, ed, courseRecord.isValid, courseRecord.isExpiringSoon, hasModuleData(courseRecord), userprofile.userRecords.IndexOf(courseRecord));

            }
        }

        Invoke("UpdateTrainingAvailability", 0.1f);
        
    }

    private bool hasModuleData(Records record)
    { 
            // True when the record has at least one module. moduleRecord must not be null.
            if (record.moduleRecord.Count > 0)
                        return true;

        
        return false; 
    }

    private void UpdateTrainingAvailability()
    {
        // Shows the "no records" notice only when nothing was listed.
        if (mytraining_container.childCount == 0)
            noRecordsAvailable.SetActive(true);
        else
            noRecordsAvailable.SetActive(false);
    }
    // ========================================================================================= //
    // =============================== BROWSE COURSE ============================================ //
    // ========================================================================================= //

    public void InitBrowseCourses()
    {
        // Leaves search mode and lists the whole catalog from the courses field.
        ClearAllSearchFields();
        StartCoroutine(PopulateCourses(courses));
    }

    private void ClearCourses()
    {
        // Also empties the dashboard container, so every caller clears both lists.
        ClearDashboard();
        foreach (Transform child in courseItemContainer)
            GameObject.Destroy(child.gameObject);
    }

    public void OnFillItem(int index, GameObject item)
    {
        // Fills a list item from the engine's full courses list at the given index.
        item.GetComponent<IBT_CourseItem>().InitCourseItem(courses[index].coursename, courses[index].course_img, courses[index].coursevalidity, courses[index].courseduration, courses[index].coursemodulecount, courses[index].coursepurchasetype, courses[index].coursesubtitle, courses[index].coursedesc, courses[index].coursecost, courses[index].coursecostdetails, courses[index].courseNameID, courses[index].course_thumbnail);
        print("POPULATING COURSE ITEM DATA");
    }

    private void OnCourseScrollChange(Vector2 vector)
    {
        // Windowing is off during a search, because search results are all built at once.
        if (searchingCourses)
            return;

        // Near the bottom, adds the next course. Higher up, removes the last one. Between 0.2 and
        // 0.3 neither happens, so the two actions do not alternate every frame.
        if (vector.y <= 0.2f)
            CreateNextCourseItem();

        if (vector.y >= 0.3f)
            RemoveLastCourseItem();
    }

    /// <summary>
    /// Always reads from the engine's courses field, not from a list passed to PopulateCourses. An
    /// index past the end does nothing. A supplied item is reused and moved to the front instead of
    /// a new one being created. currentCourseIndex tracks the last index built.
    /// </summary>
    private void CreateCourseItem(int i, GameObject x = null)
    {
        if (i >= courses.Count)
            return;

        GameObject item;
        if (!x)
        {
            item = Instantiate(courseItem);
            item.transform.SetParent(courseItemContainer);
            item.transform.localScale = Vector3.one;
        }
        else
        {
            item = x;
            item.transform.SetParent(courseItemContainer);
            item.transform.SetAsFirstSibling();
        }

        item.GetComponent<IBT_CourseItem>().InitCourseItem(courses[i].coursename, courses[i].course_img, courses[i].coursevalidity, courses[i].courseduration, courses[i].coursemodulecount, courses[i].coursepurchasetype, courses[i].coursesubtitle, courses[i].coursedesc, courses[i].coursecost, courses[i].coursecostdetails, courses[i].courseNameID, courses[i].course_thumbnail);
        currentCourseIndex = i;
    }

    /// <summary>
    /// Builds the course after the last one created. At the end of the list, CreateCourseItem
    /// ignores the call.
    /// </summary>
    private void CreateNextCourseItem()
    {
        Debug.Log("CREATING NEW ITEM: " + (currentCourseIndex + 1));
        CreateCourseItem(currentCourseIndex + 1);
    }

    /// <summary>
    /// Keeps at least eight items. It removes the child at removedCourseIndex and advances that
    /// counter.
    /// </summary>
    private void RemoveFirstCourseItem()
    {
        if (courseItemContainer.childCount <= 7)
            return;

        Debug.Log("Removing index item: " + (currentCourseIndex - 6));
        GameObject item = courseItemContainer.GetChild(removedCourseIndex).gameObject;
        if (item == null)
            return;

        Destroy(item);
        removedCourseIndex++;
    }

    /// <summary>
    /// Keeps at least eight items. It removes the child at currentCourseIndex and steps the index
    /// back, so the next scroll to the bottom rebuilds that course.
    /// </summary>
    private void RemoveLastCourseItem()
    {
        if (courseItemContainer.childCount <= 7)
            return;

        Debug.Log("Removing loaded item at " + currentCourseIndex);
        GameObject item = courseItemContainer.GetChild(currentCourseIndex).gameObject;
        if (item == null)
            return;

        Destroy(item);
        currentCourseIndex--;
    }


    /// <summary>
    /// The parameter hides the courses field, so the count text and the desktop loop use the passed
    /// list. Mobile builds outside search attach the scroll listener once, on the ScrollRect two
    /// parents above the container, and create the first 7 items. Other cases list every course,
    /// one every 0.05 s.
    /// </summary>
    IEnumerator PopulateCourses(List<Course> courses)
    {
        ClearCourses();
        ClearDashboardCourses();

        courseCount.text = courses.Count + " Available Courses";
        if (courses.Count > 0)
        {
            currentCourseIndex = 0;

            bool mobile = false;
            if (FileManager.fm.mobileBuild)
                if(!searchingCourses)
                    mobile = true;

            if (mobile)
            {
                if (courseScrollRect == null)
                {
                    courseScrollRect = courseItemContainer.transform.parent.transform.parent.GetComponent<ScrollRect>();
                    courseScrollRect.onValueChanged.AddListener(OnCourseScrollChange);
                }

                for (int i = 0; i < 7; i++)
                    CreateCourseItem(i);
            }
            else
            {
                foreach (Course c in courses)
                    {
                        GameObject item = Instantiate(courseItem);
                        item.transform.SetParent(courseItemContainer);
                        item.transform.localScale = Vector3.one;
                        item.GetComponent<IBT_CourseItem>().InitCourseItem(c.coursename, c.course_img, c.coursevalidity, c.courseduration, c.coursemodulecount, c.coursepurchasetype, c.coursesubtitle, c.coursedesc, c.coursecost, c.coursecostdetails, c.courseNameID, c.course_thumbnail);
                        yield return new WaitForSeconds(0.05f);
                    }
            }

            Debug.Log("<color=lime>< Populated Browse Courses ></color>");
        }
    }

    // ========================================================================================= //
    // =============================== USER PROFILE VIEW ======================================= //
    // ========================================================================================= //

    public void InitProfile()
    {
        // populate profile
        if (userprofile.profileImg != null)
            profile_image.texture = userprofile.profileImg;
        else
            profile_image.texture = defaultProfileImage;

        // Copies the profile into the form. The date of birth is made read-only here, while the
        // other fields keep their interactivity.
        profile_welvozoID.text = userprofile.welvozoID;
        profile_qr.texture = userprofile.qrImg;
        profile_firstname.text = userprofile.firstname;
        profile_lastname.text = userprofile.lastname;
        profile_phonenumber.text = userprofile.phonenumber;
        profile_dateofbirth.text = userprofile.dateofbirth;
        profile_email.text = userprofile.emailaddress;
        profile_username.text = userprofile.username;
        profile_dateofbirth.interactable = false;

        // The company name "Generic Standing" means the user has no company, so the no-company
        // notice is shown instead of a logo and name.
        if (userprofile.companyname != "Generic Standing")
        {
            noCompany.SetActive(false);
            companyLogo.texture = GetCompanyLogo(userprofile.CompanyLogoID);
            companyName.text = userprofile.companyname;
        }
        else
        {
            noCompany.SetActive(true);
        }
            

        profileFullname.text = userprofile.lastname + ", " + userprofile.firstname;

        profileSB.value = 1;

        Debug.Log("<color=lime>< Init User Profile - [ VIEW ] ></color>");
    }

    /// <summary>
    /// Any index above the last logo falls back to the default image. For example, with 3 logos,
    /// index 3 gets the default.
    /// </summary>
    private Texture2D GetCompanyLogo(int companyIndex)
    {
        if (companyIndex > company_logos.Count-1)
            return company_default_image;
        
        return company_logos[companyIndex].companyLogo;
    }

    /// <summary>
    /// Reloads each enrolled course's image through Database.ReadWriteImage, keyed by courseNameID
    /// in the cache folder.
    /// </summary>
    private void ReCache()
    {
        for (int e = 0; e < database.dataStore.employeeProfile.enrolledCourses.Count(); e++)
        {
            database.dataStore.employeeProfile.enrolledCourses[e].course_img = database.ReadWriteImage(database.dataStore.employeeProfile.enrolledCourses[e].courseNameID, myIBTCache, ref database.dataStore.employeeProfile.enrolledCourses[e].coursethumbnail);
        }
    }

    public void GoToPreviousNav()
    {
        SetNav(previousNav);
    }

    /// <summary>
    /// Each case shows its view, sets the nav buttons and, where needed, fills that section. Cases
    /// 3 and 4 record previousNav after the view change, which gives the same result as the other
    /// cases. The browse case also calls LoadCourseCatalog after 0.5 s. Unknown indices do nothing.
    /// </summary>
    public void SetNav(int navIndex)
    {
        switch (navIndex)
        {
            default:
                break;
            // dashboard //
            case 0:
                previousNav = currentNav;
                currentNav = 0;

                SetView(1);
                NavigationState(0);
                InitDashboard();
                break;

            // training //
            case 1:
                previousNav = currentNav;
                currentNav = 1;

                SetView(2);
                NavigationState(1);
                InitMyTraining();
                break;

            // courses //
            case 2:
                previousNav = currentNav;
                currentNav = 2;

                SetView(3);
                NavigationState(2);
                InitBrowseCourses();
                Invoke("LoadCourseCatalog", 0.5f);
                break;

            // account profile //
            // do not disable button
            case 3:
                SetView(9);
                NavigationState(3);
                InitProfile();
                previousNav = currentNav;
                currentNav = 3;
                break;

            // PURCHASE IBT STEP #2
            // course details //  
            case 4:
                // View 12 has no nav button, so NavigationState(4) leaves every button enabled.
                SetView(12);
                NavigationState(4);
                previousNav = currentNav;
                currentNav = 4;
                break;

                
        }
    }

    /// <summary>
    /// Only when the catalog has not yet arrived, registers for the catalog pass of
    /// onImagesDownloaded and starts the catalog request.
    /// </summary>
    private void LoadCourseCatalog()
    {
        if (!database.doneGetCatalog)
        {
            database.registerObject(this);
            LoadCatalogue();
        }
    }

    /// <summary>
    /// Enables every nav button, then disables the current section's button. The browse button is
    /// enabled only once the catalog has arrived. B_AccountProfile is checked because a layout can
    /// leave it unassigned.
    /// </summary>
    private void NavigationState(int ID)
    {
        // RESET
        B_Dashboard.interactable = true;
        B_MyTraining.interactable = true;
        
        if(B_AccountProfile)
            B_AccountProfile.interactable = true;

        // disable browser if inactive.
        if(catalogEnabled)
        B_BrowseCourses.interactable = true;

        switch (ID)
        {
            default: // disable all
                break;

            case 0:
                B_Dashboard.interactable = false;
                break;

            case 1:
                B_MyTraining.interactable = false;
                break;

            case 2:
                B_BrowseCourses.interactable = false;
                break;

            case 3:
                if (B_AccountProfile)
                    B_AccountProfile.interactable = false;
                break;
        }
    }

    /// <summary>
    /// The master view holds the signed-in interface; Reset and logout hide it, and login shows it.
    /// </summary>
    private void ToggleMasterView(bool visible)
    {
        masterView.SetActive(visible);
    }

    /// <summary>
    /// Views 6 and 8 are shown on top of the current screen without hiding anything. Any other
    /// index hides every assigned view and then shows the requested one. The record details panel
    /// always closes first. viewID must be a valid index into views.
    /// </summary>
    public void SetView(int viewID)
    {
        ToggleRecordDetails(false);
        if (viewID == 6) // payment view
        {
            views[viewID].viewObj.SetActive(true);
        }
        else if (viewID == 8) // confirm logout
        {
            views[viewID].viewObj.SetActive(true);
        }
        else
        {
            foreach (Views v in views)
            {
                if (v.viewObj != null)
                    v.viewObj.SetActive(false);
                else
                    continue;
            }

            if (views[viewID].viewObj != null)
                views[viewID].viewObj.SetActive(true);
        }
    }

    IEnumerator WaitForLoad()
    {
        yield return new WaitForSecondsRealtime(0.5f);
    }

    /// <summary>
    /// Subscribes getQRResult each time the camera opens, and closeQRCamera unsubscribes it. The
    /// two calls must be paired, or one scan will deliver its result twice.
    /// </summary>
    public void loadQRCamera()
    {
        qrDecodeCamera.enabled = true;
        qrcodedecodecontroller.Reset();
        qrcodedecodecontroller.onQRScanFinished += getQRResult;
        mainLoginPanel.SetActive(false);
        qrPanel.SetActive(true);
        qrcodedecodecontroller.StartWork();
    }

    public void closeQRCamera()
    {
        qrcodedecodecontroller.StopWork();
        qrDecodeCamera.enabled = false;
        qrPanel.SetActive(false);
        mainLoginPanel.SetActive(true);
        qrcodedecodecontroller.onQRScanFinished -= getQRResult;
        qrcodedecodecontroller.Reset();
    }

    /// <summary>
    /// Closes the camera, then uses the decoded text as the username with a fixed literal password
    /// and forces save-login on. FillLoginInfo submits when autoLogin is set; otherwise the form is
    /// submitted here, so each scan sends exactly one login request.
    /// </summary>
    void getQRResult(string resultStr)
    {
        closeQRCamera();
        saveLogin = true;
        sc.SetSaveLogin(true);
        FillLoginInfo(resultStr, "QRLOGIN");
        if (!autoLogin)
            DebugLogin();
    }
}
