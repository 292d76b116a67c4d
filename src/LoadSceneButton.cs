/*
 * Loads sceneToLoad either directly, after restoring time scale, or asynchronously behind a
 * loading panel after stopping music, updating a percentage text and a bar each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadSceneButton : MonoBehaviour
{
    public string sceneToLoad;
    public GameObject loadingPanel;
    public GameObject progressBar;
    public Text percentageLoaded;
    private int loadProgress;

    public void LoadWithLoadingPanel()
    {
        AudioManager.instance.StopMusic();
        StartCoroutine(ShowLoadingPanel());
    }

    public void LoadWithoutLoadingPanel()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(sceneToLoad);
    }

    IEnumerator ShowLoadingPanel()
    {
        loadingPanel.SetActive(true);

        AsyncOperation async = SceneManager.LoadSceneAsync(sceneToLoad);
        while (!async.isDone)
        {
            // Example: progress 0.9 gives loadProgress 1920 and a text of 100% (1920 / 19.1 ≈
            // 100.5, truncated); the same number becomes the bar's x scale.
            loadProgress = (int)(async.progress * 2134);
            percentageLoaded.text = ((int)(loadProgress / 19.1f)) + "%";
            progressBar.transform.localScale = new Vector3(loadProgress, progressBar.transform.localScale.y, progressBar.transform.localScale.z);

            yield return null;
        }
    }

}
