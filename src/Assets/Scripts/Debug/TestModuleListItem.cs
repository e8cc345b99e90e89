using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// One row in the test module list. It handles selection, the buttons, and Delete-key removal while
/// hovered.
/// </summary>
public class TestModuleListItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Test Module Details")]
    public string TestModuleName = "";
    public string TestModuleDescription = "";
    public int TestModuleID;
    public int TestModuleType;
    public Texture2D TestModuleImage;
    public Text questionCount;

    [Header("UI Elements")]
    [SerializeField] Text test_module_Name;
    [SerializeField] Text test_module_PosTxt;

    [Header("Test Module Status Items")]
    [SerializeField] GameObject selectedEditObj;//edit panel
    public GameObject tGO;//store the prefab - used in distance calculation

    public bool selectedModule;

    /// <summary>
    /// Meant to be cleared half a second later by ClickCounter.
    /// </summary>
    private bool hasClicked;//temp store to set as double click
    private bool canDelete;

    public void OnEnable()
    {
        // Instantiate calls OnEnable before PopulateModules assigns the name. The delay lets the
        // fields be set before Init shows them.
        Invoke("Init", .05f);
        tGO = gameObject;
    }

    public void Deselect()
    {
        selectedModule = false;
        selectedEditObj.SetActive(false);
    }

    public void SelectModule()
    {
        selectedEditObj.SetActive(true);
    }

    public void Init()
    {
        test_module_Name.text = TestModuleName;//set name manually
        ModuleReorderUpdate();//update reorder - done in Init so that it runs a second check on change
    }

    public void ModuleReorderUpdate()//update list order
    {
        // The ID is taken from the row's position. Rows must match courseTestModule in order and
        // count, or the indexing below throws ArgumentOutOfRangeException.
        int pos = transform.GetSiblingIndex();//get the index position item is at
        TestModuleID = pos;
        test_module_PosTxt.text = (pos + 1).ToString();//set the text based on relative index
        FileManager.fm.dataSet.courseTestModule[TestModuleID].TestModuleID = pos;//reassign the new pos
    }

    private void ModifyTestModule()
    {
        ViewController.vc.SetDialogView((int)ViewController.UIPanels.TestQuestionView);//show detail modification
        FileManager.fm.transform.GetComponent<TestQuestionController>().Init();//init the questions			
        FileManager.fm.gameObject.GetComponent<TestQuestionController>().StopSelection();//stop current selection if there is any  		
    }

    private void ModifyModule()
    {
        selectedEditObj.SetActive(true);//show edit controls
        FileManager.fm.transform.GetComponent<TestModuleController>().UpdateModuleStatus();
        FileManager.fm.transform.GetComponent<TestModuleController>().EditSelectedModule(gameObject);
    }

    public void GoBtn()
    {
        ModifyModule();
        selectedModule = true;
    }

    public void GoQuestionsBtn()
    {
        // Must be set before the question controller's Init runs in ModifyTestModule.
        FileManager.fm.transform.GetComponent<TestQuestionController>().currentModuleIndex = TestModuleID;//update current module id
        ModifyTestModule();
        selectedEditObj.SetActive(false);//turn off edit options
        selectedModule = false;

        FileManager.fm.ResetUndoRedo();//this resets the undo redo in the file manager
    }

    /// <summary>
    /// Delete and duplicate only act while this row is selected.
    /// </summary>
    public void DeleteModule()
    {
        if (selectedModule)
            FileManager.fm.transform.GetComponent<TestModuleController>().RemoveModule(gameObject);
    }

    public void DuplicateModule()
    {
        if (selectedModule)
            FileManager.fm.transform.GetComponent<TestModuleController>().DuplicateModule(gameObject);
    }

    IEnumerator ClickCounter()
    {
        yield return new WaitForSeconds(.5f);
        hasClicked = false;
    }
    //Do this when the cursor enters the rect area of this selectable UI object.
    public void OnPointerEnter(PointerEventData eventData)
    {
        canDelete = true;
    }

    //Detect when Cursor leaves the GameObject
    public void OnPointerExit(PointerEventData eventData) { canDelete = false; }

    /// <summary>
    /// The Delete key removes the module only when this row is selected and the pointer is over it.
    /// </summary>
    private void Update()
    {

        if (selectedModule)//is currently selected
        {
            if (Input.GetKeyUp(KeyCode.Delete))
            {
                if (!canDelete)
                {
                    return;
                }
                DeleteModule();//run delete
            }
        }
    }
}
