// Stand-in for RCC (Realistic Car Controller), the car-physics asset: its AI driver, a plain
// stand-in written from the game's calls, not the vendor's code. While enabled it turns its car
// towards targetChase and drives it forward at full speed.
using UnityEngine;

public class RCC_AICarController : MonoBehaviour {
    public enum AIType {
        ChasePlayer
    }

    public AIType _AIType = AIType.ChasePlayer;
    public Transform targetChase;
    public RCC_CarControllerV3 carController;

    private float fullSteerAngle = 30f;//при таком угле до цели руль повернут до конца

    void Awake() {
        carController = GetComponent<RCC_CarControllerV3>();
    }

    void Update() {
        // With its engine off or out of control the car itself brings it to a stop.
        if (carController == null || !carController.engineRunning || !carController.canControl) {
            return;
        }
        if (targetChase == null) {
            carController.Drive(0f, 0f);
            return;
        }
        Vector3 toTarget = targetChase.position - transform.position;
        Vector3 forward = transform.forward;
        // Heading difference in degrees, -180..180, positive when the target is to the right.
        float angle = (float)((System.Math.Atan2(toTarget.x, toTarget.z) - System.Math.Atan2(forward.x, forward.z)) * 180.0 / System.Math.PI);
        if (angle > 180f) {
            angle -= 360f;
        } else if (angle < -180f) {
            angle += 360f;
        }
        carController.Drive(1f, Mathf.Clamp(angle / fullSteerAngle, -1f, 1f));
    }
}
