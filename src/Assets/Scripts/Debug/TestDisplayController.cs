/*
 * Runs a pre-test or final test over the course's test questions. It picks a random subset from
 * one module or from the whole bank and shows a begin panel with the pass mark. It then presents
 * the questions one at a time in a spawned prefab, scores them, saves the result to the server and
 * to the local enrolment data, and can walk the user back through wrong answers. GeneratePreTest
 * or GenerateFinalTest must run first. After that, BeginTestButton, QuestionComplete,
 * ResultsButtonOK, StartReviewButton and NextReviewButton drive the flow, sharing the index,
 * counts, module and slide IDs, container and isPreTest through fields, so the calls must come in
 * that order. Every path ends by handing control to PlayBack_Engine through CompletePreTest,
 * CompletePreTestReview or CompleteTest.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TestDisplayController : MonoBehaviour
{
    /// <summary>
    /// Holds the shuffled and trimmed questions of the current run. QuestionComplete writes each
    /// item's QuestionAnsweredCorrect and QuestionAnsweredID in place, and ScoreTest and the review
    /// read them back.
    /// </summary>
    [SerializeField] private List<CourseTestItem> generatedCourseTestItems = new List<CourseTestItem>();//Questions in the final list
    /// <summary>
    /// Filled only with the wrongly answered items, and only when a passed test had mistakes. It is
    /// cleared when the review finishes, and it is read from the end backwards using rQ as the
    /// index.
    /// </summary>
    [SerializeField] private List<CourseTestItem> reviewCourseTestItems = new List<CourseTestItem>();//questions for review at the end of the test if needed
    /// <summary>
    /// Index into generatedCourseTestItems of the question on screen. Both Generate methods reset
    /// it to 0 before any question is shown.
    /// </summary>
    [SerializeField] private int currentQuestion = -1;//int for counting current question in list

    /// <summary>
    /// One shared generator, used as the sort key that shuffles questions in TrimGeneratedList.
    /// </summary>
    private static System.Random rng = new System.Random();

    [Space(15)]
    [Header("Review Question Assets")]
    public GameObject ReviewQuestionItem;
    private GameObject ReviewQuestionInstance;

    [Space(15)]
    [Header("Final Test Question Assets")]
    public GameObject FinalTestQuestionItem;
    private GameObject FinalTestQuestionInstance;

    /// <summary>
    /// Read for the pass percentage when the begin view is built and again when scoring.
    /// </summary>
    private CourseModuleSlideTestSettings cmsts;//settings for test
    /// <summary>
    /// Parent for each spawned question instance, including review questions.
    /// </summary>
    private Transform tempTestContainer;//temp store

    [Space(15)]
    [Header("Final Test UI Assets")]
    public GameObject BeginView;
    public Text BeginTitle;
    public Text BeginSubtitle;
    public Text BeginPercentRequired;
    public Text BeginPercentRequiredDesc;
    public Image BeginWheelFill;

    [Space(15)]
    public GameObject ResultsViews;
    public Image ResultIcon;
    public Sprite passIcon;
    public Sprite failIcon;
    public Text resultTitle;
    public Text resultSubtitle;
    public Text resultCorrectAnswers;
    public Text resultTotalQuestions;
    public Text FSresultCorrectAnswers;
    public Text FSresultTotalQuestions;
    public Text resultNeedPassText;
    public Text FSText;

    [Space(15)]
    public GameObject ReviewView;
    public Text reviewTitle;
    public Text reviewSubtitle;


    public Color passedColor;
    public Color failedColor;

    /// <summary>
    /// After trimming, this is the real number of questions in the run. It is both the stop point
    /// in QuestionComplete and the divisor in ScoreTest.
    /// </summary>
    [SerializeField] private int questionCount;//temp store for question count from questions
    [SerializeField] private int tempModuleID;//temp store for test module ID
    [SerializeField] private int tempSlideID;//temp store for test slide ID
    [SerializeField] private bool allQuestions;//temp store for if to all questions or only module questions
    /// <summary>
    /// Field copy of the result, written near the end of ScoreTest. ResultsButtonOK and the review
    /// completion pass it on.
    /// </summary>
    [SerializeField] private bool userPassed;//temp store result if user passed
    private bool isPreTest;//temp store if is pre test or final test
    private int correctAnswers;//correct answers total
    private int totalQuestions;//question total
    /// <summary>
    /// Counts down as review questions are shown and also serves as the index into
    /// reviewCourseTestItems.
    /// </summary>
    private int rQ;//review questions total
    private Database database;

    public void HideViews()
    {
        BeginView.SetActive(false);
        ResultsViews.SetActive(false);
        ReviewView.SetActive(false);
    }

    private void Awake()
    {
        if (database == null)
        {
            // Looked up once here; ScoreTest later uses it for the server save and the
            // enrolled-course update.
            database = FindObjectOfType<Database>();
        }
    }

    public void GeneratePreTest(Transform testContainer, int module, int slide, bool allQuestion, CourseModuleSlideTestSettings courseModuleSlideTestSettings, bool preTest)
    {
        userPassed = false;
        tempTestContainer = testContainer;
        cmsts = courseModuleSlideTestSettings;
        tempModuleID = module;
        tempSlideID = slide;
        allQuestions = allQuestion;
        // The flag must be set before GenerateQuestionListData runs, because TrimGeneratedList
        // uses it to choose which begin view to show.
        isPreTest = true;
        currentQuestion = 0;
        questionCount = courseModuleSlideTestSettings.QuestionCount;
        GenerateQuestionListData(allQuestion);
    }

    public void GenerateFinalTest(Transform testContainer, int module, int slide, bool allQuestion, CourseModuleSlideTestSettings courseModuleSlideTestSettings)
    {
        userPassed = false;
        isPreTest = false;
        tempTestContainer = testContainer;
        cmsts = courseModuleSlideTestSettings;
        tempModuleID = module;
        tempSlideID = slide;
        allQuestions = allQuestion;
        currentQuestion = 0;
        questionCount = courseModuleSlideTestSettings.QuestionCount;
        GenerateQuestionListData(allQuestion);
    }

    private void GenerateQuestionListData(bool allQuestions)
    {
        // Clearing first keeps questions from an earlier run out of the new pool.
        generatedCourseTestItems.Clear();//clear list
        if (allQuestions)
        {
            Debug.Log("Gathering ALL Question!");
            for (int i = 0; i < FileManager.fm.dataSet.courseTestModule.Count; i++)
            {
                for (int j = 0; j < FileManager.fm.dataSet.courseTestModule[i].CourseTestItem.Count; j++)
                {
                    generatedCourseTestItems.Add(FileManager.fm.dataSet.courseTestModule[i].CourseTestItem[j]);
                }
            }
        }
        else
        {
            Debug.Log("Gathering Only Module Questions");
            //add only module questions
            foreach (var item in FileManager.fm.dataSet.courseTestModule[tempModuleID].CourseTestItem)
            {
                generatedCourseTestItems.Add(item);
            }
        }
        // TrimGeneratedList also shows the begin view, so this call is what moves the flow on.
        TrimGeneratedList();
        Debug.Log("<color=orange>[ GENERATED QUESTION LIST ]</color> Current List Generating All Questions: " + allQuestions + " - Questions in List: " + generatedCourseTestItems.Count + " User Wants: " + questionCount);
    }

    //take temp list and trim to question count
    private void TrimGeneratedList()
    {
        // Sorting by a fresh random key per item shuffles the pool, so the kept subset differs
        // between runs.
        generatedCourseTestItems = generatedCourseTestItems.OrderBy(a => rng.Next()).ToList();//randomize

        if (generatedCourseTestItems.Count > questionCount)
        {
            // Example: a pool of 12 with questionCount 10 removes 2 items starting at index 10,
            // leaving 10.
            generatedCourseTestItems.RemoveRange(questionCount, (generatedCourseTestItems.Count - questionCount));
        }
        questionCount = generatedCourseTestItems.Count;//a bank smaller than the count asks what it holds


        // Example: a pool of 5 with a requested count of 10 leaves questionCount at 5, so scoring
        // divides by 5.
        if (isPreTest)
        {
            InitPreTest();
        }
        else
        {
            InitTest();
        }
    }

    private void InitPreTest()
    {
        BeginView.SetActive(true);
        BeginTitle.text = "Pre Test";
        BeginSubtitle.text = "You are about to start the pre-test test. Click OK to begin.";
        BeginPercentRequired.text = (cmsts.PreTestScorePercentageRequirement.ToString() + "%");
        BeginPercentRequiredDesc.text = ("A Score of " + cmsts.PreTestScorePercentageRequirement.ToString() + "% is required to pass.");
        // fillAmount takes a value from 0 to 1, so a requirement of 80 fills the wheel to 0.8.
        BeginWheelFill.fillAmount = (cmsts.PreTestScorePercentageRequirement) / 100f;
    }

    private void InitTest()
    {
        BeginView.SetActive(true);
        BeginTitle.text = "Final Test";
        BeginSubtitle.text = "You are about to start the final test. Click OK to begin.";
        BeginPercentRequired.text = (cmsts.ScorePercentageRequirement.ToString() + "%");
        BeginPercentRequiredDesc.text = ("A Score of " + cmsts.ScorePercentageRequirement.ToString() + "% is required to pass.");
        BeginWheelFill.fillAmount = (cmsts.ScorePercentageRequirement) / 100f;
    }

    public void BeginTestButton()
    {
        // An empty list, such as a module with no questions or a count of 0, skips the test and
        // reports it as passed.
        if (generatedCourseTestItems.Any() == false)
        {
            Debug.Log("No questions in list");
            if (isPreTest)
            {
                PlayBack_Engine.p.CompletePreTest(true, tempModuleID);
            }
            else
            {
                PlayBack_Engine.p.CompleteTest(true);//complete test
            }
        }
        else
        {
            Debug.Log("Run test questions");
            RunTestQuestion();
        }
        BeginView.SetActive(false);
    }

    //clears the current test question
    private void ClearTestQuestion()
    {
        if (FinalTestQuestionInstance != null)
        {
            Destroy(FinalTestQuestionInstance);
        }
    }

    private void RunTestQuestion()
    {
        // Destroys the previous question's instance so only one question is on screen at a time.
        ClearTestQuestion();
        FinalTestQuestionInstance = Instantiate(FinalTestQuestionItem);
        FinalTestQuestionInstance.transform.SetParent(tempTestContainer);
        // Resetting the scale and zeroing both offsets after SetParent makes the rect match its
        // anchors inside the container.
        FinalTestQuestionInstance.transform.localScale = new Vector3(1, 1, 1);
        FinalTestQuestionInstance.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        FinalTestQuestionInstance.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        FinalTestQuestionInstance.GetComponent<FinalTestQuestionItem>().DisplayQuestion(generatedCourseTestItems[currentQuestion], tempModuleID, tempSlideID, isPreTest);
    }

    public void QuestionComplete(bool isCorrect, int answeredID)//is question answered correctly
    {
        // Results are stored on the shared CourseTestItem objects themselves, not in a separate
        // list.
        generatedCourseTestItems[currentQuestion].QuestionAnsweredCorrect = isCorrect;
        generatedCourseTestItems[currentQuestion].QuestionAnsweredID = answeredID;
        currentQuestion++;
        // Example: with 10 questions, answering index 9 moves currentQuestion to 10, which
        // triggers scoring instead of another question.
        if (currentQuestion >= questionCount)
        {
            ScoreTest();
        }
        else
        {
            RunTestQuestion();
        }

    }

    private void ScoreTest()
    {
        ClearTestQuestion();
        Debug.Log("SCORE TIME! ----------------------------------------------");
        int myCorrectAnswers = 0;
        string questionScoreLog = "";
        int mymodID = tempModuleID;

        //calculate scores
        for (int i = 0; i < generatedCourseTestItems.Count; i++)
        {
            if (generatedCourseTestItems[i].QuestionAnsweredCorrect)//if answered true
            {
                myCorrectAnswers++;
            }

            // The separator goes before every entry except the first, giving a log such as
            // id:answer:1;id:answer:0, with 1 for correct and 0 for wrong.
            if (questionScoreLog != "")
            {
                questionScoreLog += ";";//step parameters in attribute
            }

            if (generatedCourseTestItems[i].QuestionAnsweredCorrect)
            {
                questionScoreLog += (generatedCourseTestItems[i].TestItemID + ":" + (generatedCourseTestItems[i].QuestionAnsweredID) + ":" + 1);
            }
            else
            {
                questionScoreLog += (generatedCourseTestItems[i].TestItemID + ":" + (generatedCourseTestItems[i].QuestionAnsweredID) + ":" + 0);
            }
        }

        //check grading scale
        var passMark = 0;
        if (isPreTest) { passMark = cmsts.PreTestScorePercentageRequirement; } else { passMark = cmsts.ScorePercentageRequirement; }//what is the requirement to pass

        // This local shadows the field, and the field is only updated near the end of the method.
        bool userPassed = false;//temp client store for user passing
        // Example: 2 correct out of 3 gives 66.67, shown as 66 after the int cast. That fails a
        // pass mark of 67 and passes one of 66. questionCount is at least 1 here because
        // BeginTestButton never starts an empty run.
        float myPercentage = ((float)myCorrectAnswers / questionCount) * 100;
        int usersScore = (int)myPercentage;//round off for display
        if (myPercentage >= passMark)//users score vs passing mark
        {
            userPassed = true;
        }

        correctAnswers = myCorrectAnswers;
        totalQuestions = questionCount;
        Debug.Log("USER PASSED: " + userPassed + " With a score of " + myPercentage + " Correct Answers: " + myCorrectAnswers + " Required Score: " + passMark);


        //do database updates for score == finish test
        int myScratchKey = 0;
        string myPassed = "F";

        // The scratch pad lookup and the saved module ID both use the list index plus one, so
        // index 0 is sent as module 1.
        mymodID += 1;
        // In an editor build the server save is skipped entirely.
        if (!FileManager.fm.editorBuild)
        {
            // Matches on the current course and the shifted module ID. Only the first match is
            // used, and with no match nothing is saved.
            List<ScratchPadRecord> scratchPadRecord = database.dataStore.scratchPadRecords.scratchPadRecord.Where(q => q.courseID.Equals(FileManager.fm.GetCourse())).Where(q => q.ModuleID.Equals(mymodID)).ToList();
            if (scratchPadRecord.Count > 0)
            {
                myScratchKey = scratchPadRecord[0].ScratchPadKey;

                if (userPassed == true)
                {
                    myPassed = "P";//pass
                }

                // The pre-test codes replace the pass/fail code set just above.
                if (isPreTest)
                {
                    myPassed = "PTF";//pretest fail
                    if (userPassed == true)
                    {
                        myPassed = "PTP";//pretest pass
                    }
                }

                // Sends the scratch key, module, per-question log, question count, correct count
                // and result code in one call.
                database.callWS("saveTest", myScratchKey.ToString(), mymodID.ToString(), questionScoreLog, questionCount.ToString(), myCorrectAnswers.ToString(), myPassed);//message server with scratch key and test count done
            }
        }

        // From here on, ResultsButtonOK and the review read the result from the field.
        this.userPassed = userPassed;//set result

        if (userPassed)
        {
            ResultIcon.sprite = passIcon;
            resultTitle.text = "PASSED";
            resultTitle.color = passedColor;
            ResultIcon.color = passedColor;
            resultSubtitle.text = "Congratulations you passed. Press OK to continue.";
            AudioController.ac.PlaySound("test_passed", 2);

            if (!FileManager.fm.editorBuild && !FileManager.fm.allowDatabaseDebug)
            {
                //add to the users total completions
                var mycourses = new List<EnrolledCourses>();//doing this again to update as the database is static we need to temp store the change in job data
                // The enrolled courses are rebuilt into a new list. For the current course only,
                // modulesCompleted is stored as a string, so it is parsed, incremented and written
                // back.
                foreach (var course in database.dataStore.employeeProfile.enrolledCourses)
                {
                    if (course.courseNameID.Equals(FileManager.fm.GetCourse()))
                    {
                        var modulesCompleted = int.Parse(course.modulesCompleted);
                        modulesCompleted += 1;
                        course.modulesCompleted = modulesCompleted.ToString();
                    }
                    mycourses.Add(course);
                }
                database.dataStore.employeeProfile.enrolledCourses = new List<EnrolledCourses>();
                database.dataStore.employeeProfile.enrolledCourses = mycourses;
            }
        }
        else
        {
            ResultIcon.sprite = failIcon;
            resultTitle.text = "FAILED";
            resultTitle.color = failedColor;
            ResultIcon.color = failedColor;
            AudioController.ac.PlaySound("test_failed", 2);
            if (isPreTest)
            {
                resultSubtitle.text = "Sorry, you failed the Pre-Test. \nPlease review module information and complete the final test.";
            }
            else
            {
                resultSubtitle.text = "Sorry, you failed. \nPlease review module information and repeat the test.";
            }
        }

        // The two result panels show the same counts.
        resultTotalQuestions.text = (questionCount).ToString();
        resultCorrectAnswers.text = myCorrectAnswers.ToString();
        FSresultTotalQuestions.text = (questionCount).ToString();
        FSresultCorrectAnswers.text = myCorrectAnswers.ToString();
        resultNeedPassText.text = passMark.ToString() + "% Needed to Pass";
        // Shows the truncated percentage, so 2 of 3 reads as 66%.
        FSText.text = "x 100 = " + usersScore + "%";
        ResultsViews.SetActive(true);
    }

    public void ResultsButtonOK()
    {
        ResultsViews.SetActive(false);

        // Review happens only when the user passed but missed at least one question. Example: 8 of
        // 10 with a pass goes to review, while 10 of 10 or any fail ends the test immediately.
        if ((totalQuestions == correctAnswers) || (userPassed == false))
        {
            if (isPreTest)
            {
                PlayBack_Engine.p.CompletePreTest(userPassed, tempModuleID);
            }
            else
            {
                PlayBack_Engine.p.CompleteTest(userPassed);
            }
        }
        else//review questions
        {
            ReviewTestQuestions();
        }

    }

    private void ReviewTestQuestions()
    {
        // The home button is switched off during review and switched back on in
        // NextTestReviewQuestion when the review ends.
        PlayBack_Engine.p.tbc.ToggleHomeButton(false);

        Debug.Log("Reviewing Test Questions");
        foreach (var item in generatedCourseTestItems)
        {
            if (item.QuestionAnsweredCorrect == false)
            {
                reviewCourseTestItems.Add(item);
            }
        }
        // rQ starts at the number of wrong answers, which matches the number of items just added.
        rQ = totalQuestions - correctAnswers;

        Debug.Log("REVIEW QUESTIONS: " + rQ);
        if (isPreTest)
        {
            reviewTitle.text = "Pre Test Review";
            reviewSubtitle.text = "We will now review the incorrect answers. Click OK to begin.";
        }
        else
        {
            reviewTitle.text = "Final Test Review";
            reviewSubtitle.text = "We will now review the incorrect answers. Click OK to begin.";
        }
        ReviewView.SetActive(true);
    }

    private void NextTestReviewQuestion()
    {
        // Decrementing before use turns the count into a last-to-first index. With 3 wrong answers
        // the questions shown are indexes 2, 1 and then 0, and the fourth call finishes the
        // review.
        rQ--;
        if (rQ >= 0)
        {
            Debug.Log("We are generating review question: " + rQ);
            GenerateReviewTestQuestion(tempTestContainer, reviewCourseTestItems[rQ], tempModuleID, tempSlideID);
        }
        else//finish review
        {
            // Both lists are emptied so the next run starts fresh.
            reviewCourseTestItems.Clear();
            generatedCourseTestItems.Clear();

            PlayBack_Engine.p.tbc.ToggleHomeButton(true);
            if (isPreTest)
            {
                // A pre-test review ends through CompletePreTestReview rather than
                // CompletePreTest.
                PlayBack_Engine.p.CompletePreTestReview(userPassed);//complete pre test run
            }
            else
            {
                PlayBack_Engine.p.CompleteTest(userPassed);
            }
        }
    }

    public void StartReviewButton()
    {
        ReviewView.SetActive(false);
        NextTestReviewQuestion();
    }

    //generate review test question
    private void GenerateReviewTestQuestion(Transform questionContainer, CourseTestItem courseTestItem, int m, int s)
    {
        // Uses the same instance slot as test questions, so ClearTestQuestion removes whichever
        // one is showing.
        ClearTestQuestion();
        FinalTestQuestionInstance = Instantiate(FinalTestQuestionItem);
        FinalTestQuestionInstance.transform.SetParent(tempTestContainer);
        FinalTestQuestionInstance.transform.localScale = new Vector3(1, 1, 1);
        FinalTestQuestionInstance.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        FinalTestQuestionInstance.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        if (isPreTest)
        {
            // Shows reviewCourseTestItems[rQ] together with the answer ID the user gave earlier,
            // under a review title chosen by isPreTest.
            FinalTestQuestionInstance.GetComponent<FinalTestQuestionItem>().DisplayFinalTestQuestion(reviewCourseTestItems[rQ], tempModuleID, tempSlideID, reviewCourseTestItems[rQ].QuestionAnsweredID, "Pre Test Review", "Select the correct response to continue.");
        }
        else
        {
            FinalTestQuestionInstance.GetComponent<FinalTestQuestionItem>().DisplayFinalTestQuestion(reviewCourseTestItems[rQ], tempModuleID, tempSlideID, reviewCourseTestItems[rQ].QuestionAnsweredID, "Final Test Review", "Select the correct response to continue.");
        }
    }

    /// <summary>
    /// Meant for StartCoroutine. It disables the given button and re-enables it after half a
    /// second.
    /// </summary>
    public IEnumerator PauseInteract(Button b) { b.interactable = false; yield return new WaitForSeconds(0.5f); b.interactable = true; }

    public void NextReviewButton()
    {
        NextTestReviewQuestion();
    }

    public void ReviewTestButtonOK()
    {
        // Ends with CompleteTest whether or not this run was a pre-test.
        PlayBack_Engine.p.CompleteTest(userPassed);
    }

    //generate review question
    public void GenerateReviewQuestion(Transform questionContainer, CourseTestItem courseTestItem, int m, int s)
    {
        // Setting isPreTest to false here changes how later calls that read the flag behave.
        isPreTest = false;
        // Uses the separate ReviewQuestionItem prefab and its own instance field, so
        // ClearTestQuestion does not remove it.
        ReviewQuestionInstance = Instantiate(ReviewQuestionItem);
        ReviewQuestionInstance.transform.SetParent(questionContainer);
        ReviewQuestionInstance.transform.localScale = new Vector3(1, 1, 1);
        ReviewQuestionInstance.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        ReviewQuestionInstance.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        ReviewQuestionInstance.GetComponent<ReviewQuestionItem>().DisplayQuestion(courseTestItem, m, s);
    }
}
