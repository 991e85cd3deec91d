/*
 * Spins a radar needle about its local Z axis, starting from its initial angle and stepping by -3
 * degrees every frame.
 */
using UnityEngine;

public class Radar : MonoBehaviour {

    public GameObject spinner;
    private float zRotation;

    private void Start() {
        zRotation = 0;
        zRotation = spinner.transform.localEulerAngles.z;
    }

    private void Update() {
        spinner.transform.localRotation = Quaternion.Euler(0, 0, zRotation);
        zRotation += -3;
    }
}
