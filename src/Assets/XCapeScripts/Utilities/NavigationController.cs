/// NavigationController runs all Toolbar Interactions
/// 
/// (0) Base Functions
///     - Init
///     
/// (1) File Functions
///     - New Course
///     - Open Course
///     - Save Course
///     - Save Course As
///     - Close Course
/// 
/// (2) Edit Functions
///     - Edit Timeline
///     - Edit Course Settings
/// 
/// (3) Window Functions
///     - Course Modules
///     - Slide Inspector
///     - Slide Elements
///     - File Information
///     - Test Sequences
/// 
/// (4) Help Functions
///     - About Xcape
///     - Support Center
/// </summary>
/// 
/// 

using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;


/// <summary>
/// Singleton that turns toolbar dropdown picks into actions. Start fills each dropdown from its
/// item list. A ToggleListener click passes that dropdown's selected index to _File, _Edit, _Window
/// or _Help. NavigationCheck greys out items that need an open file or a selected slide. It must
/// share a GameObject with ViewController, because ToggleListener reaches it through
/// ViewController.vc. It also needs a SlideController on that object, which navChk_Window reads.
/// </summary>
public class NavigationController : MonoBehaviour {

    #region _var
    [Header("< TOOLBAR MENU SETUP >")]
    [Header(" (1) ADD NEW TOOLBAR MENU ITEM")]
    [Header(" (2) ADD LOGIC TO SETUP ie: _File(int _ID)")]
    [Space(15)]
    public static NavigationController nc;

    /// <summary>
    /// Entries are added to the dropdown in list order, so with an initially empty dropdown an
    /// entry's index is the ID _File receives; reordering the list changes which action each label
    /// runs.
    /// </summary>
    [Header("FILE MENU ITEMS")]
    public List<m_File> _file = new List<m_File>();


    /// <summary>
    /// _Edit indexes this list with the same ID it switches on, so the list needs an entry for
    /// every ID the Edit dropdown can send; index 7 holds the snapping toggle state.
    /// </summary>
    [Header("EDIT MENU ITEMS")]
    public List<m_Edit> _edit = new List<m_Edit>();


    /// <summary>
    /// Index order has to match the cases in _Window: 0 modules, 1 timeline, 2 slide inspector, 3
    /// element inspector, 4 element hierarchy, 5 file information, 6 tests.
    /// </summary>
    [Header("FILE MENU ITEMS")]
    public List<m_Window> _window = new List<m_Window>();


    /// <summary>
    /// Index 0 opens the About dialog and index 1 opens the documentation page in the browser.
    /// </summary>
    [Header("FILE MENU ITEMS")]
    public List<m_Help> _help = new List<m_Help>();

    [Space(3)]
    public Dropdown d_file;
    [Space(3)]
    public Dropdown d_edit;
    [Space(3)]
    public Dropdown d_window;
    [Space(3)]
    public Dropdown d_help;

    /// <summary>
    /// Gate shared by _File, _Edit, _Window and _Help: the first accepted pick clears it and
    /// ResetNav restores it 0.3 seconds later, so any pick in between is dropped.
    /// </summary>
    private bool nav_available = true;
    /// <summary>
    /// Filled by CheckUtilities right before the Edit menu is validated; read at any other time
    /// they may be stale.
    /// </summary>
    public bool
        canUndo, 
        canRedo,
        canCopy, 
        canPaste, 
        canDelete;
    #endregion

    #region _init
    void Awake()
    {
        print("<color=lime>INIT:</color><color=white>AWAKE: NAVIGATION CONTROLLER</color>");

        //Setup Singleton // Check for Duplicates
        if (nc == null) {
            // The first instance becomes the static nc; a later copy destroys its whole GameObject
            // immediately, taking every component on that object with it.
            nc = this;
            // Unity applies this to the component's GameObject, which has to be a root object for
            // it to survive scene loads.
            DontDestroyOnLoad(this);
        }
        else { DestroyImmediate(gameObject); }
	}

