using UnityEngine;
using UnityEngine.UI;

// Row of the playback slide index (PlaybackToolbarController.PopulateIndex)
public class IndexMenuItem : MonoBehaviour
{
    public Text slideNameText;
    public Button slideButton;

    [SerializeField] private int slideID;
    [SerializeField] private bool canResume;

    public void InitIndexItem(string slideName, int slideID, bool canResume)
    {
        this.slideID = slideID;
        this.canResume = canResume;

        slideNameText.text = slideName;
        slideButton.interactable = canResume;
    }

    // Jump to this slide, as PlaybackToolbarController.ContinueButton does for the first unfinished one
    public void BTN_LoadSlide()
    {
        if (!canResume)
        {
            return;
        }

        PlayBack_Engine.p.LoadNewSlide(slideID);
        PlayBack_Engine.p.tbc.ToggleIndexView(false);
    }
}
