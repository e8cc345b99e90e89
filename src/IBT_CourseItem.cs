/*
 * Drives one course entry in a Unity list. InitCourseItem fills the labels and stores the price
 * and details, then hides any badge whose value is empty. It also registers the item with the
 * Database component and, if the object is active, starts downloading the cover image. When the
 * object was inactive at that point, OnEnable starts the download later; OnDisable stops the
 * coroutine and disposes the pending request. OnImageUpdate accepts textures pushed by course id,
 * and BTN_ViewCourse hands the stored fields to IBT_Engine.ibte.ViewCourse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;

public class IBT_CourseItem : MonoBehaviour
{
    public Text courseName;
    public RawImage courseImg;
    public GameObject courseModules;
    public TextMeshProUGUI courseModulesText;
    public GameObject courseValidity;
    public TextMeshProUGUI courseValidityText;
    public GameObject courseDuration;
    public TextMeshProUGUI courseDurationText;
    /// <summary>
    /// Image URL kept after InitCourseItem so OnEnable can start the download again once the object
    /// becomes active.
    /// </summary>
    string courseImageLocation;
    public GameObject loader;
    string subtitle;
    string body;
    int buttonType;
    string cost;
    string costdetails;
    Texture2D course_img;
    string id;
    /// <summary>
    /// Held as a field so OnDisable can dispose a download that StopAllCoroutines cut off before
    /// GetImage reached its own Dispose.
    /// </summary>
    UnityWebRequest request;

    // An object got updated
    public void OnImageUpdate(string cid, Texture2D courseimg)
    {
        // Updates carry a course id; only one equal to the id stored by InitCourseItem is applied
        // to this entry.
        if (id != cid)
        {
            return;
        }

        courseImg.texture = courseimg;
        course_img = courseimg;
    }
    private void OnDestroy()
    {
        // FileManager.fm may already be gone during scene teardown, so deregistration is skipped
        // then.
        if (FileManager.fm != null) FileManager.fm.transform.GetComponent<Database>().deregisterObject(this);
        // Destroys whichever texture is currently shown, whether it was downloaded or passed in.
        Destroy(courseImg.texture);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        if (request != null) request.Dispose();
    }
    private void OnEnable()
    {
        // Starts a download only when nothing is displayed yet and a path exists, and shows the
        // loader meanwhile.
        if (courseImg.texture == null && !String.IsNullOrEmpty(courseImageLocation))
        {
            loader.SetActive(true);
            StartCoroutine(GetImage(courseImageLocation));
        }
    }
    public void ClearData()
    {
        Destroy(courseImg.texture);
    }

    public void InitCourseItem(string coursename, Texture2D courseimg, string coursevalidity, string courseduration, string coursemodules, int bt, string subtitle, string body, string price, string pricedetails, string courseID, string courseImgPath)
    {
        //register this object with the database
        FileManager.fm.transform.GetComponent<Database>().registerObject(this);
        this.id = courseID;

        decimal tPrice;
        tPrice = 0;
        // If parsing fails, tPrice stays 0 and the price shows as "$0.00"; "1234.5" becomes
        // "$1,234.50".
        decimal.TryParse(price, out tPrice);
        this.subtitle = subtitle;
        this.body = body;
        this.buttonType = bt;
        this.cost = "$" + tPrice.ToString("#,##0.00");
        this.costdetails = pricedetails;


        courseName.text = coursename;
        if (courseimg != null)
        {
            courseImg.texture = courseimg;
            this.course_img = courseimg;
        }
        else
        {
            courseImg.texture = null;
        }


        if (String.IsNullOrEmpty(coursevalidity))
        {
            courseValidity.SetActive(false);
        }
        else
        {
            courseValidityText.text = ConvertCourseValidity(coursevalidity);
        }

        if (String.IsNullOrEmpty(courseduration))
        {
            courseDuration.SetActive(false);
        }
        else
        {
            courseDurationText.text = ConvertCourseTime(courseduration);
            // ConvertCourseTime returns "" for zero or unparsable input, so a duration of "0"
            // hides the badge.
            if (courseDurationText.text == "") { courseDuration.SetActive(false); }
        }

        if (String.IsNullOrEmpty(coursemodules))
        {
            courseModules.SetActive(false);
        }
        else
        {
            courseModulesText.text = coursemodules + " Modules";
            // A module count of "0" yields "0 Modules", which hides the badge as well.
            if (courseModulesText.text == "0 Modules") { courseModules.SetActive(false); }
        }

        courseImageLocation = courseImgPath;

        // A coroutine cannot start on an inactive object, so in that case the download is left to
        // OnEnable.
        if (courseImageLocation != "" && gameObject.activeInHierarchy == true)
        {
            StartCoroutine(GetImage(courseImageLocation));
        }


    }

    IEnumerator GetImage(string url)
    {


        request = UnityWebRequestTexture.GetTexture(url);
        yield return request.SendWebRequest();
        // The texture is assigned only if none of the three error results occurred; the loader is
        // hidden and the request disposed either way.
        if (request.result != UnityWebRequest.Result.ProtocolError && request.result != UnityWebRequest.Result.ConnectionError && request.result != UnityWebRequest.Result.DataProcessingError)
        {
            courseImg.texture = ((DownloadHandlerTexture)request.downloadHandler).texture;
        }
        loader.SetActive(false);
        request.Dispose();
    }

    public void BTN_ViewCourse()
    {
        // Sends the current label texts, including those of hidden badges.
        IBT_Engine.ibte.ViewCourse(this.courseName.text, this.subtitle, this.body, this.buttonType, this.courseValidityText.text, this.courseModulesText.text, courseDurationText.text, courseImg.texture as Texture2D, this.cost, this.costdetails, this.id, this.courseImageLocation);
    }

    // Convert from minutes to min/h:min/days:hours:min
    public static string ConvertCourseTime(string courseDuration_)
    {
        decimal tempvl;
        tempvl = 0;
        string ret_val = "";

        decimal.TryParse(courseDuration_, out tempvl);
        decimal orgvl = tempvl;

        // Treats 480 minutes as one day. For example, 600 gives 1.25 days, so the remainder is 600
        // - 480 = 120 minutes, or 2 hours, and the result is "1 day 2 hours".
        if (tempvl >= 480)
        {
            tempvl = tempvl / 480;
            if (tempvl == 1)
            {
                ret_val = "1 day";
            }
            else
            {
                // A whole number of days leaves no remainder minutes, so 960 gives "2 days".
                if (tempvl % 1 == 0)
                {
                    decimal subvl = orgvl - Math.Floor(tempvl) * 480;
                    subvl = subvl / 60;
                    if (Math.Ceiling(60 * (subvl % 1)) == 0)
                    {
                        if (Math.Floor(subvl) > 1)
                        {
                            ret_val = Math.Floor(tempvl) + " days " + Math.Floor(subvl).ToString() + " hours";
                        }
                        else if (Math.Floor(subvl) > 0)
                        {
                            ret_val = Math.Floor(tempvl) + " days " + Math.Floor(subvl).ToString() + " hour";
                        }
                        else
                        {
                            ret_val = Math.Floor(tempvl) + " days";
                        }
                    }
                    else
                    {
                        // Leftover minutes are rounded up with Math.Ceiling and hours are rounded
                        // down.
                        ret_val = Math.Floor(tempvl) + " days " + Math.Floor(subvl).ToString() + " h " + Math.Ceiling(60 * (subvl % 1)) + " min";
                    }
                }
                else
                {
                    decimal subvl = orgvl - Math.Floor(tempvl) * 480;
                    subvl = subvl / 60;
                    if (Math.Ceiling(60 * (subvl % 1)) == 0)
                    {
                        if (Math.Floor(subvl) > 1)
                        {
                            ret_val = Math.Floor(tempvl) + (tempvl >= 2 ? " days " : " day ") + Math.Floor(subvl).ToString() + " hours";
                        }
                        else
                        {
                            ret_val = Math.Floor(tempvl) + (tempvl >= 2 ? " days " : " day ") + Math.Floor(subvl).ToString() + " hour";
                        }
                    }
                    else
                    {
                        ret_val = Math.Floor(tempvl) + (tempvl >= 2 ? " days " : " day ") + Math.Floor(subvl).ToString() + " h " + Math.Ceiling(60 * (subvl % 1)) + " min";
                    }
                }
            }
        }
        else if (tempvl >= 60)
        {
            // From 60 to 479 minutes the value is shown as hours. For example, 120 gives "2
            // hours", while 90 gives 1.5, which becomes "1 h 30 min".
            tempvl = tempvl / 60;
            if (tempvl == 1)
            {
                if (tempvl % 1 == 0)
                {
                    ret_val = "1 hour";
                }
                else
                {
                    ret_val = Math.Floor(tempvl) + " h " + Math.Ceiling(60 * (tempvl % 1)) + " min";
                }
            }
            else
            {
                if (tempvl % 1 == 0)
                {
                    ret_val = Math.Round(tempvl, 0) + " hours";
                }
                else
                {
                    ret_val = Math.Floor(tempvl) + " h " + Math.Ceiling(60 * (tempvl % 1)) + " min";
                }
            }
        }
        else
        {
            // Under 60, fractional minutes are rounded down, so "45.7" gives "45 min", and 0 or
            // unparsable input gives "".
            if (tempvl == 1)
            {
                ret_val = "1 min";
            }
            else if (tempvl == 0)
            {
                ret_val = "";
            }
            else
            {
                ret_val = Math.Floor(tempvl) + " min";
            }
        }
        return ret_val;
    }

    // Convert from months to days/mon/year
    public static string ConvertCourseValidity(string courseValidity_)
    {
        decimal tempvl;
        tempvl = 0;
        string ret_val = "";

        // Unparsable input leaves 0, which falls through to the empty result below.
        decimal.TryParse(courseValidity_, out tempvl);
        decimal months = tempvl;

        tempvl = tempvl / 12;

        // A value of 600 months (50 years) is shown as never expiring. Every non-empty result
        // starts with a space.
        if (tempvl == 50)
        {
            ret_val = " Does not expire";
        }
        else if (months % 12 != 0)
        {
            ret_val = " Valid for " + months + (months == 1 ? " month" : " months");
        }
        else if (tempvl > 1)
        {

            ret_val = " Valid for " + tempvl + " years";
        }
        else if (tempvl == 0)
        {
            ret_val = "";
        }
        else
        {
            ret_val = " Valid for " + tempvl + " year";
        }

        return ret_val;
    }




}
