/*
 * Builds the editor canvas objects for the slide elements of the timeline node being edited, and
 * applies copy, paste, duplicate, delete and select-all to that node's element list. The module,
 * slide and node indices are read from TimelineEditor on every call. Each edit changes the data
 * list first. RenewElementID then renumbers element IDs to list positions, and HardRefreshElements
 * rebuilds the canvas from the data. Ctrl shortcuts in Update and NavigationController events
 * reach the same handlers, which share the selection held in ElementUtilities.eu.selectedElements.
 */
using System;
using UnityEngine;
using Debug=UnityEngine.Debug;

public class SlideCanvasController : MonoBehaviour
{
    #region Inspector Variables

    [Header("Assign UI Elements")]
    [SerializeField] private GameObject ui_element_text; 
    [SerializeField] private GameObject ui_element_image;

    [Header("Slide Element Container Editor")]
    [SerializeField] private Transform element_container_editor;

    #endregion

    #region Private Variables

    /// <summary>
    /// Holds the node index passed to the latest AddElements call that created at least one
    /// element, since it is only set inside the loop. isRepeat compares against it, and it starts
    /// at 0.
    /// </summary>
    private int lastNodeID;

    private GameObject go;

    #endregion
    [Header("Resize Handles")]
    public GameObject scaleHandlesPrefab;

    public Transform GetElementContainer(){
        return (element_container_editor);
    }

    /// <summary>
    /// These three accessors read TimelineEditor each time, so a change of editing module, slide or
    /// active node is picked up by the next data operation.
    /// </summary>
    int GetModuleID()
    {
        return (FileManager.fm.GetComponent<TimelineEditor>().editingModuleID);
    }
    int GetSlideID()
    {
        return (FileManager.fm.GetComponent<TimelineEditor>().editingSlideID);
    }
    int GetNodeID()
    {
        return (FileManager.fm.GetComponent<TimelineEditor>().ActiveNode);
    }


    void Start()
    {
        NavigationController.OnCopy += _CopyElements;
        NavigationController.OnPaste += _PasteElements;
        NavigationController.OnDelete += _DeleteElement;

        FileManager.OnRefresh += InitRefresh;
    }

    void ClearSlideElements()
    {
        Debug.Log("CLEARING CANVAS SLIDE SCENE OF ALL ELEMENTS!");

        // Walks the second child of this transform. GameObject.Destroy takes effect at the end of
        // the frame, so the old objects stay children for the rest of the current frame.
        foreach (Transform child in transform.GetChild(1)) {
            GameObject.Destroy(child.gameObject);
        }
    }

    int ActiveNodeID(){
        Debug.Log("ACTIVE NODE ID : " + FileManager.fm.GetComponent<TimelineEditor>().ActiveNode.ToString());
        return FileManager.fm.GetComponent<TimelineEditor>().ActiveNode;
    }

    /// <summary>
    /// Returns the first child whose SlideElement has this ID, or null when none does. Every child
    /// is expected to carry a SlideElement.
    /// </summary>
    public GameObject GetElementObject(int eID){
        foreach (Transform child in transform.GetChild(1)) {
            if(child.GetComponent<SlideElement>().elementID == eID){
                return child.gameObject;
            }
        }
        return null;
    }

    public void ActivateSlideElement(int eID, bool showInInspector = true){
        foreach (Transform child in transform.GetChild(1)) {
            if(child.GetComponent<SlideElement>().elementID == eID){
                child.GetComponent<SlideElement>().ActivateElement(true, showInInspector);
            }
        }
    }

    public void ResetSelection(){
        FileManager.fm.transform.GetComponent<SlideElementsController>().elementSelected = false;
        FileManager.fm.GetComponent<SlideElementInspector>().InitInspector();

        ElementUtilities.eu.selectedElements.Clear();

        foreach (Transform child in element_container_editor) {
            if(child.GetComponent<SlideElement>() != null){
                child.GetComponent<SlideElement>().DisableSelection();
            }
        }

        TimelineEditor.tle.UpdateNodeSelected(false);
    }

    public void RefreshElements(){
        AddElements(GetModuleID(),GetSlideID(),GetNodeID());
    }
    
    private void InitRefresh(){
        if(!FileManager.fm.GetComponent<SlideController>().slide_Setting_Controller.activeSelf){
            return;
        }

        AddElements(GetModuleID(), GetSlideID(), GetNodeID());
    }

