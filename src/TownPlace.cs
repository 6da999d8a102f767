/*
 * Holds a place index set per scene object; no behaviour.
 */
using UnityEngine;

public class TownPlace : MonoBehaviour {
	public int _placeIndex = 0;

	void Start () {
	
	}

	void Update () {
	
	}
}
