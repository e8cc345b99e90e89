/*
 * Keeps the course's resource list (name and URL pairs in
 * FileManager.fm.dataSet.courseGeneralData.CourseResourceData) in step with a UI list of row
 * objects. Every change (add, edit or remove) writes straight to that shared list and then calls
 * Init, which closes both windows and rebuilds all rows from scratch. ShowEditView must run before
 * EditResource so that currentID names the entry being edited.
 */
using UnityEngine;
using UnityEngine.UI;

public class CourseResources : MonoBehaviour
{
    [Header ("Windows")]

    public GameObject AddNewWindow;
    public GameObject EditWindow;

    [Header ("Reference")]

    public Transform ResourceContainer;
    public GameObject ResourceItem;
    public GameObject NoResourcesObject;

    [Header ("Fields")]

    public InputField ResourceNameInput;
    public InputField ResourceURLInput;

    [Header ("Edit")]

    public InputField EditResourceNameInput;
    public InputField EditResourceURLInput;
    /// <summary>
    /// Set by ShowEditView and read by EditResource; it stays 0 until an edit view has been opened.
    /// </summary>
    private int currentID = 0;

    public void Init()
    {
        PopulateResources();
    }

    // This method generates the resource list view from the Course Resource list.
    public void PopulateResources()
    {
        // Hiding both windows also blanks their input fields, so after a successful add or edit
        // the forms reopen empty.
        HideAddView();
        HideEditView();

        ClearResources();
        foreach(var r in FileManager.fm.dataSet.courseGeneralData.CourseResourceData)
        {
            GameObject item = Instantiate(ResourceItem);
            item.transform.SetParent(ResourceContainer);
            // Each row gets its position in the list, so the third entry gets 2; removing an entry
            // shifts later positions down, which is why every change rebuilds the rows.
            item.GetComponent<CourseResourceItem>().SetData(r.CourseResourceName, r.CourseResourceURL, FileManager.fm.dataSet.courseGeneralData.CourseResourceData.IndexOf(r));
            // Reparenting keeps world scale by default, so local scale is reset to show the row at
            // its prefab size.
            item.transform.localScale = Vector3.one;
        }

        // An empty list shows the placeholder object instead of rows.
        if(FileManager.fm.dataSet.courseGeneralData.CourseResourceData.Count == 0)
        {
            NoResourcesObject.SetActive(true);
        }else{
            NoResourcesObject.SetActive(false);
        }
    }

    // Clears the resource list.
    void ClearResources()
    {
        foreach(Transform child in ResourceContainer)
        {
            // Destroy takes effect at the end of the frame, so old rows are still children until
            // then.
            Destroy(child.gameObject);
        }
    }

    // Adds a new resource to the resource list.
    public void AddNewResource()
    {
        // Both fields must be non-empty; otherwise nothing changes and the add window stays open.
        if(ResourceNameInput.text != "" && ResourceURLInput.text != "")
        {
            // A blank entry is appended, then the last element is filled from the inputs.
            FileManager.fm.dataSet.courseGeneralData.CourseResourceData.Add(new CourseResourcesData());
            FileManager.fm.dataSet.courseGeneralData.CourseResourceData[FileManager.fm.dataSet.courseGeneralData.CourseResourceData.Count - 1].CourseResourceName = ResourceNameInput.text;
            FileManager.fm.dataSet.courseGeneralData.CourseResourceData[FileManager.fm.dataSet.courseGeneralData.CourseResourceData.Count - 1].CourseResourceURL = ResourceURLInput.text;

            Init();
        }
    }

    // Removes a resource from the resource list.
    public void RemoveResource(int rID)
    {
        // rID is a list position; a value outside the list throws.
        FileManager.fm.dataSet.courseGeneralData.CourseResourceData.Remove(FileManager.fm.dataSet.courseGeneralData.CourseResourceData[rID]);
        Init();
    }

    // Edit a resource in the resource list.
    public void EditResource()
    {
        // Same rule as adding: an empty name or URL leaves the entry unchanged and the window
        // open.
        if(EditResourceNameInput.text != "" && EditResourceURLInput.text != "")
        {
            FileManager.fm.dataSet.courseGeneralData.CourseResourceData[currentID].CourseResourceName = EditResourceNameInput.text;
            FileManager.fm.dataSet.courseGeneralData.CourseResourceData[currentID].CourseResourceURL = EditResourceURLInput.text;
            Init();
        }
    }

    // Shows the add resource view.
    public void ShowAddView()
    {
        AddNewWindow.SetActive(true);
    }

    // Hides the add resource view, clears any text from the fields.
    public void HideAddView()
    {
        AddNewWindow.SetActive(false);
        ResourceNameInput.text = "";
        ResourceURLInput.text = "";
    }

    // Shows the edit resource view.
    public void ShowEditView(int rID)
    {
        EditWindow.SetActive(true);
        currentID = rID;
        EditResourceNameInput.text = FileManager.fm.dataSet.courseGeneralData.CourseResourceData[rID].CourseResourceName;
        EditResourceURLInput.text = FileManager.fm.dataSet.courseGeneralData.CourseResourceData[rID].CourseResourceURL;
    }

    // Hides the edit resource view.
    public void HideEditView()
    {
        EditWindow.SetActive(false);
        EditResourceNameInput.text = "";
        EditResourceURLInput.text = "";
    }

    // Used to close the course resources and returns the course view.
    public void CloseView()
    {
        ViewController.vc.CloseDialogView(ViewController.ViewToClose.eViewToClose.COURSE_TOOLS_RESOURCES);
    }
}
