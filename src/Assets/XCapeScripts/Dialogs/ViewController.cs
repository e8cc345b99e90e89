using UnityEngine;

/// <summary>
/// UI Panel ID to Order List
///  
/// (0) Splash
/// (1) Workspace
/// (2) Dialog:About
/// (3) Window:TimelineEditor
/// (4) Setting:Course
/// (5) Window:Modules
/// (6) Dialog:Confirm
/// (7) Dialog:Error
/// (8) Folder:Slides
/// (9) Dialog:Open
/// (10) Dialog:Element
/// (11) Dialog:Element_Hierarch
/// 
/// </summary>

public class ViewController : MonoBehaviour {

    [Header("< VIEW CONTROLLER SETUP >")]
    [Header(" (1) ADD NEW VIEW (PANEL) MENU ITEM [UI_View]")]
    [Header(" (2) SET VALUES ACCORDINGLY TO ID POS")]
    [Header(" (3) USE VIEWCONTROLLER.VC. FOR INSTRUCTIONS")]
    [Space(3)]
    [Header("UI PANELS")]
    public ViewItem[] UI_View;

    public static ViewController vc;

    public enum UIPanels { TestView = 12, TestQuestionView = 13 }
    public enum panel_list { course_module = 5, module_slide = 7 }
    public static class ViewToClose
    {
        public enum eViewToClose { COURSE_TOOLS_SETTINGS = 4, COURSE_TOOLS_RESOURCES = 14 }
    }

    #region _vars
    //Panel Check for tracking panel is active or previous panel data;
    public GameObject previousPanel, currentPanel;
    public bool switchPanelCheck;
    public int currentPanelID;
    public int previousPanelID;
    #endregion

    #region _init
    void Awake()
    {
        print("<color=lime>INIT:</color><color=white>AWAKE: VIEW CONTROLLER</color>");

        //Setup Singleton // Check for Duplicates
        if (vc == null) {
            vc = this;
            DontDestroyOnLoad(this);
        } 
        else { DestroyImmediate(this.gameObject); }
    }
    #endregion

    #region _build

    /// <summary>
    /// Master Control Of Screen Management
    /// </summary>
    void ViewManager(int uiPanel, bool isDialog)
    {
        GameObject targetPanel = getUIPanel(uiPanel);
        //Show View
        targetPanel.SetActive(true);
        print("<color=yellow>Showing View:</color><color=white>" + targetPanel.name + "  ( Panel ID:  " + uiPanel.ToString() + " )</color>");
        print( "<color=red> Bool Values: </color>" + isDialog.ToString());

        //Assign Memory
        if (!isDialog && targetPanel != currentPanel)
        {
            if (currentPanel != null)
            {
                //Set Previous Panel
                currentPanel.SetActive(false);
                previousPanel = currentPanel;
                // This stores the view_ID held at the outgoing panel's entry, which GoBack passes
                // back to SetView.
                previousPanelID = UI_View[currentPanelID].view_ID;
            }

            //Set Current
            currentPanel = targetPanel;

            //Get Reference to Index position of UI_View
            currentPanelID = UI_View[uiPanel].view_ID;

        }
    }
    #endregion

    #region _interactions
    /// <summary>
    /// Show a Panel View
    /// </summary>
    public void SetView(int uiPanel)
    {
        //Hide Previous View / Shift To New View
        getUIPanel(currentPanelID).SetActive(false);
        ViewManager(uiPanel, false);

    }

    public void CloseAllViews()
    {
        foreach (ViewItem ui in UI_View)
        {
            ui.view_Obj.SetActive(false);
        }
    }

    /// <summary>
    /// Use for Dialog Box such as MessageBox, HelpBox, Confirm,etc.
    /// </summary>
    public void SetDialogView(int uiPanel)
    {
        ViewManager(uiPanel, true);


    }

    public void GoBack()
    {
        SetView(previousPanelID);
    }

    public void CloseDialogView(int uiPanel)
    {
        //If Element_Folder is Closing Close all related elements.
        if (uiPanel == (int)panel_list.module_slide && getUIPanel(3).activeSelf)
        {
            getUIPanel(3).SetActive(false);
        }else
        {
            getUIPanel(uiPanel).SetActive(false);
        }
    }

    public void CloseDialogView(ViewToClose.eViewToClose view)
    {
        CloseDialogView((int)view);
    }

    public void CloseView(int uiPanel)
    {
        getUIPanel(uiPanel).SetActive(false);
    }

    public void CloseCurrentView()
    {
        getUIPanel(currentPanelID).SetActive(false);
    }
    #endregion

    #region _get
    /// <summary>
    /// Get a Reference of UI Panel by ID.
    /// </summary>
    public GameObject getUIPanel(int uiPanel)
    {
        // IDs are array positions in UI_View, as in the list above; an ID outside it throws
        // IndexOutOfRangeException.
        return UI_View[uiPanel].view_Obj;
    }

    internal bool IsShowingView(int uiPanel)
    {
        return UI_View[uiPanel].view_Obj.activeInHierarchy;
    }
    #endregion

    #region _utilities
    public void resetViews()
    {
        //Toggle Off Views
        foreach (ViewItem ui in UI_View)
        {
            ui.view_Obj.SetActive(false);
        }

        //Show Splash Only
        UI_View[0].view_Obj.SetActive(true);
    }

    public void hideViews()
    {
        //Toggle Off Views
        foreach (ViewItem ui in UI_View)
        {
            ui.view_Obj.SetActive(false);
        }
    }
    #endregion
}
