/*
 * A gun whose shot button fires a special ability with a cooldown. A press while ready calls
 * SpecialShot, turns isNitro on and starts Reload. After reloadTime seconds, Reload clears isNitro
 * and readies the ability again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialCar8 : Gun {
    private bool isready;
    public float reloadTime = 5f;

    // Start is called before the first frame update
    void Start () {
        isready = true;
    }

    /// <summary>
    /// Deactivating the object stops the Reload coroutine, so the flags are reset here or the
    /// ability would stay locked.
    /// </summary>
    private void OnDisable () {
        isready = true;
        isNitro = false;
    }
    // Update is called once per frame
    public override void LateUpdate () {

        if (ShotBTN.isPress) {
            if (isready) {
                isready = false;
                StartCoroutine (Reload ());
                SpecialShot ();
                isNitro = true;
            }
        } else {

        }
    }

    void SpecialShot () {
        print ("shot special");
    }

    IEnumerator Reload () {
        yield return new WaitForSeconds (reloadTime);
        isNitro = false;
        isready = true;
    }
}
