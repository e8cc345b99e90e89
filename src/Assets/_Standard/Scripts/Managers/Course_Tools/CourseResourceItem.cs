using UnityEngine;
using UnityEngine.UI;

public class CourseResourceItem : MonoBehaviour
{
    [Header ("Fields")]

    public Text ResourceNameText;
    public Text ResourceURLText;

    private int resourceID = -1;

    // Shows one entry of the course resource list; index is its place in CourseResourceData.
    public void SetData(string name, string url, int index)
    {
        ResourceNameText.text = name;
        ResourceURLText.text = url;
        resourceID = index;
    }

    // Opens the edit view for this resource.
    public void EditBtn()
    {
        FileManager.fm.GetComponent<CourseResources>().ShowEditView(resourceID);
    }

    // Removes this resource from the course.
    public void RemoveBtn()
    {
        FileManager.fm.GetComponent<CourseResources>().RemoveResource(resourceID);
    }
}
