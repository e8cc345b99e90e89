using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Image element on a slide. Its texture, tint and aspect lock are loaded from the course data for
/// this element's module, slide, event node and element indices.
/// </summary>
public class SlideImageElement : SlideElement
{
    [HeaderAttribute("Image Specific Settings")]
    public RawImage imgContainer;

    private bool pausedPlayback;

    private void Awake()
    {
        this.elementType = ElementType.IMAGE;
    }

    /// <summary>
    /// Every index in the chain must be valid for the current data set, or indexing throws.
    /// </summary>
    private CourseSlideElementImage GetImageData()
    {
        return FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementImage;
    }

    public override void SetElementData()
    {
        base.SetElementData();
        CourseSlideElementImage image = GetImageData();

        this.imgContainer.texture = FileManager.fm.GetImageFromPath(image.imgLocation);
        this.imgContainer.color = new Color(image.colorR, image.colorG, image.colorB, image.colorA);
        this.isAspectLocked = image.isAspectLocked;

        if (!FileManager.fm.isEditorMode)
        {
            // in playback only an interactive image takes the pointer
            this.imgContainer.raycastTarget = image.interatableType != 0 || image.pauseOnElement;
            if (image.pauseOnElement && PlayBack_Engine.p.isPlaying)
            {
                // Only the element that paused playback resumes it, so a click on any other image
                // leaves playback paused.
                pausedPlayback = true;
                PlayBack_Engine.p.PausePlaybackFromInteraction();
            }
        }
    }

    // Playback: interaction type 1 opens the element's URL on mouse down; an element that paused the slide resumes it.
    public override void OnPointerDown(PointerEventData data)
    {
        // In the editor a pointer down goes to the base element handling and never opens a URL.
        if (FileManager.fm.isEditorMode)
        {
            base.OnPointerDown(data);
            return;
        }

        CourseSlideElementImage image = GetImageData();
        if (image.interatableType == 1 && image.customURL != "")
        {
            Application.OpenURL(image.customURL);
        }
        if (pausedPlayback)
        {
            pausedPlayback = false;
            PlayBack_Engine.p.ResumePlaybackFromInteraction();
        }
    }
}
