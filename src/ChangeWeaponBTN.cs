/*
 * Button handler that tells the player car's CarCharacteristics component to switch its main
 * weapon to weaponId.
 */
using UnityEngine;

public class ChangeWeaponBTN : MonoBehaviour
{
    public int weaponId;

    void Start()
    {

    }

    public void ChangeWeapon()
    {
        Main3D.Instance.playerCar.GetComponent<CarCharacteristics>().ChangeMainWeaponOnPlayer(weaponId);
    }
}
