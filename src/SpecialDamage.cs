/*
 * Holds a per-object specialDamage value for other scripts to read.
 */
using UnityEngine;

public class SpecialDamage : MonoBehaviour
{

    public float specialDamage;
}
