using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using XMLSafeSave;
using SFB;

/// <summary>
/// FileManager owns the open course (DataSet) of both builds
/// 
/// (1) Document: New / Open / Save / Save As / Close of a course folder (manifest.xc + images, audio, videos, Assets)
/// (2) Edits: dirty flag, Undo / Redo steps
/// (3) Assets: file dialogs that copy a file into the course folder and hand its course path on
/// (4) Player: build flags, course download, lab machine status
/// </summary>
public class FileManager : MonoBehaviour {

    public static FileManager fm;

    public static event Action OnRefresh;

    #region _vars
    [Header("BUILD")]
    public bool editorBuild;
    public bool mobileBuild;
    public bool UseWebGL;
    public bool buildForAppleAppStore;
    public bool isLabMachine;
    public string labserial = "";
    public bool allowDatabaseDebug;
    public bool useTestUser;
    public string useTestUserLogin = "";
    public string useTestUserPassword = "";
    public bool forceStreamingCourse;
    public string myIBTCachePath = "";

    [Header("DOCUMENT")]
    public DataSet dataSet = new DataSet();
    public ProjectSettings projectSettings = new ProjectSettings();
    public string currentFileName = "";
    public bool activeFile;
    public bool isEditorMode;
    public bool canCopyPasteDup = true;

    [Header("SCENE")]
    public DialogWindow dialogWindow;
    public GameObject ResolutionWarningView;
    public GameObject myIBTView;
    public GameObject virtualLabView;
    public xcWebGLManager xcWebGL;
    public PlayBack_Engine PlaybackEngine;
    [NonSerialized] public IBT_Engine MyIBTManager;

    [Header("COURSE")]
    public string CourseValidity = "";
    public string CourseDuration = "";
    private string currentCourse = "";

    private bool fileChanged;
    private Action pendingAction;
    private List<DataSet> undoSteps = new List<DataSet>();
    private int undoIndex;
    #endregion

    #region _init
    void Awake()
    {
        print("<color=lime>INIT:</color><color=white>AWAKE: FILE MANAGER</color>");

        //Setup Singleton // Check for Duplicates
        if (fm == null)
        {
            fm = this;
            DontDestroyOnLoad(this);
        }
        else { DestroyImmediate(this.gameObject); return; }

        isEditorMode = editorBuild;
        MyIBTManager = FindObjectOfType<IBT_Engine>();
        if (myIBTCachePath == "")
        {
            // The path ends with "/", so file names can be appended to it directly.
            myIBTCachePath = Application.temporaryCachePath + "/";
        }
        // Step 0 of the history is the empty starting course.
        ResetUndoRedo();
    }

    void OnEnable()
    {
        // Subscriptions are paired with OnDisable so repeated enable cycles never add Undo or Redo
        // twice.
        NavigationController.OnUndo += Undo;
        NavigationController.OnRedo += Redo;
    }

    void OnDisable()
    {
        NavigationController.OnUndo -= Undo;
        NavigationController.OnRedo -= Redo;
    }
    #endregion

    #region _document
    public void NewFile()
    {
        AskToSave(NewFileConfirmed);
    }

    void NewFileConfirmed()
    {
        dataSet = new DataSet();
        dataSet.fileData.FileOriginallyCreated = DateTime.Now.ToString();
        dataSet.fileData.FileVersion = Application.version;
        dataSet.fileData.MachineInformation = SystemInfo.deviceName;
        projectSettings = new ProjectSettings();
        currentFileName = "Untitled";
        DocumentLoaded();
    }

    public void OpenFile(string path, bool webGL)
    {
        if (webGL)
        {
            // The WebGL branch replaces the course without AskToSave; currentCourse comes from the
            // last DownloadCourseData call.
            dataSet = xcWebGL.getCacheCourseStructure();
            projectSettings = new ProjectSettings();
            projectSettings.PathLoaded = xcWebGL.wwwCourse;
            currentFileName = currentCourse;
            DocumentLoaded();
            return;
        }

        if (string.IsNullOrEmpty(path))
        {
            // The unsaved-changes question comes before the picker. A cancelled picker leaves the
            // open course untouched, but a pending save has already happened.
            AskToSave(() =>
            {
                string[] picked = StandaloneFileBrowser.OpenFilePanel("Open Course (a course folder or its " + projectSettings.PathFile + ")", "", "xc", false);
                if (picked.Length > 0 && picked[0] != "")
                {
                    OpenCourse(picked[0]);
                }
            });
            return;
        }

        // A path passed in skips AskToSave, as when DownloadCourse opens a downloaded course.
        OpenCourse(path);
    }

