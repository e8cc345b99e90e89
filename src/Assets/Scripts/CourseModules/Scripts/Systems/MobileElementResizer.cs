/*
 * On mobile builds, shrinks the element container by 0.15 on X and Y while it holds two or more
 * children on a screen narrower than 9:16, and restores it once fewer than two remain. Start
 * enables the video container's AspectRatioFitter only for mobile and records the screen ratio
 * once; Update polls every frame, and scaleChanged keeps shrink and restore paired.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileElementResizer : MonoBehaviour
{
    public GameObject elementContainer;
    public GameObject videoContainer;

    public bool scaleChanged;

    public int screenWidth;
    public int screenHeight;

    public float nativeAspectRatio;
    // Start is called before the first frame update
    void Start()
    {
        if (!FileManager.fm.mobileBuild)
        {
            videoContainer.GetComponent<AspectRatioFitter>().enabled = false;
        }
        else
        {
            videoContainer.GetComponent<AspectRatioFitter>().enabled = true;

            screenHeight = Screen.height;
            screenWidth = Screen.width;

            // Width over height, e.g. 1080x2400 gives 0.45, below 0.5625, so shrinking applies;
            // 1080x1920 gives exactly 0.5625 and does not.
            nativeAspectRatio = (float)Screen.width / (float)Screen.height;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (!FileManager.fm.mobileBuild)
            return;

        if (elementContainer != null)
        {
            // The scaleChanged check stops the offset being subtracted again on every later frame.
            if (elementContainer.transform.childCount >= 2 && nativeAspectRatio < 0.5625f && !scaleChanged)
            {
                SetObjectVideoInts();
                Debug.Log("Changes local scale");
            }
        }

        if (elementContainer != null)
        {
            if (elementContainer.transform.childCount < 2 && scaleChanged)
            {
                ReturnToPreviousScale();
                Debug.Log("Returning to previous scale");
            }
        }
    }

    public void SetObjectVideoInts()
    { 
        // Relative to the current scale, so 1 becomes 0.85; Z is left unchanged.
        elementContainer.transform.localScale = elementContainer.transform.localScale - new Vector3(0.15f, 0.15f, 0);
        scaleChanged = true;
    }

    public void ReturnToPreviousScale()
    {
        // Adds back the same 0.15 offset that SetObjectVideoInts removed.
        elementContainer.transform.localScale = elementContainer.transform.localScale + new Vector3(0.15f, 0.15f, 0);
        scaleChanged = false;
    }
}
