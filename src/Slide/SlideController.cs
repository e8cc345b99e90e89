/*
 * Keeps the editor's slide list for the module at currentModuleIndex: one SlideListItem per slide,
 * the selected slide, and add, remove, duplicate, rename and drag-reorder edits on that module's
 * ModuleSlides. A slide's SlideID is kept equal to its position in that list, and SelectedID
 * serves as both. After add, remove, duplicate or reorder, the items are destroyed and rebuilt
 * through Init and FileManager.fm.Activity is called. Selecting an item opens
 * slide_Setting_Controller and tells SlideElementsController a slide is selected; StopSelection
 * and DeselectSlideEdit undo that.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using TMPro;
using Debug=UnityEngine.Debug;

public class SlideController : MonoBehaviour
{
    #region Inspector Variables

    /// <summary>
    /// Parent of the list items. The ReorderableList that handles dragging sits two levels above
    /// it.
    /// </summary>
    [SerializeField] private Transform m_tList;
    [SerializeField] private GameObject m_Item;

    [SerializeField] private GameObject no_Slide;
    [SerializeField] private GameObject no_SelectedSlide;

    public GameObject slide_Setting_Controller;

    private GameObject lastSlideSelected;

    #endregion

    #region Private Variables

    [SerializeField] private bool slideSelected;

    /// <summary>
    /// Holds the slide count at the last PopulateSlides or AddNewSlide. AddNewSlide uses it as the
    /// index of the slide it appends, so it has to equal ModuleSlides.Count beforehand.
    /// </summary>
    private int slideCount;

    public int currentModuleIndex;
    /// <summary>
    /// Index of the selected slide, which equals its SlideID. ReorderSlide also stores the drag's
    /// source index here, and RemoveSlide removes at it.
    /// </summary>
    public int SelectedID;

    public int SlideSelectedID;

    public int SelectedMovedNewID;

    public bool holdDialog;

    [SerializeField] private Scrollbar _sb;

    #endregion

    bool movingSlide;

    // Start is called before the first frame update
    void Start()
    {
        FileManager.OnRefresh += InitRefresh;
    }

    public void Init(){
        ClearData();
        DeselectSlideEdit();
        PopulateSlides();
    }

    public void ResetScrollbar(){
        _sb.value = 1;
    }

    public void MovingSlide(bool x){
        movingSlide = x;
    }

    /// <summary>
    /// Ignored unless the module slide panel is open. After the rebuild, the item whose SlideID
    /// equals SelectedID is selected again if a slide was selected.
    /// </summary>
    public void InitRefresh(){
        if(!ViewController.vc.getUIPanel((int)ViewController.panel_list.module_slide).gameObject.activeSelf){
            return;
        }

        ClearData();
        PopulateSlides();

        if(slideSelected){
            foreach (Transform child in m_tList) {
                if(child.GetComponent<SlideListItem>().SlideID == SelectedID){
                    child.GetComponent<SlideListItem>().SelectSlide();
                    lastSlideSelected = child.gameObject;
                }
            }
        }
    }

    private void ClearData(){
        foreach(Transform child in m_tList){
            GameObject.Destroy(child.gameObject);
        }
        
        UpdateSlideListLate();
    }

    /// <summary>
    /// Ends slide editing: deselects the item, hides the settings panel, shows the no-selection
    /// placeholder and closes the timeline. SelectedID is left unchanged.
    /// </summary>
    public void StopSelection(){
        if(lastSlideSelected != null){
            lastSlideSelected.GetComponent<SlideListItem>().Deselect();
            lastSlideSelected = null;
        }
        
        DeselectSlideEdit();

        no_SelectedSlide.SetActive(true);

        slideSelected = false;

        foreach (Transform child in m_tList) {
            if(child.gameObject.name == "Fake"){
                Destroy(child.gameObject);
            }
        }

        FileManager.fm.GetComponent<TimelineEditor>().CloseTimeline();
    }

    /// <summary>
    /// SelectedID indexes ModuleSlides directly. This holds because reorder and removal renumber
    /// SlideID to match positions.
    /// </summary>
    public string GetSlideName(){
        return(FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[SelectedID].SlideName);
    }

    public bool hasSelectedSlide(){
        return slideSelected;
    }

    public void SetSlideName(string newSlideNameString){
        if(slideSelected){
            FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[SelectedID].SlideName = newSlideNameString;
            m_tList.GetChild(SelectedID).GetComponent<SlideListItem>().UpdateSlideItem(newSlideNameString);
        }
    }

    /// <summary>
    /// Takes a list item: records it and its SlideID and deselects the previous item if it differs.
    /// It then opens the settings panel bound to this item and tells SlideElementsController a
    /// slide is selected.
    /// </summary>
    public void EditSelectedSlide(GameObject m){
        slideSelected = true;

        if(lastSlideSelected != null){
            if(lastSlideSelected != m)
                lastSlideSelected.GetComponent<SlideListItem>().Deselect();
        }

        lastSlideSelected = m;

        SelectedID = m.GetComponent<SlideListItem>().SlideID;
        no_SelectedSlide.SetActive(false);

        slide_Setting_Controller.SetActive(true);
        slide_Setting_Controller.GetComponent<SlideSettingController>().sli = m.GetComponent<SlideListItem>();
        LateUpdateInternal();
        if(ViewController.vc.getUIPanel(8).activeSelf){
            GetComponent<SlidePropertiesInspector>().InitInspector();
        }

        GetComponent<SlideElementsController>().HasSlideSelected(true);
    }

    private void LateUpdateInternal(){
        slide_Setting_Controller.GetComponent<SlideSettingController>().UpdateInternal();
    }

    public void DeselectSlideEdit(){
        slideSelected = false;

        slide_Setting_Controller.SetActive(false);

        ViewController.vc.CloseDialogView(3);

        GetComponent<SlideElementsController>().HasSlideSelected(false);
    }

    void ToggleReorder(bool canUse){
        if(canUse){
            m_tList.transform.parent.transform.parent.GetComponent<ReorderableList>().IsDraggable = canUse;
            m_tList.transform.parent.transform.parent.GetComponent<ReorderableList>().IsDropable = canUse;
        }else{
            m_tList.transform.parent.transform.parent.GetComponent<ReorderableList>().IsDraggable = canUse;
            m_tList.transform.parent.transform.parent.GetComponent<ReorderableList>().IsDropable = canUse;
        }
    }

    /// <summary>
    /// The data move runs in ReorderSlideLate 0.15 s later. Reordering stays off until Init's
    /// delayed status update turns it back on, which happens when there are at least two items.
    /// </summary>
    public void ReorderSlide(ReorderableList.ReorderableListEventStruct drop){
        SelectedID = drop.FromIndex;
        SelectedMovedNewID = drop.ToIndex;
        ToggleReorder(false);
        Invoke("ReorderSlideLate",0.15f);
    }

    /// <summary>
    /// Example: slides A, B, C dragged from 0 to 2. Removing A gives B, C; inserting at 2 gives B,
    /// C, A; renumbering sets their SlideIDs to 0, 1, 2.
    /// </summary>
    public void ReorderSlideLate(){
        CourseModuleSlide tCS = new CourseModuleSlide();
        tCS = FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[SelectedID];
        FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides.RemoveAt(SelectedID);
        FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides.Insert(SelectedMovedNewID,tCS);
        // A slide's ID is its place in the module
        for(int i = 0; i < FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides.Count; i++)
            FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[i].SlideID = i;
        Init();
        FileManager.fm.Activity();
    }

    /// <summary>
    /// Creates one item per slide in data order, copying name, SlideID, duration, event node count
    /// and test flags. The video and audio icons are white when a clip string is set and gray
    /// otherwise.
    /// </summary>
    public void PopulateSlides(){
        Color ColorCode;
        ColorCode = new Color();
        ColorUtility.TryParseHtmlString("#6F6F6F", out ColorCode);

        foreach (CourseModuleSlide slide in FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides)
        {
            GameObject go = Instantiate(m_Item,transform.position,Quaternion.identity);
            go.transform.SetParent(m_tList);
            // SetParent without a second argument keeps the world transform, which can alter the
            // local scale, so the scale is reset to 1.
            go.transform.localScale = new Vector3(1,1,1);

            SlideListItem sli = go.GetComponent<SlideListItem>();

            sli.SlideName = slide.SlideName;
            sli.SlideID = slide.SlideID;

            sli.UpdateSlideTime(slide.SlideDuration.ToString());
            sli.UpdateSlideNodes(slide.CourseSlideEventNode.Count.ToString());
            sli.UpdateQuestionTest(slide.courseModuleSlideTestSettings.isTestQuestion, slide.courseModuleSlideTestSettings.isFinalTest, slide.courseModuleSlideTestSettings.isPreTest);


            if(slide.SlideVideoClipString != ""){
                sli.ico_video.color = Color.white;
            }else{
                sli.ico_video.color = ColorCode;
            }

            if(slide.SlideAudioClipString != ""){
                sli.ico_audio.color = Color.white;
            }else{
                sli.ico_audio.color = ColorCode;  
            }
        }

        slideCount = FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides.Count;
    }

    /// <summary>
    /// slideCount is the index of the new slide. With 3 slides, the new one sits at index 3, gets
    /// SlideID 3 and is named New Untitled Slide 4. It starts with four bundle data entries and one
    /// event node at time and marker 0 with event ID 0.
    /// </summary>
    public void AddNewSlide(){
        FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides.Add(new CourseModuleSlide());
        FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[slideCount].SlideName = "New Untitled Slide " + (slideCount+1).ToString();
        FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[slideCount].SlideID = slideCount;
        
        // ADDED 3.11.22 TO INITIALIZE COURSE MODULE SLIDE BUNDLE DATA
        CourseModuleSlide tempCSlide = FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[slideCount];
        List<CourseModuleSlideBundleData> tempBundleData = new List<CourseModuleSlideBundleData>();
        tempBundleData.Add(new CourseModuleSlideBundleData());
        tempBundleData.Add(new CourseModuleSlideBundleData());
        tempBundleData.Add(new CourseModuleSlideBundleData());
        tempBundleData.Add(new CourseModuleSlideBundleData());
        tempCSlide.courseModuleSlideBundleData = tempBundleData;
        // UP TO HERE 3.11.22

        FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[slideCount].CourseSlideEventNode.Add(new CourseSlideEventNode());
        FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[slideCount].CourseSlideEventNode[0]._markerPos = 0;
        FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[slideCount].CourseSlideEventNode[0]._timePos = 0;
        FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[slideCount].CourseSlideEventNode[0]._EventID = 0;

        StopSelection();
        slideCount = FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides.Count;

        Init();
        FileManager.fm.Activity();
    }

    /// <summary>
    /// StopSelection keeps SelectedID, so the removal targets the slide that was selected. Only the
    /// slides after it need renumbering: removing index 1 from four slides moves IDs 2 and 3 to 1
    /// and 2.
    /// </summary>
    public void RemoveSlide(GameObject go){
        StopSelection();
        FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides.RemoveAt(SelectedID);
        // The slides after it move up a place, their IDs with them
        for(int i = SelectedID; i < FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides.Count; i++)
            FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[i].SlideID = i;
        Invoke("Init",0.03f);     

        UpdateSlideListLate();      
        FileManager.fm.Activity();
    }

    public void DuplicateSlide(GameObject go){
        StopSelection();

        DuplicateSlideItem(go.GetComponent<SlideListItem>().SlideID);

        Invoke("Init",0.03f);
        UpdateSlideListLate();      
        FileManager.fm.Activity();

    }

    void DuplicateSlideItem(int sID){
        int indexConst = 0;

        foreach (CourseModuleSlide csModule in FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides)
        {
            if(csModule.SlideID == sID){
                indexConst = FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides.IndexOf(csModule);
            }            
        }

        CourseModuleSlide NewSlideModule = FileManager.DeepCopy(FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides[indexConst]);

        NewSlideModule.SlideName = "Duplicated " + NewSlideModule.SlideName;
        // The copy is appended after the last slide, so with four slides it gets SlideID 4 and
        // positions still equal IDs.
        NewSlideModule.SlideID = FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides.Count;
        
        FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides.Add(NewSlideModule);
    }

    /// <summary>
    /// The delay lets items destroyed by ClearData leave the hierarchy before childCount is read,
    /// since GameObject.Destroy completes at the end of the frame.
    /// </summary>
    public void UpdateSlideListLate(){
        Invoke("UpdateSlideList",0.05f);        
    }

    /// <summary>
    /// Shows the empty-list placeholder when there are no items, and enables drag reordering only
    /// with two or more items. The no-selection placeholder is shown unless a slide is selected.
    /// </summary>
    public void UpdateSlideStatus(){
        if(m_tList.childCount > 0){
             no_Slide.SetActive(false);
            if(m_tList.childCount > 1){
                ToggleReorder(true);
            }else{
                ToggleReorder(false);
            }
        }else if(m_tList.childCount == 0){
             no_Slide.SetActive(true);
             ToggleReorder(false);
        }

        if(slideSelected){
                no_SelectedSlide.SetActive(false);
        }else{
                no_SelectedSlide.SetActive(true);
        }
    }

    public void UpdateSlideList(){
        UpdateSlideStatus();
    }

    /// <summary>
    /// While a slide is dragged, the pointer in the top tenth of the screen raises the scrollbar
    /// value by the frame time, and the bottom tenth lowers it. On a 1080-pixel screen, that means
    /// y at or above 972 and y at or below 108.
    /// </summary>
    void MovingSlideObject(){
        if(movingSlide){
            //Up
            if(Input.mousePosition.y >= Screen.height*0.9f){
                _sb.value += Time.deltaTime;
            }
            //Down
            if(Input.mousePosition.y <= Screen.height*0.1f){
                _sb.value -= Time.deltaTime;
            }
        }
    }

    void Update(){
        MovingSlideObject();
    }
    
}
