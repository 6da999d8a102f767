/*
 * Empty Unity component with only a parameterless constructor and no behaviour.
 */
using UnityEngine;

public class ItemIcon_Info : MonoBehaviour
{
	public ItemIcon_Info ()
	{
	}
}
