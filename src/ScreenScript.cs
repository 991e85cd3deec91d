using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Скрипт для работы с разным соотношением сторон экрана
/// </summary>
public class ScreenScript : MonoBehaviour {

    public GameObject roots;

    // Use this for initialization
    void Start()
    {
        // The object is kept across scene loads.
        DontDestroyOnLoad(gameObject);
    }


    IEnumerator Delay()
    {
        // Waits two frames before showing roots.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        roots.SetActive(true);
    }




}
