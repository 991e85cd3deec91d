/*
 * In Awake, widens the camera's field of view to 65 on screens narrower than 3:2, for example 4:3
 * at 1.33.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionsScreen : MonoBehaviour
{
    float resolution;

    void Awake()
    {
        resolution = (float)Screen.width / Screen.height;
        if (resolution < 1.5f)
        {
            GetComponent<Camera>().fieldOfView = 65f;
        }
    }
}
