using UnityEngine;
using UnityEngine.UI.Extensions;

/// <summary>
/// Editor list of test modules. Each module's TestModuleID is kept equal to its index in
/// courseTestModule.
/// </summary>
public class TestModuleController : MonoBehaviour
{
    [SerializeField] Transform m_tList;//module list

    [SerializeField] GameObject m_Item;//module item prefab
    [SerializeField] GameObject no_Module;
    [SerializeField] GameObject no_SelectedModule;

    public GameObject module_Setting_Controller;
    GameObject lastModuleSelected = null;//temp store last module clicked

    bool moduleSelected;
    /// <summary>
    /// Set by PopulateModules. AddNewModule uses it as the index of the module it appends.
    /// </summary>
    int moduleCount = 0;//current count of modules

    public int SelectedID;//temp store selected module id
    public int ModuleSelectedID;//temp store prefab id
    public int SelectedMovedNewID;//store new position of item

    private void OnEnable()
    {
        Init();
    }

    private void Start() {
        FileManager.OnRefresh += Init;
    }

    public void Init()
    {
        // Does nothing unless the TestView panel is showing.
        if (!ViewController.vc.getUIPanel((int)ViewController.UIPanels.TestView).activeSelf)
            return;
        ClearData();
        DeselectModuleEdit();
        PopulateModules();
    }

    private void ClearData()
    {
        // Destroy is deferred to the end of the frame. The status update is delayed so childCount
        // no longer includes these items.
        foreach (Transform item in m_tList)
        {
            Destroy(item.gameObject);
        }
        UpdateModuleListLate();
    }

    public void StopSelection()
    {
        if (lastModuleSelected != null)
            lastModuleSelected.GetComponent<TestModuleListItem>().Deselect();//deselect current

        DeselectModuleEdit();
        no_SelectedModule.SetActive(true);
        foreach (Transform child in m_tList)
        {
            child.GetComponent<TestModuleListItem>().selectedModule = false;
            child.GetComponent<TestModuleListItem>().Deselect();
            // Placeholder children named "Fake" are removed here.
            if (child.gameObject.name == "Fake")
            {
                Destroy(child.gameObject);
            }
        }
    }

    public void EditSelectedModule(GameObject m)
    {
        //if there was a last object deselect that
        if (lastModuleSelected != null)
        {
            if (lastModuleSelected != m)
                lastModuleSelected.GetComponent<TestModuleListItem>().Deselect();
        }

        lastModuleSelected = m;//store the current object

        // RemoveModule later uses this as a list index.
        SelectedID = m.GetComponent<TestModuleListItem>().TestModuleID;//store the server ID

        no_SelectedModule.SetActive(false);//hide no selection text
        module_Setting_Controller.SetActive(true);//display edit panel

        module_Setting_Controller.GetComponent<TestModuleSettingController>().tmli = m.GetComponent<TestModuleListItem>();//pass object over for edit num

        LateUpdateInternal();
    }

    void LateUpdateInternal()
    {
        module_Setting_Controller.GetComponent<TestModuleSettingController>().UpdateInternal();
    }

    public void DeselectModuleEdit()
    {
        module_Setting_Controller.SetActive(false);
    }

    void ToggleReorder(bool canUse)
    {
        if (canUse)
        {
            // The ReorderableList sits on the grandparent of m_tList.
            m_tList.transform.parent.transform.parent.GetComponent<ReorderableList>().IsDraggable = true;
            m_tList.transform.parent.transform.parent.GetComponent<ReorderableList>().IsDropable = true;
        }
        else
        {
            m_tList.transform.parent.transform.parent.GetComponent<ReorderableList>().IsDraggable = false;
            m_tList.transform.parent.transform.parent.GetComponent<ReorderableList>().IsDropable = false;
        }
    }

    public void ReorderModule(ReorderableList.ReorderableListEventStruct drop)
    {
        SelectedID = drop.FromIndex;
        SelectedMovedNewID = drop.ToIndex;
        ToggleReorder(false);
        // Dragging stays off until the list is rebuilt; UpdateModuleStatus turns it back on.
        // Invoke calls by name, so renaming ReorderModuleLate breaks this silently.
        Invoke("ReorderModuleLate", .15f);
    }

