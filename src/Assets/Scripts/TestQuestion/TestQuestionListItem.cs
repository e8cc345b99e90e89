/*
 * Draws one row of the test question list and routes its selection, deletion and duplication to
 * TestQuestionController on the FileManager object. Each row takes its position from its sibling
 * index and writes that index back to the question data. Deletion and duplication act only on the
 * selected row, and the Delete key acts only while the pointer is over the row.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TestQuestionListItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Question Item Details")]
    public string SlideName = "";
    public int SlideID = -1;
    public string AnswerCount = "";
    public int SlideType;
    public Texture2D SlideImage;
    public string SlideDescription = "";
    [Header("UI Elements")]
    [SerializeField]
    private Text slide_Name;
    [SerializeField]
    private Text slide_PosTxt;
    [SerializeField]
    private Text answerCountText;
    [Header("Question Status Items")]
    [SerializeField]
    private GameObject selectedEditObj;
    public GameObject tGO;

    public bool isSlide = false;
    public bool selectedSlide = false;
    private bool canDelete = false;

    public void OnEnable()
    {
        // OnEnable fires inside Instantiate, before PopulateSlides assigns SlideName and
        // AnswerCount. The 0.05s delay lets Init draw those values.
        Invoke("Init", 0.05f);
        tGO = this.gameObject;
    }

    public void Deselect() {
        selectedSlide = false;
        selectedEditObj.SetActive(false);
        // Deselecting a row also hides the shared settings panel.
        FileManager.fm.GetComponent<TestQuestionController>().slide_Setting_Controller.SetActive(false);
    }

    public void SelectSlide() {
        selectedEditObj.SetActive(true);
    }

    public void Init()
    {
        string newName = FileManager.fm.Truncate(SlideName, 25);
        slide_Name.text = newName;
        answerCountText.text = AnswerCount;
        SlideReorderUpdate();
    }

    public void SlideReorderUpdate() {
        int id = transform.GetSiblingIndex();
        // SlideID follows the row's place in m_tList, not the value PopulateSlides set. The number
        // shown is 1-based, so the first row shows 1.
        SlideID = id;
        slide_PosTxt.text = (id + 1).ToString();
        // Writes the sibling index back as the TestItemID of the question at that same index. The
        // row count must not exceed the question count.
        FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[SlideID].TestItemID = id;
    }

    private void ModifySlide()
    {
        Debug.Log("<color=lime>QUESTION SELECTED</color> " + SlideID.ToString());

        // Clears any other selection before this row is marked and handed to the editor.
        FileManager.fm.GetComponent<TestQuestionController>().StopSelection();
        selectedEditObj.SetActive(true);

        FileManager.fm.GetComponent<TestQuestionController>().EditSelectedSlide(gameObject);
        FileManager.fm.GetComponent<TestQuestionController>().UpdateSlideStatus();

        // Undo/redo history is reset each time a question is opened for editing.
        FileManager.fm.ResetUndoRedo();
    }

    public void UpdateSlideItem(string nName){
        slide_Name.text = nName;
    }

    public void UpdateSlideTime(string time){        
    }

    public void UpdateSlideNodes(string nodes){        
    }

    public void GoBtn() {
        ModifySlide();
        selectedSlide = true;
    }

    public void DeleteSlide() {
        if (selectedSlide)
        {            
            FileManager.fm.GetComponent<TestQuestionController>().RemoveSlide(gameObject);
        }
    }

    public void DuplicateSlide()
    {
        if (selectedSlide)
        {            
            FileManager.fm.GetComponent<TestQuestionController>().DuplicateSlide(gameObject);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover state gates the Delete key in Update.
        canDelete = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        canDelete = false;
    }

    void Update () {  
        // Deletion needs both selection and hover, so pressing Delete with the pointer elsewhere
        // leaves the question intact.
        if (selectedSlide && Input.GetKeyUp(KeyCode.Delete)) {
            if(!canDelete)return;
            Debug.Log("Deleting Question");
            DeleteSlide();
        }
    }
}
