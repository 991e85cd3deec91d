/*
 * ScriptableObject asset that wraps the car list CarDataManager loads from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarInformationList : ScriptableObject
{
    public List<CarInformation> carList;
}
