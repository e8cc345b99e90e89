using UnityEngine;
using UnityEngine.UI;

// Module row of the training-record details (IBT_Engine.DisplayRecordModuleData)
public class IBT_RecordDetailsModuleItem : MonoBehaviour
{
    public Text moduleName;
    public Text moduleResult;
    public Image moduleResultBar;

    // result: the module's test score out of 100
    public void InitItem(string name, string result)
    {
        moduleName.text = name;

        double score;
        // A numeric score of 87.6 shows "88%" and fills 0.876 of the bar. Any other text is shown
        // as given with an empty bar.
        if (double.TryParse(result, out score))
        {
            moduleResult.text = Mathf.Round((float)score) + "%";
            moduleResultBar.fillAmount = (float)score / 100f;
        }
        else
        {
            moduleResult.text = result;
            moduleResultBar.fillAmount = 0;
        }
    }
}
