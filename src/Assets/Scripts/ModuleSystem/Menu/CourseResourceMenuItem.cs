using UnityEngine;
using UnityEngine.UI;

// Row of the module menu's course resources (ModuleMenuController.ViewCourseResources_BTN)
public class CourseResourceMenuItem : MonoBehaviour
{
    [SerializeField] private Text nameTxt;

    public string resourceURL = "";

    public void SetData(string name, string url)
    {
        resourceURL = url;
        nameTxt.text = name;
    }

    /// <summary>
    /// An empty or null URL makes the button do nothing.
    /// </summary>
    public void BTN_OpenResource()
    {
        if (!string.IsNullOrEmpty(resourceURL))
        {
            Application.OpenURL(resourceURL);
        }
    }
}
