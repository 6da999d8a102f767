/*
 * Singleton root of the castle battle screen, which deactivates itself on Awake and is toggled by
 * Show and Hide.
 */
using UnityEngine;

public class CastleBattleUI : MonoBehaviour
{
	public static CastleBattleUI Instance;
	
	void Awake()
	{
		Instance = this;
		
		if(this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
		}
	}
	
	#region basic func
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	#endregion
}
