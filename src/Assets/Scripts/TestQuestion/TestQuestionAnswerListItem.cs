/*
 * Shows one answer of the selected test question and forwards its edits to the
 * TestQuestionSettingController reached through TestQuestionController.slide_Setting_Controller.
 * UpdateData fills the row from a CourseTestItemAnswer and then recolours the toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TestQuestionAnswerListItem : MonoBehaviour
{
    public int AnswerID;
    public InputField AnswerInput;
    public UnityEngine.UI.Toggle CorrectAnswerToggle;
    public Color t_active;
    public Color t_notActive;

    void ToggleStatus()
    {
        var cb = CorrectAnswerToggle.colors;
        // Reads the stored CorrectAnswer flag rather than the toggle state. The module comes from
        // currentModuleIndex, the question is at SelectedID, and AnswerID is used as a list index
        // into CourseTestItemAnswer.
        if (FileManager.fm.dataSet.courseTestModule[FileManager.fm.GetComponent<TestQuestionController>().currentModuleIndex].CourseTestItem[FileManager.fm.GetComponent<TestQuestionController>().SelectedID].CourseTestItemAnswer[AnswerID].CorrectAnswer)
        {
            cb.normalColor = t_active;
        }
        else
        {
            cb.normalColor = t_notActive;
        }
        CorrectAnswerToggle.colors = cb;
    }

    public void DeleteAnswer()
    {
        FileManager.fm.GetComponent<TestQuestionController>().slide_Setting_Controller.GetComponent<TestQuestionSettingController>().DeleteAnswerItem(gameObject);
    }

    public void UpdateAnswerText(string t)
    {
        // The parameter t is ignored, and the current AnswerInput.text is sent under AnswerID
        // instead.
        FileManager.fm.GetComponent<TestQuestionController>().slide_Setting_Controller.GetComponent<TestQuestionSettingController>().UpdateAnswer(AnswerID, AnswerInput.text);
    }
    public void SetToggle()
    {
        FileManager.fm.GetComponent<TestQuestionController>().slide_Setting_Controller.GetComponent<TestQuestionSettingController>().SetActiveToggle(AnswerID);
        // This toggle is switched on locally after the controller has been told which answer is
        // marked correct.
        CorrectAnswerToggle.isOn = true;
    }
    public void UpdateToggle(bool active)
    {
        CorrectAnswerToggle.isOn = active;
    }

    public void UpdateData(CourseTestItemAnswer x)
    {
        AnswerID = x.AnswerID;
        AnswerInput.text = x.Answer;
        CorrectAnswerToggle.isOn = x.CorrectAnswer;
        ToggleStatus();
    }
}
