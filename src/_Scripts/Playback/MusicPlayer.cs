/*
 * Plays one audio file through the Windows MCI command-string interface, and every command uses
 * the fixed alias MediaFile, so one instance handles one open file at a time. Open must run before
 * Play, Pause, Resume or Position have anything to act on. Close releases the alias and resets the
 * cached length, time and open flag. Every public method returns at once when the WebGL flag is
 * set, leaving the fields unchanged.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class MusicPlayer
{
    string Pcommand;
    public int audioLength;
    public float time;
    public bool isOpen;

    /// <summary>
    /// Native MCI entry point. Only status queries use the return buffer and its length; the other
    /// commands pass null and 0.
    /// </summary>
    [DllImport("winmm.dll", EntryPoint = "mciSendString")]
    static extern long mciSendString(
        string strCommand,
        System.Text.StringBuilder strReturn,
        int iReturnLength,
        int hwndCallback);

    public void Close()
    {
        if (FileManager.fm.UseWebGL == true)
            return;

        Pcommand = "close MediaFile";
        mciSendString(Pcommand, null, 0, 0);
        ClearMediaInfo();
    }

    public void Open(string sFileName)
    {
        if(FileManager.fm.UseWebGL == true)
            return;

        System.Text.StringBuilder lengthBuf = new System.Text.StringBuilder(32);
        Pcommand = "open \"" + sFileName + "\" type mpegvideo alias MediaFile";

        long error = mciSendString(Pcommand, null, 0, 0);
        mciSendString("status MediaFile length", lengthBuf, lengthBuf.Capacity, 0);
        int.TryParse(lengthBuf.ToString(), out audioLength);
        // TryParse leaves audioLength at 0 if the status reply is empty or not a number. The
        // integer division then drops the remainder, so a reply of 125400 becomes 125.
        audioLength = audioLength / 1000;

        // isOpen reflects only the result of the open command: zero gives true, and any other code
        // gives false.
        isOpen = (int)error == 0;
        Debug.Log("MUSIC IS OPEN");
    }

    public void Position()
    {
        if (FileManager.fm.UseWebGL == true)
            return;

        System.Text.StringBuilder positionBuf = new System.Text.StringBuilder(32);
        int position = 0;
        mciSendString("status MediaFile position", positionBuf, positionBuf.Capacity, 0);
        int.TryParse(positionBuf.ToString(), out position);
        // position / 1000 is integer division done before the value reaches the float, so a reply
        // of 2750 sets time to 2, not 2.75.
        time = position / 1000;
    }

    private void ClearMediaInfo()
    {
        audioLength = 0;
        time = 0;
        isOpen = false;
        Debug.Log("MUSIC IS CLOSED");
    }

    public void Play()
    {
        if (FileManager.fm.UseWebGL == true)
            return;

        Pcommand = "play MediaFile";
        mciSendString(Pcommand, null, 0, 0);
    }

    public void Pause()
    {
        if (FileManager.fm.UseWebGL == true)
            return;

        Pcommand = "pause MediaFile";
        mciSendString(Pcommand, null, 0, 0);
    }

    public void Resume()
    {
        if (FileManager.fm.UseWebGL == true)
            return;

        Pcommand = "resume MediaFile";
        mciSendString(Pcommand, null, 0, 0);
    }

    
}
