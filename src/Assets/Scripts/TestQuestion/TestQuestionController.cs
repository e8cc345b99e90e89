/*
 * Keeps the question list of the test module at currentModuleIndex in step with
 * FileManager.fm.dataSet.courseTestModule. Every edit (add, remove, duplicate, reorder) changes
 * the data first, ends the selection, rebuilds the list through Init and then calls
 * FileManager.fm.Activity. SelectedID is shared state: it is the index of the selected question,
 * the source index during a reorder, and a sibling index into m_tList. Several steps are deferred
 * with Invoke, so the list view and its status panels settle a few hundredths of a second after
 * the data changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Ookii.Dialogs;
using SimpleFileBrowser;

public class TestQuestionController : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private Transform m_tList;
    [SerializeField]
    private GameObject m_Item;
    [SerializeField]
    private GameObject no_Slide;
    [SerializeField]
    private GameObject no_SelectedSlide;
    public GameObject slide_Setting_Controller;
    private GameObject lastSlideSelected;

    [SerializeField]
    private bool slideSelected = false;

    private int slideCount = 0;
    public int currentModuleIndex;
    #endregion

    #region Slide Database
    public int SelectedID;
    public int SlideSelectedID;
    public int SelectedMovedNewID;
    #endregion

    void Start()
    {
        // Subscribes to FileManager.OnRefresh so that every data refresh rebuilds the list while
        // the question panel is open.
        FileManager.OnRefresh += this.InitRefresh;
    }

    public void Init()
    {
        ClearData();
        DeselectSlideEdit();
        PopulateSlides();
    }

    public void InitRefresh()
    {
        // The early return skips the rebuild while the test question panel is hidden.
        if (ViewController.vc.getUIPanel((int)ViewController.UIPanels.TestQuestionView).gameObject.activeSelf == false) { return; }
        ClearData();
        PopulateSlides();
        
        // After the rebuild, the highlight is restored on the row whose SlideID matches
        // SelectedID, so the selection survives a refresh.
        if(slideSelected)
            foreach (Transform t in m_tList)
            {
                if (t.GetComponent<TestQuestionListItem>().SlideID == SelectedID) {
                    t.GetComponent<TestQuestionListItem>().SelectSlide();
                    lastSlideSelected = t.gameObject;
                }
            }
    }

    void ClearData()
    {
        foreach (Transform i in m_tList) {
            Destroy(i.gameObject);
        }
        // Destroy takes effect only at the end of the frame. Checking the list status 0.05s later
        // lets childCount see only the rebuilt rows.
        UpdateSlideListLate();
    }


    #region Slide Editing Controls
    public void StopSelection() {
        if (lastSlideSelected != null) { 
            lastSlideSelected.GetComponent<TestQuestionListItem>().Deselect();
            lastSlideSelected = null; 
        }
        DeselectSlideEdit();
        no_SelectedSlide.SetActive(true);
        slideSelected = false;

        // Removes any list child named "Fake", along with the selection state.
        foreach (Transform t in m_tList) if(t.gameObject.name == "Fake")Destroy(t.gameObject);
    }

    public string GetSlideName(){
        return FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem[SelectedID].TestItemName;
    }

    public bool hasSelectedSlide() {
        return slideSelected;
    }

    public void SetSlideName(string newSlideNameString){
        if(slideSelected){
            FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem[SelectedID].TestItemName = newSlideNameString;
            // Relies on the sibling order in m_tList matching question indices, which
            // PopulateSlides and TestQuestionListItem.SlideReorderUpdate keep.
            m_tList.GetChild(SelectedID).GetComponent<TestQuestionListItem>().UpdateSlideItem(newSlideNameString);
        }   
    }

    public void EditSelectedSlide(GameObject m) {
        slideSelected = true;

        // The previous row is deselected only when a different row is picked.
        if (lastSlideSelected != null && lastSlideSelected != m) { 
            lastSlideSelected.GetComponent<TestQuestionListItem>().Deselect(); 
        }
        lastSlideSelected = m;
        SelectedID = m.GetComponent<TestQuestionListItem>().SlideID;
        no_SelectedSlide.SetActive(false);
        LateUpdateInternal();
    }
    void LateUpdateInternal() {
        slide_Setting_Controller.SetActive(true);
        // Opens the settings panel and hands it the selected row.
        slide_Setting_Controller.GetComponent<TestQuestionSettingController>().Init(lastSlideSelected.GetComponent<TestQuestionListItem>());
    }

    public void DeselectSlideEdit() {
        slideSelected = false;
    }
    #endregion

    #region Slide Question List Reordering Events
    void ToggleReorder(bool canUse)
    {
        if (canUse)
        {
            // The ReorderableList sits two levels above m_tList, on its grandparent.
            m_tList.transform.parent.transform.parent.GetComponent<UnityEngine.UI.Extensions.ReorderableList>().IsDraggable = true;
            m_tList.transform.parent.transform.parent.GetComponent<UnityEngine.UI.Extensions.ReorderableList>().IsDropable = true;
        }
        else
        {
            m_tList.transform.parent.transform.parent.GetComponent<UnityEngine.UI.Extensions.ReorderableList>().IsDraggable = false;
            m_tList.transform.parent.transform.parent.GetComponent<UnityEngine.UI.Extensions.ReorderableList>().IsDropable = false;
        }
    }

    public void ReorderSlide(UnityEngine.UI.Extensions.ReorderableList.ReorderableListEventStruct drop)
    {
        // SelectedID is overwritten with the source index here. The selection is ended afterwards,
        // so nothing else reads the old value.
        SelectedID = drop.FromIndex;
        SelectedMovedNewID = drop.ToIndex;
        ToggleReorder(false);
        // Dragging stays disabled until the data move runs 0.15s later.
        Invoke("ReorderSlideLate", 0.15f);
    }
    public void ReorderSlideLate()
    {
        // Moves the question inside the list with remove then insert, so the target index refers
        // to the list after removal. All TestItemIDs are then renumbered to match their positions.
        CourseTestItem tempCourseItem = FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem[SelectedID];
        FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem.RemoveAt(SelectedID);
        FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem.Insert(SelectedMovedNewID, tempCourseItem);
        for (int i = 0; i < FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem.Count; i++)
            FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem[i].TestItemID = i;
        // Slides are looked up in the course module at the same index as the test module, and only
        // when that course module exists.
        if (FileManager.fm.dataSet.courseModule.Count > currentModuleIndex)
            foreach (CourseModuleSlide x in FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides)
            {
                //the slides keep their questions: the moved one takes its new place, those it passed shift by one
                if (!x.courseModuleSlideTestSettings.isTestQuestion) continue;
                int q = x.courseModuleSlideTestSettings.QuestionID;
                if (q == SelectedID) q = SelectedMovedNewID;
                else { if (q > SelectedID) q--; if (q >= SelectedMovedNewID) q++; }
                x.courseModuleSlideTestSettings.QuestionID = q;
            }
        StopSelection();
        Init();
        FileManager.fm.Activity();
    }
    #endregion

    #region Slide Items
    public void PopulateSlides()
    {
        foreach (var x in FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem)
        {
            GameObject newSlideItem = Instantiate(m_Item, this.transform.position, Quaternion.identity);
            newSlideItem.transform.SetParent(m_tList);
            // SetParent keeps the world transform by default, which can change the local scale.
            // Resetting it to 1 keeps rows at prefab size.
            newSlideItem.transform.localScale = new Vector3(1, 1, 1);
            TestQuestionListItem item = newSlideItem.GetComponent<TestQuestionListItem>();
            // Each row only stores its values here; it draws them in its own delayed Init.
            item.SlideName = x.TestItemName;
            item.SlideID = x.TestItemID;
            item.AnswerCount = x.CourseTestItemAnswer.Count.ToString();
        }

        // Cached so AddNewQuestion can address the new entry by index without a lookup.
        slideCount = FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem.Count;
    }
    public void AddNewQuestion() {

        FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem.Add(new CourseTestItem());
        // slideCount equals the count before Add, so it is the new entry's index. With three
        // questions, the new one gets index 3, ID 3 and the name "New Untitled Test Question 4".
        FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem[slideCount].TestItemName = "New Untitled Test Question " + (slideCount+1).ToString();
        FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem[slideCount].TestItemID = slideCount;
        StopSelection();
        slideCount = FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem.Count;
        Init();
        FileManager.fm.Activity();
    }

    public void RemoveSlide(GameObject go){
        StopSelection();
        // Removes the entry at SelectedID; the go argument is not used for this. Only entries from
        // that index on are renumbered.
        FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem.RemoveAt(SelectedID);
        for (int i = SelectedID; i < FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem.Count; i++)
            FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem[i].TestItemID = i;
        // The list rebuild is deferred by 0.03s and the status refresh by 0.05s.
        Invoke("Init", 0.03f);
        UpdateSlideListLate();
        FixSlideTestData();
        FileManager.fm.Activity();
    }

    void FixSlideTestData()
    {
        Debug.Log("Course Module Count: " + FileManager.fm.dataSet.courseModule.Count.ToString() + "  Current Test Module ID: " + currentModuleIndex.ToString());        

        // Returns when there is no course module at currentModuleIndex.
        if (FileManager.fm.dataSet.courseModule.Count - 1 < currentModuleIndex) { return; }

        Debug.Log("We need to fix the question ID for course module - " + SelectedID.ToString());
        foreach (CourseModuleSlide x in FileManager.fm.dataSet.courseModule[currentModuleIndex].ModuleSlides)
        {
            if (x.courseModuleSlideTestSettings.isTestQuestion)
            {
                // Every question reference at or past the removed index shifts down by one. After
                // removing question 2, a slide pointing at 4 points at 3, and one pointing at 2
                // points at 1.
                if(x.courseModuleSlideTestSettings.QuestionID >= SelectedID)
                    x.courseModuleSlideTestSettings.QuestionID--;
            }
            
        }
    }

    public void DuplicateSlide(GameObject go)
    {
        StopSelection();
        DuplicateSlideItem(go.GetComponent<TestQuestionListItem>().SlideID);
        Invoke("Init", 0.03f);
        UpdateSlideListLate();
        FileManager.fm.Activity();
    }

    private void DuplicateSlideItem(int sID)
    {
        int i = 0;
        // Finds the index of the last entry with a matching TestItemID. If none matches, the index
        // stays 0 and the first question is copied.
        foreach (var x in FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem)
        {
            if (x.TestItemID == sID)
            {
                i = FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem.IndexOf(x);
            }
        }

        CourseTestItem DuplicatedItem = FileManager.DeepCopy(FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem[i]);
        DuplicatedItem.TestItemName = "Duplicated " + DuplicatedItem.TestItemName;
        // The copy is appended at the end of the list, not next to the original, so its ID is the
        // old count, which equals its index after Add.
        DuplicatedItem.TestItemID = FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem.Count;

        //Insert Duplicated item
        FileManager.fm.dataSet.courseTestModule[currentModuleIndex].CourseTestItem.Add(DuplicatedItem);        
    }

    public void UpdateSlideListLate() => Invoke("UpdateSlideList", 0.05f);
    
    public void UpdateSlideStatus()
    {
        // The "no questions" panel shows only for an empty list. Drag-reordering is enabled only
        // when there are at least two rows.
        if(m_tList.childCount > 0)
        {
            no_Slide.SetActive(false);

            if(m_tList.childCount > 1)
            {
                ToggleReorder(true);
            }
            else
            {
                ToggleReorder(false);
            }
        }
        else if(m_tList.childCount == 0)
        {
            no_Slide.SetActive(true);
            ToggleReorder(false);
        }

        // The "nothing selected" panel mirrors slideSelected.
        if (slideSelected)
            no_SelectedSlide.SetActive(false);
        else
            no_SelectedSlide.SetActive(true);
    }

    public void UpdateSlideList() => UpdateSlideStatus();

    #endregion
}
