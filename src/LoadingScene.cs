/*
 * Loads the scene named by the static sceneName asynchronously and mirrors the load progress in a
 * fill bar and a percent label until the load completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
	public static string sceneName;
	public GameObject spinner;
	private float rotationZ;

	public Image loader;
	public Text percentLabel;

	public List<Sprite> weaponsArray;

	float timeAnim = 1f;
	float timeFreeze = 0.3f;
	void Start()
	{
		
		// WaitForSeconds below uses scaled time and would never finish at zero, so the time scale
		// is reset first.
		Time.timeScale = 1;
		StartCoroutine(loadScene());
	}
	IEnumerator loadScene()
	{
        yield return new WaitForSeconds(0.1f);

        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);

        while (!async.isDone)
        {
            var p = async.progress;

            loader.fillAmount = p;
            // Progress is rounded to a whole percent, so 0.456 shows "46%".
            percentLabel.text = string.Format("{0:0}", p * 100) + "%";

            if (p >= 0.9)            
                p = 0.999f;              

            yield return true;
        }
    }
    
}
