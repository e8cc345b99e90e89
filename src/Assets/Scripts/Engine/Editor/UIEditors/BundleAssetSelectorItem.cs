/*
 * Shows one bundle asset as a selectable row: SetData fills its texts and fields, and Select
 * clears the mark on every row under the same parent, marks this one and hands its path to
 * TimelineEditor.
 */
using UnityEngine;
using UnityEngine.UI;

public class BundleAssetSelectorItem : MonoBehaviour
{
    public Text assetName;
    public Text assetID;
    public GameObject selectedObj;
    public string assetPath = "";
    public int aID = -1;


    public void Select()
    {
        // The loop includes this row itself, which is marked again just below.
        foreach (Transform m in transform.parent)
        {
            m.GetComponent<BundleAssetSelectorItem>().Deselect();
        }

        TimelineEditor.tle.UpdateTempBundleAssetName(assetPath);
        selectedObj.SetActive(true);
    }

    public void Deselect()
    {
        selectedObj.SetActive(false);
    }

    public void SetData(string name, int id, string path) {
        assetName.text = name;
        assetID.text = id.ToString();
        aID = id;
        assetPath = path;
    }
}
