using UnityEngine;

public class Spark : MonoBehaviour
{


    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        // Each spark removes itself 0.5 seconds after being enabled.
        Destroy(gameObject, .5f);
    }
}
