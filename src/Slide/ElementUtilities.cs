/*
 * Keeps the editor's element selection and a copy buffer, reached through the static instance set
 * in Awake. Copy fills the buffer with a deep copy of the slide and the ids of the selected
 * elements. The can* checks report whether copy, paste or delete apply: copy and delete need a
 * live selected object, paste a filled buffer.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElementUtilities : MonoBehaviour
{
    public static ElementUtilities eu;

    [Header("Selection")]
    public List<GameObject> selectedElements = new List<GameObject>();

    [Header("Copy Buffer")]
    public CourseModuleSlide tSlideCopy;
    public int copyNodeID;
    public List<int> copyElementsID = new List<int>();

    [Header("Cursors")]
    public Texture2D dragTextInputCursor;

    void Awake() => eu = this;

    // Keeps the slide as it is now (a deep copy) and the ids of the selected elements of the node; the paste takes them from there.
    public void Copy(int moduleID, int slideID, int nodeID)
    {
        // Clearing first keeps ids from an earlier copy out of this one.
        _ClearCopy();

        tSlideCopy = FileManager.DeepCopy(FileManager.fm.dataSet.courseModule[moduleID].ModuleSlides[slideID]);
        copyNodeID = nodeID;

        foreach (GameObject item in selectedElements)
        {
            // Destroyed objects compare equal to null in Unity and are skipped; each id is added
            // once, so two selected objects sharing an elementID give one entry.
            if (item != null && !copyElementsID.Contains(item.GetComponent<SlideElement>().elementID))
            {
                copyElementsID.Add(item.GetComponent<SlideElement>().elementID);
            }
        }
    }

    public void _ClearCopy()
    {
        tSlideCopy = null;
        copyNodeID = 0;
        copyElementsID.Clear();
    }

    public bool canCopy()
    {
        return hasSelection();
    }

    public bool canPaste()
    {
        // A copy made with nothing selected leaves the id list empty, so paste stays off even
        // though a slide was copied.
        return tSlideCopy != null && copyElementsID.Count > 0;
    }

    public bool canDelete()
    {
        return hasSelection();
    }

    bool hasSelection()
    {
        foreach (GameObject item in selectedElements)
        {
            if (item != null) { return true; }
        }
        return false;
    }
}
