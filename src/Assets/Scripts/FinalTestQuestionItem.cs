/*
 * Builds one test-question screen from a CourseTestItem: it sets the titles, shows either plain
 * question text or an image with its own text, spawns one answer key per answer under
 * AnswerKeyHolder, and loads any question audio. It then evens out the answer font sizes.
 * DisplayQuestion is used while taking a pre or final test, and DisplayFinalTestQuestion is used
 * for reviewing one. AnswerSubmit and AnswerReview report back to the TestDisplayController on the
 * FileManager object. Both rely on cti, which a display call must set first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FinalTestQuestionItem : MonoBehaviour
{
    [Header("UI Elements")]
    [Space(15)]
    public GameObject AnswerKeyObject;
    public Transform AnswerKeyHolder;
    [Space(10)]
    public TextMeshProUGUI QuestionText;
    public TextMeshProUGUI QuestionTextImage;
    public RawImage QuestionImage;
    public RawImage QuestionImageFullScreen;
    public GameObject QuestionImageFullScreenContainer;
    [Space(15)]
    public Text questionIDText;
    [Space(15)]
    public Text titleText;
    public Text subtitleText;

    [Space(15)]
    public bool AnsweredCorrectly;

    /// <summary>
    /// The question currently shown. Either display method sets it and AnswerSubmit reads it, so a
    /// submit must follow a display call.
    /// </summary>
    private CourseTestItem cti;

    /// <summary>
    /// preTest only chooses the title text. Answer keys are set up through InitTest, with no
    /// earlier answer passed in.
    /// </summary>
    public void DisplayQuestion(CourseTestItem c, int module, int slide, bool preTest)
    {
        AudioController.ac.PlaySound("transition", 1);
        if (preTest)
        {
            titleText.text = "Pre Test";
            subtitleText.text = "";
        }
        else
        {
            titleText.text = "Final Test";
            subtitleText.text = "";
        }
        cti = c;
        QuestionText.text = cti.Question;
        QuestionTextImage.text = cti.Question;
        // Exactly one question text field ends up enabled: QuestionText when there is no image
        // path, and QuestionTextImage beside the picture otherwise.
        if (string.IsNullOrEmpty(cti.QuestionImage))
        {
            QuestionImage.gameObject.SetActive(false);
            QuestionImage.enabled = false;
            QuestionTextImage.enabled = false;
            QuestionText.enabled = true;
        }
        else
        {
            QuestionImage.gameObject.SetActive(true);
            QuestionImage.enabled = true;
            QuestionTextImage.enabled = true;
            QuestionText.enabled = false;
            // Non-WebGL builds load the image from its path, while WebGL builds take it from the
            // xcWebGL cache.
            if (!FileManager.fm.UseWebGL)
            {
                QuestionImage.texture = FileManager.fm.GetImageFromPath(c.QuestionImage);
            }
            else
            {
                QuestionImage.texture = FileManager.fm.xcWebGL.getCacheImage(c.QuestionImage);
            }

        }
        // Zero-based ids are shown one-based: TestItemID 4, module 0 and slide 2 give "QID: 5 M: 1
        // S: 3".
        questionIDText.text = "QID: " + (cti.TestItemID + 1) + " M: " + (module + 1) + " S: " + (slide + 1);
        // One key is created per answer, in list order. The scale is reset to one after
        // reparenting under the holder.
        foreach (CourseTestItemAnswer o in cti.CourseTestItemAnswer)
        {
            GameObject go = Instantiate(AnswerKeyObject);
            go.transform.SetParent(AnswerKeyHolder);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.GetComponent<AnswerKeyController>().InitTest(o.Answer, o.AnswerID, this);
        }
        StartCoroutine(AnswerKeyTextFix());

        // Audio loads only for a non-empty clip name, and the loop flag is set on the shared
        // source before the clip loads.
        if (c.TestQuestionAudioClip != "")
        {
            if (c.TestQuestionAudioLoop)
            {
                PlayBack_Engine.p.a_src.loop = true;
            }
            else
            {
                PlayBack_Engine.p.a_src.loop = false;
            }
            PlayBack_Engine.p.LoadQuestionAudio(c.TestQuestionAudioClip);
        }
    }

    /// <summary>
    /// The caller supplies the title and subtitle. Each key also receives its correct flag and the
    /// item's QuestionAnsweredID.
    /// </summary>
    public void DisplayFinalTestQuestion(CourseTestItem c, int module, int slide, int userAnswerID, string title, string subtitle)
    {
        AudioController.ac.PlaySound("transition", 1);
        titleText.text = title;
        subtitleText.text = subtitle;
        cti = c;
        QuestionText.text = cti.Question;
        QuestionTextImage.text = cti.Question;
        if (string.IsNullOrEmpty(cti.QuestionImage))
        {
            QuestionImage.enabled = false;
            QuestionTextImage.enabled = false;
            QuestionText.enabled = true;
        }
        else
        {
            QuestionImage.enabled = true;
            QuestionTextImage.enabled = true;
            QuestionText.enabled = false;
            if (!FileManager.fm.UseWebGL)
            {
                QuestionImage.texture = FileManager.fm.GetImageFromPath(c.QuestionImage);
            }
            else
            {
                QuestionImage.texture = FileManager.fm.xcWebGL.getCacheImage(c.QuestionImage);
            }

        }
        questionIDText.text = "QID: " + (cti.TestItemID+1) + " M: " + (module+1) + " S: " + (slide+1);
        foreach (CourseTestItemAnswer o in cti.CourseTestItemAnswer)
        {
            GameObject go = Instantiate(AnswerKeyObject);
            go.transform.SetParent(AnswerKeyHolder);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.GetComponent<AnswerKeyController>().InitTestReview(o.Answer, o.AnswerID,o.CorrectAnswer, cti.QuestionAnsweredID, this);
        }

        if (c.TestQuestionAudioClip !="")
        {
            if (c.TestQuestionAudioLoop)
            {
                PlayBack_Engine.p.a_src.loop = true;
            }
            else
            {
                PlayBack_Engine.p.a_src.loop = false;
            }
            PlayBack_Engine.p.LoadQuestionAudio(c.TestQuestionAudioClip);
        }

        StartCoroutine(AnswerKeyTextFix());
    }

    /// <summary>
    /// After 0.1 s, reads every answer's font size, takes the smallest, and fixes all answers at it
    /// with auto-sizing off. For example, sizes 36, 28 and 32 all become 28.
    /// </summary>
    IEnumerator AnswerKeyTextFix()
    {
        yield return new WaitForSeconds(0.1f);
        List<TextMeshProUGUI> texts = new List<TextMeshProUGUI>();
        foreach (Transform t in AnswerKeyHolder)
        {
            // Expects each answer key's first child to hold the TextMeshProUGUI.
            texts.Add(t.transform.GetChild(0).GetComponent<TextMeshProUGUI>());
        }
        // The high start value means the first real size always replaces it. With no answers, the
        // value is never applied.
        float smallest = 3333;
        foreach (TextMeshProUGUI text in texts)
        {
            if(text.fontSize < smallest)
            {
                smallest = text.fontSize;
            }
        }
        foreach (Transform t in AnswerKeyHolder)
        {
            t.transform.GetChild(0).GetComponent<TextMeshProUGUI>().enableAutoSizing = false;
            t.transform.GetChild(0).GetComponent<TextMeshProUGUI>().fontSize = smallest;
        }
        texts.Clear();
        
    }

    public void AnswerReview()
    {
        FileManager.fm.GetComponent<TestDisplayController>().NextReviewButton();
    }

    /// <summary>
    /// Stops the question audio, then takes the last answer flagged correct, or -1 if none is
    /// flagged, which no real answer id matches. It passes the verdict and the chosen id to
    /// TestDisplayController.
    /// </summary>
    public void AnswerSubmit(int AnswerID)
    {
        PlayBack_Engine.p.a_src.Stop();
        int correctAnswerID = -1;
        foreach (CourseTestItemAnswer answer in cti.CourseTestItemAnswer)
        {
            if (answer.CorrectAnswer)
            {
                correctAnswerID = answer.AnswerID;
            }
        }
        bool answeredCorrectly = false;
        if (correctAnswerID == AnswerID)
        {
            answeredCorrectly = true;
  
        } 
        FileManager.fm.GetComponent<TestDisplayController>().QuestionComplete(answeredCorrectly, AnswerID);
    }

    /// <summary>
    /// Copies the current question texture into the full-screen view and shows that view.
    /// </summary>
    public void BTN_Enlarge_PreviewImg()
    {
        QuestionImageFullScreen.texture = QuestionImage.texture;
        QuestionImageFullScreenContainer.SetActive(true);
    }
}
