/*
 * Drives the team PvP battle HUD. Show reads both parties from PvpTeamManager, fills up to three
 * hero slots per side, sums each side's max HP, and sets the nicknames and the countdown start.
 * Show must run before battle frames so those max sums exist. While the manager's start flag is
 * set, Update counts the timer down and sets each side's HP slider to current total over max
 * total. The single Instance is registered and hidden in Awake, and Hide also closes the simple
 * chat.
 */
using UnityEngine;
using System;

public class PvpTeamBattleUI : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to Awake; any later instance leaves it unchanged and is not
	/// hidden.
	/// </summary>
	public static PvpTeamBattleUI Instance;	// 인스턴스

	public GameObject _uiObj;

	public PvpTeamHeroSlot[] _playerTeamSlot;
	public PvpTeamHeroSlot[] _enemmyTeamSlot;
	// 닉네임
	public UILabel _label_PlayerNickname;
	public UILabel _label_EnemmyNickname;
	// 전투시간
	public UILabel _textBattleTime;
	public UISprite _sp_my_account_level;
	public UISprite _sp_match_user_account_level;
	// hp
	public UISlider _slider_player_totalHP;
	public UISlider _slider_enemy_totalHP;
	/// <summary>
	/// Remaining seconds: loaded from the ready data in Show and reduced by real frame time in
	/// Update.
	/// </summary>
	private float _battileTime;
	private bool _isShowUI = false;
	
	private float player_totalHP = 0;
	private float player_maxHP = 0;
	private float enemy_totalHP = 0;
	private float enemy_maxHP = 0;
	
	public float battleTime
	{
		get
		{
			return this._battileTime;
		}
		set
		{
			this._battileTime = value;
		}
	}

	public bool IsShowUI
	{
		get
		{
			return this._isShowUI;
		}
	}

	#region MonoBehaviour
	private void Awake() 
	{
		if(Instance == null) 
		{
			Instance = this;	// 생성
			this.Hide();
		}
	}

	private void Start()
	{
		this._uiObj.SetActive(true);
	}

	private void Update()
	{
		if(PvpTeamManager.Instance != null && PvpTeamManager.Instance._isPvpTeamStart)
		{
			// The label at the end of Update is refreshed every frame, so outside a battle it
			// keeps showing the last value.
			battleTime-=RealTime.deltaTime;

			
			//자신 팀
			player_totalHP = 0;
			for (int i=0; i < PvpTeamManager.Instance._playerParty.Count; i++)
			{
				player_totalHP += PvpTeamManager.Instance._playerParty[i]._hp;
			}
			// Example: current HP of 300 and 200 against a summed max of 1000 gives 0.5.
			_slider_player_totalHP.value = player_totalHP / player_maxHP;

			
			//상대 팀
			enemy_totalHP = 0;
			for (int i=0; i < PvpTeamManager.Instance._enemmyParty.Count; i++)
			{
				enemy_totalHP += PvpTeamManager.Instance._enemmyParty[i]._hp;
			}
			_slider_enemy_totalHP.value = enemy_totalHP / enemy_maxHP;
		}

		this._textBattleTime.text = TimeString(battleTime);
	}


	/// <summary>
	/// The next battle frame recomputes the slider from party HP, so this zero only holds while the
	/// start flag is off.
	/// </summary>
	public void ZeroEnemySet()
	{
		_slider_enemy_totalHP.value = 0;
	}
	
	public void ZeroSelfSet()
	{
		_slider_player_totalHP.value = 0;
	}
	
	
	/// <summary>
	/// Only the minutes and seconds components are shown, so 125.7 gives 2:05.
	/// </summary>
	public  string TimeString(float time)
	{
		TimeSpan t = TimeSpan.FromSeconds(time);
		return string.Format("{0:D1}:{1:D2}", t.Minutes, t.Seconds);
	}

	public void UpdatePlayTime(int count)
	{	
		// Count is split into whole minutes and two-digit seconds, so 75 gives 1 and "15" and 65
		// gives 1 and "05"; the label then scales from 1.5 back to normal over 0.3 seconds.
		this._textBattleTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_TownBattleUI_CountDownTime"), 
		                                          count/60, (count%60).ToString("D2"));					
		TweenScale tweenscale = UITweener.Begin<TweenScale> (this._textBattleTime.gameObject, 0.3f);
		tweenscale.from = new Vector3(1.5f, 1.5f, 1.0f);
		tweenscale.to = new Vector3(1.0f, 1.0f, 1.0f);
	}

	#endregion

	public void Show()
	{
		if (PvpTeamManager.Instance._pvpTeamReady != null) 
		{
			battleTime = PvpTeamManager.Instance._pvpTeamReady.end_time_seconds;
		}
		PvpTeamUI.Instance.Show ();

		this.gameObject.SetActive (true);

		// Reset before summing so a repeated Show does not add to the previous battle's totals.
		player_maxHP = 0;
		enemy_maxHP = 0;
		// Each side has three slots; with a party of two, slot 2 is hidden and adds nothing to the
		// max sum.
		for (int i = 0; i < 3; i++) 
		{
			if(i < PvpTeamManager.Instance._playerParty.Count)
			{
				_playerTeamSlot[i].gameObject.SetActive(true);
				this._playerTeamSlot[i].SetHeroSlot(PvpTeamManager.Instance._playerParty[i]);
				player_maxHP += PvpTeamManager.Instance._playerParty[i]._maxHp;
			}
			else
				_playerTeamSlot[i].gameObject.SetActive(false);


			if(i < PvpTeamManager.Instance._enemmyParty.Count)
			{
				_enemmyTeamSlot[i].gameObject.SetActive(true);
				this._enemmyTeamSlot[i].SetHeroSlot(PvpTeamManager.Instance._enemmyParty[i]);
				enemy_maxHP += PvpTeamManager.Instance._enemmyParty[i]._maxHp;
			}
			else
				_enemmyTeamSlot[i].gameObject.SetActive(false);
		}



		this._label_PlayerNickname.text = UserInfo.Instance.UserInfoData.nickname;
		this._label_EnemmyNickname.text = PvpTeamManager.Instance._pvpTeamReady.match_user_nickname;
		
		this._isShowUI = true;
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);		
		this._isShowUI = false;

		if(ChattingUI.Instance != null)
		{
			ChattingUI.Instance.HideSimpleChat();
		}
	}

	public void OnClickChatting()
	{
		if(ChattingUI.Instance != null) 
		{
			ChattingUI.Instance.Show ();
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_InPreparation") );
		}
	}
}
