/*
 * Shows one town building's details: upgrade state, stored and produced amounts, defence and HP
 * scaled by guild buffs, upgrade cost, a 3D model and the heroes placed at it. Show hides the
 * sibling info panels and lobby objects, localizes static labels once, stores the TownObjectInfo
 * in _info and then refreshes the top bar, the stats and the hero slots. UpdateInfo swaps _info
 * and refreshes only the stats. The refresh and send methods all read _info, so they expect it to
 * be set first, as Show and UpdateInfo do. Buttons open the upgrade panel, raise confirmation
 * boxes that call back by method name, or send packets through ClientSocket.
 */
using UnityEngine;
using System.Collections;

public class TownCastleInfoUI : MonoBehaviour {
	/// <summary>
	/// Only the first instance to wake claims Instance, and later instances leave it as it is.
	/// </summary>
	public static TownCastleInfoUI Instance;
	public GameObject				_uiObj;
	public TownObjectInfo			_info;
	private GameObject				_townObjectModel;
	public UILabel					_label_TownObjectName;
	public UILabel 					_staticLabel_MakeTime;
	public UILabel 					_staticLabel_SaveItem;
	public UILabel 					_label_MakeTime;
	public UILabel 					_label_SaveCount;
	public UILabel 					_label_Defence;
	public UILabel 					_label_HP;
	/// <summary>
	/// Parent of the instantiated building model, so toggling it shows or hides the model.
	/// </summary>
	public GameObject				_townObjectModelDummy;
	
	public UIButton					_immediateButton;
	public UIButton					_upgradeButton;
	public UIButton					_upgradeCancelButton;
	
	public UILabel					_staticLabel_UpgradeBtn;
	public UILabel					_staticLabel_immedate;
	public UILabel					_staticLabel_UpCancle;
	public UILabel					_staticLabel_Upgrading;
	public UILabel					_label_UpgradingTime;
	public UILabel					_label_MakeListTitle;
	public UILabel					_label_Tooltip;

	public UILabel[]				_staticLabel_CastleObjectInfo_Tip;
	
	/// <summary>
	/// Hero slot icons, filled in placement order; _heroStar_1 and _heroStar_2 are the star rows
	/// for slots 0 and 1, and _heroStar_3 serves every later slot.
	/// </summary>
	public UISprite[]				_spritePlaceHeros;
	public UISprite[]				_heroStar_1;
	public UISprite[]				_heroStar_2;
	public UISprite[]				_heroStar_3;
	
	public UILabel					_txtPlaceHero;
	public UILabel					_txtHeroManage;
	
	public UILabel					_txtObjDefense;
	public UILabel					_txtObjHP;
	
	/// <summary>
	/// Fill ratio shows save_point against MaxKeep.
	/// </summary>
	public UISprite					_fiiledSprite_SavePoint;
	
	
	public UILabel                  _staticlabel_ObjectInfoTitle;
	public UILabel					_staticlabel_NowMakeCount;
	public UILabel					_label_NowMakeCount;

	
	
	// 업그레이드 비용
	public UILabel					_staticlabel_upgrade;
	public UILabel					_label_upgrade_cost;
	public UISprite					_upgrade_cost_sprite;
	
	// 업그레이드 재료 세이브 포인트
	public GameObject				_upMateralSaveObj;
	public UISprite					_saveMaterialIcon;
	public UILabel					_staticLabel_SaveMaterial;
	public UILabel					_label_SaveMaterial;
	
 	/// <summary>
 	/// Table ID of the model now on screen. It starts at 0, so a building whose table ID is 0 loads
 	/// no model on its first showing.
 	/// </summary>
 	private int						_lastUpdateTableID;
	/// <summary>
	/// Makes Localization run only on the first Show.
	/// </summary>
	private bool					_isFirstShow = true;
	
