using TMPro;
using UnityEngine;

public class SlideElementScaleHandles : MonoBehaviour {

    internal bool dragging;
    internal SlideElement currentTarget;

    /// <summary>
    ///     Assigns the scale tool to a different element target.
    /// </summary>
    /// <param name="element">The element to be scaled.</param>
    public void SetTarget(SlideElement element) {
        currentTarget = element;
    }

}
