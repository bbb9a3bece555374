/*
 * Loads a scene by build index in the background while a slider and a percentage label show
 * progress, holding activation back until loading reaches 0.9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour {


    public GameObject LoadingObject;
    public Slider sliders;
    public Text txt;

    private AsyncOperation async;


    public void loadScreen(int LVL)
    {
        StartCoroutine(LoadingScreen(LVL));
    }

    IEnumerator LoadingScreen(int lvl)
    {
        LoadingObject.SetActive(true);
        async = SceneManager.LoadSceneAsync(lvl);
        // With activation off, Unity holds progress at 0.9 until activation is allowed.
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            sliders.value = async.progress;
            // The 0 to 0.9 range is rescaled to 0 to 1; for example, progress 0.45 shows "50%".
            float progress = Mathf.Clamp01(async.progress / 0.9f);
            sliders.value = progress;
            txt.text = ((int)(progress * 100)).ToString() + "%";

            if (async.progress == 0.9f)
            {
                sliders.value = 1f;
                // After activation is allowed, the scene switches in, isDone becomes true and the
                // loop ends.
                async.allowSceneActivation = true;
            }
            yield return null;

        }

    }

}
