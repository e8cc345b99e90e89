/*
 * Edits one module's settings. UpdateInternal loads the fields of
 * FileManager.fm.dataSet.courseModule[mli.ModuleID] into the inputs, or blanks them when mli is
 * null. Input callbacks store edits in the t-prefixed fields, and SaveForm writes them back to
 * both mli and the data set. It then refreshes the list item, ends selection through
 * ModuleController and calls FileManager.fm.Activity. Disabling the object clears the form.
 */
using UnityEngine;
using UnityEngine.UI;



public class ModuleSettingController : MonoBehaviour
{
    [SerializeField] private InputField moduleName, moduleDesc, moduleFileImg, moduleMobileFileImg;
    [SerializeField] private Dropdown moduleType;
    [SerializeField] private GameObject selectImgButton, clearImgButton, selectMobileImgButton, clearMobileImgButton;
    public ModuleListItem mli;

    /// <summary>
    /// Pending values. The name and description change only through their callbacks; UpdateInternal
    /// seeds only the two image paths.
    /// </summary>
    string tModuleName = "", tModuleDesc = "", tModuleImgPath = "", tModuleMobileImgPath = "";
    int tModuleType;

    /// <summary>
    /// Set by UpdateInternal and cleared on disable; UpdateModuleItem skips mli.Init while it is
    /// false.
    /// </summary>
    bool canSendUpdate;

    private void OnDisable()
    {
        canSendUpdate = false;
        moduleDesc.text = ""; moduleName.text = "";
        moduleFileImg.text = ""; moduleMobileFileImg.text = "";
        moduleType.value = 0;
        moduleType.RefreshShownValue();


    }

    public void UpdateInternal()
    {
        canSendUpdate = true;

        if (mli != null)
        {
            // Indexes the data set by mli.ModuleID, which must be a valid index into courseModule.
            moduleName.text = FileManager.fm.dataSet.courseModule[mli.ModuleID].CourseModuleName;
            moduleDesc.text = FileManager.fm.dataSet.courseModule[mli.ModuleID].CourseModuleDescription;
            moduleType.value = FileManager.fm.dataSet.courseModule[mli.ModuleID].ModuleType;
            moduleFileImg.text = FileManager.fm.dataSet.courseModule[mli.ModuleID].CourseModuleImage;
            moduleMobileFileImg.text = FileManager.fm.dataSet.courseModule[mli.ModuleID].CourseModuleMobileImage;
            moduleType.RefreshShownValue();
        }
        else
        {
            moduleDesc.text = ""; moduleName.text = "";
            moduleFileImg.text = ""; moduleMobileFileImg.text = "";
            moduleType.value = 0;
            moduleType.RefreshShownValue();
        }

        // Seeding the pending path from the loaded text means saving without touching the images
        // keeps the existing path.
        if (moduleFileImg.text == "")
        {
            tModuleImgPath = "";
            selectImgButton.SetActive(true);
            clearImgButton.SetActive(false);
        }
        else
        {
            tModuleImgPath = moduleFileImg.text;
            selectImgButton.SetActive(false);
            clearImgButton.SetActive(true);
        }

        if (moduleMobileFileImg.text == "")
        {
            tModuleMobileImgPath = "";
            selectMobileImgButton.SetActive(true);
            clearMobileImgButton.SetActive(false);
        }
        else
        {
            tModuleMobileImgPath = moduleMobileFileImg.text;
            selectMobileImgButton.SetActive(false);
            clearMobileImgButton.SetActive(true);
        }

        
    }

    public void SaveForm()
    {
        // An empty pending name or description leaves the stored value unchanged, so these cannot
        // be cleared through the form.
        if (tModuleName != "")
        {
            mli.ModuleName = tModuleName;
            FileManager.fm.dataSet.courseModule[mli.ModuleID].CourseModuleName = tModuleName;
        }


        if (tModuleDesc != "")
        {
            mli.ModuleDescription = tModuleDesc;
            FileManager.fm.dataSet.courseModule[mli.ModuleID].CourseModuleDescription = tModuleDesc;
        }

        // Unlike the name, an empty image path clears the stored path; mli.ModuleImage is assigned
        // only when a path is set.
        if (tModuleImgPath != "")
        {
            mli.ModuleImage = getImg(tModuleImgPath);
            FileManager.fm.dataSet.courseModule[mli.ModuleID].CourseModuleImage = tModuleImgPath;
        }
        else
        {
            FileManager.fm.dataSet.courseModule[mli.ModuleID].CourseModuleImage = "";
        }

        if (tModuleMobileImgPath != "")
        {
            mli.ModuleMobileImage = getImg(tModuleMobileImgPath);
            FileManager.fm.dataSet.courseModule[mli.ModuleID].CourseModuleMobileImage = tModuleMobileImgPath;
        }
        else
        {
            FileManager.fm.dataSet.courseModule[mli.ModuleID].CourseModuleMobileImage = "";
        }

        // The type is always written, from tModuleType, which only UpdateModuleType sets.
        mli.ModuleType = tModuleType;

        FileManager.fm.dataSet.courseModule[mli.ModuleID].ModuleType = tModuleType;

        // The list item is re-initialised before selection stops and before Activity is called.
        UpdateModuleItem();
        CancelForm();
        FileManager.fm.Activity();
    }

    public void CancelForm()
    {
        FileManager.fm.gameObject.GetComponent<ModuleController>().StopSelection();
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
        // Replaces the pending path with typed text, overriding any path chosen by SelectImage.
        tModuleImgPath = txt;
    }

    public void UpdateModuleType(int mID)
    {
        tModuleType = mID;
    }

    void UpdateModuleItem()
    {
        if(!canSendUpdate) { return; }

        mli.Init();
    }

    Texture2D getImg(string imgPath)
    {
        return FileManager.fm.GetImageFromPath(imgPath);
    }

    public void SelectMobileImage()
    {
        // Stores whatever OpenImagePath returns and switches to the clear button regardless of the
        // result.
        tModuleMobileImgPath = FileManager.fm.OpenImagePath();

        selectMobileImgButton.SetActive(false);
        clearMobileImgButton.SetActive(true);

        moduleMobileFileImg.text = tModuleMobileImgPath;
    }

    public void ClearMobileImage()
    {
        tModuleMobileImgPath = "";
        selectMobileImgButton.SetActive(true);
        clearMobileImgButton.SetActive(false);
        moduleMobileFileImg.text = "";
    }

    public void SelectImage()
    {
        tModuleImgPath = FileManager.fm.OpenImagePath();

        selectImgButton.SetActive(false);
        clearImgButton.SetActive(true);

        moduleFileImg.text = tModuleImgPath;
    }

    public void ClearImage()
    {
        // Clearing only resets the pending path; the stored path is emptied when SaveForm runs.
        tModuleImgPath = "";
        selectImgButton.SetActive(true);
        clearImgButton.SetActive(false);
        moduleFileImg.text = "";
    }
}
