/*
 * Drives the castle battle info panel, which shows the player's town battle score, attack and
 * defence win rates, overall rank, grade and protective shield state, all read from TownInfo. Show
 * localizes the fixed captions on the first call only, then activates the panel and refreshes the
 * numbers through UpdateInfo. The battle-ready button checks the shield and the main plunder team
 * before it sends the start request to the server. Several handlers switch off the drag cameras of
 * TownBattleDefenceListUI before opening another panel, and OffOnDragCamera turns the right one
 * back on afterwards.
 */
using UnityEngine;
using System.Collections;
using System;

public class CastleBattleInfoUI : MonoBehaviour
{
	/// <summary>
	/// Singleton handle. Awake sets it only while it is empty, so the first instance to wake keeps
	/// it.
	/// </summary>
	public static CastleBattleInfoUI Instance;

	public UILabel _static_Label_TownBattleMyRank;
	public UILabel _static_Label_TownBattleRank;
	public UILabel _static_Label_TownBattleScore;
	public UILabel _static_Label_TownBattleWinRate;
	public UILabel _static_Label_TownBattleDefenseRate;
	public UILabel _static_Label_TownBattleReady;
	public UILabel _static_Label_ProtectedShild;
	public UILabel _static_Label_ProtectedShildTip;
	public UILabel _static_Label_TownBattleGrade;
	public UILabel _static_Label_TownBattleShildState;
	public UILabel _static_Label_TownBattleTime;
	public UILabel _static_Label_TeamInfo;
	public UILabel _static_Label_Tab_Rank;
	public UILabel _static_Label_Tab_Defence;
	public UILabel _static_Label_Tab_Attack;
	public UILabel _static_label_castle_info;

	public UILabel _label_TownBattleScore;
	public UILabel _label_TownBattleAttackWinRate;
	public UILabel _label_TownBattleDefenceWinRate;
	public UILabel _label_ProtectedShildTime;
	public UILabel _label_ProtectedShildState;
	public UILabel _label_TownBattleGradeName;
	public UILabel _label_TownBattleMyRank;

	public UISprite _sprite_TownBattleGrade;
	public UISprite _sprite_defence_on;
	public UISprite _sprite_defence_off;

	private Camera _mainCamera;
	private bool _isFirstShow = true;
	
	void Awake()
	{
		if (Instance == null) {
			Instance = this;
		} 
	}
	
	void Start()
	{
		if(_mainCamera == null)
		{
			// Looks the UI camera up by its exact object name among the cameras active at Start.
			// The field stays null if no camera has that name.
			_mainCamera = Array.Find(Camera.allCameras, cam => cam.name == "UI Camera1");
		}
	}
	
