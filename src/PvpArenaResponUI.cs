/*
 * Runs a respawn countdown and offers a paid respawn. Show works out the wait from the global
 * revival time minus the VIP reduction and starts WaitRespon. WaitRespon ticks the wait down once
 * a second and then calls PvpArenaManager.PlayerRespon, and Hide stops it. OnApplicationPause
 * halts the countdown and, on resume, subtracts the time spent away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PvpArenaResponUI : MonoBehaviour {

	public static PvpArenaResponUI Instance;

	public GameObject _uiObj;
	public UILabel _staticLabel_WaitRespon;
	public UILabel _label_Respon_Time;
	public UILabel _label_CashRespon_Cost;
	public UILabel _label_CashRespon_Text;
	
	int	_responTime;
	float pauseTime;
	
	private bool _isFirstShow = true;
	
	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
		
		// Starts hidden, so Start runs only when the object first becomes active and switches
		// _uiObj on after the first Show.
		Hide ();
	}
	
	void Start () {

		_uiObj.SetActive(true);		
	}
	
	void Localization(){
		
		if( _staticLabel_WaitRespon != null ) {
			_staticLabel_WaitRespon.text = InGameMessageTable.GetPropertyFromLanguage( "_staticLabel_WaitRespon" );
		}
		
		if( _label_CashRespon_Text != null ) {
			_label_CashRespon_Text.text = InGameMessageTable.GetPropertyFromLanguage( "TextPvpArenaCashReverse" );
		}
	}
	
	public void Show()
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		PvpArenaBattleUI.Instance.ResetSkillButton();
		gameObject.SetActive(true);
		
		// Both table values are divided by 100 before subtracting, and the result is truncated:
		// for example, 1000 and 250 give 10 - 2.5 = 7.5, shown as 7.
		_responTime = (int)(Table<GlobalTableData>.GetProperty( "PvpArenaRevivalTime" ).Note / 100.0f - UserInfo.Instance.GetVipTableData().ArenaRevivalTime / 100.0f);
		_label_Respon_Time.text = string.Format("{0}",_responTime);

		_label_CashRespon_Cost.text = Table<GlobalTableData>.GetProperty( "PvpArenaResurrectJewelCount" ).Note.ToString();

		StartCoroutine( "WaitRespon" );
	}

	IEnumerator WaitRespon ()
	{
		while ( _responTime > 0 )
		{
			yield return new WaitForSeconds( 1f );
	 		
			_responTime--;
			
			_label_Respon_Time.text = string.Format("{0}",_responTime);
		}
		
		_label_Respon_Time.text = string.Format("{0}",_responTime);
		
		PvpArenaManager.Instance.PlayerRespon();
		
		yield return new WaitForEndOfFrame();
		
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		
		StopAllCoroutines();
		
	}

	public void OnClickCashRevirth()
	{

		// With fewer gems than the table cost, only a message box appears and no rebirth request
		// is sent.
		if(UserInfo.Instance.UserInfoData.gem < Table<GlobalTableData>.GetProperty( "PvpArenaResurrectJewelCount" ).Note)
		{
			MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "kAdvSecondGetItemNotEnoughRuby" ) );
			return;
		}
		
		PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_UserCashRebirth();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus == true)
		{
			pauseTime = Time.realtimeSinceStartup;	
			StopCoroutine("WaitRespon");
		}
		
		if(pauseStatus == false)
		{
			// Whole seconds spent paused are subtracted, the result is clamped at 0 and the
			// countdown restarts; if the wait is already over, the restarted coroutine respawns at
			// once.
			_responTime -= (int)(Time.realtimeSinceStartup - pauseTime);
			
			if(_responTime < 0)
				_responTime = 0;
				
			StartCoroutine( "WaitRespon" );
		}
	}
}
