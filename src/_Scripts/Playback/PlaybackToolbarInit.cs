/*
 * Activates the mobile or desktop playback toolbar on Awake and stores that toolbar's
 * PlaybackToolbarController in PlayBack_Engine.p.tbc for other code to use.
 */
using UnityEngine;

public class PlaybackToolbarInit : MonoBehaviour
{
    bool isMobile;

    void Awake()
    {
        // isMobile starts false, so a non-mobile build takes the desktop branch and leaves
        // PlayBack_Engine.p.isMobile unchanged.
        if (FileManager.fm.mobileBuild)
            PlayBack_Engine.p.isMobile = isMobile = true;

        if (isMobile)
        {
            PlayBack_Engine.p.toolbarMobile.SetActive(true);
            PlayBack_Engine.p.tbc = PlayBack_Engine.p.toolbarMobile.GetComponent<PlaybackToolbarController>();
        }
        else
        {
            PlayBack_Engine.p.toolbarDesktop.SetActive(true);
            PlayBack_Engine.p.tbc = PlayBack_Engine.p.toolbarDesktop.GetComponent<PlaybackToolbarController>();
        }
    }
}
