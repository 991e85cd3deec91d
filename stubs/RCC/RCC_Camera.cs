// Stand-in for RCC (Realistic Car Controller), the car-physics asset: its follow camera, a plain
// stand-in written from the game's calls, not the vendor's code. It sits on the "RCCCamera" object
// (child "Pivot/Camera") and follows playerCar from behind and above, looking at it.
using UnityEngine;

public class RCC_Camera : MonoBehaviour {
    public static RCC_Camera Instance;
    public Transform playerCar;

    private float distance = 8f;
    private float height = 4f;

    void Awake() {
        Instance = this;
    }

    public void SetPlayerCar(GameObject player) {
        playerCar = player.transform;
    }

    void LateUpdate() {
        if (playerCar == null) {
            return;
        }
        Vector3 back = -playerCar.forward;
        back.y = 0f;
        transform.position = playerCar.position + back.normalized * distance + Vector3.up * height;
        transform.LookAt(playerCar.position);
    }
}
