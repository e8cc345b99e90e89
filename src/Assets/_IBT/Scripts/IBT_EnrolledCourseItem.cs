using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;

// Row of the dashboard's enrolled-course list (IBT_Engine.ShowDashboardCourses)
public class IBT_EnrolledCourseItem : MonoBehaviour
{
    public Text courseName;
    public RawImage courseImg;
    public GameObject courseModules;
    public TextMeshProUGUI courseModulesText;
    public GameObject courseValidity;
    public TextMeshProUGUI courseValidityText;
    public GameObject courseDuration;
    public TextMeshProUGUI courseDurationText;
    public Text courseProgressText;
    public Image courseProgressBar;
    public GameObject loader;
    string courseImageLocation;
    Texture2D downloadedImg;
    UnityWebRequest request;
    Database database;
    string id;
    string loginid;
    string pid;

    // An object got updated
    public void OnImageUpdate(string cid, Texture2D courseimg)
    {
        // Rows register with Database in InitCourseItem, so image updates for every course arrive
        // here; only the row whose id matches takes the image.
        if (id != cid)
        {
            return;
        }

        courseImg.texture = courseimg;
        loader.SetActive(false);
    }

    /// <summary>
    /// Deregistering stops the database calling back into a destroyed row. Only the texture this
    /// row downloaded is destroyed; one passed into InitCourseItem is left alone.
    /// </summary>
    private void OnDestroy()
    {
        if (database != null)
        {
            database.deregisterObject(this);
        }
        if (downloadedImg != null)
        {
            Destroy(downloadedImg);
        }
    }

    private void OnDisable()
    {
        // Disabling stops GetImage before it can dispose its own request, so the request is
        // disposed here; OnEnable restarts the download.
        StopAllCoroutines();
        if (request != null) request.Dispose();
    }

    private void OnEnable()
    {
        if (!String.IsNullOrEmpty(courseImageLocation) && courseImg.texture == null)
        {
            StartCoroutine(GetImage(courseImageLocation));
        }
    }

    public void InitCourseItem(string coursename, Texture2D courseimg, string coursevalidity, string courseduration, string coursemodulecount, string courseNameID, string loginid, string pid, string courseVersion, string modulesCompleted, string pageCount, string pageNumber, string imageURL)
    {
        //register this object with the database, for the cached course image
        if (database == null)
        {
            database = FindObjectOfType<Database>();
            if (database != null)
                database.registerObject(this);
        }
        this.id = courseNameID;
        this.loginid = loginid;
        this.pid = pid;

        courseName.text = coursename;
        courseImg.texture = courseimg;

        courseValidityText.text = IBT_CourseItem.ConvertCourseValidity(coursevalidity);
        courseValidity.SetActive(courseValidityText.text != "");

        courseDurationText.text = IBT_CourseItem.ConvertCourseTime(courseduration);
        courseDuration.SetActive(courseDurationText.text != "");

        // TryParse leaves 0 for empty or non-numeric text, so a missing module count hides the
        // modules line.
        int modules, completed;
        int.TryParse(coursemodulecount, out modules);
        int.TryParse(modulesCompleted, out completed);
        courseModulesText.text = completed + " / " + modules + " Modules";
        courseModules.SetActive(modules > 0);

        // completion: pages as on the dashboard, else modules completed
        int pages, page;
        int.TryParse(pageCount, out pages);
        int.TryParse(pageNumber, out page);
        // Example: pageCount 12 and pageNumber 3 give 0.25. The clamp shows a page beyond the
        // count as 100% and a negative one as 0%.
        double completion = 0;
        if (pages > 0)
            completion = (double)page / pages;
        else if (modules > 0)
            completion = (double)completed / modules;
        completion = Math.Min(Math.Max(completion, 0), 1);

        // Rounding to 6 places before Ceiling stops floating noise from adding a point. Any real
        // fraction rounds up, so 1/3 shows 34%.
        courseProgressText.text = Math.Ceiling(Math.Round(completion * 100, 6)).ToString("#0") + "%";
        courseProgressBar.fillAmount = (float)completion;

        courseImageLocation = imageURL;
        loader.SetActive(false);
        // StartCoroutine fails on an inactive object, so a hidden row waits for OnEnable to start
        // the download.
        if (courseimg == null && !String.IsNullOrEmpty(courseImageLocation) && gameObject.activeInHierarchy)
        {
            StartCoroutine(GetImage(courseImageLocation));
        }
    }

    IEnumerator GetImage(string url)
    {
        loader.SetActive(true);
        request = UnityWebRequestTexture.GetTexture(url);
        yield return request.SendWebRequest();
        // Only success replaces the texture, and the previous download is destroyed first. On
        // failure the current image stays.
        if (request.result != UnityWebRequest.Result.ProtocolError && request.result != UnityWebRequest.Result.ConnectionError && request.result != UnityWebRequest.Result.DataProcessingError)
        {
            if (downloadedImg != null)
            {
                Destroy(downloadedImg);
            }
            downloadedImg = ((DownloadHandlerTexture)request.downloadHandler).texture;
            courseImg.texture = downloadedImg;
        }
        loader.SetActive(false);
        request.Dispose();
    }

    public void BTN_LaunchCourse()
    {
        IBT_Engine.ibte.LaunchCourse(this.id, this.loginid, this.pid);
    }
}
