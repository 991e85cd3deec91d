/*
 * Keeps a top-down minimap camera 40 units above the player car, looking straight down and turning
 * with the car's yaw. It does nothing until the start initialiser has finished.
 */
using UnityEngine;

public class MinimapCamera : MonoBehaviour {

    private bool isInit;

    private void OnEnable() {
        if (!StartInitialiser.isInitiate) {
            StartInitialiser.AllInitEvent += Init;
        } else {
            Init();
        }
    }

    private void OnDisable() {
        StartInitialiser.AllInitEvent -= Init;
    }

    private void Init() {
        isInit = true;
    }

    private void Update() {
        // Until Init runs, Update returns early and does not read Main3D.Instance.playerCar.
        if (!isInit) {
            return;
        }
        transform.position = new Vector3(Main3D.Instance.playerCar.transform.position.x, 40, Main3D.Instance.playerCar.transform.position.z);
        transform.rotation = Quaternion.Euler(90, Main3D.Instance.playerCar.transform.rotation.eulerAngles.y, 0);
    }
}
