/*
 * Runs a singleton challenge-mode select panel: it asks the server for mode info, fills one slot
 * per mode, counts down open and close times, and passes the chosen mode to the tower UI. Show
 * localizes the slots once, records which screen opened the panel and sends the request. The
 * packet handler registered in Awake fills the slots, shows the panel, hides the calling screen
 * and restarts two coroutines. TimeCheck counts the stored seconds down, OpenTimeCheck turns them
 * into labels and re-requests when a countdown runs out, which reruns the handler. Slots and mode
 * entries share indices, so mode_slot must have at least as many entries as the server list.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class ChallengeTowerSelectUI : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later instance destroys its own GameObject, so other screens
	/// reach the panel only through this field.
	/// </summary>
	public static ChallengeTowerSelectUI Instance = null;
	
	public GameObject _uiObj;

	/// <summary>
	/// Lets the response handler know which screen to hide once data arrives.
	/// </summary>
	public enum ChallengeInItType
	{
		kNone = -1,
		QuestLobby = 1,
		PvpMode = 2,
	}
	public ChallengeInItType _initType = ChallengeInItType.kNone;

	/// <summary>
	/// Used as slot indices: the handler assigns (ChallengeModeNum)i to each entry after
	/// reordering, and OnClickReadyButton casts it back to index both mode_slot and mode_info_list.
	/// </summary>
	public enum ChallengeModeNum
	{
		Gold = 0,
		Growth = 1,
		Proof = 2,
		Attribute = 3,
		Potion = 4,
	}
	public ChallengeModeNum modeGoldNum = ChallengeModeNum.Gold;
	public ChallengeModeNum modeGrowthNum = ChallengeModeNum.Growth;
	public ChallengeModeNum modeProofNum = ChallengeModeNum.Proof;
	public ChallengeModeNum modeAttributeNum = ChallengeModeNum.Attribute;
	public ChallengeModeNum modePotionNum = ChallengeModeNum.Potion;

	public UIDraggableCamera _draggableCamera;

	public enum ChallengeModeDifficulty
	{
		NonSelect = 0,
		Normal = 1,
		Hard = 2,
		Hell = 3,
	}

	[System.Serializable]
	public class ChallengeModeSlot
	{
		public UILabel txt_reward_item;
		public UILabel txt_normal;
		public UILabel txt_hard;
		public UILabel txt_hell;
		public UILabel txt_ready_btn;
		
		public UILabel label_title;
		public UILabel label_open_week;
		public UILabel label_open_timer;
		public UILabel label_select_difficulty;
		public UILabel label_reward_name;
		
		public UISprite sprite_image;
		public UISprite sprite_reward_icon;
		public UISprite sprite_topImage_Icon;
		
		public GameObject obj_lock;
		public GameObject obj_already_select;
		public GameObject obj_toggle_btns;
		
		/// <summary>
		/// Toggle order matters: toggle i means difficulty i + 1 and selects group_id[i].
		/// </summary>
		public UIToggle[] toggle_diffculty;
	}
	public ChallengeModeSlot[] mode_slot;
	
	/// <summary>
	/// Stays null until the first result 0; the handler reorders its array in place and TimeCheck
	/// decrements its times in place.
	/// </summary>
	S2C_Challenge_ModeInfo _modeInfoData;
	public S2C_Challenge_ModeInfo ModeInfoData
	{
		get { return _modeInfoData; }
	}
	
	StringBuilder challengeSB;
	
	/// <summary>
	/// The handler is registered before the panel is ever shown, and the panel stays inactive until
	/// a successful response activates it.
	/// </summary>
	void Awake()
	{
		if ( Instance != null )
		{
			Destroy(this.gameObject);
			return;
		}

		Instance = this;

		this.gameObject.SetActive( false );
		
		PacketManager.Instance.AddPacket( PacketType.Challenge_ModeInfo, new EventHandler(Recv_S2C_Challenge_ModeInfo) );
	}
	
	void Start()
	{
		_uiObj.SetActive( true );

		// Makes the camera named "UI Camera1" the viewport source of the draggable camera; if
		// there is no such camera or no UIViewport, nothing changes.
		Camera[] cams = Camera.allCameras;
		if ( cams != null )
		{
			for ( int i=0; i<cams.Length; i++ )
			{
				if ( cams[i].name.Equals( "UI Camera1") )
				{
					UIViewport _viewPort = _draggableCamera.GetComponent<UIViewport>();
					if ( _viewPort != null )
					{
						_viewPort.sourceCamera = cams[i];
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Makes Show localize the fixed slot texts only on its first call.
	/// </summary>
	bool _isFirst = true;

	void Localization()
	{
		for (int i = 0; i < mode_slot.Length; ++i)
		{
			mode_slot[i].txt_reward_item.text		= InGameMessageTable.GetPropertyFromLanguage( "static_label_reward" );
			mode_slot[i].txt_ready_btn.text			= InGameMessageTable.GetPropertyFromLanguage( "Txt_MainLobby_CastleJoin" );

			mode_slot[i].txt_normal.text			= InGameMessageTable.GetPropertyFromLanguage( "adv_stage_level_normal" );
			mode_slot[i].txt_hard.text				= InGameMessageTable.GetPropertyFromLanguage( "adv_stage_level_hard" );
			mode_slot[i].txt_hell.text				= InGameMessageTable.GetPropertyFromLanguage( "adv_stage_level_hell" );
		}
	}

	#region Open Method
	
	public void Show(ChallengeInItType initType)
	{
		if ( _isFirst == true )
		{
			_isFirst = false;
			
			this.Localization();
		}

		_initType = initType;

		// The panel is not activated here; only a result 0 response shows it.
		Send_C2S_Challenge_ModeInfo();
	}

	void Send_C2S_Challenge_ModeInfo()
	{
        CPacket packet = new CPacket();
        C2S_Challenge_ModeInfo req = new C2S_Challenge_ModeInfo();
        packet.AddBsonPacket(req, PacketType.Challenge_ModeInfo);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	void Recv_S2C_Challenge_ModeInfo( CPacket packet )
	{
		S2C_Challenge_ModeInfo _data = packet.GetBsonPacket<S2C_Challenge_ModeInfo>();
		
		// 0 fills and shows the panel; 1 and 2 show localized messages; any other code shows the
		// raw number. A non-zero result leaves _modeInfoData and the panel as they were.
		switch (_data.result)
		{
		case 0:
			
			_modeInfoData = _data;

			if ( _data != null )
			{
			    #region 배열에 광산모드를 마지막으로 옮겨준다.
				// Swaps the first entry whose table row has ID 1 with the last entry. Example:
				// with five modes and that entry at 0, entries 0 and 4 trade places.
				for (int i = 0; i < _data.mode_info_list.Length; ++i)
				{
					ChallengeModeData _cmData = Table<ChallengeModeData>.GetProperty(_data.mode_info_list[i].challenge_mode_tid);
					
					if (_cmData != null)
					{
						if (_cmData.ID == 1)
						{
							ChallengeModeInfo _tempData = _data.mode_info_list[i];
                            _data.mode_info_list[i] = _data.mode_info_list[_data.mode_info_list.Length - 1];
                            _data.mode_info_list[_data.mode_info_list.Length - 1] = _tempData;
                            break;
						}
					}
				}
				#endregion
				
				for (int i = 0; i < _data.mode_info_list.Length; ++i)
				{
					_modeInfoData.mode_info_list[i]._modeNum = (ChallengeModeNum)i;

					ChallengeModeData _cmData = Table<ChallengeModeData>.GetProperty(_data.mode_info_list[i].challenge_mode_tid);

					if (_cmData != null)
					{
						// Index into RewardIconList: the position in NormalStageGroupIDList that
						// matches group_id[0]. Example: list [101,102,103] with group_id[0] = 102
						// gives icon 1. It stays 0 for closed modes or when nothing matches.
						int _arrNum = 0;

						for (int j = 0; j < _cmData.NormalStageGroupIDList.Length; ++j)
						{
							if (_modeInfoData.mode_info_list[i].is_open == false)
								break;

							if (_cmData.NormalStageGroupIDList[j] == _modeInfoData.mode_info_list[i].group_id[0])
							{
								_arrNum = j;
								break;
							}
						}

						mode_slot[i].label_title.text 				= _cmData.Name;
						mode_slot[i].label_open_week.text 			= _cmData.Description;
						mode_slot[i].label_reward_name.text			= _cmData.RewardDescription;
						
						mode_slot[i].sprite_reward_icon.spriteName	= _cmData.RewardIconList[_arrNum];
						mode_slot[i].sprite_topImage_Icon.spriteName	= _cmData.RewardIconList[_arrNum];

						// For this mode the lock overlay is shown over the toggles and the week
						// label is cleared; continue skips the open and closed handling below.
						if (_cmData.ID == 1)
						{
							// 예외사항 : 광산모드는 난이도 선택없이만 입장이 가능합니다.
							mode_slot[i].obj_toggle_btns.SetActive( true );
							mode_slot[i].obj_already_select.SetActive( false );
							mode_slot[i].obj_lock.SetActive( true );
							mode_slot[i].label_open_week.text = string.Empty;

							continue;
						}
					}

					if ( _data.mode_info_list[i].is_open == true )
					{
						// 오픈한 상태에서,
						mode_slot[i].obj_lock.SetActive( false );
						
						// A non-zero value is a difficulty already chosen: 1 is normal, 2 is hard,
						// and any other value is shown as hell.
						if (_data.mode_info_list[i].select_difficuty != 0)
						{
							// 과거에 진행한 도전의 탑 정보가 남아있음.
							mode_slot[i].obj_toggle_btns.SetActive( false );
							mode_slot[i].obj_already_select.SetActive( true );
							
							if (_data.mode_info_list[i].select_difficuty == 1)
								mode_slot[i].label_select_difficulty.text = InGameMessageTable.GetPropertyFromLanguage( "adv_stage_level_normal" );
							else if (_data.mode_info_list[i].select_difficuty == 2)
								mode_slot[i].label_select_difficulty.text = InGameMessageTable.GetPropertyFromLanguage( "adv_stage_level_hard" );
							else
								mode_slot[i].label_select_difficulty.text = InGameMessageTable.GetPropertyFromLanguage( "adv_stage_level_hell" );
						}
						else
						{
							// 입장가능상태.
							mode_slot[i].obj_toggle_btns.SetActive( true );
							mode_slot[i].obj_already_select.SetActive( false );
						}
					}
					else
					{
						// 오픈하지 않은 상태에서,
						mode_slot[i].obj_toggle_btns.SetActive( true );
						mode_slot[i].obj_already_select.SetActive( false );
						mode_slot[i].obj_lock.SetActive( true );
					}
				}
			}

			this.gameObject.SetActive( true );

			if ( _initType == ChallengeInItType.PvpMode )
			{
				PvpModeUI.Instance.Hide();
			}
			else if ( _initType == ChallengeInItType.QuestLobby )
			{
				QuestLobbyUI.Instance.Hide();
			}
			if ( ChallengeTowerUI.Instance != null ) ChallengeTowerUI.Instance.Hide();
			
			TopInfoUI.Instance.ChangeState( TopInfoUI.TopInfoUIState.kChallengeTowerSelectUI );
			
			// Stopping by name before restarting keeps a refresh from running duplicate loops; the
			// string form of StartCoroutine is what makes the named stop work.
			StopCoroutine("OpenTimeCheck");
			StopCoroutine("TimeCheck");
			
			StartCoroutine("OpenTimeCheck");
			StartCoroutine("TimeCheck");
			break;

		case 1:
		    // 컨텐츠가 진행중이지 않음.
			MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "ChallengeInfo_Result_1" ) );
			break;
			
		case 2:
			// 컨텐츠 잠김.
			MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage( "ChallengeInfo_Result_2" ) );
			break;
			
		default:
			MessageBoxUI.Instance.PushMessageBox( " result ::: " + _data.result );
			break;
		}
	}
	
	/// <summary>
	/// Every second it lowers each positive start_time and end_time by one, so neither is pushed
	/// below zero. Like OpenTimeCheck, it ends when the panel is deactivated or stopped by name.
	/// </summary>
	IEnumerator TimeCheck()
	{
		while ( true )
		{
			if ( _modeInfoData.mode_info_list != null )
			{
				for ( int i=0; i<_modeInfoData.mode_info_list.Length; i++ )
				{
					if ( _modeInfoData.mode_info_list[i].start_time > 0 )
					{
						// 오픈까지 남은시간.
						_modeInfoData.mode_info_list[i].start_time -= 1;
					}
					if ( _modeInfoData.mode_info_list[i].end_time > 0 )
					{
						// 사라지까지 남은시간.
						_modeInfoData.mode_info_list[i].end_time -= 1;
					}
				}
			}
			yield return new WaitForSeconds( 1.0f );
		}
	}
	
	IEnumerator OpenTimeCheck()
	{
		while ( true )
		{
			for ( int i=0; i<_modeInfoData.mode_info_list.Length; i++ )
			{
				// Entries whose challenge_mode_tid is 1 always show "-" and never trigger a
				// refresh.
				if (_modeInfoData.mode_info_list[i].challenge_mode_tid == 1)
				{
					mode_slot[i].label_open_timer.text = "-";
					continue;
				}

				if ( _modeInfoData.mode_info_list[i].start_time <= 0 && _modeInfoData.mode_info_list[i].end_time <= 0 )
				{
					// 더 이상 사라지지 않음.
					mode_slot[i].label_open_timer.text = "-";
					continue;
				}
				else
				{
					// 오픈된 상태인지 체크.(오픈되기 전이라면, 오픈될 시간.)
					System.TimeSpan _ts = (_modeInfoData.mode_info_list[i].is_open == true) ? System.TimeSpan.FromSeconds( _modeInfoData.mode_info_list[i].end_time ) : System.TimeSpan.FromSeconds( _modeInfoData.mode_info_list[i].start_time );
					
					// A zero countdown requests fresh data and ends this loop; the handler then
					// restarts both coroutines. Example: a closed mode whose start_time reaches 0
					// while end_time is still positive triggers this.
					if ( _ts.Days <= 0 && _ts.Hours <= 0 && _ts.Minutes <= 0 && _ts.Seconds <= 0 )
					{
						// 남은시간이 다 가면, 리스트 갱신해야 함.
						Send_C2S_Challenge_ModeInfo();
						yield break;
					}
					else
					{
						// Days, hours and minutes appear only when non-zero, each as two digits,
						// and seconds only when all larger units are zero. Example: 90061 seconds
						// shows day, hour and minute as 01 each, followed by the suffix.
						challengeSB = new StringBuilder(); 
						
						if ( _ts.Days > 0 )
							challengeSB.AppendFormat("{0}{1}", _ts.Days.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Day" ) );
						
						if ( _ts.Hours > 0 )
						{
							if ( _ts.Hours > 0 )
								challengeSB.Append(" ");
							challengeSB.AppendFormat("{0}{1}", _ts.Hours.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Hour" ) );
						}
						
						if ( _ts.Minutes > 0 )
						{
							if ( _ts.Minutes > 0 )
								challengeSB.Append(" ");
							challengeSB.AppendFormat("{0}{1}", _ts.Minutes.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Minute" ) );
						}
						
						if ( _ts.Days <= 0 && _ts.Hours <= 0 && _ts.Minutes <= 0 && _ts.Seconds > 0 )
							challengeSB.AppendFormat("{0}{1}", _ts.Seconds.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage( "StaticLabel_Second" ) );
						
						// The suffix and the gradient colour tell an upcoming mode apart from a
						// closing one.
						if ( _modeInfoData.mode_info_list[i].is_open == false )
						{
							// 오픈 예정.
							challengeSB.AppendFormat( InGameMessageTable.GetPropertyFromLanguage( "ChallengeModeUI_AfterAppear" ) );
							
							mode_slot[i].label_open_timer.gradientBottom = new Color( (100.0f/255.0f), (159.0f/255.0f), (188.0f/255.0f) );
						}
						else
						{
							// 마감 예정.
							challengeSB.AppendFormat( InGameMessageTable.GetPropertyFromLanguage( "ChallengeModeUI_AfterDisAppear" ) );
							
							mode_slot[i].label_open_timer.gradientBottom = new Color( (100.0f/255.0f), (94.0f/255.0f), (125.0f/255.0f) );
						}
						
						mode_slot[i].label_open_timer.text = challengeSB.ToString();
					}
				}
			}
			yield return new WaitForSeconds( 1.0f );
		}
	}
	#endregion
	
	#region Close Method
	
	/// <summary>
	/// Deactivating the GameObject also stops both countdown coroutines.
	/// </summary>
	public void Hide()
	{
		this.gameObject.SetActive( false );
	}
	
	#endregion
	
	#region Ready Button
	
	/// <summary>
	/// With no recorded difficulty, the first toggle that is on sets select_difficuty to i + 1 and
	/// _groupID to group_id[i]. If no toggle is on, neither is set and the tower UI still opens.
	/// </summary>
	public void OnClickReadyButton( ChallengeModeNum _num )
	{
		if (_modeInfoData.mode_info_list[(int)_num].select_difficuty == 0)
		{
			for (int i = 0; i < mode_slot[(int)_num].toggle_diffculty.Length; ++i)
			{
				if (mode_slot[(int)_num].toggle_diffculty[i].value == true)
				{
					_modeInfoData.mode_info_list[(int)_num].select_difficuty = i + 1;

					ChallengeModeData _cmData = Table<ChallengeModeData>.GetProperty(_modeInfoData.mode_info_list[(int)_num].challenge_mode_tid);

					// 난이도별로 넘어가는 그룹아이디를 저장해준다.
					_modeInfoData.mode_info_list[(int)_num]._groupID = _modeInfoData.mode_info_list[(int)_num].group_id[i];

					break;
				}
			}
		}
		else
		{
			ChallengeModeData _cmData = Table<ChallengeModeData>.GetProperty(_modeInfoData.mode_info_list[(int)_num].challenge_mode_tid);

			if (_cmData != null)
			{
				// Reuses the recorded difficulty, for example 2 gives group_id[1], but only when
				// the table row for the mode exists.
				_modeInfoData.mode_info_list[(int)_num]._groupID = _modeInfoData.mode_info_list[(int)_num].group_id[_modeInfoData.mode_info_list[(int)_num].select_difficuty - 1];
			}
		}

		// The top bar is switched to the tower state before the tower UI opens with this mode
		// entry, and this panel then closes.
		TopInfoUI.Instance.ChangeState( TopInfoUI.TopInfoUIState.kChallengeTowerUI );
		
		ChallengeTowerUI.Instance.Show( _modeInfoData.mode_info_list[(int)_num] );
		
		this.Hide();
	}

	#endregion
}
