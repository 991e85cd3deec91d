/*
 * Declares the gizmo shape types and a component that only stores which shape is selected.
 */
using UnityEngine;

public enum TypeGizmos
{
    None,
    Cube,         // обычный куб
    Star,
    Sphere        // сфера
}

public class GizmosDraw : MonoBehaviour
{
    public TypeGizmos currentGizmo;

}
