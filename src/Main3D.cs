/*
 * Sets up a race scene. Once the start initialiser has finished, it stops the menu music and
 * spawns the player's chosen car at a random player start position. It then fills each start
 * position still marked empty with a random AI enemy car and raises initEvent. Start positions are
 * gathered by tag in Awake, and each spawn marks its position as taken so later spawns skip it.
 * CreateBotCar adds enemies later at a random position with no player or enemy collider within 10
 * units, retrying on the next frame until it finds one. Other scripts reach playerCar through the
 * static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main3D : MonoBehaviour {
    /// <summary>
    ///  Инициализация скрипта
    /// </summary>
    public static Action initEvent;
    public static Action cameraInitEvent;
    public bool canMoveBot;

    public List<RCC_CarControllerV3> enemieCars;

    public List<RCC_CarControllerV3> playersCars;

    public List<GameObject> carsOnTrack;

    /// <summary>
    /// Only the first Main3D to wake is stored here, and later instances leave it unchanged.
    /// </summary>
    public static Main3D Instance;
    
    public RCC_CarControllerV3 playerCar;
    public GameObject[] startPos;
    public GameObject redSphere;
    private bool canSpawn = false;

    private void Awake() {
        canMoveBot = true;
        if (Instance == null) {
            Instance = this;
        }
        // Collected in Awake, which Unity runs before OnEnable, so startPos is filled even when
        // Init is called straight from OnEnable.
        startPos = GameObject.FindGameObjectsWithTag("startPosition");
    }

    private void OnEnable() {
        //подписка на событие инициализации начального скрипта
        if (!StartInitialiser.isInitiate) {
            StartInitialiser.AllInitEvent += Init;
        } else {
            // Initialisation already happened and its event will not fire again, so Init runs
            // directly.
            Init();
        }
    }

    private void OnDisable() {
        // Unsubscribing stops the static event from calling Init on a disabled or destroyed
        // object.
        StartInitialiser.AllInitEvent -= Init;
    }

    private void Init() {
        if(StartInitialiser.Instance._AudioController != null) {
            StartInitialiser.Instance._AudioController.StopMenuMusic("toGame");
        }
        // The player car must exist before RaceMode, because every bot gets playerCar.transform as
        // its chase target and the player's slot must already be flagged as not empty.
        CreatePlayerCar(Prefs.GetIntPrefs(Prefs.currentCar));
        RaceMode();
        if (initEvent != null) {
            initEvent();
        }     
    }

    public void CreatePlayerCar(int id) {
        int index = Prefs.GetIntPrefs(Prefs.currentCar);
        // Random.Range with ints excludes the upper bound, so any index of startPos can be drawn.
        // The loop only exits on a position with isPlayerPosition set, so at least one must have
        // it.
        int spawnPosition = Random.Range(0, startPos.Length);
        while(startPos[spawnPosition].GetComponent<StartPosition>().isPlayerPosition == false) {
            spawnPosition = Random.Range(0, startPos.Length);
        }

        RCC_CarControllerV3 newCar = Instantiate(playersCars[index], startPos[spawnPosition].transform.position, Quaternion.identity);
        // Flagging the slot as taken keeps RaceMode from putting a bot on top of the player.
        startPos[spawnPosition].GetComponent<StartPosition>().emptyPlace = false;
        carsOnTrack.Add(newCar.gameObject);
        FindObjectOfType<RCC_Camera>().SetPlayerCar(newCar.gameObject);
        playerCar = newCar.GetComponent<RCC_CarControllerV3>();
        playerCar.AIController = false;
        playerCar.carCharacteristics.InitiateCar();
        // The engine starts after a random 0.1 to 0.7 second delay, so the cars' engines do not
        // all start at once.
        StartCoroutine(StartEngine(playerCar));
        // The car faces the start position's direction object, which StartPosition takes from its
        // first child.
        playerCar.transform.LookAt(startPos[spawnPosition].GetComponent<StartPosition>().direction.transform.position);
    }

    private IEnumerator StartEngine(RCC_CarControllerV3 _car) {
        yield return new WaitForSeconds(Random.Range(0.1f, 0.7f));
        _car.StartEngine();
    }

    private void RaceMode() {
        for(int i = 0; i < startPos.Length; i++) {
            if(startPos[i].GetComponent<StartPosition>().emptyPlace) {

                int carIndex = Random.Range(0, enemieCars.Count);
                RCC_CarControllerV3 newCar = Instantiate(enemieCars[carIndex], startPos[i].transform.position, Quaternion.identity);
                newCar.carCharacteristics.isBot = true;

                // A prefab without an AI car controller gets one added and referenced here, so the
                // following lines always have a controller to set.
                if (!newCar.rCC_AICarController) 
                {
                    newCar.gameObject.AddComponent<RCC_AICarController>();
                    newCar.rCC_AICarController = newCar.gameObject.GetComponent<RCC_AICarController>();
                }

                // Every bot chases the player's car.
                newCar.rCC_AICarController.targetChase = playerCar.transform;
                newCar.rCC_AICarController.carController.canControl = true;
                startPos[i].GetComponent<StartPosition>().emptyPlace = false;
                carsOnTrack.Add(newCar.gameObject);
                newCar.gameObject.AddComponent<AI_myController>();
                newCar.aI_MyController = newCar.GetComponent<AI_myController>();
                newCar.carCharacteristics.InitiateCar();
                newCar.transform.LookAt(startPos[i].GetComponent<StartPosition>().direction.transform.position);
                StartCoroutine(StartEngine(newCar));
            }
        }
    }

    public void CreateBotCar() {
        int i = Random.Range(0, startPos.Length);
        // Any collider tagged "Player" or "enemie" within 10 units of the chosen point blocks the
        // spawn. If nothing overlaps, canSpawn stays true and the car is created.
        Collider[] hitColliders = Physics.OverlapSphere(startPos[i].transform.position, 10.0f);
        canSpawn = true;
        for (int j = 0; j < hitColliders.Length; j++) {
            if (hitColliders[j].tag == "Player" || hitColliders[j].tag == "enemie") {
                canSpawn = false;
                break;
            } else {
                canSpawn = true;
            }
        }
        if (canSpawn) {
            int carIndex = Random.Range(0, enemieCars.Count);
            RCC_CarControllerV3 newCar = Instantiate(enemieCars[carIndex], startPos[i].transform.position, Quaternion.identity);
            newCar.carCharacteristics.isBot = true;

            if (!newCar.rCC_AICarController) 
            {
                newCar.gameObject.AddComponent<RCC_AICarController>();
                newCar.rCC_AICarController = newCar.gameObject.GetComponent<RCC_AICarController>();
            }

            newCar.rCC_AICarController.targetChase = playerCar.transform;
            newCar.rCC_AICarController.carController.canControl = true;
            carsOnTrack.Add(newCar.gameObject);
            newCar.gameObject.AddComponent<AI_myController>();
            newCar.aI_MyController = newCar.GetComponent<AI_myController>();
            newCar.carCharacteristics.InitiateCar();
            newCar.transform.LookAt(startPos[i].GetComponent<StartPosition>().direction.transform.position);
            StartCoroutine(StartEngine(newCar));
        } else {
            // Otherwise it retries at another random point on the next frame, when the cars have
            // moved.
            StartCoroutine(DelayToCreateBotCar());
        }
    }

    private IEnumerator DelayToCreateBotCar() {
        // Yielding null waits exactly one frame before the retry.
        yield return null;
        CreateBotCar();
    }

    public void ToMenu() {
        // Time scale is reset so the menu does not open frozen after a pause, and the target scene
        // name is handed to LoadingScene through a static field before the loading scene loads.
        Time.timeScale = 1;
        if(StartInitialiser.Instance != null) {
            StartInitialiser.Instance._AudioController.StopMenuMusic("toMenu");
        }
        
        LoadingScene.sceneName = "MainMenu";
        SceneManager.LoadScene("LoadingScene");
    }

    /// <summary>
    /// Немного некрасивый вызов события, но надо для того, что бы миникамера вызвалась ПОСЛЕ появления игрового автомобиля
    /// </summary>
    public static void SendCameraInitEvent() {
        if (cameraInitEvent != null) {
            cameraInitEvent();
        }
    }

    /// <summary>
    /// A parameterless delegate type used by initEvent and cameraInitEvent.
    /// </summary>
    public delegate void Action();
}
