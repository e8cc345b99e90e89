/*
 * Shows a practice question with feedback. It fills the correct and incorrect response texts, lays
 * out the question text or image, spawns answer keys through InitReview, loads any question audio,
 * and evens out the answer font sizes. On a submit it shows one of two feedback panels with a
 * sound. The incorrect path leads to IncorrectAnswerSubmit, which lets the learner try again. The
 * correct path leads to CorrectAnswerSubmit, which hands completion to PlayBack_Engine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ReviewQuestionItem : MonoBehaviour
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
    public GameObject CorrectResponseView;
    public TextMeshProUGUI CorrectResponseText;
    public GameObject IncorrectResponseView;
    public TextMeshProUGUI IncorrectResponseText;
    [Space(15)]
    public Text questionIDText;
    [Space(15)]
    public bool AnsweredCorrectly;

    /// <summary>
    /// Set by DisplayQuestion and read by AnswerSubmit to find the correct answer.
    /// </summary>
    private CourseTestItem cti;

    public void DisplayQuestion(CourseTestItem c, int module, int slide)
    {
        cti = c;
        // An empty CorrectResponse or IncorrectResponse falls back to a built-in message. The
        // panels that hold these texts are only switched on by AnswerSubmit.
        if (c.CorrectResponse != "")
        {
            CorrectResponseText.text = cti.CorrectResponse;
        }
        else
        {
            CorrectResponseText.text = "Yes, you selected the correct answer. ";
        }
        if (c.IncorrectResponse != "")
        {
            IncorrectResponseText.text = cti.IncorrectResponse;
        }
        else
        {
            IncorrectResponseText.text = "Sorry, the answer you selected is not the correct answer. Please try again.";
        }
        QuestionText.text = cti.Question;
        QuestionTextImage.text = cti.Question;
        // QuestionTextImage is used when there is an image and QuestionText otherwise, so only one
        // of the two is enabled at a time.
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
            // Non-WebGL builds read the image from its path, and WebGL builds use the xcWebGL
            // cache.
            if (!FileManager.fm.UseWebGL)
            {
                QuestionImage.texture = FileManager.fm.GetImageFromPath(c.QuestionImage);
            }
            else
            {
                QuestionImage.texture = FileManager.fm.xcWebGL.getCacheImage(c.QuestionImage);
            }

        }
        // One-based display: TestItemID 0, module 1 and slide 0 give "QID: 1 M: 2 S: 1".
        questionIDText.text = "QID: " + (cti.TestItemID + 1) + " M: " + (module + 1) + " S: " + (slide + 1);
        foreach (CourseTestItemAnswer o in cti.CourseTestItemAnswer)
        {
            GameObject go = Instantiate(AnswerKeyObject);
            go.transform.SetParent(AnswerKeyHolder);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.GetComponent<AnswerKeyController>().InitReview(o.Answer, o.AnswerID, this);
        }

        // Only a non-empty clip name loads audio, with looping set on the shared source first.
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
        StartCoroutine(AnswerKeyTextFix());

    }

    /// <summary>
    /// After 0.1 s, every answer takes the smallest font size found, with auto-sizing turned off so
    /// it stays. For example, sizes 30 and 24 both end at 24.
    /// </summary>
    IEnumerator AnswerKeyTextFix()
    {
        yield return new WaitForSeconds(0.1f);
        List<TextMeshProUGUI> texts = new List<TextMeshProUGUI>();
        foreach (Transform t in AnswerKeyHolder)
        {
            texts.Add(t.transform.GetChild(0).GetComponent<TextMeshProUGUI>());
        }
        float smallest = 3333;
        foreach (TextMeshProUGUI text in texts)
        {
            if (text.fontSize < smallest)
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

    /// <summary>
    /// Stops the question audio first. The correct id is the last answer flagged correct, or -1
    /// when none is flagged, so an unflagged item always shows the incorrect panel.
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
        if (correctAnswerID == AnswerID)
        {
            CorrectResponseView.SetActive(true);
            AudioController.ac.PlaySound("correct_a", 2);
        }
        else
        {
            IncorrectResponseView.SetActive(true);
            AudioController.ac.PlaySound("incorrect_a", 2);
        }
    }

    /// <summary>
    /// Retry path: hides the incorrect panel and plays the question audio on the shared source
    /// again.
    /// </summary>
    public void IncorrectAnswerSubmit()
    {
        IncorrectResponseView.SetActive(false);
        PlayBack_Engine.p.a_src.Play();
    }

    /// <summary>
    /// Correct path: leaves finishing the question to PlayBack_Engine. This method does not hide
    /// the correct panel itself.
    /// </summary>
    public void CorrectAnswerSubmit()
    {
        PlayBack_Engine.p.CompletedQuestion();
    }

    /// <summary>
    /// Puts the current question texture into the full-screen view and shows it.
    /// </summary>
    public void BTN_Enlarge_PreviewImg()
    {
        QuestionImageFullScreen.texture = QuestionImage.texture;
        QuestionImageFullScreenContainer.SetActive(true);
    }
}
