/*
 * Unity component that only holds an Inspector-assigned array of MakeItemSlotUI references.
 */
using UnityEngine;

public class MakeItemSlotLine : MonoBehaviour
{
    public MakeItemSlotUI[] _makeItemSlot;
}
