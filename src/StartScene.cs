/*
 * Loading screen. Each nextStepEvent adds 10% to the fill bar. When AllInitEvent arrives, it
 * initialises Characteristics and loads MainMenu asynchronously, spreading the rest of the bar
 * over the scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScene : MonoBehaviour
{
    public Image loader;
    public Text percentLabel;

    public static bool fromStartScene = true;
    private float progress;

    private void OnEnable()
    {
        StartInitialiser.AllInitEvent += Init;
        StartInitialiser.nextStepEvent += LoadingProgress;
    }
    private void OnDisable()
    {
        StartInitialiser.AllInitEvent -= Init;
        StartInitialiser.nextStepEvent -= LoadingProgress;
    }

    public void Init()
    {
        Characteristics.InitCharacteristic();
        fromStartScene = true;
        StartCoroutine(loadScene());
    }

    void LoadingProgress()
    {
        // With seven step events, the bar stands at 0.7 when the scene load begins.
        loader.fillAmount += 0.1f;
        progress = loader.fillAmount;
        percentLabel.text = string.Format("{0:0}", progress * 100f) + "%";
        print(string.Format("{0:0}", progress * 100f) + "%");
    }
    IEnumerator loadScene()
    {
        yield return null;
        AsyncOperation async = SceneManager.LoadSceneAsync("MainMenu");
        while (!async.isDone)
        {
            float p = async.progress;
            // Fills from the startup level up to full: for example, progress 0.7 and an async
            // value of 0.5 give 0.7 + 0.5 × 0.3 = 0.85.
            loader.fillAmount = progress + p * (1f - progress);
            percentLabel.text = string.Format("{0:0}", loader.fillAmount * 100f) + "%";
            if (p >= 0.9f)
            {
                p = 0.999f;
            }
            // Yields once per frame until the load is done.
            yield return true;
        }

    }
}