    void OpenCourse(string path)
    {
        ProjectSettings ps = new ProjectSettings();
        // A folder or any file inside it is accepted. Trailing separators are trimmed so
        // GetFileName yields the folder name: "C:/x/Course/" gives PathCourse "Course" and
        // PathRoot "C:/x".
        string folder = Directory.Exists(path) ? path : Path.GetDirectoryName(path);
        folder = folder.TrimEnd('/', '\\');
        string manifest = Path.Combine(folder, ps.PathFile);
        if (!File.Exists(manifest))
        {
            ShowError("Open Course", "No course file (" + ps.PathFile + ") was found in " + folder);
            return;
        }

        try
        {
            // dataSet is assigned only when Load returns, so a failed read keeps the previous
            // course open.
            dataSet = new XmlDataStorage<DataSet>().Load(manifest, true);
        }
        catch (Exception e)
        {
            ShowError("Open Course", "The course file could not be read: " + e.Message);
            return;
        }

        // The count changes only in memory; fileChanged is cleared right after, so it is written
        // with the next save.
        dataSet.fileData.FileOpenedCount++;
        ps.Path = folder;
        ps.PathRoot = Path.GetDirectoryName(folder);
        ps.PathLoaded = folder;
        ps.PathCourse = Path.GetFileName(folder);
        projectSettings = ps;
        currentFileName = ps.PathCourse;
        DocumentLoaded();
    }

    public void SaveCurrentFile()
    {
        if (projectSettings.PathLoaded == "")
        {
            SaveFile();
            return;
        }
        WriteCourse(projectSettings.PathLoaded);
    }

    /// Save As: a course folder chosen in the dialog receives the manifest and the course's asset folders
    public void SaveFile()
    {
        if (!activeFile) { return; }
        string[] picked = StandaloneFileBrowser.OpenFolderPanel("Save Course As (the course folder)", projectSettings.PathRoot, false);
        if (picked.Length == 0 || picked[0] == "") { return; }

        string folder = picked[0].TrimEnd('/', '\\');
        Directory.CreateDirectory(folder);
        // The sub-paths are appended by concatenation, so each must begin with a separator (e.g.
        // "/images"). The folders are created even when there is nothing to copy.
        foreach (string sub in new[] { projectSettings.PathImages, projectSettings.PathAudio, projectSettings.PathVideo, projectSettings.PathAssets })
        {
            string target = folder + sub;
            Directory.CreateDirectory(target);
            // Asset folders are copied only from a different, previously loaded folder; a new
            // course or a save into the same folder copies nothing.
            if (projectSettings.PathLoaded != "" && projectSettings.PathLoaded != folder)
            {
                CopyFolder(projectSettings.PathLoaded + sub, target);
            }
        }

        // Settings point at the new folder before writing, so later saves and imports use it.
        projectSettings.Path = folder;
        projectSettings.PathRoot = Path.GetDirectoryName(folder);
        projectSettings.PathLoaded = folder;
        projectSettings.PathCourse = Path.GetFileName(folder);
        currentFileName = projectSettings.PathCourse;
        WriteCourse(folder);
    }

    void WriteCourse(string folder)
    {
        dataSet.fileData.FileSavedCount++;
        dataSet.fileData.FileModifiedDate = DateTime.Now.ToString();
        dataSet.fileData.FileVersion = Application.version;
        dataSet.fileData.MachineInformation = SystemInfo.deviceName;
        if (dataSet.fileData.FileOriginallyCreated == "")
        {
            dataSet.fileData.FileOriginallyCreated = dataSet.fileData.FileModifiedDate;
        }
        new XmlDataStorage<DataSet>().Save(dataSet, Path.Combine(folder, projectSettings.PathFile), true);
        // This is cleared only after Save returns. ConfirmDialog reads fileChanged to tell a
        // finished save from a cancelled Save As.
        fileChanged = false;
        print("<color=magenta>FILE:</color><color=white>SAVED " + Path.Combine(folder, projectSettings.PathFile) + "</color>");
        UpdateToolbar();
    }

