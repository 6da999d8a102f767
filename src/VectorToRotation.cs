/*
 * Holds a view vector, forward by default, as an editable component field.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Scripts/Effect/VectorToRotation")]
public class VectorToRotation : MonoBehaviour
{
    public Vector3 ViewVector = Vector3.forward;
}