	void Awake()
	{
		if(Instance == null)
			Instance = this;
		
		// The panel starts hidden and only appears through Show.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Start runs once, the first time the panel becomes active.
	/// </summary>
	void Start()
	{
		_uiObj.SetActive(true);
		_upgradeButton.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Each label is overwritten only when the label exists and the lookup returns non-empty text;
	/// otherwise it keeps the text set in the editor.
	/// </summary>
	void Localization()
	{
		// 생산물 서브 타이틀.
		string staticLabel_CastleObjectInfo_Tip = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_CastleObjectInfo_Tip.1");
		// The tip array needs at least three elements, or indexing throws before the null check
		// runs.
		if(_staticLabel_CastleObjectInfo_Tip[0] != null && !string.IsNullOrEmpty(staticLabel_CastleObjectInfo_Tip)) _staticLabel_CastleObjectInfo_Tip[0].text = staticLabel_CastleObjectInfo_Tip;
		staticLabel_CastleObjectInfo_Tip = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_CastleObjectInfo_Tip.2");
		if(_staticLabel_CastleObjectInfo_Tip[1] != null && !string.IsNullOrEmpty(staticLabel_CastleObjectInfo_Tip)) _staticLabel_CastleObjectInfo_Tip[1].text = staticLabel_CastleObjectInfo_Tip;
		staticLabel_CastleObjectInfo_Tip = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_CastleObjectInfo_Tip.3");
		if(_staticLabel_CastleObjectInfo_Tip[2] != null && !string.IsNullOrEmpty(staticLabel_CastleObjectInfo_Tip)) _staticLabel_CastleObjectInfo_Tip[2].text = staticLabel_CastleObjectInfo_Tip;		
		
		// 영웅 배치 라벨.
		string txtPlaceHero = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoPlaceHero");
		if(_txtPlaceHero != null && !string.IsNullOrEmpty(txtPlaceHero)) _txtPlaceHero.text = txtPlaceHero;
		// 영웅 관리 라벨.
		string txtHeroManage = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoHeroManage");
		if(_txtHeroManage != null && !string.IsNullOrEmpty(txtHeroManage)) _txtHeroManage.text = txtHeroManage;


		// 오브젝트 스텟 라벨.
		string txtHeroStat = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Before_Defence");
		if(_txtObjDefense != null && !string.IsNullOrEmpty(txtHeroStat)) _txtObjDefense.text = txtHeroStat;
		// 오브젝트 스텟 라벨.
		txtHeroStat = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Before_HP");
		if(_txtObjHP != null && !string.IsNullOrEmpty(txtHeroStat)) _txtObjHP.text = txtHeroStat;
		
		
		// 보관량 Title.
		string localeStaticLabel_Title = InGameMessageTable.GetPropertyFromLanguage("_label_TownInfoUI_Title");
		if(_staticlabel_ObjectInfoTitle != null && !string.IsNullOrEmpty(localeStaticLabel_Title)) _staticlabel_ObjectInfoTitle.text = localeStaticLabel_Title;
		
		// 생산량 label.
		string localeStaticLabel_NowMakeCount = InGameMessageTable.GetPropertyFromLanguage("TownObjectInfo_NowMakeCount");
		if(_staticlabel_NowMakeCount != null && !string.IsNullOrEmpty(localeStaticLabel_NowMakeCount)) _staticlabel_NowMakeCount.text = localeStaticLabel_NowMakeCount;


		// 업그레이드 버튼.
		string localeStaticLabel_NowUpgradeLabel = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrade");
		if(_staticLabel_UpgradeBtn != null && !string.IsNullOrEmpty(localeStaticLabel_NowUpgradeLabel)) _staticLabel_UpgradeBtn.text = localeStaticLabel_NowUpgradeLabel;

		// 즉시완성.
		string localeStaticLabel_Immediate = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Immediate");
		if(_staticLabel_immedate != null && !string.IsNullOrEmpty(localeStaticLabel_Immediate)) _staticLabel_immedate.text = localeStaticLabel_Immediate;
		

		// 업그레이드 캔슬.
		string localeStaticLabel_NowUpgradeMsg = InGameMessageTable.GetPropertyFromLanguage("TxtTownGateInfoUpgradeCancle");
		if(_staticLabel_UpCancle != null && !string.IsNullOrEmpty(localeStaticLabel_NowUpgradeMsg)) _staticLabel_UpCancle.text = localeStaticLabel_NowUpgradeMsg;
		
		
		// 업그레이드 재료, 생산 재료 (세이브 포인트).
		string localeStaticLabel_Material = InGameMessageTable.GetPropertyFromLanguage("static_label_save_material");
		if(_staticLabel_SaveMaterial != null && !string.IsNullOrEmpty(localeStaticLabel_Material)) _staticLabel_SaveMaterial.text = localeStaticLabel_Material;
	}
	
	void Update()
	{		
	}
	
	/// <summary>
	/// Runs on every activation, so the tutorial step replays each time the panel opens while the
	/// tutorial is active.
	/// </summary>
	void OnEnable()
	{
		
		if(TutorialUI.Instance!=null &&  TutorialUI.Instance.IsTutorial())
		{
			TutorialUI.Instance.Play(TutorialUI.StartUIEnum.kTownCastleInfoUI,this.gameObject);
		}
		
	}
	
	public void Hide()
	{
		// Puts the top bar back to the castle lobby and shows the lobby objects again before this
		// panel deactivates.
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
		CastleLobbyUI.Instance.TownLobbyUIObjectShow();
		gameObject.SetActive(false);
	}
	
	public void Show(TownObjectInfo info)
	{			
		// Localization runs before the first population, so the labels have their text before
		// values are written into them.
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		// Only one building info panel is open at a time. The Instance of each sibling panel must
		// already exist.
		TownObjectInfoUI.Instance.gameObject.SetActive(false);
		TownGateInfoUI.Instance.gameObject.SetActive(false);
		
		CastleLobbyUI.Instance.TownLobbyUIObjectHide();	
		gameObject.SetActive(true);
		// _info has to be stored before UpdateTopInfo, which reads its table name.
		_info = info;		
		UpdateTopInfo();
		UpdateUI();
		UpdatePlaceHero();
		
	}
	
	public void UpdateTopInfo()
	{
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownObjectInfo);
		TopInfoUI.Instance.SetTitleLabel(_info.tableData.name);
	}
	
	
	/// <summary>
	/// Leaves the top bar state and the hero slots alone, unlike Show.
	/// </summary>
	public void UpdateInfo(TownObjectInfo info)
	{		
		_info = info;
		UpdateUI();
	}
	
	public void UpdateUpgradeTime()
	{
		// The label text is only refreshed while time remains, and the label is hidden once the
		// time reaches 0.
		if(_info.build_end_time_seconds > 0)
		{
			_label_UpgradingTime.text = GameUtil.GetTimeString(_info.build_end_time_seconds);
		}
		_label_UpgradingTime.gameObject.SetActive(_info.build_end_time_seconds > 0);
	}
	
	public void UpdateUI()
	{
		// Does nothing when there is no info or table data.
		if(_info != null && _info.tableData != null)
		{
			// The title is written only while the top bar is in town object state, so a refresh
			// does not overwrite a title that another panel has set.
			if(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kTownObjectInfo)
			{
				TopInfoUI.Instance.SetTitleLabel(_info.tableData.name);
			}		
			// While an upgrade runs, the immediate and cancel buttons replace the upgrade button.
			// When idle, the upgrade button shows only if a next rank exists (HighRankID is not
			// 0).
			if(_info.build_end_time_seconds > 0)
			{
				_staticLabel_Upgrading.gameObject.SetActive(true);
				_label_UpgradingTime.gameObject.SetActive(true);
				_immediateButton.gameObject.SetActive(true);
				_upgradeCancelButton.gameObject.SetActive(true);
				
				_upgradeButton.gameObject.SetActive(false);
			}
			else
			{
				_staticLabel_Upgrading.gameObject.SetActive(false);
				_label_UpgradingTime.gameObject.SetActive(false);
				_immediateButton.gameObject.SetActive(false);
				_upgradeCancelButton.gameObject.SetActive(false);
				if(_info.tableData.HighRankID != 0)
				{
					_upgradeButton.gameObject.SetActive(true);
				}
				else
				{
					_upgradeButton.gameObject.SetActive(false);
				}
			}			
			
			_label_SaveCount.text = string.Format("{0}/{1}",_info.save_point,_info.tableData.MaxKeep);
			

			// Uses float division, e.g. 150/600 gives 0.25. A MaxKeep of 0 yields infinity or NaN
			// instead of throwing.
			_fiiledSprite_SavePoint.fillAmount = (float)_info.save_point/(float)_info.tableData.MaxKeep;
			
			
			// 길드 스킬 체크.
			// 건물관련 길드 강화 효과는 %로 처리한다.
			float _defecnceRate = 1f;
			// Guild buff percentages are in units of 1/10000, so a persent of 1500 adds 0.15 to a
			// rate.
			float _hpRate = 1f;
			float _productRate = 1f;
			// Without a guild all three rates stay at 1.
			if(!string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id))
			{
				if(UserInfo.Instance.Guild_Skill != null && UserInfo.Instance.Guild_Skill.guildBuff != null)
				{
					for(int i = 0 ; i < UserInfo.Instance.Guild_Skill.guildBuff.Length ; i++)
					{
						if(UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_DEFENCE_RATE)
						{
							// Buffs of the same type add together, so two defence buffs of 1000
							// each give a rate of 1.2.
							_defecnceRate = _defecnceRate + UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000f;
						}
						
						if(UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_MAXHP_RATE)
						{
							_hpRate = _hpRate + UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000f;
						}
						
						if(UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_PRODUCTION_RATE)
						{
							// Production buffs subtract, which shortens the shown cycle time
							// instead of lengthening it.
							_productRate = _productRate - UserInfo.Instance.Guild_Skill.guildBuff[i].persent / 10000f;
						}
					}
				}
			}
			else
			{
				_defecnceRate = 1f;
				_hpRate = 1f;
				_productRate = 1f;
			}
			
			// Rounds up, e.g. Defense 205 at rate 1.15 gives 235.75, shown as 236.
			_label_Defence.text = string.Format("{0}",((int)Mathf.CeilToInt((float)(_info.tableData.Defense) * _defecnceRate)));
			_label_HP.text = string.Format("{0}",((int)Mathf.CeilToInt((float)(_info.tableData.HP) *_hpRate)));
			
			_label_TownObjectName.text = string.Format("LV.{0} {1}",_info.tableData.Grade,_info.tableData.Name);
			
			_staticLabel_MakeTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_staticLabel_MakeTime"),GetTownObjectTypeString(_info.tableData.TownObjectType));
			_staticLabel_SaveItem.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_staticLabel_SaveItem"),GetTownObjectTypeString(_info.tableData.TownObjectType));;
			
			// Produces "count / seconds". MakeCycle is divided by 100, scaled by the production
			// rate and rounded up, e.g. 6000 at rate 0.9 gives 54.
			_label_MakeTime.text = string.Format("{0} / {1}{2}",
				_info.tableData.MakeCount,Mathf.CeilToInt(_info.tableData.MakeCycle / 100f * _productRate), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));
			
			_label_NowMakeCount.text = string.Format("{0} / {1}",_info.current_make_point,_info.tableData.MakeKeep);
			
			// 업글 비용 셋팅.
			_label_upgrade_cost.text = _info.tableData.UpMoneyCount.ToString("N0");
			ItemTableData itemData = null;
			itemData = Table<ItemTableData>.GetProperty(_info.tableData.UpMoneyID);
			// Without a matching item, the cost icon and the material box are both hidden.
			if(itemData != null)
			{
				_upgrade_cost_sprite.gameObject.SetActive(true);
				
				_upgrade_cost_sprite.spriteName = itemData.IconID;
				
				_upMateralSaveObj.SetActive(true);
				_saveMaterialIcon.spriteName = itemData.IconID;
				
				TownObjectInfo material = null;
				// If no building is returned for the item ID, _label_SaveMaterial keeps whatever
				// text it had before.
				material = TownInfo.Instance.GetTownObjectFromMakePoint(_info.tableData.UpMoneyID);
				if(material != null) _label_SaveMaterial.text = material.save_point.ToString("N0");
			}
			else
			{
				_upgrade_cost_sprite.gameObject.SetActive(false);
				_upMateralSaveObj.SetActive(false);
			}
			itemData = null;
			
			// UICharacter 셋팅
			if(_lastUpdateTableID != _info.tableData.ID)
			{
				string resourceName = string.Format("{0}{1}", "Resources/Arts/Town/Objects/", _info.tableData.DataCode);
				if(_townObjectModel != null)
				{
					// Removes the previous instance so that models do not pile up under the dummy.
					Destroy(_townObjectModel);
				}		
				_townObjectModel = ResourceManager.Instance.RetrieveObject<GameObject>(resourceName);			
				// AddChild instantiates the retrieved prefab under the dummy. The field is then
				// reassigned to that instance, so a later Destroy removes the instance and not the
				// prefab.
				_townObjectModel = NGUITools.AddChild(_townObjectModelDummy, _townObjectModel);
				_townObjectModel.transform.localScale = new Vector3(_info.tableData.UIScale, _info.tableData.UIScale, _info.tableData.UIScale);
				UICharacter uiCharacter = _townObjectModel.AddComponent<UICharacter>();
				uiCharacter.gameObject.layer = LayerMask.NameToLayer("Character");
				// Sets the layer on the root and on every child, so the whole model shares the
				// Character layer.
				NGUITools.SetChildLayer(uiCharacter.transform, LayerMask.NameToLayer("Character"));
				uiCharacter.SetParticleScale(_info.tableData.UIScale);
				uiCharacter.animation.Play("idle");
				_lastUpdateTableID = _info.tableData.ID;
			}
			// Runs last so the timer label matches the visibility chosen above.
			UpdateUpgradeTime();
		}
	}
	
	public void SavePoint()
	{
		// Sends nothing when no produced amount is waiting.
		if(_info.current_make_point > 0)
		{		
			CPacket msg = new CPacket();
			C2S_Town_Object_SavePoint accpetRewardMsg = new C2S_Town_Object_SavePoint();
			
			// The request carries an array of uids, here holding just this building's uid.
			accpetRewardMsg.uid = new int[1];
			accpetRewardMsg.uid[0] = _info.uid;
			
			msg.AddBsonPacket(accpetRewardMsg,PacketType.Town_Object_SavePoint);
			
			ClientSocket.Instance.SendPacketWaitRequest(msg);
		}
	}
	
	public void Protuction()
	{
		
	}
	
	/// <summary>
	/// Only opens the upgrade panel with the current info. The request itself is sent from there.
	/// </summary>
	public void Upgrade()
	{
		TownObjectUpgradeUI.Instance.Show(_info);
	}
	
	private void SendUpgrade()
	{
		TownInfo.Instance.Send_C2S_UpgradeTownObject(_info.uid);
	}

	public void UpgradeImmediateClick()
	{
		int cash = 0;
		// The cost is proportional to the share of full upgrade time left, rounded up: 1800
		// seconds left with UpTime 360000 (3600 after dividing by 100) and UpJewelCount 40 gives
		// 0.5 × 40 = 20.
		cash = (int)System.Math.Ceiling((float)(_info.build_end_time_seconds / ((float)(_info.tableData.UpTime) / 100f) * (float)(_info.tableData.UpJewelCount)));
		// The box gets this GameObject and the method name "SendUpgradeImmediate" as the confirm
		// callback, so the string has to match that method's name.
		MessageBoxUI.Instance.PushMessageBox(string.Format(
			InGameMessageTable.GetPropertyFromLanguage("TownObjectImmediateInfo"),cash),this.gameObject,"SendUpgradeImmediate" 
			,InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Immediate"));
	}
	
	/// <summary>
	/// Sends the cash upgrade request for the current building.
	/// </summary>
	void SendUpgradeImmediate()
	{
		CPacket msg = new CPacket();
		C2S_ImmediateUpgradeTownObject accpetRewardMsg = new C2S_ImmediateUpgradeTownObject();
		
		accpetRewardMsg.uid = _info.uid;
		
		msg.AddBsonPacket(accpetRewardMsg,PacketType.Town_Object_Upgrade_Cash);
		
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}
	
	// 업그레이드 확인 & 취소
	public void UpgradeCancelClick()
	{		
		// The confirm callback is named "SendUpgradeCancel", so the string must match that method.
		MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("TownObjectUpgradeCancelInfo")),
											 this.gameObject,"SendUpgradeCancel",InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
	}
	
	void SendUpgradeCancel()
	{
		// 서버에 업그레이드 캔슬 시킴.
		CPacket msg = new CPacket();
		C2S_TownObjectUpgradeCancel accpetRewardMsg = new C2S_TownObjectUpgradeCancel();
		
		accpetRewardMsg.uid = _info.uid;
		
		msg.AddBsonPacket(accpetRewardMsg,PacketType.Town_Object_Upgrade_Cancel);
		
		ClientSocket.Instance.SendPacketWaitRequest(msg);
		
		// Shows ConnectUI after sending, while the cancel request is handled.
		ConnectUI.Instance.Show();
	}
	// 업그레이드 확인 & 취소
	
	public void OnClickPetPlace()
	{
		// Stops the earlier wait by name before starting a new one, so repeated clicks never run
		// two waits at once. Stopping by name only works because the coroutine was started by
		// name.
		StopCoroutine("WaitTeamManagementData");
		StartCoroutine("WaitTeamManagementData", _info.uid);
	}
	
	
	/// <summary>
	/// Refreshes the hero, equipment and item inventories one after another. Each wait polls
	/// IsUpdate every 0.1 seconds and only moves on once it turns true, so a flag that never sets
	/// keeps the coroutine waiting. The panel hides and team management opens only after all three.
	/// If any inventory singleton is missing, nothing happens.
	/// </summary>
	IEnumerator WaitTeamManagementData(int heroUid)
	{
		if(HeroInven.Instance != null && EquipInven.Instance != null && ItemInven.Instance != null)
		{
			HeroInven.Instance.Send_C2S_Hero_Inven();
			while(!HeroInven.Instance.IsUpdate) yield return new WaitForSeconds(0.1f);
			EquipInven.Instance.Send_C2S_Equip_Inven();
			while(!EquipInven.Instance.IsUpdate) yield return new WaitForSeconds(0.1f);
			ItemInven.Instance.Send_C2S_Item_Inven();
			while(!ItemInven.Instance.IsUpdate) yield return new WaitForSeconds(0.1f);
			
			Hide();
			CastleDefenceTeamManageUI.Instance.Show(CastleDefenceTeamManageUI.DefenceTeamState.CastleTeam, TeamFormationShowType.Normal);
		}
		yield break;
	}
	
	/// <summary>
	/// Placed heroes fill the slots in order. index counts the slots filled so far and picks the
	/// slot whose sprite and star row are set. Any index of 2 or more uses _heroStar_3.
	/// </summary>
	private void UpdatePlaceHero()
	{
		if(HeroInven.Instance != null && _spritePlaceHeros != null)
		{
			// The building uid decides the placement type, and that type decides which placed hero
			// uids are read.
			HeroInven.PlacementEnum _type = HeroInven.Instance.GetTypeFromBuildingUid(_info.uid);
			int[] _palcedHeroUids = HeroInven.Instance.GetPlaceHerosFromType(_type);
			int index = 0;
			HeroInfo _heroInfo = null;
			
			for(int i = 0 ; i < _palcedHeroUids.Length ; i++)
			{
				if(i < _spritePlaceHeros.Length && _spritePlaceHeros[i] != null)
				{
					// Uids of 0 or less are skipped without using a slot. For uids [0, 12, 7],
					// hero 12 fills slot 0, hero 7 fills slot 1, and slot 2 is cleared below.
					if(0 < _palcedHeroUids[i])
					{
						// 배치되어 있는 애가 있다면 해당 UID를 비교해서 타입에 맞게 포메이션에 배치 시킴.
						_heroInfo = HeroInven.Instance.GetHeroInfo(_palcedHeroUids[i]);
						if(_heroInfo != null)
						{
							_spritePlaceHeros[index].spriteName = _heroInfo.tableData.IconID;
							if(index == 0)
							{
								for(int star = 0 ; star < _heroStar_1.Length ; star++)
								{
									// A star is shown for each star index below Grade, so Grade 3
									// lights stars 0, 1 and 2.
									_heroStar_1[star].gameObject.SetActive(_heroInfo.tableData.Grade > star);
								}
							}
							else if(index == 1)
							{
								for(int star = 0 ; star < _heroStar_2.Length ; star++)
								{
									_heroStar_2[star].gameObject.SetActive(_heroInfo.tableData.Grade > star);
								}
							}
							else
							{
								for(int star = 0 ; star < _heroStar_3.Length ; star++)
								{
									_heroStar_3[star].gameObject.SetActive(_heroInfo.tableData.Grade > star);
								}
							}
							index++;
						}
						else
						{
							// A uid with no hero info still takes a slot, but that slot is left
							// blank with no stars.
							_spritePlaceHeros[index].spriteName = string.Empty;
							if(index == 0)
							{
								for(int star = 0 ; star < _heroStar_1.Length ; star++)
								{
									_heroStar_1[star].gameObject.SetActive(false);
								}
							}
							else if(index == 1)
							{
								for(int star = 0 ; star < _heroStar_2.Length ; star++)
								{
									_heroStar_2[star].gameObject.SetActive(false);
								}
							}
							else
							{
								for(int star = 0 ; star < _heroStar_3.Length ; star++)
								{
									_heroStar_3[star].gameObject.SetActive(false);
								}
							}
							index++;
						}
					}
				}
			}
			
			// Clears every slot after the last filled one. _spritePlaceHeros has to be at least as
			// long as the uid array, because this loop indexes it up to that length with no bounds
			// check.
			if(index < _palcedHeroUids.Length)
			{
				for( ; index < _palcedHeroUids.Length ; index++)
				{
					_spritePlaceHeros[index].spriteName = string.Empty;
					if(index == 0)
					{
						for(int star = 0 ; star < _heroStar_1.Length ; star++)
						{
							_heroStar_1[star].gameObject.SetActive(false);
						}
					}
					else if(index == 1)
					{
						for(int star = 0 ; star < _heroStar_2.Length ; star++)
						{
							_heroStar_2[star].gameObject.SetActive(false);
						}
					}
					else
					{
						for(int star = 0 ; star < _heroStar_3.Length ; star++)
						{
							_heroStar_3[star].gameObject.SetActive(false);
						}
					}
				}
			}	
		}
	}
	
	
	
	/// <summary>
	/// Any make type not listed returns an empty string.
	/// </summary>
	public static string GetMakeTypeString(MakeItemTypeEnum makeType)
	{
		switch(makeType)
		{
		case MakeItemTypeEnum.kAccessory :
			return InGameMessageTable.GetPropertyFromLanguage("MakeType_kAccessory");		
		case MakeItemTypeEnum.kArmor :
			return InGameMessageTable.GetPropertyFromLanguage("MakeType_kArmor");		
		case MakeItemTypeEnum.kAttribute :
			return InGameMessageTable.GetPropertyFromLanguage("MakeType_kAttribute");		
		case MakeItemTypeEnum.kBuff :
			return InGameMessageTable.GetPropertyFromLanguage("MakeType_kBuff");		
		case MakeItemTypeEnum.kWeapon :
			return InGameMessageTable.GetPropertyFromLanguage("MakeType_kWeapon");
		default :
			return string.Empty;
		}	
	}
	
	/// <summary>
	/// UpdateUI uses this as the format argument for the make time and save item labels. Any
	/// unlisted type gives an empty string.
	/// </summary>
	public static string GetTownObjectTypeString(TownObjectTypeEnum objType)
	{
		switch(objType)
		{
		case TownObjectTypeEnum.kTree :
			return InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kTree");		
		case TownObjectTypeEnum.kSkin :
			return InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kSkin");			
		case TownObjectTypeEnum.kMine :
			return InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kMine");			
		case TownObjectTypeEnum.kMagic :
			return InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kMagic");			
		case TownObjectTypeEnum.kForge :
			return InGameMessageTable.GetPropertyFromLanguage("TownObjectType_kForge");
		default :
			return string.Empty;
		}	
	}
	
	/// <summary>
	/// Hides or shows the model by toggling its parent, without destroying it.
	/// </summary>
	public void ShowUICharacter()
	{
		if(_townObjectModelDummy != null)
		{
			_townObjectModelDummy.SetActive(true);
		}
	}
	
	public void HideUICharacter()
	{
		if(_townObjectModelDummy != null)
		{
			_townObjectModelDummy.SetActive(false);
		}
	}
	
	/// <summary>
	/// Unity calls this both when the app pauses and when it resumes, so the guardian list is
	/// requested on each change while logged in.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if(ClientSocket.Instance && ClientSocket.Instance._loginResult != null && ClientSocket.Instance._IsLogin ==true)
		{
			if(TownInfo.Instance != null)
				TownInfo.Instance.Send_C2S_Guardian_List(ClientSocket.Instance._loginResult.userID);
		}
	}
	
	/// <summary>
	/// Closing goes through the top bar's back handling instead of calling Hide directly.
	/// </summary>
	public void OnCloseButtonClick()
	{
		if(TopInfoUI.Instance != null)
		{
			TopInfoUI.Instance.OnBackButtonClick();
		}
	}
	
	public void DummyObjSetActive( bool isbool)
	{	
		// Unlike ShowUICharacter and HideUICharacter, this does not check the dummy for null.
		_townObjectModelDummy.SetActive(isbool);
	}
}