    #region _delegates
    public delegate void UndoAction();
    /// <summary>
    /// Edit commands are broadcast through static events, so listeners subscribe without a
    /// reference to this controller; a null event means no listener, and each raise below is
    /// skipped in that case.
    /// </summary>
    public static event UndoAction OnUndo;

    public delegate void RedoAction();
    public static event RedoAction OnRedo;

    public delegate void CopyAction();
    public static event CopyAction OnCopy;

    public delegate void PasteAction();
    public static event PasteAction OnPaste;

    public delegate void DeleteAction (); //Ref.:RefreshInspector
    public static event DeleteAction OnDelete;

    public delegate void DuplicateAction();
    public static event DuplicateAction OnDuplicate;

    public delegate void SelectAllAction();
    public static event SelectAllAction OnSelectAll;
    #endregion


    void Start()
    {
        print("<color=lime>INIT:</color><color=white>START: NAVIGATION CONTROLLER</color>");

        // Each builder runs once here; calling one again would append its labels a second time,
        // because options are only added, never cleared.
        BuildFileMenu();
        BuildEditMenu();
        BuildWindowMenu();
        BuildHelpMenu();
	}

    /// <summary>
    /// Closes the open list of all four dropdowns; only _File calls it.
    /// </summary>
    private void HideTopNavigation()
    {
        d_file.Hide();
        d_edit.Hide();
        d_help.Hide();
        d_window.Hide();
    }
    #endregion

    #region _build
    /// <summary>
    /// All four builders follow the same steps: append one option per list entry, give each tagged
    /// menu object a running id, then refresh the caption.
    /// </summary>
    void BuildFileMenu()
    {
        int menuItems;

        //   -- Find Menu Items From Array --
        //   List all toolBar items on panel & refresh List

        menuItems = _file.Count;
        // An empty list adds no options and leaves the dropdown as set in the scene.
        for (int i = 0; i < menuItems; ++i)
        {
            // Options already set on the dropdown in the scene stay in front of these and shift
            // every index by their count.
            d_file.options.Add(new Dropdown.OptionData() { text = _file[i]._name });

        }

        //   -- Assign ID to each item --
        var uiItem = GameObject.FindGameObjectsWithTag("_File"); //Find All Game Objects Witth Tag{"_File"};
        // FindGameObjectsWithTag returns only active objects, so menu items that are inactive at
        // Start get no id.
        ToggleListener toggle;
        //Build ID for each item
        for (int i = 0; i < uiItem.Length; i++)
        {
            // Each tagged object needs a ToggleListener; otherwise GetComponent returns null and
            // setting id throws.
            toggle = uiItem[i].GetComponent<ToggleListener>();
            //Set I.D.
            toggle.id = i;
        }

        // Updates the caption to match the current value now that the options changed.
        d_file.RefreshShownValue();
    }

    /// <summary>
    /// Same steps as BuildFileMenu, using the _edit list, d_edit and the "_Edit" tag.
    /// </summary>
    void BuildEditMenu()
    {
        int menuItems;

        //   -- Find Menu Items From Array --
        //   List all toolBar items on panel & refresh List

        menuItems = _edit.Count;
        for (int i = 0; i < menuItems; ++i)
        {
            d_edit.options.Add(new Dropdown.OptionData() { text = _edit[i]._name });

        }

        //   -- Assign ID to each item --
        var uiItem = GameObject.FindGameObjectsWithTag("_Edit"); //Find All Game Objects Witth Tag{"_File"};
        ToggleListener toggle;
        //Build ID for each item
        for (int i = 0; i < uiItem.Length; i++)
        {
            toggle = uiItem[i].GetComponent<ToggleListener>();
            //Set I.D.
            toggle.id = i;
        }

        d_edit.RefreshShownValue();
    }

