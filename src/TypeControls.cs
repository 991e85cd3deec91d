/*
 * Describes one control layout: its type, its own labels and its shot button. Each time it is
 * enabled it refreshes the kill label from Dashboard after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TypeControls : MonoBehaviour {
    public typeControl currentTypeControl;
    public Text activeKillEnemiesLabel;
     public Text activeTimerLabel;
    public Button shotButton;

    private void OnEnable () {
 
        StartCoroutine (Delay ());
    }
    IEnumerator Delay () {
        yield return new WaitForSeconds (0.5f);
        activeKillEnemiesLabel.text = Dashboard.Instance.countEnemiesKill.ToString ();
    }
}
