/*
 * Keeps an editor's list of slide elements in step with the course data for the active timeline
 * node of the selected slide, and turns list clicks, drags and add-button presses into edits of
 * that data. The element list lives at
 * FileManager.fm.dataSet.courseModule[module].ModuleSlides[slide].CourseSlideEventNode[ActiveNodeID()].courseSlideElement;
 * the module and slide indices come from the SlideController on this GameObject. Most edits change
 * that list and then call ActiveNodeData, which destroys the UI rows, renumbers every element's
 * _ElementID to its list position, and builds the rows again. Because element IDs equal list
 * positions, SelectedID can index the list directly, and it is only valid until the next reorder
 * or insert.
 */
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class SlideElementsController : MonoBehaviour
{
    /// <summary>
    /// Parent of the element rows; its grandparent holds the ReorderableList toggled by
    /// ToggleReorder.
    /// </summary>
    [SerializeField] private Transform m_tList;
    /// <summary>
    /// Row prefab; each instance must carry a SlideElementItem component.
    /// </summary>
    [SerializeField] private GameObject m_Item;

    /// <summary>
    /// Placeholder shown when the active node has no elements.
    /// </summary>
    [SerializeField] GameObject no_elements;

    /// <summary>
    /// Last selected object; either a list row or a canvas object, depending on which Edit method
    /// set it.
    /// </summary>
    public GameObject lastSelectedElement;
    [SerializeField] public bool elementSelected;
    int elementCount = 0;

    public int currentSlideIndex;
    public int currentModuleIndex;

    /// <summary>
    /// Index of the selected element in the active node's list, not a slide index; also reused as
    /// the drag source index during a reorder.
    /// </summary>
    public int SelectedID;
    public int ElementSelectedID;
    /// <summary>
    /// Target index of the pending reorder, read by ReorderElementLate.
    /// </summary>
    public int SelectedMovedNewID;

    [SerializeField] Button[] addElementButtons;

    public bool hasSlideSelected = false;

    [SerializeField] public SlideCanvasController scc;

    void Start() {
        // Every FileManager refresh re-validates the slide selection and rebuilds the list.
        FileManager.OnRefresh += this.InitRefresh;
    }

    public void Refresh()
    {
        ActiveNodeData();
    }

    /// <summary>
    /// Runs on FileManager.OnRefresh and rebuilds only if the selected slide still exists in the
    /// data set.
    /// </summary>
    private void InitRefresh()
    {
        var stc = FileManager.fm.GetComponent<SlideController>();
        if (!stc.hasSelectedSlide()) return;

        // ElementAtOrDefault yields null instead of throwing when SelectedID is past the end of
        // ModuleSlides, for example after the selected slide was removed.
        var dataSetSlide = FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides.ElementAtOrDefault(GetComponent<SlideController>().SelectedID);
        if (dataSetSlide is null)
        {
            Debug.LogWarning("There was nothing found. [ ID: " + GetComponent<SlideController>().SelectedID.ToString() + " ]");
            // Clears the stale slide selection instead of rebuilding from an index that no longer
            // exists.
            FileManager.fm.GetComponent<SlideController>().DeselectSlideEdit();
            return;
        }

        Refresh();
    }

    /// <summary>
    /// Full rebuild: clears rows and selection, then repopulates and enables the add buttons only
    /// while a slide is selected. Renumbering has to run before PopulateElements, because rows copy
    /// _ElementID.
    /// </summary>
    public void ActiveNodeData()
    {
        ClearData();
        DeselectElementEdit();
    
        if (GetComponent<SlideController>().hasSelectedSlide())
        {
            // Renumbering happens before rows are built so each row's ElementID matches its list
            // index.
            UpdateElementID();
            PopulateElements();
            HasSlideSelected(true);
        }
        else
        {
            HasSlideSelected(false);
        }
    }

    /// <summary>
    /// Sets each element's _ElementID to its current index, e.g. after a reorder to [B, C, A] the
    /// IDs become B=0, C=1, A=2.
    /// </summary>
    private void UpdateElementID()
    {
        for (int i = 0; i < FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].
            ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement.Count; i++)
        {
            FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].
                ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[i]._ElementID = i;
        }
    }

    public void SelectedElement(GameObject g)
    {
        //  For future use case if needed.
    }

    private int GetElementCount()
    {
        // Count of elements in the active node; the same expression indexes every element access
        // below.
        return FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].
            ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement.Count;
    }

    private int ActiveNodeID()
    {
        // Index of the event node chosen in the TimelineEditor; every element path is taken under
        // this node.
        return FileManager.fm.GetComponent<TimelineEditor>().ActiveNode;
    }

    void ClearData()
    {
        foreach (Transform tChild in m_tList) {
            // Destroy takes effect at the end of the frame, so the children are still counted
            // during this frame.
            Destroy(tChild.gameObject);
        }

        // The status check is delayed 0.13 seconds so it counts the rows after the destroyed ones
        // are gone and the new ones have been added.
        UpdateElementListLate();
    }

    /// <summary>
    /// Clears selection state on every row and removes rows named "Fake".
    /// </summary>
    public void StopSelection()
    {
        DeselectElementEdit();

        elementSelected = false;
        foreach (Transform tChild in m_tList)
        {
            tChild.GetComponent<SlideElementItem>().selectedElement = false;
            tChild.GetComponent<SlideElementItem>().ElementSelected();
            tChild.GetComponent<SlideElementItem>().ClearButton();

            if (tChild.gameObject.name == "Fake")
            {
                Destroy(tChild.gameObject);
                continue;
            }
        }
    }

    /// <summary>
    /// Enables and whitens the icon of every add-element button while a slide is selected;
    /// otherwise disables and greys them. Each button's first child must have an Image.
    /// </summary>
    public void HasSlideSelected(bool showing)
    {
        foreach(Button b in addElementButtons)
        {
            if(showing)
            {
                hasSlideSelected = true;
                b.interactable = true;
                b.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.white;
            }
            else
            {
                hasSlideSelected = false;
                b.interactable = false;
                b.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.grey;
            }
        }
    }

    public string GetElementName()
    {
        // Reads the name of the element at SelectedID; it throws if no element is selected or
        // SelectedID is out of range.
        return FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[SelectedID]._ElementName;
    }

    public bool hasSelectedElement()
    {
        return elementSelected;
    }

    public void SetElementName(string newElementNameString)
    {
        // The new name goes straight into the data set, and Refresh then rebuilds the rows so the
        // list shows it.
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[SelectedID]._ElementName = newElementNameString;

        Refresh();
    }

    public void UpdateElementRefresh()
    {
        // Pushes the current selection back into the inspector only while an element and a slide
        // are both selected.
        if(elementSelected && lastSelectedElement != null && GetComponent<SlideController>().hasSelectedSlide())
        {
            FileManager.fm.GetComponent<SlideElementInspector>().UpdateTempElement(SelectedID, lastSelectedElement, lastSelectedElement.GetComponent<SlideElementItem>().elementType);
            FileManager.fm.GetComponent<SlideElementInspector>().InitInspector();
        }
    }

    /// <summary>
    /// Selection coming from a list row: the row's ElementID becomes SelectedID, and the canvas
    /// object for that ID is handed to the inspector.
    /// </summary>
    public void EditSelectedElement(GameObject listItem, bool showInInspector = true)
    {
        elementSelected = true;

        lastSelectedElement = listItem;
        SelectedID = listItem.GetComponent<SlideElementItem>().ElementID;

        if (showInInspector)
        {
            // Switches to dialog view 10 before the inspector is filled.
            ViewController.vc.SetDialogView(10);
            FileManager.fm.GetComponent<SlideElementInspector>().UpdateTempElement(SelectedID, scc.GetElementObject(SelectedID), listItem.GetComponent<SlideElementItem>().elementType);
            FileManager.fm.GetComponent<SlideElementInspector>().InitInspector();
        }

        // Runs whether or not the inspector is shown, so the canvas always marks the element
        // active.
        scc.ActivateSlideElement(SelectedID, showInInspector);
    }

    /// <summary>
    /// Selection coming from the canvas side: the caller supplies ID, object and type, and the
    /// canvas element is not activated again here.
    /// </summary>
    public void EditSelectedElementCanvas(int ID, GameObject eleObj, ElementType eleType, bool showInInspector = true)
    {
        elementSelected = true;

        lastSelectedElement = eleObj;
        SelectedID = ID;

        if (showInInspector)
        {
            ViewController.vc.SetDialogView(10);
            FileManager.fm.GetComponent<SlideElementInspector>().UpdateTempElement(ID, eleObj, eleType);
            FileManager.fm.GetComponent<SlideElementInspector>().InitInspector();
        }
    }

    public void DeselectElementEdit()
    {
        elementSelected = false;
        lastSelectedElement = null;
    }

    /// <summary>
    /// Enables or disables both dragging and dropping on the ReorderableList found two levels above
    /// m_tList.
    /// </summary>
    private void ToggleReorder(bool canUse)
    {
        if(canUse)
        {
            m_tList.transform.parent.transform.parent.GetComponent<UnityEngine.UI.Extensions.ReorderableList>().IsDraggable = true;
            m_tList.transform.parent.transform.parent.GetComponent<UnityEngine.UI.Extensions.ReorderableList>().IsDropable = true;
        }
        else
        {
            m_tList.transform.parent.transform.parent.GetComponent<UnityEngine.UI.Extensions.ReorderableList>().IsDraggable = false;
            m_tList.transform.parent.transform.parent.GetComponent<UnityEngine.UI.Extensions.ReorderableList>().IsDropable = false;
        }
    }

    /// <summary>
    /// Drop handler from the ReorderableList: stores the source and target indices, locks further
    /// drags, and applies the move 0.15 seconds later.
    /// </summary>
    public void ReorderElement(UnityEngine.UI.Extensions.ReorderableList.ReorderableListEventStruct drop)
    {
        SelectedID = drop.FromIndex;
        SelectedMovedNewID = drop.ToIndex;
        ToggleReorder(false);
        // Dragging stays locked until ActiveNodeData rebuilds the rows and PopulateElements
        // enables it again for more than one element.
        Invoke("ReorderElementLate", 0.15f);
    }

    /// <summary>
    /// Applies the stored move to the data list, then rebuilds so the IDs follow the new order.
    /// </summary>
    public void ReorderElementLate()
    {
        // Example: with [A, B, C], moving from 0 to 2 removes A to give [B, C], then inserts at 2
        // to give [B, C, A]. The target must be at most the count after removal.
        Debug.Log("<color=cyan>REORDERING ELEMENT - Selected ID: " + SelectedID + " Moving To: " + SelectedMovedNewID + "</color>");

        //SELECTED ELEMENT
        CourseSlideElement selElement = new CourseSlideElement();

        //SAVE THE ELEMENT
        selElement = FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].
            ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[SelectedID];

        //REMOVE THE OLD ELEMENT POSITION
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].
            ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement.RemoveAt(SelectedID);
        
        //ADD THE ELEMENT TO THE NEW POSITION
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].
            ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement.Insert(SelectedMovedNewID, selElement);
        
        //REFRESH/UPDATE SLIDE TREE
        ActiveNodeData();
    }

    /// <summary>
    /// Instantiates one row per element of the active node, copying name, ID, type and lock state,
    /// then sets the placeholder and reorder state and refreshes the canvas.
    /// </summary>
    public void PopulateElements()
    {
        Debug.Log("[ <color=orange>POPULATING SLIDE ELEMENTS</color> ]");
        var tID = ActiveNodeID();

        //Iterate through all elements
        //Initialize
        foreach (CourseSlideElement ele in FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement)
        {
            GameObject element = Instantiate(m_Item, this.transform.position, Quaternion.identity);
            // SetParent keeps the world transform here, so the local scale is reset to 1 right
            // after parenting.
            element.transform.SetParent(m_tList);
            element.transform.localScale = new Vector3(1,1,1);
            
            SlideElementItem item = element.GetComponent<SlideElementItem>();
            item.ElementName = ele._ElementName;
            item.ElementID = ele._ElementID;
            // The stored integer type is cast directly to ElementType; 0 is text and 1 is image in
            // AddNewElement.
            item.elementType = (ElementType)ele._ElementType;

            item.SetLockState(ele.isLocked);

            // Init runs after all fields are set so the row can draw from them.
            item.Init();
        }

        //
        //  After everything is finished ordering.
        elementCount = GetElementCount();

        // Reordering is allowed only with two or more elements; with none, only the placeholder is
        // shown and the reorder state is left to UpdateElementStatus.
        if (elementCount > 0)
        {
            no_elements.SetActive(false);
            
            if (elementCount > 1) 
                ToggleReorder(true);
            else 
                ToggleReorder(false);
        }
        else
        {
            no_elements.SetActive(true);
        }

        // The canvas is refreshed last, after the rows exist.
        scc.RefreshElements();
    }

    //
    //  Invoked from the "Add Element" button.
    public void AddNewElement(int elementTypeID)
    {
        //STOP ANY SELECTION
        StopSelection();

        // The active node is captured once so every write in this method targets the same node.
        var tID = ActiveNodeID();
        // The count before adding equals the new element's index: with 3 elements the new one is
        // index 3, named "New Text Element 3", with ID 3.
        var elementCount = GetElementCount();
        Debug.Log("ADDING NEW ELEMENT: ETYPE: " + elementTypeID + " - ACTIVE NODE ID: " + ActiveNodeID() + "CURRENT ELEMENT: " + elementCount);

        //FIRST - ADD NEW ELEMENT
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement.Add(new CourseSlideElement());

        //SECOND - POPULATE DATA
        if (elementTypeID == 0)
        {
            //TEXT ELEMENT

            FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[elementCount]._ElementName = "New Text Element " + elementCount;

            //type - 0
            FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[elementCount]._ElementType = 0;

        }
        else if (elementTypeID == 1)
        {
            //IMAGE ELEMENT

            FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[elementCount]._ElementName = "New Image Element " + elementCount;
            
            //type - 1
            FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[elementCount]._ElementType = 1;

        }

        //update id
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[elementCount]._ElementID = elementCount;
     
        //UPDATE ELEMENT EDITABLE DATA
        UpdateElementPreData(elementCount, elementTypeID);

        // Lets the timeline editor take up the changed slide content before the list is rebuilt.
        FileManager.fm.GetComponent<TimelineEditor>().SetSlideContent();
 
        //REFRESH/UPDATE SLIDE TREE
        ActiveNodeData();

        // Reports the change to FileManager after the rebuild.
        FileManager.fm.Activity();
    }

    /// <summary>
    /// Delays the status check by 0.13 seconds so it runs after the end-of-frame destroys from
    /// ClearData.
    /// </summary>
    public void UpdateElementListLate()
    {
        Invoke("UpdateElementList", 0.13f);
    }

    /// <summary>
    /// Same placeholder and reorder rules as PopulateElements, but based on the actual number of
    /// row children. The empty case also turns reordering off.
    /// </summary>
    public void UpdateElementStatus()
    {
        if (m_tList.childCount > 0)
        {
            no_elements.SetActive(false);
            
            if (m_tList.childCount > 1) 
                ToggleReorder(true);
            else
                ToggleReorder(false);
        }
        else if (m_tList.childCount == 0)
        {
            no_elements.SetActive(true);
            ToggleReorder(false);
        }
    }

    public void UpdateElementList()
    {
        //Update layer UI
        UpdateElementStatus();
    }

    /// <summary>
    /// Writes default layout and content for a new element. A type other than 0 or 1 matches no
    /// case, so only the fields set in AddNewElement are filled.
    /// </summary>
    void UpdateElementPreData(int ID, int type)
    {
        switch (type)
        {
            // Text default: 1500 by 200 at half scale.
            case 0:
                {
                    //Rect
                    SetRectData(ID, 0, 0, 0, 0, 0, 0, 1500, 200, 0.5f, 0.5f, 0, 1, 0, 1, 0, 1);

                    //TEXT
                    SetTextData(ID);
                    break;
                }

            // Image default: 300 by 300 at full scale.
            case 1:
                {
                    //Rect
                    SetRectData(ID, 0, 0, 0, 0, 0, 0, 300, 300, 1, 1, 0, 1, 0, 1, 0, 1);

                    //IMAGE
                    SetImageData(ID);
                    break;
                }
        }
    }

    /// <summary>
    /// Sets the text's initial string to match the element name given in AddNewElement, and sets
    /// type 0 again.
    /// </summary>
    private void SetTextData(int ID)
    {
        var tID = ActiveNodeID();
        //String
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideElementText.textString = "New Text Element " + ID.ToString();

        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID]._ElementType = 0;
    }
    /// <summary>
    /// Sets type 1 again and gives the image an initial colour of 0.9 on red, green and blue.
    /// </summary>
    private void SetImageData(int ID)
    {
        var tID = ActiveNodeID();
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID]._ElementType = 1;

        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideElementImage.colorR = 0.9f;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideElementImage.colorG = 0.9f;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideElementImage.colorB = 0.9f;
    }

    /// <summary>
    /// Copies the given rect values into the element's courseSlideRectData. The arguments are
    /// ordered min X, min Y, max X, max Y. Both callers pass anchors min (0,1), max (0,1) and pivot
    /// (0,1), which in Unity's RectTransform convention is the top-left corner.
    /// </summary>
    private void SetRectData(int ID, float top, float bottom, float left, float right, float posX, float posY, float width, float height, float scaleX, float scaleY, float aminX, float aminY, float amaxX, float amaxY, float pivotX, float pivotY)
    {
        var tID = ActiveNodeID();
        //RECT DATA
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.Top = top;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.Bottom = bottom;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.Left = left;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.Right = right;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.PosX = posX;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.PosY = posY;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.Width = width;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.Height = height;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.ScaleX = scaleX;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.ScaleY = scaleY;
        // The parameter order (aminX, aminY, amaxX, amaxY) differs from the assignment order
        // below, so each value goes to the field it names and not to the next line's field.
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.anchorMinX = aminX;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.anchorMaxX = amaxX;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.anchorMinY = aminY;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.anchorMaxY = amaxY;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.pivotX = pivotX;
        FileManager.fm.dataSet.courseModule[GetComponent<SlideController>().currentModuleIndex].ModuleSlides[GetComponent<SlideController>().SelectedID].CourseSlideEventNode[tID].courseSlideElement[ID].courseSlideRectData.pivotY = pivotY;
    }
}
