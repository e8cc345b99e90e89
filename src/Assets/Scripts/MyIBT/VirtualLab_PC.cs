/*
 * One PC button in the virtual lab. InitItem fills in its host, name and status. Clicking it
 * records this object as the master's selected PC and passes those details to the master.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualLab_PC : MonoBehaviour
{
    public string hostname;
    public string friendlyName;

    bool showPopUp = false;
    bool showOptions = false;

    string welvozoID = "";
    int pcStatus;

    Database database;

    public Text PCText;

    void Start()
    {
        // Awake always runs before Start, so this lookup only repeats if Awake found no Database.
        if (database == null)
        {
            database = FindObjectOfType<Database>();
        }
    }

    void Awake()
    {
        if (database == null)
        {
            database = FindObjectOfType<Database>();
        }
    }

    public void BTN_Login()
    {
        VirtualLab_Master masterVLAB = FindObjectOfType<VirtualLab_Master>();
        // The selected PC is recorded on the master before its details are sent, so the master
        // already knows which object they belong to.
        masterVLAB.vlSelectedPC = this.gameObject;

        masterVLAB.setAdminDetails(friendlyName, hostname, pcStatus);
    }
    public void InitItem(string h, string f, int status)
    {
        hostname = h;
        friendlyName = f;

        PCText.text = friendlyName;
        pcStatus = status;

    }
}
