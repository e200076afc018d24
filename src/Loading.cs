/*
 * Loads sceneName in the background once Release is called. The progress figure it shows rises by
 * a random 8 to 40 percent per second rather than following the real load. The scene is held back
 * from activating until that figure reaches 100 and a further 0.4 seconds pass.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public string sceneName;
    private AsyncOperation async;
    private bool loadStarted;
    private float time;
    private float percentage;
    public Text loadingText;
    public Image loadingBar;
    private bool loading;

    public void Release()
    {
        loading = true;
    }

    void Update()
    {
        if (gameObject.activeSelf && loading)
        {
            // Time scale is forced to 1 because both the figure, which uses scaled deltaTime, and
            // the waits in EndLoading would stall while the game is paused.
            if (Time.timeScale != 1f)
                Time.timeScale = 1f;

            if (loadingBar)
                loadingBar.fillAmount = percentage / 100;

            if (loadingText)
                loadingText.text = ((int)percentage) + " %";

            if (!loadStarted)
            {
                StartCoroutine(BeginLoading(sceneName));
                loadStarted = true;
            }

            if (loadStarted)
            {
                if (percentage < 100)
                {
                    percentage += Random.Range(8f, 40f) * Time.deltaTime;
                }
                else
                {
                    percentage = 100;
                }

                // Started every frame; each run waits 0.4 seconds, and only the runs that find 100
                // percent allow activation.
                StartCoroutine(EndLoading());
            }
        }
    }

    IEnumerator BeginLoading(string levelName)
    {
        async = Application.LoadLevelAsync(levelName);
        async.allowSceneActivation = false;
        yield return async;
    }

    IEnumerator EndLoading()
    {
        yield return new WaitForSeconds(.1f);
        yield return new WaitForSeconds(.3f);
        if (async != null && percentage >= 100)
        {
            async.allowSceneActivation = true;
        }
    }

    public float GetProgress()
    {
        return percentage;
    }
}
