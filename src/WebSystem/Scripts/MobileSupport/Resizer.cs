/*
 * Each frame on desktop builds, shows or hides a resolution warning depending on whether the main
 * camera's aspect lies between 1.3 and 2.1 inclusive. ResizeMe separately forces the window to
 * 16:9.
 */
using UnityEngine;

public class Resizer : MonoBehaviour
{
    private int lastWidth;
    private int lastHeight;

    bool resolutionOK;

    void Update()
    {
        if (FileManager.fm.mobileBuild)
        {
            return;
        }

        // For example, 1920x1080 gives about 1.78 and hides the warning.
        if (Camera.main.aspect >= 1.3f && Camera.main.aspect <= 2.1f)
        {
            resolutionOK = true;
        }
        else
        {
            resolutionOK = false;
        }

        UpdateWarning();
    }

    void UpdateWarning()
    {
        if (resolutionOK)
        {
            FileManager.fm.ResolutionWarningView.SetActive(false);
        }
        else
        {
            FileManager.fm.ResolutionWarningView.SetActive(true);
        }
    }

    public void ResizeMe()
    {
        float deviceWidth = Screen.width;
        float deviceHeight = Screen.height;

        // A width change takes priority over a height change. With lastWidth starting at 0, the
        // first call takes this branch. For example, width 1280 gives height 720.
        if (lastWidth != deviceWidth)
        {
            float heightCalc = deviceWidth / 16 * 9;
            Screen.SetResolution((int)deviceWidth, (int)Mathf.Round(heightCalc), false);
        }
        else if (lastHeight != deviceHeight)
        {
            Screen.SetResolution((int)Mathf.Round(deviceHeight / 9 * 16), (int)deviceHeight, false);

        }

        // These are the sizes read before SetResolution.
        lastWidth = (int)deviceWidth;
        lastHeight = (int)deviceHeight;

    }
}
