/*
 * Shows the lobby account header (nickname, level, icon and an experience bar) and asks the server
 * whether team battle, arena and town battle may be entered. Each Send method clears _isUpdate and
 * sends a request. The matching Recv handler stores the reply, sets _isUpdate, and either opens
 * the mode or shows a level-limit message. To detect a level-up, SetAdvBeforeLevel and
 * SetAdvAfterLevel record the level around an activity, and then CheckAccountLevelUp compares the
 * two.
 */
using UnityEngine;

public class AccountUI : MonoBehaviour
{
	public static AccountUI Instance;
	
	public GameObject					_uiObj;
	
	/// <summary>
	/// Captured once in Awake; SetAcountData compares this stored value with the maximum, not the
	/// live level.
	/// </summary>
	private int             			accountlevel;
	/// <summary>
	/// False while a join check waits for its reply, true once a reply has arrived.
	/// </summary>
	private bool 						_isUpdate;
	public		UISlider     			_acountExp;
	public		UILabel      			_userNickName;
	public		UILabel      			_accountLavel;
	public		UISprite				_heroIcon;
	public		UISprite     			_accountIcon;
	public		UILabel					_textNextLevelExp;
	public		UILabel					_textExp;
	public		UILabel					_textExpUi;
	public		UILabel					_txt_leader;
	public		S2C_CheckTeamBattleJoin	_teamBattleJoin;
	public		S2C_CheckArenaJoin		_arenaJoin;
	public		S2C_CheckTownBattleJoin	_townBattleJoin;
	public		AccountLevelTableData 	accountData;
	/// <summary>
	/// Levels recorded before and after an activity; a before value of 0 counts as not recorded.
	/// </summary>
	public		int						_advBeforeLevel;
	public		int						_advAfterLevel;
	public		bool					_isAccountLevelUp;
	public		UILabel					_txtAccountToolTip;

	private float expGage;
	private float exp;
	private float nextLevelExp;
	
	private int selectPartyNum;
	private int selectMyHeroNum;
	
	private HeroInfo				_heroInfo;
	private HeroTableData			_heroData;
	
	private void Awake()
	{
		if( Instance )
		{
			Destroy( this.gameObject );
			return;
		}

		Instance = this;

		// UserInfo must already exist when this Awake runs.
		accountlevel = UserInfo.Instance.UserInfoData.accountInfo.level;

		// The team and town battle reply handlers are registered here.
		PacketManager.Instance.AddPacket( PacketType.Account_Check_TeamBattle,	new EventHandler( RecvCheckTeamBattleJoin ) );
		PacketManager.Instance.AddPacket( PacketType.Account_Check_TownBattle,	new EventHandler( RecvCheckTownBattleJoin ) );
	}	

	private void Start() 
	{
		_uiObj.SetActive( true );
		_txtAccountToolTip.text	= InGameMessageTable.GetPropertyFromLanguage("_txtTownLobbyAccount_ToolTip");
		_txt_leader.text		= InGameMessageTable.GetPropertyFromLanguage("Txt_MainHero");
	}
	
	public void SetAcountData()
	{
		if( null != _accountIcon )
		{
			_accountIcon.spriteName = UserInfo.Instance.getAccountLevelIconName();
		}
		else
		{
		}
		
		// Below the max level the bar shows exp divided by next-level exp; e.g. 150 of 600 gives
		// 0.25. At exactly the max level the numbers give way to a max-level text and the bar
		// value is set to 100. Any stored level above the max changes neither the texts nor the
		// bar.
		if(accountlevel < Table<GlobalTableData>.GetProperty("MaxAccountLevel").Note)
		{
			_textExp.gameObject.SetActive(true);
			_textNextLevelExp.gameObject.SetActive(true);
			_textExpUi.gameObject.SetActive(true);
			
			_textExp.text = UserInfo.Instance.UserInfoData.accountInfo.exp.ToString();
			_textNextLevelExp.text = UserInfo.Instance.UserInfoData.accountInfo.nextLevelExp.ToString();

			exp = UserInfo.Instance.UserInfoData.accountInfo.exp; 
			nextLevelExp = UserInfo.Instance.UserInfoData.accountInfo.nextLevelExp; 
			// Float division: if nextLevelExp is 0 this gives infinity or NaN rather than
			// throwing.
			expGage = exp / nextLevelExp;
			
			_acountExp.value = expGage;
		}
		else if(accountlevel == Table<GlobalTableData>.GetProperty("MaxAccountLevel").Note)
		{
			_textExp.gameObject.SetActive(true);
			_textNextLevelExp.gameObject.SetActive(false);
			_textExpUi.gameObject.SetActive(false);

			_textExp.transform.localPosition = new Vector3(-498f, 213f, 0f);
			_textExp.text = InGameMessageTable.GetPropertyFromLanguage("MakeLevelMax");
			
			exp = UserInfo.Instance.UserInfoData.accountInfo.exp; 
			nextLevelExp = UserInfo.Instance.UserInfoData.accountInfo.nextLevelExp; 
			expGage = exp / nextLevelExp;
			
			_acountExp.value = 100f;
		}
		
		_userNickName.text = UserInfo.Instance.UserInfoData.nickname;
		_accountLavel.text = UserInfo.Instance.UserInfoData.accountInfo.level.ToString();

		// Leaves the tooltip hidden after each refresh.
		OnReleaseAccountToolTip();
	}

