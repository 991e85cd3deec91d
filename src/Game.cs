/*
 * Scene singleton that switches the player's car and shows or hides the pause interface. The first
 * instance to reach Start claims Instance, and later ones leave it unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{
    public static Game Instance;
    public GameObject Interface;

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Смена/пересоздание машины игрока
    /// </summary>
    /// <param name="_id"></param>
    public void ChangeCar(int _id)
    {
        // The id is written to prefs before the active scene is reloaded below, so the choice is
        // kept after the reload.
        Prefs.SetIntPrefs(Prefs.currentCar, _id);

        Main3D.Instance.CreatePlayerCar(_id);
        SceneManager.LoadScene( SceneManager.GetActiveScene().name);
    }

    #region Pause Game    
    public void OpenInterface()
    {
        Interface.SetActive(true);
    }

    public void CloseInterface()
    {
        Interface.SetActive(false);
    }
    #endregion
}
