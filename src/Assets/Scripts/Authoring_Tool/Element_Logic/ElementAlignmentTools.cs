using UnityEngine;

public class ElementAlignmentTools : MonoBehaviour
{
    public static ElementAlignmentTools sharedInstance;

    [Header("Snapping")]
    public bool snappingEnabled = false;
    [SerializeField] private float snapDistance = 8f;                           // canvas units

    // The element last checked and the canvas it sits on (its parent), in world corners
    private Vector3[] elementCorners = new Vector3[4];
    private Vector3[] canvasCorners = new Vector3[4];
    private Vector3 elementPos;
    private Vector2 canvasScale;                                                // world units per canvas unit

    void Awake() => sharedInstance = this;

    public void SetSnappingEnabled(bool b)
    {
        snappingEnabled = b;
    }

    /// <summary>
    /// True when an edge or the centre of the element lies within snapping distance of an edge or a centre line of its canvas
    /// </summary>
    public bool IsInSnappingDistance(RectTransform rt)
    {
        RectTransform canvas = rt.parent as RectTransform;
        if (canvas == null)
        {
            return false;
        }

        rt.GetWorldCorners(elementCorners);
        canvas.GetWorldCorners(canvasCorners);
        elementPos = rt.position;
        canvasScale = new Vector2((canvasCorners[2].x - canvasCorners[0].x) / canvas.rect.width, (canvasCorners[2].y - canvasCorners[0].y) / canvas.rect.height);

        Vector2 snapped = GetSnappedPosition(elementPos);
        return snapped.x != elementPos.x || snapped.y != elementPos.y;
    }

    /// <summary>
    /// Position of the element last checked (IsInSnappingDistance) moved so that its nearest edge or centre lies on the canvas line
    /// </summary>
    public Vector2 GetSnappedPosition(Vector3 pos)
    {
        float x = Snap(pos.x, elementCorners[0].x - elementPos.x, elementCorners[2].x - elementPos.x, canvasCorners[0].x, canvasCorners[2].x, canvasScale.x);
        float y = Snap(pos.y, elementCorners[0].y - elementPos.y, elementCorners[2].y - elementPos.y, canvasCorners[0].y, canvasCorners[2].y, canvasScale.y);
        return new Vector2(x, y);
    }

    // One axis: low edge, centre and high edge of the element (offsets from its position) against the canvas's low edge, centre and high edge
    private float Snap(float pos, float lowOffset, float highOffset, float canvasLow, float canvasHigh, float scale)
    {
        float[] offsets = { lowOffset, (lowOffset + highOffset) / 2f, highOffset };
        float[] lines = { canvasLow, (canvasLow + canvasHigh) / 2f, canvasHigh };

        float snapped = pos;
        float nearest = snapDistance * scale;
        foreach (float offset in offsets)
        {
            foreach (float line in lines)
            {
                float distance = Mathf.Abs(pos + offset - line);
                if (distance <= nearest)
                {
                    nearest = distance;
                    snapped = line - offset;
                }
            }
        }
        return snapped;
    }
}
