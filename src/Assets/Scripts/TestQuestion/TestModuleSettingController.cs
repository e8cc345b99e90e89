/*
 * Edits the name and description of one test module and writes them to the list item tmli and to
 * the entry of FileManager.fm.dataSet.courseTestModule at tmli.TestModuleID. UpdateInternal fills
 * the inputs and arms the refresh flag. The UpdateModule* handlers buffer typed values in the
 * public t* fields. SaveForm copies the non-empty buffers into the data, refreshes the list item,
 * ends the selection and reports the change through FileManager.fm.Activity.
 */
using System;
using Ookii.Dialogs;
using SimpleFileBrowser;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TestModuleSettingController : MonoBehaviour
{
    #region Vars
    [SerializeField]
    private InputField moduleName;
    [SerializeField]
    private InputField moduleDesc;
    [SerializeField]
    private InputField moduleFileImg;
    [SerializeField]
    private Dropdown moduleType;

    public string tModuleName = "";
    public string tModuleDesc = "";
    public string tModuleImgPath = "";
    public TestModuleListItem tmli;
    public int tModuleType;
    /// <summary>
    /// Set by UpdateInternal and cleared by OnDisable, so UpdateModuleItem re-initialises tmli only
    /// while a form filled since the last enable is open.
    /// </summary>
    private bool canSendUpdate = false;
    #endregion

    /// <summary>
    /// Resets the inputs on close so that a reopened form starts empty until UpdateInternal fills
    /// it again.
    /// </summary>
    void OnDisable()
    {
        canSendUpdate = false;
        moduleDesc.text = "";
        moduleName.text = "";
        moduleFileImg.text = "";

        moduleType.value = 0;
        moduleType.RefreshShownValue();
    }

    public void UpdateInternal()
    {
        canSendUpdate = true;
        if (tmli != null)
        {
            moduleName.text = FileManager.fm.dataSet.courseTestModule[tmli.TestModuleID].TestModuleName;
            moduleDesc.text = FileManager.fm.dataSet.courseTestModule[tmli.TestModuleID].TestModuleDescription;
            moduleType.RefreshShownValue();
        }
        else
        {
            moduleDesc.text = "";
            moduleName.text = "";
            moduleFileImg.text = "";

            moduleType.value = 0;
            moduleType.RefreshShownValue();
        }
    }

    public void SaveForm()
    {
        // An empty buffer means "leave as is", so this form cannot clear a name or description.
        // tmli must be set whenever a buffer is non-empty.
        if (tModuleName != "")
        {
            tmli.TestModuleName = tModuleName;
            FileManager.fm.dataSet.courseTestModule[tmli.TestModuleID].TestModuleName = tModuleName;
        }
        if (tModuleDesc!="")
        {
            tmli.TestModuleDescription = tModuleDesc;
            FileManager.fm.dataSet.courseTestModule[tmli.TestModuleID].TestModuleDescription = tModuleDesc;
        }
        // The list item is refreshed before the selection is stopped.
        UpdateModuleItem();
        CancelForm();
        FileManager.fm.Activity();
    }
    public void CancelForm()
    {
        FileManager.fm.gameObject.GetComponent<TestModuleController>().StopSelection();
    }

    public void UpdateModuleName(string txt)
    {
        tModuleName = txt;
    }
    public void UpdateModuleDesc(string txt)
    {
        tModuleDesc = txt;
    }
    public void UpdateModuleFileImg(string txt)
    {
        tModuleImgPath = txt;
    }
    public void UpdateModuleType(int mID)
    {
        tModuleType = mID;
    }
    
    private void UpdateModuleItem()
    {
        if (!canSendUpdate) { return; }
        tmli.Init();
    }

    private Texture2D getImg(String imgPath)
    {
        return null;
    }
}
