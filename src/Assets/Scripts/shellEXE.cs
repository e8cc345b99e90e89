/*
 * Starts the given executable with /update and the quoted update folder under the persistent data
 * path, returning false when starting it throws.
 */
using UnityEngine;
using System.Diagnostics;

public class shellEXE
{

    public bool run(string runThis)
    {
        try
        {
            string updateFolder = Application.persistentDataPath + "/update/";
            var startInfo = new ProcessStartInfo();
            startInfo.FileName = runThis;
            startInfo.Arguments = "/update \"" + updateFolder +  "\"";
            Process.Start(startInfo);

            return true;
        }
        catch
        {
            return false;
        }
    }
}
