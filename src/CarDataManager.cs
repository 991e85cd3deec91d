/*
 * Holds the car list from a CarInformationList asset in Resources and keeps each car's lock and
 * upgrade state in player prefs, under keys made of a Prefs name plus the car index. Init must run
 * before LoadSeries or UpdateOldChar, because it sets the asset reference they read. The upgrade
 * methods raise a stored level by one, and UpdateOldChar copies the stored levels back onto the
 * list entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarDataManager : MonoBehaviour
{
    [System.NonSerialized]
    CarInformationList CarInformation;
    public List<CarInformation> carList;


    public void Init()
    {
        CarInformation = Resources.Load<CarInformationList>("CarInformationList");
        LoadSeries();
    }

    string SaveToString()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Загрузить список машин
    /// </summary>
    public void LoadSeries()
    {
        // carList now refers to the asset's own list object, so later edits to its entries, such
        // as those in UpdateOldChar, change the loaded asset's data in memory.
        carList = CarInformation.carList;
    }



    void Load(string savedData)
    {
        JsonUtility.FromJsonOverwrite(savedData, this);
    }

    /// <summary>
    /// Разблокировать машину
    /// </summary>
    /// <param name="_id"></param>
    public void UnlockCar(int _id)
    {
        // Storing 0 marks the car as unlocked, since CheckIsLockCar treats only a stored 1 as
        // locked. For example, car 3 uses the key lockCar3.
        Prefs.SetIntPrefs(Prefs.lockCar + _id, 0);
    }

    /// <summary>
    /// Разблокировать ВСЕ машины
    /// </summary>
    public void UnlockAllCars()
    {
        print("unlock car");
        // The loop count comes from the list on StartInitialiser's _carData, not from this
        // instance's list, and indices 0 to Count-1 are unlocked.
        for (int i = 0; i < StartInitialiser.Instance._carData.carList.Count; i++)
        {
            UnlockCar(i);
        }
    }

    /// <summary>
    /// Улучшение скорости
    /// </summary>
    /// <param name="_id"></param>
    public void UpgradeSpeed(int _id)
    {
        // Reads the stored level, which is 0 if the key was never set, and stores it plus one; for
        // example, 2 becomes 3.
        Prefs.SetIntPrefs(Prefs.carSpeed + _id, Prefs.GetIntPrefs(Prefs.carSpeed + _id) + 1);
    }

    /// <summary>
    /// Улучшение брони
    /// </summary>
    /// <param name="_id"></param>
    public void UpgradeArmor(int _id)
    {
        Prefs.SetIntPrefs(Prefs.carArmor + _id, Prefs.GetIntPrefs(Prefs.carArmor + _id) + 1);
    }
    /// <summary>
    /// Улучшение управляемости
    /// </summary>
    /// <param name="_id"></param>
    public void UpgradeHanding(int _id)
    {
        Prefs.SetIntPrefs(Prefs.carHanding + _id, Prefs.GetIntPrefs(Prefs.carHanding + _id) + 1);
    }
    /// <summary>
    /// Улучшение урона
    /// </summary>
    /// <param name="_id"></param>
    public void UpgradeDamage(int _id)
    {
        Prefs.SetIntPrefs(Prefs.carDamage + _id, Prefs.GetIntPrefs(Prefs.carDamage + _id) + 1);
    }

    public bool CheckIsLockCar(int _car)
    {
        // An unset key reads as 0, so a car counts as locked only if a 1 has been stored for it.
        if (Prefs.GetIntPrefs(Prefs.lockCar + _car) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Обновление перезаписаного класса слотов машины
    /// </summary>
    public void UpdateOldChar()
    {
        for (int i = 0; i < carList.Count; i++)
        {
            // i.ToString() builds the same key as the int concatenation in the upgrade methods, so
            // these lines read back exactly what those methods wrote.
            carList[i].carArmor = Prefs.GetIntPrefs(Prefs.carArmor + i.ToString());
            carList[i].carDamage = Prefs.GetIntPrefs(Prefs.carDamage + i.ToString());
            carList[i].carHanding = Prefs.GetIntPrefs(Prefs.carHanding + i.ToString());
            carList[i].carSpeed = Prefs.GetIntPrefs(Prefs.carSpeed + i.ToString());
        }
    }
}
