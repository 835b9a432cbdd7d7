/*
 * Loads the "Main" scene in the background while a fill image shows progress. Scene activation is
 * held back so that the displayed percentage can advance one point per frame and always reach 100
 * before the scene switches.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingWindow : MonoBehaviour {

    public Image progressImage;

	// Use this for initialization
	void Start () {
        progressImage.fillAmount = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void RunLoading()
    {
        StartCoroutine(StartLoading("Main"));
    }

    IEnumerator StartLoading(string sceneName)
    {
        int displayProgress = 0;
        int toProgress = 0;
        AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
        // Holds the loaded scene back until the bar has finished. Unity stops reported progress at
        // 0.9 while activation is held.
        op.allowSceneActivation = false;

        while (op.progress < 0.9f)
        {
            toProgress = (int)(op.progress * 100);
            // Moves the bar one percent per frame towards the real progress, so jumps in loading
            // show as a smooth climb.
            while (displayProgress < toProgress)
            {
                displayProgress++;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();

            }
            yield return new WaitForEndOfFrame();
        }
        // The load is ready at 0.9, so the bar fills the rest of the way to 100 before activation.
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            displayProgress++;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();

        }

        op.allowSceneActivation = true;
    }
    private void SetLoadingPercentage(int progress)
    {
        // fillAmount runs from 0 to 1, so 45 percent becomes 0.45.
        progressImage.fillAmount = progress / 100.0f;
    }

}
