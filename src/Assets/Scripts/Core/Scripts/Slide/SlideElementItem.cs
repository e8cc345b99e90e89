/*
 * Shows one slide element as a row in the layer list, with its name, a type icon and a lock icon.
 * ElementID indexes the element list of the active event node in the current module's selected
 * slide, which is reached through the SlideController and TimelineEditor on FileManager.fm.
 * Locking and reordering therefore write straight into that data set. Init sets the label and
 * icon, and SetupLayerIcon takes a texture from the matching SlideImageElement. Clicks go to
 * SlideElementsController, which resets the selection, refreshes element status and then opens
 * this row's element for editing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class SlideElementItem : MonoBehaviour
{
    [Header("Element Details")]
    public string ElementName = "";
    public int ElementID = 0;
    public ElementType elementType = ElementType.BASE;
    public bool isLocked = false;

    [Header("UI Elements")]
    [SerializeField] Text element_name;
    public GameObject tGO;
    public bool selectedElement = false;

    bool hasClicked = false;

    [SerializeField] private UnityEngine.UI.Image textIcon;
    [SerializeField] private RawImage imageIcon;
    [SerializeField] private Texture imageIconFallback;

    public Image lockIco;

    public void OnEnable()
    {
        // tGO is set back to this row's own GameObject each time the component is enabled.
        tGO = this.gameObject;
    }

    public void Init()
    {
        element_name.text = ElementName;
        SetupLayerIcon();
    }

    int ActiveNodeID()
    {
        return FileManager.fm.GetComponent<TimelineEditor>().ActiveNode;
    }

    /// <summary>
    /// For IMAGE it hides the text icon and takes the texture of the first SlideImageElement whose
    /// elementID equals ElementID. With no match, or a null texture, it shows the fallback texture
    /// with a grey tint. BASE shows only the text icon, and any other type leaves both icons
    /// unchanged.
    /// </summary>
    internal virtual void SetupLayerIcon()
    {
        if (elementType == ElementType.IMAGE)
        {
            textIcon.enabled = false;

            Texture t = null;
            var imgComponents = FindObjectsOfType<SlideImageElement>();
            foreach (var imgComp in imgComponents)
            {
                if (imgComp.elementID != ElementID) continue;
                t = imgComp.imgContainer.texture;
                break;
            }

            if (t != null)
            {
                imageIcon.texture = t;
                // StartCoroutine needs an active GameObject, so the repeated assignment runs only
                // while the row is active in the hierarchy.
                if (gameObject.activeInHierarchy) StartCoroutine(Kludge(imageIcon, t));
                imageIcon.color = Color.white;
            }
            else
            {
                imageIcon.texture = imageIconFallback;
                imageIcon.color = new Color32(0xA5, 0xA5, 0xA5, 0xFF);
            }

            imageIcon.enabled = true;
        }

        else if (elementType == ElementType.BASE)
        {
            textIcon.enabled = true;
            imageIcon.enabled = false;
        }
    }

    IEnumerator Kludge(RawImage image, Texture tex)
    {
        // Sets the texture again five times, 0.1 seconds apart, so it is reapplied for about half
        // a second after the call.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.1f);
            image.texture = tex;
        }
    }

    public void ElementReorderUpdate()
    {
        // The sibling position becomes the ID and is written as _ElementID at that same index, so
        // row order, ElementID and data index agree after a reorder. The list must have more than
        // tIndex entries.
        int tIndex = this.transform.GetSiblingIndex();
        ElementID = tIndex;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[ElementID]._ElementID = tIndex;
    }

    public void UpdateElementItem(string nName)
    {
        // Keeps only the first line, then caps it at 28 characters. For example, a 40-character
        // line becomes its first 28 characters plus "...", and a line of exactly 28 stays
        // unchanged.
        if (nName.Contains("\n")) {
            nName = nName.Substring(0, nName.IndexOf("\n"));
        }
        nName = (nName.Length > 28) ? nName.Substring(0, 28) + "..." : nName;
        element_name.text = nName;
    }

    public void GoBtn()
    {
        ModifyElement();
    }

    private void ModifyElement()
    {
        FileManager.fm.GetComponent<SlideElementsController>().scc.ResetSelection();
        FileManager.fm.GetComponent<SlideElementsController>().UpdateElementStatus();
        // The selection is reset and statuses are refreshed before this row's element is opened.
        FileManager.fm.GetComponent<SlideElementsController>().EditSelectedElement(this.gameObject);
    }

    public void LockButton()
    {
        if(isLocked)
        {
            //
            //  Unlock the element.
            UnlockElement();
        }
        else
        {
            //
            //  Lock the element.
            LockElement();
        }
    }

    /// <summary>
    /// Changes only the local flag and icon, not the data set, unlike LockElement and
    /// UnlockElement.
    /// </summary>
    public void SetLockState(bool locked)
    {
        isLocked = locked;
        lockIco.enabled = locked;
    }

    public void LockElement()
    {
        //
        //  Do the actual locking.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[ElementID].isLocked = true;

        //
        //  Update visuals.
        lockIco.enabled = true;
        isLocked = true;
    }

    public void UnlockElement()
    {
        //
        //  Do the actual unlocking.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[ElementID].isLocked = false;

        //
        //  Update visuals.
        lockIco.enabled = false;
        isLocked = false;
    }

    public void ClearButton()
    {
        // Clearing the EventSystem selection leaves no UI object selected.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
    }

    public void ElementSelected()
    {
        FileManager.fm.GetComponent<SlideElementsController>().scc.ResetSelection();
        FileManager.fm.GetComponent<SlideElementsController>().UpdateElementStatus();
        // Passes false as the second argument, unlike ModifyElement, then makes this row's Button
        // the selected object.
        FileManager.fm.GetComponent<SlideElementsController>().EditSelectedElement(this.gameObject, false);
        GetComponent<Button>().Select();
    }
}
