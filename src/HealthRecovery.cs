/*
 * A spinning health pickup that restores a car to full health and frees the slot it was spawned
 * into; each slot is a HealthPosition that starts empty.
 */
using UnityEngine;

public class HealthPosition : MonoBehaviour {
    public bool isEmpty;
    private void Awake () {
        isEmpty = true;
    }
}
public class HealthRecovery : MonoBehaviour {
    public GameObject root;

    public HealthPosition _position;
    private float yRotation;

    // Start is called before the first frame update
    void Start () {
        yRotation = 0;
        yRotation = root.transform.localEulerAngles.y;
    }

    // Update is called once per frame
    void Update () {
        root.transform.localRotation = Quaternion.Euler (0f, yRotation, 0f);
        // Turns 3 degrees per frame, so spin speed follows the frame rate.
        yRotation -= 3;
    }
    private void OnTriggerEnter (Collider col) {
        if (col.GetComponent<FindParent> () != null) {
            col.GetComponent<FindParent> ()._parent.carHealth.ReturnMaxHealth();
            _position.isEmpty = true;
            // Removes the spawned prefab root, since the spawner places this script on its first
            // child.
            Destroy (gameObject.transform.parent.gameObject);
        }
    }
}
