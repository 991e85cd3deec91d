/*
 * Logs each collider entering this trigger. For an "enemie" collider carrying FindParent, it calls
 * RestartCar on the car that FindParent points to.
 */
using UnityEngine;

public class RespawnObjects : MonoBehaviour {

    void OnTriggerEnter(Collider collision) {
        print(collision.gameObject.tag + " " + collision.gameObject.name);
        if (collision.gameObject.tag == "enemie" && collision.gameObject.GetComponent<FindParent>() != null)
        {
            collision.gameObject.GetComponent<FindParent>()._parent.RestartCar();
        }
    }
}
