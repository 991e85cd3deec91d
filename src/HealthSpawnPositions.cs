/*
 * Every timeSpawnHealth seconds, spawns a health pickup at a random free HealthPosition. It links
 * the pickup back to its slot so that collecting it frees the slot. Each CreateHealth call
 * schedules the next wait, so the cycle keeps repeating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealthSpawnPositions : MonoBehaviour {
    public GameObject healthPrefab;
    public List<HealthPosition> healthPositionsList;

    private int countEmptyPlaces;
    private float timeSpawnHealth = 10;

    void Start () {
        StartCoroutine (DelayToCreateHealth ()); 
    }

   
    void CreateHealth () {

        countEmptyPlaces =0;
        for (int i = 0; i < healthPositionsList.Count; i++) {
            if (healthPositionsList[i].isEmpty) {
                countEmptyPlaces++;
            }
        }
        
        if (countEmptyPlaces > 0) {
            // Picks any slot; if that slot is taken, CreateHealth calls itself until it hits a
            // free one. With four slots and one free, each try succeeds one time in four, and the
            // count above ensures a free slot exists.
            int _temp2 = UnityEngine.Random.Range (0, healthPositionsList.Count);
            if (healthPositionsList[_temp2].isEmpty) {
                GameObject _healthPrefab = Instantiate (healthPrefab, healthPositionsList[_temp2].transform.position, Quaternion.identity);
                _healthPrefab.transform.position = healthPositionsList[_temp2].transform.position;
                _healthPrefab.transform.localScale = Vector3.one;
                healthPositionsList[_temp2].isEmpty = false;
                _healthPrefab.transform.GetChild(0).GetComponent<HealthRecovery>()._position =  healthPositionsList[_temp2];
                StartCoroutine (DelayToCreateHealth ()); 
            } else {
                CreateHealth ();
            }
        } else {
            StartCoroutine (DelayToCreateHealth ());
        }

    }
    IEnumerator DelayToCreateHealth () {
        yield return new WaitForSeconds(timeSpawnHealth);
        CreateHealth ();
    }
}
