/*
 * Edits one test question in the course data set held by FileManager.fm, using
 * TestQuestionController's current module. Init stores the list item, UpdateInternal copies the
 * question's fields into the UI, and the button handlers write changes back to the data. Toggles,
 * answers, audio and image change the data at once; the text fields are written only by SaveForm.
 * Answer rows are rebuilt from the data by PopulateAnswers, which destroys the old rows, creates
 * one prefab per answer, greys out the add button at eight answers and sets the scroll content
 * height from a table. Some methods select the question by tqli.SlideID and others by the
 * controller's SelectedID, so both must point at the same item. DraggableInputLabel, in the same
 * file, lets the user change a numeric InputField by dragging the mouse sideways, ten times faster
 * while Shift is held.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SFB;
using CielaSpike;
using SimpleFileBrowser;
using UnityEngine.Networking;
using System;

/// <summary>
/// Panel for one test question; every edit is made on the shared dataSet in place, with no private
/// copy of the question.
/// </summary>
public class TestQuestionSettingController : MonoBehaviour
{
    [Header("Test Question Item Data")]
    public TestQuestionListItem tqli; 

    [Header("Test Question Item UI")]
    public InputField inp_QuestionItemName;
    public InputField inp_Question;
    public InputField inp_ImgField;
    public InputField inp_CorrectResponse;
    public InputField inp_IncorrectResponse;

    public Text t_ID;

    public Animator mandatoryToggleAnim;

    public Button AddAnswerButton;

    public Transform AnswerContainer;

    public GameObject AnswerObject;

    [Header("Container UI")]
    public RectTransform containerRect;
    public Scrollbar containerScroll;
    public GameObject noAnswersObj;

    [Header("Image Upload UI")]
    public GameObject imgPreviewObj;
    public RawImage imgPreview;
    public Text nativeSizeText;
    public GameObject imageBtn;
    public GameObject clearImageBtn;

    [Header("Question Audio Data")]
    public InputField inp_AudioField;
    public GameObject clearAudioFieldButton;
    public GameObject toggleAudioLoop;

    /// <summary>
    /// Set true by UpdateInternal and false by OnDisable. UpdateQuestionItem checks it before
    /// calling tqli.Init, so a save made after the panel was disabled, with no new Init, still
    /// writes the data but does not refresh the list entry.
    /// </summary>
    bool canSendUpdate = false;

    private void OnDisable()
    {
        canSendUpdate = false;
    }
    //----------INIT UI------------------

    public void Init(TestQuestionListItem q)
    {
        // Deferred by 0.05 s, so it runs after UpdateInternal below has rebuilt the answer rows
        // and resized the content.
        Invoke("ResetScrollbar", .05f);

        this.tqli = q;
        UpdateInternal();
    }

    void ResetScrollbar()
    {
        containerScroll.value = 1;
    }

    public void UpdateInternal()
    {
        canSendUpdate = true;

        // Starts in "no image" mode, with the upload button shown and the preview hidden; setImg
        // switches to the preview when an image arrives.
        ToggleImageButton(true);

        if (tqli != null)
        {
            Debug.Log("<color=lime>WE FOUND TEST QUESTION LIST ITEM</color>");

            // Label shows the module index and the question's SlideID, for example "ID - M: 2 Q:
            // 5".
            t_ID.text = "ID - <b>M:</b> " + FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex + "    <b>Q:</b> " + tqli.SlideID;
            inp_QuestionItemName.text = FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].TestItemName;
            inp_Question.text = FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].Question;
            inp_ImgField.text = FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].QuestionImage;
            inp_CorrectResponse.text = FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].CorrectResponse;
            inp_IncorrectResponse.text = FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].IncorrectResponse;

            inp_AudioField.text = FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].TestQuestionAudioClip;
            // The loop toggle's checkmark is the Image on its first child; it is enabled when the
            // stored loop flag is true.
            toggleAudioLoop.transform.GetChild(0).GetComponent<Image>().enabled = FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].TestQuestionAudioLoop;

            // The clear-audio button is shown only when an audio path is stored.
            if (inp_AudioField.text != "")
            {
                clearAudioFieldButton.SetActive(true);
            }
            else
            {
                clearAudioFieldButton.SetActive(false);
            }

            // The Animator triggers set the switch's look; the stored flag is changed only in
            // SetMandatoryToggle.
            if (FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].isMandatory)
            {
                mandatoryToggleAnim.SetTrigger("enabled");
            }
            else
            {
                mandatoryToggleAnim.SetTrigger("disabled");
            }

            // LoadImage and PopulateAnswers find the question through GetQuestionID, not
            // tqli.SlideID.
            LoadImage();
            PopulateAnswers();
        }
        else
        {
            Debug.Log("<color=red>COULD NOT FIND TEST QUESTION LIST ITEM</color>");
        }
    }

    /// <summary>
    /// Flips the stored loop flag and its checkmark together; the change is in the data at once,
    /// not at SaveForm.
    /// </summary>
    public void ToggleAudioLoop()
    {
        if (FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].TestQuestionAudioLoop )
        {
            FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].TestQuestionAudioLoop = false;
            toggleAudioLoop.transform.GetChild(0).GetComponent<Image>().enabled = false;
        }
        else
        {
            FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].TestQuestionAudioLoop = true;
            toggleAudioLoop.transform.GetChild(0).GetComponent<Image>().enabled = true;
        }
    }


    /// <summary>
    /// Module index shared by every lookup in this class.
    /// </summary>
    int GetModuleID()
    {
        return (FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex);
    }

    /// <summary>
    /// Question index used by the answer, image and audio methods.
    /// </summary>
    int GetQuestionID()
    {
        return (FileManager.fm.GetComponent<TestQuestionController>().SelectedID);
    }
    //----------BUTTONS------------------
    public void SaveForm()
    {
        // Text fields are written first, then the panel is closed. Closing through CancelForm does
        // not undo the toggle, answer or media edits, because those are already in the data.
        UpdateQuestionItem();
        CancelForm();
    }

    void ClearAnswers()
    {
        // Only children that have a TestQuestionAnswerListItem are destroyed, so other children
        // such as the empty-list placeholder stay. Unity's Destroy takes effect at the end of the
        // frame.
        foreach (Transform child in AnswerContainer)
        {
            if (child.GetComponent<TestQuestionAnswerListItem>() != null)
            {
                Destroy(child.gameObject);
            }
        }
    }

    bool isMaxAnswers()
    {
        // At eight or more answers the add button is disabled; SetContainerRect has heights only
        // for one to eight answers.
        if (FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Count >= 8)
        {
            return true;
        }
        return false;
    }

    CourseTestItemAnswer GetAnswerItem(int ID)
    {
       // Indexes by list position, so it relies on every AnswerID matching its position. The add
       // methods and ReID keep it that way.
       return FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer[ID];
    }

    /// <summary>
    /// Flips the stored mandatory flag and fires the matching Animator trigger.
    /// </summary>
    public void SetMandatoryToggle()
    {
        if (FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].isMandatory)
        {
            FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].isMandatory = false;
            mandatoryToggleAnim.SetTrigger("disabled");
        }
        else
        {
            FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].isMandatory = true;
            mandatoryToggleAnim.SetTrigger("enabled");
        }
    }

    /// <summary>
    /// Allows only one correct answer. All flags are cleared, then only the answer whose row has
    /// this ID is set. For example, with four answers and ID 2, answers 0, 1 and 3 become false and
    /// 2 becomes true.
    /// </summary>
    public void SetActiveToggle(int ID)
    {
        foreach (CourseTestItemAnswer answer in FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer)
        {
            answer.CorrectAnswer = false;
        }

        foreach (Transform child in AnswerContainer)
        {
            if (child.GetComponent<TestQuestionAnswerListItem>() != null) {
                if (child.GetComponent<TestQuestionAnswerListItem>().AnswerID == ID)
                {
                    child.GetComponent<TestQuestionAnswerListItem>().UpdateToggle(true);
                    GetAnswerItem(ID).CorrectAnswer = true;
                }
            }
        }

        // The rows are rebuilt from the data, so the row toggle set above is replaced at once by
        // new rows that read CorrectAnswer.
        PopulateAnswers();
    }

    /// <summary>
    /// Finds the list position of the answer with this AnswerID and stores the row's text there.
    /// Because IDs equal positions, the match is normally at index ID.
    /// </summary>
    public void UpdateAnswer(int ID, string t)
    {
        int x = 0;

        foreach (CourseTestItemAnswer answer in FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer)
        {
            if (answer.AnswerID == ID)
            {
                x = FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.IndexOf(answer);
            }
        }
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer[x].Answer = t;
    }

    /// <summary>
    /// Rebuilds every answer row from the data, then updates the add button, the placeholder and
    /// the content height.
    /// </summary>
    void PopulateAnswers()
    {
        ClearAnswers();

        foreach (CourseTestItemAnswer ans in FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer)
        {
            AddAnswerItem(ans);
        }

        if (isMaxAnswers())
        {
            ToggleAnswerButton(false);
        }
        else
        {
            ToggleAnswerButton(true);
        }

        // With no answers the placeholder is shown and the height is fixed: 910 with an image, 775
        // without.
        if(FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Count == 0)
        {
            if (hasImage())
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 910 );
            }
            else
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 775);
            }
            
            noAnswersObj.SetActive(true);
        }
        else
        {
            SetContainerRect();
            noAnswersObj.SetActive(false);
        }

    }

    bool hasImage()
    {

        // A question counts as having an image when its stored path is not empty; the texture is
        // not checked.
        if(FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].QuestionImage != "")
        {
            return true;
        }
        return false;
    }

    int GetAnswerCount()
    {
        return FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Count;
    }

    /// <summary>
    /// Content height grows by 77 per answer. It starts at 738 for one answer without an image, and
    /// an image adds 136. For example, three answers with an image give 874 + 2 × 77 = 1028. Counts
    /// outside 1–8 leave the height unchanged.
    /// </summary>
    void SetContainerRect()
    {
        if (!hasImage())
        {
            if (GetAnswerCount() == 1)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 738);
            }
            else if (GetAnswerCount() == 2)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 815);
            }
            else if (GetAnswerCount() == 3)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 892);
            }
            else if (GetAnswerCount() == 4)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 969);
            }
            else if (GetAnswerCount() == 5)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 1046);
            }
            else if (GetAnswerCount() == 6)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 1123);
            }
            else if (GetAnswerCount() == 7)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 1200);
            }
            else if (GetAnswerCount() == 8)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 1277);
            }
        }
        else
        {
            if (GetAnswerCount() == 1)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 874);
            }
            else if (GetAnswerCount() == 2)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 951);
            }
            else if (GetAnswerCount() == 3)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 1028);
            }
            else if (GetAnswerCount() == 4)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 1105);
            }
            else if (GetAnswerCount() == 5)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 1182);
            }
            else if (GetAnswerCount() == 6)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 1259);
            }
            else if (GetAnswerCount() == 7)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 1336);
            }
            else if (GetAnswerCount() == 8)
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 1413);
            }
        }
    }

    /// <summary>
    /// The button's first child Image is tinted white or grey to match whether the button can be
    /// clicked.
    /// </summary>
    void ToggleAnswerButton(bool active)
    {
        if (active)
        {
            AddAnswerButton.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            AddAnswerButton.interactable = true;
        }
        else
        {
            AddAnswerButton.transform.GetChild(0).GetComponent<Image>().color = Color.grey;
            AddAnswerButton.interactable = false;
        }
    }

    /// <summary>
    /// Finds the answer by the row's AnswerID, removes it from the data, then renumbers and redraws
    /// through ReID. The row object itself is destroyed by the rebuild, not here.
    /// </summary>
    public void DeleteAnswerItem(GameObject g)
    {
        int x = 0;

        foreach (CourseTestItemAnswer answer in FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer)
        {
            if(answer.AnswerID == g.GetComponent<TestQuestionAnswerListItem>().AnswerID)
            {
                x = FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.IndexOf(answer);
            }
        }
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.RemoveAt(x);

        ReID();
    }

    /// <summary>
    /// Sets each AnswerID to its list position. For example, IDs 0,1,2,3 with 1 deleted leave
    /// 0,2,3, which become 0,1,2.
    /// </summary>
    void ReID()
    {
        for (int i = 0; i < FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Count; i++) {
            FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer[i].AnswerID = i;
        }

        PopulateAnswers();
    }

    /// <summary>
    /// Appends a blank answer whose ID is its new last index. This method does not check the
    /// eight-answer limit itself; the add button's state does that.
    /// </summary>
    public void AddNewAnswserItem()
    {
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Add(new CourseTestItemAnswer());

        int x = FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Count - 1;
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer[x].AnswerID = x;

        PopulateAnswers();
    }

    /// <summary>
    /// Appends two answers with the texts "True" and "False", each with an ID equal to its
    /// position; neither is marked correct.
    /// </summary>
    public void AddTrueFalseAnswers()
    {
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Add(new CourseTestItemAnswer());

        int x = FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Count - 1;
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer[x].AnswerID = x;
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer[x].Answer = "True";

        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Add(new CourseTestItemAnswer());

        x = FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Count - 1;
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer[x].AnswerID = x;
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer[x].Answer = "False";

        PopulateAnswers();
    }

    /// <summary>
    /// Appends one answer with placeholder text, already marked correct and flagged FITB.
    /// </summary>
    public void AddFITBAnswer()
    {
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Add(new CourseTestItemAnswer());

        int x = FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Count - 1;
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer[x].AnswerID = x;
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer[x].Answer = "Enter Answer";
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer[x].CorrectAnswer = true;
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer[x].FITB = true;

        PopulateAnswers();
    }

    /// <summary>
    /// Unity's SetParent keeps the world scale by default, so the local scale is reset to 1 to keep
    /// the prefab's size inside the container.
    /// </summary>
    void AddAnswerItem(CourseTestItemAnswer x)
    {
        GameObject answerItem = Instantiate(AnswerObject);
        answerItem.transform.SetParent(AnswerContainer);
        answerItem.transform.localScale = new Vector3(1, 1, 1);
        answerItem.GetComponent<TestQuestionAnswerListItem>().UpdateData(x);
    }

    /// <summary>
    /// Hands control back to TestQuestionController; the data is not reverted.
    /// </summary>
    public void CancelForm()
    {
        FileManager.fm.gameObject.GetComponent<TestQuestionController>().StopSelection();
    }

    /// <summary>
    /// Copies the five text fields into the question selected by tqli.SlideID. The audio and image
    /// paths are stored elsewhere, as soon as they are picked.
    /// </summary>
    void UpdateQuestionItem()
    {
        FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].TestItemName = inp_QuestionItemName.text;
        FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].Question = inp_Question.text;
        FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].QuestionImage = inp_ImgField.text;
        FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].CorrectResponse = inp_CorrectResponse.text;
        FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[tqli.SlideID].IncorrectResponse = inp_IncorrectResponse.text;

        tqli.SlideName = inp_QuestionItemName.text;
        // The answer count is stored on the list entry as text, for example "3".
        tqli.AnswerCount = GetAnswerCount().ToString();

        // The data is already written; only the list entry's refresh depends on canSendUpdate.
        if (!canSendUpdate)
        {
            return;
        }
        tqli.Init();
    }

    /// <summary>
    /// "++" or "--" changes the content height by 200. Any other string leaves the height as it is,
    /// but the scrollbar is still reset to 1.
    /// </summary>
    void containerScale(string s)
    {
        float s_scale = 200;
        if(s == "++")
        {
            containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, containerRect.sizeDelta.y + s_scale);
        }
        else if(s == "--")
        {
            containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, containerRect.sizeDelta.y - s_scale);
        }
        containerScroll.value = 1;
    }


    /// <summary>
    /// True means "no image": the upload button is shown and the preview and clear button are
    /// hidden. False means the reverse.
    /// </summary>
    public void ToggleImageButton(bool x)
    {
        imgPreviewObj.SetActive(!x);
        imageBtn.SetActive(x);
        clearImageBtn.SetActive(!x);
    }

    public void GetFileImgBtn()
    {
        // Opening the file dialog is handled by FileManager.
        FileManager.fm.OpenTestImageFromFile();
    }

    /// <summary>
    /// Clears both the field and the stored audio path, then hides the clear button.
    /// </summary>
    public void ClearAudioFileBtn()
    {
        inp_AudioField.text = "";
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].TestQuestionAudioClip = "";

        clearAudioFieldButton.SetActive(false);
    }

    public void GetAudioFileBtn()
    {
        // Stores whatever path FileManager returns, then mirrors it in the field.
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].TestQuestionAudioClip = FileManager.fm.OpenAudioFileLocation();
        inp_AudioField.text = FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].TestQuestionAudioClip;
    }

    /// <summary>
    /// Clears the stored path first, so UpdateScale sees no image and uses the shorter heights.
    /// </summary>
    public void ClearFileImgBtn()
    {
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].QuestionImage =  "";
        inp_ImgField.text = "";
        ToggleImageButton(true);
        UpdateScale();
    }

    public void LoadImage()
    {
        // Asks FileManager to load the stored path; setImg handles the result.
        FileManager.fm.Load_Test_Image(FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].QuestionImage);
    }

    /// <summary>
    /// Stores the path and shows the texture with its size, for example "Native Size: 512 x 256".
    /// Then it switches to preview mode and resizes the content for the image.
    /// </summary>
    public void setImg(string imgPath, Texture2D img)
    {
        FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].QuestionImage = imgPath;
        inp_ImgField.text = imgPath;
        imgPreview.texture = img;
        nativeSizeText.text = "Native Size: " + img.width + " x " + img.height;
        ToggleImageButton(false);
        UpdateScale();
    }

    /// <summary>
    /// Same height rules as PopulateAnswers, but without rebuilding the rows; used when only the
    /// image state changes.
    /// </summary>
    void UpdateScale()
    {
        if (FileManager.fm.dataSet.courseTestModule[GetModuleID()].CourseTestItem[GetQuestionID()].CourseTestItemAnswer.Count == 0)
        {
            if (hasImage())
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 910);
            }
            else
            {
                containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, 775);
            }
        }
        else
        {
            SetContainerRect();
        }
    }
}

/// <summary>
/// Turns a numeric InputField into a drag control. A pointer press starts the drag, Update changes
/// the value from the mouse's sideways offset, and releasing the left button ends it.
/// </summary>
public class DraggableInputLabel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    InputField input;
    /// <summary>
    /// True when the text had no decimal separator at press time; results are then rounded to whole
    /// numbers.
    /// </summary>
    private bool intmode;

    bool dragging;
    private Vector2 startDragPos;
    /// <summary>
    /// Value at the start of the drag, or at the last Shift change; each frame's result is computed
    /// from it, not added to the last frame's value.
    /// </summary>
    private float originalValue;

    /// <summary>
    /// Uses an InputField on this object, or else one on the parent, so the script works on the
    /// field or on a child label.
    /// </summary>
    private void Awake()
    {
        if(input == null)
            input = GetComponent<InputField>();
        if (input == null)
            input = transform.parent.gameObject.GetComponent<InputField>();
    }
    /// <summary>
    /// The drag cursor's hotspot is at (16,16), the centre of a 32-pixel cursor.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // set draggable cursor
        Cursor.SetCursor(ElementUtilities.eu.dragTextInputCursor, new Vector2(16, 16), CursorMode.Auto);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // The drag cursor stays while dragging, even if the pointer leaves the label.
        if (dragging)
            return;
        // return to normal state
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    /// <summary>
    /// Result = originalValue + sign × offset. sign is the sideways distance × 0.01. offset is the
    /// same distance × 0.05 (× 0.5 with Shift), clamped to 10 (100 with Shift). For example, 100 px
    /// to the right gives 1 × 5 = +5, and 300 px gives 3 × 10 = +30.
    /// </summary>
    void Update()
    {
        if (dragging)
        {
            float xpos = Input.mousePosition.x;
            float sign = (xpos - startDragPos.x) * .01f;

            // Pressing or releasing Shift restarts the drag from the current mouse position and
            // text, so the rate can change without the value jumping. The text must parse here, or
            // int.Parse or float.Parse throws.
            if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift) || Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)) {
                startDragPos = Input.mousePosition;
                originalValue = intmode ? int.Parse(input.text) : float.Parse(input.text);
            }

            float offset = (Mathf.Max(xpos, startDragPos.x)-(Mathf.Min(xpos, startDragPos.x))) * (0.05f * (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ? 10f : 1f));
            offset = Mathf.Clamp(offset, -10f * (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ? 10f : 1), 10f * (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ? 10f : 1));

            float val = originalValue + sign * offset;
            // Whole-number mode rounds the result; otherwise it is written with four decimals in
            // the current culture.
            input.text = (intmode ? Mathf.RoundToInt(val).ToString() : val.ToString("F4"));

            // reset once mouse is let go
            if (Input.GetMouseButtonUp(0))
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
                dragging = false;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A value counts as decimal only if it contains the current culture's decimal separator.
        // For example, "12" is dragged as a whole number and "1.5" as a decimal where "." is the
        // separator.
        if (input.text.Contains(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
        {
            intmode = false;
        }
        else
        {
            intmode = true;
        }
        // enter 'dragging mode' with appropriate controls

        startDragPos = eventData.position;
        // If the text does not parse, TryParse sets originalValue to 0 and the drag starts from
        // zero.
        float.TryParse(input.text, out originalValue);
        dragging = true;
    }
}
