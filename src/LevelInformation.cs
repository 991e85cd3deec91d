/*
 * Serializable record for one level: its item object, target location, lock and pass flags, kill
 * and time goals, gold reward and scene name.
 */
using UnityEngine;

[System.Serializable]
public class LevelInformation
{
    public GameObject levelItem;
    public Characteristics.locationList changeLocation;
    public bool isLockLevel;
    public bool isPassLevel;
    public int mustKillingEnemies;
    public int timeRaceSeconds;
    public int killEnemiesToOpenLevel;
    public int goldForMustKillingEnemies;
    public string sceneName;


}
