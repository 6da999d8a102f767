/*
 * Holds inspector references for one mail slot: item-name label and drag camera.
 */
using UnityEngine;

public class MessageBoxMailUISlot : MonoBehaviour 
{
	public UILabel 					label_ItemName;
	public UIDragCamera				dragcamera_ItemSlot;
}
