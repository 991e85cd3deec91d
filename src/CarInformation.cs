/*
 * Serializable record for one car: identity, lock flag, upgrade levels, starting stats, menu
 * height, price and colour index.
 */
using UnityEngine;

[System.Serializable]
public class CarInformation
{
    public int id;
    public string nameCar;

    public bool isLock;

    public int carSpeed;
    public int carHanding;
    public int carArmor;
    public int carDamage;

    public int startHealth;
    public int startSpeed;
    public float YpositionOnMenu;
    public int priceCar;

    public int colorId;

}
