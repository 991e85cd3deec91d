/*
 * Marks a spawn point whose first child gives the facing direction, with flags for whether the
 * player may spawn there and whether the slot is still free.
 */
using UnityEngine;

public class StartPosition : MonoBehaviour {

    public GameObject direction;
    public bool emptyPlace = true;
    public bool isPlayerPosition = true;

    private void Awake() {
        direction = gameObject.transform.GetChild(0).transform.gameObject;
    }
}
