/*
 * Declares an effect component with no members, listed in the component menu.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Effect/ScaleMatching")]
public class EffectScaleMatching : MonoBehaviour {
}