    /// <summary>
    /// Same steps as BuildFileMenu, using the _window list, d_window and the "_Window" tag.
    /// </summary>
    void BuildWindowMenu()
    {
        int menuItems;

        //   -- Find Menu Items From Array --
        //   List all toolBar items on panel & refresh List

        menuItems = _window.Count;
        for (int i = 0; i < menuItems; ++i)
        {
            d_window.options.Add(new Dropdown.OptionData() { text = _window[i]._name });

        }

        //   -- Assign ID to each item --
        var uiItem = GameObject.FindGameObjectsWithTag("_Window"); //Find All Game Objects Witth Tag{"_File"};
        ToggleListener toggle;
        //Build ID for each item
        for (int i = 0; i < uiItem.Length; i++)
        {
            toggle = uiItem[i].GetComponent<ToggleListener>();
            //Set I.D.
            toggle.id = i;
        }

        d_window.RefreshShownValue();
    }

    /// <summary>
    /// Same steps as BuildFileMenu, using the _help list, d_help and the "_Help" tag.
    /// </summary>
    void BuildHelpMenu()
    {
        int menuItems;

        //   -- Find Menu Items From Array --
        //   List all toolBar items on panel & refresh List

        menuItems = _help.Count;
        for (int i = 0; i < menuItems; ++i)
        {
            d_help.options.Add(new Dropdown.OptionData() { text = _help[i]._name });

        }

        //   -- Assign ID to each item --
        GameObject[] uiItem = GameObject.FindGameObjectsWithTag("_Help"); //Find All Game Objects Witth Tag{"_File"};
        ToggleListener toggle;
        //Build ID for each item
        for (int i = 0; i < uiItem.Length; i++)
        {
            toggle = uiItem[i].GetComponent<ToggleListener>();
            //Set I.D.
            toggle.id = i;
        }

        d_help.RefreshShownValue();
    }

    /// <summary>
    /// Called only by name through Invoke, so renaming it leaves the gate closed for good.
    /// </summary>
    void ResetNav()
    {
        nav_available = true;
    }
    #endregion

    #region _navigation

    #region _edit
   /// <summary>
   /// Edit dispatch without the nav_available gate and with its own ID map. Here 5 raises
   /// OnDuplicate and 6 OnSelectAll, while _Edit uses 5 and 6 for the settings and resources
   /// windows. IDs outside 0 to 6 do nothing.
   /// </summary>
   public void _EditComand(int _ID)
    {
        switch (_ID)
        {
            case 0:
                if (OnUndo != null)
                {
                    OnUndo();
                }
                break;
            case 1:
                if (OnRedo != null)
                {
                    OnRedo();
                }
                break;
            case 2:
                if (OnCopy != null)
                {
                    OnCopy();
                }
                break;
            case 3:
                if (OnPaste != null)
                {
                    OnPaste();
                }
                break;
            case 4:
                if (OnDelete != null)
                {
                    OnDelete();
                }
                break;
            case 5:
                if (OnDuplicate != null)
                {
                    OnDuplicate();
                }
                break;
            case 6:
                if (OnSelectAll != null)
                {
                    OnSelectAll();
                }
                break;
        }
    }
    #endregion
    /// <summary>
    /// The ID is the File dropdown index: 0 new, 1 open, 2 save, 3 save as, 4 close, 5 quit. Any
    /// other ID still closes the gate and schedules ResetNav.
    /// </summary>
    public void _File(int _ID)
    {
        // Picks arriving while the gate is closed are ignored without any feedback.
        if (nav_available == false) { return; }
        HideTopNavigation();
        // Cleared before the action runs; the Invoke after the switch reopens the gate 0.3 seconds
        // later.
        nav_available = false;

        switch (_ID){
            case 0:
                print("<color=magenta>FILE:</color><color=white><NEW FILE></color>");
                FileManager.fm.NewFile();
                break;
            case 1:
                print("<color=magenta>FILE:</color><color=white><OPEN FILE></color>");
                FileManager.fm.OpenFile("", false);
                break;
            case 2:
                print("<color=magenta>FILE:</color><color=white><SAVE FILE></color>");
                // Saves to the current file, whereas ID 3 goes through SaveFile for save-as.
                FileManager.fm.SaveCurrentFile();
                break;
            case 3:
                print("<color=magenta>FILE:</color><color=white><SAVE FILE AS></color>");
                FileManager.fm.SaveFile();
                break;
            case 4:
                print("<color=magenta>FILE:</color><color=white><CLOSE FILE></color>");
                FileManager.fm.CloseFile();
                break;
            case 5:
                print("<color=magenta>FILE:</color><color=white><EXIT></color>");
                // Application.Quit has no effect when running inside the editor.
                Application.Quit();
                break;
        }

        //Run Reset
        Invoke("ResetNav", 0.3f);
    }

