/*
 * Drives a lab-admin screen from the lab access data held by the shared Database object. It builds
 * a row of lab buttons and a grid of machine buttons, lets the admin select a machine, and shows
 * that machine's user, course, module and page. Selecting a reachable machine through
 * setAdminDetails wires the login and logout buttons and, through updateUserDetails, starts a
 * repeating getMachineStatus web-service call. Update waits for the Database's
 * doneGetLabAdminStatus flag, then copies the returned status into the panel and toggles the login
 * or logout controls. vlSelectedPC must be set before setAdminDetails is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VirtualLab_Master : MonoBehaviour
{
    public GameObject virtualPCItem;
    public GameObject virtualLabItem;

    public GameObject Admin_PC;
    public GameObject Admin_NORCATID;
    public GameObject Admin_BTNLogin;
    public GameObject Admin_BTNLogout;

    public GameObject Admin_CourseName;
    public GameObject Admin_Module;
    public GameObject Admin_Page;

    public GameObject Admin_Login_WelvozoID;
    public Text Admin_Login_WelvozoID_Text;

    public Text browsingLabText;
    public GameObject noMachineSelected;
    public GameObject adminOptionsContainer;
    public GameObject machineOffline;

    public Transform virtualPCContainer;
    public Transform virtualLabContainer;

    public string hostname = "";
    public string friendlyName = "";
    /// <summary>
    /// ID of the user on the selected machine; it is taken from each status result in Update and
    /// sent with a logout, while doLogin uses it only briefly for the typed ID and then blanks it.
    /// </summary>
    public string welvozoID = "";

    /// <summary>
    /// Found in the scene by Awake, with Start as a second try; Update dereferences it every frame,
    /// so a scene without a Database object throws there.
    /// </summary>
    Database database;

    /// <summary>
    /// Button of the selected machine; setAdminDetails reads its colors to decide whether the
    /// machine is treated as offline.
    /// </summary>
    public GameObject vlSelectedPC;
    /// <summary>
    /// Lab whose machines are drawn; while it is empty, makeFloorPlan makes the first lab in the
    /// data active.
    /// </summary>
    public string vlActiveLabID = "";
    bool showNORCATIDPrompt = false;

    void Start()
    {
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

    void Update()
    {
        if (database.doneGetLabAdminStatus)
        {
            // Clearing the flag first makes each status result update the panel once, instead of
            // on every frame.
            database.doneGetLabAdminStatus = false;

            string machineWelvozoID = database.dataStore.adminMachineStatus.WelvozoID.Trim();
            welvozoID = machineWelvozoID;
            Admin_NORCATID.GetComponent<Text>().text = machineWelvozoID;

            // An empty course name is shown as the main menu, with module and page set to N/A.
            if (database.dataStore.adminMachineStatus.CourseName.Trim() == "")
            {
                Admin_CourseName.GetComponent<Text>().text = "Main Menu";
                Admin_Module.GetComponent<Text>().text = "N/A";
                Admin_Page.GetComponent<Text>().text = "N/A";
            }
            else
            {
                Admin_CourseName.GetComponent<Text>().text = database.dataStore.adminMachineStatus.CourseName.Trim();
                Admin_Module.GetComponent<Text>().text = database.dataStore.adminMachineStatus.ModuleNumber.Trim();
                // Page is shown as current over total, e.g. PageNumber "3" and PageCount "12" give
                // "3 / 12".
                Admin_Page.GetComponent<Text>().text = database.dataStore.adminMachineStatus.PageNumber.Trim() + " / " + database.dataStore.adminMachineStatus.PageCount.Trim();
            }

            // With no user on the machine, the ID entry and login button are shown and logout is
            // hidden; otherwise the reverse, and the entry text is cleared either way.
            if (machineWelvozoID == "")
            {
                Admin_NORCATID.GetComponent<Text>().text = "N/A";
                Admin_BTNLogout.SetActive(false);
                Admin_BTNLogin.SetActive(true);
                Admin_Login_WelvozoID.SetActive(true);
                Admin_Login_WelvozoID_Text.GetComponent<Text>().text = "";
            }
            else
            {
                Admin_Login_WelvozoID_Text.GetComponent<Text>().text = "";
                Admin_BTNLogin.SetActive(false);
                Admin_Login_WelvozoID.SetActive(false);
                Admin_BTNLogout.SetActive(true);
            }
        }
    }

    public void makeFloorPlan()
    {
        //Clear Old Components
        foreach (Transform tChild in virtualPCContainer)
        {
            // Destroy is deferred to the end of the frame, so removing children while iterating
            // the transform does not disturb the loop.
            Destroy(tChild.gameObject);
        }

        foreach (Transform tChild in virtualLabContainer)
        {
            Destroy(tChild.gameObject);
        }


        //Draw the Rooms/MachineInfo
        string firstLabID = "";
        foreach (LabInfo tLab in database.dataStore.labAccess.LabInfo)
        {
            GameObject tGO = Instantiate(virtualLabItem);
            tGO.GetComponent<VirtualLab_LabItem>().InitItem(tLab.LabID, tLab.RoomName);
            tGO.transform.SetParent(virtualLabContainer);
            tGO.transform.localScale = Vector3.one;

            // Only when no lab is active yet does the first lab in the list become active; on that
            // first pass tLab is LabInfo[0], so the banner names the same lab.
            if (vlActiveLabID == "" && firstLabID == "")
            {
                firstLabID = tLab.LabID;
                vlActiveLabID = firstLabID;
                UpdateBrowsingRoom(database.dataStore.labAccess.LabInfo[0].RoomName);
            }
        }


        // With no labs and nothing active, no machines are drawn and the PC container stays empty.
        if (vlActiveLabID != "")
        {
            makeFloorPlanPC(vlActiveLabID);
        }
    }

    public void UpdateBrowsingRoom(string s)
    {
        browsingLabText.text = "Viewing Lab: " + s;
    }

    public void makeFloorPlanPC(string labid)
    {
        //Clear Old Components
        foreach (Transform tChild in virtualPCContainer)
        {
            Destroy(tChild.gameObject);
        }

        //Draw the Rooms/MachineInfo
        foreach (LabInfo tLab in database.dataStore.labAccess.LabInfo)
        {
            if (tLab.LabID == labid)
            {
                foreach (MachineInfo tMachine in tLab.MachineInfo)
                {
                    int status = -1;

                    GameObject tGO = Instantiate(virtualPCItem);

                    tGO.transform.SetParent(virtualPCContainer);
                    tGO.transform.localScale = Vector3.one;

                    // X and Y are grid cells held as strings, spaced 110 units apart: X "2" and Y
                    // "3" place the button at (220, 330). A non-numeric value makes int.Parse
                    // throw and stops the drawing.
                    tGO.transform.localPosition = new Vector3(int.Parse(tMachine.X) * 110, int.Parse(tMachine.Y) * 110);


                    // Status text maps to a color and a code: Available is green and 1, In Use
                    // yellow and 2, Help blue and 3, and any other text red and -1. The code goes
                    // to the item together with its trimmed names.
                    if (tMachine.Status == "Available")
                    {
                        Selectable button2 = tGO.transform.GetComponent<Button>();
                        ColorBlock colorblock2 = button2.colors;
                        colorblock2.normalColor = Color.green;
                        button2.colors = colorblock2;
                        status = 1;
                    }
                    else if (tMachine.Status == "In Use")
                    {
                        Selectable button2 = tGO.transform.GetComponent<Button>();
                        ColorBlock colorblock2 = button2.colors;
                        colorblock2.normalColor = Color.yellow;
                        button2.colors = colorblock2;
                        status = 2;
                    }
                    else if (tMachine.Status == "Help")
                    {
                        Selectable button2 = tGO.transform.GetComponent<Button>();
                        ColorBlock colorblock2 = button2.colors;
                        colorblock2.normalColor = Color.blue;
                        button2.colors = colorblock2;
                        status = 3;
                    }
                    else
                    {
                        Selectable button2 = tGO.transform.GetComponent<Button>();
                        ColorBlock colorblock2 = button2.colors;
                        colorblock2.normalColor = Color.red;
                        button2.colors = colorblock2;
                        status = -1;
                    }

                    tGO.GetComponent<VirtualLab_PC>().InitItem(tMachine.Hostname.Trim(), tMachine.FriendlyName.Trim(), status);
                }

            }
        }
    }

    /// <summary>
    /// Showing the offline panel also hides the no-selection hint and the admin options; hiding it
    /// leaves them as they are.
    /// </summary>
    public void MachineOffline(bool x)
    {
        machineOffline.SetActive(x);

        if (x)
        {
            noMachineSelected.SetActive(false);
            adminOptionsContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the admin options for true or the no-selection hint for false, and hides the offline
    /// panel in both cases.
    /// </summary>
    public void SelectedMachine(bool x)
    {
        noMachineSelected.SetActive(!x);
        adminOptionsContainer.SetActive(x);
        machineOffline.SetActive(false);

    }



    public void setAdminDetails(string fn, string host, int status)
    {
        friendlyName = fn;
        hostname = host;

        Admin_PC.GetComponent<Text>().text = fn;

        Selectable button = vlSelectedPC.transform.GetComponent<Button>();

        ColorBlock colorblock = button.colors;
        colorblock.normalColor = Color.red;

        // The copy differs from the button's colors only in normalColor, so the two are equal only
        // when the button is already red. That is how makeFloorPlanPC marks a machine with an
        // unrecognised status, and in that case the details are blanked and both buttons are
        // hidden without listeners.
        if (button.colors == colorblock)
        {
            Admin_NORCATID.GetComponent<Text>().text = "";
            Admin_CourseName.GetComponent<Text>().text = "";
            Admin_Module.GetComponent<Text>().text = "";
            Admin_Module.GetComponent<Text>().text = "";
            Admin_Page.GetComponent<Text>().text = "";


            Admin_BTNLogin.GetComponent<Button>().onClick.RemoveAllListeners();
            Admin_BTNLogout.GetComponent<Button>().onClick.RemoveAllListeners();


            Admin_BTNLogin.SetActive(false);
            Admin_BTNLogout.SetActive(false);
        }
        else
        {
            // Listeners are removed before adding, so selecting machines repeatedly leaves one
            // handler per button.
            Admin_BTNLogin.GetComponent<Button>().onClick.RemoveAllListeners();
            Admin_BTNLogin.GetComponent<Button>().onClick.AddListener(delegate { doLogin(); });

            Admin_BTNLogout.GetComponent<Button>().onClick.RemoveAllListeners();
            Admin_BTNLogout.GetComponent<Button>().onClick.AddListener(delegate { doLogout(); });

            updateUserDetails();
        }

        // The status code, not the button color, picks which panel shows: -1 shows the offline
        // panel.
        if (status == -1)
            MachineOffline(true);
        else
        {
            SelectedMachine(true);
        }
    }

    public void updateUserDetails()
    {
        // Polling needs cached credentials and a selected host; without them nothing is scheduled.
        if (database.dataStore.loginCache.u == "" || database.dataStore.loginCache.p == "" || hostname == "")
        {
        }
        else
        {
            // Canceling first keeps a single repeating poll, first after 0.5 seconds and then
            // every 10 seconds, even when machines are selected one after another.
            CancelInvoke("loopMachineStatus");
            InvokeRepeating("loopMachineStatus", 0.5f, 10f);
        }
    }

    public void loopMachineStatus()
    {
        // Checked again on each tick, since the credentials or host may change while the poll
        // repeats.
        if (database.dataStore.loginCache.u == "" || database.dataStore.loginCache.p == "" || hostname == "")
        {
        }
        else
        {
            database.callWS("getMachineStatus", hostname);
        }
    }

    void doLogout()
    {
        // Polling stops before the logout is sent, and updateUserDetails must run again to restart
        // it.
        CancelInvoke("loopMachineStatus");
        database.callWS("saveLabAdminLogout", database.dataStore.loginCache.u, database.dataStore.loginCache.p, hostname, welvozoID);
    }

    /// <summary>
    /// Sends the typed ID as a login for the selected host and shows it at once. welvozoID and the
    /// input are then cleared, and the next status result in Update fills the ID again.
    /// </summary>
    void doLogin()
    {
        welvozoID = Admin_Login_WelvozoID_Text.text;

        Admin_NORCATID.GetComponent<Text>().text = "WELVOZO ID: " + welvozoID;
        Admin_CourseName.GetComponent<Text>().text = "Dashboard";
        Admin_Module.GetComponent<Text>().text = "";
        Admin_Module.GetComponent<Text>().text = "";
        Admin_Page.GetComponent<Text>().text = "";
        database.callWS("saveLabAdminLogin", database.dataStore.loginCache.u, database.dataStore.loginCache.p, hostname, welvozoID);

        welvozoID = "";
        Admin_Login_WelvozoID_Text.GetComponent<Text>().text = "";

    }
}
