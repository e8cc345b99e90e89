/*
 * Holds login and streaming preferences in memory and stores them as a SavedSettings object
 * through XMLSafeSave.XmlDataStorage at savePath. SetPath must be called first, because every
 * save, load, check and delete uses savePath. LoadAll fills the fields from the file and writes a
 * default file on first use. LoadLogin then pushes the stored credentials into the login form on
 * IBT_Engine.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour
{
    XMLSafeSave.XmlDataStorage<SavedSettings> storedSettings = new XMLSafeSave.XmlDataStorage<SavedSettings>();

    string savePath;

    string string_password;
    string string_username;

    bool savePassword;
    bool streamSetting;

    /////SAVING/////////
    public void SetPath(string path)
    {
        savePath = path;
    }

    public void SetStreamBool(bool streamingBool)
    {
        streamSetting = streamingBool;
    }

    public void SetSaveLogin(bool saveLogin)
    {
        savePassword = saveLogin;
    }
    public void PopulateVars(string username, string password)
    {
        Debug.Log("Populating Variables for Saving");
        string_username = username;
        string_password = password;
    }

    public bool GetStreamBool()
    {
        return streamSetting;
    }

    public bool GetSaveLogin()
    {
        return savePassword;
    }

    public void Save()
    {
        if (storedSettings != null)
        {
            SavedSettings savedVars = new SavedSettings(this.string_username, this.string_password, this.savePassword, this.streamSetting);
            storedSettings.Save(savedVars, savePath, true);
        }
    }

    /// <summary>
    /// Writes saveStream to the file without changing streamSetting, so a later parameterless Save
    /// writes the field's earlier value.
    /// </summary>
    public void Save(bool saveStream)
    {
        if (storedSettings != null)
        {
            SavedSettings savedVars = new SavedSettings(this.string_username, this.string_password, this.savePassword, saveStream);
            storedSettings.Save(savedVars, savePath, true);
        }
    }

    /// <summary>
    /// Writes the given credentials together with the current streamSetting, but leaves the
    /// in-memory username and password fields unchanged.
    /// </summary>
    public void Save(string username, string password, bool savelogin)
    {
        if (storedSettings != null)
        {
            SavedSettings savedVars = new SavedSettings(username, password, savelogin, this.streamSetting);
            storedSettings.Save(savedVars, savePath, true);
        }
    }

    /////LOADING/////////////
    public void LoadAll()
    {
        if (storedSettings != null)
        {
            // If the file is missing, a default SavedSettings (empty strings, both flags false) is
            // written, and LoadAll calls itself again to read it back.
            if (System.IO.File.Exists(savePath))
            {
                Debug.Log("Loading settings from file");
                SavedSettings savedVars = storedSettings.Load(savePath, true);
                string_username = savedVars.user_username;
                string_password = savedVars.user_password;
                streamSetting = savedVars.saveStreamSetting;
                savePassword = savedVars.savePasswordBool;
            }
            else
            {
                Debug.Log("Creating Settings file");
                SavedSettings savedVars = new SavedSettings();
                storedSettings.Save(savedVars, savePath, true);
                LoadAll();
            }
        }
    }

    public void LoadLogin()
    {
        if(storedSettings != null)
        {
            // Does nothing when the stored username is empty. A username without a password counts
            // as a bad import: the form is cleared and the streaming toggle is switched off.
            if(string_username != "")
            {
                if(string_password == "")
                {
                    Debug.Log("It didn't import right");
                    IBT_Engine.ibte.FillLoginInfo("", "");
                    IBT_Engine.ibte.streamingToggle.isOn = false;
                    return;
                }
                IBT_Engine.ibte.FillLoginInfo(string_username, string_password);
            }    
        }
    }

    /////CHECKING FOR SAVE INFO/////////////
    public bool HaveSettings()
    {
        if(System.IO.File.Exists(savePath))
        {
            return true;
        }
        return false;
    }

    public bool HaveLoginInfo()
    {
        // True only when the settings file exists and the stored username contains the hard-coded
        // domain string. LoadAll or PopulateVars must have set the username first.
        if(HaveSettings() && (string_username.Contains("@welvozo.org")))
        {
            return true;
        }
        return false;
    }

    public void DeleteInfo()
    {
        // Clears only the in-memory credentials; the file keeps them until the next save or
        // DeleteSettings.
        string_username = "";
        string_password = "";
    }

    /////DELETING/////////////
    public void DeleteSettings()
    {
        if(System.IO.File.Exists(savePath))
        {
            System.IO.File.Delete(savePath);
        }
    }



}

/// <summary>
/// Serialized shape of the settings file. The parameterless constructor supplies the defaults that
/// LoadAll writes for a new file.
/// </summary>
[System.Serializable]
public class SavedSettings
{
    public string user_username;
    public string user_password;
    public bool savePasswordBool;
    public bool saveStreamSetting;

    public SavedSettings()
    {
        this.user_username = "";
        this.user_password = "";
        this.savePasswordBool = false;
        this.saveStreamSetting = false;
    }

    public SavedSettings(string username, string password, bool savingPasswordSetting, bool saveStreamSetting)
    {
        this.user_username = username;
        this.user_password = password;
        this.savePasswordBool = savingPasswordSetting;
        this.saveStreamSetting = saveStreamSetting;
    }
}
