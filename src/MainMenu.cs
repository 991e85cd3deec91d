using UnityEngine;

/// <summary>
/// Main menu scene object. The chosen car is kept only in the prefs, so currentCar reads and
/// writes Prefs.currentCar and every user sees the same value.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public static MainMenu Instance;

    public GameObject lightings;

    public static int currentCar
    {
        get { return Prefs.GetIntPrefs(Prefs.currentCar); }
        set { Prefs.SetIntPrefs(Prefs.currentCar, value); }
    }

    private void Awake()
    {
        // The first menu object is kept; after a scene reload the destroyed one reads as null.
        if (Instance == null)
        {
            Instance = this;
        }
    }
}