    public void ReorderModuleLate()
    {
        // ToIndex applies after removal. Moving 0 to 2 in [A,B,C] gives [B,C] and then [B,C,A].
        CourseTestModule myMod = FileManager.fm.dataSet.courseTestModule[SelectedID];//temp store module selected
        FileManager.fm.dataSet.courseTestModule.RemoveAt(SelectedID);
        FileManager.fm.dataSet.courseTestModule.Insert(SelectedMovedNewID, myMod);
        for (int i = 0; i < FileManager.fm.dataSet.courseTestModule.Count; i++)
            FileManager.fm.dataSet.courseTestModule[i].TestModuleID = i;//a module's ID is its place in the list
        Init();

        FileManager.fm.Activity();//chnages made
    }

    public void PopulateModules()
    {
        foreach (var item in FileManager.fm.dataSet.courseTestModule)
        {
            GameObject tGO = Instantiate(m_Item, transform.position, Quaternion.identity);//instantiate item
            tGO.transform.SetParent(m_tList);
            tGO.transform.localScale = new Vector3(1, 1, 1);//reset local scale

            TestModuleListItem tmli = tGO.GetComponent<TestModuleListItem>();
            tmli.TestModuleName = item.TestModuleName;
            tmli.TestModuleDescription = item.TestModuleDescription;
            tmli.TestModuleID = item.TestModuleID;
            tmli.questionCount.text = item.CourseTestItem.Count.ToString();//update question count

        }
        moduleCount = FileManager.fm.dataSet.courseTestModule.Count;//update module count
    }

    public void AddNewModule()
    {
        FileManager.fm.dataSet.courseTestModule.Add(new CourseTestModule());//add the new item to the object
        // moduleCount is the old count, so it indexes the new item. With 3 modules, the new one
        // sits at 3 and is named "… 4".
        FileManager.fm.dataSet.courseTestModule[moduleCount].TestModuleName = "New Untitled Test Module " + (moduleCount + 1).ToString();//add defaults
        FileManager.fm.dataSet.courseTestModule[moduleCount].TestModuleID = moduleCount;//assign an ID
        StopSelection();
        moduleCount++;
        Init();//refresh list

        FileManager.fm.Activity();//chnages made
    }

    /// <summary>
    /// Removes the module at SelectedID, set when an item was picked for edit, rather than looking
    /// up go.
    /// </summary>
    public void RemoveModule(GameObject go)
    {
        StopSelection();

        FileManager.fm.dataSet.courseTestModule.RemoveAt(SelectedID);
        for (int i = SelectedID; i < FileManager.fm.dataSet.courseTestModule.Count; i++)
            FileManager.fm.dataSet.courseTestModule[i].TestModuleID = i;//the modules after it move up a place
        Invoke("Init", .03f);//need a delay to destroy then update
        UpdateModuleListLate();
        FileManager.fm.Activity();//chnages made
    }

    public void DuplicateModule(GameObject go)
    {
        StopSelection();
        DuplicateModuleItem(go.GetComponent<TestModuleListItem>().TestModuleID);
        Invoke("Init", .03f);//need a delay to destroy then update
        UpdateModuleListLate();
        FileManager.fm.Activity();//chnages made
    }

    /// <summary>
    /// Uses the last module whose ID matches, falling back to index 0 when none does.
    /// </summary>
    public void DuplicateModuleItem(int mID)
    {
        int myIndex = 0;
        foreach (var module in FileManager.fm.dataSet.courseTestModule)
        {
            if (module.TestModuleID == mID)
            {
                myIndex = FileManager.fm.dataSet.courseTestModule.IndexOf(module);
            }
        }
        //duplicate
        CourseTestModule duplicate = FileManager.DeepCopy(FileManager.fm.dataSet.courseTestModule[myIndex]);
        duplicate.TestModuleName = "Duplicated " + duplicate.TestModuleName;
        duplicate.TestModuleID = FileManager.fm.dataSet.courseTestModule.Count;//its place at the end
        FileManager.fm.dataSet.courseTestModule.Add(duplicate);
    }

    public void UpdateModuleListLate()
    {
        Invoke("UpdateModuleList", .05f);
    }

    /// <summary>
    /// Reordering is only enabled with two or more items.
    /// </summary>
    public void UpdateModuleStatus()
    {
        //check if we have any items
        if (m_tList.childCount > 0)
        {
            no_Module.SetActive(false);//hide no module
            if (m_tList.childCount > 1)
            {
                ToggleReorder(true);
            }
            else
            {
                ToggleReorder(false);
            }
        }
        else if (m_tList.childCount == 0)
        {
            no_Module.SetActive(true);//show no module
            ToggleReorder(false);
        }


        if (moduleSelected)
        {
            no_SelectedModule.SetActive(false);
        }
        else
        {
            no_SelectedModule.SetActive(true);
        }
    }

    public void UpdateModuleList()
    {
        UpdateModuleStatus();
    }
}
