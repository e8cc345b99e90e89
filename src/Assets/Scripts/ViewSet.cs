/*
 * Moves a chosen view to the end of its siblings, so UI draws it on top.
 */
using UnityEngine;

public class ViewSet : MonoBehaviour
{
    [SerializeField]
    Transform   root_view;

    public void ViewSetInit()
    {
        Debug.Log("View Set");
        root_view.SetAsLastSibling();
    }
}
