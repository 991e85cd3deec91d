/*
 * Lets a car's collider object register itself as mainCollider on its car. Unity's renderer
 * visibility callbacks then update isVisible on that car's CarCharacteristics.
 */
using UnityEngine;

public class FindParent : MonoBehaviour

{

    public RCC_CarControllerV3 _parent;
    
    void OnEnable()
    {
        _parent.carCharacteristics.mainCollider = gameObject;
    }

    void OnBecameVisible()
    {
        if (_parent.carCharacteristics != null)
        {
            _parent.carCharacteristics.isVisible = true;
        }
    }

    void OnBecameInvisible()
    {
        if (_parent.carCharacteristics != null)
        {
            _parent.carCharacteristics.isVisible = false;
        }
    }
}