	/// <summary>
	/// Fills each fixed caption from the message table. A label is skipped if it is unassigned or
	/// if its key resolves to an empty string, so the text set in the scene stays as the fallback.
	/// </summary>
	public void Localization () 
	{
		string message;
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleMyRank");
		if(_static_Label_TownBattleMyRank != null && !string.IsNullOrEmpty(message))
			_static_Label_TownBattleMyRank.text = message;
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleRank");
		if(_static_Label_TownBattleRank != null && !string.IsNullOrEmpty(message))
			_static_Label_TownBattleRank.text = message;
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleScore");
		if(_static_Label_TownBattleScore != null && !string.IsNullOrEmpty(message))
			_static_Label_TownBattleScore.text = message;
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleWinRate");
		if(_static_Label_TownBattleWinRate != null && !string.IsNullOrEmpty(message))
			_static_Label_TownBattleWinRate.text = message;
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Defence_History");
		if(_static_Label_TownBattleDefenseRate != null && !string.IsNullOrEmpty(message))
			_static_Label_TownBattleDefenseRate.text = message;
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleReady");
		if(_static_Label_TownBattleReady != null && !string.IsNullOrEmpty(message))
			_static_Label_TownBattleReady.text = message;			
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_ProtectedShild");
		if(_static_Label_ProtectedShild != null && !string.IsNullOrEmpty(message))
			_static_Label_ProtectedShild.text = message;			
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_ProtectedShildTip");
		if(_static_Label_ProtectedShildTip != null && !string.IsNullOrEmpty(message))
			_static_Label_ProtectedShildTip.text = message;			
		
		message = InGameMessageTable.GetPropertyFromLanguage("_static_Label_TownBattleShildState");
		if(_static_Label_TownBattleShildState != null && !string.IsNullOrEmpty(message))
			_static_Label_TownBattleShildState.text = message;
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleRank");
		if(_static_Label_TownBattleRank != null && !string.IsNullOrEmpty(message))
			_static_Label_TownBattleRank.text = message;	
		
		message = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildMakeState_RequireTime");
		if(_static_Label_TownBattleTime != null && !string.IsNullOrEmpty(message))
			_static_Label_TownBattleTime.text = message;
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleRank");
		if(_static_Label_Tab_Rank != null && !string.IsNullOrEmpty(message))
			_static_Label_Tab_Rank.text = message;
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TeamInfo");
		if(_static_Label_TeamInfo != null && !string.IsNullOrEmpty(message))
			_static_Label_TeamInfo.text = message;
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleWinRate");
		if(_static_Label_Tab_Attack != null && !string.IsNullOrEmpty(message))
			_static_Label_Tab_Attack.text = message;
		
		message = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Defence_History");
		if(_static_Label_Tab_Defence != null && !string.IsNullOrEmpty(message))
			_static_Label_Tab_Defence.text = message;
		
		message = InGameMessageTable.GetPropertyFromLanguage("Static_Label_TownBattleGrade");
		if(_static_Label_TownBattleGrade != null && !string.IsNullOrEmpty(message))
			_static_Label_TownBattleGrade.text = message;
		
		// This is the second lookup for the shield-state caption, with a different key. Because it
		// runs later, it overrides the earlier text whenever this key resolves to non-empty text.
		message = InGameMessageTable.GetPropertyFromLanguage("Static_Label_TownBattleShildState");
		if(_static_Label_TownBattleShildState != null && !string.IsNullOrEmpty(message))
			_static_Label_TownBattleShildState.text = message;
			
		// Unlike the captions above, this one has no empty-string check, so whatever the lookup
		// returns is assigned.
		if(_static_label_castle_info != null)
			_static_label_castle_info.text = InGameMessageTable.GetPropertyFromLanguage("CastleBattleUI_Info");
	}
	
