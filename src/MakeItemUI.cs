/*
 * Unity MonoBehaviour that declares no members beyond those it inherits.
 */
using UnityEngine;

public class MakeItemUI : MonoBehaviour
{	
}
