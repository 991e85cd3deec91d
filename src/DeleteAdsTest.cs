using UnityEngine;

public class DeleteAdsTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnClick()
    {
        // Test hook: starts a purchase through the in-app controller held by StartInitialiser.
        StartInitialiser.Instance._InappController.Buy(2);
    }
}