	// 기본 정보 표시.
	public void UpdateInfo()
	{
		// With no battle data yet, the method returns before touching any label, so the panel
		// keeps whatever it showed last.
		if(TownInfo.Instance.TownBattleInfoData == null)
			return;
		
		// The score is formatted with thousands separators, so 1234567 becomes "1,234,567", and is
		// then placed into the localized template.
		_label_TownBattleScore.text = String.Format(InGameMessageTable.GetPropertyFromLanguage("Label_TownBattleScore"), TownInfo.Instance.TownBattleInfoData.score.ToString("#,##0"));
		
		int attack_all = TownInfo.Instance.TownBattleInfoData.attack_win_count 
			+ TownInfo.Instance.TownBattleInfoData.attack_lose_count;
		
		// A zero total shows the "no stats" text instead of a percentage, which also keeps the
		// division below from dividing by zero.
		if(attack_all > 0)
		{
			// The arguments are the win percentage, the win count and the loss count, in that
			// order. The percentage is truncated, not rounded: 1 win and 2 losses gives 33.33,
			// which shows as 33, and 3 wins and 1 loss gives 75.
			_label_TownBattleAttackWinRate.text 
				= String.Format(InGameMessageTable.GetPropertyFromLanguage("TownBattle_WinRate"), (int)(((float)TownInfo.Instance.TownBattleInfoData.attack_win_count / (float)attack_all) * 100.0f),(int)TownInfo.Instance.TownBattleInfoData.attack_win_count, (int)TownInfo.Instance.TownBattleInfoData.attack_lose_count);
		}
		else
		{
			_label_TownBattleAttackWinRate.text = InGameMessageTable.GetPropertyFromLanguage("Label_TownBattleNotStats");
		}
		
		int defense_all = TownInfo.Instance.TownBattleInfoData.defense_win_count 
			+ TownInfo.Instance.TownBattleInfoData.defense_lose_count;
		
		if(defense_all > 0)
		{
			// Uses the same template and truncation as the attack rate, but with the defence
			// counts.
			_label_TownBattleDefenceWinRate.text 
				= String.Format(InGameMessageTable.GetPropertyFromLanguage("TownBattle_WinRate"), (int)(((float)TownInfo.Instance.TownBattleInfoData.defense_win_count / (float)defense_all) * 100.0f),(int)TownInfo.Instance.TownBattleInfoData.defense_win_count, (int)TownInfo.Instance.TownBattleInfoData.defense_lose_count);
		}
		else
		{
			_label_TownBattleDefenceWinRate.text = InGameMessageTable.GetPropertyFromLanguage("Label_TownBattleNotStats");
		}
		
		// 등수.
		if(_label_TownBattleMyRank != null)
		{
			_label_TownBattleMyRank.text = String.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"),TownInfo.Instance.TownBattleInfoData.cur_rank_all);
		}
		
		// 등급
		PvPGradeTableData tableData = Table<PvPGradeTableData>.GetProperty(TownInfo.Instance.TownBattleInfoData.grade_table_id);
		// A grade id with no row in the table falls back to the fixed bronze trophy sprite and the
		// literal text "NoData".
		if( tableData != null )
		{
			_sprite_TownBattleGrade.spriteName = tableData.PlunderIcon;
			_label_TownBattleGradeName.text = tableData.Name;
		}
		else
		{
			_sprite_TownBattleGrade.spriteName = "trophy_bronze";
			_label_TownBattleGradeName.text = "NoData";
		}
		
		// Any remaining protection time counts as the shield being on. The on and off sprites are
		// always set to opposite visibility, and each is null-checked on its own.
		if(TownInfo.Instance.TownInfoData.protective_time_seconds > 0)
		{
			_label_ProtectedShildTime.text = GameUtil.GetTimeString(TownInfo.Instance.TownInfoData.protective_time_seconds);
			_label_ProtectedShildState.text = InGameMessageTable.GetPropertyFromLanguage("PlunderShildOn");
			
			if(_sprite_defence_on != null)
			{
				_sprite_defence_on.gameObject.SetActive(true);
			}
			if(_sprite_defence_off != null)
			{
				_sprite_defence_off.gameObject.SetActive(false);
			}
		}
		else
		{
			_label_ProtectedShildTime.text = InGameMessageTable.GetPropertyFromLanguage("_label_ProtectedShildTimeZero");
			_label_ProtectedShildState.text = InGameMessageTable.GetPropertyFromLanguage("PlunderShildOff");
			
			if(_sprite_defence_on != null)
			{
				_sprite_defence_on.gameObject.SetActive(false);
			}
			if(_sprite_defence_off != null)
			{
				_sprite_defence_off.gameObject.SetActive(true);
			}
		}
	}
	
	public void Show()
	{
		// Localization runs only once for each component. Later calls skip it, so captions do not
		// pick up a language change made after the first show.
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		gameObject.SetActive(true);
		
		// The panel is activated before it is refreshed, and the event-popup request for the
		// plunder location follows the refresh.
		UpdateInfo();
		
		if (BigSizeEventPopupUI.Instance != null)
			BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kPlunder);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	#region // OnClick //
	
	public void OnClickMyGrade()
	{
		// Hides the list drag cameras so they do not stay active behind the grade panel.
		OnOffDragCamera();
		CastleBattleGradeUI.Instance.Show();
	}
	