    /// <summary>
    /// ID 0 hides every panel, then opens panel 2 as a dialog, so the recorded current panel is
    /// left as it was; ID 1 opens the documentation page in the system browser.
    /// </summary>
    public void _Help(int _ID)
    {
        if (nav_available == false) { return; }
        nav_available = false;

        switch (_ID)
        {
            case 0:
                print("<color=magenta>MENU:</color><color=white><HELP > ABOUT></color>");
                ViewController.vc.CloseAllViews();
                ViewController.vc.SetDialogView(2);
                break;
            case 1:
                print("<color=magenta>MENU:</color><color=white><HELP > SUPPORT></color>");
                Application.OpenURL("http://www.docs-portal.example/XC/Documentation");
                break;
        }

        //Run Reset
        Invoke("ResetNav", 0.3f);
    }

    public void _Window(int _ID)
    {
        if (nav_available == false) { return; }
        nav_available = false;

        switch (_ID)
        {
            case 0: 
                print("<color=magenta>MENU:</color><color=white><WINDOW > COURSE MODULES></color>");
                // Opened as a dialog, so the current panel stays visible and recorded; the
                // ModuleController on FileManager's object is then initialised.
                ViewController.vc.SetDialogView((int)ViewController.panel_list.course_module);
                FileManager.fm.GetComponent<ModuleController>().Init();
                break;
            case 1:
                print("<color=magenta>MENU:</color><color=white><WINDOW > TIMELINE EDITOR></color>");
                // The timeline editor is panel 3, which CloseDialogView also hides when the
                // module_slide panel is closed.
                ViewController.vc.SetDialogView(3);
                break;
            case 2:
                print("<color=magenta>MENU:</color><color=white><WINDOW > SLIDE INSPECTOR></color>");
                // SetView hides the recorded current panel and makes panel 8 current, keeping the
                // old one as previousPanelID for GoBack.
                ViewController.vc.SetView(8);
                FileManager.fm.GetComponent<SlidePropertiesInspector>().InitInspector();
                break;
            case 3: //<Element Inspector>
                print("<color=magenta>MENU:</color><color=white><WINDOW > ELEMENT INSPECTOR></color>");
                ViewController.vc.SetView(10);
                FileManager.fm.GetComponent<SlideElementInspector>().InitInspector();
                break;
            case 4: //<Element Hierarchy>
                print("<color=magenta>MENU:</color><color=white><WINDOW > SLIDE ELENMENTS></color>");
                ViewController.vc.SetView(11);
                FileManager.fm.GetComponent<SlideElementsController>().Refresh();
                break;
            case 5:
                print("<color=magenta>MENU:</color><color=white><WINDOW > FILE INFORMATION></color>");
                ViewController.vc.CloseAllViews();
                // All panels are hidden first, then panel 1 becomes current; if it already was
                // current, SetView hides it and ViewManager shows it again.
                ViewController.vc.SetView(1);
                break;
            case 6:
                print("<color=magenta>MENU:</color><color=white><WINDOW > TEST MODULES></color>");
                ViewController.vc.CloseAllViews();
                // TestView is panel 12, opened as a dialog after all panels are hidden, so the
                // recorded current panel is left unchanged even though it is hidden.
                ViewController.vc.SetDialogView((int)ViewController.UIPanels.TestView);
                FileManager.fm.GetComponent<TestModuleController>().Init();
                break;
        }

        //Run Reset
        Invoke("ResetNav", 0.3f);
    }