    public void AddElements(int ModuleID,int SlideID, int NodeID)
    {
        ClearSlideElements();

        Debug.Log("ADDING ELEMENT: "+NodeID.ToString());        

        foreach (CourseSlideElement courseSlideElement in FileManager.fm.dataSet.courseModule[ModuleID].ModuleSlides[SlideID].CourseSlideEventNode[NodeID].courseSlideElement)
        {
            switch(courseSlideElement._ElementType){
                case 0:
                    go = Instantiate(ui_element_text, Vector3.zero, Quaternion.identity);
                    break;
                case 1:
                    go = Instantiate(ui_element_image, Vector3.zero, Quaternion.identity);
                    break;
            }

            lastNodeID = NodeID;

            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // container instead of preserving its world placement.
            go.transform.SetParent(element_container_editor, false);
            SlideElement go_SlideElement = go.GetComponent<SlideElement>();

            go_SlideElement.nodeIndex = NodeID;
            go_SlideElement.elementID = courseSlideElement._ElementID;
            
            go_SlideElement.elementType = (ElementType)courseSlideElement._ElementType;
            go_SlideElement.InitSlideElement();
        }
    }

    public void ClearAllElements(){
        ClearSlideElements();
    }

    /// <summary>
    /// Returns true when currentNode is the node last built. Before any build lastNodeID is 0, so
    /// node 0 reports a repeat.
    /// </summary>
    public bool isRepeat(int currentNode){
        if(lastNodeID == currentNode){
            return true;
        }else{
            return false;
        }
    }

    public void _SelectAllElements(){
        SelectAllElements();
    }

    void SelectAllElements(){        

        ElementUtilities.eu.selectedElements.Clear();

        foreach (Transform child in transform.GetChild(1)) {
            child.GetComponent<SlideElement>().SelectAllActivateElement();
        }        
    }

    /// <summary>
    /// Sets each element's _ElementID to its position, so IDs stay unique and contiguous after
    /// removals and appends; data IDs 0, 2, 3 become 0, 1, 2. The canvas is then rebuilt, and the
    /// selection list is cleared because it holds objects from the previous build.
    /// </summary>
    public void RenewElementID()
    {
        for(int i=0;i<FileManager.fm.dataSet.courseModule[GetModuleID()].ModuleSlides[GetSlideID()].CourseSlideEventNode[GetNodeID()].courseSlideElement.Count;i++)
        {
            FileManager.fm.dataSet.courseModule[GetModuleID()].ModuleSlides[GetSlideID()].CourseSlideEventNode[GetNodeID()].courseSlideElement[i]._ElementID = i;
        }

        HardRefreshElements();

        ElementUtilities.eu.selectedElements.Clear();
    }

    public void _RefreshElements(){
        HardRefreshElements();

    }

    public void _DeleteElement(){
        DeleteElements();
    }
    /// <summary>
    /// Scans the current node for the element with this ID and removes it by index. IDs are unique
    /// after RenewElementID, so the scan finds one match.
    /// </summary>
    void DeleteElement(int elementID)
    {
        int eleIndex = 0;

        foreach (CourseSlideElement csElement in FileManager.fm.dataSet.courseModule[GetModuleID()].ModuleSlides[GetSlideID()].CourseSlideEventNode[GetNodeID()].courseSlideElement)
        {
            if(csElement._ElementID == elementID){
                eleIndex = FileManager.fm.dataSet.courseModule[GetModuleID()].ModuleSlides[GetSlideID()].CourseSlideEventNode[GetNodeID()].courseSlideElement.IndexOf(csElement);
            }
        }

        FileManager.fm.dataSet.courseModule[GetModuleID()].ModuleSlides[GetSlideID()].CourseSlideEventNode[GetNodeID()].courseSlideElement.RemoveAt(eleIndex);
    }
    /// <summary>
    /// IDs are renumbered only after the whole loop, so each selected ID still matches its data
    /// element while deleting. Example: with IDs 0, 1, 2 and elements 0 and 2 selected, removing 0
    /// leaves IDs 1, 2. ID 2 is then found at index 1 and removed, and renumbering turns the
    /// remaining 1 into 0.
    /// </summary>
    void DeleteElements(){
        foreach (GameObject item in ElementUtilities.eu.selectedElements)
        {
            if(item != null){
                 DeleteElement(item.GetComponent<SlideElement>().elementID);
            }
        }
        RenewElementID();
        FileManager.fm.Activity();
    }

    /// <summary>
    /// With nothing selected, the element clipboard is cleared. Otherwise any node copied on the
    /// timeline is cleared before the elements are copied.
    /// </summary>
    public void _CopyElements(){
        if(!hasElementSelected()){
            ElementUtilities.eu._ClearCopy();            
            return;
        }else{
            TimelineEditor.tle.ClearNodeCopy();
            CopyElements();
        }
    }

    public void _PasteElements(){
        PasteElements();
    }

    void CopyElements(){
        Debug.Log("COPYING ELEMENTS");

        ElementUtilities.eu.Copy(GetModuleID(), GetSlideID(), GetNodeID());
    }

    /// <summary>
    /// Appends each copied element to the current node, then renumbering gives it a fresh ID. With
    /// an empty clipboard nothing changes and no Activity is reported.
    /// </summary>
    void PasteElements(){
        if(ElementUtilities.eu.copyElementsID.Count == 0){
            return;
        }

        foreach (int item in ElementUtilities.eu.copyElementsID)
        {
            PasteElement(item);
        }

        RenewElementID();
        FileManager.fm.Activity();
    }

