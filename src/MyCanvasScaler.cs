/*
 * In Awake, sets the CanvasScaler to match height on screens wider than 2:1 and to match width
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyCanvasScaler : MonoBehaviour
{
    float resolution;
    CanvasScaler mainCanvas;

    void Awake()
    {
        mainCanvas = GetComponent<CanvasScaler>();
        // For example, 2340x1080 gives about 2.17, which is above 2, so height is matched;
        // 1920x1080 gives 1.78, so width is matched.
        resolution = (float)Screen.width / Screen.height;

        if (resolution > 2f)
        {
            mainCanvas.matchWidthOrHeight = 1f;
        }
        else
        {
            mainCanvas.matchWidthOrHeight = 0f;
        }
    }
}