    /// <summary>
    /// IDs 0 to 4 raise the undo, redo, copy, paste and delete events; 5 and 6 hide all panels and
    /// open course settings (panel 4) or resources (panel 14); 7 flips global snapping. After the
    /// switch, _edit[_ID] is read for every ID, so the ID must be a valid index into _edit.
    /// </summary>
    public void _Edit(int _ID)
    {
        if (nav_available == false) { return; }
        nav_available = false;

        switch (_ID)
        {
            case 0:
                if (OnUndo != null)
                {
                    OnUndo();
                }
                break;
            case 1:
                if (OnRedo != null)
                {
                    OnRedo();
                }
                break;
            case 2:
                if (OnCopy != null)
                {
                    OnCopy();
                }
                break;
            case 3:
                if (OnPaste != null)
                {
                    OnPaste();
                }
                break;
            case 4:
                if (OnDelete != null)
                {
                    OnDelete();
                }
                break;
            case 5: //<SETTINGS>
                print("<color=magenta>MENU:</color><color=white><EDIT > COURSE SETTINGS></color>");
                // hideViews also leaves the splash hidden, unlike resetViews.
                ViewController.vc.hideViews();
                ViewController.vc.SetDialogView(4);
                FileManager.fm.GetComponent<CourseSettingsController>().UpdateData();
                break;
            case 6: //<RESOURCES>
                print("<color=magenta>MENU:</color><color=white><EDIT > COURSE RESOURCES></color>");
                //Show Resources.Window
                ViewController.vc.hideViews();
                // Panel 14 equals ViewToClose.COURSE_TOOLS_RESOURCES, the value used to close this
                // window.
                ViewController.vc.SetDialogView(14);
                FileManager.fm.GetComponent<CourseResources>().Init();

                break;
            case 7:
                // The negation of toggledOn is passed because toggledOn is only flipped after the
                // switch. With toggledOn false, snapping is enabled, then toggledOn becomes true
                // and the label gets a check mark.
                print("<color=magenta>MENU:</color><color=white><EDIT > TOGGLE SNAPPING></color>");
                //global snapping is easier than setting the alignment for each individual element
                ElementAlignmentTools.sharedInstance.SetSnappingEnabled(!_edit[_ID].toggledOn);
                break;
        }

        //Handle Toggle Events
        if (_edit[_ID]._isToggle)
        {
            // Only entries marked _isToggle keep an on state; it lives in the serialized list, so
            // each run starts from the inspector value.
            _edit[_ID].toggledOn = !_edit[_ID].toggledOn;
            if (_edit[_ID].toggledOn)
            {
                // The label is rebuilt from _name each time, so the check-mark prefix never
                // stacks.
                d_edit.options[_ID].text = "✓ " + _edit[_ID]._name;
            }
            else
            {
                d_edit.options[_ID].text = _edit[_ID]._name;
            }
        }

        //Run Reset
        Invoke("ResetNav", 0.3f);
    }
    #endregion

    #region _validation
    /// <summary>
    /// Menu numbers are 0 File, 1 Edit, 2 Window, 3 Help; any other number does nothing.
    /// </summary>
    public void NavigationCheck(int menuID)
    {
        switch(menuID)
        {
            case 0: //<FILE MENU>
                navChk_File();
                break;
            case 1: //<EDIT MENU>
                navChk_Edit();
                break;
            case 2: //<WINDOW MENU>
                navChk_Window();
                break;
            case 3: //<HELP MENU>
                navChk_Help();
                break;
        }
    }