    /// <summary>
    /// This copies recursively and overwrites files of the same name; a missing source folder is
    /// skipped.
    /// </summary>
    static void CopyFolder(string source, string target)
    {
        if (!Directory.Exists(source)) { return; }
        Directory.CreateDirectory(target);
        foreach (string file in Directory.GetFiles(source))
        {
            File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
        }
        foreach (string dir in Directory.GetDirectories(source))
        {
            CopyFolder(dir, Path.Combine(target, Path.GetFileName(dir)));
        }
    }

    public void CloseFile()
    {
        AskToSave(() =>
        {
            dataSet = new DataSet();
            projectSettings = new ProjectSettings();
            currentFileName = "";
            activeFile = false;
            fileChanged = false;
            ResetUndoRedo();
            if (editorBuild)
            {
                GetComponent<SlideController>().DeselectSlideEdit();    // the selection belonged to the course that went away
                ViewController.vc.resetViews();
            }
            if (OnRefresh != null) { OnRefresh(); }
            UpdateToolbar();
        });
    }

    void DocumentLoaded()
    {
        activeFile = true;
        fileChanged = false;
        // The loaded course becomes step 0, so Undo cannot go back into the previous course.
        ResetUndoRedo();
        if (editorBuild)
        {
            GetComponent<SlideController>().DeselectSlideEdit();
            ViewController.vc.CloseAllViews();
            ViewController.vc.SetView(1);
        }
        if (OnRefresh != null) { OnRefresh(); }
        UpdateToolbar();
    }

    void UpdateToolbar()
    {
        if (ToolbarController.tbc != null)
        {
            ToolbarController.tbc.UpdateToolbarStatus();
        }
    }
    #endregion

    #region _dialog
    /// Runs the action, first asking through the dialog window when the open course has unsaved changes
    void AskToSave(Action action)
    {
        if (activeFile && fileChanged)
        {
            // Only one action waits; a second request before the dialog is answered replaces it.
            pendingAction = action;
            dialogWindow.Init("Unsaved Changes", "Save the changes to " + currentFileName + " first?", "", false);
        }
        else
        {
            action();
        }
    }

    public void ConfirmDialog(bool save)
    {
        // The action is taken and cleared before saving, so it runs at most once.
        Action action = pendingAction;
        pendingAction = null;
        if (save)
        {
            SaveCurrentFile();
            // If the save did not complete (e.g. Save As cancelled), the waiting action is
            // dropped, not run.
            if (fileChanged) { return; }
        }
        if (action != null) { action(); }
    }

    public void CancelDialog()
    {
        pendingAction = null;
    }

    void ShowError(string title, string message)
    {
        Debug.LogWarning(title + ": " + message);
        // Outside the editor build the error only goes to the log.
        if (dialogWindow != null && editorBuild)
        {
            dialogWindow.Init(title, message, "Error", true);
        }
    }

    public void CourseUploadFailed(string msg)
    {
        dialogWindow.Init("Course Upload", msg, "Upload Failed", true);
    }
    #endregion

    #region _undo
    /// Marks the course changed and records the state after the edit as an undo step
    public void Activity()
    {
        fileChanged = true;
        if (undoIndex < undoSteps.Count - 1)
        {
            undoSteps.RemoveRange(undoIndex + 1, undoSteps.Count - undoIndex - 1);
        }
        undoSteps.Add(DeepCopy(dataSet));
        undoIndex = undoSteps.Count - 1;
    }

    public bool CanUndo()
    {
        // Index 0 is the state at load, so there is nothing to undo before it.
        return activeFile && undoIndex > 0;
    }

    public bool CanRedo()
    {
        return activeFile && undoIndex < undoSteps.Count - 1;
    }

    void Undo()
    {
        if (!CanUndo()) { return; }
        undoIndex--;
        RestoreStep();
    }

    void Redo()
    {
        if (!CanRedo()) { return; }
        undoIndex++;
        RestoreStep();
    }

    void RestoreStep()
    {
        // The step is copied again so edits to the restored course leave the stored step
        // unchanged. The course counts as changed even when it returns to the saved state.
        dataSet = DeepCopy(undoSteps[undoIndex]);
        fileChanged = true;
        if (OnRefresh != null) { OnRefresh(); }
    }

