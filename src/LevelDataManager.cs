using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class LevelDataManager : MonoBehaviour
{
    [System.NonSerialized]
    LevelInformationList LevelInformation;
    public List<LevelInformation> levelList;


    /// <summary>
    /// This must run before LoadSeries, which reads LevelInformation.
    /// </summary>
    public void Init()
    {
        LevelInformation = Resources.Load<LevelInformationList>("LevelInformationList");
        LoadSeries();
    }

    string SaveToString()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Загрузить список уровней
    /// </summary>
    public void LoadSeries ()
    {
        // This shares the asset's list object rather than copying it.
        levelList = LevelInformation.levelList;        
    }



    void Load(string savedData)
    {
        JsonUtility.FromJsonOverwrite(savedData, this);
    }

    /// <summary>
    /// Разблокировать уровень
    /// </summary>
    /// <param name="_id"></param>
    public void UnlockLevel(int _id)
    {
        Prefs.SetIntPrefs(Prefs.lockLevel + _id, 0);
    }
    /// <summary>
    /// Пройден уровень
    /// </summary>
    /// <param name="_id"></param>
    public void PassedLevel(int _id)
    {
        Prefs.SetIntPrefs(Prefs.passedLevel + _id, 1);
    }
    /// <summary>
    /// Проверка пройден ли уровень
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public bool IsPassedLevel (int _id)
    {
        // A level that was never passed has no key. That key reads 0, so this returns false.
        if (Prefs.GetIntPrefs(Prefs.passedLevel + _id) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Проверка на разблокировку
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public bool IsLockLevel(int _id)
    {
        // A missing key reads 0, so a level counts as unlocked unless 1 was written for it.
        if (Prefs.GetIntPrefs(Prefs.lockLevel + _id) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
