/*
 * Empty MonoBehaviour whose start, update and mouse-down hooks do nothing.
 */
using UnityEngine;

public class Terrain : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}

	void OnMouseDown()
	{
	}
};
