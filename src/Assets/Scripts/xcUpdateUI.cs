/*
 * Runs an update prompt. Each time it becomes active it resets to the choice panel. Choosing 0
 * hides the whole prompt, while 1 swaps to the download panel, whose slider UpdateProgress then
 * moves.
 */
using UnityEngine;
using UnityEngine.UI;

public class xcUpdateUI : MonoBehaviour
{
    public RectTransform UpdateContainer;
    public RectTransform DownloadContainer;
    public Slider DownloadBar;
    public Text windowsVersionText;

    /// <summary>
    /// -1 means no choice has been made yet. It is reset in OnEnable and Start, so each opening
    /// starts fresh.
    /// </summary>
    public int UpdateSelection = -1;

    public void OnUpdateSelection(int selection)
    {
        UpdateSelection = selection;

        // Other values are still stored but change no panels.
        switch (selection)
        {
            case 0:
                gameObject.SetActive(false);
                break;

            case 1:
                UpdateContainer.gameObject.SetActive(false);
                DownloadContainer.gameObject.SetActive(true);
                break;
        }
    }

    public void SetWindowsVersion(string versionText)
    {
        windowsVersionText.text = versionText;
    }

    public void ShowDownloadUI(bool show)
    {
        if (show)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void UpdateProgress(float progress)
    {
        // Slider clamps the value to its own min and max range.
        DownloadBar.value = progress;
    }

    /// <summary>
    /// Runs each time the object goes from inactive to active, for example through
    /// ShowDownloadUI(true).
    /// </summary>
    void OnEnable()
    {
        UpdateSelection = -1;

        UpdateContainer.gameObject.SetActive(true);
        DownloadContainer.gameObject.SetActive(false);
    }

    void Start()
    {
        UpdateSelection = -1;
    }
}
