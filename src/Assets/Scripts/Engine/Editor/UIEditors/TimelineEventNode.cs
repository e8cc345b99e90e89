using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// A keyframe on the timeline: the UI of one CourseSlideEventNode of the slide open in the TimelineEditor.
// The node is a Slider stretched over the timeline; its value (0..1) is the marker position, the time is that share of the slide's length.
public class TimelineEventNode : MonoBehaviour, IPointerDownHandler {

    [Header ("Event Node Data")]
    public int eventNodeID;
    public string debugOutput;
    public float markerPos;
    public float timePos;

    [Header ("UI Elements")]
    [SerializeField]
    GameObject selectedObj;

    Slider slider;
    Slider Marker {
        get {
            if (slider == null) { slider = GetComponent<Slider> (); }
            return slider;
        }
    }
    bool settingMarker; // the marker is placed from the data, not moved by the user
    bool markerMoved; // the user moved the marker; the move is sorted in when the mouse lets it go

    // TimelineEditor sets eventNodeID and the Slider right after Instantiate; listening starts after that.
    void Start () {
        ReadNodeData ();
        Marker.onValueChanged.AddListener (MarkerMoved);
    }

    CourseSlideEventNode GetNodeData () {
        TimelineEditor te = TimelineEditor.tle;
        if (te.editingSlideID >= FileManager.fm.dataSet.courseModule[te.editingModuleID].ModuleSlides.Count) { return null; }
        foreach (CourseSlideEventNode c in FileManager.fm.dataSet.courseModule[te.editingModuleID].ModuleSlides[te.editingSlideID].CourseSlideEventNode) {
            if (c._EventID == eventNodeID) {
                return c;
            }
        }
        return null;
    }

    void ReadNodeData () {
        CourseSlideEventNode c = GetNodeData ();
        if (c == null) { return; }
        debugOutput = c._debugOutput;
        markerPos = c._markerPos;
        timePos = c._timePos;
    }

    // The slide's length changed (duration typed, audio loaded or cleared): the node keeps its place on the timeline, its time follows.
    public void RefreshNodeData () {
        CourseSlideEventNode c = GetNodeData ();
        if (c == null) { return; }
        TimelineEditor.tle.UpdateNodeMarkerValues (eventNodeID, c._markerPos, false);
        ReadNodeData ();
        UpdateMarkerPos ();
    }

    public void UpdateMarkerPos () {
        settingMarker = true;
        Marker.value = markerPos;
        settingMarker = false;
    }

    void MarkerMoved (float value) {
        if (settingMarker) { return; }
        markerPos = value;
        TimelineEditor.tle.UpdateNodeMarkerValues (eventNodeID, value, false);
        ReadNodeData ();
        markerMoved = true;
        Select ();
    }

    public void OnPointerDown (PointerEventData eventData) {
        Select ();
    }

    void Select () {
        // The first node (0:00) is fixed: TimelineEditor makes its Slider not interactable.
        if (!Marker.interactable) { return; }
        TimelineEditor te = TimelineEditor.tle;
        if (te.nodeSelected == gameObject) { return; }

        te.UpdateNodeSelected (false);
        te.nodeSelected = gameObject;
        te.isSelectingEventMarkerNode = true;
        te.UpdateNodeSelected (true);
        selectedObj.SetActive (true);
    }

    public void Deselect () {
        selectedObj.SetActive (false);
    }

    void Update () {
        // Sorting rebuilds every node of the timeline, so it waits for the end of the drag.
        if (markerMoved && !Input.GetMouseButton (0)) {
            markerMoved = false;
            TimelineEditor.tle.UpdateNodeMarkerValues (eventNodeID, markerPos, true);
            FileManager.fm.Activity ();
        }
    }
}
