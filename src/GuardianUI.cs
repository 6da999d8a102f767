/*
 * Drives the castle guardian window: it groups guardian table rows by type, fills one tab per type
 * and one slot per grade, and shows stats, skills and a cached 3D model for a chosen row.
 * TabClickSet marks a tab and rebuilds the grade slots for its type, and guardianInfoSet fills the
 * detail view and decides which upgrade buttons appear. _mainGuardianInfo holds whichever owned
 * guardian was last looked up and is reassigned by several methods, so the upgrade paths read
 * whatever the last lookup left there. Level-up, paid level-up and upgrade requests go to the
 * server through the shared popup. Each reply handler updates TownInfo's guardian list in place
 * and then requests town info again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuardianUI : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the popup calls back into this window through it.
	/// </summary>
	public static GuardianUI Instance;

	/// <summary>
	/// Type of the last tab passed to TabClickSet; starts as kSpear.
	/// </summary>
	private GuardianTypeEnum tabType;
	public GuardianTabObj[] _guardianTab;
	public GuardianTabObj selectTabObj;

	public UILabel _staticlabel_left_title; //좌측 제목
	public UISprite _point_icon; //마력증폭 포인트 아이콘
	public UILabel _label_point; //마력증폭 포인트
	public UILabel _label_Class_Name; //수호신의 클랙스 명
	public UILabel _label_guardian_title; //수호신의 호칭
	public UILabel _label_guardian_name; //수호신의 이름

	public UILabel _staticlabel_levelUp_Button; //수호신 레벨업 버튼 레이블
	public UILabel _staticlabel_upbrade_Button; //수호신 업그레이드 버튼 레이블
	public UILabel _staticlabel_level;
	public UILabel _staticlabel_atk;
	public UILabel _staticlabel_def;
	public UILabel _staticlabel_hp;
	public UILabel _label_level;
	public UILabel _label_atk;
	public UILabel _label_def;
	public UILabel _label_hp;

	public UISprite _levelUp_btn_icon;
	public UISprite _upgrade_btn_icon;

	public UILabel _staticlabel_skill_title; //보유 스킬이라는 원래 텍스트임
	public SkillInfoSlot[] _skillInfo;
	public GameObject _skillTooltipObj;
	public UILabel _label_skillTitle;
	public UILabel _label_SkillTip;

	public UILabel _staticlabel_gradeInfo_title;
	public UILabel _staticlabel_gradeInfo_desc;

	/// <summary>
	/// Table rows of each guardian type in table order, built once in Awake; grade slots and
	/// default tab contents index into these lists by position.
	/// </summary>
	public Dictionary<GuardianTypeEnum, List<GuardianTableData>> guardianTypeData;
	public GuardianGradeSlot[] _guardianSlotObj;
	public GuardianGradeSlot selectGradeObj;

	public GuardianInfo _mainGuardianInfo;
	/// <summary>
	/// Models already spawned, keyed by DataCode, so returning to a row reactivates its model
	/// instead of loading it again.
	/// </summary>
	public Dictionary<string, GameObject> _guardian_Object_List;
	public GameObject _characterPosition;
	/// <summary>
	/// Model currently shown; it is hidden before another one is shown.
	/// </summary>
	private GameObject _characterModelObject;

	public GameObject _levelUp_Btn;
	public GameObject _upgrade_Btn;
	/// <summary>
	/// Table id from the last successful level-up or upgrade reply.
	/// </summary>
	public int _upSave_tableID;

	/// <summary>
	/// Level cap: at this level the level-up button gives way to the upgrade button, and lower
	/// owned grades are shown at this level.
	/// </summary>
	private const int kPetMaxLevel = 30;
	public int PetMaxLevel { get { return kPetMaxLevel; } }

	private int _save_Gaurdian_table_id;
	/// <summary>
	/// Gem price worked out when a level-up fails for lack of material;
	/// Send_C2S_Guardian_LevelUpCash sends this value, so that failure must come first.
	/// </summary>
	private double gemCount;

	//선호언어 설정은 처음 보여줄 때 한번만 해줌
	private bool _isFirstShow = true;

	void Awake ()
	{
		Instance = this;
		// The window starts hidden; Show is what turns it on.
		gameObject.SetActive(false);

		//레벨업, 업그레이드 결과 패킷 리스너
		PacketManager.Instance.AddPacket(PacketType.Guardian_LevelUp, Recv_S2C_Guardian_LevelUp);
		PacketManager.Instance.AddPacket(PacketType.Guardian_LevelUpCash, Recv_S2C_Guardian_LevelUpCash);
		PacketManager.Instance.AddPacket(PacketType.Guardian_Upgrade, Recv_S2C_Guardian_Upgrade);

		//초기화
		tabType = GuardianTypeEnum.kSpear;
		guardianTypeData = new Dictionary<GuardianTypeEnum, List<GuardianTableData>>();

		// Groups every row by GuardianType, adding a list the first time a type is met; for
		// example rows of types 1, 1, 2 give two keys holding two rows and one row.
		for(int i=0; i<Table<GuardianTableData>.TableList.Count; i++)
		{
			if(!guardianTypeData.ContainsKey((GuardianTypeEnum)Table<GuardianTableData>.TableList[i].GuardianType)) 
			{
				guardianTypeData.Add((GuardianTypeEnum)Table<GuardianTableData>.TableList[i].GuardianType, new List<GuardianTableData>());
			}

			if(guardianTypeData[(GuardianTypeEnum)Table<GuardianTableData>.TableList[i].GuardianType]==null) 
			{
				guardianTypeData[(GuardianTypeEnum)Table<GuardianTableData>.TableList[i].GuardianType] = new List<GuardianTableData>();
			}
			guardianTypeData[(GuardianTypeEnum)Table<GuardianTableData>.TableList[i].GuardianType].Add(Table<GuardianTableData>.TableList[i]);
		}

		_guardian_Object_List = new Dictionary<string, GameObject>();
	}

	void Start ()
	{
	}

	void Localization ()
	{
		_staticlabel_left_title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Castle_Guardian");
		_staticlabel_levelUp_Button.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Level_Up");
		_staticlabel_skill_title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_possession_skill");
		_staticlabel_upbrade_Button.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_Upgrade_Upgrade");
		_staticlabel_level.text = InGameMessageTable.GetPropertyFromLanguage("Level");
		_staticlabel_atk.text = InGameMessageTable.GetPropertyFromLanguage("Attack");
		_staticlabel_def.text = InGameMessageTable.GetPropertyFromLanguage("Defense");
		_staticlabel_hp.text = InGameMessageTable.GetPropertyFromLanguage("HP");
		_staticlabel_gradeInfo_title.text = InGameMessageTable.GetPropertyFromLanguage("Txt_grade_info");
		_staticlabel_gradeInfo_desc.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guardian_gradeup_desc");
	}

	//수호신 창 보여줄 때. 탭들 다 갱신해줌.
	public void Show()
	{
		if(_isFirstShow) 
		{
			Localization();
			_isFirstShow = false;
		}

		gameObject.SetActive(true);

		// Tabs are rebuilt on every show, not only the first.
		GuadianTabSet();
	}

	//수호신창 숨길 때 현재의 수호신중 최대 테이블 아이디를 세이브에 저장시켜 놈
	public void Hide()
	{
		gameObject.SetActive(false);

		if(TownInfo.Instance.GuardianList != null 
		   && TownInfo.Instance.GuardianList.guardian_list != null) 
		{
			int maxTableID = 0;
			 
			for(int i=0; i<TownInfo.Instance.GuardianList.guardian_list.Length; i++)
			{
				if(maxTableID < TownInfo.Instance.GuardianList.guardian_list[i]._tableId)
				{
					maxTableID = TownInfo.Instance.GuardianList.guardian_list[i]._tableId;
				}
			}
			// Stores the highest table id among owned guardians; when the list exists but is empty
			// the stored value is 0.
			PlayerPrefs.SetInt("OpenGuardianTID", maxTableID);
			TownInfo.Instance.save_open_guardian_uid = 0;
		}
	}

	//수호신 상단 탭 세팅
	public void GuadianTabSet()
	{
		// Refreshes the cost item icon and its count before the tabs are built.
		LevelUpCostIconSet();

		for(int i=0; i<_guardianTab.Length; i++)
		{
			// Tab i stands for guardian type i+1, so tab order must match the enum's numbering
			// from 1.
			GuardianTypeEnum type = (GuardianTypeEnum)(i+1);
			// Each pass overwrites _mainGuardianInfo with the owned guardian of this tab's type,
			// or null.
			_mainGuardianInfo = System.Array.Find(TownInfo.Instance.GuardianList.guardian_list, val => val._tableData.GuardianType.Equals(i+1));

			//수호신이 있으면 수호신 세팅
			if(_mainGuardianInfo!=null)
			{
				_guardianTab[i].Set(_mainGuardianInfo._tableData, _mainGuardianInfo.level);
			}
			else //수호신 없으면 탭만 세팅
			{
				// An unowned type shows its first table row at level 1, which needs at least one
				// row of that type in the table.
				_guardianTab[i].Set(guardianTypeData[type][0], 1);
			}
		}
		
		// Clicks the first tab, so the window always opens on it whatever was selected before.
		_guardianTab[0].OnClick();
	}

	//레벨업 비용 획득과 재화 수량 표시
	private void LevelUpCostIconSet()
	{
		// The first level row's CostItemID is used as the cost item for the icons here; the popup
		// reads the cost item from the row of the current level instead.
		GuardianLevelTableData levelData = Table<GuardianLevelTableData>.DataList[0];
		if(levelData==null) return;

		ItemTableData itemData = Table<ItemTableData>.GetProperty(levelData.CostItemID);
		_point_icon.spriteName = itemData.IconID;
		_levelUp_btn_icon.spriteName = itemData.IconID;

		//금고에 있는 해당 재화의 수량 표시
		TownObjectInfo objInfo = TownInfo.Instance.GetTownObjectFromMakePoint(itemData.ID);
		_label_point.text = objInfo.save_point.ToString();
	}

	public void TabClickSet(GuardianTypeEnum type, GuardianTabObj selectObj)
	{
		tabType = type;

		// Unmarks the previous tab; it is null only before the first selection.
		if (selectTabObj != null)
		{
			selectTabObj.SelectCheck(false);
		}

		selectTabObj = selectObj;
		selectTabObj.SelectCheck(true);
		GuardianGradeInfoSet(type);
	}

	//수호신의 정보 셋팅
	public void guardianInfoSet(GuardianTableData _data, int _level)
	{
		// A null row leaves the view unchanged. Buttons show only for the exact row the player
		// owns: level-up below the cap, upgrade at the cap when the row has an UpGradeID, and
		// neither when LevelCheck is above the castle's grade. Labels, skills and the model are
		// filled in either way.
		if(_data!=null)
		{
			//선택한 데이터의 수호신이 지금 획득한 수호신이다
			if(_mainGuardianInfo!=null && _mainGuardianInfo.table_id==_data.ID)
			{
				//레벨이 캠페인 레벨만큼 되어 있지 않으면 강화에 대한 버튼이 보일 수 없도록 처리. 진화도 마찬가지.
				if(_data.LevelCheck<=TownInfo.Instance.GetCastleTownObjectInfo().tableData.Grade)
				{
					//최대 레벨 이면 업그레이드 버튼으로
					if(_level>=kPetMaxLevel)
					{
						_levelUp_Btn.SetActive(false);

						//업그레이드 국면
						if(_data.UpGradeID>0)
						{
							_upgrade_Btn.SetActive(true);
						}
						else
						{
							_upgrade_Btn.SetActive(false);
						}
					}
					else
					{
						_levelUp_Btn.SetActive(true);
						_upgrade_Btn.SetActive(false);
					}
				}
				else //해당 그레이드 수호신이 획득되었으나, 캠프에 레벨이 안 만족한 경우에 강화가 불가능하다는 처리
				{
					_levelUp_Btn.SetActive(false);
					_upgrade_Btn.SetActive(false);
				}
			}
			else //수호신을 획득하지 못했을 경우 강화를 보여줄 수 없다.
			{
				_levelUp_Btn.SetActive(false);
				_upgrade_Btn.SetActive(false);
			}

			_label_Class_Name.text = _data.ClassName;
			_label_guardian_title.text = _data.Title;
			_label_guardian_name.text = _data.Name;
			_label_level.text = _level.ToString();
			// Stats are worked out from the level and guardian tables for the given level.
			_label_atk.text = GetAttackStatePoint(_data, _level).ToString();
			_label_def.text = GetDefenceStatePoint(_data, _level).ToString();
			_label_hp.text = GetHpStatePoint(_data, _level).ToString();

			//해당 수호신의 스킬 정보
			for(int i=0; i<_skillInfo.Length; i++){
				// The first SkillCount slots get each skill's level-0 data and the rest are
				// cleared.
				if(_data.SkillCount>i) 
				{
					ActiveSkillLevelData skillData = ActiveSkillLevelTable.GetPropertySkillData(_data.SkillID[i],0);
					_skillInfo[i].SetSkillInfo(skillData);
				}
				else
				{
					_skillInfo[i].SetEmpty();
				}
			}

			//수호신 오브젝트 보여줌
			if(_guardian_Object_List.ContainsKey(_data.DataCode))
			{
				if(_characterModelObject!=null) 
				{
					_characterModelObject.SetActive(false);
				}
				// Reuses the cached model for this DataCode.
				_characterModelObject = _guardian_Object_List[_data.DataCode];
				_characterModelObject.SetActive(true);
			}
			else
			{
				// Loads and spawns the model under _characterPosition; if loading fails the
				// previous model stays shown and nothing is cached.
				string path = ResourceManager.CharacterPath() + _data.DataCode;
				GameObject character = ResourceManager.Instance.RetrieveObject<GameObject>(path);
				if(character != null)
				{
					if(_characterModelObject!=null) 
					{
						_characterModelObject.SetActive(false);
					}
					_characterModelObject = NGUITools.AddChild(_characterPosition, character);
					// The shadow object is searched under the new model's parent, which is
					// _characterPosition, and destroyed.
					Transform shadow = _characterModelObject.transform.parent.FindChild( "shadow" );
					if(shadow != null)
					{
						GameObject.Destroy(shadow.gameObject);
					}

					UICharacter script = _characterModelObject.AddComponent<UICharacter>();
					script._showShadow = false;
					UnityEngine.NavMeshAgent navmesh = script.GetComponent<UnityEngine.NavMeshAgent>();
					if(navmesh!=null) 
					{
						navmesh.enabled = false;
					}

					// UIScale is a percent: 150 gives a scale of 1.5 and a particle scale of 252 ×
					// 1.5 = 378.
					script.transform.localScale = Vector3.one * (_data.UIScale * 0.01f);
					script.SetParticleScale(252 * (_data.UIScale * 0.01f));
					_guardian_Object_List.Add(_data.DataCode, _characterModelObject);
				}
			}
		}
	}

	//수호신 현재 레벨의 공격력
	private int GetAttackStatePoint(GuardianTableData data, int level)
	{
		int point = 0;
		int gradeAttackBase = 0;

		// The base value is the level row's entry at index Grade-1, so grade 1 reads the first
		// entry; a missing level row gives 0.
		GuardianLevelTableData levelData = GuardianLevelTable.GetLevelData(level);
		if(levelData!=null)
		{
			gradeAttackBase = levelData.GuardianAttackList[data.Grade-1];
			// Both factors are in ten-thousandths: base 1000 with factors 12000 and 5000 gives
			// 1000 × 1.2 × 0.5 = 600, and Math.Round rounds halves to even.
			point = (int)Math.Round(Math.Round((double)(gradeAttackBase * (data.AttackFactor_1 / 10000f) * (data.AttackFactor_2 / 10000f))));
		}

		return point;
	}

	//수호신 현재 레벨의 방어력
	private int GetDefenceStatePoint(GuardianTableData data, int level)
	{
		int point = 0;

		GuardianLevelTableData levelData = GuardianLevelTable.GetLevelData(level);
		if(levelData!=null)
		{
			int gradeDefenceBase = levelData.GuardianDefenceList[data.Grade-1];
			// Same scaling as attack, using the defence list and factors.
			point = (int)Math.Round(Math.Round((double)(gradeDefenceBase * (data.DefenceFactor_1 / 10000f) * (data.DefenceFactor_2 / 10000f))));
		}
		
		return point;
	}

	//수호신 현재 레벨의 생명력
	private int GetHpStatePoint(GuardianTableData data, int level)
	{
		int point = 0;
		
		GuardianLevelTableData levelData = GuardianLevelTable.GetLevelData(level);
		if(levelData!=null)
		{
			int gradeHpBase = levelData.GuardianHPList[data.Grade-1];
			// Same scaling as attack, using the HP list and factors.
			point = (int)Math.Round(Math.Round((double)(gradeHpBase * (data.HPFactor_1 / 10000f) * (data.HPFactor_2 / 10000f))));
		}
		
		return point;
	}
	
	private void GuardianGradeInfoSet(GuardianTypeEnum type)
	{
		// Slot i shows data[i], so this type needs at least as many rows as there are slots,
		// listed in grade order.
		List<GuardianTableData> data = guardianTypeData[type];
		// Leaves _mainGuardianInfo pointing at the owned guardian of this type, which the upgrade
		// methods then use.
		_mainGuardianInfo = Array.Find(TownInfo.Instance.GuardianList.guardian_list, val => val._tableData.GuardianType.Equals((int)type));

		//획득한 그레이트와 그 하위에 대해서는 상태에 따라 표시 차이가 있을 뿐 모두 보여준다.
		int getGrade = 0;
		// Slot to select at the end; stays 0 when nothing of this type is owned.
		int lastActiveIndex = 0;

		//가지고 있는 수호신이 있으면 같은 타입의 수호신을 가지고 있으면 선택 수호신 정보를 보여줌(가장높은 그레이드나 마지막 정지레벨)
		if(_mainGuardianInfo!=null) 
		{
			// With nothing owned getGrade stays 0, so every slot of grade 1 or higher is inactive
			// and _mainGuardianInfo is not read below.
			getGrade = _mainGuardianInfo._tableData.Grade;
		}

		//해당 수호신 타입의 등급 그레이트 정리(가지고있는 수호신 그레이드, 가질 수 있는 수호신 그레이드)
		for(int i=0; i<_guardianSlotObj.Length; i++)
		{
			bool active = true;
			int level = 0;
			//획득 그레이드 보다 수호신 정보 그레이드가 높으면 비활성
			if(data[i].Grade>getGrade) 
			{
				active = false;
			}

			//내가 가진 수호신 그레이드면 수호신 레벨, 아니면 활성화인 그레이드는 최대 레벨로 처리
			if(active)
			{
				// Example: owning grade 2 at level 12 gives grade 1 active at level 30, grade 2
				// active at 12 and selected, and grade 3 inactive at level 1.
				if(data[i].ID==_mainGuardianInfo._tableId)
				{
					level = _mainGuardianInfo.level;
					lastActiveIndex = i;
				}
				else
				{
					level = kPetMaxLevel;
				}
			}
			else
			{
				level = 1;
			}
			
			_guardianSlotObj[i].Set(data[i], active, level);
		}

		//현재 내가 갖고 있는 동일 타입의 수호신을 기본으로 보여줌
		_guardianSlotObj[lastActiveIndex].OnClickEvent(); 
	}

	//수호신 레벨업 버튼 클릭. 최대 레벨이 아니어야 팝업이 보여짐.
	public void OnClickLevelUp()
	{
		//업그레이드 패널 보여주기
		if(selectGradeObj.level<kPetMaxLevel)
		{
			// The selected slot's grade, level and type pick the cost row in the popup.
			GuardianUpgradePopup.Instance.ShowLevelUp(selectGradeObj.data.Grade, selectGradeObj.level, (GuardianTypeEnum)selectGradeObj.data.GuardianType);
		}
	}

	//수호신 레벨업 요청
	public void Send_C2S_Guardian_LevelUp()
	{
		CPacket msg = new CPacket();
		C2S_Guardian_LevelUp kSchema = new C2S_Guardian_LevelUp();
		// Uses the row held by the selected tab, which is the owned guardian's row whenever one is
		// owned.
		kSchema.table_id = selectTabObj._data.ID;
		msg.AddBsonPacket(kSchema, PacketType.Guardian_LevelUp);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
		// The ConnectUI overlay stays up until a reply handler hides it.
		ConnectUI.Instance.Show();
	}

	//수호신 레벨업 결과
	private void Recv_S2C_Guardian_LevelUp(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		S2C_Guardian_LevelUp kSchema = packet.GetBsonPacket<S2C_Guardian_LevelUp>();

		switch((GuardianLevelUp)kSchema.result)
		{
		case GuardianLevelUp.kSuccess:
			for(int i=0; i<TownInfo.Instance.GuardianList.guardian_list.Length; i++)
			{
				// Matches by stored table id, since a level-up keeps the same row.
				if(TownInfo.Instance.GuardianList.guardian_list[i]._tableId==kSchema.table_id)
				{
					TownInfo.Instance.GuardianList.guardian_list[i].table_id = kSchema.table_id;
					TownInfo.Instance.GuardianList.guardian_list[i].level = kSchema.level;

					// Reopens the popup for the new level with the follow-up text; the effect
					// closes it once the cap is reached.
					GuardianUpgradePopup.Instance.ShowLevelUp(TownInfo.Instance.GuardianList.guardian_list[i]._tableData.Grade, kSchema.level,
					                                          (GuardianTypeEnum)TownInfo.Instance.GuardianList.guardian_list[i]._tableData.GuardianType, true);

					GuardianUpgradePopup.Instance.LevelUpShowEffect(kSchema.level>=kPetMaxLevel);
					_upSave_tableID = kSchema.table_id;

					break;
				}
			}

			ConnectUI.Instance.Show();
			TownInfo.Instance.Send_C2S_TownInfo();
			break;
		case GuardianLevelUp.kNotEnoughMaterial:
			// Clearing IsConnect lets the popup send again.
			GuardianUpgradePopup.Instance.IsConnect = false;

			GlobalTableData globalData = Table<GlobalTableData>.GetProperty("GemFromMaterial_Divide");
			// Missing material is turned into gems by the divisor in the global table, rounded up
			// with a minimum of 1: 250 short with a divisor of 100 gives 2.5, then 3.
			gemCount = (double)kSchema.lack_material_count / (double)globalData.Note;
			gemCount = Math.Ceiling(gemCount);
			if(gemCount==0) gemCount=1;
			// Accepting calls Send_C2S_Guardian_LevelUpCash on this object by name, which sends
			// the gemCount stored here.
			MessageBoxUI.Instance.CashUpgradeMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuardianUpgradeCash_Message"), (int)gemCount, gameObject, "Send_C2S_Guardian_LevelUpCash");
			break;
		case GuardianLevelUp.kNotEnoughGold:
			GuardianUpgradePopup.Instance.IsConnect = false;
			GuardianUpgradePopup.Instance.Hide();
			// The gold case closes the popup and points the message box at the top bar's gold
			// button.
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_NeedGold"), TopInfoUI.Instance.gameObject, "OnGoldButtonClick");
			break;
		default:
			GuardianUpgradePopup.Instance.IsConnect = false;
			break;
		}
	}

	//수호신 레벨업 캐시 처리
	public void Send_C2S_Guardian_LevelUpCash()
	{
		CPacket msg = new CPacket();
		C2S_Guardian_LevelUpCash kSchema = new C2S_Guardian_LevelUpCash();
		// Same row as the plain level-up, with the gem count from the last material failure.
		kSchema.table_id = selectTabObj._data.ID;
		kSchema.gemCount = (int)gemCount;
		msg.AddBsonPacket(kSchema, PacketType.Guardian_LevelUpCash);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
		ConnectUI.Instance.Show();
	}

	//수호신 레벨업 캐시 처리의 결과
	private void Recv_S2C_Guardian_LevelUpCash(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		S2C_Guardian_LevelUpCash kSchema = packet.GetBsonPacket<S2C_Guardian_LevelUpCash>();
		
		switch((GuardianLevelUpCash)kSchema.result)
		{
		case GuardianLevelUpCash.kSuccess:
			for(int i=0; i<TownInfo.Instance.GuardianList.guardian_list.Length; i++)
			{
				if(TownInfo.Instance.GuardianList.guardian_list[i]._tableId==kSchema.table_id)
				{
					TownInfo.Instance.GuardianList.guardian_list[i].table_id = kSchema.table_id;
					TownInfo.Instance.GuardianList.guardian_list[i].level = kSchema.level;
					GuardianUpgradePopup.Instance.ShowLevelUp (TownInfo.Instance.GuardianList.guardian_list [i]._tableData.Grade, kSchema.level, (GuardianTypeEnum)TownInfo.Instance.GuardianList.guardian_list [i]._tableData.GuardianType, true);
					GuardianUpgradePopup.Instance.LevelUpShowEffect (kSchema.level >= kPetMaxLevel);
					_upSave_tableID = kSchema.table_id;

					break;
				}
			}

			ConnectUI.Instance.Show();
			TownInfo.Instance.Send_C2S_TownInfo();
			// A paid level-up requests user info as well as town info.
			UserInfo.Instance.SendUserInfo();
			break;
		case GuardianLevelUpCash.kNotEnoughGem:
			GuardianUpgradePopup.Instance.IsConnect = false;
			// A gem shortage offers GotoJewelShop by name.
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuardianUpgradeImmediate.kNotEnoughGem"), gameObject, "GotoJewelShop");
			break;
		default:
			GuardianUpgradePopup.Instance.IsConnect = false;
			break;
		}
	}

	//수호신 강화에서 금강석 샵으로 보냄
	public void GotoJewelShop()
	{
		// Closes the popup before opening the shop.
		GuardianUpgradePopup.Instance.OnCloseClick();
		TopInfoUI.Instance.OnJewelButtonClick();
	}

	public void ResetGuadianInfo(GuardianTableData _data)
	{
		//수호신 정보 갱신
		_mainGuardianInfo = Array.Find(TownInfo.Instance.GuardianList.guardian_list, val => val._tableData.GuardianType.Equals(_data.GuardianType));

		//해당 타입에 대해 최신 갱신
		for(int i=0; i<_guardianTab.Length; i++)
		{
			// Only the tab of the owned guardian's type is refreshed; with nothing owned the loop
			// changes nothing.
			if(_mainGuardianInfo!=null && _guardianTab[i]._data.GuardianType==_mainGuardianInfo._tableData.GuardianType)
			{
				_guardianTab[i].Set(_mainGuardianInfo._tableData, _mainGuardianInfo.level);
				GuardianGradeInfoSet((GuardianTypeEnum)_guardianTab[i]._data.GuardianType);
				break;
			}
		}

		//해당 단계에 대해서도 최신 덧씌우기
		for(int i=0; i<_guardianSlotObj.Length; i++)
		{
			// Runs after GuardianGradeInfoSet selected its default slot, so the slot for _data
			// ends up selected.
			if(_guardianSlotObj[i].data.ID==_data.ID)
			{
				_guardianSlotObj[i].OnClickEvent();
				break;
			}
		}
		
		// The cost count is refreshed last.
		LevelUpCostIconSet();
	}

	//수호신 업그레이드 버튼 클릭
	public void OnClickUpgrade()
	{
		// Opens the upgrade popup only if the owned row has a next grade and the selected slot is
		// exactly at the cap; the price is the slot row's UpGoldCount.
		if(_mainGuardianInfo._tableData.UpGradeID>0 
		   && selectGradeObj.level==kPetMaxLevel)
		{
			GuardianUpgradePopup.Instance.ShowUpgrade(selectGradeObj.data.Grade, selectGradeObj.data.UpGoldCount);
		}
	}
	
	public void Send_C2S_Guardian_Upgrade()
	{
		CPacket msg = new CPacket();
		C2S_Guardian_Upgrade kSchema = new C2S_Guardian_Upgrade();
		// Sends the owned guardian's current row id.
		kSchema.table_id = _mainGuardianInfo._tableData.ID;
		msg.AddBsonPacket(kSchema, PacketType.Guardian_Upgrade);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}

	//수호신 강화 결과
	private void Recv_S2C_Guardian_Upgrade(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		S2C_Guardian_Upgrade kSchema = packet.GetBsonPacket<S2C_Guardian_Upgrade>();
		
		switch ((GuardianUpgradeResult)kSchema.result)
		{
		case GuardianUpgradeResult.kSuccess:
			// The entry is found by the new row's type, since its stored table id is still the old
			// grade's.
			GuardianTableData guardianData = Table<GuardianTableData>.GetProperty(kSchema.table_id);

			for(int i=0; i<TownInfo.Instance.GuardianList.guardian_list.Length; i++)
			{
				if(TownInfo.Instance.GuardianList.guardian_list[i]._tableData.GuardianType == guardianData.GuardianType)
				{
					TownInfo.Instance.GuardianList.guardian_list[i].table_id = kSchema.table_id;
					// An upgrade starts the new grade at level 1.
					TownInfo.Instance.GuardianList.guardian_list[i].level = 1;
					
					//연출 보여줌
					_upSave_tableID = kSchema.table_id;
					GuardianUpgradeUI.Instance.Show(_upSave_tableID);
					
					break;
				}
			}
			break;
		case GuardianUpgradeResult.kNotEnoughGold:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_NeedGold"), TopInfoUI.Instance.gameObject, "OnGoldButtonClick");
			GuardianUpgradePopup.Instance.Hide();
			break;
		case GuardianUpgradeResult.kAlreadyUpgrade:
			// kAlreadyUpgrade shows nothing.
			break;
		case GuardianUpgradeResult.kMaxGrade:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Guardian_MaxGrade"));
			break;
		}
		
		// Every result, listed or not, ends with a town info request behind the overlay.
		ConnectUI.Instance.Show();
		TownInfo.Instance.Send_C2S_TownInfo();
	}

	public void GuardianCharacterSetAcive(bool isActive)
	{
		// Shows or hides every spawned model at once, since all are children of this object.
		_characterPosition.SetActive(isActive);
	}
	
	public void GuardianObjectReset()
	{
		if(_guardian_Object_List != null && _guardian_Object_List.Count>0)
		{
			foreach(KeyValuePair<string, GameObject> item in _guardian_Object_List)
			{
				//같은 객체를 넣는 실수도 있을 수 있으니 오브젝트 있는지 체크후 지운다.
				if(item.Value!=null)
				{
					Destroy(item.Value);
				}
			}

			// Starting an empty cache makes the next guardianInfoSet load models again.
			_guardian_Object_List = new Dictionary<string, GameObject>();
		}
	}

	public void ShowSkillTooltip(ActiveSkillLevelData _data){
		_skillTooltipObj.SetActive(true);
		// The tooltip shows the skill name and its option text from the level data.
		_label_skillTitle.text = _data.skillInfoData.Name;
		_label_SkillTip.text = _data.optionDesc;
	}
	
	public void HideSkillTooltip(){
		_skillTooltipObj.SetActive(false);
	}
}
