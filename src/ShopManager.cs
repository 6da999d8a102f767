/*
 * MonoBehaviour with no fields or behaviour beyond an empty public constructor.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
	public ShopManager(){}
}
