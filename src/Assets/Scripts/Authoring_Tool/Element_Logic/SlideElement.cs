/*
 * Drives a single slide element in the editor: pointer selection, hover highlighting, mouse
 * dragging, arrow-key nudging, and writing the element's RectTransform back to the course data
 * set. InitSlideElement must run first, because it caches the RectTransform, outline and hover
 * references that the other handlers use, then loads layout from the data set. Selection state is
 * shared through ElementUtilities.eu.selectedElements, and a drag moves every element in that
 * list. Each element reads and writes its own record, found by the current module, the current
 * slide, nodeIndex and elementID. SetElementPos reads that record on load, and UpdateElementPos
 * writes the values back after a drag or nudge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SlideElement : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
{   
    /// <summary>
    /// Passed to SlideElementsController.EditSelectedElementCanvas when the element is activated;
    /// it stays BASE unless something else assigns it.
    /// </summary>
    [HideInInspector]
    public ElementType elementType = ElementType.BASE;
    
    private Vector2 pointerOffset;                                              // offset on drag to prevent snapping
    /// <summary>
    /// The parent's RectTransform; ClampToWindow uses its world corners to bound the pointer.
    /// </summary>
    private RectTransform canvasRectTransform;
    /// <summary>
    /// Refers to the same RectTransform component as rt; both are filled by InitSlideElement.
    /// </summary>
    private RectTransform panelRectTransform;                                   // RectTransform of this element

    private GameObject elementSelectOutline;                                    // Highlighted outline that is enabled when element is selected
    private RectTransform rt;
    [SerializeField] public bool isSelected;                                           // Is this element currently selected?
    public bool canSelect = true;

    /// <summary>
    /// Image on child 1, if that child has one; it stays null otherwise, and ToggleHover then does
    /// nothing.
    /// </summary>
    private Image hoverObject;                                                  // Highlighted outline that is enabled when cursor hovers over element

    /// <summary>
    /// The SlideCanvasController on the grandparent, used to reset selection and to instantiate the
    /// scale handles prefab.
    /// </summary>
    private SlideCanvasController scc;
    /// <summary>
    /// True from the first OnDrag call until OnEndDrag. While set, hover enter and exit are ignored
    /// and ToggleHover(false) leaves the highlight on.
    /// </summary>
    public bool manipulating = false;
   
    void Start()
    {
        // Expects the hierarchy to be element, then canvas, then controller. ActivateElement and
        // ShowResizeHandles need scc, so they cannot run before Start.
        scc = transform.parent.transform.parent.GetComponent<SlideCanvasController>();
    }

    protected virtual void OnDisable()
    {
    }

    /// <summary>
    /// Holds one start position per entry of selectedElements, in the same order, so index i
    /// matches element i during a drag. It is null between drags and refilled on the next drag's
    /// first frame.
    /// </summary>
    private List<Vector3> startDragPosList;

    /// <summary>
    /// Initializes elements required to control interactions for element
    /// </summary>
    public void InitSlideElement()
    {
        // Set references
        if (rt == null)
        {
            // Each reference is fetched only when still null, so calling InitSlideElement again
            // only reloads the data and position.
            rt = GetComponent<RectTransform>();
        }
        if (canvasRectTransform == null)
        {
            canvasRectTransform = transform.parent.GetComponent<RectTransform>();
        }
        if (panelRectTransform == null)
        {
            panelRectTransform = GetComponent<RectTransform>();
        }
        if (elementSelectOutline == null)
        {
            // Child order matters: child 0 must be the selection outline. It starts hidden so that
            // only SelectObject decides whether it shows.
            elementSelectOutline = panelRectTransform.GetChild(0).gameObject;
            elementSelectOutline.SetActive(false);                              // Ensure selection outline has no conflicting default state
        }
        // Requires at least a second child. If that child has no Image, hoverObject stays null and
        // hover highlighting is disabled for this element.
        if (hoverObject == null && transform.GetChild(1).GetComponent<Image>())
        {
            hoverObject = transform.GetChild(1).GetComponent<Image>();
            ToggleHover(false);
        }

        // Set elements dynamic attributes
        SetElementData();
        // SetElementData runs first so subclass overrides can apply type-specific data before the
        // shared rect layout is read from the same record.
        SetElementPos();
    }

    /// <summary>
    /// sets array element that can control turning on and off interactions with the gameobject, can be used for debugging
    /// </summary>
    /// <param name="x"> input to set boolean value, false turns off interactions and true turns them on </param>
    public void CanInteract(bool x)
    {
        // Only sets the canSelect flag. The parameterless CanInteract overload checks the data
        // set's lock flag instead.
        canSelect = x;
    }


    /// <summary>
    /// Writes canMoveElement, which is declared near the end of the class.
    /// </summary>
    public void ToggleEnableMove(bool canMove)
    {
        if (canMove)
        {
            canMoveElement = true;
        }
        else
        {
            canMoveElement = false;
        }
    }

    /// <summary>
    /// Activates highlighted object that provides a highlight around element when cursor is hovering over element
    /// </summary>
    /// <param name="showing"> if true, highlight is activated, else it is deactivated </param>
    public void ToggleHover(bool showing)
    {
        // Showing requires canSelect, and hiding is refused while manipulating. An element being
        // dragged therefore keeps its highlight until the drag ends.
        if (showing)
        {
            if (hoverObject != null && canSelect)
            {
                hoverObject.enabled = true;
            }
        }
        else
        {
            if (hoverObject != null && !manipulating)
            {
                hoverObject.enabled = false;
            }
        }
    }

    /// <summary>
    /// Sets the hover image directly, without the null, canSelect or manipulating guards of
    /// ToggleHover. Used on sibling elements during a drag.
    /// </summary>
    public void HardToggle(bool x)
    {
        hoverObject.enabled = x;
    }

    /// <summary>
    /// Looks up this element's record at the current module, slide, nodeIndex and elementID, and
    /// reports false when isLocked is set. A locked element ignores clicks, hover and drags.
    /// </summary>
    protected virtual bool CanInteract()
    {
        CourseModuleSlide currentCourseSlideData = FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()];
        if (currentCourseSlideData.CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].isLocked)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Marks the element selected and appends it to the shared list without clearing other
    /// selections or toggling, unlike ActivateElement.
    /// </summary>
    public void SelectAllActivateElement()
    {
        SelectObject(true);
        ElementUtilities.eu.selectedElements.Add(this.gameObject);
    }

    /// <summary>
    /// Highlights object's outline to represent active state and selects the object as the only one to adjust in the editor via the inspector
    /// </summary>
    public void ActivateElement(bool multipleElementSelection, bool showInInspector = true)
    {
        // Outside editor mode, activation does nothing, so playback never selects elements.
        if (!FileManager.fm.isEditorMode)
            return;

        // Single selection clears the whole selection first, so afterwards only this element is in
        // the list.
        if (!multipleElementSelection)
        {
            scc.ResetSelection();
        }
        // With multiple selection, activating an element that is already selected removes it
        // instead. A shift-click therefore toggles membership.
        if (multipleElementSelection && this.isSelected)
        {
            SelectObject(false);
            ElementUtilities.eu.selectedElements.Remove(this.gameObject);
            return;
        }
        else
        {
            SelectObject(true);
            ElementUtilities.eu.selectedElements.Add(this.gameObject);
        }


        if (showInInspector)
        {
            ViewController.vc.SetView(11);  // activate slide editor view
        }

        // Hands this element's ID, object and type to the inspector canvas, then highlights the
        // element.
        FileManager.fm.GetComponent<SlideElementsController>().EditSelectedElementCanvas(elementID, this.gameObject, elementType, showInInspector);
        ToggleHover(true);
    }

    private void ShowResizeHandles()
    {
        // Only one handles object exists, because scaleHandles is static. It is created from the
        // prefab on first use and moved to whichever element shows it.
        if (scaleHandles == null)
        {
            GameObject go = Instantiate(scc.scaleHandlesPrefab);
            go.name = "Scale Handles";
            scaleHandles = go.GetComponent<SlideElementScaleHandles>();
            scaleHandles.gameObject.SetActive(false);
        }
        scaleHandles.SetTarget(this);
        scaleHandles.gameObject.SetActive(true);
        // Reparents the handles under this element, then stretches them over the element's rect.
        // With anchors 0 to 1 and zero offsets, the handles match the element's bounds exactly at
        // unit scale.
        scaleHandles.transform.SetParent(this.transform);
        RectTransform rect = scaleHandles.GetComponent<RectTransform>();
        rect.pivot = new Vector2(0.5f, 0.5f);
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        rect.localScale = Vector2.one;
    }

    private void HideResizeHandles()
    {
        if (scaleHandles != null)
        {
            scaleHandles.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When view 10 is showing and this element is already selected, a click does nothing more.
    /// Otherwise the click goes through Select's shift and multi-selection rules.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData data)
    {
        if (ViewController.vc.IsShowingView(10) && this.isSelected)
        {
            return; // do nothing, as object is already selected
        }
        else
        {
            Select();
        }
    }

    /// <summary>
    /// Uses the same guards as Select but always takes the toggling multiple-selection path.
    /// </summary>
    public void HighlightSelect()
    {
        if (!CanInteract())
        {
            return;    
        } 
        if (!canSelect)
        {
            return;
        }

        ActivateElement(true, true);
    }


    /// <summary>
    /// Select applies these rules in order. Left shift toggles this element within the selection.
    /// If more than one element is already selected, a plain click keeps the group unchanged so
    /// that a drag can move it. Otherwise the element becomes the single selection.
    /// </summary>
    public void Select()
    {
        if (!CanInteract())
        {
            return;
        }
        if (!canSelect)
        {
            return;
        }

        if (Input.GetKey(KeyCode.LeftShift))
        {
            ActivateElement(true, true);
            return;
        }
        else if (ElementUtilities.eu.selectedElements.Count > 1)
        {
            return;
        }
        else
        {
            ActivateElement(false, true);
        }
    }



    /// <summary>
    /// Hides the hover highlight unless a drag is in progress, the element is locked, the editor is
    /// not active, or selection is disabled.
    /// </summary>
    public virtual void OnPointerExit(PointerEventData data)
    {
        if (manipulating)
        {
            return;
        }

        if (!CanInteract())
        {
            return;
        }

        if (!FileManager.fm.isEditorMode || !canSelect)
        {
            return;
        }
        ToggleHover(false);

    }



    /// <summary>
    /// Shows the hover highlight under the same guards as OnPointerExit.
    /// </summary>
    public virtual void OnPointerEnter(PointerEventData data)
    {
        if (manipulating)
        {
            return;
        }

        if (!CanInteract())
        {
            return;
        }

        if (!FileManager.fm.isEditorMode || !canSelect)
        {
            return;
        }
        ToggleHover(true);
    }

    public virtual void OnPointerDown(PointerEventData data)
    {
        if (!FileManager.fm.isEditorMode || !canSelect)
        {
            return;
        }

        // Shift presses are left to OnPointerClick, so a shift-click toggles the element only
        // once.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            return;
        }

        // An already selected element is not reselected on press. This keeps a multi-selection
        // intact when the user starts dragging it.
        if (isSelected)
        {
            return;
        }

        Select();
        // Records the press point in this element's local space into pointerOffset.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out pointerOffset);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {

    }

    /// <summary>
    /// Entering manipulation sets the flag before calling ToggleHover(false), so this element's own
    /// highlight stays on. Both branches also switch off the hover images of sibling elements.
    /// </summary>
    public void ManipulatingObject(bool x)
    {
        if (x)
        {
            manipulating = true;
            ToggleHover(false);
            ToggleElementInteractable(false);
        }
        else
        {
            manipulating = false;
            ToggleElementInteractable(true);
        }
    }

    /// <summary>
    /// Scans the siblings under the same parent. For each SlideTextElement or SlideImageElement
    /// with a different elementID, it forces the hover image off through HardToggle.
    /// </summary>
    void ToggleElementInteractable(bool x)
    {
        // disable hover highlights of the other elements
        foreach (Transform possibleTextElements in transform.parent)
        {
            if (possibleTextElements.GetComponent<SlideTextElement>() != null)
            {
                if (possibleTextElements.GetComponent<SlideTextElement>().elementID != elementID)
                {
                    possibleTextElements.GetComponent<SlideTextElement>().HardToggle(false);
                }
            }
        }

        foreach (Transform possibleImageElements in transform.parent)
        {
            if (possibleImageElements.GetComponent<SlideImageElement>() != null)
            {
                if (possibleImageElements.GetComponent<SlideImageElement>().elementID != elementID)
                {
                    possibleImageElements.GetComponent<SlideImageElement>().HardToggle(false);
                }
            }
        }
    }

    /// <summary>
    /// Moves every selected element, not just this one, by the pointer delta for the frame.
    /// </summary>
    public virtual void OnDrag(PointerEventData data)
    {
        if (!CanInteract())
        {
            return;
        }

        if (!FileManager.fm.isEditorMode)
        {
            return;
        }

        if (panelRectTransform == null)
        {
            return;
        }

        // Start positions are captured only on the first frame of a drag. Later frames reuse them
        // to pin the locked axis.
        if (startDragPosList == null)
        {
            startDragPosList = new List<Vector3>();

            foreach (GameObject go in ElementUtilities.eu.selectedElements)
            {
                RectTransform goRect = go.GetComponent<RectTransform>();
                startDragPosList.Add(goRect.position);
            }
        }

        // Called every frame of the drag, so sibling hover images stay off even if the pointer
        // crosses them.
        ManipulatingObject(true);

        // While a scale handle is being dragged, the element itself does not move, so resizing
        // does not also translate it.
        if ((scaleHandles == null || !scaleHandles.dragging))
        {
            // Holding either shift key locks movement to one axis, chosen from the total
            // displacement since the press.
            bool drivePlane = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

            for (int i = 0; i < ElementUtilities.eu.selectedElements.Count; i++)
            {
                GameObject go = ElementUtilities.eu.selectedElements[i];
                Vector3 startDragPos = startDragPosList[i];

                if (go != null)
                {
                    RectTransform goRect = go.GetComponent<RectTransform>();
                    if (drivePlane)
                    {
                        float dmag = Mathf.Abs(data.pressPosition.x - data.position.x);
                        float dmag2 = Mathf.Abs(data.pressPosition.y - data.position.y);
                        // For example, a press at (100,100) with the pointer now at (130,110)
                        // gives 30 against 10. Each element then moves along x by this frame's
                        // delta, and y is reset to its start y. The new Vector3 has z 0.
                        if (dmag > dmag2) // x
                        {
                            goRect.position = new Vector3(goRect.position.x + data.delta.x, startDragPos.y);
                        }
                        else
                        {
                            goRect.position = new Vector3(startDragPos.x, goRect.position.y + data.delta.y);
                        }
                    }
                    else
                    {
                        // A free drag adds the frame delta to x and y and keeps z.
                        goRect.position += new Vector3(data.delta.x, data.delta.y);
                    }
                }

                // Snapping runs after the move, so a snapped position replaces the dragged one for
                // this frame. The z value is preserved.
                if (go != null && ElementAlignmentTools.sharedInstance.snappingEnabled)
                {
                    if (ElementAlignmentTools.sharedInstance.IsInSnappingDistance(go.GetComponent<RectTransform>()))
                    {
                        Vector2 snapPos = ElementAlignmentTools.sharedInstance.GetSnappedPosition(go.GetComponent<RectTransform>().position);
                        go.GetComponent<RectTransform>().position = new Vector3(snapPos.x, snapPos.y, go.GetComponent<RectTransform>().position.z);
                    }
                }

            }
        }

    }

    /// <summary>
    /// Clears manipulation, then writes the final rect of every selected element to the data set.
    /// </summary>
    public virtual void OnEndDrag(PointerEventData data)
    {
        if (!FileManager.fm.isEditorMode)
        {
            return;
        }

        ManipulatingObject(false);
        
        foreach (GameObject ele in ElementUtilities.eu.selectedElements)
        {
            ele.GetComponent<SlideElement>().UpdateElementPos();
        }

        // Resetting the start positions makes the next drag capture a fresh set that matches the
        // selection at that time.
        startDragPosList = null;
        FileManager.fm.Activity();
    }

    /// <summary>
    /// Clamps the pointer's screen position to the canvas rect. GetWorldCorners returns bottom-left
    /// at index 0 and top-right at index 2, which gives the min and max for each axis.
    /// </summary>
    private Vector2 ClampToWindow(PointerEventData data)
    {
        Vector2 rawPointerPosition = data.position;

        Vector3[] canvasCorners = new Vector3[4];
        canvasRectTransform.GetWorldCorners(canvasCorners);

        float clampedX = Mathf.Clamp(rawPointerPosition.x, canvasCorners[0].x, canvasCorners[2].x);
        float clampedY = Mathf.Clamp(rawPointerPosition.y, canvasCorners[0].y, canvasCorners[2].y);

        Vector2 newPointerPosition = new Vector2(clampedX, clampedY);
        return newPointerPosition;
    }


    /// <summary>
    /// Selecting shows the outline. SelectObject runs before this element is added to the list, so
    /// the count is 0 only for the first selection. That element gets the shared scale handles. Any
    /// later addition hides them, so a multi-selection has no handles.
    /// </summary>
    protected virtual void SelectObject(bool activated)
    {
        if (activated)
        {
            elementSelectOutline.SetActive(true);
            isSelected = true;
            if (ElementUtilities.eu.selectedElements.Count < 1)
            {
                ShowResizeHandles();
            }
            else
            {
                HideResizeHandles();
            }
        }
        else
        {
            elementSelectOutline.SetActive(false);
            isSelected = false;
            HideResizeHandles();
        }
        
    }

    /// <summary>
    /// Deselects, removes the hover highlight, and closes dialog view 10.
    /// </summary>
    public virtual void DisableSelection()
    {
        SelectObject(false);
        ToggleHover(false);
        ViewController.vc.CloseDialogView(10);
    }

    /// <summary>
    /// Controls logic that determines how SlideElement's dynamic information is determined from the database
    /// </summary>
    
    protected int GetCurrentModule()
    {
        // The same record indices are resolved from the editor's SlideController or from the
        // playback engine, so the lock check and SetElementPos work in both modes.
        if (FileManager.fm.isEditorMode)
        {
            return FileManager.fm.GetComponent<SlideController>().currentModuleIndex;  // AUTHORING TOOL
        }
        else
        {
            return PlayBack_Engine.p.currentModule;  // ANDROID
        }
    }
    protected int GetCurrentSlide()
    {
        if (FileManager.fm.isEditorMode)
        {
            return FileManager.fm.GetComponent<SlideController>().SelectedID; //AUTHORING TOOL
        }
        else
        {
            return PlayBack_Engine.p.currentSlide;                           // ANDROID
        }     
    }
    /// <returns>Current index of node in authoring tool timeline</returns>
    private int GetCurrentNode()
    {
        // Returns the timeline editor's ActiveNode.
        return FileManager.fm.GetComponent<TimelineEditor>().ActiveNode;
    }

    /// <summary>
    /// Override this function to set dynamic element attributes related to the element type using the node index and the element id
    /// </summary>
    public virtual void SetElementData()
    {
        // The base version only logs. Subclasses override it to load their own data from the
        // record at nodeIndex and elementID.
        Debug.Log("SET ELEMENT DATA FOR: NODE: " + nodeIndex + " ELEMENT ID: " + elementID);
    }


    /// <summary>
    /// Sets the position, scale, size, and anchoring of the element base on its node index and element id
    /// </summary>
    private void SetElementPos()
    {
        // Applies the stored position, scale, size, anchors and pivot in that order. The z scale
        // is fixed at 1. The stored Top, Bottom, Left and Right values are not read here.
        rt.anchoredPosition = new Vector3(FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()].
            CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.PosX,
            FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()].
            CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.PosY);

        rt.localScale = new Vector3(FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()].
            CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.ScaleX,
            FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()].
            CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.ScaleY, 1f);

        rt.sizeDelta = new Vector2(FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()].
            CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.Width,
            FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()].
            CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.Height);

        rt.anchorMin = new Vector2(FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()].
            CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.anchorMinX,
            FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()].
            CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.anchorMinY);

        rt.anchorMax = new Vector2(FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()].
            CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.anchorMaxX,
            FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()].
            CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.anchorMaxY);

        rt.pivot = new Vector2(FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()].
            CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.pivotX,
            FileManager.fm.dataSet.courseModule[GetCurrentModule()].ModuleSlides[GetCurrentSlide()].
            CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.pivotY);
    }

    /// <summary>
    /// A public entry point that writes the current rect to the data set.
    /// </summary>
    public void UpdateDatabaseElement()
    {
        UpdateElementPos();  
    }

    /// <summary>
    /// Allows for element manipulation with keyboard
    /// </summary>
    /// 
    void Update()
    {
        // Holding Q disables selection for every element while the key is down. Releasing Q
        // restores it. Each instance sees the same key, so all instances change together.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            canSelect = false;

        }
        else if (Input.GetKeyUp(KeyCode.Q))
        {
            canSelect = true;
        }

        HandleCursorMovement();
    }

    /// <summary>
    /// Controls input logic for cursor movement for element
    /// </summary>
    protected virtual void HandleCursorMovement()
    {
        // Only selected elements respond. With a multi-selection, each selected element nudges
        // itself.
        if (isSelected)     // Element moving with cursor
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                Nudge(-1, 0);
                // A key press nudges one unit at once and starts a single 0.5-second timer if none
                // is running. Holding the key past the timer then moves the element every frame.
                if (cursorContCounter == null)
                {
                    cursorContCounter = StartCoroutine(ContinuousCursorTimer());
                }

            }
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                Nudge(0, 1);
                if (cursorContCounter == null)
                {
                    cursorContCounter = StartCoroutine(ContinuousCursorTimer());
                }
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                Nudge(1, 0);
                if (cursorContCounter == null)
                {
                    cursorContCounter = StartCoroutine(ContinuousCursorTimer());
                }
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                Nudge(0, -1);
                if (cursorContCounter == null)
                {
                    cursorContCounter = StartCoroutine(ContinuousCursorTimer());
                }
            }


            // After the delay, each held arrow moves the element one unit per frame. Holding right
            // for 1 second at 60 frames per second gives 1 unit on the press plus about 30 units
            // after the delay.
            if (continuousCursorMovement)
            {
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    Nudge(-1, 0);
                }
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    Nudge(0, 1);
                }
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    Nudge(1, 0);
                }
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    Nudge(0, -1);
                }
            }

            // Releasing any arrow stops the timer and ends repeat for all arrows, even if another
            // arrow is still held.
            if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.RightArrow) ||
            Input.GetKeyUp(KeyCode.DownArrow))
            {
                if (cursorContCounter != null)
                {
                    StopCoroutine(cursorContCounter);
                }
                cursorContCounter = null;
                continuousCursorMovement = false;
            }
        }
    }
    /// <summary>
    /// The running delay coroutine, or null when none has been started since the last arrow
    /// release.
    /// </summary>
    private Coroutine cursorContCounter;
    private bool continuousCursorMovement = false;

    /// <summary>
    /// After half a second, switches HandleCursorMovement into per-frame repeat.
    /// </summary>
    private IEnumerator ContinuousCursorTimer()
    {
        yield return new WaitForSeconds(0.5f);

        continuousCursorMovement = true;
    }

    private void Nudge(int xd, int yd)
    {
        // Moves the element by whole units in anchored space, then writes the new rect to the data
        // set at once, so every nudge is saved.
        rt.anchoredPosition = new Vector3(rt.anchoredPosition.x + xd, rt.anchoredPosition.y + yd);
        UpdateElementPos();
    }

    /// <summary>
    /// Present update that syncs element position with database
    /// </summary>
    private void UpdateElementPos()
    {
        // Writes only in editor mode, using the SlideController's module and slide indices, which
        // are the same indices GetCurrentModule and GetCurrentSlide use there.
        if (FileManager.fm.isEditorMode)
        {
            Debug.Log("<color=magenta>UPDATING ELEMENT POS DATA:</color> Node - " + nodeIndex + " Element ID - " + elementID);

            // The offsets are saved as Top and Bottom from the y parts of offsetMax and offsetMin,
            // and Right and Left from their x parts. The remaining fields mirror exactly what
            // SetElementPos reads back.
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.Top = rt.offsetMax.y;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.Bottom = rt.offsetMin.y;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.Left = rt.offsetMin.x;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.Right = rt.offsetMax.x;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.PosX = rt.anchoredPosition.x;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.PosY = rt.anchoredPosition.y;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.Width = rt.sizeDelta.x;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.Height = rt.sizeDelta.y;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.ScaleX = rt.localScale.x;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.ScaleY = rt.localScale.y;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.anchorMinX = rt.anchorMin.x;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.anchorMaxX = rt.anchorMax.x;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.anchorMinY = rt.anchorMin.y;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.anchorMaxY = rt.anchorMax.y;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.pivotX = rt.pivot.x;
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID]
                .CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideRectData.pivotY = rt.pivot.y;


            // Refreshes the inspector's rect fields for this element so they match the values just
            // written.
            FileManager.fm.GetComponent<SlideElementInspector>().UpdateInspectorRect(elementID);
        }
    }

    [Space(10)]
    public bool canMoveElement = false;
    internal bool isAspectLocked;
    /// <summary>
    /// Index into courseSlideElement for this element's record; also used to tell sibling elements
    /// apart during a drag.
    /// </summary>
    public int elementID;
    /// <summary>
    /// Index into CourseSlideEventNode that selects which node's copy of the element record is read
    /// and written.
    /// </summary>
    public int nodeIndex;
    /// <summary>
    /// Static, so all elements share one handles object. Whichever element last called
    /// ShowResizeHandles becomes its parent and target.
    /// </summary>
    private static SlideElementScaleHandles scaleHandles;
}
