using UnityEngine;

// The editor's preview controls: the open course plays in the player view (panel 9) as a learner would see it.
public class EditorPlaybackControls : MonoBehaviour
{
    // Called by PlayBack_Engine.StopPlayback when the preview ends: stops the slide audio, music and video still playing.
    public void Stop()
    {
        // a course without a first slide never started anything (PlayBack_Engine.ErrorCheck)
        if (FileManager.fm.dataSet.courseModule.Count == 0 || FileManager.fm.dataSet.courseModule[0].ModuleSlides.Count == 0)
        {
            return;
        }

        // Stops the video, slide audio and music player, and resets the scrubber and clip times to
        // zero.
        PlayBack_Engine.p.StopPlaybackSources();
    }
}
