/*
 * Runs the castle lobby screen of the town scene as a singleton MonoBehaviour. It spawns one
 * TownObject per entry in TownInfo's town_objects, keeps them in _townObjectList, and refreshes
 * their info, resource labels, shield and protection timer. Show sets the camera field of view and
 * starts SendTownInfo, which requests the town state once and then an object update every 20
 * seconds. TownSceneLoadComplete rebuilds every building, and UpdateTownObjectInfo calls it when
 * the stored list no longer fits the data. Buttons open other screens through TopInfoUI state
 * changes. Three server replies registered in Awake feed the mission data and the goblin castle
 * list, whose end times a coroutine counts down each second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using System.Linq;

public class CastleLobbyUI : MonoBehaviour 
{
	/// <summary>
	/// Set by the first instance in Awake; a later copy destroys its own GameObject, so other
	/// screens reach the lobby through this field.
	/// </summary>
	public static CastleLobbyUI Instance;

	/// <summary>
	/// Activated by the first instance in Awake; Show and Hide toggle this component's own
	/// GameObject instead.
	/// </summary>
	public GameObject _uiObj;

	public GameObject _castleLobbyUI;

	public GameObject _obj_plunder_notice;
	public GameObject _obj_mission_notice;

	public UILabel _label_plunder_notice;
	public UILabel _label_mission_notice;

	/// <summary>
	/// Gates Localization so the static label texts are filled only on the first Show.
	/// </summary>
	private bool _isFirstShow = true;
	private bool isFirstShow = true;

	/// <summary>
	/// Buildings in creation order. TownSceneLoadComplete appends them in town_objects order, so
	/// list positions match that array only when no entry is skipped or fails to create.
	/// DestroyTownObject empties it.
	/// </summary>
	private List<TownObject> _townObjectList = new List<TownObject>();
	public List<TownObject> TownObjectList{get{return _townObjectList;}}

	/// <summary>
	/// Set by CreateTownObject when the castle grade changes after a first grade was recorded.
	/// UpdateTownObjectInfo or PlayTutorial clears it when they handle it.
	/// </summary>
	bool isCastleLevelUp = false;

	/// <summary>
	/// Created once by ShowProtectiedShield and reactivated on later calls.
	/// </summary>
	GameObject _protectiveShildEffectObj;

	private bool _preventHeroMixSelect = false;

	/// <summary>
	/// Castle grade last seen by CreateTownObject. A value of 0 means none is recorded yet, so the
	/// first load stores the grade without flagging a level-up.
	/// </summary>
	int saveCastleLevel = 0;
	public int SaveCastleLeve{get{return saveCastleLevel;}}
	/// <summary>
	/// Highest grade seen per building type, indexed by type value minus 1, so only types 1 to 15
	/// fit. A value of 0 means the type has not been seen. DestroyTownObject resets neither this
	/// nor saveCastleLevel, so grades are compared across rebuilds.
	/// </summary>
	int[] saveTownObjectLevel = new int[15];

	public GameObject _Guardian_Btn_NewMark;

	public UISprite _sp_plunder_lock;
	public UISprite _sp_plunder_mission_lock;

	/// <summary>
	/// Latest goblin info reply. TimeCheck lowers its end_time values in place, so readers of
	/// GoblinInfoPacketData see the remaining seconds.
	/// </summary>
	private S2C_Goblin_Info			_goblin_info_packetData				= null;
	public S2C_Goblin_Info			GoblinInfoPacketData				{ get { return _goblin_info_packetData; } }

	private S2C_Castle_Mission_Info	_my_castle_mission_info				= null;
	public S2C_Castle_Mission_Info	MyCastleMissionInfo					{ get { return _my_castle_mission_info; }
												set { _my_castle_mission_info = value; } }

	/// <summary>
	/// False from the moment Send_C2S_Castle_Mission_Info sends until Recv_S2C_Castle_Mission_Info
	/// handles a reply; CoWaitMissionInfoData waits on it.
	/// </summary>
	private bool 					_isMissionInfoUpdate				= false;
	public bool						IsMissionInfoUpdate					{ get { return _isMissionInfoUpdate; } }

	private bool 					_isAutoSkill						= false;
	public bool 					IsAutoSkill 						{ get { return _isAutoSkill; } set { _isAutoSkill = value; } }

	private void Awake()
	{
		if(Instance == null)
		{
			Instance = this;

			_uiObj.SetActive(true);
		}
		else
		{
			Destroy(gameObject);
		}

		// Replies of these three packet types are routed to the matching Recv methods of this
		// class.
		PacketManager.Instance.AddPacket(PacketType.Castle_Mission_Info, Recv_S2C_Castle_Mission_Info);
		PacketManager.Instance.AddPacket(PacketType.Goblin_Info, Recv_S2C_Goblin_Info);
		PacketManager.Instance.AddPacket(PacketType.Goblin_Occurrence, Recv_S2C_Goblin_Occurrence);

		// Both lock notices start hidden and appear only through OnClickCastleLock and
		// OnClickMissionLock.
		if(_obj_plunder_notice != null)
			_obj_plunder_notice.gameObject.SetActive(false);

		if(_obj_mission_notice != null)
			_obj_mission_notice.gameObject.SetActive(false);
	}

	private void Start()
	{
		// The lobby starts inactive until Show or TownLobbyUIObjectShow activates it. Hide needs
		// GuardianUI.Instance to exist by the time Start runs.
		Hide();
	}

	private void Localization()
	{
		// Both lock notices use one message template, filled with the Note of the
		// PvpModeLimitLevel global table row.
		if(_label_mission_notice != null)
			_label_mission_notice.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("MainLobbyUI_Lock_Notice"), Table<GlobalTableData>.GetProperty("PvpModeLimitLevel").Note);

		if(_label_plunder_notice != null)
			_label_plunder_notice.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("MainLobbyUI_Lock_Notice"), Table<GlobalTableData>.GetProperty("PvpModeLimitLevel").Note);

		// These labels have no null checks, so each must be assigned before the first Show.
		_staticLabel_CostInfo.text = InGameMessageTable.GetPropertyFromLanguage("staticLabel_Castle_CostInfo");
		_staticLabel_Suppress_Btn.text = InGameMessageTable.GetPropertyFromLanguage("PvpModeUI_CastleBattle");
		_staticLabel_Suppress_Mission_Btn.text = InGameMessageTable.GetPropertyFromLanguage("TopInfo_CastleMission");
		_staticLabel_Guardian_Btn.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Castle_Guardian");
		_staticLabel_ItemMake_Btn.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Smithy");
		_staticLabel_zodiac_Btn.text = InGameMessageTable.GetPropertyFromLanguage("Constell_TopInfo_Title");
		_staticLabel_TownObject_Position_Btn.text = InGameMessageTable.GetPropertyFromLanguage("staticLabel_Castle_Position");
		_staticLabel_SaveCost_Btn.text = InGameMessageTable.GetPropertyFromLanguage("staticLabel_Castle_SaveCost");
		txt_cur_resource_btn.text = InGameMessageTable.GetPropertyFromLanguage("_label_TownInfoUI_Title");
		_staticLabel_protective.text = InGameMessageTable.GetPropertyFromLanguage("CastleLobbyUI_Protective");
		_staticLabel_castleDefeceShop_Btn.text = InGameMessageTable.GetPropertyFromLanguage("Text_CastleDefence_Shop");
		_staticLabel_castleMaterialShop_Btn.text = InGameMessageTable.GetPropertyFromLanguage("Text_CastleMaterial_Shop");
        _staticLabel_goblinCastle_Btn.text = InGameMessageTable.GetPropertyFromLanguage("Text_GoblinCastleAppear");
	}

	/// <summary>
	/// Deactivating the GameObject stops its coroutines, including a CoWaitSetRemoveLockIcon that
	/// would later hide a notice, so the notices are hidden directly here.
	/// </summary>
	private void OnDisable()
	{
		if(_obj_plunder_notice != null)
			_obj_plunder_notice.gameObject.SetActive(false);
		
		if(_obj_mission_notice != null)
			_obj_mission_notice.gameObject.SetActive(false);
	}

	public void Show()
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		// Forces normal game speed whenever the lobby opens.
		Time.timeScale = 1f;

		gameObject.SetActive(true);

		// The protection banner stays hidden until UpdateProtectiveTime finds protection time
		// left.
		_obj_protective_castle.SetActive(false);

		CheckPlunderOpen();

		if(BigSizeEventPopupUI.Instance != null)
			BigSizeEventPopupUI.Instance.Send_C2S_EventPopup(BigSizeEventPopupUI.EventPopupCallPlace.kCastleLobby);

		if(TownPositionInfo.Instance != null && TownPositionInfo.Instance._mainCamera != null)
		{
			// The field of view grows as the screen gets narrower than 16:9, by the rounded tenths
			// of the aspect difference. At 1920x1080 (1.78) rate is 0 and the view is 13. At
			// 1024x768 (1.33) rate is round(4.44) = 4 and the view is 17. At 2160x1080 (2.0) rate
			// is round(-2.22) = -2 and the view is 11.
			float fWidth = Screen.width;
			float fHeight = Screen.height;
			float wideRate = (16 / 9.0f);
			float sampleRate = fWidth / fHeight;
			int rate = Mathf.RoundToInt((wideRate - sampleRate) * 10);

			TownPositionInfo.Instance._mainCamera.fieldOfView = 13 + rate;

			TownObjectInfo castleInfo = TownInfo.Instance.GetTownObjectFromType(TownObjectTypeEnum.kCastle);

			if(castleInfo != null)
			{
				// The town floor shown matches the castle's table grade.
				TownPositionInfo.Instance.ShowFloor(castleInfo.tableData.Grade);
			}

			else
			{
				// With a town camera but no castle entry, Show ends here and skips the polling
				// coroutine, the event icon and the goblin request.
				return;
			}
		}

		// Polling is not started while the mission screen is open. StopAllCoroutines halts every
		// coroutine on this component, TimeCheck and CoWaitMissionInfoData included, before the
		// poll restarts.
		if(!CastleMissionUI.Instance.gameObject.activeSelf)
		{
			StopAllCoroutines();
			StartCoroutine("SendTownInfo");
		}

		// The event icon appears only while one of the two town battle bonus events runs and the
		// account has reached the plunder level.
		if(UserInfo.Instance.IsActiveEvent(EventID.kTownBattleBonusMeteriel) || UserInfo.Instance.IsActiveEvent(EventID.kTownBattleBonusGold))
		{
			if(UserInfo.Instance.UserInfoData.accountInfo.level >= AccountLevelTable.GetPlunderOpenNeedLevel ())
			{
				_obj_event.SetActive(true);
			}

			else
			{
				_obj_event.SetActive(false);
			}
		}

		else
		{
			_obj_event.SetActive(false);
		}

		// Each Show requests goblin info. Its reply toggles the goblin buttons and can restart
		// TimeCheck, which the StopAllCoroutines above may have stopped.
		Send_C2S_Goblin_Info();

		isFirstShow = false;
	}

	public void Hide()
	{
		GuardianUI.Instance.GuardianObjectReset();
		gameObject.SetActive(false);
	}

	public void TownSceneLoadComplete()
	{
		// Rebuilds every building from scratch. Entries whose loop index reaches the number of
		// position slots are skipped. CreateTownObject itself picks the slot by the entry's
		// town_place_index.
		DestroyTownObject();
		if(TownInfo.Instance.TownInfoData != null)
		{
			TownObjectInfo[] infos = TownInfo.Instance.TownInfoData.town_objects;

			for(int i = 0; i < infos.Length; ++i)
			{
				if(TownPositionInfo.Instance != null && TownPositionInfo.Instance.TownObjectPositionObj.Length <= i)
				{
					continue;
				}

				if(infos[i] != null)
				{
					TownObjectTableData tableData = Table<TownObjectTableData>.GetProperty(infos[i].town_object_table_id);

					if(tableData != null)
					{
						CreateTownObject(tableData, infos[i]);
					}
				}
			}
		}

		UpdateProductionLevelExp();

		// The lobby UI is hidden unless the top bar is in the lobby or one of these battle or
		// mission states. In those states the lobby buttons stay visible over the rebuilt town.
		if(TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kCastleLobby
			&& TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kCastleBattleReadyUI
			&& TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kCaatleMissionTeamUI
			&& TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kCastleMissionEnemyInfoUI
			&& TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kGoblinCasltleEnemyInfoUI)
		{
			TownLobbyUIObjectHide();
		}

		// The shield effect is shown only while protection time is left.
		if(TownInfo.Instance.TownInfoData.protective_time_seconds > 0)
		{
			ShowProtectiedShield();
		}

		// Each rebuild also refreshes mission data, which resets _isMissionInfoUpdate until the
		// reply arrives.
		Send_C2S_Castle_Mission_Info();

		// Same field-of-view rule as in Show, so a scene load alone sets the camera.
		if(TownPositionInfo.Instance != null && TownPositionInfo.Instance._mainCamera != null)
		{
			float fWidth = Screen.width;
			float fHeight = Screen.height;
			float wideRate = (16 / 9.0f);
			float sampleRate = fWidth / fHeight;
			int rate = Mathf.RoundToInt((wideRate - sampleRate) * 10);
			
			TownPositionInfo.Instance._mainCamera.fieldOfView = 13 + rate;
		}

		if(!CastleMissionUI.Instance.gameObject.activeSelf)
		{
			StopAllCoroutines();
			StartCoroutine("SendTownInfo");
		}

		// The string overloads are paired on purpose: StopCoroutine with a name only stops
		// coroutines started with that same name. Stopping first keeps one tutorial check running
		// at a time.
		StopCoroutine("PlayTutorial");
		StartCoroutine("PlayTutorial");
	}

	public void TutorialCheck()
	{
		StopCoroutine("PlayTutorial");
		StartCoroutine("PlayTutorial");
	}

	/// <summary>
	/// Below the plunder level both lock sprites show; at or above it both hide. With a required
	/// level of 20, account level 19 shows the locks and 20 hides them.
	/// </summary>
	public void CheckPlunderOpen()
	{
		if(UserInfo.Instance.UserInfoData.accountInfo.level < AccountLevelTable.GetPlunderOpenNeedLevel())
		{
			if(_sp_plunder_lock != null)
			{
				_sp_plunder_lock.gameObject.SetActive(true);
			}

			if(_sp_plunder_mission_lock != null)
			{
				_sp_plunder_mission_lock.gameObject.SetActive(true);
			}
		}

		else
		{
			if(_sp_plunder_lock != null)
			{
				_sp_plunder_lock.gameObject.SetActive(false);
			}

			if(_sp_plunder_mission_lock != null)
			{
				_sp_plunder_mission_lock.gameObject.SetActive(false);
			}
		}
	}

	public void ShowProtectiedShield()
	{
		if(_protectiveShildEffectObj == null)
		{
			// Parented under the scene object named "01_town", which must exist on the first call.
			GameObject objtBase = GameObject.Find("01_town");
			_protectiveShildEffectObj = NGUITools.AddChild(objtBase, 
			                                               ResourceManager.Instance.RetrieveObject<GameObject>("Resources/Arts/Effect/fx_Town/fx_Town_Shield"));
			DontDestroyOnLoad(_protectiveShildEffectObj);
		}
		
		_protectiveShildEffectObj.gameObject.SetActive(true);
	}

	/// <summary>
	/// Reactivates the lobby and brings every building up to date with TownInfo, rebuilding when
	/// needed.
	/// </summary>
	public void TownLobbyUIObjectShow()
	{
		gameObject.SetActive(true);
		UpdateTownObjectInfo();
	}

	private void UpdateProductionLevelExp()
	{
	}

	public void UpdateTownObjectInfo()
	{
		TownObjectInfo[] infos = TownInfo.Instance.TownInfoData.town_objects;

		bool isNewLoad = false;

		// Reloads all buildings when any table ID differs at the same slot, for example after an
		// upgrade changes a building's table row. Indexes _townObjectList by position in infos, so
		// both lists must have the same order; a slot missing from _townObjectList also reloads.
		if(_townObjectList.Count > 0)
		{
			for(int i = 0; i < infos.Length; ++i)
			{
				if(i >= _townObjectList.Count || _townObjectList[i]._info.tableData.ID != infos[i].tableData.ID)
				{
					isNewLoad = true;
					break;
				}
			}
		}

		// A rebuild also happens when the list is empty or its first entry was destroyed, since
		// Unity's == treats a destroyed object as null.
		if(_townObjectList.Count == 0 || _townObjectList[0] == null || isNewLoad)
		{
			TownSceneLoadComplete();

			// The castle level-up animation plays here only during a tutorial that is not
			// currently playing, with no town animation lock, after CreateTownObject flagged a
			// castle grade change. The flag is cleared so PlayTutorial won't handle it again.
			if(isNewLoad
				&& TutorialUI.Instance != null && TutorialUI.Instance.IsTutorial() && !TutorialUI.Instance.IsPlaying
			   && !MessageBoxUI.Instance._isLockAniPlayTown && isCastleLevelUp)
			{
				isCastleLevelUp = false;
				TownObject castle = GetTownObject(TownObjectTypeEnum.kCastle);
				
				if(castle != null)
				{
					castle.PlayAnimation("knight_levelup");
				}
			}
		}

		// Pushes fresh info into each building by position. Null entries, and entries past the end
		// of the list, are skipped.
		for(int i = 0; i < infos.Length; ++i)
		{
			if(i < _townObjectList.Count && infos[i] != null)
			{
				_townObjectList[i].SetTownObjectInfo(infos[i]);

				UpdateMaterialLabel(infos[i]);
			}
		}

		// An open info panel is refreshed with the current info for the building type it shows.
		if(TownObjectInfoUI.Instance && TownObjectInfoUI.Instance.gameObject.activeSelf 
			&& TownObjectInfoUI.Instance._info != null)
		{
			TownObjectInfo info = GetTownObjectInfo(TownObjectInfoUI.Instance._info.tableData.TownObjectType);

			if(info != null)
			{
				TownObjectInfoUI.Instance.UpdateInfo(info);
			}
		}

		UpdateProductionLevelExp();

		if(TownInfo.Instance.TownInfoData.protective_time_seconds > 0)
		{
			UpdateProtectiveTime();
		}
	}

	/// <summary>
	/// Linear search returning the first building of the given type, or null.
	/// </summary>
	public TownObjectInfo GetTownObjectInfo(TownObjectTypeEnum tObjectType)
	{
		for(int i = 0; i < _townObjectList.Count; ++i)
		{
			if(_townObjectList[i]._info.tableData.TownObjectType == tObjectType)
			{
				return _townObjectList[i]._info;
			}
		}

		return null;
	}

	private void UpdateMaterialLabel(TownObjectInfo info)
	{
	}

	private IEnumerator PlayTutorial()
	{
		// The body runs only when hero data is missing, mix_status_cnt is not 2, or
		// _preventHeroMixSelect is true. With mix_status_cnt 2 and the flag false, the coroutine
		// ends at once.
		if(HeroInven.Instance == null || HeroInven.Instance.HeroInvenData == null
		   || HeroInven.Instance.HeroInvenData.mix_status_cnt != 2 || _preventHeroMixSelect == true)
		{
			if(TutorialUI.Instance != null && TutorialUI.Instance.IsTutorial())
			{
				// Polls every 0.1 seconds until the town animation lock clears.
				while(MessageBoxUI.Instance._isLockAniPlayTown)
				{
					yield return new WaitForSeconds(0.1f);
				}

				// Clears a pending level-up flag so UpdateTownObjectInfo won't act on it later.
				if(isCastleLevelUp)
				{
					isCastleLevelUp = false;
					TownObject castle = GetTownObject(TownObjectTypeEnum.kCastle);

				}
				// The tutorial is started against this lobby's GameObject.
				TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kCastleLobbyUI, gameObject);
			}

			else
			{
				while(MessageBoxUI.Instance._isLockAniPlayTown)
				{
					yield return new WaitForSeconds(0.1f);
				}
				
				if(isCastleLevelUp)
				{
					isCastleLevelUp = false;
					TownObject castle = GetTownObject(TownObjectTypeEnum.kCastle);

				}
			}
		}
	}

	/// <summary>
	/// Linear search returning the first building of the given type, or null.
	/// </summary>
	public TownObject GetTownObject(TownObjectTypeEnum tObjectType)
	{
		for(int i = 0; i < _townObjectList.Count; ++i)
		{
			if(_townObjectList[i]._info.tableData.TownObjectType == tObjectType)
			{
				return _townObjectList[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Hides an open achievement screen and the lobby, then each building's grab effect, so nothing
	/// from the lobby stays on screen.
	/// </summary>
	public void TownLobbyUIObjectHide()
	{
		if(AchievementUI.Instance && AchievementUI.Instance.gameObject.activeInHierarchy == true)
		{
			AchievementUI.Instance.Hide();
		}

		gameObject.SetActive(false);

		for(int i = 0; i < _townObjectList.Count; ++i)
		{
			if(_townObjectList[i]._objectUI != null)
			{
				_townObjectList[i]._objectUI.HideGrapEffect();
			}
		}
	}

	public TownObject CreateTownObject(TownObjectTableData tableData, TownObjectInfo info)
	{
		// The prefab path is the town objects folder plus the table's DataCode. A missing prefab
		// makes this return null without adding anything.
		GameObject resource = ResourceManager.Instance.RetrieveObject<GameObject>(string.Format("{0}{1}", "Resources/Arts/Town/Objects/", 
		                                                                            tableData.DataCode));

		TownObject result = null;
		if(resource != null && TownPositionInfo.Instance != null && TownPositionInfo.Instance.TownObjectPositionObj != null)
		{
			// town_place_index must lie within the position slot array.
			GameObject posObj = TownPositionInfo.Instance.TownObjectPositionObj[info.town_place_index];
			if(posObj != null)
			{
				GameObject obj = (GameObject)Instantiate(resource, posObj.transform.position, posObj.transform.rotation);

				if(obj != null)
				{
					// LobbyScale is a percentage: 150 gives a uniform scale of 1.5.
					float scale = tableData.LobbyScale / 100.0f;
					obj.transform.localScale = new Vector3(scale, scale, scale);

					result = obj.AddComponent<TownObject>();

					if(result != null)
					{
						result.SetTownObjectInfo(info);

						if(_townObjectList != null)
						{
							_townObjectList.Add(result);
							
							// The first grade seen for a type is stored as is. A later higher
							// grade is stored and the building effect is removed. For example,
							// stored 3 and new grade 4 stores 4 and removes the effect, while
							// grade 3 again changes nothing.
							if(saveTownObjectLevel[(byte)info.tableData.TownObjectType - 1] == 0)
							{
								saveTownObjectLevel[(byte)info.tableData.TownObjectType - 1] = info.tableData.Grade;
							}

							else if(saveTownObjectLevel[(byte)info.tableData.TownObjectType - 1] < info.tableData.Grade)
							{
								saveTownObjectLevel[(byte)info.tableData.TownObjectType - 1] = info.tableData.Grade;
								result.RemoveBuildingEffect();
							}
							
							if(info.tableData.TownObjectType == TownObjectTypeEnum.kCastle)
							{
								// A change from a recorded castle grade, not the first recording,
								// marks a level-up for UpdateTownObjectInfo or PlayTutorial.
								if(saveCastleLevel != info.tableData.Grade)
								{
									if(saveCastleLevel == 0)
									{
										saveCastleLevel = info.tableData.Grade;
									}

									else
									{
										saveCastleLevel = info.tableData.Grade;
										isCastleLevelUp = true;
									}
								}
							}
							
							else if((int)info.tableData.TownObjectType >= 1 && (int)info.tableData.TownObjectType <= 5)
							{
								// Types 1 to 5 map to cost slots 0 to 4, so both arrays need at
								// least five entries.
								int idx = (int)info.tableData.TownObjectType - 1;
								
								if(_costInfoIcon != null && _label_CostInfo != null)
								{
									ItemTableData itemTableData = Table<ItemTableData>.GetProperty(info.tableData.MakeItem);
									_costInfoIcon[idx].spriteName = itemTableData.IconID;
									// Shows stored against maximum with group separators from the
									// current culture; under English formatting, save_point 12345
									// and MaxKeep 50000 read "12,345/50,000".
									_label_CostInfo[idx].text = string.Format("{0}/{1}", info.save_point.ToString("N0"), info.tableData.MaxKeep.ToString("N0"));
								}
							}
						}
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Refreshes the same five cost slots straight from TownInfo, without touching the building
	/// objects.
	/// </summary>
	public void UpdateTownCostInfo()
	{
		if(TownInfo.Instance != null)
		{
			for(int i = 1; i <= 5; ++i)
			{
				TownObjectInfo info = TownInfo.Instance.GetTownObjectFromType((TownObjectTypeEnum)i);
				
				if(info != null)
				{
					int idx = (int)info.tableData.TownObjectType - 1;
					
					if(_costInfoIcon != null && _label_CostInfo != null)
					{
						ItemTableData itemTableData = Table<ItemTableData>.GetProperty(info.tableData.MakeItem);
						_costInfoIcon[idx].spriteName = itemTableData.IconID;
						_label_CostInfo[idx].text = string.Format("{0}/{1}", info.save_point.ToString("N0"), info.tableData.MaxKeep.ToString("N0"));
						
					}
				}
			}
		}
	}
    
    public UILabel txt_cur_resource_btn;
	public UISprite[] _costInfoIcon;
	public UILabel[] _label_CostInfo;
	public UILabel _staticLabel_CostInfo;
	public UILabel _staticLabel_Suppress_Btn;
	public UILabel _staticLabel_Suppress_Mission_Btn;
	public UILabel _staticLabel_Guardian_Btn;
	public UILabel _staticLabel_ItemMake_Btn;
	public UILabel _staticLabel_zodiac_Btn;
	public UILabel _staticLabel_castleDefeceShop_Btn;
	public UILabel _staticLabel_castleMaterialShop_Btn;
    public UILabel _staticLabel_goblinCastle_Btn;
	public UILabel _staticLabel_TownObject_Position_Btn;
	public UILabel _staticLabel_SaveCost_Btn;
	public UILabel _staticLabel_protective;
	public UILabel _label_protective_time;
    public UILabel _label_goblinCastle_count;
    public UILabel _label_goblinCastle_count_battleInfo;

	public GameObject _obj_protective_castle;
	public GameObject _obj_event;
    public GameObject _obj_goblinCastle_btn;
    public GameObject _obj_goblinCastle_btn_battleInfo;

	public void UpdateProtectiveTime()
	{
		if(TownInfo.Instance.TownInfoData.protective_time_seconds > 0)
		{
			// GameUtil.GetTimeString formats the remaining protection seconds.
			_label_protective_time.text = GameUtil.GetTimeString(TownInfo.Instance.TownInfoData.protective_time_seconds);

			if(_obj_protective_castle != null)
			{
				_obj_protective_castle.SetActive(true);
			}
		}

		else
		{
			if(_obj_protective_castle != null)
			{
				_obj_protective_castle.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so the old objects remain in the scene
	/// briefly while the list is already empty.
	/// </summary>
	public void DestroyTownObject()
	{
		for(int i = 0; i < _townObjectList.Count; ++i)
		{
			if(_townObjectList[i] != null)
			{
				Destroy(_townObjectList[i].gameObject);
			}
		}

		_townObjectList.Clear();
	}

	/// <summary>
	/// Swaps the lobby for the placement screen; the top bar and lobby buttons are hidden first.
	/// </summary>
	public void OnPlacementButtonClick()
	{
		TopInfoUI.Instance.Hide();

		TownLobbyUIObjectHide();

		TownObjectPlacementUI.Instance.Show();
	}

	public void UpdatePlacementEffect(int selectedIdx)
	{
		// selectedIdx is zero-based: 0 selects type 1. The chosen type gets the select effect and
		// its slot's arrow is colored; every other building loses the effect.
		for(int i = 0; i < _townObjectList.Count; ++i)
		{
			if(_townObjectList[i]._info.tableData.TownObjectType == (TownObjectTypeEnum)selectedIdx + 1)
			{
				_townObjectList[i].AddSelectEffect();
				TownObjectPlacementUI.Instance.SetArrowColor(_townObjectList[i]._info.town_place_index);
			}
			
			else
			{
				_townObjectList[i].RemoveSelectEffect();
			}
		}
	}

	/// <summary>
	/// Set by OnClickAllSavePoint to ignore repeat clicks. Only PlaySaveAnimation clears it here,
	/// and only when nothing is collectable.
	/// </summary>
	public bool isSaveAction = false;

	/// <summary>
	/// src is a building type value and dest is a place index. The building of type src swaps
	/// position, rotation and place index with the one standing at dest.
	/// </summary>
	public void ChangeTownObjectPlacement(int src, int dest)
	{
		int srcUidx = 0;
		int destUidx = 0;

		// The loop keeps the last match for each index; both start at 0.
		for(int i = 0; i < _townObjectList.Count; ++i)
		{
			if(_townObjectList[i]._info.tableData.TownObjectType == (TownObjectTypeEnum)src)
			{
				srcUidx = i;
			}
			
			if(_townObjectList[i]._info.town_place_index == dest)
			{
				destUidx = i;
			}
		}

		// When both resolve to the same entry, for example the building already sits at dest,
		// nothing moves.
		if(srcUidx == destUidx)
		{
			return;
		}

		Vector3 tempPos = _townObjectList[srcUidx].transform.position;
		Quaternion tempQuat = _townObjectList[srcUidx].transform.rotation;
		int tempId = _townObjectList[srcUidx]._info.town_place_index;

		_townObjectList[srcUidx].gameObject.transform.position = _townObjectList[destUidx].gameObject.transform.position;
		_townObjectList[srcUidx].gameObject.transform.rotation = _townObjectList[destUidx].gameObject.transform.rotation;
		// Place indices change only on the client; SendSaveTownPlacement reports them to the
		// server.
		_townObjectList[srcUidx]._info.town_place_index = dest;
		_townObjectList[srcUidx].PlayAnimation("drop");

		_townObjectList[destUidx].gameObject.transform.position = tempPos;
		_townObjectList[destUidx].gameObject.transform.rotation = tempQuat;
		_townObjectList[destUidx]._info.town_place_index = tempId;
		_townObjectList[destUidx].PlayAnimation("drop");
	}

	public void SendSaveTownPlacement()
	{
		// Sends every building's uid with its current place index in one packet, then shows
		// ConnectUI.
		CPacket sendPacket = new CPacket();
		C2S_TownObjectPlacement tPacket = new C2S_TownObjectPlacement();

		tPacket.objects = new TownObjectPlacement[_townObjectList.Count];

		for(int i = 0; i < _townObjectList.Count; ++i)
		{
			TownObjectPlacement tPlacByte = new TownObjectPlacement();

			tPlacByte.uid = _townObjectList[i]._info.uid;
			tPlacByte.place_index = _townObjectList[i]._info.town_place_index;

			tPacket.objects[i] = tPlacByte;
		}

		sendPacket.AddBsonPacket(tPacket, PacketType.Town_Object_Place);

		ClientSocket.Instance.SendPacket(sendPacket);
		
		ConnectUI.Instance.Show();
	}

	/// <summary>
	/// Linear search by uid, returning null when no building has it.
	/// </summary>
	public TownObject GetTownObjecto(int uid)
	{
		for(int i = 0; i < _townObjectList.Count; ++i)
		{
			if(_townObjectList[i]._info.uid == uid)
			{
				return _townObjectList[i];
			}
		}

		return null;
	}

	private IEnumerator SendTownInfo()
	{
		if(TownPositionInfo.Instance != null && TownPositionInfo.Instance._mainCamera != null)
		{
			// Waits for the camera's intro animation to finish; the camera must carry an Animation
			// component.
			while(TownPositionInfo.Instance._mainCamera.GetComponent<Animation>().isPlaying)
			{
				yield return new WaitForSeconds(0.1f);
			}

			// The full town state is requested once per coroutine start.
			TownInfo.Instance.Send_C2S_TownInfo();
		}

		// Runs until stopped, requesting an object update every 20 seconds.
		while(true)
		{
			yield return new WaitForSeconds(20f);

			TownInfo.Instance.Send_C2S_Town_Object_Update();
		}
	}

	public void OnCreateItemClick()
	{
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kItemCreateUI);
		if(BigSizeEventPopupUI.Instance != null)
			BigSizeEventPopupUI.Instance.Send_C2S_EventCount(BigSizeEventPopupUI.EventOpenType.kItemCreatClick);
		ItemCreateUI.Instance.Show();
	}
	
	public void OnClickAllSavePoint()
	{
		if(isSaveAction)
			return;
		isSaveAction = true;

		// The gold label is refreshed before the collect animations start.
		TopInfoUI.Instance.UpdateGoldLabel();

		PlaySaveAnimation();
	}

	public void PlaySaveAnimation()
	{
		List<int> uidList = new List<int>();

		for(int i = 0; i < TownObjectList.Count; ++i)
		{
			// Only buildings whose save icon is showing are collected. Each plays its "damage"
			// clip when it has an Animation component.
			if(TownObjectList[i]._objectUI != null && TownObjectList[i]._objectUI._saveIconButton != null && TownObjectList[i]._objectUI._saveIconButton.gameObject.activeSelf)
			{
				uidList.Add(TownObjectList[i]._info.uid);

				Animation ani = TownObjectList[i].gameObject.GetComponent<Animation>();

				if(ani)
				{
					TownObjectList[i].PlayAnimation("damage");
				}

				TownObjectList[i]._objectUI.ClickSaveIcon();
			}
		}

		// With nothing to collect, the guard is released at once.
		if(uidList.Count == 0)
		{
			isSaveAction = false;
			return;
		}

		CPacket sendPacket = new CPacket();
		C2S_Town_Object_SavePoint tPacket = new C2S_Town_Object_SavePoint();

		// One request carries every collected uid.
		tPacket.uid = uidList.ToArray();

		sendPacket.AddBsonPacket(tPacket, PacketType.Town_Object_SavePoint);
		
		ClientSocket.Instance.SendPacketWaitRequest(sendPacket);
	}

	public void PlayAnimation(GameObject obj, string aniName)
	{
		StartCoroutine(PlayAni(obj, aniName));
	}

	private IEnumerator PlayAni(GameObject obj, string aniName)
	{
		// The clip plays on the Animation of this lobby's own GameObject. It is polled every 0.01
		// seconds and falls back to "idle" when done.
		Animation ani = gameObject.GetComponent<Animation>();

		if(ani)
		{
			ani.Play(aniName);
			
			while(ani.IsPlaying(aniName))
			{
				yield return new WaitForSeconds(0.01f);
			}

			ani.Play("idle");
		}
	}

	public void OnClickCastleButton()
	{
		TownInfoUI.Instance.Show();
	}

	public void OnClickGuardianButton()
	{
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGuardianInfo);
		GuardianUI.Instance.Show();
		// Opening the guardian screen clears its new mark.
		if(_Guardian_Btn_NewMark.activeSelf){
			_Guardian_Btn_NewMark.SetActive(false);
		}
	}

	public void OnClickConstellation()
	{
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kConstellationUI);
		ConstellationUI.Instance.Show();
	}

	public void OnClickCastleBattle()
	{
		// Below the plunder level only a message naming the required level is shown.
		if(UserInfo.Instance.UserInfoData.accountInfo.level < AccountLevelTable.GetPlunderOpenNeedLevel ())
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("Msg_Plunder_Level_Limit"), AccountLevelTable.GetPlunderOpenNeedLevel ()));
			return;
		}

		// The battle ready screen opens three panels, each skipped when its instance is missing.
		if(CastleBattleUI.Instance != null)
		{
			CastleBattleUI.Instance.Show();
		}

		if(CastleBattleInfoUI.Instance != null)
		{
			CastleBattleInfoUI.Instance.Show();
		}

		if(TownBattleDefenceListUI.Instance != null)
		{
			TownBattleDefenceListUI.Instance.Show();
		}

		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleBattleReadyUI);
	}

	public void OnClickMissionButton()
	{
		if(UserInfo.Instance.UserInfoData.accountInfo.level < AccountLevelTable.GetPlunderOpenNeedLevel ())
		{
			MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("Msg_Plunder_Level_Limit"), AccountLevelTable.GetPlunderOpenNeedLevel ()));
			return;
		}

		// Sending resets _isMissionInfoUpdate, so the coroutine waits for this request's reply and
		// not an older one.
		Send_C2S_Castle_Mission_Info();

		StopCoroutine("CoWaitMissionInfoData");
		StartCoroutine("CoWaitMissionInfoData");
	}

	private IEnumerator CoWaitMissionInfoData()
	{
		while(!_isMissionInfoUpdate)
		{
			// Checked once per frame end until the reply handler sets the flag.
			yield return new WaitForEndOfFrame ();
		}

		// The state changes only after the reply, so Recv_S2C_Castle_Mission_Info does not open
		// the screen itself for this click; this coroutine opens it.
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleMissionUI);

		if(CastleMissionUI.Instance != null)
		{
			CastleMissionUI.Instance.Show();
		}
	}

	public void OnClickCastleDefenseShopButton()
	{
		ShopUI.Instance.OnClickCastleDefenceButton();
	}

	public void OnClickCastleMaterialShopButton()
	{
		ShopUI.Instance.OnClickCastleMaterialButton();
	}

	public void Send_C2S_Castle_Mission_Info()
	{
		_isMissionInfoUpdate = false;
		CPacket packet = new CPacket();

		C2S_Castle_Mission_Info data = new C2S_Castle_Mission_Info();
		packet.AddBsonPacket(data, PacketType.Castle_Mission_Info);

		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	public void Recv_S2C_Castle_Mission_Info(CPacket packet)
	{
		if(packet != null)
		{
			_my_castle_mission_info = packet.GetBsonPacket<S2C_Castle_Mission_Info>();

			if(_my_castle_mission_info != null)
			{
				// When the mission screen is already the top state, the new data is shown right
				// away.
				if(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleMissionUI)
				{
					CastleMissionUI.Instance.Show();
				}
			}

			// Set for any non-null packet, even when deserialization returns null, so a waiting
			// CoWaitMissionInfoData still proceeds.
			_isMissionInfoUpdate = true;
		}
	}

	public void OnClickCastleLock()
	{
		if(_obj_plunder_notice != null)
		{
			StartCoroutine("CoWaitSetRemoveLockIcon", _obj_plunder_notice);
		}
	}

	public void OnClickMissionLock()
	{
		if(_obj_mission_notice != null)
		{
			StartCoroutine("CoWaitSetRemoveLockIcon", _obj_mission_notice);
		}
	}

	/// <summary>
	/// Shows the notice for two seconds, then hides it.
	/// </summary>
	private IEnumerator CoWaitSetRemoveLockIcon(GameObject icon)
	{
		icon.gameObject.SetActive(true);
		yield return new WaitForSeconds(2f);
		icon.gameObject.SetActive(false);
	}

    /// <summary>
    /// Set by a successful occurrence reply. The next goblin info reply clears it and uses
    /// _occurGoblinInfo to pick the popup.
    /// </summary>
    private bool                _isOccurrenceGoblinCastle           = false;
    private GoblinInfo[]        _occurGoblinInfo                    = null;

    public void Send_C2S_Goblin_Occurrence()
    {
        CPacket packet = new CPacket();
        
        C2S_Goblin_Occurrence data = new C2S_Goblin_Occurrence();
        packet.AddBsonPacket(data, PacketType.Goblin_Occurrence);
        
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }

    public void Recv_S2C_Goblin_Occurrence(CPacket packet)
    {
        S2C_Goblin_Occurrence _packetData = packet.GetBsonPacket<S2C_Goblin_Occurrence>();

        if(_packetData != null)
        {
            switch(_packetData.result)
            {
                // Result 0 stores the new goblin entries, 1 changes nothing, and any other code
                // shows "Error" with the number.
                case 0:
                    _isOccurrenceGoblinCastle = true;
                    _occurGoblinInfo = _packetData.goblin_info;
                    break;

                case 1:
                    break;

                default:
                    MessageBoxUI.Instance.PushMessageBox(string.Format("Error {0}", _packetData.result));
                    break;
            }
        }

        else
        {
            MessageBoxUI.Instance.PushMessageBox("NULL");
        }
    }

    /// <summary>
    /// Returns true and requests the goblin list only when an occurrence reply stored entries. The
    /// popup then opens from Recv_S2C_Goblin_Info.
    /// </summary>
    public bool OccurrenceGoblinCastle()
    {
        if(!_isOccurrenceGoblinCastle)
        {
            return false;
        }

        if(_occurGoblinInfo != null)
        {
            Send_C2S_Goblin_Info();
            return true;
        }

        return false;
    }

    public void Send_C2S_Goblin_Info()
    {
        CPacket packet = new CPacket();
        
        C2S_Goblin_Info data = new C2S_Goblin_Info();
        packet.AddBsonPacket(data, PacketType.Goblin_Info);
        
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }
    
    private void Recv_S2C_Goblin_Info(CPacket packet)
    {
        if(packet != null)
        {
            _goblin_info_packetData = packet.GetBsonPacket<S2C_Goblin_Info>();

            // The lobby is activated first because Unity cannot start coroutines on an inactive
            // GameObject, and GoblinCastleIsOpen may start TimeCheck.
            if(!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            if(_goblin_info_packetData != null)
            {
                // A null or empty list hides both goblin buttons.
                if(_goblin_info_packetData.goblin_info != null)
                {
                    if(_goblin_info_packetData.goblin_info.Length > 0)
                    {
                        GoblinCastleIsOpen(true);
                    }

                    else
                    {
                        GoblinCastleIsOpen(false);
                    }
                }

                else
                {
                    GoblinCastleIsOpen(false);
                }
            }

            // Any goblin info reply consumes a pending occurrence, including the one Show
            // requests.
            if(_isOccurrenceGoblinCastle)
            {
                _isOccurrenceGoblinCastle = false;

                for(int i = 0; i < _goblin_info_packetData.goblin_info.Length; i++)
                {
                    // The popup opens for the list index whose seq and plunder_schedule_id match
                    // the first stored occurrence entry, so _occurGoblinInfo needs at least one
                    // entry.
                    if((_goblin_info_packetData.goblin_info[i].seq == _occurGoblinInfo[0].seq) && (_goblin_info_packetData.goblin_info[i].plunder_schedule_id == _occurGoblinInfo[0].plunder_schedule_id))
                    {
                        GoblinCastleOccurrence.Instance.Show(i, TownBattleUI.Instance.IsOneMore);
                    }
                }
            }

            // An open list screen is refreshed when entries remain and hidden otherwise. A closed
            // one is also told to hide.
            if(GoblinCastleListUI.Instance.gameObject.activeSelf && _goblin_info_packetData != null && _goblin_info_packetData.goblin_info != null && _goblin_info_packetData.goblin_info.Length > 0)
            {
                GoblinCastleListUI.Instance.Show();
            }

            else
            {
                GoblinCastleListUI.Instance.Hide();
            }
        }
    }

    private void GoblinCastleIsOpen(bool is_open)
    {
        if(is_open)
        {
            // Both goblin buttons show the entry count; three entries read "3". TimeCheck restarts
            // to count their end times.
            _obj_goblinCastle_btn.SetActive(true);
            _obj_goblinCastle_btn_battleInfo.SetActive(true);

            _label_goblinCastle_count.text = _goblin_info_packetData.goblin_info.Length.ToString();
            _label_goblinCastle_count_battleInfo.text = _goblin_info_packetData.goblin_info.Length.ToString();
            
            StopCoroutine("TimeCheck");
            StartCoroutine("TimeCheck");
        }

        else
        {
            _obj_goblinCastle_btn.SetActive(false);
            _obj_goblinCastle_btn_battleInfo.SetActive(false);
        }
    }

    public void OnClickGoblinCastle()
    {
        // From the PvP screen outside the castle lobby, the castle_lobby scene loads straight into
        // the goblin list. Otherwise the list opens in place.
        if(PvpModeUI.Instance.IsPvpModeUI && LoadingUI.Instance.State != LoadingUI.LoadingUIState.kCastleLobby)
        {
            LoadingUI.Instance.LoadSecene("castle_lobby", LoadingUI.LoadingUIState.kGoblinCastleList);
            PvpModeUI.Instance.IsPvpModeUI = false;
        }

        else
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGoblinCastleListUI);
            GoblinCastleListUI.Instance.Show();
        }

        if(CastleBattleInfoUI.Instance && CastleBattleInfoUI.Instance.gameObject.activeSelf)
        {
            CastleBattleInfoUI.Instance.Hide();
        }
    }

    /// <summary>
    /// Once a second, each positive end_time drops by 1. The first entry found at 0 requests fresh
    /// goblin info and ends the coroutine; entries after it are not lowered in that pass.
    /// </summary>
    private IEnumerator TimeCheck()
    {
        while(true)
        {
            if(_goblin_info_packetData.goblin_info != null)
            {
                for(int i = 0; i < _goblin_info_packetData.goblin_info.Length; i++)
                {
                    // For end times [2, 0, 5], the first pass lowers 2 to 1, then meets 0, sends
                    // the request and stops, leaving 5 unchanged.
                    if(_goblin_info_packetData.goblin_info[i].end_time > 0)
                    {
                        _goblin_info_packetData.goblin_info[i].end_time--;
                    }

                    else
                    {
                        Send_C2S_Goblin_Info();
                        yield break;
                    }
                }
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