	// 팀 배틀 참가 조건을 알아본다
	public void SendCheckTeamBattleJoin()
	{
		_isUpdate = false;
		CPacket packet				    = new CPacket();
		C2S_CheckTeamBattleJoin request	= new C2S_CheckTeamBattleJoin();
		packet.AddBsonPacket( request, PacketType.Account_Check_TeamBattle);
		ClientSocket.Instance.SendPacket( packet );
	}

	public void RecvCheckTeamBattleJoin(CPacket packet )
	{
		if( null != packet )
		{
			_teamBattleJoin = packet.GetBsonPacket<S2C_CheckTeamBattleJoin>();
			_isUpdate = true;
			
			// A result of 1 allows entry; any other value shows the limit message with the
			// server's limitLevel. From an active main lobby the PvP mode UI opens; otherwise it
			// switches straight to team mode.
			if ( _teamBattleJoin.result == 1 )
			{
				if ( MainLobbyUI.Instance.gameObject.activeSelf )
				{
					MainLobbyUI.Instance.Hide();
					PvpModeUI.Instance.Show();
				}
				else
				{
					PvpModeUI.Instance.InPvpTeamMode();
				}
			}
			else
			{
				MessageBoxUI.Instance.PushMessageBox( string.Format( InGameMessageTable.GetPropertyFromLanguage( "LimitAccountLevel" ), _teamBattleJoin.limitLevel ) );
			}
		}
		else
		{
		}
	}
	
	// 아레나 참가 조건 알아본다
	public void SendCheckArenaJoin()
	{
		_isUpdate = false;
		CPacket packet				    = new CPacket();
		C2S_CheckArenaJoin request		= new C2S_CheckArenaJoin();
		
		packet.AddBsonPacket( request, PacketType.Account_Check_Arena );
		ClientSocket.Instance.SendPacket( packet );
	}
	
	/// <summary>
	/// Follows the same reply pattern as the team check; on success it enters the arena through
	/// PvpModeUI.
	/// </summary>
	public void RecvCheckArenaJoin(CPacket packet )
	{
		if( null != packet )
		{
			_arenaJoin = packet.GetBsonPacket<S2C_CheckArenaJoin>();
			_isUpdate = true;
			
			if( _arenaJoin.result == 1 )
			{
				PvpModeUI.Instance.InPvpArenaClick();
			}
		    else
		    {
				MessageBoxUI.Instance.PushMessageBox( string.Format( InGameMessageTable.GetPropertyFromLanguage( "LimitAccountLevel" ), _arenaJoin.limitLevel ) );
			}
		}
		else
		{
		}
	}
	
	
	// 타운 배틀 참가 조건 알아본다
	public void SendCheckTownBattleJoin()
	{
		_isUpdate = false;
		CPacket packet				    = new CPacket();
		C2S_CheckTownBattleJoin request	= new C2S_CheckTownBattleJoin();

		packet.AddBsonPacket( request, PacketType.Account_Check_TownBattle );
		ClientSocket.Instance.SendPacket( packet );
	}
	
	public void RecvCheckTownBattleJoin(CPacket packet )
	{
		if( null != packet )
		{
			_townBattleJoin = packet.GetBsonPacket<S2C_CheckTownBattleJoin>();
			_isUpdate = true;
			
			if( _townBattleJoin.result == 1 )
			{
				// On success it requests town battle info and shows both town battle screens.
				TownInfo.Instance.Send_C2S_Town_Battle_Info();
				TownBattleLobbyUI.Instance.Show();
				TownBattleInfoUI.Instance.Show();
			}
			else
			{
				MessageBoxUI.Instance.PushMessageBox( string.Format( InGameMessageTable.GetPropertyFromLanguage( "LimitAccountLevel" ), _townBattleJoin.limitLevel ) );
			}
		}
	}
	
	public void CheckAccountLevelUp()
	{
		// Needs a recorded before level and a higher after level; e.g. 4 then 5 sets the flag. The
		// flag is not cleared here; AccountLevelUpUI's button clears it.
		if(_advAfterLevel > _advBeforeLevel && _advBeforeLevel != 0)
		{
			_isAccountLevelUp = true;
		}
	}
	
	public void SetAdvBeforeLevel()
	{
		_advBeforeLevel = (UserInfo.Instance.UserInfoData.accountInfo.level);
	}
	
	public void SetAdvAfterLevel()
	{
		_advAfterLevel = (UserInfo.Instance.UserInfoData.accountInfo.level);
	}

	public void ViewAccountLevelUpPopup()
	{
		MessageBoxUI.Instance.PushMessageBoxForAccount();
	}

	/// <summary>
	/// Press shows the tooltip and release hides it; both check the current state first, so
	/// repeated events change nothing.
	/// </summary>
	public void OnPressAccountToolTip()
	{
		if( null != _txtAccountToolTip && !_txtAccountToolTip.gameObject.activeSelf )
			_txtAccountToolTip.gameObject.SetActive( true );
	}

	public void OnReleaseAccountToolTip()
	{
		if( null != _txtAccountToolTip && _txtAccountToolTip.gameObject.activeSelf )
			_txtAccountToolTip.gameObject.SetActive( false );
	}
}
