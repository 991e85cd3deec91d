using UnityEngine;
using UnityEngine.SceneManagement;

public class TESTBTN : MonoBehaviour
{
  
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Reloads the scene that is currently active.
    /// </summary>
    public void RESTART()
    {
        SceneManager.LoadScene( SceneManager.GetActiveScene().name); 
    }
}