	public void OnClickBattleReady()
	{
		// An active shield triggers a confirmation first. The message box gets this game object
		// and the name "BattleReadyCheck" as its callback, so the readiness check is not run
		// directly on this path.
		if(TownInfo.Instance != null
			&& TownInfo.Instance.TownInfoData != null
			&& TownInfo.Instance.TownInfoData.protective_time_seconds > 0)
		{
			//방어막 경고들어가쥐 			
			MessageBoxUI.Instance.PushMessageBox(
				InGameMessageTable.GetPropertyFromLanguage("StaticLabel_ProtectShild_Question"),//"방어막이 꺼집니다. 계속 하시겠습니까?"
				gameObject, 
				"BattleReadyCheck", 
				InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
			return;
		}
		
		BattleReadyCheck();
	}
	
	/// <summary>
	/// Counts the filled slots in the main plunder team, row 0, where an entry above zero is
	/// treated as a hero. With no heroes it reports an error; otherwise it requests the battle
	/// start.
	/// </summary>
	public void BattleReadyCheck()
	{
		int heroCount = 0;
		for(int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; i++)
		{
			if(HeroInven.Instance.HeroInvenData.plunder_party[0][i]  > 0)
				heroCount++;
		}
		
		if(heroCount <= 0)
		{
			// Started by its string name, so only the string form of StopCoroutine could stop it.
			StartCoroutine("waitMessageBoxUI");
			return;
		}
		
		Send_C2S_TownBattleStart();
		
	}
	
	/// <summary>
	/// Polls every 0.1 seconds until the current message box closes, for example the shield
	/// confirmation, so the team error does not replace it. It then offers to open team setup
	/// through GoTeamSet.
	/// </summary>
	IEnumerator waitMessageBoxUI()
	{
		while(MessageBoxUI.Instance.gameObject.activeSelf)
			yield return new WaitForSeconds(0.1f);


			MessageBoxUI.Instance.PushMessageBox(
				InGameMessageTable.GetPropertyFromLanguage("Mag_CastleBattleReady_Team_Err"), //"메인 팀에 영웅이 없습니다. 하나 이상의 영웅이 메인 팀에 배치되어야 합니다. 팀을 편성하시겠습니까?"
				gameObject, 
				"GoTeamSet", 
				InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage"));					

	}
	
	public void GoTeamSet()
	{
		OnClickMakeTeam();
	}

	public void OnClickMakeTeam()
	{
		// Hides the drag cameras and the top info bar before showing the team panel.
		// CastleBattleTeamUI.OnClickExit brings them back.
		OnOffDragCamera();
		TopInfoUI.Instance.Hide();

		if(CastleBattleTeamUI.Instance != null)
		{
			CastleBattleTeamUI.Instance.Show();
		}
	}
	
	public void Send_C2S_TownBattleStart()
	{
		// The start request carries an empty request object; only the packet type identifies it.
		// SendPacketWaitRequest sends it through the shared client socket.
		CPacket msg = new CPacket();
		C2S_Town_Battle_Start para = new C2S_Town_Battle_Start();
		msg.AddBsonPacket(para, PacketType.Town_Battle_Start);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}
	
	
	
	#endregion

	/// <summary>
	/// Turns off both list drag cameras, but only those that are assigned and currently active. It
	/// reads TownBattleDefenceListUI.Instance without a null check, so that list must already
	/// exist.
	/// </summary>
	public void OnOffDragCamera()
	{
		if(TownBattleDefenceListUI.Instance._rankListDraggableCamera != null 
			&& TownBattleDefenceListUI.Instance._rankListDraggableCamera.gameObject.activeSelf )
		{				
			TownBattleDefenceListUI.Instance._rankListDraggableCamera.gameObject.SetActive(false);
		}

		if(TownBattleDefenceListUI.Instance._draggableCamera !=null 
			&& TownBattleDefenceListUI.Instance._draggableCamera.gameObject.activeSelf)
		{
			TownBattleDefenceListUI.Instance._draggableCamera.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Turns back on only the camera for the current history tab. The attack and defence tabs share
	/// the draggable camera, and the rank tab uses the rank-list camera.
	/// </summary>
	public void OffOnDragCamera()
	{
		if(TownBattleDefenceListUI.Instance != null)
		{
			if(TownBattleDefenceListUI.Instance.curTable == TownBattleDefenceListUI.HistoryTab.kAttack)
			{
				TownBattleDefenceListUI.Instance._draggableCamera.gameObject.SetActive(true);
			}
			else if(TownBattleDefenceListUI.Instance.curTable == TownBattleDefenceListUI.HistoryTab.kDefence)
			{
				TownBattleDefenceListUI.Instance._draggableCamera.gameObject.SetActive(true);
			}
			else if(TownBattleDefenceListUI.Instance.curTable == TownBattleDefenceListUI.HistoryTab.kRank)
			{
				TownBattleDefenceListUI.Instance._rankListDraggableCamera.gameObject.SetActive(true);
			}
		}
	}
}
