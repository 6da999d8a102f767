using UnityEngine;

/// <summary>
/// Component that only holds a reference to its begin state.
/// </summary>
public class HeroUIBegin : MonoBehaviour {

	public HeroUIStateBegin _state;

	// Use this for initialization
	void Start () {
	
	}
}
