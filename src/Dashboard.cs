/*
 * Holds the scene-wide HUD references and the kill and death counters that other scripts reach
 * through Instance. It also stores the labels of the active control layout. After StartInitialiser
 * finishes, Init looks up the 3D camera and raises initEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dashboard : MonoBehaviour {
    public delegate void Action ();
    public static Action initEvent;
    public static Dashboard Instance;
    public Canvas mainCanvas;
    public Transform healthRoot;
    public Text activeTimerLabel;
 
    public GameObject mainCam3D;
    public GameObject mainCam2D;
    public int countEnemiesKill;
    public int countEnemiesKillInCurrentLevel;
    public int deathPlayerCount;
    public Text activekillEnemiesLabel;
    public GameObject playerHealthSlider;
    public Button activeShotButton;


    /// <summary>
    /// Only the first Dashboard becomes Instance, but the counters are zeroed on every Awake.
    /// </summary>
    void Awake () {
        if (Instance == null) {
            Instance = this;
        }

        deathPlayerCount = 0;
        countEnemiesKill = 0;
         
    }

    private void OnEnable () {
        if (!StartInitialiser.isInitiate) {
            StartInitialiser.AllInitEvent += Init;
        } else {
            Init ();
        }
        
    }

    private void OnDisable () {
        StartInitialiser.AllInitEvent -= Init;
    }
    void Init () {
        // Found by hierarchy path, so renaming any object in that chain breaks the lookup.
        mainCam3D = GameObject.Find("RCCCamera/Pivot/Camera").gameObject;
        if (initEvent != null) {
            initEvent.Invoke ();
        }
    }
    public void RestartCar(){
        Main3D.Instance.playerCar.GetComponent<RCC_CarControllerV3>().RestartCar();
    }
  
}
