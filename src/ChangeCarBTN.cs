using UnityEngine;

public class ChangeCarBTN : MonoBehaviour
{
    public int carId;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Delegates the change to Game, which saves the id and reloads the scene.
    /// </summary>
    public void ChangeCar ()
    {
        Game.Instance.ChangeCar(carId);
    } 

}