    /// <summary>
    /// Looks the ID up in the copied node held by ElementUtilities, not in the node being edited.
    /// The deep copy is appended with its old _ElementID, which RenewElementID replaces; pasting
    /// two elements into a node of three puts them at indices 3 and 4.
    /// </summary>
    void PasteElement(int elementID){
        int eleIndex = 0;

        foreach (CourseSlideElement csElement in ElementUtilities.eu.tSlideCopy.CourseSlideEventNode[ElementUtilities.eu.copyNodeID].courseSlideElement)
        {
            if(csElement._ElementID == elementID){
                eleIndex = ElementUtilities.eu.tSlideCopy.CourseSlideEventNode[ElementUtilities.eu.copyNodeID].courseSlideElement.IndexOf(csElement);
            }
        }

        CourseSlideElement CopiedSlideElement = FileManager.DeepCopy(ElementUtilities.eu.tSlideCopy.CourseSlideEventNode[ElementUtilities.eu.copyNodeID].courseSlideElement[eleIndex]);

        FileManager.fm.dataSet.courseModule[GetModuleID()].ModuleSlides[GetSlideID()].CourseSlideEventNode[GetNodeID()].courseSlideElement.Add(CopiedSlideElement);
    }

    public void _DupeElement(){
        DupeElements();
    }

    /// <summary>
    /// Uses the same lookup as PasteElement, but the source is the current node and the copy goes
    /// to the end. Example: IDs 0, 1, 2 with 1 duplicated gives 0, 1, 2, 1, and renumbering makes
    /// the copy ID 3.
    /// </summary>
    void DupeElement(int elementID)
    {
        int eleIndex = 0;

        foreach (CourseSlideElement csElement in FileManager.fm.dataSet.courseModule[GetModuleID()].ModuleSlides[GetSlideID()].CourseSlideEventNode[GetNodeID()].courseSlideElement)
        {
            if(csElement._ElementID == elementID){
                eleIndex = FileManager.fm.dataSet.courseModule[GetModuleID()].ModuleSlides[GetSlideID()].CourseSlideEventNode[GetNodeID()].courseSlideElement.IndexOf(csElement);
            }
        }
        
        CourseSlideElement DuplicatedSlideElement = FileManager.DeepCopy(FileManager.fm.dataSet.courseModule[GetModuleID()].ModuleSlides[GetSlideID()].CourseSlideEventNode[GetNodeID()].courseSlideElement[eleIndex]);

        FileManager.fm.dataSet.courseModule[GetModuleID()].ModuleSlides[GetSlideID()].CourseSlideEventNode[GetNodeID()].courseSlideElement.Add(DuplicatedSlideElement);
    }

    void DupeElements(){
        foreach (GameObject item in ElementUtilities.eu.selectedElements)
        {
            if(item != null){
                 DupeElement(item.GetComponent<SlideElement>().elementID);
            }
        }
        RenewElementID();
        FileManager.fm.Activity();
    }

    /// <summary>
    /// Refreshes SlideElementsController, rebuilds the canvas from the current data, and then turns
    /// the selection highlight off on the children.
    /// </summary>
    void HardRefreshElements(){
        FileManager.fm.GetComponent<SlideElementsController>().Refresh();

        AddElements(GetModuleID(), GetSlideID(), GetNodeID());

        DisableSelection();
    }
    void DisableSelection(){
        foreach (Transform child in transform.GetChild(1)) {
            child.GetComponent<SlideElement>().DisableSelection();
        }   
    }

    bool hasElementSelected(){
        if(ElementUtilities.eu.selectedElements.Count > 0){
            return true;
        }else{
            return false;
        }
    }

    // Update is called once per frame
    void Update()
    {

        // All shortcuts, including Delete, are off while FileManager disallows copy, paste and
        // duplicate.
        if(!FileManager.fm.canCopyPasteDup){
            return;
        }

        if(!SlideTextElement.isEditingAnyText){
            if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)){
                if(Input.GetKeyDown(KeyCode.C)){
                    _CopyElements();
                }
            }
            if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)){
                if(Input.GetKeyDown(KeyCode.V)){
                    _PasteElements();
                }            
            }
            if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)){
                if(Input.GetKeyDown(KeyCode.D)){
                    // Returning here ends Update for the frame, so the Delete check below is
                    // skipped in that frame.
                    if(!hasElementSelected()){
                        return;
                    }else{
                        _DupeElement();
                    }
                }            
            }
            if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)){
                if(Input.GetKeyDown(KeyCode.A)){
                    _SelectAllElements();
                }            
            }
        }

        // Delete acts on key release. Even though it sits outside the Ctrl block, it does nothing
        // while text is being edited or nothing is selected.
        if(Input.GetKeyUp(KeyCode.Delete))
        {
            if(!hasElementSelected()){
                return;
            }else{
                if(SlideTextElement.isEditingAnyText){
                    return;
                }else{
                    _DeleteElement();
                }
            }
        }
    }

}
