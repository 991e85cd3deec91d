/*
 * ScriptableObject asset that wraps the level list loaded by name from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelInformationList : ScriptableObject
{
    public List<LevelInformation> levelList;
}
