/*
 * Drives the slide editor's inspector panel for the one selected element. It copies that element's
 * saved text, image, interaction and rect values from FileManager.fm.dataSet into input fields,
 * dropdowns and toggles. The UI callbacks write each edit back into the same record and onto the
 * live scene object: its TextMeshPro text, RawImage or RectTransform. Every read and write walks
 * module currentModuleIndex, slide SelectedID, event node ActiveNodeID() and element
 * currentElementID afresh, so UpdateTempElement must store the selection before any setter runs.
 * InitInspector chooses between the content, a no-selection notice and a multiple-selection
 * notice. A shared color picker sends live changes to the text or the image color through two
 * flags, and Update closes the anchor-preset popup after a mouse press.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.ColorPicker;
using TMPro;

/// <summary>
/// Lives on the same GameObject as a SlideElementsController, which Start fetches into sec. The
/// inspector keeps no copy of element data, only the selection in the Temp Element Data fields and
/// a few flags for the picker and the anchor popup.
/// </summary>
public class SlideElementInspector : MonoBehaviour
{
    [Space(15)]
    [Header("Element Pointers")]
    [SerializeField]
    private InputField elementNameInput;
    /// <summary>
    /// ToggleInspectorContent turns on one of these three at a time, and the multiple-selection
    /// warning takes priority over the other two.
    /// </summary>
    [SerializeField]
    private GameObject viewContent, noElementWarning, multipleElementWarning;
    [SerializeField]
    private SlideCanvasController scc;
    /// <summary>
    /// Fetched in Start from this GameObject. InitInspector, InitRefresh and UpdateElementName go
    /// through it, so it is null until Start has run.
    /// </summary>
    private SlideElementsController sec;

    [Space(15)]
    [Header("Temp Element Data")]
    public int currentElementID;
    /// <summary>
    /// Scene object of the selection. SetNewTextValue returns early while it is null, and the
    /// aspect-lock, aspect-toggle and mirror code read its SlideElement component.
    /// </summary>
    public GameObject currentElementObj;
    /// <summary>
    /// Stored with the selection. Only TEXT and IMAGE change which panels UpdateTempElement shows.
    /// </summary>
    public ElementType currentElementType;


    /// <summary>
    /// UpdateTempElement shows only the text panel for TEXT elements, and the image and interaction
    /// panels together for IMAGE elements.
    /// </summary>
    [Space(15)]
    [Header("Inspector Panels")]
    [SerializeField]
    private GameObject textInspector, imageInspector, interactionInspector;





    [Space(15)]
    [Header("Color Picker Tool")]
    public ColorPickerControl colorPickerController;
    /// <summary>
    /// ColorPicker sets exactly one of these and CloseColorPicker clears both. They route each live
    /// picker change to the image color or the text color; with both false, changes go nowhere.
    /// </summary>
    private bool colorPickingText, colorPickingImage;
    /// <summary>
    /// The picker color when it was opened and when it was closed. CloseColorPicker compares them
    /// so that only a real change is reported through FileManager.fm.Activity().
    /// </summary>
    Color colorBeforePicking, colorAfterPicking;

    /// <summary>
    /// Both font dropdowns are filled lazily by UpdateInspectorText while they still hold a single
    /// option. Their selected indexes are saved as fontIndex and fontWeight.
    /// </summary>
    [Space(15)]
    [Header("Text Inspector Items")]
    [SerializeField]
    private Dropdown dd_fontFamily;
    [SerializeField]
    private Dropdown dd_fontWeight;
    [SerializeField]
    private Button b_boldTextBut;
    [SerializeField]
    private Button b_italcizeTextBut;
    [SerializeField]
    private Button b_bulletPointToggle;
    /// <summary>
    /// Swatch for the saved text color. ColorPicker seeds the picker from it, and
    /// UpdateInspectorText and UpdateTextColor keep it equal to the saved channels.
    /// </summary>
    [SerializeField]
    private Image text_color;
    /// <summary>
    /// A single picker object is shared by the text and image color buttons; ColorPicker flips its
    /// visibility on each call.
    /// </summary>
    [SerializeField]
    private GameObject colorPicker;
    [SerializeField]
    private InputField fontsize_input;
    [SerializeField]
    private InputField fontspacing_input;
    /// <summary>
    /// UpdateFontAlignmentX and UpdateFontAlignmentY make the button for the current alignment on
    /// each axis non-interactable, which marks the active choice.
    /// </summary>
    [SerializeField]
    private Button b_font_align_left, b_font_align_center, b_font_align_right, b_font_align_top, b_font_align_mid, b_font_align_bottom;
    [SerializeField]
    private Dropdown dd_text_overflow;
    /// <summary>
    /// Dimmed to 0.3 alpha and locked while best fit is off; ToggleBestFitContainer switches it.
    /// </summary>
    [SerializeField]
    private CanvasGroup bestfit_container;
    [SerializeField]
    private Toggle tog_font_best_fit;
    [SerializeField]
    private InputField font_best_fit_min;
    [SerializeField]
    private InputField font_best_fit_max;


    /// <summary>
    /// Text mirrors of courseSlideRectData. UpdateInspectorRect fills them, and the Update rect
    /// setters parse them back through GetFloatVal, where unparsable text becomes 0.
    /// </summary>
    [Space(15)]
    [Header("Rect Inspector Items")]
    [SerializeField]
    private InputField posX;
    [SerializeField]
    private InputField posY, width, height, minX, minY, maxX, maxY, pivotX, pivotY, scaleX, scaleY;
    /// <summary>
    /// Shows courseSlideElementImage.isAspectLocked for every element type, because
    /// UpdateInspectorRect reads it regardless of type.
    /// </summary>
    [SerializeField]
    private Toggle aspectToggle;

    [Space(15)]
    [Header("Image Inspector Items")]
    [SerializeField]
    private Image image_color;
    [SerializeField]
    private Text imageLocationFileStatus;
    [SerializeField]
    private Button imageLoadBtn;
    [SerializeField]
    private Button imageDeleteBtn;
    /// <summary>
    /// Groups for the source-size and full-screen actions. ToggleClearImageButton unlocks them only
    /// while an image location is stored, since SetImageSourceSize reads the texture's size.
    /// </summary>
    [SerializeField]
    private CanvasGroup imageSrcSize, imageSrcFS;
    [SerializeField]
    private Text imageSrcWidth, imageSrcHeight;

    [Space(15)]
    [Header("Rect Position Icons")]
    [SerializeField]
    private GameObject RectPositionHolder;
    /// <summary>
    /// Icon for the saved anchor preset, set by SetRectPositioning.
    /// </summary>
    [SerializeField]
    private Image SelectedRectPositionIcon;
    /// <summary>
    /// Indexed directly by the saved anchorID in SetRectPositioning, so it needs an entry for every
    /// anchorID in use. UpdateRectPositioning defines presets 0 to 15.
    /// </summary>
    [SerializeField]
    private Sprite[] RectSprites;

    [Space(15)]
    [Header("Interaction Settings")]
    public Dropdown interactionTypeDropDown;
    public CanvasGroup interactionCustomURLContainer;
    public InputField interactionCustomURLInputField;
    /// <summary>
    /// Its Animator receives the "enabled" and "disabled" triggers that show pauseOnElement. The
    /// button holds no state of its own; the saved flag does.
    /// </summary>
    public GameObject togglePausePlaybackBtn;

    /// <summary>
    /// Set when the anchor-preset popup opens and cleared by the first mouse press Update sees, so
    /// each opening schedules only one delayed close.
    /// </summary>
    private bool rectPHActive = false;
    /// <summary>
    /// Fallback for UpdateWidth and UpdateHeight when the rect's width/height ratio is NaN, as
    /// happens for a 0 by 0 rect. It starts at 0, and a ratio of 0 makes the derived side 0.
    /// </summary>
    float lastKnownAspect = 0.0f;
    // Use this for initialization
    void Start()
    {
        // Requires a SlideElementsController on this GameObject; otherwise sec stays null and
        // InitInspector, InitRefresh and UpdateElementName throw.
        sec = GetComponent<SlideElementsController>();

        // Every picker change is written straight into the saved data and the scene element, not
        // only on close. Which target gets it depends on the flags ColorPicker set, and both
        // blocks are checked independently.
        colorPickerController.onValueChanged.AddListener(color =>
        {
            if (colorPickingImage)
            {
                UpdateImageColor(color);

            }
            if (colorPickingText)
            {
                UpdateTextColor(color);
            }


        });

        // listener for refresh
        FileManager.OnRefresh += InitRefresh;
    }

    /// <summary>
    /// A FileManager refresh is forwarded to SlideElementsController.UpdateElementRefresh; the
    /// inspector fields are not reloaded here.
    /// </summary>
    private void InitRefresh()
    {
        sec.UpdateElementRefresh();
    }



    /// <summary>
    /// Reads the active node from the TimelineEditor on FileManager.fm on every call. Changing the
    /// timeline's active node therefore redirects all later reads and writes to that node's copy of
    /// the element.
    /// </summary>
    private int ActiveNodeID()
    {
        return FileManager.fm.GetComponent<TimelineEditor>().ActiveNode;
    }

    /// <summary>
    /// Stores the selected element and refreshes the inspector panels for its type.
    /// </summary>
    public void UpdateTempElement(int elementID, GameObject elementObj, ElementType elementType)
    {
        // The three selection fields are set first because UpdateInspectorRect and the text loader
        // read currentElementID, not their elementID argument, for part of their lookups.
        currentElementID = elementID;
        currentElementObj = elementObj;
        currentElementType = elementType;



        // The rect panel is refreshed for every element type. Types other than TEXT and IMAGE
        // leave the text, image and interaction panels as they were.
        UpdateInspectorRect(elementID);

        switch (elementType)
        {
            case ElementType.TEXT:

                textInspector.SetActive(true);
                imageInspector.SetActive(false);
                interactionInspector.SetActive(false);

                // Text elements hide the interaction panel, so pause and URL settings are loaded
                // only for images.
                UpdateInspectorText(elementID);
                break;
            case ElementType.IMAGE:
                textInspector.SetActive(false);
                imageInspector.SetActive(true);
                interactionInspector.SetActive(true);
                UpdateInspectorImage(elementID);
                break;
        }
    }

    /// <summary>
    /// Loads every text control from the saved text sub-record. The lists are built before their
    /// values are assigned, and the alignment, overflow and best-fit helpers only set controls, not
    /// the element.
    /// </summary>
    private void UpdateInspectorText(int elementID)
    {
        // Rebuilds the swatch from the four saved channels. ColorPicker later starts the picker
        // from this swatch.
        text_color.color = new Color(
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementText.colorR,
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementText.colorG,
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementText.colorB,
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementText.colorA
            );

        int selFontIndex = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementText.fontIndex;
        // A fontWeight of -1 is treated as no saved weight. It both asks the weight dropdown for a
        // fresh list and selects the Regular entry below.
        int selFontWeightIndex = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementText.fontWeight;

        // A dropdown with a single option is taken as not yet filled and is rebuilt before its
        // value is assigned. Unity's Dropdown clamps value to its option range, so assigning to a
        // one-entry list would land on 0.
        if (dd_fontWeight.options.Count == 1)
        {
            TextFontWeightDropdown tfwd = dd_fontWeight.gameObject.GetComponent<TextFontWeightDropdown>();

            if (tfwd != null)
            {
                tfwd.RepopulateForFont(selFontIndex,selFontWeightIndex == -1);
            }
                
            
        }

        if(dd_fontFamily.options.Count == 1)
        {
            TextFontDropdown tfd = dd_fontFamily.gameObject.GetComponent<TextFontDropdown>();

            if (tfd != null)
            {
                tfd.Setup();
            }
        }

        // selFontIndex also indexes FontData.data.validFonts, so it must lie inside that list.
        // Example: fontIndex 2 with fontWeight -1 selects font 2 and the weight index
        // FontData.GetIndexForWeight returns for Regular in validFonts[2].
        dd_fontFamily.value = (selFontIndex);
        if (selFontWeightIndex == -1)
            dd_fontWeight.value = FontData.GetIndexForWeight(FontWeight.Regular, FontData.data.validFonts[selFontIndex]);
        else
            dd_fontWeight.value = selFontWeightIndex;

        fontsize_input.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementText.fontSize.ToString();
        fontspacing_input.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementText.lineSpacing.ToString();


        // These only set the alignment button states. The element's TextMeshPro alignment is
        // applied by SetFontAlignment when the user changes an axis.
        UpdateFontAlignmentX(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementText.alignmentX);
        UpdateFontAlignmentY(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementText.alignmentY);

        // SetTextOverflow only moves the dropdown. The mask and word wrapping on the element are
        // applied by UpdateTextOverflow.
        SetTextOverflow(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementText.textOverflow);

        // SetFontBestFit runs while the max field still holds the previous element's text, so
        // ToggleBestFitContainer may seed it from the font size. The next two lines then overwrite
        // min and max with the saved values.
        SetFontBestFit(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementText.bestFit);
        font_best_fit_min.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementText.bestFitMin.ToString();
        font_best_fit_max.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementText.bestFitMax.ToString();
    }

    /// <summary>
    /// Fills the rect fields from the saved courseSlideRectData. The lookup uses currentElementID,
    /// so the fields show the stored selection whatever elementID is passed.
    /// </summary>
    public void UpdateInspectorRect(int elementID)
    {
        // The anchor icon is refreshed first; it indexes RectSprites with the saved anchorID.
        SetRectPositioning();



        // Values are written with ToString in the current culture, which GetFloatVal parses back
        // the same way when a field is edited.
        posX.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.PosX.ToString();
        posY.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.PosY.ToString();
        width.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.Width.ToString();
        height.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.Height.ToString();
        minX.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.anchorMinX.ToString();
        minY.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.anchorMinY.ToString();
        maxX.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.anchorMaxX.ToString();
        maxY.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.anchorMaxY.ToString();
        pivotX.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.pivotX.ToString();
        pivotY.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.pivotY.ToString();
        scaleX.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.ScaleX.ToString();
        scaleY.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.ScaleY.ToString();
       
        
        // The aspect lock is read from the image sub-record even for text elements.
        // UpdateAspectToggle writes the same field and copies it to the SlideElement component
        // that UpdateWidth and UpdateHeight consult.
        aspectToggle.isOn = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.isAspectLocked;
    }

    /// <summary>
    /// Loads the image panel: tint from the saved channels, file status and delete button from
    /// imgLocation, then the interaction settings.
    /// </summary>
    void UpdateInspectorImage(int elementID)
    {
        Debug.Log("UPDATING INSPECTOR ELEMENT IMAGE");
        image_color.color = new Color(
         FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementImage.colorR,
         FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementImage.colorG,
         FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementImage.colorB,
         FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementImage.colorA
         );


        // An empty imgLocation means no image. With a location saved, ToggleClearImageButton reads
        // the RawImage texture's size, so the element must already hold its texture.
        if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementImage.imgLocation != "")
        {
            ToggleClearImageButton(true);
        }
        else
        {
            ToggleClearImageButton(false);
        }

        // Interactivity is loaded only for images, after the color and the file status.
        SetupInteractivity(elementID);
    }


    /// <summary>
    /// Shows the saved interaction type and pause state, then lets InteractiveURLCheck set up the
    /// URL field for that type.
    /// </summary>
    void SetupInteractivity(int elementID)
    {
        // interatableType is used directly as the dropdown index.
        interactionTypeDropDown.value = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementImage.interatableType;

        // The pause state is shown by firing an Animator trigger 0.1 s later through Invoke by
        // method name. Renaming EnablePauseToggle or DisablePauseToggle breaks these calls without
        // a compile error.
        if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[elementID].courseSlideElementImage.pauseOnElement)
        {
            this.Invoke("EnablePauseToggle", 0.1f);
        }
        else
        {
            this.Invoke("DisablePauseToggle", 0.1f);
        }
      

        // InteractiveURLCheck runs last because it reads interatableType, which can differ from
        // the previous element's.
        InteractiveURLCheck();
    }

    /// <summary>
    /// Target of the delayed Invoke in SetupInteractivity. It only sets the trigger; the visible
    /// change comes from the transitions in the button's Animator.
    /// </summary>
    void EnablePauseToggle()
    {
        Debug.Log("INTERACTIVE PAUSE ENABLED");
        togglePausePlaybackBtn.GetComponent<Animator>().SetTrigger("enabled");
    }

    /// <summary>
    /// Target of the delayed Invoke in SetupInteractivity, paired with EnablePauseToggle.
    /// </summary>
    void DisablePauseToggle()
    {
        Debug.Log("INTERACTIVE PAUSE DISABLED");
        togglePausePlaybackBtn.GetComponent<Animator>().SetTrigger("disabled");
        
    }

    /// <summary>
    /// Flips the saved pauseOnElement and fires the trigger that matches the new value, so the
    /// button animation follows the saved state rather than a local flag.
    /// </summary>
    public void TOG_SetPausePlaybackOption()
    {
        if(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.pauseOnElement)
        {
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.pauseOnElement = false;
            togglePausePlaybackBtn.GetComponent<Animator>().SetTrigger("disabled");
        }
        else
        {
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.pauseOnElement = true;
            togglePausePlaybackBtn.GetComponent<Animator>().SetTrigger("enabled");
        }
    }

    /// <summary>
    /// Saves the dropdown index, then InteractiveURLCheck shows or hides the URL field. Moving to
    /// any type other than 1 clears the saved customURL.
    /// </summary>
    public void DD_SetInteractivityType(int interactionType)
    {
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.interatableType = interactionType;
        this.InteractiveURLCheck();
    }

    /// <summary>
    /// Stores the field text as given into customURL; InteractiveURLCheck reloads it only while
    /// interatableType is 1.
    /// </summary>
    public void IF_InteractionCustomURL(string url)
    {
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.customURL = url;
    }

    /// <summary>
    /// Keeps the URL field in line with the saved interaction type, reading and sometimes clearing
    /// customURL.
    /// </summary>
    void InteractiveURLCheck()
    {
        // Type 1 is the only one that uses a custom URL: the field is enabled and shows the saved
        // URL, or a placeholder address when none is saved. Any other type dims the field to 0.1
        // alpha, locks it and erases the saved URL, so switching away from type 1 and back loses
        // the earlier address.
        if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.interatableType == 1)
        {
            this.interactionCustomURLContainer.alpha = 1f;
            this.interactionCustomURLContainer.interactable = true;
            if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.customURL != "")
            {
                this.interactionCustomURLInputField.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.customURL;
                return;
            }
            this.interactionCustomURLInputField.text = "http://your-web-link.com";
        }
        else
        {
            this.interactionCustomURLContainer.alpha = 0.1f;
            this.interactionCustomURLContainer.interactable = false;
            this.interactionCustomURLInputField.text = "http://your-web-link.com";
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.customURL = "";
        }
    }

    /// <summary>
    /// Switches the image panel between its with-file and without-file states.
    /// </summary>
    void ToggleClearImageButton(bool hasImage)
    {
        // With an image, the delete button, file path and source size appear and the size and
        // full-screen groups unlock. Without one, placeholder texts are shown and the groups are
        // locked at 0.25 alpha. Only the true branch reads texture.width and texture.height, so
        // only it needs a texture on the RawImage.
        if (hasImage)
        {
            imageDeleteBtn.gameObject.SetActive(true);
            imageLocationFileStatus.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.imgLocation;
            imageSrcWidth.text = "Source Width: " + GetObjectImage().texture.width.ToString();
            imageSrcHeight.text = "Source Height: " + GetObjectImage().texture.height.ToString();
            imageSrcSize.interactable = true;
            imageSrcSize.alpha = 1.0f;
            imageSrcFS.interactable = true;
            imageSrcFS.alpha = 1.0f;
        }
        else
        {
            imageDeleteBtn.gameObject.SetActive(false);
            imageLocationFileStatus.text = "No Image File Associated";
            imageSrcWidth.text = "Source Width: N/A";
            imageSrcHeight.text = "Source Height: N/A";
            imageSrcSize.interactable = false;
            imageSrcSize.alpha = 0.25f;
            imageSrcFS.interactable = false;
            imageSrcFS.alpha = 0.25f;
        }
    }

    /// <summary>
    /// Sets the width and height of a floating image to their default image dimensions.
    /// </summary>
    public void SetImageSourceSize()
    {
        // Width is applied before height, each through its own setter, so both reach the saved
        // data and the RectTransform. With the aspect lock on, each setter also derives the other
        // side from the rect's ratio at that moment.
        UpdateWidth(GetObjectImage().texture.width.ToString());
        UpdateHeight(GetObjectImage().texture.height.ToString());
    }

    /// <summary>
    /// Sets the floating image size to fill the entire canvas
    /// </summary>
    public void SetImageFullScreen()
    {
        // Zero width and height combined with preset 12, whose anchors span 0 to 1 on both axes,
        // describe a rect the size of its parent. UpdateRectPositioning saves those anchors and
        // pivot and zeroes the position in the data and the inspector fields, but it does not
        // assign them to the RectTransform itself.
        UpdateWidth("0");
        UpdateHeight("0");
        UpdateRectPositioning(12);
    }


    /// <summary>
    /// Attaches a loaded image file to the selected image element.
    /// </summary>
    public void SetInspectorImage(string imageFileLocation, Texture2D image)
    {
        // The path is saved first and echoed into the status text. The texture is then assigned
        // before ToggleClearImageButton(true), which reads its width and height. Finally
        // UpdateImageColor resets the tint to white, which also writes white into the saved RGBA.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.imgLocation = imageFileLocation;
        imageLocationFileStatus.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.imgLocation;


        // update target image reference
        GetObjectImage().texture = image;

        // change the image UI
        ToggleClearImageButton(true);

        // update color
        UpdateImageColor(Color.white);
    }


    /// <summary>
    /// Detaches the image file. The saved tint is left as it was.
    /// </summary>
    public void ClearInspectorImage()
    {
        // The UI is reset first. Its false branch never touches the texture, so it can run before
        // the texture is removed.
        ToggleClearImageButton(false);
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.imgLocation = "";

        // update target image reference
        GetObjectImage().texture = null;
    }


    /// <summary>
    /// Called for every picker change while the image is the picker target, and by
    /// SetInspectorImage.
    /// </summary>
    public void UpdateImageColor(Color c)
    {
        // The swatch, the four saved channels and the RawImage tint are all set from c in this one
        // call.
        image_color.color = c;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.colorR = c.r;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.colorG = c.g;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.colorB = c.b;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementImage.colorA = c.a;

        GetObjectImage().color = c;
    }




    /// <summary>
    /// Resolves the scene object on every call through the SlideElementsController on
    /// FileManager.fm rather than through sec, so callers that use it twice perform two lookups.
    /// </summary>
    RawImage GetObjectImage()
    {
        return FileManager.fm.GetComponent<SlideElementsController>().scc.GetElementObject(currentElementID).GetComponent<RawImage>();
    }


    /// <summary>
    /// Returns the SlideTextElement on the selected object. The text setters reach TextMeshPro
    /// through its innerText, so they expect a text element to be selected.
    /// </summary>
    SlideTextElement GetObjectText()
    {
        return FileManager.fm.GetComponent<SlideElementsController>().scc.GetElementObject(currentElementID).GetComponent<SlideTextElement>();
    }


    /// <summary>
    /// Opens or closes the shared picker for either the text color or the image color.
    /// </summary>
    public void ColorPicker(bool forText)
    {


        // Each call flips the picker's visibility, so a second press of either color button closes
        // it. The target flags and the seed color are set whether it opened or closed.
        if (colorPicker.gameObject.activeSelf)
        {
            colorPicker.SetActive(false);
        }
        else
        {
            colorPicker.SetActive(true);
        }

        // forText chooses which swatch seeds the picker and which color method receives live
        // changes. colorBeforePicking keeps the seed for CloseColorPicker's comparison.
        if (forText)
        {

            colorPickingText = true;
            colorPickingImage = false;
            colorPickerController.CurrentColor = text_color.color;
            colorBeforePicking = text_color.color;
        }
        else
        {
            colorPickingText = false;
            colorPickingImage = true;
            colorPickerController.CurrentColor = image_color.color;
            colorBeforePicking = image_color.color;

        }
    }

    /// <summary>
    /// Hides the picker and clears both flags, so later picker changes are no longer written
    /// anywhere.
    /// </summary>
    public void CloseColorPicker()
    {
        colorPicker.SetActive(false);
        colorPickingText = false;
        colorPickingImage = false;

        
        colorAfterPicking = colorPickerController.CurrentColor;

        // Example: opened on white and closed on red calls Activity(). Opened on white and closed
        // on white reports nothing, even if other colors were written in between.
        if(colorBeforePicking != colorAfterPicking)
        {
            FileManager.fm.Activity();
        }
    }

    // Text Functions

    public void SetNewTextValue(string txt)
    {
        // Empty text is ignored, so this path never stores an empty string. A null
        // currentElementObj also returns before anything is written.
        if (txt == "")
            return;

        if (currentElementObj == null)
            return;

              // The saved string is written first and then copied to the element's innerText, so
              // the display shows what was saved.
              FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
            .currentModuleIndex].ModuleSlides[
            FileManager.fm.GetComponent<SlideController>()
            .SelectedID].CourseSlideEventNode[
            ActiveNodeID()].courseSlideElement[currentElementID]
            .courseSlideElementText.textString = txt;

        GetObjectText().innerText.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
            .currentModuleIndex].ModuleSlides[
            FileManager.fm.GetComponent<SlideController>()
            .SelectedID].CourseSlideEventNode[
            ActiveNodeID()].courseSlideElement[currentElementID]
            .courseSlideElementText.textString;
    }

    /// <summary>
    /// Applies the font size field to the saved record and the element.
    /// </summary>
    public void SetFontSizeValue(string fontsize)
    {


        // Unparsable text gives 0, which is saved and applied as is. For example, "12pt" sets the
        // font size to 0.
        int size = 0;
        int.TryParse(fontsize, out size);





        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.fontSize = size;

        GetObjectText().innerText.fontSize = size;
    }

    /// <summary>
    /// Shows the italic state by recoloring the button's normal color: highlighted RGB when italics
    /// are off and disabled RGB when on, keeping the normal alpha in both cases.
    /// </summary>
    internal void SetTextItalicButton(bool hasItalics)
    {
        // ColorBlock is a struct, so the edited copy has to be assigned back to the button before
        // the change shows.
        ColorBlock cb = b_italcizeTextBut.colors;

        if (!hasItalics)
        {
            cb.normalColor = new Color(cb.highlightedColor.r, cb.highlightedColor.g, cb.highlightedColor.b, cb.normalColor.a);
        }
        else
        {
            cb.normalColor = new Color(cb.disabledColor.r, cb.disabledColor.g, cb.disabledColor.b, cb.normalColor.a);
        }

        b_italcizeTextBut.colors = cb;
    }

    /// <summary>
    /// Same color rule as SetTextItalicButton, applied to the bold button.
    /// </summary>
    internal void SetTextBoldButton(bool hasBold)
    {
        ColorBlock cb = b_boldTextBut.colors;
        if (!hasBold)
        {
            cb.normalColor = new Color(cb.highlightedColor.r, cb.highlightedColor.g, cb.highlightedColor.b, cb.normalColor.a);
        }
        else
        {
            cb.normalColor = new Color(cb.disabledColor.r, cb.disabledColor.g, cb.disabledColor.b, cb.normalColor.a);
        }

        b_boldTextBut.colors = cb;
    }

    /// <summary>
    /// Same color rule as SetTextItalicButton, applied to the bullet button.
    /// </summary>
    internal void SetBulletModeButton(bool isBullet)
    {
        ColorBlock cb = b_bulletPointToggle.colors;

        if (!isBullet)
        {
            cb.normalColor = new Color(cb.highlightedColor.r, cb.highlightedColor.g, cb.highlightedColor.b, cb.normalColor.a);
        }
        else
        {
            cb.normalColor = new Color(cb.disabledColor.r, cb.disabledColor.g, cb.disabledColor.b, cb.normalColor.a);
        }

        b_bulletPointToggle.colors = cb;
    }


    /// <summary>
    /// Sends the set font function to the slide text element class.
    /// </summary>
    public void SetFont(int fontIndex)
    {
        // fontIndex indexes FontData.data.validFonts, so it must lie inside that list. Both the
        // displayed innerText and the textInputContainer are switched to the same font asset.
        Debug.Log("Updating Font Family to: " + fontIndex);
        // update font value in sav file
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementText.fontIndex = fontIndex;

        GetObjectText().innerText.font = FontData.data.validFonts[fontIndex];

        GetObjectText().textInputContainer.fontAsset = FontData.data.validFonts[fontIndex];
    }

    /// <summary>
    /// Saves the weight dropdown index and converts it for the element.
    /// </summary>
    public void SetFontWeight(int fontWeightIndex)
    {
        Debug.Log("Updating Font Weight to: " + fontWeightIndex);
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementText.fontWeight = fontWeightIndex;

        // GetWeightForIndex maps the index against the element's current font, so the resulting
        // weight depends on which font is set. When both change, the font has to come first.
        GetObjectText().innerText.fontWeight = FontData.GetWeightForIndex(fontWeightIndex, GetObjectText().innerText.font);
    }

    /// <summary>
    /// Toggles the "&lt;b&gt;" tag on the element through ToggleTagSelection. This method writes
    /// nothing to the saved record itself.
    /// </summary>
    public void SetFontBold(bool isPressed)
    {
        GetObjectText().ToggleTagSelection("<b>");
    }

    /// <summary>
    /// Toggles the "&lt;i&gt;" tag on the element through ToggleTagSelection, as SetFontBold does
    /// for bold.
    /// </summary>
    public void SetFontItalic(bool isPressed)
    {
        GetObjectText().ToggleTagSelection("<i>");
    }

    public void SetFontBulletMode(bool isPressed)
    {
        // The saved flag is copied from the element's bulletMode after the toggle, so it follows
        // the element's state rather than isPressed.
        GetObjectText().ToggleBulletLines();
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[ActiveNodeID()].courseSlideElement[currentElementID].courseSlideElementText.isBulletMode = GetObjectText().bulletMode;
    }

    /// <summary>
    /// Same parse rule as SetFontSizeValue: unparsable text saves and applies a line spacing of 0.
    /// </summary>
    public void SetFontLineSpacingValue(string linespacing)
    {


        float spacing = 0;
        float.TryParse(linespacing, out spacing);


        // set the spacing value in our slideText
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.lineSpacing = spacing;

        GetObjectText().innerText.lineSpacing = spacing;
    }

    /// <summary>
    /// The new axis value is saved before SetFontAlignment, which reads both axes from the saved
    /// record. The button states are refreshed last.
    /// </summary>
    public void SetFontAlignmentX(int alignmentX)
    {
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
            .currentModuleIndex].ModuleSlides[
            FileManager.fm.GetComponent<SlideController>()
            .SelectedID].CourseSlideEventNode[
            ActiveNodeID()].courseSlideElement[currentElementID]
            .courseSlideElementText.alignmentX = alignmentX;

        SetFontAlignment();
        UpdateFontAlignmentX(alignmentX);
    }

    /// <summary>
    /// Y counterpart of SetFontAlignmentX, with the same order of steps.
    /// </summary>
    public void SetFontAlignmentY(int alignmentY)
    {
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
            .currentModuleIndex].ModuleSlides[
            FileManager.fm.GetComponent<SlideController>()
            .SelectedID].CourseSlideEventNode[
            ActiveNodeID()].courseSlideElement[currentElementID]
            .courseSlideElementText.alignmentY = alignmentY;

        SetFontAlignment();
        UpdateFontAlignmentY(alignmentY);
    }

    /// <summary>
    /// Maps the saved pair to a TextMeshPro alignment. alignmentX 0, 1 and 2 mean left, center and
    /// right, and alignmentY 0, 1 and 2 mean top, midline and bottom. Example: alignmentY 2 with
    /// alignmentX 0 gives BottomLeft. A pair outside these nine leaves the current alignment
    /// unchanged.
    /// </summary>
    void SetFontAlignment()
    {
        if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideElementText.alignmentY == 2 && FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideElementText.alignmentX == 1)
        {
            GetObjectText().innerText.alignment = TextAlignmentOptions.Bottom;
        }
        else if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentY == 2 && FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentX == 0)
        {
            GetObjectText().innerText.alignment = TextAlignmentOptions.BottomLeft;
        }
        else if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentY == 2 && FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentX == 2)
        {
            GetObjectText().innerText.alignment = TextAlignmentOptions.BottomRight;
        }
        else if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentY == 1 && FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentX == 1)
        {
            GetObjectText().innerText.alignment = TextAlignmentOptions.Midline;
        }
        else if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentY == 1 && FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentX == 0)
        {
            GetObjectText().innerText.alignment = TextAlignmentOptions.MidlineLeft;
        }
        else if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentY == 1 && FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentX == 2)
        {
            GetObjectText().innerText.alignment = TextAlignmentOptions.MidlineRight;
        }
        else if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentY == 0 && FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentX == 1)
        {
            GetObjectText().innerText.alignment = TextAlignmentOptions.Top;
        }
        else if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentY == 0 && FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentX == 0)
        {
            GetObjectText().innerText.alignment = TextAlignmentOptions.TopLeft;
        }
        else if (FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentY == 0 && FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideElementText.alignmentX == 2)
        {
            GetObjectText().innerText.alignment = TextAlignmentOptions.TopRight;
        }
    }

    /// <summary>
    /// Runs for every picker change while text is the picker target.
    /// </summary>
    public void UpdateTextColor(Color c)
    {

        // The swatch, the four saved channels and the element's innerText color are all set from c
        // in this one call.
        text_color.color = c;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
            .currentModuleIndex].ModuleSlides[
            FileManager.fm.GetComponent<SlideController>()
            .SelectedID].CourseSlideEventNode[
            ActiveNodeID()].courseSlideElement[currentElementID]
            .courseSlideElementText.colorR = c.r;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
            .currentModuleIndex].ModuleSlides[
            FileManager.fm.GetComponent<SlideController>()
            .SelectedID].CourseSlideEventNode[
            ActiveNodeID()].courseSlideElement[currentElementID]
            .courseSlideElementText.colorG = c.g;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
            .currentModuleIndex].ModuleSlides[
            FileManager.fm.GetComponent<SlideController>()
            .SelectedID].CourseSlideEventNode[
            ActiveNodeID()].courseSlideElement[currentElementID]
            .courseSlideElementText.colorB = c.b;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
            .currentModuleIndex].ModuleSlides[
            FileManager.fm.GetComponent<SlideController>()
            .SelectedID].CourseSlideEventNode[
            ActiveNodeID()].courseSlideElement[currentElementID]
            .courseSlideElementText.colorA = c.a;


        GetObjectText().innerText.color = c;
    }

    /// <summary>
    /// All three buttons are re-enabled, then the one for the current value is locked to mark it. A
    /// value outside 0 to 2 leaves all three enabled.
    /// </summary>
    void UpdateFontAlignmentX(int alignmentX)
    {
        b_font_align_left.interactable = true;
        b_font_align_center.interactable = true;
        b_font_align_right.interactable = true;

        switch (alignmentX)
        {
            case 0:
                b_font_align_left.interactable = false;
                break;
            case 1:
                b_font_align_center.interactable = false;
                break;
            case 2:
                b_font_align_right.interactable = false;
                break;

        }
    }

    /// <summary>
    /// Same rule as UpdateFontAlignmentX for top, middle and bottom.
    /// </summary>
    void UpdateFontAlignmentY(int alignmentY)
    {
        b_font_align_top.interactable = true;
        b_font_align_mid.interactable = true;
        b_font_align_bottom.interactable = true;

        switch (alignmentY)
        {
            case 0:
                b_font_align_top.interactable = false;
                break;
            case 1:
                b_font_align_mid.interactable = false;
                break;
            case 2:
                b_font_align_bottom.interactable = false;
                break;
        }
    }

    /// <summary>
    /// Called when the overflow dropdown changes.
    /// </summary>
    public void UpdateTextOverflow(int textOverflow)
    {
        // The mode is saved first. Mode 0 turns the mask off and mode 1 turns it on, and both keep
        // word wrapping on. Other values are saved but change nothing on the element.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
    .currentModuleIndex].ModuleSlides[
    FileManager.fm.GetComponent<SlideController>()
    .SelectedID].CourseSlideEventNode[
    ActiveNodeID()].courseSlideElement[currentElementID]
    .courseSlideElementText.textOverflow = textOverflow;

        switch (textOverflow)
        {
            case 0:
                GetObjectText().innerText.enableWordWrapping = true;
                GetObjectText().textMask.enabled = false;
                break;
            case 1:
                GetObjectText().textMask.enabled = true;
                GetObjectText().innerText.enableWordWrapping = true;
                break;
        }
    }

    /// <summary>
    /// Only moves the dropdown; used when loading an element.
    /// </summary>
    private void SetTextOverflow(int textOverflow)
    {
        dd_text_overflow.value = textOverflow;
    }

    /// <summary>
    /// Pushes the saved on/off flag, minimum and maximum to TextMeshPro auto-sizing together, so
    /// turning best fit on takes effect with whatever min and max are already saved.
    /// </summary>
    private void UpdateFontBestFitValues()
    {
        GetObjectText().innerText.enableAutoSizing = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
    .currentModuleIndex].ModuleSlides[
    FileManager.fm.GetComponent<SlideController>()
    .SelectedID].CourseSlideEventNode[
    ActiveNodeID()].courseSlideElement[currentElementID]
    .courseSlideElementText.bestFit;

        GetObjectText().innerText.fontSizeMin = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
    .currentModuleIndex].ModuleSlides[
    FileManager.fm.GetComponent<SlideController>()
    .SelectedID].CourseSlideEventNode[
    ActiveNodeID()].courseSlideElement[currentElementID]
    .courseSlideElementText.bestFitMin;

        GetObjectText().innerText.fontSizeMax = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
.currentModuleIndex].ModuleSlides[
FileManager.fm.GetComponent<SlideController>()
.SelectedID].CourseSlideEventNode[
ActiveNodeID()].courseSlideElement[currentElementID]
.courseSlideElementText.bestFitMax;
    }

    /// <summary>
    /// The flag is saved, the three auto-size values are applied from the record, and the panel
    /// lock follows isOn.
    /// </summary>
    public void UpdateFontBestFit(bool isOn)
    {
        if (isOn)
        {
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
                  .currentModuleIndex].ModuleSlides[
                  FileManager.fm.GetComponent<SlideController>()
                  .SelectedID].CourseSlideEventNode[
                  ActiveNodeID()].courseSlideElement[currentElementID]
                  .courseSlideElementText.bestFit = true;
        }
        else
        {
            FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
                  .currentModuleIndex].ModuleSlides[
                  FileManager.fm.GetComponent<SlideController>()
                  .SelectedID].CourseSlideEventNode[
                  ActiveNodeID()].courseSlideElement[currentElementID]
                  .courseSlideElementText.bestFit = false;
        }

        UpdateFontBestFitValues();
        ToggleBestFitContainer(isOn);
    }

    /// <summary>
    /// Only the toggle and the panel lock change here; the saved record and the element are left as
    /// they are.
    /// </summary>
    private void SetFontBestFit(bool isOn)
    {
        tog_font_best_fit.isOn = isOn;
        ToggleBestFitContainer(isOn);
    }

    private void ToggleBestFitContainer(bool active)
    {
        if (active)
        {
            // When enabling with an empty or "0" maximum field, the field is seeded from the font
            // size field's text; for example, font size 24 gives a maximum of 24. Only the field
            // text changes, and nothing is saved here.
            if (string.IsNullOrEmpty(font_best_fit_max.text) || font_best_fit_max.text.Equals("0"))
            {
                font_best_fit_max.text = fontsize_input.text;
            }
            bestfit_container.alpha = 1.0f;
            bestfit_container.interactable = true;

        }
        else
        {
            bestfit_container.alpha = .3f;
            bestfit_container.interactable = false;
        }
    }

    /// <summary>
    /// Unparsable text saves 0. The element's fontSizeMin is then read back from the saved record.
    /// </summary>
    public void UpdateBestFitMinSize(string minSizeText)
    {
        int minSize = 0;

        int.TryParse(minSizeText, out minSize);

        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
              .currentModuleIndex].ModuleSlides[
              FileManager.fm.GetComponent<SlideController>()
              .SelectedID].CourseSlideEventNode[
              ActiveNodeID()].courseSlideElement[currentElementID]
              .courseSlideElementText.bestFitMin = minSize;


        GetObjectText().innerText.fontSizeMin = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
    .currentModuleIndex].ModuleSlides[
    FileManager.fm.GetComponent<SlideController>()
    .SelectedID].CourseSlideEventNode[
    ActiveNodeID()].courseSlideElement[currentElementID]
    .courseSlideElementText.bestFitMin;

    }

    /// <summary>
    /// Same rule as UpdateBestFitMinSize, for the maximum.
    /// </summary>
    public void UpdateBestFitMaxSize(string maxSizeText)
    {
        int maxSize = 0;

        int.TryParse(maxSizeText, out maxSize);

        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
              .currentModuleIndex].ModuleSlides[
              FileManager.fm.GetComponent<SlideController>()
              .SelectedID].CourseSlideEventNode[
              ActiveNodeID()].courseSlideElement[currentElementID]
              .courseSlideElementText.bestFitMax = maxSize;

        GetObjectText().innerText.fontSizeMax = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
.currentModuleIndex].ModuleSlides[
FileManager.fm.GetComponent<SlideController>()
.SelectedID].CourseSlideEventNode[
ActiveNodeID()].courseSlideElement[currentElementID]
.courseSlideElementText.bestFitMax;
    }

    /// <summary>
    /// Public lookup of the selected element's RectTransform. The rect setters and mirror methods
    /// fetch it again for every read.
    /// </summary>
    public RectTransform GetObjectRect()
    {
        return FileManager.fm.GetComponent<SlideElementsController>().scc.GetElementObject(currentElementID).GetComponent<RectTransform>();
    }


    /// <summary>
    /// Updates/Saves the X Position of an element in the sav file.
    /// </summary>
    public void UpdatePosX(string posXText)
    {
        // Saves the parsed X, then sets anchoredPosition from the saved X and Y together, so the
        // saved Y is kept. Example: "abc" moves the element to X 0.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.PosX = GetFloatVal(posXText);



        GetObjectRect().anchoredPosition = new Vector2(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
          .currentModuleIndex].ModuleSlides[
          FileManager.fm.GetComponent<SlideController>()
          .SelectedID].CourseSlideEventNode[
          ActiveNodeID()].courseSlideElement[currentElementID]
          .courseSlideRectData.PosX, FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
          .currentModuleIndex].ModuleSlides[
          FileManager.fm.GetComponent<SlideController>()
          .SelectedID].CourseSlideEventNode[
          ActiveNodeID()].courseSlideElement[currentElementID]
          .courseSlideRectData.PosY);
    }


    /// <summary>
    /// Updates/Saves the Y Position of an element in the sav file.
    /// </summary>
    public void UpdatePosY(string posYText)
    {
        // Y counterpart of UpdatePosX: the saved X is kept and unparsable text gives Y 0.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
       .currentModuleIndex].ModuleSlides[
       FileManager.fm.GetComponent<SlideController>()
       .SelectedID].CourseSlideEventNode[
       ActiveNodeID()].courseSlideElement[currentElementID]
       .courseSlideRectData.PosY = GetFloatVal(posYText);

        GetObjectRect().anchoredPosition = new Vector2(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
          .currentModuleIndex].ModuleSlides[
          FileManager.fm.GetComponent<SlideController>()
          .SelectedID].CourseSlideEventNode[
          ActiveNodeID()].courseSlideElement[currentElementID]
          .courseSlideRectData.PosX, FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
          .currentModuleIndex].ModuleSlides[
          FileManager.fm.GetComponent<SlideController>()
          .SelectedID].CourseSlideEventNode[
          ActiveNodeID()].courseSlideElement[currentElementID]
          .courseSlideRectData.PosY);
    }


    /// <summary>
    /// Updates/Saves the Width sav value of an element.
    /// </summary>
    public void UpdateWidth(string widthText)
    {
        // tempHeight starts as the saved height, which the element keeps when the aspect lock is
        // off.
        float tempHeight = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideRectData.Height;

        // Ratio of the rect's size before the change; for example, 200 by 100 gives 2. A 0 by 0
        // rect gives NaN and falls back to lastKnownAspect, and a nonzero width over zero height
        // gives infinity.
        float aspectratio = GetObjectRect().sizeDelta.x / GetObjectRect().sizeDelta.y;

        if (float.IsNaN(aspectratio))
        {
            aspectratio = lastKnownAspect;
        }
        else
        {
            lastKnownAspect = aspectratio;
        }

        SlideElement ele = currentElementObj.GetComponent<SlideElement>();

        // The lock is read from the SlideElement component, which UpdateAspectToggle keeps equal
        // to the saved flag. With it on, the height is derived from the new width: ratio 2 and
        // width "300" give a height of 150, which is saved and shown in the height field.
        // Unparsable width gives height 0, a ratio of 0 gives 0, and an infinite ratio gives 300 /
        // infinity = 0.
        if (ele != null && ele.isAspectLocked)
        {
            if (!float.IsNaN(aspectratio))
            {
                tempHeight = 0;
                float tempWidth;

                if (float.TryParse(widthText, out tempWidth))
                {
                    tempHeight = (aspectratio == 0) ? 0 : (float.Parse(widthText) / aspectratio);
                }

                FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
                .currentModuleIndex].ModuleSlides[
                FileManager.fm.GetComponent<SlideController>()
                .SelectedID].CourseSlideEventNode[
                ActiveNodeID()].courseSlideElement[currentElementID]
                .courseSlideRectData.Height = tempHeight;

                if (tempHeight != float.NaN)
                {
                    height.text = tempHeight.ToString();
                }
            }
        }

        // The width is saved after any derived height, then both go to sizeDelta. Unparsable text
        // saves a width of 0.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
                .currentModuleIndex].ModuleSlides[
                FileManager.fm.GetComponent<SlideController>()
                .SelectedID].CourseSlideEventNode[
                ActiveNodeID()].courseSlideElement[currentElementID]
                .courseSlideRectData.Width = GetFloatVal(widthText);

        GetObjectRect().sizeDelta = new Vector2(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideRectData.Width, tempHeight);
    }

    /// <summary>
    /// Updates/Saves the Height sav value of an element.
    /// </summary>
    public void UpdateHeight(string heightText)
    {
        // update height data
        float tempWidth = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
.currentModuleIndex].ModuleSlides[
FileManager.fm.GetComponent<SlideController>()
.SelectedID].CourseSlideEventNode[
ActiveNodeID()].courseSlideElement[currentElementID]
.courseSlideRectData.Width;

        // Same ratio rule as UpdateWidth. Here, however, an infinite ratio skips the locked
        // branch, so the width stays as saved.
        float aspectratio = GetObjectRect().sizeDelta.x / GetObjectRect().sizeDelta.y;



        if (float.IsNaN(aspectratio))
        {
            aspectratio = lastKnownAspect;
        }
        else
        {
            lastKnownAspect = aspectratio;
        }


        SlideElement ele = null;
        if(currentElementObj)
           ele = currentElementObj.GetComponent<SlideElement>();

        // With the lock on, the width is derived as the new height times the ratio: ratio 2 and
        // height "50" give a width of 100, which is saved and shown in the width field. Unparsable
        // height gives width 0. A null currentElementObj counts as unlocked here.
        if (ele != null && ele.isAspectLocked)
        {
            if (!float.IsNaN(aspectratio) && !float.IsInfinity(aspectratio))
            {
                tempWidth = 0;
                float tempHeight;

                if (float.TryParse(heightText, out tempHeight))
                {
                    tempWidth = float.Parse(heightText) * aspectratio;
                }

                FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
                .currentModuleIndex].ModuleSlides[
                FileManager.fm.GetComponent<SlideController>()
                .SelectedID].CourseSlideEventNode[
                ActiveNodeID()].courseSlideElement[currentElementID]
                .courseSlideRectData.Width = tempWidth;

                if (!float.IsNaN(tempWidth))
                {
                    width.text = tempWidth.ToString();
                }
            }

        }


        // The height is saved after the derived width, and sizeDelta uses both.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
    .currentModuleIndex].ModuleSlides[
    FileManager.fm.GetComponent<SlideController>()
    .SelectedID].CourseSlideEventNode[
    ActiveNodeID()].courseSlideElement[currentElementID]
    .courseSlideRectData.Height = GetFloatVal(heightText);


        GetObjectRect().sizeDelta = new Vector2(tempWidth, FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.Height);
    }

    /// <summary>
    /// Flips the element horizontally by negating its X scale, then shifts PosX so it stays in
    /// place.
    /// </summary>
    public void ToggleMirrorElementX()
    {
        SlideElement ele = currentElementObj.GetComponent<SlideElement>();

        // The position before flipping is kept because UpdatePosX below receives a new absolute
        // value derived from it.
        float tempPosX = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
.currentModuleIndex].ModuleSlides[
FileManager.fm.GetComponent<SlideController>()
.SelectedID].CourseSlideEventNode[
ActiveNodeID()].courseSlideElement[currentElementID]
.courseSlideRectData.PosX;

        float prevScale = GetObjectRect().localScale.x;

        // Negating the scale flips the element. "F4" limits the text to four decimals; for
        // example, scale 1 becomes "-1.0000".
        UpdateScaleX((prevScale * -1.0f).ToString("F4"));


        float NewScale = GetObjectRect().localScale.x;

        // The direction of the scale change decides the shift: going negative moves X right by the
        // scaled width, and going positive moves it left by the same amount. Example: PosX 10,
        // width 200 and scale 1 → -1 give PosX 210, and flipping back returns to 10. With the
        // pivot on the left edge, this keeps the flipped element over the same area.
        if(prevScale > NewScale)
        {
            float tempPosX2 = tempPosX + Mathf.Abs(GetObjectRect().sizeDelta.x * GetObjectRect().localScale.x);

            UpdatePosX(tempPosX2.ToString("F8"));
        }
        else
        {
            float tempPosX2 = tempPosX - Mathf.Abs(GetObjectRect().sizeDelta.x * GetObjectRect().localScale.x);

            UpdatePosX(tempPosX2.ToString("F8"));
        }



        // Reloads the fields so scale and position show the new saved values.
        UpdateInspectorRect(currentElementID);
    }

    /// <summary>
    /// Vertical counterpart of ToggleMirrorElementX, using the Y scale and PosY.
    /// </summary>
    public void ToggleMirrorElementY()
    {


        SlideElement ele = currentElementObj.GetComponent<SlideElement>();

        // The shift signs are reversed from the X version: going negative moves Y down by the
        // scaled height, and going positive moves it up. Example: PosY -20, height 100 and scale 1
        // → -1 give PosY -120. With the pivot on the top edge, this keeps the flipped element over
        // the same area.
        float tempPosY = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
.currentModuleIndex].ModuleSlides[
FileManager.fm.GetComponent<SlideController>()
.SelectedID].CourseSlideEventNode[
ActiveNodeID()].courseSlideElement[currentElementID]
.courseSlideRectData.PosY;

        float prevScale = GetObjectRect().localScale.y;

        UpdateScaleY((prevScale * -1.0f).ToString("F4"));


        float NewScale = GetObjectRect().localScale.y;

        if (prevScale > NewScale)
        {
            float tempPosY2 = tempPosY - Mathf.Abs(GetObjectRect().sizeDelta.y * GetObjectRect().localScale.y);
            Debug.Log("New Y: " + tempPosY2);
            UpdatePosY(tempPosY2.ToString("F8"));
        }
        else
        {
            float tempPosY2 = tempPosY + Mathf.Abs(GetObjectRect().sizeDelta.y * GetObjectRect().localScale.y);

            UpdatePosY(tempPosY2.ToString("F8"));
        }



                UpdateInspectorRect(currentElementID);
    }



    /// <summary>
    /// Updates/Saves the MinX sav value of an element.
    /// </summary>
    public void UpdateMinX(string minXText)
    {
        // Each anchor setter saves one component and then rebuilds the whole Vector2 from the
        // saved pair, so the other axis keeps its saved value. Unparsable text saves 0.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.anchorMinX = GetFloatVal(minXText);


        GetObjectRect().anchorMin = new Vector2(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
          .currentModuleIndex].ModuleSlides[
          FileManager.fm.GetComponent<SlideController>()
          .SelectedID].CourseSlideEventNode[
          ActiveNodeID()].courseSlideElement[currentElementID]
          .courseSlideRectData.anchorMinX, FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
          .currentModuleIndex].ModuleSlides[
          FileManager.fm.GetComponent<SlideController>()
          .SelectedID].CourseSlideEventNode[
          ActiveNodeID()].courseSlideElement[currentElementID]
          .courseSlideRectData.anchorMinY);
    }

    /// <summary>
    /// Updates/Saves the MinY sav value of an element.
    /// </summary>
    public void UpdateMinY(string minYText)
    {
        // Same pattern as UpdateMinX for the Y component of anchorMin.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.anchorMinY = GetFloatVal(minYText);

        GetObjectRect().anchorMin = new Vector2(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
         .currentModuleIndex].ModuleSlides[
         FileManager.fm.GetComponent<SlideController>()
         .SelectedID].CourseSlideEventNode[
         ActiveNodeID()].courseSlideElement[currentElementID]
         .courseSlideRectData.anchorMinX, FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
         .currentModuleIndex].ModuleSlides[
         FileManager.fm.GetComponent<SlideController>()
         .SelectedID].CourseSlideEventNode[
         ActiveNodeID()].courseSlideElement[currentElementID]
         .courseSlideRectData.anchorMinY);
    }


    /// <summary>
    /// Updates/Saves the MaxX sav value of an element.
    /// </summary>
    public void UpdateMaxX(string maxXText)
    {
        // Same pattern as UpdateMinX for the X component of anchorMax.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.anchorMaxX = GetFloatVal(maxXText);

        GetObjectRect().anchorMax = new Vector2(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
          .currentModuleIndex].ModuleSlides[
          FileManager.fm.GetComponent<SlideController>()
          .SelectedID].CourseSlideEventNode[
          ActiveNodeID()].courseSlideElement[currentElementID]
          .courseSlideRectData.anchorMaxX, FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
          .currentModuleIndex].ModuleSlides[
          FileManager.fm.GetComponent<SlideController>()
          .SelectedID].CourseSlideEventNode[
          ActiveNodeID()].courseSlideElement[currentElementID]
          .courseSlideRectData.anchorMaxY);
    }

    /// <summary>
    /// Updates/Saves the MaxY sav value of an element.
    /// </summary>
    public void UpdateMaxY(string maxYText)
    {
        // Same pattern as UpdateMinX for the Y component of anchorMax.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.anchorMaxY = GetFloatVal(maxYText);

        GetObjectRect().anchorMax = new Vector2(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
          .currentModuleIndex].ModuleSlides[
          FileManager.fm.GetComponent<SlideController>()
          .SelectedID].CourseSlideEventNode[
          ActiveNodeID()].courseSlideElement[currentElementID]
          .courseSlideRectData.anchorMaxX, FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
          .currentModuleIndex].ModuleSlides[
          FileManager.fm.GetComponent<SlideController>()
          .SelectedID].CourseSlideEventNode[
          ActiveNodeID()].courseSlideElement[currentElementID]
          .courseSlideRectData.anchorMaxY);
    }

    /// <summary>
    /// Updates/Saves the Pivot X sav value of an element.
    /// </summary>
    public void UpdatePivotX(string pivotXText)
    {
        // Saves and applies one pivot axis. anchoredPosition stays as saved, so the rect is placed
        // around the new pivot point.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.pivotX = GetFloatVal(pivotXText);

        GetObjectRect().pivot = new Vector2(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
         .currentModuleIndex].ModuleSlides[
         FileManager.fm.GetComponent<SlideController>()
         .SelectedID].CourseSlideEventNode[
         ActiveNodeID()].courseSlideElement[currentElementID]
         .courseSlideRectData.pivotX, FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
         .currentModuleIndex].ModuleSlides[
         FileManager.fm.GetComponent<SlideController>()
         .SelectedID].CourseSlideEventNode[
         ActiveNodeID()].courseSlideElement[currentElementID]
         .courseSlideRectData.pivotY);
    }

    /// <summary>
    /// Updates/Saves the Pivot Y sav value of an element.
    /// </summary>
    public void UpdatePivotY(string pivotYText)
    {
        // Y counterpart of UpdatePivotX.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.pivotY = GetFloatVal(pivotYText);

        GetObjectRect().pivot = new Vector2(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
         .currentModuleIndex].ModuleSlides[
         FileManager.fm.GetComponent<SlideController>()
         .SelectedID].CourseSlideEventNode[
         ActiveNodeID()].courseSlideElement[currentElementID]
         .courseSlideRectData.pivotX, FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
         .currentModuleIndex].ModuleSlides[
         FileManager.fm.GetComponent<SlideController>()
         .SelectedID].CourseSlideEventNode[
         ActiveNodeID()].courseSlideElement[currentElementID]
         .courseSlideRectData.pivotY);
    }

    /// <summary>
    /// Updates/Saves the Scale X sav value of an element.
    /// </summary>
    public void UpdateScaleX(string scaleXText)
    {
        // Both scale axes come from the saved record. ToggleMirrorElementX reads localScale.x
        // right after this call to see which way the scale changed.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.ScaleX = GetFloatVal(scaleXText);


        GetObjectRect().localScale = new Vector2(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideRectData.ScaleX, FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideRectData.ScaleY);
    }

    /// <summary>
    /// Updates/Saves the Scale Y sav value of an element.
    /// </summary>
    public void UpdateScaleY(string scaleYText)
    {
        // Y counterpart of UpdateScaleX; ToggleMirrorElementY reads localScale.y right after it.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.ScaleY = GetFloatVal(scaleYText);

        GetObjectRect().localScale = new Vector2(FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideRectData.ScaleX, FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
        .currentModuleIndex].ModuleSlides[
        FileManager.fm.GetComponent<SlideController>()
        .SelectedID].CourseSlideEventNode[
        ActiveNodeID()].courseSlideElement[currentElementID]
        .courseSlideRectData.ScaleY);
    }

    /// <summary>
    /// The saved anchorID must lie inside RectSprites, or the array lookup throws.
    /// </summary>
    public void SetRectPositioning()
    {
        this.SelectedRectPositionIcon.sprite = this.RectSprites[FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[this.ActiveNodeID()].courseSlideElement[this.currentElementID].courseSlideRectData.anchorID];
    }

    /// <summary>
    /// Writes the flag to both the saved image sub-record and the SlideElement component.
    /// UpdateWidth and UpdateHeight read only the component, so both must change together, and the
    /// selected object needs a SlideElement.
    /// </summary>
    public void UpdateAspectToggle(bool isOn)
    {
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[this.ActiveNodeID()].courseSlideElement[this.currentElementID].courseSlideElementImage.isAspectLocked = isOn;
        currentElementObj.GetComponent<SlideElement>().isAspectLocked = isOn;
    }

    public void UpdateRectPositioning(int anchorID)
    {
        // The preset number is saved first so that SetRectPositioning, reached through
        // UpdateInspectorRect at the end, shows its icon.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[this.ActiveNodeID()].courseSlideElement[currentElementID].courseSlideRectData.anchorID = anchorID;

        // All values default to 0, so an ID with no case gets bottom-left anchors and pivot, the
        // same as preset 6.
        float anchorMinX = 0;
        float anchorMinY = 0;
        float anchorMaxX = 0;
        float anchorMaxY = 0;
        float pivotX = 0;
        float pivotY = 0;

        // Presets 0 to 8 put both anchors and the pivot on one point of the parent; for example, 4
        // puts all of them at 0.5. Presets 9 to 11 span the full width along the top, middle or
        // bottom, 12 spans both axes, and 13 to 15 span the full height at the right, center or
        // left.
        switch(anchorID)
        {
            case 0: // topleft
                anchorMinX = 0;
                anchorMinY = 1;
                anchorMaxX = 0;
                anchorMaxY = 1;
                pivotX = 0;
                pivotY = 1;
                break;
            case 1: // top
                anchorMinX = 0.5f;
                anchorMinY = 1;
                anchorMaxX = 0.5f;
                anchorMaxY = 1;
                pivotX = 0.5f;
                pivotY = 1;
                break;
            case 2: //topright
                anchorMinX = 1;
                anchorMinY = 1;
                anchorMaxX = 1;
                anchorMaxY = 1;
                pivotX = 1;
                pivotY = 1;
                break;
            case 3: // left
                anchorMinX = 0;
                anchorMinY = 0.5f;
                anchorMaxX = 0;
                anchorMaxY = 0.5f;
                pivotX = 0;
                pivotY = 0.5f;
                break;
            case 4: // center
                anchorMinX = 0.5f;
                anchorMinY = 0.5f;
                anchorMaxX = 0.5f;
                anchorMaxY = 0.5f;
                pivotX = 0.5f;
                pivotY = 0.5f;
                break;
            case 5: // right
                anchorMinX = 1;
                anchorMinY = 0.5f;
                anchorMaxX = 1;
                anchorMaxY = 0.5f;
                pivotX = 1;
                pivotY = 0.5f;
                break;
            case 6: // bottomleft
                anchorMinX = 0;
                anchorMinY = 0;
                anchorMaxX = 0;
                anchorMaxY = 0;
                pivotX = 0;
                pivotY = 0;
                break;
            case 7: // bottom
                anchorMinX = 0.5f;
                anchorMinY = 0;
                anchorMaxX = 0.5f;
                anchorMaxY = 0;
                pivotX = 0.5f;
                pivotY = 0;
                break;
            case 8: // bottomright
                anchorMinX = 1;
                anchorMinY = 0;
                anchorMaxX = 1;
                anchorMaxY = 0;
                pivotX = 1;
                pivotY = 0;
                break;
            case 9: // stretchtop
                anchorMinX = 0;
                anchorMinY = 1;
                anchorMaxX = 1;
                anchorMaxY = 1;
                pivotX = .5f;
                pivotY = 1;
                break;
            case 10: // stretchmid
                anchorMinX = 0;
                anchorMinY = 0.5f;
                anchorMaxX = 1;
                anchorMaxY = 0.5f;
                pivotX = .5f;
                pivotY = .5f;
                break;
            case 11: // stretchbot
                anchorMinX = 0;
                anchorMinY = 0;
                anchorMaxX = 1;
                anchorMaxY = 0;
                pivotX = .5f;
                pivotY = 0;
                break;
            case 12: // stretchmidv
                anchorMinX = 0;
                anchorMinY = 0;
                anchorMaxX = 1;
                anchorMaxY = 1;
                pivotX = .5f;
                pivotY = 0.5f;
                break;
            case 13: // stretchright
                anchorMinX = 1;
                anchorMinY = 0;
                anchorMaxX = 1;
                anchorMaxY = 1;
                pivotX = 1f;
                pivotY = 0.5f;
                break;
            case 14: // seamid
                anchorMinX = .5f;
                anchorMinY = 0;
                anchorMaxX = .5f;
                anchorMaxY = 1;
                pivotX = 0.5f;
                pivotY = .5f;
                break;
            case 15: // seaLeft
                anchorMinX = 0;
                anchorMinY = 0;
                anchorMaxX = 0;
                anchorMaxY = 1;
                pivotX = 0;
                pivotY = .5f;
                break;
        }

        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.anchorMinX = anchorMinX;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.anchorMinY = anchorMinY;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.anchorMaxX = anchorMaxX;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.anchorMaxY = anchorMaxY;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.pivotX = pivotX;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.pivotY = pivotY;
        // The position is reset to 0 on both axes so the element sits exactly on its new anchor
        // and pivot, and the old offset is discarded.
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.PosX = 0;
        FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>()
      .currentModuleIndex].ModuleSlides[
      FileManager.fm.GetComponent<SlideController>()
      .SelectedID].CourseSlideEventNode[
      ActiveNodeID()].courseSlideElement[currentElementID]
      .courseSlideRectData.PosY = 0;


        // Only the saved data and the inspector fields change here; the RectTransform's anchorMin,
        // anchorMax, pivot and anchoredPosition are not assigned. Activity() is then reported to
        // FileManager once per preset change.
        UpdateInspectorRect(currentElementID);

        FileManager.fm.Activity();
    }

    /// <summary>
    /// Opening arms rectPHActive so Update can schedule one close; closing leaves the flag as it
    /// is.
    /// </summary>
    public void ToggleRectPositioning()
    {
        if (this.RectPositionHolder.activeSelf)
        {
            this.RectPositionHolder.SetActive(false);
        }
        else
        {
            this.rectPHActive = true;
            this.RectPositionHolder.SetActive(true);
        }
    }

    /// <summary>
    /// Converts a string to an int. Returns value or 0.
    /// </summary>
    public int GetIntVal(string val)
    {
        // TryParse leaves 0 on failure, so empty, null, non-numeric or out-of-range text returns
        // 0.
        int tempVal = 0;

        int.TryParse(val, out tempVal);

        return tempVal;
    }

    /// <summary>
    /// Converts a string to a float. Returns value or 0.
    /// </summary>
    public float GetFloatVal(string val)
    {
        // Parses in the current culture, the same culture ToString uses when UpdateInspectorRect
        // fills the fields. Failure returns 0, so clearing a rect field saves 0 for it.
        float tempVal = 0;
        float.TryParse(val, out tempVal);

        return tempVal;
    }


    /// <summary>
    /// Refreshes the inspector for the current element selection.
    /// </summary>
    public void InitInspector()
    {
        // One selection shows the content and the element's name. More than one, counted in
        // ElementUtilities.eu.selectedElements, swaps in the multiple-selection warning after the
        // name has already been written to the now locked field. With no selection, the field
        // shows a fixed message instead.
        if (sec.hasSelectedElement())
        {
            ToggleInspectorContent(true, false);

            elementNameInput.text = sec.GetElementName();

            if (ElementUtilities.eu.selectedElements.Count > 1)
            {
                ToggleInspectorContent(true, true);
            }
        }
        else
        {
            ToggleInspectorContent(false, false);
            elementNameInput.text = "No Element Selected";
        }
    }



    /// <summary>
    /// Handler function for enabling and disabling item data for an element.
    /// </summary>
    private void ToggleInspectorContent(bool visible, bool multiple)
    {

        // multiple wins over visible and returns with its warning on. The other two cases fall
        // through to switch that warning off.
        if (multiple)
        {
            elementNameInput.interactable = false;
            viewContent.SetActive(false);
            noElementWarning.SetActive(false);
            multipleElementWarning.SetActive(true);
            return;
        }
        else if (visible)
        {
            elementNameInput.interactable = true;
            viewContent.SetActive(true);
            noElementWarning.SetActive(false);

        }
        else
        {
            elementNameInput.interactable = false;
            viewContent.SetActive(false);
            noElementWarning.SetActive(true);
        }

        multipleElementWarning.SetActive(false);
    }



    /// <summary>
    /// Updates the sav and element data based upon the elementNameInput value.
    /// </summary>
    public void UpdateElementName(string elementNameString)
    {
        // Passes the text to sec.SetElementName unchanged.
        sec.SetElementName(elementNameString);
    }

    /// <summary>
    /// Polls every frame to close the anchor-preset popup after a click.
    /// </summary>
    void Update()
    {
        // Only while the popup is open: the first frame the left button is held clears
        // rectPHActive and schedules ToggleRectPositioning 0.15 s later, which flips the popup
        // again and so normally closes it. Later frames of the same press schedule nothing. The
        // call goes by method name, so renaming ToggleRectPositioning breaks it without a compile
        // error.
        if (RectPositionHolder.activeSelf)
        {
            if (Input.GetMouseButton(0))
            {
                if (rectPHActive)
                {
                    rectPHActive = false;
                    this.Invoke("ToggleRectPositioning", 0.15f);
                }
            }
        }
    }

}  
