/*
 * Acts as a boundary trigger for colliders that carry FindParent. A bot car is restarted at once.
 * For the player car, the camera's follow target is cleared, and after delayRestartCar seconds
 * Main3D's player car is restarted and the camera follows it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallCollider : MonoBehaviour {

    private float delayRestartCar = 2f;

    private void OnTriggerEnter(Collider col) {
        if (col.GetComponent<FindParent>() != null)
        {
            if (!col.GetComponent<FindParent>()._parent.carCharacteristics.isBot) {
                RCC_Camera.Instance.playerCar = null;
                StartCoroutine(DelayTORestartPlayerCar());
            } else
            {
                col.GetComponent<FindParent>()._parent.RestartCar();
            }
        }
    }

    private IEnumerator DelayTORestartPlayerCar() {
        // WaitForSeconds uses scaled time, so the delay does not advance while Time.timeScale is
        // 0.
        yield return new WaitForSeconds(delayRestartCar);
        Main3D.Instance.playerCar.RestartCar();
        RCC_Camera.Instance.playerCar = Main3D.Instance.playerCar.transform;
    }
}
