/*
 * Loads a scene by build index in the background with a progress slider, enabling activation once
 * loading reaches 0.9. It has no percentage text, and the bar shows raw progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene1 : MonoBehaviour
{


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
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            // Raw progress stops at 0.9, so the bar reaches full only through the jump to 1 below.
            sliders.value = async.progress;

            if (async.progress == 0.9f)
            {
                sliders.value = 1f;
                async.allowSceneActivation = true;
            }
            yield return null;

        }

    }

}
