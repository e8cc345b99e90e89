/*
 * Drives the confirm dialog, which is panel 6. Init opens it through ViewController as a dialog,
 * so the recorded current panel stays unchanged, then fills in the texts and chooses the button
 * layout. Confirm and cancel each pass the choice to FileManager before panel 6 is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWindow : MonoBehaviour {

    #region _var
    [SerializeField] private Text dialogTitle;
    [SerializeField] private Text dialogDescription;
    [SerializeField] private Text statusDialog;
    [SerializeField] private Button button1;
    [SerializeField] private Button button2;
    [SerializeField] private Text button3Text;
    #endregion

    public void Init(string title, string description, string status, bool isShowingError)
    {
        ViewController.vc.SetDialogView(6);
        dialogTitle.text = title;
        dialogDescription.text = description;

        // Only an exactly empty status gets the default label; null takes the else branch and is
        // assigned as-is.
        if (status == "")
        {
            statusDialog.text = "Dialog Window";
        }else
        {
            statusDialog.text = status;
        }

        // In error mode only the third button is left, relabelled OK.
        if (isShowingError)
        {
            button1.gameObject.SetActive(false);
            button2.gameObject.SetActive(false);
            button3Text.text = "OK";
        }else
        {
            button1.gameObject.SetActive(true);
            button2.gameObject.SetActive(true);
            button3Text.text = "CANCEL";
        }
    }

    private void CloseDialog()
    {
        ViewController.vc.CloseDialogView(6);
    }

    public void ConfirmDialog(bool save)
    {
        FileManager.fm.ConfirmDialog(save);
        CloseDialog();
    }

    public void CancelDialog()
    {
        FileManager.fm.CancelDialog();
        CloseDialog();
    }
}
