using UnityEngine;

/// <summary>
/// Скрипт, для работы с настройками игры
/// </summary>
public class Prefs : MonoBehaviour {

    #region Prefs
    /// <summary>
    /// Each string is a PlayerPrefs key. Per-item keys append the id, so car 3's lock flag is
    /// stored under "lockCar3".
    /// </summary>
    public static string money = "money";                   // монеты, которые будут тратиться в игре
    public static string noads = "noads";                   // проверка, на покупку инапп "без рекламы"
    public static string currentCar = "currentCar";         // выбранная машина игроком (нужно, чтобы при перезапуске сцены не создавался старый префаб)

    /// <summary>
    /// Flags read through GetIntPrefs return 0 when the key was never written. Code that checks for
    /// 1 therefore treats a fresh install as "not set".
    /// </summary>
    public static string firstInitiate = "firstInitiate";
    public static string firstStartRace = "firstStartRace";

    public static string lockWeapon = "lockWeapon";          // ID заблокированных типов оружия
    public static string activeWeapon = "activeWeapon";      // ID активного типа оружия
    public static string soundVolume = "soundVolume";        // громкость звука

    public static string musicVolume = "musicVolume";        // громкость музыки

    public static string typeMainWeapon = "typeMainWeapon";
    public static string typeSecondWeapon = "typeSecondWeapon";

    public static string iapDescription = "no ads";

    /* Привязка кнопок к инаппам */

    public static string iapID_Google = "no ads";
    public static string iapID_ios = "no ads";

    public static string nickIcons = "nickIcons";
    public static string nickName = "nickName";

    /* Ежедневные награды */

    public static string lastDay = "lastDay";
    public static string passDay = "passDay";


    public static string disableAds = "disableAds";         // отключить рекламу

    public static string activeLevel = "activeLevel";       // активный уровень
    public static string newActiveLevel = "newActiveLevel"; // новый активный уровень

    public static string activeControl = "activeControl";   // активный тип управления

    public static string fullPack = "fullPack";             // полный набор

    /// <summary>
    /// Stores a ratio used to pick between the yellow and red ghost.
    /// </summary>
    public static string allWeapon = "allWeapon";           // отношение количество оружия / желтый или красный призрак

    public static string allCars = "allCars";               // отношение количества машин / желтый или красный призрак

    public static string allKillEnemiesCount = "allKillEnemiesCount"; // все убитые противники

    /*неиспользуемые инапп*/
    public static string nonConsInapp1 = "nonConsInapp1";     // инап1
    public static string nonConsInapp2 = "nonConsInapp2";     // инап2
    public static string nonConsInapp3 = "nonConsInapp3";     // инап3

    public static string firstOpenLeaderboard = "firstOpenLeaderboard";   // открытие лидерборда в первый раз
    public static string leaderBoardItemValue = "leaderBoardItemValue";

    public static string bonusDisable = "bonusDisable";                  // отключение сообщения "выполните условия"..
    public static string killEnemiesCountInCurrentLevel = "killEnemiesCountInCurrentLevel";

    public static string firstDaily = "firstDaily";                    // первый вход
    public static string countOfCar = "countOfCar";                    // кол-во машин
    public static string countOfLevels = "countOfLevels";              // кол-во уровней

    public static string passedLevel = "passedLevel";                  // пройден ли уровень
    /// <summary>
    /// The value 1 means locked. Any other value, including a missing key that reads 0, counts as
    /// unlocked.
    /// </summary>
    public static string lockLevel = "lockLevel";                      // заблокированный уровень

    /// <summary>
    /// The upgrade keys below are also suffixed with the car id and hold an upgrade count that
    /// starts at 0.
    /// </summary>
    public static string carSpeed = "carSpeed";                        // скорость у машин
    public static string carHanding = "carHanding";                    // управляемость
    public static string carArmor = "carArmor";                        // броня
    public static string carDamage = "carDamage";                      // урон
     
    public static string lockCar = "lockCar";                          // "залоченые" машины

    public static string buyNoAds = "buyNoAds";                      // покупка убрать рекламу

    public static string colorID = "colorID";                      // цвет оружия
    #endregion

    #region Unity_Methods
    void Start() {

    }

    private void Update() {

    }
    #endregion

    #region Get-Set to prefs
    /// <summary>
    /// Получить значение из префов (float)
    /// </summary>
    public static float GetFloatPrefs(string _prefs) {
        return PlayerPrefs.GetFloat(_prefs);
    }
    /// <summary>
    /// Установить значение из префов (float)
    /// </summary>
    public static void SetFloatPrefs(string _prefs, float _value) {
        PlayerPrefs.SetFloat(_prefs, _value);
    }

    /// <summary>
    /// Получить значение из префов (int)
    /// </summary>
    public static int GetIntPrefs(string _prefs) {
        return PlayerPrefs.GetInt(_prefs);
    }
    /// <summary>
    /// Установить значение из префов (int)
    /// </summary>
    public static void SetIntPrefs(string _prefs, int _value) {
        PlayerPrefs.SetInt(_prefs, _value);
    }

    /// <summary>
    /// Получить значение из префов (string)
    /// </summary>
    public static string GetStringPrefs(string _prefs) {
        return PlayerPrefs.GetString(_prefs);
    }

    /// <summary>
    /// Установить значение из префов (string)
    /// </summary>
    public static void SetStringPrefs(string _prefs, string _value) {
        PlayerPrefs.SetString(_prefs, _value);
    }
    #endregion
}
