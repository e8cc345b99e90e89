/*
 * View hides its GameObject on Awake unless EnableOnAwake is set; ViewItem is one UI_View entry,
 * found by array position, supplying view_Obj and view_ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class View : MonoBehaviour {

    public bool EnableOnAwake;

    void Awake()
    {
        if (!EnableOnAwake) { this.gameObject.SetActive(false); }
    }
}

[System.Serializable] public class ViewItem
{
    public int view_ID;
    public GameObject view_Obj;
    public string view_Name;
    public string view_Desc;

    public ViewItem ()
    {
        view_Name="";
        view_Desc="";
    }
}
