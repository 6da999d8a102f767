/*
 * Whenever this object is enabled, it pushes back the pending notice display by its own delay,
 * provided the notice UI exists and is active.
 */
using UnityEngine;

public class AchieveNoticeUIDelay : MonoBehaviour 
{
	public int _delaySeconds = 0;
	
	public void OnEnable()
	{
		if( 0 < _delaySeconds
			&& null != AchieveNoticeUI.Instance
			&& AchieveNoticeUI.Instance.gameObject.activeSelf )
		{
			AchieveNoticeUI.Instance.DelaySeconds( _delaySeconds );
		}
	}
}
