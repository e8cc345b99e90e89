/*
 * One selectable lab entry: InitItem stores the lab ID and shows the room name, and the select
 * button hands both to the scene's VirtualLab_Master.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualLab_LabItem : MonoBehaviour
{
    public Text LabText;
    public string LabID;

    public void BTN_SelectLab()
    {
        VirtualLab_Master masterManager = FindObjectOfType<VirtualLab_Master>();

        // The active lab ID is set on the master before the floor plan is built for that same ID.
        masterManager.vlActiveLabID = LabID;
        masterManager.makeFloorPlanPC(LabID);
        masterManager.UpdateBrowsingRoom(LabText.text);
        masterManager.SelectedMachine(false);
    }

    public void InitItem(string labID, string roomName)
    {
        LabID = labID;
        LabText.text = roomName;
    }
}
