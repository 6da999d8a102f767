/*
 * Shows the detail panel for one town building, with its stats, stored and produced resources,
 * upgrade state, defending heroes and a 3D model. `Show` sets `_info`, switches the top bar to the
 * town-object state and calls `UpdateUI`, which rebuilds every widget from `_info` and then calls
 * `UpdateUpgradeTime`, `UpdatePlaceHero` and `UpdateTownCostInfo`. Upgrade, instant-finish, cancel
 * and collect actions send packets through `ClientSocket` and show `ConnectUI` while the reply is
 * pending. Next/Prev cycle through building types and re-enter `Show`, and the hero-placement
 * button first refreshes three inventories in order before opening the defence team screen.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class TownObjectInfoUI : MonoBehaviour  {
	#region Variables..
	/// <summary>
	/// Set by the first instance to wake. Any later copy leaves it unchanged.
	/// </summary>
	public static TownObjectInfoUI		Instance;
	public GameObject					_uiObj = null;//basic UI object.

	/// <summary>
	/// The building being displayed. Every update method reads it, so it must be set before
	/// `UpdateUI` or `UpdateTopInfo` run.
	/// </summary>
	public TownObjectInfo 				_info;
	private ItemTableData				_makeItemData;
	/// <summary>
	/// The instantiated model under `_townObjectModelDummy`. It is destroyed and replaced whenever
	/// the table ID changes.
	/// </summary>
	private GameObject					_townObjectModel;

	// Skin ///////////////////////////////////////////////////////////////////////////////
	public UILabel						_txtHeroManage;
	public UILabel						_txtObjDefense;
	public UILabel						_txtObjHP;
	public UILabel						_label_upgrade_conition;
	public UILabel						_txtBtnUpgradeImmediate;
	public UILabel						_txtBtnUpgrading;
	public UILabel						_staticlabel_NowMakeCount;
	public UILabel						_label_NowMakeCount;
	public UILabel						_staticlabel_upgrade;
	public UILabel						_label_TownObjectName;
	public UILabel						_staticLabel_MakeTime;
	public UILabel						_staticLabel_SaveItem;
	public UILabel						_txt_have_resource;
	public UILabel						_txt_defenceTeam_info;

	public UILabel 						_label_MakeTime;
	public UILabel 						_label_SaveCount;
	public UILabel 						_label_Defence;
	public UILabel 						_label_HP;
	public UILabel 						_label_tooltip;

	public UISprite 					_fiiledSprite_SavePoint;

	public UISprite 					_sprite_MakeMaterielItem;
	public UISprite						_sprite_title_icon;

	public GameObject					_obj_upgradeBtn_block;

	public GameObject 					_townObjectModelDummy;

	public UIButton						_immediateButton;
	public UIButton						_upgradeButton;

	
	public UILabel						_staticLabel_Upgrading;
	public UILabel						_label_UpgradingTime;
	public UISlider						_slider_remain_upgradeTime;


	[System.Serializable]
	public class DefenceTeamHeroSlot
	{
		public UISprite 	sprite_heroIcon;
		public GameObject[] obj_heroStars;
	}

	/// <summary>
	/// Slot widgets filled by `UpdatePlaceHero`, indexed in the same order as the hero uid array
	/// for the building's placement type.
	/// </summary>
	public DefenceTeamHeroSlot[]		_resourceTownHeroSlot;
	public DefenceTeamHeroSlot[]		_castleTownHeroSlot;
	public GameObject					_obj_resourceTownTeam;
	public GameObject					_obj_castleTownTeam;



	/// <summary>
	/// Per-building-type resource widgets, indexed by the type's enum value minus one in
	/// `UpdateTownCostInfo`.
	/// </summary>
	public UISprite[]					_costInfoIcon;
	public UILabel[]					_label_CostInfo;
	public UILabel[]					_label_CostMaxInfo;


	/// <summary>
	/// Table ID of the model currently loaded. It lets `UpdateUI` skip reloading the model when
	/// only counters change.
	/// </summary>
	private int 						_lastUpdateTableID;

	private bool 						_isFirstShow = true;
	private List<int>					_levelList = new List<int>();
	#endregion

	#region Unity Event function
	/// <summary>
	/// The panel starts hidden. `Start` therefore first runs when `Show` activates it, which is
	/// when `_uiObj` is switched on.
	/// </summary>
	void Awake () {
		if (Instance == null)
		{
			Instance = this;
		}
		gameObject.SetActive(false);
	}

	void Start () {
		_uiObj.SetActive(true);
	}
	#endregion

	#region Custom Functions
	private void Localization(){
		_txtHeroManage.text				= InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage");
		_txtObjDefense.text				= InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Before_Defence");
		_txtObjHP.text					= InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Before_HP");
		_txtBtnUpgradeImmediate.text	= InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgradeImmediate");
		_txtBtnUpgrading.text			= InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrading");
		
		_staticlabel_NowMakeCount.text	= InGameMessageTable.GetPropertyFromLanguage("TownObjectInfo_NowMakeCount");
		_staticlabel_upgrade.text		= InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrade");
		
		_txt_have_resource.text			= InGameMessageTable.GetPropertyFromLanguage("TownobjectInfo_haveResource");
		_txt_defenceTeam_info.text		= InGameMessageTable.GetPropertyFromLanguage("TownobjectInfo_DefenceTeamInfo");
	}

	// Close
	public void Hide()
	{
		// Restores the castle lobby: hides the gate panel, returns the top bar to lobby state and
		// re-shows the lobby objects before hiding this panel.
		TownGateInfoUI.Instance.gameObject.SetActive(false);
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
		CastleLobbyUI.Instance.TownLobbyUIObjectShow();
		CastleLobbyUI.Instance.TownSceneLoadComplete();

		gameObject.SetActive(false);
	}

	public void Show(TownObjectInfo info)
	{
		// Localized static labels are written once, on the first `Show` only.
		if(_isFirstShow)
		{
			Localization();
			
			_isFirstShow = false;
		}

		gameObject.SetActive(true);

		_info = info;

		// The state must change before `UpdateTopInfo`, which only sets the title while the top
		// bar is in `kTownObjectInfo`.
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownObjectInfo);
		UpdateTopInfo();

		UpdateUI();
	}

	public void UpdateTopInfo(){

		if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kTownObjectInfo){
			TopInfoUI.Instance.SetTitleLabel(_info.tableData.name);
		}
	}

	/// <summary>
	/// Refreshes the panel for new building data without touching the top bar's state or title.
	/// </summary>
	public void UpdateInfo(TownObjectInfo info)
	{
		{
			_info = info;
			
			UpdateUI();
		}
	}

	public void UpdateUpgradeTime()
	{
		// Elapsed fraction of the upgrade. For example, `UpTime` 36000 gives 360 seconds; with 90
		// seconds left the value is (360-90)/360 = 0.75.
		if(_info.build_end_time_seconds > 0){
			_label_UpgradingTime.text = GameUtil.GetTimeString(_info.build_end_time_seconds);
			_slider_remain_upgradeTime.value = (float)(_info.tableData.UpTime/100 - _info.build_end_time_seconds ) / (float)(_info.tableData.UpTime/100);
		}

		_label_UpgradingTime.gameObject.SetActive( _info.build_end_time_seconds > 0);
		_slider_remain_upgradeTime.gameObject.SetActive( _info.build_end_time_seconds > 0);
	}
	
	public void UpdateUI ()
	{
		// With no info or table data the panel is left as it was.
		if(_info != null && _info.tableData != null)
		{
			// A positive end time means an upgrade is running. The instant-finish button replaces
			// the upgrade button, and the condition label stays hidden.
			if(_info.build_end_time_seconds > 0)
			{
				_staticLabel_Upgrading.gameObject.SetActive(true);
				_label_UpgradingTime.gameObject.SetActive(true);
				_immediateButton.gameObject.SetActive(true);
				_upgradeButton.gameObject.SetActive(false);
				_label_upgrade_conition.gameObject.SetActive(false);
			}
			else
			{
				_staticLabel_Upgrading.gameObject.SetActive(false);
				_label_UpgradingTime.gameObject.SetActive(false);
				_immediateButton.gameObject.SetActive(false);
				_upgradeButton.gameObject.SetActive(true);
				_label_upgrade_conition.gameObject.SetActive(false);

				
				// A `HighRankID` of 0 means there is no next level. The block overlay covers the
				// upgrade button and the final-level message is shown.
				if ( _info.tableData.HighRankID != 0 )
				{
					_obj_upgradeBtn_block.SetActive(false);
					
				}
				else
				{
					_obj_upgradeBtn_block.SetActive(true);
					_label_upgrade_conition.gameObject.SetActive(true);
					_label_upgrade_conition.text = InGameMessageTable.GetPropertyFromLanguage("TownObjectInfoUI_FinalLevel");
				}

				// 방어용 건물일때 공성전 단계별 업그레이드 제한.
				if (!_obj_upgradeBtn_block.gameObject.activeSelf){
					// Non-castle buildings may only be upgraded while the saved castle level is
					// above their grade. For example, castle level 3 with a grade 3 building greys
					// out and disables the button and asks for level 4. The same test guards
					// `Upgrade`.
					if (CastleLobbyUI.Instance.SaveCastleLeve > _info.tableData.Grade || _info.tableData.TownObjectType == TownObjectTypeEnum.kCastle){
						_upgradeButton.GetComponent<UISprite>().color = Color.white;
						_upgradeButton.GetComponent<BoxCollider>().enabled = true;
					}
					else
					{
						_label_upgrade_conition.gameObject.SetActive(true);

						_upgradeButton.GetComponent<UISprite>().color = Color.gray;
						_upgradeButton.GetComponent<BoxCollider>().enabled = false;
						_label_upgrade_conition.gameObject.SetActive(true);
						_label_upgrade_conition.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("txt_town_object_need_upgrade"),CastleLobbyUI.Instance.SaveCastleLeve +1 );
					}
				}
			}

			_label_tooltip.text = _info.tableData.Tooltip;
			_sprite_title_icon.spriteName = _info.tableData.TitleIcon;


			_label_SaveCount.text		= string.Format("{0}/{1}",_info.save_point,_info.tableData.MaxKeep);
			_fiiledSprite_SavePoint.fillAmount	= (float)_info.save_point / (float)_info.tableData.MaxKeep;

			// Multipliers start at 1 and take guild buffs only when the user is in a guild with
			// buff data. Each `persent` is in units of 1/10000, so 500 adds 0.05: defence 200
			// becomes `CeilToInt(210)` = 210. Production buffs subtract, shortening the cycle.
			float defenceRate = 1;
			float hpRate = 1;
			float cycleRate = 1;

			if (!string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) &&
			    UserInfo.Instance.Guild_Skill != null &&
			    UserInfo.Instance.Guild_Skill.guildBuff != null) {
				for( int i = 0; i < UserInfo.Instance.Guild_Skill.guildBuff.Length; ++i)
				{
					if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_DEFENCE_RATE)
					{ defenceRate += (float)UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000f; }
					if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_MAXHP_RATE)
					{ hpRate += (float)UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000f; }
					if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_PRODUCTION_RATE)
					{ cycleRate -= (float)UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000f; }
				}
			}

			_label_Defence.text			= string.Format("{0}", Mathf.CeilToInt( _info.tableData.Defense * defenceRate));
			_label_HP.text				= string.Format("{0}", Mathf.CeilToInt( _info.tableData.HP  * hpRate));
			
			_label_TownObjectName.text	= string.Format("LV.{0} {1}",_info.tableData.Grade,_info.tableData.Name);

			// The produced item decides the icon and production labels. If the lookup finds
			// nothing, these labels keep their previous values.
			_makeItemData				= Table<ItemTableData>.GetProperty(_info.tableData.MakeItem);

			if( _makeItemData != null )
			{
				_sprite_MakeMaterielItem.spriteName = _makeItemData.IconID;

				_staticLabel_MakeTime.text	= string.Format(InGameMessageTable.GetPropertyFromLanguage("_staticLabel_MakeTime") ,GetTownObjectTypeString(_info.tableData.TownObjectType));
				_staticLabel_SaveItem.text	= string.Format(InGameMessageTable.GetPropertyFromLanguage("_staticLabel_SaveItem"), GetTownObjectTypeString(_info.tableData.TownObjectType));

				// `MakeCycle` is divided by 100 to get seconds, then scaled. For example,
				// `MakeCycle` 6000 with a 0.1 production buff shows ceil(60*0.9) = 54 seconds.
				_label_MakeTime.text		= string.Format("{0} / {1}{2}",_info.tableData.MakeCount,Mathf.CeilToInt(_info.tableData.MakeCycle/100f *cycleRate),InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));
				_label_NowMakeCount.text	= string.Format("{0} / {1}",_info.current_make_point,_info.tableData.MakeKeep);
			}

			// Loads the model from `Resources/Arts/Town/Objects/` plus `DataCode`. It is parented
			// under the dummy, scaled uniformly by `UIScale`, and moved with all children to the
			// Character layer before idle plays.
			if(_lastUpdateTableID != _info.tableData.ID)
			{
				string modelPath			= string.Format("{0}{1}","Resources/Arts/Town/Objects/",_info.tableData.DataCode);

				if(_townObjectModel != null)	Destroy(_townObjectModel);

				_townObjectModel			= ResourceManager.Instance.RetrieveObject<GameObject>(modelPath);
				_townObjectModel			= NGUITools.AddChild(_townObjectModelDummy,_townObjectModel);

				_townObjectModel.transform.localScale = new Vector3(_info.tableData.UIScale,_info.tableData.UIScale,_info.tableData.UIScale);				

				UICharacter uiTownObjectModel = _townObjectModel.AddComponent<UICharacter>();
				uiTownObjectModel.gameObject.layer = LayerMask.NameToLayer("Character");
				NGUITools.SetChildLayer(uiTownObjectModel.transform, LayerMask.NameToLayer("Character"));
				uiTownObjectModel.SetParticleScale(_info.tableData.UIScale);
				uiTownObjectModel.animation.Play("idle");

				_lastUpdateTableID		= _info.tableData.ID;
			}

			// These three run on every refresh, including when the model was not reloaded.
			UpdateUpgradeTime();

			UpdatePlaceHero();

			UpdateTownCostInfo();
		}

	}

	/// <summary>
	/// Sends a collect request for this building only when it has produced something. At zero
	/// nothing is sent.
	/// </summary>
	public void SavePoint()
	{
		if(_info.current_make_point > 0){
			CPacket msg = new CPacket();
			C2S_Town_Object_SavePoint data = new C2S_Town_Object_SavePoint();
			data.uid	= new int[]{_info.uid};
			msg.AddBsonPacket(data,PacketType.Town_Object_SavePoint);
			
			ClientSocket.Instance.SendPacketWaitRequest(msg);
			
			ConnectUI.Instance.Show();
		}
	}

	public void Protuction()
	{


	}


	/// <summary>
	/// Repeats the castle-level check from `UpdateUI`, so a click that reaches here while the
	/// requirement is unmet opens nothing.
	/// </summary>
	public void Upgrade()
	{
		// 방어용 건물일때 공성전 단계별 업그레이드 제한.
		if (CastleLobbyUI.Instance.SaveCastleLeve <= _info.tableData.Grade && _info.tableData.TownObjectType != TownObjectTypeEnum.kCastle)
			return;

		TownObjectUpgradeUI.Instance.Show(_info);
	}

	public void UpgradeImmediateClick()
	{
		int totalCash	= 0;
		// Cost scales with the share of upgrade time left. For example, 180 of 360 seconds left
		// with `UpJewelCount` 10 gives ceil(0.5*10) = 5.
		totalCash = (int)Math.Ceiling(_info.build_end_time_seconds / (_info.tableData.UpTime/100f)*_info.tableData.UpJewelCount);
		// Names `SendUpgradeImmediate` as the handler on this object for the confirm button of the
		// message box.
		MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("TownObjectImmediateInfo"),totalCash),gameObject,"SendUpgradeImmediate",InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Immediate"));
	}

	private void SendUpgradeImmediate()
	{
		CPacket 							msg = new CPacket();
		C2S_ImmediateUpgradeTownObject		data = new C2S_ImmediateUpgradeTownObject();
		data.uid						= _info.uid;
		msg.AddBsonPacket(data,PacketType.Town_Object_Upgrade_Cash);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
		ConnectUI.Instance.Show();
	}

	public void UpgradeCancelClick()
	{
		MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("TownObjectUpgradeCancelInfo")),gameObject,"SendUpgradeCancel",InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
	}

	private void SendUpgradeCancel()
	{
		CPacket 							msg = new CPacket();
		C2S_TownObjectUpgradeCancel 		data = new C2S_TownObjectUpgradeCancel();
		data.uid						= _info.uid;
		msg.AddBsonPacket(data,PacketType.Town_Object_Upgrade_Cancel);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
		ConnectUI.Instance.Show();
	}

	public void OnClickPetPlace()
	{
		// Stopping by name first means repeated clicks restart the wait instead of running several
		// copies.
		StopCoroutine("WaitTeamManagementData");
		
		StartCoroutine("WaitTeamManagementData", _info.uid);
	}


	
	private IEnumerator WaitTeamManagementData(int heroUid)
	{
		// Requests hero, equipment and item inventories one after another, polling each `IsUpdate`
		// flag every 0.1 seconds. If any inventory instance is missing, the refresh is skipped and
		// the team screen opens at once.
		if(HeroInven.Instance != null && EquipInven.Instance != null && ItemInven.Instance != null)
		{
			HeroInven.Instance.Send_C2S_Hero_Inven();
			while(HeroInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}
			
			
			EquipInven.Instance.Send_C2S_Equip_Inven();
			while(EquipInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}
			
			ItemInven.Instance.Send_C2S_Item_Inven();
			while(ItemInven.Instance.IsUpdate == false)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}

		TownGateInfoUI.Instance.gameObject.SetActive(false);
		gameObject.SetActive(false);

		
		// Castles open the castle defence team, and every other type opens the material team.
		if(_info.tableData.TownObjectType == TownObjectTypeEnum.kCastle)
		{
			CastleDefenceTeamManageUI.Instance.Show(CastleDefenceTeamManageUI.DefenceTeamState.CastleTeam, TeamFormationShowType.Normal);
		}
		else
		{
			CastleDefenceTeamManageUI.Instance.Show(CastleDefenceTeamManageUI.DefenceTeamState.MaterialTeam, TeamFormationShowType.Normal);
		}				

	}

	private void UpdatePlaceHero()
	{
		// The building's placement type decides which slot group is visible and which hero uids
		// are read.
		HeroInven.PlacementEnum curPlacementEnum = HeroInven.Instance.GetTypeFromBuildingUid(_info.uid);

		HeroInfo placeHeroInfo;

		if(curPlacementEnum != HeroInven.PlacementEnum.kCastle)
		{
			_obj_castleTownTeam.SetActive(false);
			_obj_resourceTownTeam.SetActive(true);

			int[] placeheroUids = HeroInven.Instance.GetPlaceHerosFromType(curPlacementEnum);

			for(int i = 0; i < placeheroUids.Length; i ++)
			{
				// A uid of 0 or less clears the slot's icon and stars. If the hero lookup returns
				// null, the slot is left unchanged.
				if(placeheroUids[i] > 0)
				{
					placeHeroInfo = HeroInven.Instance.GetHeroInfo(placeheroUids[i]);
					
					if(placeHeroInfo != null)
					{
						_resourceTownHeroSlot[i].sprite_heroIcon.spriteName = placeHeroInfo.tableData.IconID;
						for(int j = 0; j < _resourceTownHeroSlot[i].obj_heroStars.Length; j ++)
						{
							// Stars light up for indices below the hero grade. For example, grade
							// 3 with five star objects turns on the first three.
							_resourceTownHeroSlot[i].obj_heroStars[j].SetActive(placeHeroInfo.tableData.Grade > j);
						}
					}
				}
				else
				{
					_resourceTownHeroSlot[i].sprite_heroIcon.spriteName =string.Empty;
					for(int j = 0; j < _resourceTownHeroSlot[i].obj_heroStars.Length; j ++)
					{
						_resourceTownHeroSlot[i].obj_heroStars[j].SetActive(false);
					}
				}
			}
		}
		else
		{
			_obj_castleTownTeam.SetActive(true);
			_obj_resourceTownTeam.SetActive(false);
			int[] placeheroUids = HeroInven.Instance.GetPlaceHerosFromType(curPlacementEnum);
			
			for(int i = 0; i < placeheroUids.Length; i ++)
			{
				if(placeheroUids[i] > 0)
				{
					placeHeroInfo = HeroInven.Instance.GetHeroInfo(placeheroUids[i]);
					
					if(placeHeroInfo != null)
					{
						_castleTownHeroSlot[i].sprite_heroIcon.spriteName = placeHeroInfo.tableData.IconID;
						for(int j = 0; j < _castleTownHeroSlot[i].obj_heroStars.Length; j ++)
						{
							_castleTownHeroSlot[i].obj_heroStars[j].SetActive(placeHeroInfo.tableData.Grade > j);
						}
					}
				}
				else
				{
					_castleTownHeroSlot[i].sprite_heroIcon.spriteName = string.Empty;
					for(int j = 0; j < _castleTownHeroSlot[i].obj_heroStars.Length; j ++)
					{
						_castleTownHeroSlot[i].obj_heroStars[j].SetActive(false);
					}
				}
			}
		}

	}
	#endregion


	#region static functions

	/// <summary>
	/// Maps a make-item type to its localized name. Unlisted values give an empty string.
	/// </summary>
	public static string GetMakeTypeString(MakeItemTypeEnum makeType)
	{
		string result = string.Empty;
		switch(makeType)
		{
		case MakeItemTypeEnum.kAccessory:
			result = InGameMessageTable.GetPropertyFromLanguage("MakeType_kAccessory");
			break;
		case MakeItemTypeEnum.kArmor:
			result = InGameMessageTable.GetPropertyFromLanguage("MakeType_kArmor");
			break;
		case MakeItemTypeEnum.kAttribute:
			result = InGameMessageTable.GetPropertyFromLanguage("MakeType_kAttribute");
			break;
		case MakeItemTypeEnum.kBuff:
			result = InGameMessageTable.GetPropertyFromLanguage("MakeType_kBuff");
			break;
		case MakeItemTypeEnum.kWeapon:
			result = InGameMessageTable.GetPropertyFromLanguage("MakeType_kWeapon");
			break;
		}

		return result;
	}

	/// <summary>
	/// Only the five resource types have names here. Any other value, `kCastle` included, gives an
	/// empty string in the production labels.
	/// </summary>
	public static string GetTownObjectTypeString(TownObjectTypeEnum objType)
	{
		string result = string.Empty;
		switch(objType)
		{
		case TownObjectTypeEnum.kTree:
			result = InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kTree");
			break;
		case TownObjectTypeEnum.kSkin:
			result = InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kSkin");
			break;
		case TownObjectTypeEnum.kMine:
			result = InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kMine");
			break;
		case TownObjectTypeEnum.kMagic:
			result = InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kMagic");
			break;
		case TownObjectTypeEnum.kForge:
			result = InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kForge");
			break;
		}

		return result;
	}

	public void OnNextButtonClick()
	{
		TownObjectTypeEnum objType = _info.tableData.TownObjectType;

		// Steps to the next enum value, wrapping from `kMax` back to `kTree`. If no building of
		// that type exists, the panel stays as it is.
		objType += 1;

		if(objType == TownObjectTypeEnum.kMax)
		{
			objType = TownObjectTypeEnum.kTree;
		}


		TownObjectInfo info = TownInfo.Instance.GetTownObjectFromType(objType);

		if(info != null)
		{
			Show(info);
		}
	}

	public void OnPrevButtonClick()
	{
		TownObjectTypeEnum objType = _info.tableData.TownObjectType;
		objType -= 1;
		
		// Stepping below `kTree` wraps to `kCastle`.
		if(objType < TownObjectTypeEnum.kTree)
		{
			objType = TownObjectTypeEnum.kCastle;
		}

		TownObjectInfo info = TownInfo.Instance.GetTownObjectFromType(objType);
		
		if(info != null)
		{
			Show(info);
		}
	}

	public void OnCloseButtonClick()
	{
		if(TopInfoUI.Instance != null)
		{
			TopInfoUI.Instance.OnBackButtonClick();
		}
	}

	public void DummyObjSetActive( bool isbool )
	{
		_townObjectModelDummy.SetActive( isbool );	
	}

	#endregion


	/// <summary>
	/// UI 갱신.
	/// </summary>
	public void UpdateTownCostInfo(){
		// Runs without a town instance present only up to this return.
		if (TownInfo.Instance == null)
			return;


		// Walks the resource types `kTree` through `kForge`, skipping types with no building. Each
		// row shows the item icon, then the stored amount and maximum in `N0` thousands format.
		for (int type = (int)TownObjectTypeEnum.kTree; type <= (int)TownObjectTypeEnum.kForge; type++) {
			TownObjectInfo info = TownInfo.Instance.GetTownObjectFromType( (TownObjectTypeEnum)type );
			if (info == null)
				continue;

			int index = (int)info.tableData.TownObjectType -1;

			if ( _costInfoIcon == null || _label_CostInfo == null || _label_CostMaxInfo == null)
				return;

			ItemTableData makeItemData				= Table<ItemTableData>.GetProperty(info.tableData.MakeItem);
			_costInfoIcon[index].spriteName 		= makeItemData.IconID;
			_label_CostInfo[index].text 			= info.save_point.ToString("N0");
			_label_CostMaxInfo[index].text			= string.Format("/{0}" ,info.tableData.MaxKeep.ToString("N0"));
		}
	}
}
