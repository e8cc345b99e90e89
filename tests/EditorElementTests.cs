// The authoring tool's slide canvas (E9), element list (E10) and element inspector (E11), on the first slide of a copy
// of the sample course, and the rules they rest on: aspect-locked resizing, mirroring, anchor presets.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorElementTests
{
    /// <summary>
    /// The "#1" suffix picks the second object of that name in the scene, counting from zero. These
    /// paths therefore reach the text or image element a test adds after the slide's own text and
    /// image, while the slide's originals are reached by the plain name.
    /// </summary>
    const string TextEl = "Elements/TextElement(Clone)#1", ImageEl = "Elements/ImageElement(Clone)#1";
    /// <summary>
    /// These are prefixes of the element inspector's text, rect and image sections. Each test
    /// appends a control name to one of them, as in Text + "Bullets" or Rect + "PosX".
    /// </summary>
    const string Text = "ElementInspector/Content/Text/", Rect = "ElementInspector/Content/Rect/", Image = "ElementInspector/Content/Image/";

    /// <summary>The first slide's first keyframe in the timeline, with a new element of the type (0 text, 1 image)
    /// selected on the canvas: its data (element 2, after the slide's text and image).</summary>
    static CourseSlideElement NewElement(int type)
    {
        EditorCourse.Open();
        CourseModuleSlide slide = EditorCourse.Slide(0, 0);
        string e = type == 0 ? TextEl : ImageEl;
        // AddNewElement takes 0 for text and 1 for image, the same number the element's data later
        // holds as _ElementType. Pressing and releasing on the new element selects it, so the
        // inspector shows its fields for the edits the tests make next.
        TestScene.Do("call SlideElementsController.AddNewElement " + type, "pointer down " + e, "pointer up " + e);
        return slide.CourseSlideEventNode[0].courseSlideElement[2];
    }

    /// <summary>
    /// Reads a component from the live canvas object, so a test can check that an edit reached the
    /// displayed element as well as the course data.
    /// </summary>
    static T OnCanvas<T>(string element) where T : Component { return Player.Resolve(element).GetComponent<T>(); }

    /// <summary>
    /// The list is read afresh from the file manager's data set on every call. Counts taken after a
    /// paste, a duplicate or a delete therefore reflect the list as it stands at that moment.
    /// </summary>
    static List<CourseSlideElement> Elements() { return FileManager.fm.dataSet.courseModule[0].ModuleSlides[0].CourseSlideEventNode[0].courseSlideElement; }

    [Fact]
    public void E9_TextTypedBoldNudgedSnappedAndCopied()
    {
        CourseSlideElement text = NewElement(0);
        Player.Run(0.35);
        // The press and release pair is kept as one ';'-separated string, so it can be sent once
        // for a single click or twice, after splitting, for a double click.
        string click = "pointer down " + TextEl + ";pointer up " + TextEl;
        TestScene.Do((click + ";" + click).Split(';'));                                      // a double click: editing, all selected
        // The type command sets the field's whole contents. Ctrl+A then selects all of it and
        // Ctrl+B wraps the selection in bold tags, giving "<b>Hello world</b>". Escape ends
        // editing before the element is nudged.
        TestScene.Do("type " + TextEl + "/textInputContainer Hello world", "key LeftControl A", "key LeftControl B", "key Escape");
        Player.Run(0.35);
        TestScene.Do(click.Split(';'));
        // The expected (2, 1) is two presses right and one press up, one unit each, from where the
        // new element was placed. Up counts as positive Y, both in the data and in the
        // RectTransform's anchored position.
        TestScene.Do("key RightArrow", "key RightArrow", "key UpArrow");
        Assert.Equal("<b>Hello world</b>", text.courseSlideElementText.textString);
        Assert.Equal((2f, 1f), (text.courseSlideRectData.PosX, text.courseSlideRectData.PosY));
        Assert.Equal(new Vector2(2, 1), OnCanvas<RectTransform>(TextEl).anchoredPosition);

        // dragged with snapping on near the slide's top edge and centre line: its top and its centre (375 from its left
        // edge: 750 wide at half scale) land on them
        Player.Run(0.35);
        TestScene.Do("call NavigationController._Edit 7", "pointer drag " + TextEl + " 580 -3");
        // Worked through: the drag alone would leave the element near 2 + 580 = 582 and 1 - 3 =
        // -2. Snapping moves its top to 0 and its left edge to 585, since 585 + 375 = 960, the
        // middle of the 1920-wide slide.
        Assert.Equal((585f, 0f), (text.courseSlideRectData.PosX, text.courseSlideRectData.PosY));

        // The pasted copy is appended after the three existing elements and gets the next ID, 3,
        // so element IDs keep matching list positions.
        TestScene.Do("key LeftControl C", "key LeftControl V");
        Assert.Equal(4, Elements().Count);
        Assert.Equal("<b>Hello world</b>", Elements()[3].courseSlideElementText.textString);
        Assert.Equal(new[] { 0, 1, 2, 3 }, Elements().Select(e => e._ElementID));
        // Ctrl+A selects all four elements and Ctrl+D duplicates each one, doubling the list to 8.
        // The canvas container must then hold the same 8 children, which shows the duplicates were
        // built on the canvas too.
        TestScene.Do("key LeftControl A", "key LeftControl D");
        Assert.Equal(8, Elements().Count);
        Assert.Equal(8, FileManager.fm.GetComponent<SlideElementsController>().scc.GetElementContainer().childCount);
        // Selecting all and deleting empties the keyframe's element list, an empty case the editor
        // must handle without logging errors.
        TestScene.Do("key LeftControl A", "key Delete");
        Assert.Empty(Elements());
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Text_StyleWithoutSelectionTakesTheNextTypedTextAndBullets()
    {
        CourseSlideElement text = NewElement(0);
        Player.Run(0.35);
        TestScene.Do("pointer down " + TextEl, "pointer up " + TextEl, "pointer down " + TextEl, "pointer up " + TextEl,
            "type " + TextEl + "/textInputContainer Hello", "key LeftControl I", "type " + TextEl + "/textInputContainer Hello!");
        Assert.Equal("Hello<i>!</i>", text.courseSlideElementText.textString);
        // Turning bullets on prefixes the stored text with "• " and sets isBulletMode. The canvas
        // text field must show the same string.
        TestScene.Do("click " + Text + "Bullets");
        Assert.Equal(("• Hello<i>!</i>", true), (text.courseSlideElementText.textString, text.courseSlideElementText.isBulletMode));
        Assert.Equal("• Hello<i>!</i>", OnCanvas<SlideTextElement>(TextEl).textInputContainer.textComponent.text);
        TestScene.Do("key Escape");
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E9_BulletLineBreakAndEmptiedText()
    {
        CourseSlideElement text = NewElement(0);
        Player.Run(0.35);
        // With bullets on, the typed text holds an empty line where Enter was pressed. The editor
        // fills that line with a bullet, so the stored text has three bulleted lines, the middle
        // one being "• " with nothing after it.
        TestScene.Do("pointer down " + TextEl, "pointer up " + TextEl, "pointer down " + TextEl, "pointer up " + TextEl,
            "click " + Text + "Bullets", "type " + TextEl + "/textInputContainer • one\n\n• two");     // Enter at the end of the first line
        Assert.Equal("• one\n• \n• two", text.courseSlideElementText.textString);
        // An empty type command empties the text. The element list's third row, the new element's,
        // then shows an empty name, so the row's name follows the text and an empty text must not
        // break it.
        TestScene.Do("type " + TextEl + "/textInputContainer ");
        Assert.Equal("", text.courseSlideElementText.textString);
        Assert.Equal("", EditorCourse.Text("SlideElementItem(Clone)#2/element_name"));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E10_ElementListAddsSelectsRenamesLocksAndReorders()
    {
        TestScene.Build("editor");                                                            // a new course: no slide, nothing to add to
        // _File 0 creates the new course. The wait lets the menus take _Window 4, the element
        // list, whose Add Text button stays disabled while no slide is open.
        TestScene.Do("call NavigationController._File 0");
        Player.Run(0.35);
        TestScene.Do("call NavigationController._Window 4");
        Assert.False(Player.Resolve("SlideElements/AddText").GetComponent<Button>().interactable);
        Assert.Empty(Player.Errors);

        EditorCourse.Open();
        EditorCourse.Slide(0, 0);
        Player.Run(0.35);
        // Add Image appends an image as element 2, named after its index. Clicking its row in the
        // list selects it on the canvas and fills the inspector's name field.
        TestScene.Do("call NavigationController._Window 4", "click SlideElements/AddImage", "click SlideElementItem(Clone)#2");
        Assert.Equal((1, "New Image Element 2"), (Elements()[2]._ElementType, Elements()[2]._ElementName));
        Assert.True(OnCanvas<SlideImageElement>(ImageEl).isSelected);
        Assert.Equal("New Image Element 2", Player.Resolve("ElementInspector/ElementName").GetComponent<InputField>().text);

        // Typing in the inspector renames the element both in the data and in its list row. The
        // row's lock button sets isLocked.
        TestScene.Do("type ElementInspector/ElementName Warning sign", "click SlideElementItem(Clone)#2/LockButton");
        Assert.Equal("Warning sign", Elements()[2]._ElementName);
        Assert.Equal("Warning sign", EditorCourse.Text("SlideElementItem(Clone)#2/element_name"));
        Assert.True(Elements()[2].isLocked);
        // The slide's own image is clicked first, moving the selection away from the new image. A
        // press on the locked image must then not select it again.
        TestScene.Do("pointer down Elements/ImageElement(Clone)", "pointer up Elements/ImageElement(Clone)", "pointer down " + ImageEl);
        Assert.False(OnCanvas<SlideImageElement>(ImageEl).isSelected);                    // a locked element is not picked on the canvas

        // Dragging the row 100 units up moves it above the slide's image row. The reorder reaches
        // the data within a second, and after one more frame the list's rows show the same order.
        TestScene.Do("pointer up " + ImageEl, "pointer drag SlideElementItem(Clone)#2 0 100");   // one row up
        Assert.True(TestScene.RunUntil(() => Elements()[1]._ElementName == "Warning sign", 1));
        // Element 2 now sits between the slide's text and image, so the order reads Text 0,
        // Warning sign, Image 1.
        Assert.Equal(new[] { "Text 0", "Warning sign", "Image 1" }, Elements().Select(e => e._ElementName));
        Player.Frame();
        Assert.Equal(new[] { "Text 0", "Warning sign", "Image 1" }, Player.Resolve("ElementList/Viewport/Content").GetComponentsInChildren<SlideElementItem>().Select(i => i.ElementName));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E10_CourseClosedWithAnElementSelected()
    {
        EditorCourse.Open();
        EditorCourse.Slide(0, 0);
        // Selecting the slide's text first makes the close run while an element is still selected.
        // After _File 4 the Save button must be disabled and no error logged.
        TestScene.Do("pointer down Elements/TextElement(Clone)", "pointer up Elements/TextElement(Clone)");
        Player.Run(0.35);
        TestScene.Do("call NavigationController._File 4");
        Assert.False(Player.Resolve("EditorUI/Toolbar/Save").GetComponent<Button>().interactable);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E11_InspectorEditsReachDataAndCanvas()
    {
        CourseSlideElement element = NewElement(0);
        string dir = TestScene.Dir;
        CourseSlideElementText text = element.courseSlideElementText;
        TMP_Text shown = OnCanvas<SlideTextElement>(TextEl).textInputContainer.textComponent;
        // Font weight 1 is stored as 1 and shown on the canvas text as bold.
        TestScene.Do("set " + Text + "FontWeight 1");
        Assert.Equal((1, FontWeight.Bold), (text.fontWeight, shown.fontWeight));
        // One batch of inspector edits, decoded by the expected values below. Font family 1 shows
        // as the LiberationSerif SDF font. The center and bottom buttons store alignmentX 1 and
        // alignmentY 2 and show as TMP's Bottom alignment. Overflow 1 turns on the element's text
        // mask. Best fit with a minimum of 12 takes the typed size 48 as its maximum. The picker's
        // #FF0000 is stored and shown as Color.red.
        TestScene.Do("set " + Text + "FontFamily 1", "type " + Text + "TextValue Typed here", "type " + Text + "FontSize 48",
            "click " + Text + "b_font_align_center", "click " + Text + "b_font_align_bottom", "set " + Text + "Overflow 1",
            "set " + Text + "BestFit on", "type " + Text + "BestFitSizes/BestFitMin 12",
            "click " + Text + "TextColor", "set ElementInspector/ColorPicker #FF0000", "click ElementInspector/ColorPicker/Close");
        Assert.Equal((1, "Typed here", 48, 1, 2, 1), (text.fontIndex, text.textString, text.fontSize, text.alignmentX, text.alignmentY, text.textOverflow));
        Assert.Equal((true, 12, 48), (text.bestFit, text.bestFitMin, text.bestFitMax));
        Assert.Equal(Color.red, new Color(text.colorR, text.colorG, text.colorB, text.colorA));
        Assert.Equal(("LiberationSerif SDF", "Typed here", 48f, TextAlignmentOptions.Bottom), (shown.font.name, shown.text, shown.fontSize, shown.alignment));
        Assert.True(OnCanvas<SlideTextElement>(TextEl).textMask.enabled && shown.enableAutoSizing && shown.fontSizeMin == 12);
        Assert.Equal(Color.red, shown.color);
        // Clicking the slide's own text reloads the inspector with that element's values, so the
        // overflow dropdown goes back to 0.
        TestScene.Do("pointer down Elements/TextElement(Clone)", "pointer up Elements/TextElement(Clone)");
        Assert.Equal(0, Player.Resolve(Text + "Overflow").GetComponent<Dropdown>().value);          // the slide's first text: not masked
        TestScene.Do("pointer down " + TextEl, "pointer up " + TextEl);
        // With the new text selected again, PosX and ScaleY typed into the rect section change
        // both the data and the RectTransform's anchored position and local scale.
        TestScene.Do("type " + Rect + "PosX 40", "type " + Rect + "ScaleY 2");
        Assert.Equal((40f, 2f), (element.courseSlideRectData.PosX, element.courseSlideRectData.ScaleY));
        Assert.Equal((40f, 2f), (OnCanvas<RectTransform>(TextEl).anchoredPosition.x, OnCanvas<RectTransform>(TextEl).localScale.y));
        // Dragging a numeric field's label changes its value. Here a 100-unit drag to the right
        // moves PosX from 40 to 45, a step of 5.
        TestScene.Do("pointer drag " + Rect + "PosX/Label 100 0");                              // the field's label dragged right
        Assert.Equal((45f, 45f), (element.courseSlideRectData.PosX, OnCanvas<RectTransform>(TextEl).anchoredPosition.x));

        // an image element: its picture and size, its interaction
        TestScene.Do("call SlideElementsController.AddNewElement 1", "pointer down " + ImageEl, "pointer up " + ImageEl);
        // The image added while the new text exists becomes element 3, after the slide's text, the
        // slide's image and the new text.
        CourseSlideElementImage image = Elements()[3].courseSlideElementImage;
        // The answer is queued before the click, so the file picker that LoadImage opens finds it.
        Player.Enqueue("pick " + dir + "/course/images/sign.png");
        TestScene.Do("click " + Image + "LoadImage", "click " + Image + "SourceSize", "set ElementInspector/Content/Interaction/Type 1",
            "type ElementInspector/Content/Interaction/CustomURL/URL https://example.org/hazards", "click ElementInspector/Content/Interaction/PausePlayback");
        // The picked file inside the course folder is stored by its path relative to that folder.
        // SourceSize sets Width and Height to the picture's own 120 × 120 pixels, and the
        // source-width label shows 120.
        Assert.Equal("/images/sign.png", image.imgLocation);
        Assert.Equal(120, OnCanvas<RawImage>(ImageEl).texture.width);
        Assert.Equal((120f, 120f), (Elements()[3].courseSlideRectData.Width, Elements()[3].courseSlideRectData.Height));
        Assert.Equal(new Vector2(120, 120), OnCanvas<RectTransform>(ImageEl).sizeDelta);
        Assert.Equal((1, "https://example.org/hazards", true), (image.interatableType, image.customURL, image.pauseOnElement));
        Assert.Equal("Source Width: 120", EditorCourse.Text(Image + "imageSrcWidth"));
        // Resetting the undo history first means a true CanUndo afterwards can only come from the
        // colour change. That shows the colour picker records an undoable edit.
        TestScene.Do("call FileManager.ResetUndoRedo", "click " + Image + "ImageColor", "set ElementInspector/ColorPicker #00FF00", "click ElementInspector/ColorPicker/Close");
        Assert.Equal(Color.green, new Color(image.colorR, image.colorG, image.colorB, image.colorA));
        Assert.Equal(Color.green, OnCanvas<RawImage>(ImageEl).color);
        Assert.True(FileManager.fm.CanUndo());                                     // the new colour is an edit of the course
        // Clearing the picture empties its stored location and removes the canvas texture.
        TestScene.Do("click " + Image + "ClearImage");
        Assert.Equal("", image.imgLocation);
        Assert.Null(OnCanvas<RawImage>(ImageEl).texture);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Inspector_AspectLockedResizeAndMirror()
    {
        CourseSlideElementRectData rect = NewElement(0).courseSlideRectData;      // 1500 x 200 at half scale
        // Worked through with the lock on: a width of 1500 set to 750 halves it, so the height of
        // 200 becomes 100. Then a height of 100 set to 300 triples it, so the width of 750 becomes
        // 2250. The 7.5 : 1 ratio holds throughout.
        TestScene.Do("set " + Rect + "AspectLock on", "type " + Rect + "Width 750");
        Assert.Equal((750f, 100f), (rect.Width, rect.Height));
        Assert.Equal(new Vector2(750, 100), OnCanvas<RectTransform>(TextEl).sizeDelta);
        TestScene.Do("type " + Rect + "Height 300");
        Assert.Equal((2250f, 300f), (rect.Width, rect.Height));
        // The lock is kept in the element's image data even for a text element, which is where the
        // assertion reads it.
        Assert.True(Elements()[2].courseSlideElementImage.isAspectLocked);

        TestScene.Do("click " + Rect + "MirrorX");                                 // flipped in place: the left edge moves by its width
        // Worked through: ScaleX goes from 0.5 to -0.5, and PosX moves by the scaled width, 2250 ×
        // 0.5 = 1125. The PosX field must show the same value.
        Assert.Equal((-0.5f, 1125f), (rect.ScaleX, rect.PosX));
        Assert.Equal(new Vector3(-0.5f, 0.5f, 0), OnCanvas<RectTransform>(TextEl).localScale);
        Assert.Equal("1125", Player.Resolve(Rect + "PosX").GetComponent<InputField>().text);

        Player.Run(0.35);
        // Selecting element 0 through the list must refresh the aspect-lock toggle from that
        // element's own data, so the lock does not carry over to it.
        TestScene.Do("call NavigationController._Window 4", "click SlideElementItem(Clone)#0");   // another element, not locked
        Assert.False(Player.Resolve(Rect + "AspectLock").GetComponent<Toggle>().isOn);
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void Inspector_AnchorPresetsAndFullScreen()
    {
        CourseSlideElement element = NewElement(1);
        CourseSlideElementRectData rect = element.courseSlideRectData;
        // Preset 8 sets both anchors and the pivot to (1, 0) and resets PosX from the typed 40 to
        // 0, so the element sits exactly at that anchor point. The rect section's icon changes to
        // the sprite named for the preset.
        TestScene.Do("type " + Rect + "PosX 40", "click " + Rect + "AnchorPreset", "click " + Rect + "AnchorPresets/Preset 8");
        Assert.Equal((1f, 0f, 1f, 0f, 1f, 0f, 0f), (rect.anchorMinX, rect.anchorMinY, rect.anchorMaxX, rect.anchorMaxY, rect.pivotX, rect.pivotY, rect.PosX));
        RectTransform rt = OnCanvas<RectTransform>(ImageEl);
        Assert.Equal((new Vector2(1, 0), new Vector2(1, 0), Vector2.zero), (rt.anchorMin, rt.pivot, rt.anchoredPosition));
        Assert.Equal("anchor 8", Player.Resolve("SlideElementInspector.SelectedRectPositionIcon").GetComponent<UnityEngine.UI.Image>().sprite.name);

        Player.Enqueue("pick " + TestScene.Dir + "/course/images/sign.png");
        // Full screen stretches the anchors from 0 to 1 on both axes, with Width and Height of 0
        // meaning no offset from that span. The RectTransform's rect therefore takes the slide's
        // whole 1920 × 1080.
        TestScene.Do("click " + Image + "LoadImage", "click " + Image + "FullScreen");   // stretched over the whole slide
        Assert.Equal((0f, 0f, 1f, 1f, 0f, 0f), (rect.anchorMinX, rect.anchorMinY, rect.anchorMaxX, rect.anchorMaxY, rect.Width, rect.Height));
        Assert.Equal(new Vector2(1920, 1080), rt.rect.size);
        Assert.Empty(Player.Errors);
    }
}
