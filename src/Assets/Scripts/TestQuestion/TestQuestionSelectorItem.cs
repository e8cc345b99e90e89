/*
 * Represents one selectable question in a picker list. Selecting it clears every sibling's marker
 * and reports qID to TimelineEditor.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestQuestionSelectorItem : MonoBehaviour
{
    public Text questionName;
    public Text questionID;
    public GameObject selectedObj;
    public GameObject isUsedIcon;
    public int qID=-1;
    

    public void Select()
    {
        // Every sibling under the parent is expected to carry this component.
        foreach (Transform m in transform.parent)
        {
            m.GetComponent<TestQuestionSelectorItem>().Deselect();
        }

        TimelineEditor.tle.UpdateSelectedQuestion(qID);
        selectedObj.SetActive(true);
    }

    public void Deselect()
    {
        selectedObj.SetActive(false);
    }

    public void SetData(string name, int id, int selected, bool isUsed) {
        questionName.text = name;
        // The number shown is 1-based while qID stays 0-based. A row whose id equals selected
        // selects itself as soon as its data is set.
        questionID.text = (id+1).ToString();
        qID = id;
        isUsedIcon.SetActive(isUsed);

        if (id == selected)
        {
            Select();
        }
    }
}
