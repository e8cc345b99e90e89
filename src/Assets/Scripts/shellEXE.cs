using UnityEngine;
using System.Diagnostics;

public class shellEXE
{

    public bool run(string runThis)
    {
        try
        {
            string x = Application.persistentDataPath + "/update/";
            var proc1 = new ProcessStartInfo();
            proc1.FileName = runThis;
            proc1.Arguments = "/update \"" + x +  "\"";
            Process.Start(proc1);

            return true;
        }
        catch
        {
            return false;
        }
    }
}
