/*
 * A slide rename form: UpdateInternal opens it with the selected slide's name, edits of the
 * InputField are kept in tSlideName, and SaveForm writes a non-empty new name to the row and to
 * SlideController before ending the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlideSettingController : MonoBehaviour
{
    [SerializeField] private InputField slideName;
    public SlideListItem sli;

    string tSlideName = "";

    bool canSendUpdate;

    private void OnDisable()
    {
        // Once the form is disabled, SaveForm does nothing until UpdateInternal runs again.
        canSendUpdate = false;
        slideName.text = "";
        tSlideName = "";
    }

    public void UpdateInternal()
    {
        canSendUpdate = true;
        tSlideName = "";

        if (sli != null)
        {
            slideName.text = FileManager.fm.GetComponent<SlideController>().GetSlideName();
        }
        else
        {
            slideName.text = "";
        }
    }

    public void SaveForm()
    {
        if (!canSendUpdate || sli == null) { return; }

        // An untouched or cleared field leaves tSlideName empty, so saving keeps the old name and
        // an empty name can never be set.
        if (tSlideName != "")
        {
            sli.SlideName = tSlideName;
            FileManager.fm.GetComponent<SlideController>().SetSlideName(tSlideName);
        }

        CancelForm();
        FileManager.fm.Activity();
    }

    public void CancelForm()
    {
        FileManager.fm.gameObject.GetComponent<SlideController>().StopSelection();
    }

    public void UpdateSlideName(string txt)
    {
        tSlideName = txt;
    }
}
