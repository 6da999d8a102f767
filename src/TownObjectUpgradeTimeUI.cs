using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the remaining build time over a town object; it currently keeps only its owner.
/// </summary>
public class TownObjectUpgradeTimeUI : MonoBehaviour {
	public UISprite		_filledSprite_BuildTime;
	public UILabel		_label_BuildTime;


	private TownObject	_onwer;
	                    

	public void SetTownObject(TownObject townObject)
	{
		_onwer = townObject;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	

	IEnumerator UpdateBuildTime()
	{
		yield break;
	}
}
