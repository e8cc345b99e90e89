/*
 * Runs the app's web-service calls from one Unity component. Callers pass a method name and its
 * arguments to callWS, and Update starts at most one job per frame by invoking that public method
 * through reflection. Names starting with "save" go to a second list that is written to the
 * IBTqueue file in persistent storage and loaded back in Start. A saved job leaves that list only
 * when its request succeeds, so it is sent again until the server accepts it; other jobs are
 * removed before they run. Each request is a coroutine that posts a form, usually parses the JSON
 * reply with JsonUtility into the shared DataStore, clears the busy flag and sets a done flag that
 * other code polls. A separate image cache loads pictures from URLs, files or base64 text and
 * raises events when downloads finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System.Xml.Serialization;
using System.IO;
using System;
using System.Linq;
using XMLSafeSave;
using UnityEngine;

public class Database : MonoBehaviour {

	/// <summary>
	/// One-shot jobs. The head entry is removed before its method is invoked, so a job that fails
	/// is not retried.
	/// </summary>
	List<DataStack> dataStack;
	/// <summary>
	/// Jobs whose names start with "save". This list is mirrored to the IBTqueue file, and its head
	/// stays in place until the matching request succeeds and calls removeFromDataStackQueue.
	/// </summary>
	List<DataStack> dataStackQueue;
	/// <summary>
	/// Busy flag for the dispatcher. checkNetworkStack sets it when it starts a job, and the
	/// request coroutines clear it on both their success and failure paths. While it is true, no
	/// new job is started from either list.
	/// </summary>
	private bool blnProcessingDataStack = false;

    #region Server Variables
    /// <summary>
    /// Endpoint names such as "getLogin" or "LabStatus" are appended directly to this base, so it
    /// must end with a slash.
    /// </summary>
    private string WebServiceAddress = "https://webtraining.example/Svc/ws.asmx/";

    public List<string> webImages = new List<string>();
    

	public DataStore dataStore;
    /// <summary>
    /// Completion flags that other code polls. A coroutine sets its flag to true when it has
    /// handled a reply. Some starter methods reset their flag to false first; the remaining
    /// starters leave it as it was.
    /// </summary>
    public bool doneGetLogin = false;
    public bool doneGetCatalog = false;
    public bool doneResetPassword = false;
    public bool doneProcessPayment = false;
    public bool doneLoginToCourse = false;
    public bool doneLoginToCourse_WebGL = false;
    public bool doneResetUserAccount = false;
    public bool doneSetUserAccountPage = false;
    /// <summary>
    /// True only after a course login reply that holds at least one scratch pad record.
    /// </summary>
    public bool loginToCourseSuccess = false;
    /// <summary>
    /// Set to true on network or HTTP failure by the login, lab status, admin status and feedback
    /// requests. This class never sets it back to false.
    /// </summary>
    public bool noServer = false;
    public bool invalidAuth = false;
    public bool doneUnlockCourse = false;
    public bool doneUploadCourse = false;
    public bool doneGetLabStatus = false;
    /// <summary>
    /// Both flags are raised together by CheckForRemoteCommand when the server answers "Logout".
    /// They are not cleared in this class.
    /// </summary>
    public bool forceLogout = false;
    public bool forceLogoutSub = false;
    public bool doneGetLabAdminStatus = false;
    public bool doneSubmitFeedback = false;
    public bool blnFeedbackResult = false;

    /// <summary>
    /// Filled only by the document download when it fails, so a non-empty header means the last
    /// document request did not produce a file.
    /// </summary>
    public string errorOccurredHeader = "";
    public string errorOccurredBody = "";
    /// <summary>
    /// Full path of the last document written to disk by WaitForRequest_getDocument.
    /// </summary>
    public string transferredFileName = "";


	#endregion

	#region Image Data Delegates
	/// <summary>
	/// Raised by getWebImage once the count of outstanding downloads reaches zero.
	/// </summary>
	public delegate void wwwImageDownloadCompleted();
	public event wwwImageDownloadCompleted onWWWImageDownloadCompleted;

	/// <summary>
	/// imageName is the name originally passed to ReadWriteImage, not the cache file name, so
	/// subscribers can match the image to their own item.
	/// </summary>
	public delegate void wwwImageHandler(string imageName, Texture2D img);
	public event wwwImageHandler onWWWImageReady;

	/// <summary>
	/// Number of web image downloads still running. ReadWriteImage increments it and getWebImage
	/// decrements it. WaitForRequest_getCatalog does not finish until it is back to zero.
	/// </summary>
	public int imgCounter = 0;

    /// <summary>
    /// Empty until Start runs. GetDocumentPath then checks paths against the current directory
    /// instead.
    /// </summary>
    private string DataPath = "";
	#endregion

	/// <summary>
	/// The lists are created only if still null, because callWS can also create them. A queue file
	/// left from an earlier run replaces the empty queue, so unsent saves are sent again in this
	/// session.
	/// </summary>
	void Start()
    {
        dataStore = new DataStore();

        if (dataStack == null)
        {
            dataStack = new List<DataStack>();
        }

        if (dataStackQueue == null)
        {
            dataStackQueue = new List<DataStack>();
        }


        //CHECK FOR OFFLINE DATA FILES
        if (System.IO.File.Exists(Application.persistentDataPath + "\\IBTqueue"))
        {
            XmlDataStorage<List<DataStack>> ibtQueue = new XmlDataStorage<List<DataStack>>();
            dataStackQueue = ibtQueue.Load(Application.persistentDataPath + "\\IBTqueue", true);
        }

        DataPath = Application.persistentDataPath + "/";
    }

    /// <summary>
    /// Runs one dispatch check per frame.
    /// </summary>
    private void Update()
    {
        checkNetworkStack();
    }

    public void callWS(string function)
    {
        callWS(function, null);
    }

    /// <summary>
    /// Example: callWS("savePage", "12", "3", "7") adds a job to the queue and rewrites the queue
    /// file; a later frame then invokes savePage("12", "3", "7"). callWS("getCatalog") goes to
    /// dataStack with null parameters, which is valid for a method that takes none.
    /// </summary>
    public void callWS(string function, params object[] parameters)
    {
        DataStack d = new DataStack();
        d.function = function;
        d.parameters = parameters;

        // Because every call reaches this line, any new call lets a waiting saved job start on the
        // next frame, even while an earlier save coroutine is still running.
        processingUpdate = false; //this is used to lock updates behind a general processor

        if (dataStack == null)
        {
            dataStack = new List<DataStack>();
        }


        if (dataStackQueue == null)
        {
            dataStackQueue = new List<DataStack>();
        }

        Debug.Log("DATASTACK SIZES:MAIN:" + dataStack.Count.ToString());
        Debug.Log(":QUEUE:" + dataStackQueue.Count.ToString());
        // Only the name prefix decides which list a job joins. The whole queue is written to disk
        // after each add, so the file always matches the list in memory.
        if (d.function.StartsWith("save"))
        {
            Debug.Log("ADDED TO DATASTACK QUEUE");
            dataStackQueue.Add(d);
			XmlDataStorage<List<DataStack>> ibtQueue = new XmlDataStorage<List<DataStack>>();
			ibtQueue.Save(dataStackQueue, Application.persistentDataPath + "\\IBTqueue", true);
        }
        else {
            dataStack.Add(d);
        }
    }

    /// <summary>
    /// Set while a save request is in flight. It blocks only the saved-job list; one-shot jobs
    /// check just blnProcessingDataStack.
    /// </summary>
    public bool processingUpdate = false;//lock for updates

    /// <summary>
    /// The saved-job list is checked first. If a saved job starts, the second check sees the busy
    /// flag already set and waits, so at most one job starts per frame and saves take priority.
    /// </summary>
    private void checkNetworkStack()
    {

        if (dataStackQueue.Count > 0 && !blnProcessingDataStack && !processingUpdate)
        {
            blnProcessingDataStack = true;
            DataStack d = dataStackQueue[0];
            

            Debug.Log("NETWORK PROCESSING QUEUE: " + d.function);
            Debug.Log("QUEUE SIZE: " + dataStackQueue.Count.ToString());

            // GetMethod looks up a public instance method by name, so the stored name must match
            // exactly one public method of this class. The stored arguments must match its
            // parameters in number and type. The entry stays at the head of the list while the
            // request runs.
            GetType().GetMethod(d.function).Invoke(this, d.parameters);
            
        }


        if (dataStack.Count > 0 && !blnProcessingDataStack)
        {
            blnProcessingDataStack = true;
            DataStack d = dataStack[0];
            Debug.Log("NETWORK PROCESSING: " + d.function);

            // Removal happens before Invoke, so the job is already gone if the invoked method
            // throws or its request fails.
            removeFromDataStack();
            GetType().GetMethod(d.function).Invoke(this, d.parameters);
        }

    }

    private void removeFromDataStack()
    {
        Debug.Log("REMOVING FROM DATA STACK...");
        dataStack.RemoveAt(0);

    }

    /// <summary>
    /// Removes only the head entry, and only if its name and every argument equal the given ones in
    /// order. Example: the head is savePage("12","3","7"); a successful savePage("12","3","7")
    /// removes it, while a reply for other arguments leaves the queue unchanged.
    /// </summary>
    private void removeFromDataStackQueue(string function, params object[] parameters)
    {
        Debug.Log("REMOVING FROM DATA STACK QUEUE...");
        DataStack d = dataStackQueue.FirstOrDefault();

        //We only add saving functions save to drive; only the entry that was sent leaves it
        if (d != null && d.function == function && d.parameters.SequenceEqual(parameters))
        {
            Debug.Log("REMOVING FROM OFFLINE FILE");
            dataStackQueue.RemoveAt(0);
            //check to see if file is empty, if so delte the file, else save it out
			XmlDataStorage<List<DataStack>> ibtQueue = new XmlDataStorage<List<DataStack>>();
			ibtQueue.Save(dataStackQueue, Application.persistentDataPath + "\\IBTqueue", true);

            // The file is rewritten and then deleted once the list is empty, so Start on the next
            // run finds no leftover jobs.
            if (dataStackQueue.Count == 0)
            {
                if (System.IO.File.Exists(Application.persistentDataPath + "\\IBTqueue"))
                {
                    System.IO.File.Delete(Application.persistentDataPath + "\\IBTqueue");
                }
            }

        }

    }

    #region LOGIN
    /// <summary>
    /// Clears doneGetLogin before sending, so a poller waits for this reply rather than seeing an
    /// earlier result.
    /// </summary>
    public void getLogin(string u, string p)
	{
        doneGetLogin = false;
        StartCoroutine(WaitForRequest_getLogin(u,p));
	}

	IEnumerator WaitForRequest_getLogin(string u, string p)
	{
		string addr = WebServiceAddress + "getLogin";

        WWWForm form = new WWWForm();
		form.AddField("emailAddress",u);
        form.AddField("p",p);

		using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
		{
			yield return uwr.SendWebRequest();
			// On failure doneGetLogin stays false and noServer is raised; only the busy flag is
			// released.
			if (uwr.isNetworkError || uwr.isHttpError || uwr.responseCode != 200)
			{
				Debug.Log("Error At Login: " + uwr.error);
                blnProcessingDataStack = false;
                noServer = true;
            }
			else {
				String text = uwr.downloadHandler.text;

				try
				{
					dataStore.employeeProfile = JsonUtility.FromJson<EmployeeProfile>(text);
                    // The email and password are kept in loginCache because later requests, such
                    // as getMachineStatus, read their credentials from it.
                    dataStore.loginCache = new LoginCache();
                    dataStore.loginCache.u = u;
                    dataStore.loginCache.p = p;

                    //get the labc access info and mark the machine as in use; have show notification (client only)
                    if (dataStore.employeeProfile.Authenticated && FileManager.fm.isLabMachine)
                    {
                        FileManager.fm.UpdateTrainingLabMachine("In Use", "0", dataStore.employeeProfile.ACMEmployeeKey.ToString());
                    }
				}
				catch (Exception e)
				{
					Debug.Log("ERROR: " + e.StackTrace);
				}
                // Set even when parsing threw, so pollers must check employeeProfile.Authenticated
                // rather than treat this flag as success.
                doneGetLogin = true;
                blnProcessingDataStack = false;
            }
		}
	}

    public void getRemoteLogin(string serial)
    {
        doneGetLogin = false;
        StartCoroutine(WaitForRequest_getRemoteLogin(serial));
    }

    /// <summary>
    /// Logs in by lab serial and the device name. doneGetLogin becomes true only for an
    /// authenticated profile. An empty reply, a parse error or an unauthenticated profile leaves it
    /// false while still releasing the busy flag.
    /// </summary>
    IEnumerator WaitForRequest_getRemoteLogin(string serial)
    {
        string addr = WebServiceAddress + "CheckRemoteLogin";

        WWWForm form = new WWWForm();
        form.AddField("serial", serial);
        form.AddField("hostname", SystemInfo.deviceName);

        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (uwr.isNetworkError || uwr.isHttpError || uwr.responseCode != 200)
            {
                Debug.Log("Error At Login: " + uwr.error);
                blnProcessingDataStack = false;
                noServer = true;
            }
            else
            {
                String text = uwr.downloadHandler.text;
                if (text.Length > 0)
                    {
                    try
                    {
                        dataStore.employeeProfile = JsonUtility.FromJson<EmployeeProfile>(text);

                        if (dataStore.employeeProfile.Authenticated)
                        {
                            if (FileManager.fm.isLabMachine)
                            {
                                FileManager.fm.UpdateTrainingLabMachine("In Use", "0", dataStore.employeeProfile.ACMEmployeeKey.ToString());
                            }

                            dataStore.loginCache = new LoginCache();
                            // The cached credentials come from fields of the returned profile,
                            // because no typed email or password exists in this path.
                            dataStore.loginCache.u = dataStore.employeeProfile.ACMEmployeeEmail;
                            dataStore.loginCache.p = dataStore.employeeProfile.PW;


                            doneGetLogin = true;
                        }

                    }
                    catch (Exception e)
                    {
                        Debug.Log("ERROR: " + e.StackTrace);
                    }
                    }
                blnProcessingDataStack = false;
            }
        }
    }


    public void getLabStatus(string email, string p)
    {
        doneGetLabStatus = false;
        StartCoroutine(WaitForRequest_getLabStatus(email, p));
    }

    IEnumerator WaitForRequest_getLabStatus(string email, string p)
    {
        string addr = WebServiceAddress + "LabStatus";

        WWWForm form = new WWWForm();
        form.AddField("email", email);
        form.AddField("pw", p);


        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (uwr.isNetworkError || uwr.isHttpError || uwr.responseCode != 200)
            {
                Debug.Log("Error At Login: " + uwr.error);
                blnProcessingDataStack = false;
                noServer = true;
            }
            else
            {
                String text = uwr.downloadHandler.text;
                Debug.Log(text);

                //Establish labAccess with response; then all conditions will be forwarded to the welcome screen where we update the msg and start a loop
                try
                {
                    // If parsing throws, labAccess stays as this fresh object with an empty
                    // LabInfo list, so readers never find it null after a reply.
                    dataStore.labAccess = new LabAccess();
                    dataStore.labAccess.LabInfo = new List<LabInfo>();
                    dataStore.labAccess = JsonUtility.FromJson<LabAccess>(text);
                }
                catch (Exception e)
                {
                    Debug.Log("ERROR: " + e.StackTrace);
                }
                doneGetLabStatus = true;
                blnProcessingDataStack = false;
            }
        }
    }

    /// <summary>
    /// This is used on the machine that will be used as a admin machine for the lab
    /// </summary>
    public void getMachineStatus(string hostname)
    {
        doneGetLabAdminStatus = false;
        StartCoroutine(WaitForRequest_getMachineStatus(hostname));
    }

    /// <summary>
    /// Precondition: dataStore.loginCache must already be filled by a login, because its u and p
    /// fields are sent with this request.
    /// </summary>
    IEnumerator WaitForRequest_getMachineStatus(string hostname)
    {
        string addr = WebServiceAddress + "LabAdminUpdate";//call the save of the update; it will return the current status still since that is what we want

        WWWForm form = new WWWForm();
        form.AddField("u", dataStore.loginCache.u);
        form.AddField("p", dataStore.loginCache.p);
        form.AddField("hostname", hostname);

        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (uwr.isNetworkError || uwr.isHttpError || uwr.responseCode != 200)
            {
                Debug.Log("Error At Login: " + uwr.error);
                blnProcessingDataStack = false;
                noServer = true;
            }
            else
            {
                String text = uwr.downloadHandler.text;
                Debug.Log(text);

                try
                {
                    dataStore.adminMachineStatus = JsonUtility.FromJson<AdminMachineStatus>(text);
                }
                catch (Exception e)
                {
                    Debug.Log("ERROR: " + e.StackTrace);
                }
                doneGetLabAdminStatus = true;
                blnProcessingDataStack = false;
            }
        }
    }

    public void saveLabMachineUpdate(string serial, string hostname, string status, string strachkey, string employeeKey)
    {
        //i dont think ive ever done this type of processing; so i made sure that no calls would be made
        processingUpdate = true;
        StartCoroutine(WaitForRequest_saveLabMachineUpdate(serial, hostname, status, strachkey, employeeKey));
    }

    IEnumerator WaitForRequest_saveLabMachineUpdate(string serial, string hostname, string status, string strachkey, string employeeKey)
    {
        string addr = WebServiceAddress + "LabMachineUpdate";

        WWWForm form = new WWWForm();
        form.AddField("serial", serial);
        form.AddField("hostname", hostname);
        form.AddField("status", status);
        form.AddField("strachkey", strachkey);
        form.AddField("employeeKey", employeeKey);

        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            // The job is removed from the queue only on success. On failure it stays at the head
            // and is invoked again on a later frame, once both flags are clear.
            if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
            {
                //remove from stack if stored; if the post got sent out we dont need it; should be zero anyways
                removeFromDataStackQueue("saveLabMachineUpdate", serial, hostname, status, strachkey, employeeKey);
            }

            blnProcessingDataStack = false;
            processingUpdate = false;
        }
    }



    /// <summary>
    /// Asks the server whether a command is pending for this lab machine, identified by its serial
    /// and device name. It can be called directly or through callWS; in both cases it clears the
    /// busy flag when done.
    /// </summary>
    public void CheckForRemoteCommand()
    {
        StartCoroutine(WaitForRequest_CheckForRemoteCommand());
    }

    IEnumerator WaitForRequest_CheckForRemoteCommand()
    {
        string addr = WebServiceAddress + "LabMachineCheck";
       
        WWWForm form = new WWWForm();
        form.AddField("serial", FileManager.fm.labserial);
        form.AddField("hostname", SystemInfo.deviceName);

        Result r = new Result();
        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
            {
                //check for response; if the message contains logout; then we logout; for now we logout
                try { r = JsonUtility.FromJson<Result>(uwr.downloadHandler.text); }
                catch (Exception e) { Debug.Log("ERROR: " + e.StackTrace); }
                
                // Only a successful reply whose message is exactly "Logout" raises the logout
                // flags; any other reply has no effect.
                if (r != null && r.success)
                {
                    if (r.message == "Logout")
                    { 
                        forceLogout = true;
                        forceLogoutSub = true;
                    }
                }

            }

            blnProcessingDataStack = false;
        }
    }


    public void saveLabAdminLogin(string u, string p, string hostname, string welvozoID)
    {
        //i dont think ive ever done this type of processing; so i made sure that no calls would be made
        processingUpdate = true;
        StartCoroutine(WaitForRequest_saveLabAdminLogin(u,p,hostname, welvozoID));
    }

    IEnumerator WaitForRequest_saveLabAdminLogin(string u, string p, string hostname, string welvozoID)
    {
        string addr = WebServiceAddress + "LabAdminLogin";
        WWWForm form = new WWWForm();
        form.AddField("u", u);
        form.AddField("p", p);
        form.AddField("hostname", hostname);
        form.AddField("welvozoID", welvozoID);

        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
            {
                //remove from stack if stored; if the post got sent out we dont need it
                removeFromDataStackQueue("saveLabAdminLogin", u, p, hostname, welvozoID);
            }

            blnProcessingDataStack = false;
            processingUpdate = false;
        }
    }

    public void saveLabAdminLogout(string u, string p, string hostname, string welvozoID)
    {
        //i dont think ive ever done this type of processing; so i made sure that no calls would be made
        processingUpdate = true;
        StartCoroutine(WaitForRequest_saveLabAdminLogout(u, p, hostname, welvozoID));
    }

    IEnumerator WaitForRequest_saveLabAdminLogout(string u, string p, string hostname, string welvozoID)
    {
        string addr = WebServiceAddress + "LabAdminLogout";

        WWWForm form = new WWWForm();
        form.AddField("u", u);
        form.AddField("p", p);
        form.AddField("hostname", hostname);
        form.AddField("welvozoID", welvozoID);

        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
            {
                //remove from stack if stored; if the post got sent out we dont need it
                removeFromDataStackQueue("saveLabAdminLogout", u, p, hostname, welvozoID);
            }

            blnProcessingDataStack = false;
            processingUpdate = false;
        }
    }

    #endregion

    #region RESET PASSWORD
    /// <summary>
    /// doneResetPassword is set whether or not the request succeeded. dataStore.result is replaced
    /// only when a 200 reply arrives, so after a failure it still holds the previous result.
    /// </summary>
    public void ResetPassword(string firstName, string lastName, string emailAddress)
	{
		StartCoroutine(WaitForRequest_ResetPassword(firstName, lastName, emailAddress));
	}

	IEnumerator WaitForRequest_ResetPassword(string firstName, string lastName, string emailAddress)
	{
		string addr = WebServiceAddress + "ResetPassword";

		WWWForm form = new WWWForm();
		form.AddField("firstName", firstName);
		form.AddField("lastName", lastName);
		form.AddField("emailAddress", emailAddress);

		using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
		{
			yield return uwr.SendWebRequest();
			if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
			{
				String text = uwr.downloadHandler.text;
				Debug.Log(text);

				try
				{
                    dataStore.result = JsonUtility.FromJson<Result>(text);
				}
				catch (Exception e)
				{
					Debug.Log("ERROR: " + e.StackTrace);
				}
			}
			blnProcessingDataStack = false;
			doneResetPassword = true;
		}
	}
    #endregion

    #region PROCESS PAYMENT
	/// <summary>
	/// Sends the caller's JSON text unchanged as a single form field. paymentStatus is replaced
	/// only on a 200 reply, while doneProcessPayment is set in every case.
	/// </summary>
	public void ProcessPayment(string paymentJSON)
	{
		StartCoroutine(WaitForRequest_ProcessPayment( paymentJSON));
	}

	IEnumerator WaitForRequest_ProcessPayment( string paymentJSON)
	{
		string addr = WebServiceAddress + "processPayment";

		WWWForm form = new WWWForm();
		form.AddField("paymentData",paymentJSON);

		using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
		{
			yield return uwr.SendWebRequest();
			if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
			{
				String text = uwr.downloadHandler.text;
				Debug.Log(text);

				try
				{
					dataStore.paymentStatus = JsonUtility.FromJson<PaymentStatus>(text);
				}
				catch (Exception e)
				{
					Debug.Log("ERROR: " + e.StackTrace);
				}
			}
			blnProcessingDataStack = false;
			doneProcessPayment = true;
		}
	}
	#endregion

	#region CATALOG
	public void getCatalog()
    {
        // The course list is reset to empty first, so until the reply is parsed, and after a
        // failed parse, readers see an empty catalog rather than old data.
        dataStore.courses = new Courses();
        dataStore.courses.course = new List<Course>();
		StartCoroutine(WaitForRequest_getCatalog());
	}

	IEnumerator WaitForRequest_getCatalog()
	{
        doneGetCatalog = false;
        string addr = WebServiceAddress + "getCatalog";

		using (UnityWebRequest uwr = UnityWebRequest.Get(addr))
		{
			yield return uwr.SendWebRequest();
			if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200 )
			{
				String text = uwr.downloadHandler.text;

				try
				{
					dataStore.courses = JsonUtility.FromJson<Courses>(text);
                    
                }
				catch (Exception e)
				{
					Debug.Log("ERROR: " + e.StackTrace);
				}
            }

            // Waiting here keeps blnProcessingDataStack set, so no other job is dispatched until
            // every outstanding image download has finished. doneGetCatalog also stays false until
            // then.
            if (imgCounter > 0)//just a check to see if we dont have images
            {
                print("<color=orange>WAITING FOR DOWNLOADS TO COMPLETE</color>");
                while (imgCounter > 0) { yield return null; }

                print("<color=orange>DOWNLOAD DOWN - PRCOESSING IMAGES</color>");
            }
            blnProcessingDataStack = false;
			doneGetCatalog = true;
		}
	}
	#endregion


	#region LOGIN TO COURSE
	public void LoginToCourse(string courseName, string courseLoginID, string coursePID)
    {
        loginToCourseSuccess = false;
		// Starts from an empty record list, so a failed or empty login never leaves the previous
		// course's records in place.
		dataStore.scratchPadRecords = new ScratchPadRecords();
		dataStore.scratchPadRecords.scratchPadRecord = new List<ScratchPadRecord>();
		StartCoroutine(WaitForRequest_LoginToCourse(courseName, courseLoginID, coursePID));
	}

	IEnumerator WaitForRequest_LoginToCourse(string courseName, string courseLoginID, string coursePID)
	{
        doneLoginToCourse = false;
        string addr = WebServiceAddress + "LoginToCourse";

		WWWForm form = new WWWForm();
		form.AddField("CN", courseName);
		form.AddField("CLID", courseLoginID);
		form.AddField("CPID", coursePID);

		using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
		{
			yield return uwr.SendWebRequest();
			if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
			{
				String text = uwr.downloadHandler.text;
				Debug.Log(text);
				ScratchPadRecords tempspr = new ScratchPadRecords();
				tempspr.scratchPadRecord = new List<ScratchPadRecord>();
				try
				{
					tempspr = JsonUtility.FromJson<ScratchPadRecords>(text);
					// A reply with no records counts as a failed login. dataStore keeps the empty
					// list set by LoginToCourse.
					if (tempspr.scratchPadRecord.Count == 0) {
                        loginToCourseSuccess = false;
                    }
                    else
                    {
					    dataStore.scratchPadRecords = tempspr;
					    loginToCourseSuccess = true;
                    }
                }
				catch (Exception e)
				{
					Debug.Log("ERROR: " + e.StackTrace);
				}
			}
			blnProcessingDataStack = false;
			doneLoginToCourse = true;
		}
	}



    #region LOGIN TO COURSE WEBGL
    public void LoginToCourse_WebGL(string courseName, string courseLoginID, string coursePID)
    {
        loginToCourseSuccess = false;
        dataStore.scratchPadRecords = new ScratchPadRecords();
        dataStore.scratchPadRecords.scratchPadRecord = new List<ScratchPadRecord>();
        StartCoroutine(WaitForRequest_LoginToCourse_WebGL(courseName, courseLoginID, coursePID));
    }

    /// <summary>
    /// The reply wraps both a profile and scratch pad records in one object. On success the profile
    /// and the credentials it carries in eu and ep replace the login state, so this path works
    /// without a prior getLogin.
    /// </summary>
    IEnumerator WaitForRequest_LoginToCourse_WebGL(string courseName, string courseLoginID, string coursePID)
    {
        doneLoginToCourse_WebGL = false;
        string addr = WebServiceAddress + "LoginToCourse_WebGL";

        WWWForm form = new WWWForm();
        form.AddField("CN", courseName);
        form.AddField("CLID", courseLoginID);
        form.AddField("CPID", coursePID);
        
        //same as done with log in, it returns a scratchpadrecord
        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
            {
                String text = uwr.downloadHandler.text;
                ScratchPadRecords tempspr = new ScratchPadRecords();
                webGLSPR webtemp = new webGLSPR();
                EmployeeProfile profile = new EmployeeProfile();
                tempspr.scratchPadRecord = new List<ScratchPadRecord>();
                try
                {
                    webtemp = JsonUtility.FromJson<webGLSPR>(text);
                    tempspr = webtemp.scratchPadRecords;
                    profile = webtemp.employeeProfile;
                    if (tempspr.scratchPadRecord.Count == 0)
                    {
                        loginToCourseSuccess = false;
                    }
                    else
                    {
                        dataStore.scratchPadRecords = tempspr;
                        dataStore.employeeProfile = profile;
                        dataStore.loginCache = new LoginCache();
                        dataStore.loginCache.u = profile.eu;
                        dataStore.loginCache.p = profile.ep;
                        loginToCourseSuccess = true;
                    }

                }
                catch (Exception e)
                {
                    Debug.Log("ERROR: " + e.StackTrace);
                }
            }
            blnProcessingDataStack = false;
            doneLoginToCourse_WebGL = true;
        }
    }

    /// <summary>
    /// JsonUtility matches JSON keys to these field names, so the reply must use exactly
    /// employeeProfile and scratchPadRecords.
    /// </summary>
    [Serializable]
    public class webGLSPR
    {
        public EmployeeProfile employeeProfile;
        public ScratchPadRecords scratchPadRecords;
    }
    #endregion
    #endregion



    public void savePage(string scratchKey,string moduleID,string slide)
    {
        StartCoroutine(WaitForRequest_savePage(scratchKey, moduleID, slide));
    }

    IEnumerator WaitForRequest_savePage(string scratchKey, string moduleID, string slide)
    {
        // The coroutine body runs up to its first yield inside StartCoroutine, so this lock is
        // already set by the time savePage returns.
        processingUpdate = true;//A lock on any updates; we cannot process any data;
        string addr = WebServiceAddress + "savePage";

        WWWForm form = new WWWForm();
        form.AddField("sk", scratchKey);
        form.AddField("mid", moduleID);
        form.AddField("pg", slide);

        
        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
            {
                String text = uwr.downloadHandler.text;
                Debug.Log("DB: SAVE PAGE HIT");

                //REMOVE FROM STORED JOBS ON DISK
                removeFromDataStackQueue("savePage", scratchKey, moduleID, slide);
            }
        }
        blnProcessingDataStack = false;
        processingUpdate = false;
    }

    /// <summary>
    /// Posts a test result to the updateTestRecord endpoint. A success removes the matching queued
    /// job by all six arguments.
    /// </summary>
    public void saveTest(string scratchKey, string moduleID, string qData, string qAsked,string qCorrect,string passCode)
    {
        StartCoroutine(WaitForRequest_saveTest(scratchKey, moduleID, qData,qAsked,qCorrect,passCode));
    }

    IEnumerator WaitForRequest_saveTest(string scratchKey, string moduleID, string qData, string qAsked,string qCorrect,string passCode)
    {
        processingUpdate = true;//A lock on any updates; we cannot process any data;
        string addr = WebServiceAddress + "updateTestRecord";

        WWWForm form = new WWWForm();
        form.AddField("scratchKey", scratchKey);
        form.AddField("moduleID", moduleID);
        form.AddField("qData", qData);
        form.AddField("qAsked", qAsked);
        form.AddField("qCorrect", qCorrect);
        form.AddField("passCode", passCode);


        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
            {
                //REMOVE FROM STORED JOBS ON DISK
                removeFromDataStackQueue("saveTest", scratchKey, moduleID, qData, qAsked, qCorrect, passCode);
            }
        }
        blnProcessingDataStack = false;
        processingUpdate = false;
    }



    #region LOAD IMAGE
    /// <summary>
    /// Returns a texture for an image given as an https URL, a cache file name or base64 text,
    /// caching it as a file under imgPath. Through ref, ImageData comes back as the cache file name
    /// so the caller can store it. A URL that is not cached yet returns a 1x1 placeholder while the
    /// download runs in the background. The method returns null when a named jpg or png file cannot
    /// be read.
    /// </summary>
    public Texture2D ReadWriteImage(string imgName, string imgPath, ref string ImageData)
	{
		Texture2D image = new Texture2D(1, 1);
		string tempDataPath = "";
		string orgName = imgName;
		bool PNG = false;



		// Only strings containing "https:" take the web path; any other text is treated as a file
		// name or as base64 data.
		if (ImageData.Contains("https:"))
		{
			//URI is being used to pass in a webImage

			if (ImageData.ToLower().Contains(".png")) { PNG = true; }
			
				Uri filePath = new Uri(ImageData);
				if (File.Exists(imgPath + filePath.LocalPath.Replace("/", "_").ToLower()))
				{

					print("<color=orange>CACHE: Cached WWW Mode</color>  :  <color=white>" + ImageData + "</color>");
					ImageData = filePath.LocalPath.Replace("/", "_").ToLower();
					imgName = ImageData;
				}
				else {
					// A URL with no path ("/") has nothing to fetch, so the blank 1x1 texture is
					// returned at once.
					if (filePath.LocalPath != "/")
					{
						// Counted before the download starts, so WaitForRequest_getCatalog waits
						// for it.
						imgCounter++;
						print("<color=orange>CACHE: Fetch WWW Mode</color>  :  <color=white>" + ImageData + "</color>");
						tempDataPath = ImageData;
						ImageData = filePath.LocalPath.Replace("/", "_").ToLower();
						byte[] bytes;
						if (PNG)
						{//export it as PNG
							bytes = image.EncodeToPNG();
						}
						else {
							//export it as JPG
							bytes = image.EncodeToJPG();
						}
						// The blank placeholder is written under the cache name so that the
						// File.Exists check below loads it and later calls take the cached branch.
						// getWebImage overwrites this file on success or deletes it on failure.
						File.WriteAllBytes(imgPath + ImageData, bytes);
						imgName = ImageData;
						StartCoroutine(getWebImage(imgPath, imgName, tempDataPath, PNG,orgName));
					}
					else {
						print("<color=red>NULL WEB IMAGED REQUESTED</color>  :  <color=white>" + ImageData + "</color>");
						return image;
				}
				}


			
		}
		else
		{
			//not a web request
			//check to see if the data is in jpg or png format, or names a cached web image
			if (ImageData.ToLower().Contains(".jpg") || ImageData.ToLower().Contains(".png") || File.Exists(imgPath + ImageData))
			{
				//we know that we need to check for status of the file & read it from disk or store it
				print("<color=orange>CACHE: Cached File Mode</color>  :  <color=white>" + ImageData + "</color>");
				// A name with .jpg or .png, or one that already exists in the cache, is used
				// directly as the file name.
				imgName = ImageData;
			}
			else
			{
				// Any other text is taken as base64. The file name comes from imgName with spaces
				// replaced: "My Logo" becomes "My_Logo.jpg".
				print("<color=orange>CACHE: BASE 64 Mode</color>");
				//base64 data is being used
				imgName = imgName.Replace(" ", "_") + ".jpg";
			}

		}



		// By this point imgName holds the cache file name for every branch above, so one existence
		// check covers URLs, file names and base64 images.
		if (File.Exists(imgPath + imgName))
		{//the imagename will always match what is passed in our the hex data
			//load and apply the Texture
			ImageData = imgName;
			image.LoadImage(File.ReadAllBytes(imgPath + ImageData));
			image.Apply();
			print("<color=yellow>CACHE: READ from cache LOCAL</color>  :  <color=white>" + ImageData + "</color>");
		}
		else
		{//the file does not exist, but we may have url passed in or hex data

			if (ImageData.ToLower().Contains(".jpg") || ImageData.ToLower().Contains(".png"))
			{
				//this handles http urls that failed, and point to bad formatting

				try {
					// Reached when a jpg or png name has no cached file, so the read throws and
					// the catch returns null instead of a texture.
					image.LoadImage(File.ReadAllBytes(imgPath + ImageData));
					image.Apply();
					print("<color=cyan>CACHE: READ from cache DATA FILE</color>  :  <color=white>" + ImageData + "</color>");
				}
				catch {
					Debug.Log("<color=red>FILE NOT FOUND EX:</color> " + imgPath + ImageData);
					return null;
				}
			}
			else
			{

				//this handle base64 and points to file
				image.LoadImage(System.Convert.FromBase64String(ImageData));
				image.Apply();
				// The decoded image is re-encoded as JPG and stored, and ImageData is switched to
				// the file name, so the next call with that name reads the cache instead of
				// decoding again.
				ImageData = imgName;
				byte[] bytes = image.EncodeToJPG();
				File.WriteAllBytes(imgPath + ImageData, bytes);
				print("<color=red>CACHE: WRITE image to cache LOCAL</color>  :  <color=white>" + ImageData + "</color>");
			}
		}
		return image;
	}

	/// <summary>
	/// Downloads the texture and replaces the placeholder file under the same format that
	/// ReadWriteImage chose. cID is the original image name passed to subscribers.
	/// </summary>
	IEnumerator getWebImage(string fPath, string fName, string httpPath, bool PNG, string cID)
	{
		UnityWebRequest www = UnityWebRequestTexture.GetTexture(httpPath);
		yield return www.SendWebRequest();

		if  (www.result != UnityWebRequest.Result.Success)
		{
			Debug.Log("<color=red>404 - File or directory not found.</color>");
			// Deleting the placeholder means the next ReadWriteImage call for this URL starts a
			// new download instead of loading the blank file.
			File.Delete(fPath + fName);
		}
		else
		{
			var image = DownloadHandlerTexture.GetContent(www);

			byte[] bytes;
			if (PNG)
			{//export it as PNG
				bytes = image.EncodeToPNG();
			}
			else {
				//export it as JPG
				bytes = image.EncodeToJPG();
			}
			File.WriteAllBytes(fPath + fName, bytes);
			if (onWWWImageReady != null) { onWWWImageReady(cID, image); }
		}
		www.Dispose();

		// The count drops after both success and failure, so the completion event is raised even
		// if some downloads failed.
		imgCounter--;
		if (imgCounter <= 0)
		{
			if (onWWWImageDownloadCompleted != null)
			{
				onWWWImageDownloadCompleted();
			}
		}
	}
   #endregion

    #region OBSERVER HANDLERS
	/// <summary>
	/// Subscribes an object to the image events according to its type. Course items get each
	/// finished image; the engine is told when all downloads are done. Objects of any other type
	/// are ignored.
	/// </summary>
	public void registerObject(object obj)
	{
		if (obj is IBT_EnrolledCourseItem)
		{
			IBT_EnrolledCourseItem EnrolledCourseItem = obj as IBT_EnrolledCourseItem;
			this.onWWWImageReady += EnrolledCourseItem.OnImageUpdate;
		}else if (obj is IBT_CourseItem)
		{
			this.onWWWImageReady += ((IBT_CourseItem)obj).OnImageUpdate;
		}else if (obj is IBT_Engine)
		{
			this.onWWWImageDownloadCompleted += ((IBT_Engine)obj).onImagesDownloaded;
		}
	}

	/// <summary>
	/// Mirrors registerObject; after this call, the object's handler is no longer invoked by the
	/// events.
	/// </summary>
	public void deregisterObject(object obj)
	{
		if (obj is IBT_EnrolledCourseItem)
		{
			IBT_EnrolledCourseItem EnrolledCourseItem = obj as IBT_EnrolledCourseItem;
			this.onWWWImageReady -= EnrolledCourseItem.OnImageUpdate;
		}
		else if (obj is IBT_CourseItem)
		{
			this.onWWWImageReady -= ((IBT_CourseItem)obj).OnImageUpdate;
		}
		else if (obj is IBT_Engine)
		{
			this.onWWWImageDownloadCompleted -= ((IBT_Engine)obj).onImagesDownloaded;
		}
	}
    #endregion

    #region UPDATE ACCOUNT metodz
    /// <summary>
    /// This method, SetUserAccountPage and UnlockCourse share one pattern: dataStore.result is
    /// replaced only on a 200 reply, and the done flag is set either way.
    /// </summary>
    public void ResetUserAccount(string userID)
    {
        StartCoroutine(WaitForRequest_ResetUserAccount(userID));
    }
    IEnumerator WaitForRequest_ResetUserAccount(string userID)
    {
        string addr = WebServiceAddress + "ResetUserAccount";

        WWWForm form = new WWWForm();
        form.AddField("userID", userID);

        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
            {
                String text = uwr.downloadHandler.text;
                Debug.Log(text);

                try
                {
                    dataStore.result = JsonUtility.FromJson<Result>(text);
                }
                catch (Exception e)
                {
                    Debug.Log("ERROR: " + e.StackTrace);
                }
            }
            blnProcessingDataStack = false;
            doneResetUserAccount = true;
        }
    }


    public void SetUserAccountPage(string userID, string moduleID, string pageNumber)
    {
        StartCoroutine(WaitForRequest_SetUserAccountPage(userID, moduleID , pageNumber));
    }
    IEnumerator WaitForRequest_SetUserAccountPage(string userID, string moduleID , string pageNumber)
    {
        string addr = WebServiceAddress + "SetUserAccountPage";

        WWWForm form = new WWWForm();
        form.AddField("userID", userID);
        form.AddField("moduleID", moduleID);
        form.AddField("pageNumber", pageNumber);

        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
            {
                String text = uwr.downloadHandler.text;
                Debug.Log(text);

                try
                {
                    dataStore.result = JsonUtility.FromJson<Result>(text);
                }
                catch (Exception e)
                {
                    Debug.Log("ERROR: " + e.StackTrace);
                }
            }
            blnProcessingDataStack = false;
            doneSetUserAccountPage = true;
        }
    }

    public void UnlockCourse(string userID)
    {
        StartCoroutine(WaitForRequest_UnlockCourse(userID));
    }

    IEnumerator WaitForRequest_UnlockCourse(string userID)
    {
        string addr = WebServiceAddress + "UnlockCourse";

        WWWForm form = new WWWForm();
        form.AddField("userID", userID);

        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (!uwr.isNetworkError && !uwr.isHttpError && uwr.responseCode == 200)
            {
                String text = uwr.downloadHandler.text;
                Debug.Log(text);

                try
                {
                    dataStore.result = JsonUtility.FromJson<Result>(text);
                }
                catch (Exception e)
                {
                    Debug.Log("ERROR: " + e.StackTrace);
                }
            }
            blnProcessingDataStack = false;
            doneUnlockCourse = true;
        }
    }

    #endregion

    #region FILE UPLOAD metodz

    /// <summary>
    /// The coroutine handle is kept so CancelUploadCourse can stop it.
    /// </summary>
    public void UploadCourse(string filePath, string manifest)
    {
        uploadCoroutine = StartCoroutine(WaitForRequest_UploadCourse(filePath,manifest));
    }

    /// <summary>
    /// Stops the upload and sets the busy and done flags by hand, because the stopped coroutine
    /// will not reach its own lines that clear them. Pollers then see doneUploadCourse as true.
    /// </summary>
    public void CancelUploadCourse()
    {
        if (uploadCoroutine != null) StopCoroutine(uploadCoroutine);
        blnProcessingDataStack = false;
        doneUploadCourse = true;
        if (uploadRequest != null)
        {
            try
            {
                uploadRequest.Abort();
                uploadRequest.Dispose();
                uploadRequest = null;
            }
            catch
            {
                Debug.Log("You cannot abort a null request...?");
            }
        }
    }
    /// <summary>
    /// Assigned by the upload coroutine's using statement, so CancelUploadCourse can abort the
    /// request in flight.
    /// </summary>
    UnityWebRequest uploadRequest;
    Coroutine uploadCoroutine;

    IEnumerator WaitForRequest_UploadCourse(string filePath, string manifest)
    {
       
        string addr = WebServiceAddress + "UploadCourse";

        WWWForm form = new WWWForm();
        // Keeps only the last path segment, splitting on either separator. Example:
        // "C:\courses\intro.zip" gives "intro.zip".
        form.AddField("filename", filePath.Split(new char[] { '\\', '/' }).Last());
        // Both files are read fully into memory and sent as base64 text, so the request grows to
        // roughly four thirds of the two file sizes.
        form.AddField("data", Convert.ToBase64String(File.ReadAllBytes(filePath)));
        form.AddField("manifest", Convert.ToBase64String(File.ReadAllBytes(manifest)));
        Debug.Log("POSTING URL : " + addr);
        using (uploadRequest = UnityWebRequest.Post(addr, form))
        {
            yield return uploadRequest.SendWebRequest();
            if (uploadRequest.isNetworkError || uploadRequest.isHttpError || uploadRequest.responseCode != 200)
            {
                // Failures are reported to FileManager as well as logged, both for network errors
                // and for replies that cannot be parsed.
                FileManager.fm.CourseUploadFailed("Network Error: " + uploadRequest.responseCode.ToString());
                Debug.Log("ERROR1:"+ uploadRequest.responseCode.ToString());
            }
            else
            {
                String text = uploadRequest.downloadHandler.text;
                Debug.Log(text);

                try
                {
                    dataStore.result = JsonUtility.FromJson<Result>(text);
                }
                catch (Exception e)
                {
                    FileManager.fm.CourseUploadFailed("Upload Error: " + e.StackTrace);
                    Debug.Log("ERROR: " + e.StackTrace);
                }
            }

            blnProcessingDataStack = false;
            doneUploadCourse = true;
        }
    }

    #endregion

    #region submitFeedback
    /// <summary>
    /// Both flags are reset first, so a poller sees the result of this submission only.
    /// blnFeedbackResult takes the success field of the reply.
    /// </summary>
    public void submitFeedback(string welvozoID, string courseName, int module, int slide, string feedback)
    {
        blnFeedbackResult = false;
        doneSubmitFeedback = false;
        StartCoroutine(WaitForRequest_submitFeedback(welvozoID, courseName, module, slide, feedback));
    }
    IEnumerator WaitForRequest_submitFeedback(string welvozoID, string courseName, int module, int slide, string feedback)
    {
        string addr = WebServiceAddress + "SubmitFeedback";

        WWWForm form = new WWWForm();
        form.AddField("norcatid", welvozoID);
        form.AddField("courseName", courseName);
        // The module and slide numbers go through WWWForm's int overload and are sent as decimal
        // text.
        form.AddField("module", module);
        form.AddField("slide", slide);
        form.AddField("feedback", feedback);

        using (UnityWebRequest uwr = UnityWebRequest.Post(addr, form))
        {
            yield return uwr.SendWebRequest();
            if (uwr.isNetworkError || uwr.isHttpError || uwr.responseCode != 200)
            {
                Debug.Log("Error At Login: " + uwr.error);
                blnProcessingDataStack = false;
                noServer = true;
            }
            else
            {
                String text = uwr.downloadHandler.text;
                Debug.Log(text);

                try
                {
                    Result r = JsonUtility.FromJson<Result>(text);
                    blnFeedbackResult = r.success;
                }
                catch (Exception e)
                {
                    Debug.Log("ERROR: " + e.StackTrace);
                }
                doneSubmitFeedback = true;
                blnProcessingDataStack = false;
            }
        }
    }
    #endregion


    #region FILE DOWNLOAD metodz

    /// <summary>
    /// Uses the WWW class, which starts sending as soon as it is constructed; the coroutine then
    /// only waits for it and reads the reply. The form's headers are copied into a dictionary so an
    /// Authorization header can be added.
    /// </summary>
    public void getDocument(string r, string c, string n)
    {
        string url = WebServiceAddress + "getDocument";
        WWWForm form = new WWWForm();
        form.AddField("r",r);
        form.AddField("c",c);
        form.AddField("n",n);
        Dictionary<string, string> headers = form.headers;
        headers["Authorization"] = "Basic";
        WWW www = new WWW(url, form.data, headers);


        StartCoroutine(WaitForRequest_getDocument(www,r,c));


    }//EOM

    IEnumerator WaitForRequest_getDocument(WWW www, string r, string c)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            // The reply carries a file name and base64 content. Both the decode and the path check
            // can throw, and the catch turns either into the error strings.
            String text = www.text;

            Debug.Log(text);

            try
            {
               
                FileDoc responseDoc = JsonUtility.FromJson<FileDoc>(text);
                string documentPath = GetDocumentPath(responseDoc.filename);
                File.WriteAllBytes(documentPath, System.Convert.FromBase64String(responseDoc.dataStream));
                transferredFileName = documentPath;
            }
            catch (Exception e)
            {
                errorOccurredHeader = "Error";
                errorOccurredBody = "Cannot retrieve document: " + e.ToString();
                
            }

            // doneRequestGetDocument is set on both branches; pollers tell success from failure by
            // errorOccurredHeader or transferredFileName.
            doneRequestGetDocument = true;
            blnProcessingDataStack = false;
        }
        else
        {
            Debug.Log("Error At Login");
            blnProcessingDataStack = false;
            //raise alert and inform user that request is empty
            errorOccurredHeader = "Connection Error";
            errorOccurredBody = "We cannot retrive that document at this time. Please ensure you have a valid connection and try again.";
            doneRequestGetDocument = true;
        }
        www.Dispose();
    }
    public bool doneRequestGetDocument = false;

    /// <summary>
    /// Rejects names that resolve outside the data folder. Example: with DataPath "/data/", the
    /// name "report.pdf" resolves to "/data/report.pdf" and passes, while "../x" resolves to "/x"
    /// and throws. The separator is added so that "/data" does not match "/database".
    /// </summary>
    private string GetDocumentPath(string fileName)
    {
        string basePath = Path.GetFullPath(string.IsNullOrEmpty(DataPath) ? "." : DataPath);
        if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            basePath += Path.DirectorySeparatorChar;
        }
        string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
        if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
        {
            throw new InvalidOperationException("Document path is outside the data folder: " + fileName);
        }
        // The returned path is DataPath plus the raw name, not the normalised fullPath; the check
        // above only decides whether a path is returned at all.
        return DataPath + fileName;
    }
    #endregion

    #region DATA CLASSES
    /// <summary>
    /// Shared results of the requests. Each coroutine replaces only its own field, so values from
    /// earlier calls stay until the matching request runs again.
    /// </summary>
    [Serializable]
    public class DataStore
    {
        public EmployeeProfile employeeProfile;
        public Courses courses;
        public Result result;
        public PaymentStatus paymentStatus;
        public ScratchPadRecords scratchPadRecords;
        public LoginCache loginCache;
        public LabAccess labAccess;
        public AdminMachineStatus adminMachineStatus;

    }

    /// <summary>
    /// One pending call: the public method name and its arguments. Queued saves are written to disk
    /// in XML through XmlDataStorage, so the arguments must survive that round trip for the later
    /// SequenceEqual match to work.
    /// </summary>
    public class DataStack
    {
        public string function;
        public object[] parameters;

    }
    #endregion
}
