using UnityEngine;

/// <summary>
/// just for no empty script on gameobject
/// </summary>
public class Magic : ScriptableObject
{

}