    private void navChk_File()
    {
        GameObject[] uiItem = GameObject.FindGameObjectsWithTag("_File");
        // Sorting by sibling index makes array positions follow the on-screen order, so positions
        // 2 to 4 are save, save as and close; fewer than five active "_File" objects makes the
        // indexing throw.
        System.Array.Sort(uiItem, (a, b) => a.transform.GetSiblingIndex().CompareTo(b.transform.GetSiblingIndex()));

        // Items 0, 1 and 5 (new, open, quit) are not changed here and stay usable without a file.
        if (FileManager.fm.activeFile)
        {
            //Enable [SAVE / CLOSE] Menus
            uiItem[2].GetComponent<ToggleListener>().ToggleInteractivity(true);
            uiItem[3].GetComponent<ToggleListener>().ToggleInteractivity(true);
            uiItem[4].GetComponent<ToggleListener>().ToggleInteractivity(true);
        }
        else
        {
            //Disable [SAVE / CLOSE] Menus
            uiItem[2].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[3].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[4].GetComponent<ToggleListener>().ToggleInteractivity(false);
        }
    }

    /// <summary>
    /// Copy, paste and delete are each true when either the slide elements or the timeline editor
    /// reports it can act.
    /// </summary>
    private void CheckUtilities()
    {
        canUndo = FileManager.fm.CanUndo();
        canRedo = FileManager.fm.CanRedo();
        canCopy = ElementUtilities.eu.canCopy() || TimelineEditor.tle.CanCopyNode();
        canPaste = ElementUtilities.eu.canPaste() || TimelineEditor.tle.CanPasteNode();
        canDelete = ElementUtilities.eu.canDelete() || TimelineEditor.tle.CanDeleteNode();
    }

    private void navChk_Edit()
    {
        Debug.Log("Navigation Controller [ Check ]");
        CheckUtilities();
        GameObject[] uiItem = GameObject.FindGameObjectsWithTag("_Edit");
        // Sorted the same way as in navChk_File; at least seven active "_Edit" objects are needed.
        System.Array.Sort(uiItem, (a, b) => a.transform.GetSiblingIndex().CompareTo(b.transform.GetSiblingIndex()));

        // With a file open, items 0 to 4 follow the flags and items 5 and 6 are enabled; without a
        // file, all seven are disabled.
        if (FileManager.fm.activeFile)
        {
            uiItem[0].GetComponent<ToggleListener>().ToggleInteractivity(canUndo);
            uiItem[1].GetComponent<ToggleListener>().ToggleInteractivity(canRedo);
            uiItem[2].GetComponent<ToggleListener>().ToggleInteractivity(canCopy);
            uiItem[3].GetComponent<ToggleListener>().ToggleInteractivity(canPaste);
            uiItem[4].GetComponent<ToggleListener>().ToggleInteractivity(canDelete);
            uiItem[5].GetComponent<ToggleListener>().ToggleInteractivity(true);
            uiItem[6].GetComponent<ToggleListener>().ToggleInteractivity(true);
        }
        else
        {
            uiItem[0].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[1].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[2].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[3].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[4].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[5].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[6].GetComponent<ToggleListener>().ToggleInteractivity(false);
        }
    }

