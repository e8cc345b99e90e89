/*
 * One row of the editor's slide list, tied to a slide of the current module by its place among its
 * siblings. Init, run shortly after each enable, writes that place back as SlideID and into the
 * data set. GoBtn opens the slide in the TimelineEditor dialog unless it is already open there.
 * Delete, duplicate and drag are passed on to the SlideController on FileManager's object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SlideListItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IDragHandler, IEndDragHandler
{
    [Header("Slide Item Details")]
    public string SlideName = "";
    public int SlideID = -1;
    [Header("UI Elements")]
    [SerializeField]
    private Text slide_Name;
    [SerializeField]
    private Text slide_PosTxt;
    [SerializeField]
    private Text slide_TimeTxt;
    [SerializeField]
    private Text slide_NodesTxt;
    [Header("Slide Status Items")]
    public Image ico_audio;
    public Image ico_video;
    [SerializeField]
    private GameObject ico_question;
    [SerializeField]
    private GameObject ico_finalTest;
    [SerializeField]
    private GameObject ico_preTest;
    [SerializeField]
    private GameObject selectedEditObj;
    public GameObject tGO;

    public bool selectedSlide = false;
    private bool canDelete = false;

    public void OnEnable()
    {
        // Init runs 0.05 s after enabling rather than at once; the call is by name, so renaming
        // Init breaks it silently.
        Invoke("Init", 0.05f);
        tGO = this.gameObject;
    }

    public void Deselect()
    {
        selectedSlide = false;
        selectedEditObj.SetActive(false);
    }

    public void SelectSlide()
    {
        selectedSlide = true;
        selectedEditObj.SetActive(true);
    }

    public void Init()
    {
        // The row shows FileManager.Truncate(SlideName, 25); SlideName itself keeps the full name.
        slide_Name.text = FileManager.fm.Truncate(SlideName, 25);
        SlideReorderUpdate();
    }

    // The row's place in the list is the slide's index in the module (SlideController uses SlideID as that index).
    public void SlideReorderUpdate()
    {
        // Example: the third child of the list has index 2, so SlideID becomes 2, the row shows 3,
        // and the module's slide at index 2 gets SlideID 2. The list order must match the module's
        // slide order, and the index must be below ModuleSlides.Count.
        int id = transform.GetSiblingIndex();
        SlideID = id;
        slide_PosTxt.text = (id + 1).ToString();
        FileManager.fm.dataSet.courseModule[Slides().currentModuleIndex].ModuleSlides[SlideID].SlideID = id;
    }

    public void UpdateSlideItem(string nName)
    {
        SlideName = nName;
        slide_Name.text = FileManager.fm.Truncate(nName, 25);
    }

    public void UpdateSlideTime(string time)
    {
        float t;
        // A failed parse leaves t at 0, so empty or bad text shows 0:00; the casts drop fractions,
        // so "125.7" gives 125 s and shows 2:05.
        float.TryParse(time, out t);
        slide_TimeTxt.text = string.Format("{0}:{1:00}", (int)t / 60, (int)t % 60);
    }

    public void UpdateSlideNodes(string nodes)
    {
        slide_NodesTxt.text = nodes;
    }

    public void UpdateQuestionTest(bool isTestQuestion, bool isFinalTest, bool isPreTest)
    {
        ico_question.SetActive(isTestQuestion);
        ico_finalTest.SetActive(isFinalTest);
        ico_preTest.SetActive(isPreTest);
    }

    public void GoBtn()
    {
        if (IsOpenInTimeline())
        {
            return;
        }
        // selectedSlide is what DeleteSlide, DuplicateSlide and the Delete key check, so it is set
        // before the slide opens.
        selectedSlide = true;
        ModifySlide();
    }

    // TimelineEditor calls GoBtn back when it re-creates its scrubber (StopClip, which also runs at the end of every
    // audio load): the slide already open in the timeline is not loaded again, or its audio would reload without end.
    private bool IsOpenInTimeline()
    {
        // All five must hold; once the timeline panel (UI panel 3) is closed, clicking the same
        // row loads the slide again.
        return selectedSlide && Slides().hasSelectedSlide() && Slides().SelectedID == SlideID
            && FileManager.fm.GetComponent<TimelineEditor>().editingSlideID == SlideID
            && ViewController.vc.getUIPanel(3).activeSelf;
    }

    private void ModifySlide()
    {
        Debug.Log("<color=lime>SLIDE SELECTED</color> " + SlideID.ToString());

        selectedEditObj.SetActive(true);
        Slides().EditSelectedSlide(gameObject);
        Slides().UpdateSlideStatus();

        // Window:TimelineEditor
        ViewController.vc.SetDialogView(3);
        TimelineEditor tle = FileManager.fm.GetComponent<TimelineEditor>();
        // The editor is given this row before Init(SlideID) loads the slide, so it already knows
        // the row while loading.
        tle.SetSlideListItem(this);
        tle.Init(SlideID);

        FileManager.fm.ResetUndoRedo();
    }

    public void DeleteSlide()
    {
        // Only a selected row acts; on any other row the call does nothing.
        if (selectedSlide)
        {
            Slides().RemoveSlide(gameObject);
        }
    }

    public void DuplicateSlide()
    {
        if (selectedSlide)
        {
            Slides().DuplicateSlide(gameObject);
        }
    }

    SlideController Slides()
    {
        return FileManager.fm.GetComponent<SlideController>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        canDelete = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        canDelete = false;
    }

    // While the row is dragged to a new place, the list scrolls when the pointer nears its top or bottom.
    public void OnDrag(PointerEventData eventData)
    {
        Slides().MovingSlide(true);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Slides().MovingSlide(false);
    }

    void Update()
    {
        // GetKeyUp is true only in the frame the key is released, and the delete happens only
        // while the pointer is over this row, as set by the enter and exit handlers.
        if (selectedSlide && Input.GetKeyUp(KeyCode.Delete))
        {
            if (!canDelete) return;
            Debug.Log("Deleting Slide");
            DeleteSlide();
        }
    }
}
