/*
 * Enables or disables the toolbar buttons depending on whether FileManager has an active file,
 * dimming the icon of each disabled button. The single instance is kept in tbc and across scene
 * loads. Start applies the state once, and UpdateToolbarStatus is public so it can be run again
 * after the file state changes. New, Open and Pause are not touched here and stay as set in the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolbarController : MonoBehaviour
{
    [SerializeField] private Button _NewFile;            //Button:New Course 
    [SerializeField] private Button _OpenFile;           //Button:Open Course
    [SerializeField] private Button _SaveFile;           //Button:Save Course
    [SerializeField] private Button _LockFile;           //Button:Lock / Unlock Course
    [SerializeField] private Button _ReloadFile;
    [SerializeField] private Button _PublishFile;
    [SerializeField] private Button _PlayFile;           //Button: Play;
    [SerializeField] private Button _StopFile;           //Button: Stop / Stage Mode
    [SerializeField] private Button _PauseFile;          //Button: Pause
    private float lastTime;

    //This color is used in the toolbar to set the color of the button's image when it is disabled. It looks better than changing the opacity.
    private float refreshInterval = 2f;
    /// <summary>
    /// Assigned to a button's first-child Image when that button is disabled.
    /// </summary>
    private Color disabledColor = new Color(0.4f, 0.4f, 0.4f, 0.30f);

    //Static instance for accessing this class at any time.
    public static ToolbarController tbc;
	
    #region INIT
    void Awake ()
    {
        print("<color=lime>INIT:</color><color=white>AWAKE: TOOLBAR CONTROLLER</color>");

        //Setup Singleton // Check for Duplicates
        if (tbc == null) 
        {
            // The first instance becomes tbc; any later copy destroys its whole GameObject
            // immediately.
            tbc = this;
            DontDestroyOnLoad(this);
        }
        else { DestroyImmediate(this.gameObject); }
    }
	
	// Use this for initialization
	void Start ()
	{
        // Reads FileManager.fm, so that instance has to be set before this Start runs.
        UpdateToolbarStatus();
	}

    #endregion

    #region UPDATE
    public void UpdateToolbarStatus()
    {
        // Removes the first object found with the ToolTip tag before the buttons change state.
        Destroy(GameObject.FindGameObjectWithTag("ToolTip"));
        Debug.Log("[ Updating Toolbar Status ]");
        // Each button's icon is the Image on its first child; enabling sets a colour per button,
        // while disabling uses disabledColor.
        if (FileManager.fm.activeFile)
        {
            _SaveFile.interactable = true;
            _SaveFile.transform.GetChild(0).GetComponent<Image>().color = Color.green;

            _LockFile.interactable = true;
            _LockFile.transform.GetChild(0).GetComponent<Image>().color = new Color(255, 0, 0, 255);

            _ReloadFile.interactable = true;
            _ReloadFile.transform.GetChild(0).GetComponent<Image>().color = Color.cyan;

            _PublishFile.interactable = true;
            _PublishFile.transform.GetChild(0).GetComponent<Image>().color = Color.white;

            _PlayFile.interactable = true;
            _PlayFile.transform.GetChild(0).GetComponent<Image>().color = Color.white;

            _StopFile.interactable = true;
            _StopFile.transform.GetChild(0).GetComponent<Image>().color = Color.white;

        }
        else
        {
            _SaveFile.interactable = false;
            _SaveFile.transform.GetChild(0).GetComponent<Image>().color = disabledColor;

            _LockFile.interactable = false;
            _LockFile.transform.GetChild(0).GetComponent<Image>().color = disabledColor;

            _ReloadFile.interactable = false;
            _ReloadFile.transform.GetChild(0).GetComponent<Image>().color = disabledColor;

            _PlayFile.interactable = false;
            _PlayFile.transform.GetChild(0).GetComponent<Image>().color = disabledColor;

            _StopFile.interactable = false;
            _StopFile.transform.GetChild(0).GetComponent<Image>().color = disabledColor;

            _PublishFile.interactable = false;
            _PublishFile.transform.GetChild(0).GetComponent<Image>().color = disabledColor;
        }

        // Applied after either branch, so Lock and Reload end up disabled and dimmed whether or
        // not a file is open, overwriting what the branches set.
        _LockFile.interactable = false;
        _LockFile.transform.GetChild(0).GetComponent<Image>().color = disabledColor;

        _ReloadFile.interactable = false;
        _ReloadFile.transform.GetChild(0).GetComponent<Image>().color = disabledColor;

    }
    #endregion

}
