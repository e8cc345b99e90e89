using UnityEngine;
using UnityEngine.UI;

// Row of the "My training records" list (IBT_Engine.PopulateTrainingRecords / MyTrainingSearch)
public class IBT_TrainingRecordItem : MonoBehaviour
{
    public Text courseName;
    public Text completionDate;
    public Text expiryDate;
    public Text validityText;
    public Image validityIcon;
    public Color validColor = new Color(0.2f, 0.7f, 0.3f, 1f);
    public Color expiringSoonColor = new Color(1f, 0.6f, 0f, 1f);
    public Color notValidColor = new Color(0.85f, 0.2f, 0.2f, 1f);
    public GameObject detailsButton;
    int recordIndex;
    bool hasModuleData;

    public void InitRecordItem(string coursename, string completion, string expiry, bool isValid, bool isExpiringSoon, bool hasModuleData, int index)
    {
        this.recordIndex = index;
        this.hasModuleData = hasModuleData;

        courseName.text = coursename;
        completionDate.text = completion;
        expiryDate.text = expiry;

        // Not valid takes priority over expiring soon. An invalid record with an empty expiry
        // reads "Not Valid"; with an expiry it reads "Expired".
        if (!isValid)
        {
            validityText.text = expiry == "" ? "Not Valid" : "Expired";
            validityIcon.color = notValidColor;
        }
        else if (isExpiringSoon)
        {
            validityText.text = "Expiring Soon";
            validityIcon.color = expiringSoonColor;
        }
        else
        {
            validityText.text = "Valid";
            validityIcon.color = validColor;
        }
        validityText.color = validityIcon.color;

        detailsButton.SetActive(hasModuleData);
    }

    public void BTN_ViewDetails()
    {
        // The button is hidden without module data, and this check keeps a call made without it
        // from opening empty details.
        if (hasModuleData)
        {
            IBT_Engine.ibte.InitRecordDetails(recordIndex);
        }
    }
}
