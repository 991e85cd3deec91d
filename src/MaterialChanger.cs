using UnityEngine;

public class MaterialChanger : MonoBehaviour {

    public Material iosMaterial;
    public Material androidMaterial;
    void OnEnable()
    {
#if UNITY_IOS
        if (iosMaterial != null)
        {
            GetComponent<MeshRenderer>().material = iosMaterial;
        }
#else
        if (androidMaterial != null)
        {
            GetComponent<MeshRenderer>().material = androidMaterial;
        }
#endif

    }

}
