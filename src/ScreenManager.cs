/*
 * A singleton that survives scene loads, switches UI screens by showing one named child of a
 * canvas object and hiding its siblings, and tracks game state. The state lives in static flags,
 * in the Started PlayerPrefs key and in Time.timeScale. On Start it can show a splash for lifeTime
 * seconds, then either load trigger as a scene or show it as a screen. GamePlay unpauses time and
 * GameOver pauses it. GetSavePath builds a file path that depends on the platform.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenManager : MonoBehaviour
{

    public static ScreenManager Instance = null;

    private string currentScreen;

    public string CurrentScreen
    {
        get { return currentScreen; }
        set { currentScreen = value; }
    }

    public string canvas;
    public string splash;
    public string trigger;
    public bool triggerIsScene;
    public bool isSplash = true;
    public float lifeTime = 4;

    public static bool SplashShown;
    public static bool Started;
    public static bool Finished;

    void Awake()
    {
        // First we check if there are any other instances conflicting
        if (Instance)
        {  // If that is the case, we destroy other instances
            // A later copy destroys itself, so Instance keeps pointing at the first object, which
            // DontDestroyOnLoad keeps across scene loads.
            Destroy(gameObject);
        }
        else
        {
            // Here we save our singleton instance
            DontDestroyOnLoad(gameObject);
            Instance = this;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Screen.fullScreen = true;
        }
    }

    void Start()
    {
        // SplashShown is static and set only in LifeTime, so once a splash has finished, later
        // Starts skip it.
        if (this.isSplash && !SplashShown)
        {
            SetActive(canvas, splash);
            Invoke("LifeTime", lifeTime);
        }
    }

    private void LifeTime()
    {

        // An empty or null trigger loads and shows nothing, but SplashShown is still set.
        if (triggerIsScene && !string.IsNullOrEmpty(trigger))
        {
            SceneManager.LoadScene(trigger);
        }
        else if (!triggerIsScene && !string.IsNullOrEmpty(trigger))
        {
            SetActive(canvas, trigger);
        }

        SplashShown = true;

    }

    private static void HideAllChildren(string parentName)
    {
        int total = GameObject.Find(parentName).transform.childCount;
        for (int i = 0; i < total; i++)
        {
            Transform child = GameObject.Find(parentName).transform.GetChild(i);
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Searches only direct children, by exact name. A missing parent makes the transform access
    /// throw, and a missing child logs an error and returns null.
    /// </summary>
    public static GameObject GetChild(string parentName, string childName)
    {
        int total = GameObject.Find(parentName).transform.childCount;
        for (int i = 0; i < total; i++)
        {
            Transform child = GameObject.Find(parentName).transform.GetChild(i);
            if (childName == child.name)
            {
                return child.gameObject;
            }
        }

        Debug.LogError("Invalid name for parent or for : " + childName + ".");
        return null;
    }

    /// <summary>
    /// All siblings are hidden before the lookup, so with a wrong child name g is null and
    /// g.SetActive throws while every child stays hidden.
    /// </summary>
    public static GameObject SetActive(string parent, string child)
    {
        HideAllChildren(parent);
        GameObject g = GetChild(parent, child);
        g.SetActive(true);
        // Needs Instance to be set, because this static method records the screen through it.
        Instance.currentScreen = child;
        return g;
    }

    public static string GetSavePath(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // With a dataPath of /a/App.app/Data, cutting the last five characters gives
            // /a/App.app, cutting the last segment gives /a, and the result is
            // /a/Documents/filename.
            string mypath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            mypath = mypath.Substring(0, mypath.LastIndexOf('/'));
            return System.IO.Path.Combine(System.IO.Path.Combine(mypath, "Documents"), filename);
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            // Drops the last folder of persistentDataPath, so the file goes in that folder's
            // parent.
            path = path.Substring(0, path.LastIndexOf('/'));
            return System.IO.Path.Combine(path, filename);
        }

        // On other platforms the file goes in the parent of dataPath.
        string wp = Application.dataPath;
        wp = wp.Substring(0, wp.LastIndexOf('/'));
        return System.IO.Path.Combine(wp, filename);
    }

    public static void Menu()
    {
        // Clears both flags and the saved Started key but leaves timeScale as it is.
        Started = Finished = false;
        PlayerPrefs.SetInt("Started", 0);
        PlayerPrefs.Save();
    }

    public static void GamePlay()
    {
        Started = true;
        Finished = false;
        PlayerPrefs.SetInt("Started", 1);
        PlayerPrefs.Save();
        // Sets timeScale back to 1, which undoes the pause from GameOver.
        TimeRelease();
    }

    public static void GameOver()
    {
        PlayerPrefs.SetInt("Started", 0);
        PlayerPrefs.Save();
        Started = false;
        Finished = true;
        TimePause();
    }


    public static void TimePause()
    {
        Time.timeScale = 0;
    }

    public static void TimeRelease()
    {
        Time.timeScale = 1;
    }

    public static void UpdateVolume(float volume)
    {
        AudioListener.volume = volume;
    }
}
