/*
 * Checks a remote version file at startup on non-WebGL builds. If the remote version is newer and
 * the user agrees, it downloads the update installer into the persistent update folder, launches
 * it through shellEXE and quits. CheckForUpdate runs these steps as a coroutine and records the
 * outcome in updateState. WatchUpdateState reads the shared www request and UpdatingStage each
 * frame to log the version-check progress and pass download progress to the UI. The UI's
 * UpdateSelection is the handoff: -1 waits, 0 cancels and 1 continues.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public  class UpdateData
{
    public string xc = "";
}

[Serializable]
public class VersionInfo
{
    public int      Major;
    public int      Minor;
    public int      Revison;

    /// <summary>
    /// Parses JSON with the fields Major, Minor and Revison; when parsing throws, a Major of -1
    /// marks the failure for the caller.
    /// </summary>
    public VersionInfo CreateFromJSON(string jsonString)
    {
        try
        {
            return JsonUtility.FromJson<VersionInfo>(jsonString);
        }
        catch
        {
            return new VersionInfo(){ Major = -1, Minor = 1, Revison = -1 };
        }
    }
}
public class xcUpdate : MonoBehaviour
{
    public int Major;
    public int Minor;
    public int Revison;

    private string internalStoragePath = "";
    private string updatePath = "";


    private WWW www;

    private int updateState;

    private const int c_State_Checking = 0;
    private const int c_State_Completed = 1;
    private const int c_State_UpdateRequired = 2;
    private const int c_State_UpdateStarted = 3;
    private const int c_State_UpdateCompleted = 4;
    private const int c_State_Error = 666;

    public  xcUpdateUI  xcUpdateUIManager;

    /// <summary>
    /// True while CheckForUpdate runs, and WatchUpdateState loops only while it is set;
    /// UpdatingStage 1 is the version check and 2 the installer download.
    /// </summary>
    private bool Updating = false;
    private int UpdatingStage;
    void Start()
    {
        if(FileManager.fm.UseWebGL == true)
        {
            return;
        }

        internalStoragePath = Application.persistentDataPath;
        updatePath = internalStoragePath + "/update/";
        if (!Directory.Exists(updatePath))
        {
            Directory.CreateDirectory(updatePath);
        }

        // Expects at least three dot-separated parts, e.g. "1.4.2" gives 1, 4 and 2; a non-numeric
        // part leaves that field 0 because TryParse fails.
        string[] parts = Application.version.Split('.');

        int.TryParse(parts[0], out Major);
        int.TryParse(parts[1], out Minor);
        int.TryParse(parts[2], out Revison);

        // Order matters: StartCoroutine runs CheckForUpdate up to its first yield, which sets
        // Updating to true, so WatchUpdateState finds it set. Started the other way round, its
        // loop would end at once.
        StartCoroutine(CheckForUpdate());
        StartCoroutine(WatchUpdateState());
    }

    IEnumerator WatchUpdateState()
    {
        while (Updating)
        {
            switch (UpdatingStage)
            {
                case 1:
                    Debug.Log("<color=lime>Checking Version: </color>" + www.progress.ToString());
                    break;

                case 2:
                    xcUpdateUIManager.UpdateProgress(www.progress);
                    break;
            }
            yield return null;
        }
        yield return null;
    }

    private IEnumerator CheckForUpdate()
    {
        Updating = true;
        updateState = c_State_Checking;

        yield return new WaitForEndOfFrame();

        Debug.Log("Check For Update");

        UpdatingStage = 1;
        www = new WWW("https://updates.example/myibt/downloads/version.json");

        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
            updateState = c_State_Error;
            Updating = false;
        }
        else
        {
            VersionInfo vi = new VersionInfo();
            string jsonString = System.Text.Encoding.ASCII.GetString(www.bytes, 0, www.bytes.Length);
            vi = vi.CreateFromJSON(jsonString);

            // Fields are compared from most significant to least: local 1.2.3 against remote 1.3.0
            // needs an update by Minor, while remote 1.1.9 does not, because its Minor is lower.
            if (vi.Major != -1)
            {
                if (vi.Major > Major)
                {
                    updateState = c_State_UpdateRequired;
                }
                else if (vi.Major == Major && vi.Minor > Minor)
                {
                    updateState = c_State_UpdateRequired;
                }
                else if (vi.Major == Major && vi.Minor == Minor && vi.Revison > Revison)
                {
                    updateState = c_State_UpdateRequired;
                }
                else
                {
                    updateState = c_State_Completed;
                }
            }
            else
            {
                updateState = c_State_Error;
            }
        }

        if (updateState == c_State_UpdateRequired)
        {
            xcUpdateUIManager.ShowDownloadUI(true);

            //Wait For Response...
            while (xcUpdateUIManager.UpdateSelection == -1)
            {
                yield return null;
            }

            switch (xcUpdateUIManager.UpdateSelection)
            {
                case 0:
                    xcUpdateUIManager.ShowDownloadUI(false);
                    updateState = c_State_Error;
                    break;

                case 1:
                    //Continue with Update...
                    updateState = c_State_UpdateRequired;
                    break;
            }
        }

        if (updateState == c_State_UpdateRequired)
        {
                    xcUpdateUIManager.SetWindowsVersion("Windows 32");
                    www = new WWW("https://updates.example/myibt/downloads/myibt_update_32.bin");
                    UpdatingStage = 2;
                yield return www;

                    if(www.error != null)
                    {
                        Debug.Log(www.error);
                        updateState = c_State_Error;
                    }
                    else
                    {
                        // A download under 10000 bytes is treated as failed and is not written.
                        if(www.bytes.Length < 10000)
                        {
                            Debug.Log(www.error);
                            updateState = c_State_Error;
                        }
                        else
                        {
                            File.WriteAllBytes(updatePath + "myibt_update.exe", www.bytes);
                        }
                    }

        }

        // Clearing Updating ends WatchUpdateState before the request is disposed below.
        Updating = false;

        // Still being UpdateRequired here means the installer was written. The application quits
        // only when the installer process starts; otherwise the download dialog is hidden.
        if (updateState == c_State_UpdateRequired)
        {
            www.Dispose();
            www = null;

            shellEXE shell = new shellEXE();
            if (shell.run(updatePath + "myibt_update.exe")){
                Application.Quit();
            } else
            {
                xcUpdateUIManager.ShowDownloadUI(false);
            }

            


        }
        else
        {
            // CLEAN UP! If we didn't need to trigger the update we don't need to hold onto this in memory.
            www.Dispose();
            www = null;
        }
    }

}
