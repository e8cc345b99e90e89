/*
 * Fills an inspector panel from the slide that SlideController has selected in its current module,
 * or shows a warning when none is selected. GetSlideType names the slide by the first rule that
 * matches.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlidePropertiesInspector : MonoBehaviour
{
    [Header("Slide Properties")]
    [SerializeField] private GameObject viewContent;
    [SerializeField] private GameObject noSlideWarning;
    [SerializeField] private Text slideName, slideNumber, slideType, slideDuration, slideNodes, slideAudio, slideVideo;

    // Shows the properties of the slide selected in the slide list.
    public void InitInspector()
    {
        SlideController sc = FileManager.fm.GetComponent<SlideController>();
        bool hasSlide = sc.hasSelectedSlide();
        viewContent.SetActive(hasSlide);
        noSlideWarning.SetActive(!hasSlide);
        // With no slide, the texts keep their old values; they are hidden along with viewContent.
        if (!hasSlide) { return; }

        CourseModule module = FileManager.fm.dataSet.courseModule[sc.currentModuleIndex];
        CourseModuleSlide slide = module.ModuleSlides[sc.SelectedID];

        slideName.text = slide.SlideName;
        // Example: SelectedID 0 in a module of 4 slides shows "Slide 1 of 4".
        slideNumber.text = "Slide " + (sc.SelectedID + 1) + " of " + module.ModuleSlides.Count;
        slideType.text = GetSlideType(slide);
        // The duration is cut to whole seconds first: 95.9 gives 95, shown as "1:35 min".
        slideDuration.text = string.Format("{0}:{1:00}", (int)slide.SlideDuration / 60, (int)slide.SlideDuration % 60) + " min";
        slideNodes.text = slide.CourseSlideEventNode.Count + " Event Nodes";
        slideAudio.text = slide.SlideAudioClipString != "" ? slide.SlideAudioClipString : "No Audio File";
        slideVideo.text = slide.SlideVideoClipString != "" ? slide.SlideVideoClipString : "No Video File";
    }

    // The kind of slide the player makes of it, tested in the player's order (PlayBack_Engine.LoadNewSlideActions).
    string GetSlideType(CourseModuleSlide slide)
    {
        foreach (CourseModuleSlideBundleData b in slide.courseModuleSlideBundleData)
        {
            // A bundle entry counts only when both its bundle and asset names are set; one such
            // entry wins over every later rule.
            if (b.SlideBundleString != "" && b.SlideBundleAssetNameString != "") { return "Asset Bundle"; }
        }
        if (slide.courseModuleSlideTestSettings.isTestQuestion) { return "Review Question"; }
        // A slide flagged both as test question and final test is named Review Question, since
        // that check comes first; isPreTest matters only for final tests.
        if (slide.courseModuleSlideTestSettings.isFinalTest) { return slide.courseModuleSlideTestSettings.isPreTest ? "Final Test (Pre-Test)" : "Final Test"; }
        if (slide.SlideAudioClipString != "") { return "Audio"; }
        if (slide.SlideVideoClipString != "") { return "Video"; }
        return "Timed";
    }
}
