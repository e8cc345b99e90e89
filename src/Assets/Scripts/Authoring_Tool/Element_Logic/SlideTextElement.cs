/*
 * Makes a slide text box editable in the authoring tool. A double click turns on the TMP input
 * field, and each change is stored in the course data under the current module, slide, event node
 * and element. Every value change passes through UpdateText, which applies pending bold or italic,
 * tidies rich-text tags with ConsolidateTags and adds bullet prefixes in bullet mode. It then
 * copies the stored string to the displayed text and the layer list entry. Update watches Ctrl+B,
 * Ctrl+I, Escape and caret moves, and refreshes the inspector's bold and italic buttons through
 * OnTextSelected and SelectionHasTag. SetElementData loads font, colour, alignment, overflow and
 * text from the same data path.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SlideTextElement : SlideElement
{
    [HeaderAttribute("Text Specific Settings")]
	public TMP_InputField textInputContainer;
	public RectMask2D textMask;

    /// <summary>
    /// The input field's own text component; UpdateText and SetElementData write text and style
    /// onto it.
    /// </summary>
    internal TMP_Text innerText;
    
	private bool isInEditMode;
	private bool isDragging;
	/// <summary>
	/// Caret position seen in the previous edit-mode Update; a change cancels pending bold or
	/// italic and rechecks the tags around the caret.
	/// </summary>
	private int lastCaratPosition;
	private string lastKnownText;
	private string curTextSelection;

	/// <summary>
	/// Set by toggling bold or italic with an empty selection; UpdateText wraps the next typed
	/// character in the tag, and any caret move clears the flag.
	/// </summary>
	private bool shouldBNextChange;
	private bool shouldINextChange;

    /// <summary>
    /// When true, UpdateText keeps a '• ' at the start of every line.
    /// </summary>
    internal bool bulletMode;
    /// <summary>
    /// Ordered selection bounds from OnTextSelected; -1 means nothing recorded yet, which
    /// ToggleTagSelection reads as the whole text.
    /// </summary>
    internal int startSelectionIndex = -1;
	internal int endSelectionIndex = -1;
	/// <summary>
	/// Static, so it is shared by every text element; true while one of them has its input field in
	/// edit mode.
	/// </summary>
	public static bool isEditingAnyText;
	
	private void Awake()
	{
		this.elementType = ElementType.TEXT;
        this.innerText = textInputContainer.textComponent;
		// Every keystroke and every selection change of the field reach this element through these
		// two listeners.
		textInputContainer.onValueChanged.AddListener(UpdateText);
		textInputContainer.onTextSelection.AddListener(OnTextSelected);
    }

	private void UpdateText(string currentText)
	{
		// An empty value is stored and passed to the layer list as is, skipping the tag and bullet
		// processing below.
		if (currentText.Equals(""))
		{
			// The string lives at
			// courseModule[module].ModuleSlides[slide].CourseSlideEventNode[nodeIndex].courseSlideElement[elementID],
			// with module and slide taken from the SlideController on FileManager.fm.
			FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideElementText.textString = currentText;
			SlideElementItem emptyItem = SlideElementLayerUpdateManager.sharedInstance.GetLayerElementForSlideElement(this);
			if (emptyItem != null)
			{
				emptyItem.UpdateElementItem(currentText);
			}
			return;
		}
		if ((Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl)) && Input.GetKeyDown(KeyCode.I) && Regex.Matches(this.textInputContainer.text, "\t").Count > Regex.Matches(this.lastKnownText, "\t").Count)
		{
			int addedLength = this.textInputContainer.text.Length - this.lastKnownText.Length;
			this.textInputContainer.text = this.lastKnownText;
			this.textInputContainer.stringPosition -= addedLength;
		}
		// Wraps the character just typed. For example, 'abcdX' has the caret at 5, so '<b>' goes
		// in at 4 and '</b>' at 8 (caret + 3, because of the inserted tag). That gives
		// 'abcd<b>X</b>', and the caret moves to 8, just after X.
		if (this.shouldBNextChange)
		{
			this.shouldBNextChange = false;
			string boldText = this.textInputContainer.text.Insert(this.textInputContainer.stringPosition - 1, "<b>");
			boldText = boldText.Insert(this.textInputContainer.stringPosition + 3, "</b>");
			// SetTextWithoutNotify keeps this rewrite from firing onValueChanged and re-entering
			// UpdateText.
			this.textInputContainer.SetTextWithoutNotify(boldText);
			this.textInputContainer.stringPosition += 3;
		}
		if (this.shouldINextChange)
		{
			this.shouldINextChange = false;
			string italicText = this.textInputContainer.text.Insert(this.textInputContainer.stringPosition - 1, "<i>");
			italicText = italicText.Insert(this.textInputContainer.stringPosition + 3, "</i>");
			this.textInputContainer.SetTextWithoutNotify(italicText);
			this.textInputContainer.stringPosition += 3;
		}
		this.ConsolidateTags();
		// caretShift counts every inserted character (2 per bullet) so the caret follows the text.
		// For example, 'a\nb' first becomes 'a\n• b' and then gets the leading bullet, giving '•
		// a\n• b' with caretShift 4.
		if (this.bulletMode)
		{
			string bulletText = this.textInputContainer.text;
			int caretShift = 0;
			if (bulletText.Length == 1)
			{
				bulletText = bulletText.Insert(0, "• ");
				caretShift += 2;
			}
			MatchCollection matchCollection = Regex.Matches(bulletText, "\n");
			int insertedLength = 0;
			foreach (Match match in matchCollection)
			{
				// The match indexes come from the string before these insertions, so
				// insertedLength shifts each one to its place in the growing string.
				int newlineIndex = match.Index + insertedLength;
				// A newline already followed by '•' is left alone, so bullets are not doubled.
				if (newlineIndex != -1 && !(bulletText.Length > newlineIndex + 1 && bulletText.Substring(newlineIndex, 2).Equals("\n•")))
				{
					bulletText = bulletText.Remove(newlineIndex, 1);
					bulletText = bulletText.Insert(newlineIndex, "\n• ");
					insertedLength += 2;
					caretShift += 2;
				}
			}
			if (bulletText.Length > 0 && bulletText.IndexOf("• ") != 0)
			{
				bulletText = bulletText.Insert(0, "• ");
				caretShift += 2;
			}
			this.textInputContainer.SetTextWithoutNotify(bulletText);
			this.textInputContainer.stringPosition += caretShift;
		}
		// Zeroes the bottom and top offsets of the displayed text's rect, keeping the horizontal
		// offsets; Update repeats this every frame.
		RectTransform component = this.innerText.GetComponent<RectTransform>();
		component.offsetMin = new Vector2(component.offsetMin.x, 0f);
		component.offsetMax = new Vector2(component.offsetMax.x, 0f);
		// The processed input text becomes the stored value, and the displayed text is read back
		// from the data, so both match.
		FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideElementText.textString = this.textInputContainer.text;
		this.innerText.text = FileManager.fm.dataSet.courseModule[FileManager.fm.GetComponent<SlideController>().currentModuleIndex].ModuleSlides[FileManager.fm.GetComponent<SlideController>().SelectedID].CourseSlideEventNode[nodeIndex].courseSlideElement[elementID].courseSlideElementText.textString;
		SlideElementItem slideElementItem = SlideElementLayerUpdateManager.sharedInstance.GetLayerElementForSlideElement(this);
		if (slideElementItem != null)
		{
			// The layer list entry gets currentText, the value as it arrived, not the rewritten
			// text.
			slideElementItem.UpdateElementItem(currentText);
		}
	}

	private void Update()
	{
		if (!isInEditMode)
		{
			// The base class's HandleCursorMovement runs only while not editing.
			this.HandleCursorMovement();
		}
		
		RectTransform component = this.innerText.GetComponent<RectTransform>();
		component.offsetMin = new Vector2(component.offsetMin.x, 0f);
		component.offsetMax = new Vector2(component.offsetMax.x, 0f);


		if (this.isSelected && this.isInEditMode)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				this.DisableSelection();
				return;
			}
			bool ctrlHeld = Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl);
			if (ctrlHeld && Input.GetKeyDown(KeyCode.B))
			{
				this.ToggleTagSelection("<b>");
			}
			else if (ctrlHeld && Input.GetKeyDown(KeyCode.I))
			{
				this.ToggleTagSelection("<i>");
			}
			else
			{
				this.lastKnownText = this.textInputContainer.text;
			}
			// A caret move cancels pending bold and italic. It then counts as an empty selection
			// at the caret, so the inspector buttons follow the tags around it.
			if (this.textInputContainer.stringPosition != this.lastCaratPosition)
			{
				if (this.shouldBNextChange)
				{
					this.shouldBNextChange = false;
				}
				if (this.shouldINextChange)
				{
					this.shouldINextChange = false;
				}
				this.lastCaratPosition = this.textInputContainer.stringPosition;
				this.OnTextSelected("", this.textInputContainer.stringPosition, this.textInputContainer.stringPosition);
			}
		}
	}

	/// <summary>
	/// Stores the selection bounds in order and the selected substring. It asks SelectionHasTag
	/// whether the selection is italic and bold and sets the matching inspector buttons.
	/// </summary>
	private void OnTextSelected(string selectedString, int indexS, int indexE)
    {
		this.startSelectionIndex = Mathf.Min(indexS, indexE);
		this.endSelectionIndex = Mathf.Max(indexE, indexS);
		// The substring uses indexS and indexE as given; when indexE is below indexS the stored
		// selection is empty.
		if (indexE - indexS >= 0)
		{
			this.curTextSelection = textInputContainer.text.Substring(indexS, indexE - indexS);
		}
		else
		{
			this.curTextSelection = "";
		}
		SlideElementInspector slideElementInspector = UnityEngine.Object.FindObjectOfType<SlideElementInspector>();
		int startIndex = this.startSelectionIndex;
		int endIndex = this.endSelectionIndex;
		bool textItalicButton = this.SelectionHasTag("<i>", ref startIndex, ref endIndex, this.textInputContainer.text);
		// SelectionHasTag may have widened the copies to the italic tag pair, so they are reset
		// before the bold check.
		startIndex = this.startSelectionIndex;
		endIndex = this.endSelectionIndex;
		slideElementInspector.SetTextItalicButton(textItalicButton);
		bool textBoldButton = this.SelectionHasTag("<b>", ref startIndex, ref endIndex, this.textInputContainer.text);
		slideElementInspector.SetTextBoldButton(textBoldButton);
	}

	/// <summary>
	/// There are three outcomes. If the selection, or the whole text when none is recorded, is
	/// already in the tag, that tag pair is stripped. An empty selection at the caret only flips
	/// the pending flag for the next typed character. Otherwise the selection is wrapped in the
	/// tag.
	/// </summary>
	public void ToggleTagSelection(string tag)
	{
		// For example, '<b>' becomes '</b>'. The lengths 3 and 4 used below match one-letter tags
		// like these.
		string closeTag = tag.Replace("<", "</");
		string fullText = this.textInputContainer.text;
		int start = (this.startSelectionIndex == -1) ? 0 : this.startSelectionIndex;
		// With no recorded selection the whole text is used, from 0 to Length - 1.
		int end = (this.endSelectionIndex == -1) ? (fullText.Length - 1) : this.endSelectionIndex;
		if (this.SelectionHasTag(tag, ref start, ref end, fullText))
		{
			// For example, with 'hi' selected (3..5) in '<b>hi</b>', SelectionHasTag widens the
			// bounds to 0..8 and end becomes 9, just past '</b>'. The 7 tag characters are cut,
			// leaving 'hi', and the caret goes to 9 - 7 = 2.
			end = fullText.Substring(0, Mathf.Min(fullText.Length, end + 4)).LastIndexOf(closeTag) + 4;
			string selection = fullText.Substring(start, end - start);
			int tagsLength = 0;
			// tagsLength is the number of removed characters, so the unchanged tail is taken from
			// after the original span.
			tagsLength += Regex.Matches(selection, tag).Count * 3;
			tagsLength += Regex.Matches(selection, closeTag).Count * 4;
			selection = selection.Replace(tag, "");
			selection = selection.Replace(closeTag, "");
			// Assigning text, rather than using SetTextWithoutNotify, fires onValueChanged, so
			// UpdateText processes and stores the result.
			this.textInputContainer.text = fullText.Substring(0, start) + selection + fullText.Substring(start + selection.Length + tagsLength);
			int caret = end - 7;
			// With no selection, the caret is moved back by the 3-character opening tag removed
			// before it.
			if (this.startSelectionIndex == this.endSelectionIndex)
			{
				caret = this.startSelectionIndex - 3;
			}
			this.textInputContainer.stringPosition = caret;
			return;
        }
		else if (start == end && curTextSelection != null && curTextSelection.Length == 0)
		{
			if (tag.Equals("<b>"))
			{
				this.shouldBNextChange = !this.shouldBNextChange;
				UnityEngine.Object.FindObjectOfType<SlideElementInspector>().SetTextBoldButton(this.shouldBNextChange);
                return;
			}
			if (tag.Equals("<i>"))
			{
				this.shouldINextChange = !this.shouldINextChange;
				UnityEngine.Object.FindObjectOfType<SlideElementInspector>().SetTextItalicButton(this.shouldINextChange);
			}
			return;
		}
		start = ((this.startSelectionIndex == -1) ? 0 : this.startSelectionIndex);
		end = ((this.endSelectionIndex == -1) ? (fullText.Length - 1) : this.endSelectionIndex);
		fullText = fullText.Insert(start, tag);
		// The close tag goes 3 later to account for the inserted opening tag. For example,
		// selecting 1..3 in 'ahi' gives 'a<b>hi</b>' with the caret at 6, just before '</b>'.
		fullText = fullText.Insert(end + 3, closeTag);
		this.textInputContainer.text = fullText;
		this.textInputContainer.stringPosition = end + 3;
	}
	/// <summary>
	/// Returns true when the selection contains both tags, or lies after an opening tag of this
	/// letter with no close tag between. In the second case startIndex is widened to that opening
	/// '&lt;' and endIndex to the '&gt;' of the next close tag, or to the last index when there is
	/// none. On false both bounds are restored.
	/// </summary>
	public bool SelectionHasTag(string tag, ref int startIndex, ref int endIndex, string source)
    {
		if (source.Length == 0)
		{
			return false;
		}
		int savedStart = startIndex;
		int savedEnd = endIndex;
		string selection = source.Substring(startIndex, endIndex - startIndex);
		if (selection.Contains(tag) && selection.Contains(tag.Replace("<", "</")))
		{
			return true;
		}
		bool searchDone = false;
		bool foundOpenTag = false;
		int i = Mathf.Min(startIndex, source.Length - 1);
		if (startIndex != endIndex)
		{
			// For a non-empty selection the scan starts 3 further on, so an opening tag at the
			// very start of the selection is still found.
			i += 3;
		}
		while (!searchDone)
		{
			// Scanning backwards, the first tag of this letter decides: a closing one means the
			// selection is outside, an opening one means inside. Running below index 3 ends the
			// search with no tag found.
			if (i > 1 && i < source.Length - 1)
			{
				if (source[i] == '>' && source[i - 1] == tag[1] && source[i - 2] == '/' && i > 3 && source[i - 3] == '<')
				{
					searchDone = true;
				}
				else if (source[i] == '>' && source[i - 1] == tag[1] && source[i - 2] == '<')
				{
					searchDone = true;
					foundOpenTag = true;
					startIndex = i - 2;
				}
			}
			if (i < 3)
			{
				searchDone = true;
			}
			i--;
		}
		if (foundOpenTag)
		{
			bool foundCloseTag = false;
			searchDone = false;
			// Searches forward from the selection end for the matching '</x>'.
			for (i = endIndex; !searchDone; i++)
			{
				if (source.Length <= i + 3)
				{
					searchDone = true;
				}
				else if (source[i] == '<' && source[i + 1] == '/' && source[i + 2] == tag[1] && source[i + 3] == '>')
				{
					searchDone = true;
					foundCloseTag = true;
					endIndex = i + 3;
				}
			}
			if (!foundCloseTag)
			{
				endIndex = source.Length - 1;
			}
		}
		if (!foundOpenTag)
		{
			startIndex = savedStart;
			endIndex = savedEnd;
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Flips bullet mode and rewrites the whole text. Turning it on puts '• ' after each newline,
	/// and before the first line unless the text starts with a newline. Turning it off removes
	/// every '•' with or without its space, including ones the user typed. The caret then goes to
	/// Length - 1.
	/// </summary>
	public void ToggleBulletLines()
    {
		Debug.Log("<color=orange>Switching Bullet Mode</color>");
		this.bulletMode = !this.bulletMode;
		String text = this.textInputContainer.text;
		
		if (this.bulletMode)
        {
			text = text.Replace("\n", "\n• ");
			if(text.Length > 0 && text[0] != '\n' )
            {
				text = text.Insert(0, "• ");
            }
        }
		else
        {
			text = text.Replace("\n• ", "\n");
			text = text.Replace("\n•", "\n");
			text = text.Replace("• ", "");
			text = text.Replace("•", "");
        }
		UnityEngine.Object.FindObjectOfType<SlideElementInspector>().SetBulletModeButton(this.bulletMode);
		// Assigning text fires onValueChanged, so UpdateText runs on the rewritten text with the
		// new mode.
		textInputContainer.text = text;
		this.textInputContainer.stringPosition = this.textInputContainer.text.Length - 1;
	}

	/// <summary>
	/// Cleans rich-text tags in three passes, each re-parsing the string with GetTags. Pass one
	/// drops a repeated opening tag with no close of the same name between:
	/// '&lt;b&gt;a&lt;b&gt;b&lt;/b&gt;' becomes '&lt;b&gt;ab&lt;/b&gt;'. It also drops a closing
	/// tag followed by another close of that name before any reopening:
	/// '&lt;b&gt;a&lt;/b&gt;b&lt;/b&gt;' becomes '&lt;b&gt;ab&lt;/b&gt;'.
	/// </summary>
	public void ConsolidateTags()
	{
		string str = this.textInputContainer.text;
		List<TagData> list = this.GetTags(str);
		for (int i = 0; i < list.Count; i++)
		{
			TagData tagData = list[i];
			bool keepTag = true;
			if (!tagData.isCloseTag)
			{
				for (int j = i - 1; j >= 0; j--)
				{
					TagData tagData2 = list[j];
					if (!tagData2.isCloseTag && tagData2.innerString.Equals(tagData.innerString))
					{
						keepTag = false;
						break;
					}
					if (tagData2.isCloseTag && tagData2.innerString.Equals(tagData.innerString))
					{
						break;
					}
				}
				if (!keepTag)
				{
					keepTag = true;
					tagData.flagForRemove = true;
				}
			}
            else
            {
                for (int j = i + 1; j < list.Count; j++)
                {
                    TagData tagData2 = list[j];
                    if (tagData2.isCloseTag && tagData2.innerString.Equals(tagData.innerString))
                    {
                        keepTag = false;
                        break;
                    }
                    if (!tagData2.isCloseTag && tagData2.innerString.Equals(tagData.innerString))
                    {
                        break;
                    }
                }
                if (!keepTag)
                {
                    keepTag = true;
                    tagData.flagForRemove = true;
                }
            }
		}
		int removedLength = 0;
		foreach (TagData tagData in list)
		{
			if (tagData.flagForRemove)
			{
				// An opening tag is 2 + name length characters and a closing tag 3 + name length.
				// Tags are cut in index order, so subtracting removedLength maps each original
				// index into the shortened string.
				int tagLength = tagData.isCloseTag ? (3 + tagData.innerString.Length) : (2 + tagData.innerString.Length);
				str = str.Substring(0, tagData.index - removedLength) + str.Substring(tagData.index + tagLength - removedLength);
				removedLength += tagLength;
			}
		}
		// Pass two removes an opening tag immediately followed by its close, together with that
		// close. Indexes are checked against source, the string before this pass.
		list = this.GetTags(str);
		removedLength = 0;
		string source = str;
		for (int i = 0; i < list.Count; i++)
		{
			TagData tagData = list[i];
			bool keepTag = true;
			if (tagData.isCloseTag)
			{
				if (tagData.index >= 3 && source[tagData.index - 1] == '>' && source[tagData.index - 2] == tagData.innerString[0] && source[tagData.index - 3] == '<')
				{
					keepTag = false;
				}
			}
			else if (source.Length > tagData.index + 6 && source[tagData.index + 3] == '<' && source[tagData.index + 4] == '/' && source[tagData.index + 5] == tagData.innerString[0] && source[tagData.index + 6] == '>')
			{
				keepTag = false;
			}
			if (!keepTag)
			{
				int tagLength = tagData.isCloseTag ? (3 + tagData.innerString.Length) : (2 + tagData.innerString.Length);
				str = str.Substring(0, tagData.index - removedLength) + str.Substring(tagData.index + tagLength - removedLength);
				removedLength += tagLength;
			}
		}
		// Pass three keeps an opening tag only if a close of the same name follows anywhere, and a
		// closing tag only if a matching opening tag precedes it. For example, '</b>x<b>' becomes
		// 'x'.
		list = this.GetTags(str);
		removedLength = 0;
        for (int i = 0; i < list.Count; i++)
        {
            TagData tagData = list[i];
            bool partnerTagIsPlaced = false;
			if (!tagData.isCloseTag)
            {
                for(int j = i + 1; j < list.Count; j++)
                {
                    TagData tagData2 = list[j];
                    if(tagData2.isCloseTag)
                    {
                        if(tagData2.innerString.Equals(tagData.innerString))
                        {
                            partnerTagIsPlaced = true;
                            break;
                        }
                    }
                }
            }
			else
            {
                for (int j = i - 1; j >= 0; j--)
                {
                    TagData tagData2 = list[j];
                    if (!tagData2.isCloseTag)
                    {
                        if (tagData2.innerString.Equals(tagData.innerString))
                        {
                            partnerTagIsPlaced = true;
                            break;
                        }
                    }
                }
            }
			if (!partnerTagIsPlaced)
            {
				int tagLength = tagData.isCloseTag ? (3 + tagData.innerString.Length) : (2 + tagData.innerString.Length);
				str = str.Substring(0, tagData.index - removedLength) + str.Substring(tagData.index + tagLength - removedLength);
				removedLength += tagLength;
			}
		}
		this.textInputContainer.text = str;
	}
	/// <summary>
	/// Lists every '&lt;...&gt;' span with the index of its '&lt;' and the text between the
	/// brackets. Any '&lt;' in plain text starts a tag that runs to the next '&gt;', and an
	/// unclosed '&lt;' at the end adds no entry.
	/// </summary>
	private List<TagData> GetTags(string source)
	{
		List<TagData> list = new List<TagData>();
		int i = 0;
		int index = 0;
		string tagText = "";
		bool inTag = false;
		while (i < source.Length)
		{
			if (!inTag)
			{
				if (source[i] == '<')
				{
					index = i;
					inTag = true;
				}
			}
			else if (source[i] == '>')
			{
				inTag = false;
				list.Add(new TagData(tagText, index));
				index = -1;
				tagText = "";
			}
			else
			{
				tagText += source[i];
			}
			i++;
		}
		return list;
	}
	/// <summary>
	/// Turns on the input field, sets the shared editing flag, and focuses the field with its whole
	/// text selected.
	/// </summary>
	private void EnableEditMode()
	{
		if (!this.isInEditMode)
		{
			this.isInEditMode = true;
			this.textInputContainer.enabled = true;
            SlideTextElement.isEditingAnyText = true;
            textInputContainer.onFocusSelectAll = true;
			this.textInputContainer.Select();
			this.textInputContainer.ActivateInputField();
		}
	}
	/// <summary>
	/// The caret is sent to the end before the field is deactivated and disabled; the shared
	/// editing flag is then cleared.
	/// </summary>
	private void DisableEditMode()
	{
		if (this.isInEditMode)
		{
			this.isInEditMode = false;
			this.textInputContainer.caretPosition = int.MaxValue;
			this.textInputContainer.MoveToEndOfLine(false, false);
			this.textInputContainer.DeactivateInputField(false);
			this.textInputContainer.enabled = false;
            SlideTextElement.isEditingAnyText = false;
			FileManager.fm.Activity();
		}
	}
	/// <summary>
	/// Clears the field without notifying, so UpdateText does not write an empty string into the
	/// course data.
	/// </summary>
	protected override void OnDisable()
    {
		if (this.textInputContainer != null)
        {
            this.textInputContainer.SetTextWithoutNotify(null);
        }
	}

    /// <summary>
    /// Only a double click with no drag in progress enters edit mode.
    /// </summary>
    public override void OnPointerUp(PointerEventData data)
	{
		if (!this.isDragging && !this.isInEditMode && data.clickCount == 2)
		{
			this.EnableEditMode();
		}
	}

	/// <summary>
	/// isDragging is tracked even in edit mode, but the base drag handling runs only outside it.
	/// </summary>
	public override void OnDrag(PointerEventData data)
	{
		this.isDragging = true;
        if (this.isInEditMode)
        {
			return;
        }
        base.OnDrag(data);
	}

	public override void OnEndDrag(PointerEventData data)
	{
		this.isDragging = false;
        if (this.isInEditMode)
        {
			return;
        }
        base.OnEndDrag(data);
	}

	/// <summary>
	/// Syncs the inspector's bullet button with this element's mode whenever it is selected.
	/// </summary>
	protected override void SelectObject(bool activated)
	{
		base.SelectObject(activated);
		UnityEngine.Object.FindObjectOfType<SlideElementInspector>().SetBulletModeButton(this.bulletMode);
	}

	/// <summary>
	/// Only acts when selected. It clears the drag state and ends edit mode too.
	/// </summary>
	public override void DisableSelection()
	{
		if (this.isSelected)
		{
			base.DisableSelection();
			this.isDragging = false;
			if (this.isInEditMode)
			{
				this.DisableEditMode();
			}
		}
	}
	/// <summary>
	/// Loads style and text from the same course-data path, using the base class's current module
	/// and slide. The text is set without notify, so loading neither runs UpdateText nor writes
	/// back. Outside editor mode the Image stops receiving raycasts.
	/// </summary>
	public override void SetElementData()
	{
		base.SetElementData();
		this.SetTextElementFont(FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.fontIndex);
		this.SetTextElementFontWeight(FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.fontWeight);
		this.innerText.fontSize = FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.fontSize;
		this.bulletMode = FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.isBulletMode;
		Color color;
		color.a = FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.colorA;
		color.r = FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.colorR;
		color.g = FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.colorG;
		color.b = FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.colorB;
		this.innerText.color = color;
		this.innerText.lineSpacing = FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.lineSpacing;
		this.SetTextElementAlignment(FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.alignmentX, FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.alignmentY);
		this.SetTextElementOverflow(FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.textOverflow);
		this.innerText.enableAutoSizing = FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.bestFit;
		this.innerText.fontSizeMin = FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.bestFitMin;
		this.innerText.fontSizeMax = FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.bestFitMax;
		this.textInputContainer.SetTextWithoutNotify(FileManager.fm.dataSet.courseModule[base.GetCurrentModule()].ModuleSlides[base.GetCurrentSlide()].CourseSlideEventNode[this.nodeIndex].courseSlideElement[this.elementID].courseSlideElementText.textString);
		if (!FileManager.fm.isEditorMode)
		{
			base.GetComponent<Image>().raycastTarget = false;
		}
	}
	private void SetTextColor(Color c)
	{
		this.innerText.color = c;
	}
	private void SetTextElementFont(int fontIndex)
	{
		// fontIndex indexes FontData.data.validFonts directly, and the same asset goes to both the
		// display text and the input field.
		this.innerText.font = FontData.data.validFonts[fontIndex];
		this.textInputContainer.fontAsset = FontData.data.validFonts[fontIndex];
	}
	/// <summary>
	/// A negative index means regular weight. Otherwise the weight is looked up for the current
	/// font, so SetTextElementFont must run first, as it does in SetElementData.
	/// </summary>
	private void SetTextElementFontWeight(int fontWeightIndex)
	{
		if (fontWeightIndex < 0)
		{
			this.innerText.fontWeight = FontWeight.Regular;
			return;
		}
		this.innerText.fontWeight = FontData.GetWeightForIndex(fontWeightIndex, this.innerText.font);
	}
	/// <summary>
	/// x picks left, centre or right (0-2) and y picks top, middle or bottom (0-2), so x 2, y 1
	/// gives MidlineRight. Any other pair leaves the alignment unchanged.
	/// </summary>
	private void SetTextElementAlignment(int x, int y)
	{
		if (x == 0 && y == 0)
		{
			this.innerText.alignment = (TextAlignmentOptions.TopLeft);
			return;
		}
		if (x == 0 && y == 1)
		{
			this.innerText.alignment = (TextAlignmentOptions.MidlineLeft);
			return;
		}
		if (x == 0 && y == 2)
		{
			this.innerText.alignment = (TextAlignmentOptions.BottomLeft);
			return;
		}
		if (x == 1 && y == 0)
		{
			this.innerText.alignment = (TextAlignmentOptions.Top);
			return;
		}
		if (x == 1 && y == 1)
		{
			this.innerText.alignment = (TextAlignmentOptions.Midline);
			return;
		}
		if (x == 1 && y == 2)
		{
			this.innerText.alignment = (TextAlignmentOptions.Bottom);
			return;
		}
		if (x == 2 && y == 0)
		{
			this.innerText.alignment = (TextAlignmentOptions.TopRight);
			return;
		}
		if (x == 2 && y == 1)
		{
			this.innerText.alignment = (TextAlignmentOptions.MidlineRight);
			return;
		}
		if (x == 2 && y == 2)
		{
			this.innerText.alignment = (TextAlignmentOptions.BottomRight);
		}
	}
	private void SetTextElementOverflow(int val)
	{
		// Both cases wrap words. 0 turns the RectMask2D off, 1 turns it on to clip the text, and
		// other values change nothing.
		switch (val)
		{
		case 0:
			this.innerText.enableWordWrapping = true;
			this.textMask.enabled = false;
			return;
		case 1:
			this.textMask.enabled = true;
			this.innerText.enableWordWrapping = true;
			return;
		default:
			return;
		}
	}
	/// <summary>
	/// One parsed tag. innerString is its name with '&lt;', '&gt;' and '/' stripped, and isCloseTag
	/// is set when a '/' appears anywhere. index is the position of '&lt;', and flagForRemove is
	/// used by the first ConsolidateTags pass.
	/// </summary>
	private class TagData
	{
		public TagData(string s, int i)
		{
			this.isCloseTag = s.Contains("/");
			this.innerString = s.Replace("/", "").Replace("<", "").Replace(">", "");
			this.index = i;
		}
		public string innerString;
		public int index;
		public bool isCloseTag;
		public bool flagForRemove;
	}
}
