/*
 * Works on every active SlideElementItem under contentParent, nested ones included. It can refresh
 * each row's icon, or return the first row whose ElementID equals a SlideElement's elementID, and
 * null when none match.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlideElementLayerUpdateManager : MonoBehaviour
{
    public static SlideElementLayerUpdateManager sharedInstance;

    [SerializeField] RectTransform contentParent;

    /// <summary>
    /// sharedInstance stays null until an instance wakes, and each later instance replaces it.
    /// </summary>
    void Awake() => sharedInstance = this;

    public void UpdateLayerRepresentations()
    {
        var layerElements = contentParent.GetComponentsInChildren<SlideElementItem>();

        foreach (var element in layerElements)
        {
            element.SetupLayerIcon();
        }
    }

    public SlideElementItem GetLayerElementForSlideElement(SlideElement sElement)
    {
        var layerElements = contentParent.GetComponentsInChildren<SlideElementItem>();

        foreach (var element in layerElements)
        {
            if (element.ElementID != sElement.elementID) continue;
            return element;
        }

        return null;
    }
}
