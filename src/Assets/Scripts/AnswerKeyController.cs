/*
 * Runs one answer button in a quiz. It fades its label in and blocks clicks for half a second each
 * time it is enabled. A click goes to whichever question item the last Init call stored. After
 * InitTestReview, the click is reported only when this is the right answer, and children 1 and 2
 * mark the correct answer and the user's pick.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AnswerKeyController : MonoBehaviour
{
    public TextMeshProUGUI answerText;
    public int AnswerID;
    private ReviewQuestionItem Review;
    private FinalTestQuestionItem Test;
    private FinalTestQuestionItem ReviewTest;

    private bool rightAnswer;

    private CanvasGroup textGroup;

    void Awake()
    {
        // Child 0 must carry a CanvasGroup; it is destroyed once alpha reaches 1.
        textGroup = transform.GetChild(0).GetComponent<CanvasGroup>();
        StartCoroutine(FadeInText());
    }

    IEnumerator FadeInText()
    {
        yield return new WaitForSeconds(0.1f);
        while (textGroup.alpha < 1)
        {
            // At 2.3 alpha per second, a fade from zero takes about 0.43 s after the 0.1 s delay.
            textGroup.alpha += Time.deltaTime * 2.3f;
            yield return null;
        }

        textGroup.alpha = 1;
        Destroy(textGroup);
    }

   private void OnEnable()
   {
        // The button stays off until QuestionWait turns it back on 0.5 s later.
        GetComponent<Button>().interactable = false;
        StartCoroutine(QuestionWait());
   }

    public void InitReview(string answerT, int answerID, ReviewQuestionItem r)
    {
        Review = r;

        answerText.text = answerT;
        AnswerID = answerID;
    }

    public void InitTest(string answerT, int answerID, FinalTestQuestionItem f)
    {
        Test = f;

        answerText.text = answerT;
        AnswerID = answerID;
    }

    public void InitTestReview(string answerT, int answerID, bool correctAnswer, int userSelectedAnswerID,FinalTestQuestionItem f)
    {
        // The other two references are cleared so a click reaches only AnswerReview, even if
        // InitTest or InitReview ran on this button earlier.
        Test = null;
        Review = null;
        ReviewTest = f;

        rightAnswer = correctAnswer;
        answerText.text = answerT;
        AnswerID = answerID;

        if(correctAnswer)
        {
            transform.GetChild(1).gameObject.SetActive(true);
        }

        if(answerID == userSelectedAnswerID)
        {
            transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    public void SelectAnswerButton()
    {
        if(Test != null)
        {
            Test.AnswerSubmit(AnswerID);
        }

        if (Review != null)
        {
            Review.AnswerSubmit(AnswerID);
        }

        if (ReviewTest !=null && rightAnswer)
        {
            ReviewTest.AnswerReview();
        }
    }

    IEnumerator QuestionWait()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponent<Button>().interactable = true;
    }
}
