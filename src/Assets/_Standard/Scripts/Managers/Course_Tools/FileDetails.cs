/*
 * Writes the current file's name, version, creation and modification dates and machine information
 * from FileManager.fm into five child labels, refreshing shortly after each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileDetails : MonoBehaviour
{
    [SerializeField]private Transform tc;

    private void OnEnable()
    {
        // Invoke finds UpdateFileData by name, so renaming that method silently stops the refresh.
        Invoke("UpdateFileData", 0.2f);
    }

    // Used to show the file details to the user.
    void UpdateFileData ()
    {
        // Labels are matched by sibling order, so tc needs at least five children with Text
        // components, in this order.
        tc.GetChild (0).GetComponent<Text> ().text = "<color=grey>File Name:</color> " + FileManager.fm.currentFileName;
        tc.GetChild (1).GetComponent<Text> ().text = "<color=grey>File Version:</color> " + FileManager.fm.dataSet.fileData.FileVersion;
        tc.GetChild (2).GetComponent<Text> ().text = "<color=grey>File Initial Creation:</color> " + FileManager.fm.dataSet.fileData.FileOriginallyCreated;
        tc.GetChild (3).GetComponent<Text> ().text = "<color=grey>File Last Modified:</color> " + FileManager.fm.dataSet.fileData.FileModifiedDate;
        tc.GetChild (4).GetComponent<Text> ().text = "<color=grey>Machine ID:</color> " + FileManager.fm.dataSet.fileData.MachineInformation;
    }
}
