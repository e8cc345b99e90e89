using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One row of the module list. Its ID follows its place among its siblings.
/// </summary>
public class ModuleListItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    //Key identfier during exen
    public int ModuleID = 0;
    [Header("Module Details")]
    public string ModuleName = "";
    public string ModuleDescription = "";
    public int ModuleType = 0; //0 is slides, 1 test, 2 final test


    //Textures for the module
    public Texture2D ModuleImage;
    public Texture2D ModuleMobileImage;

    //tracker for module and slides
    public Text slideCount;


    //UI Items To Manipulate
    [Header("UI Elements")]
    [SerializeField]
    private Text module_Name;
    [SerializeField]
    private Text module_PosTxt;

    //special images to toggle when type is updated
    [Header("Module Status Items")]
    [SerializeField]
    private GameObject slide_Obj;
    [SerializeField]
    private GameObject test_Obj;
    [SerializeField]
    private GameObject finaltest_Obj;
    [SerializeField]
    private GameObject selectedEditObj;

    public GameObject tGO;
    public GameObject parentToMove;
    public ScrollRect scrollrect;

    public bool isSlide = false;
    public bool isTest = false;

    //Internals
    public bool selectedModule = false;
    bool hasClicked = false;
    private bool canDelete = false;

    public void OnEnable()
    {
        // Init is delayed because the controller sets the module fields after Instantiate returns,
        // and that is after OnEnable.
        Invoke("Init", 0.05f);

        tGO = this.gameObject;

        // Scroll handling is set up only in the editor build, where a "ModuleList" object with a
        // ScrollRect is looked up.
        if (FileManager.fm.editorBuild == true)
            {
            parentToMove = GameObject.Find("ModuleList");
                scrollrect = parentToMove.GetComponent<ScrollRect>();
                StartCoroutine(ScrollBarReset());
        }
    }

    public void Deselect()
    {
        //Selected Module set to false
        selectedModule = false;

        //Hide edit graphics
        selectedEditObj.SetActive(false);
    }

    public void SelectModule()
    {

        //show edit graphics
       selectedEditObj.SetActive(true);
    }

    public void Init()
    {
        //Trim module name
        module_Name.text = FileManager.fm.Truncate(ModuleName, 25);


        //Toggles Module-Images based on type
        if (ModuleType == 0)
        {
            test_Obj.SetActive(false);
            slide_Obj.SetActive(true);
            finaltest_Obj.SetActive(false);
        }
        //Testing Module
        else if (ModuleType == 1)
        {
            test_Obj.SetActive(true);
            slide_Obj.SetActive(false);
            finaltest_Obj.SetActive(false);
        }
        else if(ModuleType == 2)
        {
            test_Obj.SetActive(false);
            slide_Obj.SetActive(false);
            finaltest_Obj.SetActive(true);
        }

        ModuleReorderUpdate();
    }

    /// <summary>
    /// Keeps ModuleID and the shown position in step with the item's sibling index. The position is
    /// 1-based, so index 0 shows "1". The index must be within courseModule.
    /// </summary>
    public void ModuleReorderUpdate()
    {
        //Get Module Index Value;
        int index = this.transform.GetSiblingIndex();
        ModuleID = index;

        module_PosTxt.text = (index + 1).ToString();

        //Update Module Data to that ID
        FileManager.fm.dataSet.courseModule[ModuleID].CourseModuleID = index;
    }

    //Send Data for this item through the profile
    private void ModifyModuleSlides()
    {
        //Set Slide Controller ViewPanel To 7;
        ViewController.vc.SetDialogView((int)ViewController.panel_list.module_slide);

        //Initialize Internals
        FileManager.fm.GetComponent<SlideController>().Init(); 

        //Set Slide Controller Track To This Module. (Cheap)
        FileManager.fm.GetComponent<TimelineEditor>().editingModuleID = this.transform.GetSiblingIndex();
    }

    private void ModifyModule()
    {
        selectedEditObj.SetActive(true);

        //Toggle On Edit View
        FileManager.fm.GetComponent<ModuleController>().UpdateModuleStatus();

        //Send Data For This Module
        FileManager.fm.GetComponent<ModuleController>().EditSelectedModule(this.gameObject);
    }

    //Call a Sibling Controller to initage module editing
    public void GoBtn()
    {
        StartCoroutine(ScrollBarReset());
        ModifyModule();
        selectedModule = true;
    }

    void ScrollbarManip()
    {
        scrollrect.verticalScrollbar.value = 1;
        Debug.Log("<color=purple>Scrollbar Manipulated</color>");
    }


    public IEnumerator ScrollBarReset()
    {
        // Real time is used, so the reset still happens when timeScale is 0.
        yield return new WaitForSecondsRealtime(1f);
        ScrollbarManip();
    }

    public void GoSlidesBtn()
    {
        ScrollbarManip();

        FileManager.fm.GetComponent<SlideController>().currentModuleIndex = ModuleID;
        FileManager.fm.GetComponent<SlideController>().ResetScrollbar();

        ModifyModuleSlides();

        //Hide this edit module controls
        selectedEditObj.SetActive(false);

        //not selected
        selectedModule = false;
        FileManager.fm.ResetUndoRedo();
    }

    public void DeleteModule()
    {
        // Only a module selected with GoBtn can be removed.
        if (selectedModule)
        {
            FileManager.fm.GetComponent<ModuleController>().RemoveModule(this.gameObject);
        }

    }

    public void DuplicateModule()
    {
        if (selectedModule)
        {
            FileManager.fm.GetComponent<ModuleController>().DuplicateModule(this.gameObject);
        }

    }

    IEnumerator ClickCounter()
    {
        yield return new WaitForSeconds(0.5f);
        hasClicked = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        canDelete = true;

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        canDelete = false;
    }

    private void Update()
    {
        if (selectedModule)
        {
            
            // Delete acts only while this item is selected and the pointer is over it.
            if (Input.GetKeyUp(KeyCode.Delete))

            {
                if (!canDelete)
                    return;
                DeleteModule();
            }   
        }

    }

}
