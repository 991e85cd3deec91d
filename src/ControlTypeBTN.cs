/*
 * Tags a control-choice button with the layout id that Controls compares against.
 */
using UnityEngine;

public class ControlTypeBTN : MonoBehaviour
{

    public int _id;
   
}
