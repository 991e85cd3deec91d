// Stand-in for RCC (Realistic Car Controller), the car-physics asset: a plain stand-in written
// from the game's calls, not the vendor's code. A car moves plainly, with no vehicle physics: it
// turns its transform and sets its Rigidbody's velocity along its forward direction; without power it rolls to a stop.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour {
    public CarCharacteristics carCharacteristics;
    public Health carHealth;
    public Rigidbody rigid;
    public RCC_AICarController rCC_AICarController;
    public AI_myController aI_MyController;
    public bool AIController;
    public bool canControl = true;
    public float maxspeed = 100f;//км/ч

    // Set by RCC_Customization.SetSHStrength; stored only.
    public float steerHelperStrength;
    public float tractionHelperStrength;

    internal bool engineRunning;
    private float speed;//текущая скорость, м/с
    private Vector3 driven;//the velocity Drive last gave the body
    private float turnSpeed = 100f;//градусов в секунду при полном повороте руля

    void Awake() {
        // The engine runs from Awake; the game's CarCharacteristics.OnEnable toggles it off until
        // Main3D starts each car after its own short delay.
        engineRunning = true;
        if (carCharacteristics == null) {
            carCharacteristics = GetComponent<CarCharacteristics>();
        }
        if (carHealth == null) {
            carHealth = GetComponent<Health>();
        }
        if (rigid == null) {
            rigid = GetComponent<Rigidbody>();
        }
    }

    public void StartEngine() {
        engineRunning = true;
    }

    public void KillOrStartEngine() {
        engineRunning = !engineRunning;
    }

    /// <summary>
    /// Puts the car back on its wheels: keeps its heading, clears pitch and roll, stops it.
    /// </summary>
    public void RestartCar() {
        transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);
        speed = 0f;
        driven = Vector3.zero;
        if (rigid != null) {
            rigid.velocity = Vector3.zero;
        }
    }

    void Update() {
        if (!engineRunning || !canControl) {
            // No power: the car rolls to a stop (the engine stand-in has no friction of its own).
            Drive(0f, 0f);
            return;
        }
        // A car driven by its AI controller is moved by that controller.
        RCC_AICarController ai = GetComponent<RCC_AICarController>();
        if (ai != null && ai.enabled) {
            return;
        }
        // Auto drive and the auto-gas layout hold the gas fully forward; steering stays the player's.
        Drive(Characteristics.isAutoDrive || Controls.autogas ? 1f : Input.GetAxis("Vertical"), Input.GetAxis("Horizontal"));
    }

    /// <summary>
    /// One frame of plain driving: gas -1..1 (back..forward), steer -1..1 (left..right).
    /// The speed reaches the top speed in about a second.
    /// </summary>
    internal void Drive(float gas, float steer) {
        float topSpeed = maxspeed / 3.6f;
        if (IsNitro()) {
            topSpeed *= 2f;
        }
        gas = Mathf.Clamp(gas, -1f, 1f);
        steer = Mathf.Clamp(steer, -1f, 1f);
        float targetSpeed = gas * topSpeed;
        float step = topSpeed * Time.deltaTime;
        if (speed < targetSpeed) {
            speed = Mathf.Min(speed + step, targetSpeed);
        } else {
            speed = Mathf.Max(speed - step, targetSpeed);
        }
        transform.Rotate(0f, steer * turnSpeed * Time.deltaTime, 0f);
        if (rigid != null) {
            // A push from outside (an explosion) stays on the body along the ground and dies away.
            Vector3 push = rigid.velocity - driven;
            push.y = 0f;
            Vector3 forward = transform.forward;
            forward.y = 0f;
            driven = forward.normalized * speed;
            rigid.velocity = driven + push * Mathf.Max(0f, 1f - Time.deltaTime);
        }
    }

    private bool IsNitro() {
        if (carCharacteristics == null || carCharacteristics.specialWeapon == null) {
            return false;
        }
        Gun special = carCharacteristics.specialWeapon.GetComponent<Gun>();
        return special != null && special.isNitro;
    }
}
