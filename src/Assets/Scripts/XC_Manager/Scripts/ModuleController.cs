using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ModuleController : MonoBehaviour
{
    [SerializeField]
    private Transform m_tList;
    [SerializeField]
    private GameObject m_Item;
    [SerializeField]
    private GameObject no_Module;
    [SerializeField]
    private GameObject no_SelectedModule;
    public GameObject module_Setting_Controller;
    private GameObject lastModuleSelected;

    private bool moduleSelected = false;
    private int moduleCount = 0;

    public int SelectedID;
    public int ModuleSelectedID;
    public int SelectedMovedNewID;

    private void OnEnable()
    {
        Init();
    }

    private void Start()
    {
        // Init also runs on every enable, so data is rebuilt both on refresh and when the panel is
        // shown.
        FileManager.OnRefresh += Init;
    }

    /// <summary>
    /// Rebuilds the list items from the data set; it does nothing while the course module panel is
    /// inactive.
    /// </summary>
    public void Init()
    {
        //No need to continue if ui isn't even focused on this part
        if (!ViewController.vc.getUIPanel((int)ViewController.panel_list.course_module).gameObject.activeSelf)
            return;

        ClearData();

        //Sets this to default down
        DeselectModuleEdit();

        //Populate the modules from the file
        PopulateModules();
    }

    void ClearData()
    {
        //Clear Stuff first
        foreach(Transform t in m_tList)
        {
            // Destroy waits until the end of the frame, so childCount still counts these items
            // until the delayed status update runs.
            Destroy(t.gameObject);
        }

        //Delay to update modules list
        UpdateModuleListLate();
    }

    public void StopSelection()
    {
        if(lastModuleSelected != null)
            lastModuleSelected.GetComponent<ModuleListItem>().Deselect();

        DeselectModuleEdit();

        //reset for selection
        no_SelectedModule.SetActive(true);

        //disable and remove selectable items
        foreach (Transform child in m_tList)
        {
           child.GetComponent<ModuleListItem>().selectedModule = false;
           child.GetComponent<ModuleListItem>().Deselect();

            // Items named "Fake" are removed here, not just deselected.
            if (child.gameObject.name == "Fake")
            {
                Destroy(child.gameObject);
            }
        }

    }
    //Selected Module to modify
    public void EditSelectedModule(GameObject m)
    {
        //sets up a reference point 
        if (lastModuleSelected != null && lastModuleSelected != m)
        {
            lastModuleSelected.GetComponent<ModuleListItem>().Deselect();
        }
  
        //selects last to be deselected
        lastModuleSelected = m;

        //Get this Module ID
        SelectedID = m.GetComponent<ModuleListItem>().ModuleID;
        

        //Show Editable options
        no_SelectedModule.SetActive(false);

        //Update Selected ID and rebuild options
        module_Setting_Controller.SetActive(true);

        //Sets the current selected list item ID for editing.
        module_Setting_Controller.GetComponent<ModuleSettingController>().mli = m.GetComponent<ModuleListItem>();
        // The settings controller is activated and given its item before UpdateInternal runs.
        LateUpdateInternal();

    }

    void LateUpdateInternal()
    {
        module_Setting_Controller.GetComponent<ModuleSettingController>().UpdateInternal();
    }
    //Deselect Module for editing
    public void DeselectModuleEdit()
    {
        //Disable Edit Panel
        module_Setting_Controller.SetActive(false);
    }

    void ToggleReorder(bool canUse)
    {
        if(canUse)
        { 
            //Toggle Draggable
            m_tList.transform.parent.transform.parent.GetComponent<ReorderableList>().IsDraggable = true;

            //Toggle Droppable
            m_tList.transform.parent.transform.parent.GetComponent<ReorderableList>().IsDropable = true;    
        }
        else
        {
            //Toggle Draggable
            m_tList.transform.parent.transform.parent.GetComponent<ReorderableList>().IsDraggable = false;

            //Toggle Droppable
            m_tList.transform.parent.transform.parent.GetComponent<ReorderableList>().IsDropable = false;
        }

    }

    //Move Array Index Value
    public void ReorderModule(ReorderableList.ReorderableListEventStruct drop)
    {
        SelectedID = drop.FromIndex;
        SelectedMovedNewID = drop.ToIndex;
        // Dragging stays off until the delayed move has run, so a second drop cannot overwrite
        // SelectedID first.
        ToggleReorder(false);

        //wait some time
        Invoke("ReorderModuleLate", 0.15f);
    }


    /// <summary>
    /// ToIndex applies after removal: moving 0 to 2 in A, B, C gives B, C after RemoveAt, then B,
    /// C, A. Every ID is then renumbered to match its place.
    /// </summary>
    public void ReorderModuleLate()
    {
        CourseModule courseModule = FileManager.fm.dataSet.courseModule[SelectedID];
        FileManager.fm.dataSet.courseModule.RemoveAt(SelectedID);
        FileManager.fm.dataSet.courseModule.Insert(SelectedMovedNewID, courseModule);

        //A module's ID is its place in the list
        for (int i = 0; i < FileManager.fm.dataSet.courseModule.Count; i++)
            FileManager.fm.dataSet.courseModule[i].CourseModuleID = i;

        //Refresh list
        Init();
        FileManager.fm.Activity();
    }
    

    //Populates the data from modules
    public void PopulateModules()
    {
        // Items are added in data order, so each item's sibling index equals its module's index.
        foreach (CourseModule module in FileManager.fm.dataSet.courseModule)
        {
            //Instantiate a new item to fill in
            GameObject go = Instantiate(m_Item, this.transform.position, Quaternion.identity);

            //Set the parent to list
            go.transform.SetParent(m_tList);

            //initialize
            go.transform.localScale = new Vector3(1, 1, 1);

            //grab components
            ModuleListItem item = go.GetComponent<ModuleListItem>();

            item.ModuleName = module.CourseModuleName;
            item.ModuleDescription = module.CourseModuleDescription;
            item.ModuleID = module.CourseModuleID;
            item.ModuleType = module.ModuleType;
            item.slideCount.text = module.ModuleSlides.Count.ToString();
        }

        // AddNewModule uses this as the index of the module it appends, so it must equal the list
        // count.
        moduleCount = FileManager.fm.dataSet.courseModule.Count;
        
    }

    //Adds a New Module Based on Count
    public void AddNewModule()
    {
        //Adds a new asset if needed
        FileManager.fm.dataSet.courseModule.Add(new CourseModule());

        //Assigns values to the new module and initilizes default
        FileManager.fm.dataSet.courseModule[moduleCount].CourseModuleName =
            "New Untitled Module " + (moduleCount + 1);

        // With 3 modules the new one sits at index 3, has ID 3, and is named "New Untitled Module
        // 4".
        FileManager.fm.dataSet.courseModule[moduleCount].CourseModuleID = moduleCount;

        StopSelection();

        //Increments the module count
        moduleCount++;


        Init();

        //Do an activity on add
        FileManager.fm.Activity();
    }

    //Removes a module specifically
    public void RemoveModule(GameObject go)
    {
        StopSelection();
        // SelectedID comes from the last edit selection or drag and is not reset by StopSelection,
        // so it must still be a valid index.
        FileManager.fm.dataSet.courseModule.RemoveAt(SelectedID);

        //The modules after it move up a place, their IDs with them
        for (int i = SelectedID; i < FileManager.fm.dataSet.courseModule.Count; i++)
            FileManager.fm.dataSet.courseModule[i].CourseModuleID = i;

        //Give time to delete, reset array count live while re-init
        Invoke("Init", 0.03f);

        //Update list
        UpdateModuleListLate();
        FileManager.fm.Activity();
    }

    public void DuplicateModule(GameObject go)
    {
        StopSelection();
        DuplicateModuleItem(go.GetComponent<ModuleListItem>().ModuleID);
        

        //Give time to duplicate, reset array count live while re-init
        Invoke("Init", 0.03f);

        //Update list
        UpdateModuleListLate();
        FileManager.fm.Activity();
    }

    /// <summary>
    /// The last module whose ID matches is copied. If none match, index stays 0 and the first
    /// module is copied.
    /// </summary>
    public void DuplicateModuleItem(int mID)
    {
        //Iterate to find the module to duplicate
        int index = 0;

        foreach (CourseModule item in FileManager.fm.dataSet.courseModule)
        {
            if (item.CourseModuleID == mID)
            {
                index =  FileManager.fm.dataSet.courseModule.IndexOf(item);
            }
        }

        CourseModule dupedMod = FileManager.DeepCopy(FileManager.fm.dataSet.courseModule[index]);

        dupedMod.CourseModuleName = "Duplicated " + dupedMod.CourseModuleName;
        // The copy goes at the end, so its ID is the old count, for example 4 with four modules.
        dupedMod.CourseModuleID = FileManager.fm.dataSet.courseModule.Count;

        FileManager.fm.dataSet.courseModule.Add(dupedMod);
    }

    //Updates the module list
    public void UpdateModuleListLate()
    {
        Invoke("UpdateModuleList", 0.05f);

    }


    /// <summary>
    /// Reordering is allowed only with two or more items, and the empty notice shows only with
    /// none.
    /// </summary>
    public void UpdateModuleStatus()
    {
        //Focus internal panel on modules
        if (m_tList.childCount > 0)
        {
            //Modules are found, toggle off the empty notice
            no_Module.SetActive(false);

            if (m_tList.childCount > 1)
            {
                //Several modules are found, enable dragging and dropping
                ToggleReorder(true);            
            }
            else
            {
                ToggleReorder(false);
            }

        }
        else if (m_tList.childCount == 0)
        {
            //No Modules found, toggle on the empty notice
            no_Module.SetActive(true);

            ToggleReorder(false);
        }

        //Check if to support selected module
        if (moduleSelected)
        {
            no_SelectedModule.SetActive(false);
        }
            
        else
        {
            no_SelectedModule.SetActive(true);
        }


    }
    //Update the module list
    public void UpdateModuleList()
    {
        UpdateModuleStatus();
    }


}
