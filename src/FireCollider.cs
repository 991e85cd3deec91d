using UnityEngine;

/// <summary>
/// Trigger in front of a flamethrower. While its collider is on, every other car inside takes
/// Characteristics.fireDamage each frame; the owner car is skipped.
/// </summary>
public class FireCollider : MonoBehaviour {
    public GameObject car;

    public void EnableCollider() {
        GetComponent<Collider>().enabled = true;
    }

    public void DisableCollider() {
        GetComponent<Collider>().enabled = false;
    }

    private void OnTriggerStay(Collider col) {
        FindParent findParent = col.GetComponent<FindParent>();
        if (findParent == null || findParent._parent == null || findParent._parent.gameObject == car) {
            return;
        }
        findParent._parent.carHealth.TakeDamage(Characteristics.fireDamage);
    }
}
