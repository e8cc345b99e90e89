/*
 * In WebGL builds, the backquote key toggles a debug panel that shows the text from the file
 * manager's xcWebGL.ShowKeys() call.
 */
using UnityEngine;
using UnityEngine.UI;

public class displayMemoryCache : MonoBehaviour
{
    public Text txtMemoryCache;
    public GameObject memoryDisplay;

    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        if (FileManager.fm.UseWebGL)
        {
            if (Input.GetKeyDown(KeyCode.BackQuote))
            {
                memoryDisplay.SetActive(!memoryDisplay.activeSelf);
            }

            // The text is rebuilt every frame while the panel is visible, so no separate refresh
            // is needed.
            if (memoryDisplay.activeSelf)
            {
                txtMemoryCache.text = FileManager.fm.xcWebGL.ShowKeys();
            }



        }
    }
}
