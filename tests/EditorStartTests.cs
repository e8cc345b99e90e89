// The authoring tool's start (example editor): menus, their items and the items' state.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorStartTests
{
    /// <summary>The open File menu's items, as NavigationController finds them (tag _File).</summary>
    static Toggle[] OpenFileMenu()
    {
        // Clicking the File entry opens the menu, so its items exist when they are looked up by
        // tag.
        Player.Execute("click MenuBar/File");
        return GameObject.FindGameObjectsWithTag("_File").Select(g => g.GetComponent<Toggle>()).ToArray();
    }

    [Fact]
    public void E14_MenusListItemsAndEnableByState()
    {
        TestScene.Build("editor");
        Toggle[] items = OpenFileMenu();
        // Each item's label is the Text on its third child.
        Assert.Equal(new[] { "New Course", "Open Course", "Save Course", "Save Course As", "Close Course", "Exit" },
            items.Select(t => t.transform.GetChild(2).GetComponent<Text>().text));
        // With no course open, Save, Save As and Close are disabled, while New, Open and Exit are
        // enabled.
        Assert.Equal(new[] { true, true, false, false, false, true }, items.Select(t => t.interactable));

        // After New Course, every item is enabled.
        Player.Execute("call NavigationController._File 0");
        items = OpenFileMenu();
        Assert.True(FileManager.fm.activeFile);
        Assert.All(items, t => Assert.True(t.interactable));
        Assert.Empty(Player.Errors);
    }

    [Fact]
    public void E14_HelpShowsAboutAndSupportEditTogglesSnapping()
    {
        TestScene.Build("editor");
        EditorFileTests.Menu("_Help 0");
        Assert.True(ViewController.vc.getUIPanel(2).activeSelf);
        EditorFileTests.Menu("_Help 1");
        // Help 1 opens the documentation address, checked as the last URL the player opened.
        Assert.Equal("http://www.docs-portal.example/XC/Documentation", Player.OpenedUrls.Last());
        EditorFileTests.Menu("_Edit 7");
        Assert.True(ElementAlignmentTools.sharedInstance.snappingEnabled);
        // Edit 7 toggles snapping, and the Edit menu's option 7 carries a check mark while
        // snapping is on. A second call turns it off.
        Assert.Equal("✓ Toggle Snapping", NavigationController.nc.d_edit.options[7].text);
        EditorFileTests.Menu("_Edit 7");
        Assert.False(ElementAlignmentTools.sharedInstance.snappingEnabled);
    }

    [Fact]
    public void E14_SlideInspectorShowsTheSelectedSlide()
    {
        EditorCourse.Open();
        CourseModuleSlide slide = EditorCourse.Slide(0, 1);
        Player.Run(0.35);
        EditorFileTests.Menu("_Window 2");
        // The slide at index 1 is shown as "Slide 2 of 5", numbered from one among the module's
        // five slides.
        Assert.Equal(new[] { slide.SlideName, "Slide 2 of 5", slide.CourseSlideEventNode.Count + " Event Nodes" },
            new[] { "slideName", "slideNumber", "slideNodes" }.Select(f => EditorCourse.Text("SlideInspector/Properties/" + f)));
        Assert.Empty(Player.Errors);
    }
}