    public void ResetUndoRedo()
    {
        undoSteps = new List<DataSet>();
        undoSteps.Add(DeepCopy(dataSet));
        undoIndex = 0;
    }

    public static T DeepCopy<T>(T other)
    {
        return PlayBack_Engine.DeepCopy(other);
    }
    #endregion

    #region _assets
    /// Asks for a file and copies it into the course folder; returns its course path (e.g. /images/a.png) or ""
    string ImportAsset(string title, string extensions, string courseFolder)
    {
        // Course paths are relative to PathLoaded, so an unsaved course has no folder to copy
        // into.
        if (projectSettings.PathLoaded == "")
        {
            ShowError(title, "Save the course to a folder before adding files to it.");
            return "";
        }
        string[] picked = StandaloneFileBrowser.OpenFilePanel(title, "", extensions, false);
        if (picked.Length == 0 || picked[0] == "") { return ""; }

        string name = Path.GetFileName(picked[0]);
        string target = projectSettings.PathLoaded + courseFolder;
        Directory.CreateDirectory(target);
        // A file already in place is not copied onto itself. Any other file of the same name in
        // the course folder is overwritten.
        if (Path.GetFullPath(picked[0]) != Path.GetFullPath(Path.Combine(target, name)))
        {
            File.Copy(picked[0], Path.Combine(target, name), true);
        }
        return courseFolder + "/" + name;
    }

    public string OpenImagePath()
    {
        return ImportAsset("Select Image", "png,jpg", projectSettings.PathImages);
    }

    public string OpenAudioFileLocation()
    {
        return ImportAsset("Select Audio", "wav", projectSettings.PathAudio);
    }

    public string OpenBundlePath()
    {
        return ImportAsset("Select Asset Bundle", "", projectSettings.PathAssets);
    }

    public void OpenAudioFromFile()
    {
        string path = OpenAudioFileLocation();
        if (path == "") { return; }
        // Activity runs only after a file was actually imported, so a cancelled picker adds no
        // undo step.
        TimelineEditor.tle.StartCoroutine("Load_Audio", path);
        Activity();
    }

    public void OpenVideoFromFile()
    {
        string path = ImportAsset("Select Video", "mp4", projectSettings.PathVideo);
        if (path == "") { return; }
        TimelineEditor.tle.LoadVideoFromFile(path);
        Activity();
    }

    public void OpenImageFromFile()
    {
        string path = OpenImagePath();
        if (path == "") { return; }
        GetComponent<SlideElementInspector>().SetInspectorImage(path, GetImageFromPath(path));
        Activity();
    }

    public void OpenTestImageFromFile()
    {
        string path = OpenImagePath();
        if (path == "") { return; }
        Load_Test_Image(path);
        Activity();
    }

    public void Load_Test_Image(string path)
    {
        Texture2D img = GetImageFromPath(path);
        if (img != null)
        {
            FindObjectOfType<TestQuestionSettingController>().setImg(path, img);
        }
    }

    /// Image of the open course from its course path
    public Texture2D GetImageFromPath(string path)
    {
        if (string.IsNullOrEmpty(path)) { return null; }
        if (UseWebGL) { return xcWebGL.getCacheImage(path); }

        string file = projectSettings.PathLoaded + path;
        if (!File.Exists(file)) { return null; }
        // The 2x2 size is only a placeholder; LoadImage resizes the texture to the image.
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(File.ReadAllBytes(file));
        return tex;
    }

    public string Truncate(string s, int max)
    {
        // Null and short strings come back as they are. A cut string is max + 3 characters long:
        // ("Introduction", 5) gives "Intro...".
        if (string.IsNullOrEmpty(s) || s.Length <= max) { return s; }
        return s.Substring(0, max) + "...";
    }
    #endregion

    #region _player
    public string GetCourse()
    {
        return currentCourse;
    }

    public void ToggleIBT(bool b)
    {
        myIBTView.SetActive(b);
    }

    public void ToggleStreaming(Toggle t)
    {
        forceStreamingCourse = t.isOn;
    }

    public void activateLab()
    {
        virtualLabView.SetActive(true);
    }

    public void UpdateTrainingLabMachine(string status, string scratchKey, string employeeKey)
    {
        if (!isLabMachine) { return; }
        FindObjectOfType<Database>().callWS("saveLabMachineUpdate", labserial, SystemInfo.deviceName, status, scratchKey, employeeKey);
    }