    private void navChk_Window()
    {
        GameObject[] uiItem = GameObject.FindGameObjectsWithTag("_Window");
        // Sorted by sibling index as well; at least seven active "_Window" objects are needed.
        System.Array.Sort(uiItem, (a, b) => a.transform.GetSiblingIndex().CompareTo(b.transform.GetSiblingIndex()));

        if (FileManager.fm.activeFile)
        {
            uiItem[0].GetComponent<ToggleListener>().ToggleInteractivity(true);
            // Items 1 to 4 (timeline, slide inspector, element inspector, element hierarchy) need
            // a selected slide, read from the SlideController on this same GameObject.
            uiItem[1].GetComponent<ToggleListener>().ToggleInteractivity(GetComponent<SlideController>().hasSelectedSlide());
            uiItem[2].GetComponent<ToggleListener>().ToggleInteractivity(GetComponent<SlideController>().hasSelectedSlide());
            uiItem[3].GetComponent<ToggleListener>().ToggleInteractivity(GetComponent<SlideController>().hasSelectedSlide());
            uiItem[4].GetComponent<ToggleListener>().ToggleInteractivity(GetComponent<SlideController>().hasSelectedSlide());
            // File information and test modules need only an open file.
            uiItem[5].GetComponent<ToggleListener>().ToggleInteractivity(true);
            uiItem[6].GetComponent<ToggleListener>().ToggleInteractivity(true);
        }
        else
        {
            uiItem[0].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[1].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[2].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[3].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[4].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[5].GetComponent<ToggleListener>().ToggleInteractivity(false);
            uiItem[6].GetComponent<ToggleListener>().ToggleInteractivity(false);
        }
    }

    /// <summary>
    /// Help items are never changed, so NavigationCheck(3) does nothing.
    /// </summary>
    private void navChk_Help()
    {
    }
    #endregion
}

#region _menu_items
/// <summary>
/// Inspector data for one menu entry; _name becomes the dropdown label.
/// </summary>
[System.Serializable]
public class m_File
{
    public string _name;
    public string _tooltip;
}

[System.Serializable]
public class m_Edit
{
    public string _name;
    public string _tooltip;
    /// <summary>
    /// When set, _Edit flips toggledOn on each pick and prefixes the label with a check mark while
    /// it is on.
    /// </summary>
    public bool _isToggle;
    public bool toggledOn;
}

[System.Serializable]
public class m_Window
{
    public string _name;
    public string _tooltip;
}

[System.Serializable]
public class m_Help
{
    public string _name;
    public string _tooltip;
}
#endregion

/// <summary>
/// Sits on each tagged menu object; a click runs the action for the dropdown's selected value, not
/// for the stored id.
/// </summary>
public class ToggleListener : MonoBehaviour, IPointerClickHandler
{

    /// <summary>
    /// Chooses which dropdown is read and which dispatcher receives the value.
    /// </summary>
    public navType nt;
    /// <summary>
    /// Set by the Build methods in the order the tag search returns.
    /// </summary>
    public int id;
    public enum navType
    {
        file,
        edit,
        window,
        help
    }

    // Listen for Click
    public void OnPointerClick(PointerEventData eventData)
    {
        // The NavigationController is fetched from ViewController.vc's GameObject, so both
        // singletons have to sit on one object.
        switch (nt)
        {
            case navType.file:
                ViewController.vc.GetComponent<NavigationController>()._File(ViewController.vc.GetComponent<NavigationController>().d_file.value);
                break;
            case navType.edit:
                ViewController.vc.GetComponent<NavigationController>()._Edit(ViewController.vc.GetComponent<NavigationController>().d_edit.value);
                break;
            case navType.help:
                ViewController.vc.GetComponent<NavigationController>()._Help(ViewController.vc.GetComponent<NavigationController>().d_help.value);
                break;
            case navType.window:
                ViewController.vc.GetComponent<NavigationController>()._Window(ViewController.vc.GetComponent<NavigationController>().d_window.value);
                break;
        }
    }

    /// <summary>
    /// Mirrors the last ToggleInteractivity call and starts true.
    /// </summary>
    public bool itemActive = true;

    //GET / SET
    public void ToggleInteractivity (bool isActive)
    {
        // Expects a Toggle on this object and a Text as its third child (index 2); the label keeps
        // the same grey, and only its alpha drops from 1 to 0.3 when disabled.
        if (isActive)
        {
            GetComponent<Toggle>().interactable = true;
            transform.GetChild(2).GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f, 1.0f);
            itemActive = true;
        }
        else
        {
            GetComponent<Toggle>().interactable = false;
            transform.GetChild(2).GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f, 0.3f);
            itemActive = false;
        }
    }
}
