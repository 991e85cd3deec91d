/*
 * Persistent singleton that runs startup. It keeps the first instance across scene loads, sets
 * sleep, frame rate and time scale, then initialises the subsystems one frame apart in a fixed
 * order. nextStepEvent fires after most steps so a loading screen can advance, and AllInitEvent
 * fires at the end. Once the static isInitiate flag is set, Start skips loading and fires
 * AllInitEvent at once.
 */
using System;
using System.Collections;
using UnityEngine;

public class StartInitialiser : MonoBehaviour
{
    public static StartInitialiser Instance;
    //Initialise scripts
    public InappController _InappController;
    public GoogleMobileAdsDemoScript _GoogleMobileAdsDemoScript;
    public WordsSelectLanguage _WordsSelectLanguage;
        public FontSelector _FontSelector;
    public CarDataManager _carData;
    public LevelDataManager _levelData;
    public DataManager _DataManager;
    public MusicObject _MusicObject;
    public AudioController _AudioController;

    public static StartInitialiser.Action nextStepEvent;
    public static StartInitialiser.Action AllInitEvent;
    public static bool isInitiate = false;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A duplicate returns here before DontDestroyOnLoad, leaving the original instance in
            // place.
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 30;
        // timeScale is set to 1 so time runs at normal speed from startup.
        Time.timeScale = 1f;
    }


    private void Start()
    {
        if (!isInitiate)
        {

            // The flag is set before the coroutine starts, so a later Start cannot begin a second
            // load.
            isInitiate = true;
            StartCoroutine(IE_Loading());
        }
        else
        {
            SendAllInitEvent();
        }
    }


    /// <summary>
    /// Loading scripts
    /// </summary>
    IEnumerator IE_Loading()
    {
        // Each yield lets a frame pass between steps, so subscribers to the step event can update
        // the screen.
        yield return null;
        _WordsSelectLanguage.Init();
        SendNextStepEvent();
        print("_WordsSelectLanguage");


        yield return null;
        // Fonts are set up right after language; screens that wait for AllInitEvent can therefore
        // rely on FontSelector already being set up.
        _FontSelector.Init();
        SendNextStepEvent();
        print("_FontSelector");



        yield return null;
        _InappController.Init();
        SendNextStepEvent();
        print("_InappController");
        
        yield return null;
        _GoogleMobileAdsDemoScript.Init();
        SendNextStepEvent();
        print("_GoogleMobileAdsDemoScript");

        yield return null;
        _carData.Init();
        SendNextStepEvent();
        print("_carData");

        yield return null;
        _levelData.Init();
        SendNextStepEvent();
        print("_levelData");

        yield return null;
        // The music step sends no step event, so the eight steps produce seven progress events.
        _MusicObject.Init();
        print("_MusicObject");

        yield return null;
        _AudioController.Init();
        SendNextStepEvent();
        print("_AudioController");

        yield return null;

        SendAllInitEvent();
    }

    public static void SendNextStepEvent()
    {
        // The null check skips the call when the delegate has no subscribers.
        if (nextStepEvent != null)
        {
            nextStepEvent();
        }
    }
    public static void SendAllInitEvent()
    {
        if (AllInitEvent != null)
        {
            AllInitEvent();
        }
    }

    /// <summary>
    /// Parameterless delegate type used for both events.
    /// </summary>
    public delegate void Action();
}