    /// Loads a course of the course host: streamed through the WebGL cache, or downloaded into the persistent data folder
    public void DownloadCourseData(string courseName, bool download)
    {
        currentCourse = courseName;
        // These fields are cleared first so a course not found in the enrolment list shows empty
        // values. If several entries match, the last one wins.
        CourseValidity = "";
        CourseDuration = "";
        Database database = FindObjectOfType<Database>();
        if (database != null && database.dataStore.employeeProfile != null && database.dataStore.employeeProfile.enrolledCourses != null)
        {
            foreach (EnrolledCourses ec in database.dataStore.employeeProfile.enrolledCourses)
            {
                if (ec.courseNameID == courseName)
                {
                    CourseValidity = IBT_CourseItem.ConvertCourseValidity(ec.coursevalidity).Trim();
                    CourseDuration = IBT_CourseItem.ConvertCourseTime(ec.courseduration);
                }
            }
        }

        // Streaming hands the course to the WebGL cache and returns before any download starts.
        if (!download)
        {
            xcWebGL.wwwLoadCourse(courseName);
            return;
        }
        StartCoroutine(DownloadCourse(courseName));
    }

    IEnumerator DownloadCourse(string courseName)
    {
        string source = xcWebGL.wwwRoot + courseName;
        string folder = Application.persistentDataPath + "/" + courseName;
        string manifest = folder + "/" + projectSettings.PathFile;
        Directory.CreateDirectory(folder);

        // The manifest is always fetched fresh, because the file list comes from it.
        using (UnityWebRequest uwr = UnityWebRequest.Get(source + "/" + projectSettings.PathFile))
        {
            yield return uwr.SendWebRequest();
            if (uwr.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("[FileManager] Course " + courseName + " could not be downloaded: " + uwr.error);
                MyIBTManager.SetNav(0);
                yield break;
            }
            File.WriteAllBytes(manifest, uwr.downloadHandler.data);
        }

        DataSet course = new XmlDataStorage<DataSet>().Load(manifest, true);
        foreach (string path in CourseFiles(course))
        {
            string file = folder + path;
            // Files already on disk are kept unless forceStreamingCourse is set. A file that fails
            // to download is skipped, and the course still opens.
            if (File.Exists(file) && !forceStreamingCourse) { continue; }
            using (UnityWebRequest uwr = UnityWebRequest.Get(source + path))
            {
                yield return uwr.SendWebRequest();
                if (uwr.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogWarning("[FileManager] Missing course file " + path + ": " + uwr.error);
                    continue;
                }
                // Course paths can name subfolders that do not exist yet.
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, uwr.downloadHandler.data);
            }
        }

        // This opens directly and does not ask to save the course that was open before.
        OpenFile(folder, false);
        PlaybackEngine.StartPlayback();
    }

    /// Course paths of every file a course refers to
    static List<string> CourseFiles(DataSet course)
    {
        List<string> files = new List<string>();
        // Empty paths are skipped, and each path is kept once, in first-seen order.
        Action<string> add = (p) => { if (!string.IsNullOrEmpty(p) && !files.Contains(p)) { files.Add(p); } };
        add(course.courseGeneralData.CourseHeaderImg);
        add(course.courseGeneralData.CourseBGImg);
        foreach (CourseModule m in course.courseModule)
        {
            add(m.CourseModuleImage);
            add(m.CourseModuleMobileImage);
            foreach (CourseModuleSlide s in m.ModuleSlides)
            {
                add(s.SlideAudioClipString);
                add(s.SlideVideoClipString);
                foreach (CourseModuleSlideBundleData bd in s.courseModuleSlideBundleData) { add(bd.SlideBundleString); }
                foreach (CourseSlideEventNode n in s.CourseSlideEventNode)
                {
                    foreach (CourseSlideElement e in n.courseSlideElement) { add(e.courseSlideElementImage.imgLocation); }
                }
            }
        }
        foreach (CourseTestModule tm in course.courseTestModule)
        {
            foreach (CourseTestItem t in tm.CourseTestItem)
            {
                add(t.QuestionImage);
                add(t.TestQuestionAudioClip);
                add(t.CustomTestItemBundleLocation);
            }
        }
        return files;
    }
    #endregion
}
