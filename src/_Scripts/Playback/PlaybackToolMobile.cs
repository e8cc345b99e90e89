/*
 * Slides a mobile panel in and out by firing show or hide triggers on its own Animator, with
 * isViewOpen recording which trigger was sent last. The CanvasGroup on btnObject can also be made
 * inert.
 */
using UnityEngine;

public class PlaybackToolMobile : MonoBehaviour
{
    public bool isViewOpen;
    public GameObject btnObject;


    public void ToggleView()
    {
        if (isViewOpen)
        {
            isViewOpen = false;
            ShowView(false);
        }
        else
        {
            isViewOpen = true;
            ShowView(true);
        }

    }

    public void ActivateInteraction(bool active)
    {
        btnObject.GetComponent<CanvasGroup>().interactable = active;
        btnObject.GetComponent<CanvasGroup>().blocksRaycasts = active;
    }

    void ShowView(bool show)
    {
        if (show)
        {
            GetComponent<Animator>().SetTrigger("show");
        }
        else
        {
            GetComponent<Animator>().SetTrigger("hide");
        }
    }

    public void HideView()
    {
        // A hide trigger fires only while the view is open, so repeated calls do not queue extra
        // triggers.
        if (isViewOpen)
        {
            ShowView(false);
            isViewOpen = false;
        }
    }
}
