using UnityEngine;

[AddComponentMenu("PickManage/113Hero/ManageHeroCard")]
public class ManageHeroCard : MonoBehaviour
{
	/// <summary>
	/// Where a card sits decides its behaviour, and the numeric values matter as well as the names.
	/// UpdateCard and OnClickCard test ranges with &lt;= (kFormationList..kChallengeTowerMember3 is
	/// 1..88, and kDefenceCastleTeam1..kDefenceAttributeTeam2 is 53..65). A new value therefore
	/// lands inside or outside those ranges by its number alone.
	/// </summary>
	public enum HeroCardType
	{
		/// <summary>
		/// Default value; OnClickCard handles it the same way as kHeroInvenList.
		/// </summary>
		kUnknown = 0,

		//소속되어있는 상황
		kFormationList = 1,

		//강화
		kHeroEnchantList = 2,
		/// <summary>
		/// Each of the five enhancement material slots removes its hero from HeroEnchantUI when
		/// clicked; OnClickCard names them one by one rather than by range.
		/// </summary>
		kHeroEnchantMaterial1 = 6,
		kHeroEnchantMaterial2 = 7,
		kHeroEnchantMaterial3 = 8,
		kHeroEnchantMaterial4 = 9,
		kHeroEnchantMaterial5 = 10,
	
		//합성
		kHeroMixList = 11,
		kHeroMixMaterial = 12,

		//진화
		kHeroEvolutionList = 13,
		/// <summary>
		/// Clicks on the evolution list, on these five material slots and on both sale types go
		/// only to the static AfterClickCardDel callback.
		/// </summary>
		kHeroEvolutionMaterial1 = 14,
		kHeroEvolutionMaterial2 = 15,
		kHeroEvolutionMaterial3 = 16,
		kHeroEvolutionMaterial4 = 17,
		kHeroEvolutionMaterial5 = 18,

		//판매
		kHeroSellList = 19,
		kHeroSellMaterial = 20,

		//성보 호위하기 - 공격팀
		kPlunderMainTeamMember1 = 21,
		kPlunderMainTeamMember2 = 22,
		kPlunderMainTeamMember3 = 23,

		//성보 호위하기 - 보조팀
		kPlunderSupportTeam1 = 30,
		kPlunderSupportTeam2 = 31,
		kPlunderSupportTeam3 = 32,
		kPlunderSupportTeam4 = 33,
		kPlunderSupportTeam5 = 34,
		kPlunderSupportTeam6 = 35,
		kPlunderSupportTeam7 = 36,
		kPlunderSupportTeam8 = 37,
		kPlunderSupportTeam9 = 38,
		kPlunderSupportTeam10 = 39,

		//보스레이드 - 공격팀
		kBossRaidMember1 = 40,
		kBossRaidMember2 = 41,
		kBossRaidMember3 = 42,

		//보스레이드 - 보조팀
		kBossRaidSupportTeam1 = 43,
		kBossRaidSupportTeam2 = 44,
		kBossRaidSupportTeam3 = 45,
		kBossRaidSupportTeam4 = 46,
		kBossRaidSupportTeam5 = 47,
		kBossRaidSupportTeam6 = 48,
		kBossRaidSupportTeam7 = 49,
		kBossRaidSupportTeam8 = 50,
		kBossRaidSupportTeam9 = 51,
		kBossRaidSupportTeam10 = 52,

		//성방어 배치
		kDefenceCastleTeam1 = 53,
		kDefenceCastleTeam2 = 54,
		kDefenceCastleTeam3 = 55,
		kDefenceSmithTeam1 = 56,
		kDefenceSmithTeam2 = 57,
		kDefenceElixirTeam1 = 58,
		kDefenceElixirTeam2 = 59,
		kDefenceLeatherTeam1 = 60,
		kDefenceLeatherTeam2 = 61,
		kDefenceMineTeam1 = 62,
		kDefenceMineTeam2 = 63,
		kDefenceAttributeTeam1 = 64,
		kDefenceAttributeTeam2 = 65,

		//팀배틀
		kTeamBattleMember1 = 70,
		kTeamBattleMember2 = 71,
		kTeamBattleMember3 = 72,
		kTeamBattleMember4 = 73,
		kTeamBattleMember5 = 74,
		kTeamBattleMember6 = 75,

		//모험
		kFormationAdvTeamMember1 = 80,
		kFormationAdvTeamMember2 = 81,
		kFormationAdvTeamMember3 = 82,

		//투기장
		kArenaTeamMember1 = 83,
		kArenaTeamMember2 = 84,
		kArenaTeamMember3 = 85,

		//도전의탑
		kChallengeTowerMember1 = 86,
		kChallengeTowerMember2 = 87,
		kChallengeTowerMember3 = 88,

		/// <summary>
		/// 89 lies outside the 1..88 drag range, so these cards get no drag name, and OnClickCard
		/// returns at once for them.
		/// </summary>
		kNoneClick = 89,

		/// <summary>
		/// This is the only type for which UpdateCard can show _lblTeam, and it does so for heroes
		/// that report IsTeamFormation. A click behaves as it does for kUnknown.
		/// </summary>
		kHeroInvenList = 90,

		/// <summary>
		/// A click hands the card object itself, not just its uid, to
		/// HeroTranscendenceUI.MaterialCardSetUp.
		/// </summary>
		kHeroTranscendenceList = 91,
	}

	/// <summary>
	/// The Update methods null-check most of these visual references before use, so a prefab may
	/// leave many of them unassigned. LeaderSpriteActive and OnlyLeaderSpriteActive need
	/// _obj_leader and _obj_selectReady, and label_transGrade is needed wherever obj_trans is set.
	/// </summary>
	[HideInInspector] public UILabel _lblLevel;
	[HideInInspector] public UILabel _lblEnchant;
	[HideInInspector] public UILabel _txtSkillUp;

	/// <summary>
	/// Holds trans_level divided by the table's MaxLevelUp using integer division: level 7 with
	/// MaxLevelUp 3 shows "2", and level 2 shows "0".
	/// </summary>
	[HideInInspector] public UILabel	label_transGrade;
	[HideInInspector] public GameObject	obj_trans;

	[HideInInspector] public UISprite 		_imgPortrait;
	[HideInInspector] public UISprite		_imgAttribute;
	[HideInInspector] public UISprite		_imgAttributeGrade;
	[HideInInspector] public UISprite		_sprMaster;
	[HideInInspector] public UISprite		_sprLock;
	[HideInInspector] public UISprite		_sprNewSign;
	[HideInInspector] public UISprite		_sprSelect;
	/// <summary>
	/// Star i is shown when the grade is greater than i: grade 3 on a five-star card lights indices
	/// 0, 1 and 2 and hides 3 and 4.
	/// </summary>
	[HideInInspector] public UISprite[]		_sprGrade;
	
	[HideInInspector] public GameObject	_obj_leader;
	[HideInInspector] public GameObject	_obj_selectReady;
	
	[HideInInspector] public UILabel		_lblTeam;
	
	//Card가 어디로 가야하는지 지정
	public HeroCardType _heroCardType = HeroCardType.kUnknown;

	//내가 선택하고 있는 캐릭터의 임시 UID
	private static int _tempSelectUID = 0;
	/// <summary>
	/// The setter first clears the highlight on the card holding the previous pick, and only then
	/// stores the new value. A previous value of 0 skips the clearing.
	/// </summary>
	public static int TempSelectUID
	{
		get { return _tempSelectUID; }
		set 
		{ 
			if (_tempSelectUID > 0 && _tempSelectUID > 0)
			{
				// Only the first active screen in this order is searched: TeamManageUI, then
				// PvpTeamUI in its manage state, then CastleTeamManageUI, then
				// CastleDefenceTeamManageUI. If no card for the old UID is found, nothing is
				// unhighlighted.
				if (TeamManageUI.Instance.gameObject.activeSelf)
				{
					ManageHeroCard card = TeamManageUI.Instance.GetListHeroCard(_tempSelectUID);
					if (card != null)
					{
						card.SelectCardTemp(false);
					}
				}
				else if (PvpTeamUI.Instance._state == PvpTeamUI.PvpTeamUIState.kPvPTeamManage && PvpTeamUI.Instance.gameObject.activeSelf)
				{
					ManageHeroCard card = PvpTeamManageUI.Instance.GetListHeroCard(_tempSelectUID);
					if (card != null)
					{
						card.SelectCardTemp(false);
					}
				}
				else if (CastleTeamManageUI.Instance.gameObject.activeSelf)
				{
					ManageHeroCard card = CastleTeamManageUI.Instance.GetListHeroCard(_tempSelectUID);
					if (card != null)
					{
						card.SelectCardTemp(false);
					}
				}
				else if (CastleDefenceTeamManageUI.Instance.gameObject.activeSelf)
				{
					ManageHeroCard card = CastleDefenceTeamManageUI.Instance.GetListHeroCard(_tempSelectUID);
					if (card != null)
					{
						card.SelectCardTemp(false);
					}
				}
			}

			// Stored last so the lookups above still search for the old UID.
			_tempSelectUID = value; 
		}
	}

	private BoxCollider _collider;
	/// <summary>
	/// Fetched on first access and cached. A missing BoxCollider returns null and is fetched again
	/// on the next access.
	/// </summary>
	public BoxCollider GetCollider
	{
		get
		{
			if (_collider == null)
			{
				_collider = base.gameObject.GetComponent<BoxCollider>();
			}
			return _collider;
		}
	}

	/// <summary>
	/// Fetched only in UpdateCard, and only for types 1..88. For any other card it stays null, so
	/// SelectCard and SelectCardTeam skip the drag toggle.
	/// </summary>
	private UIDragDropItem _dragdDropItem;

	//카메라 지정(스크롤시 사용)
	public UIDragCamera _dragCamera;

	//Card HeroInfo의 UID 정보
	private int _uid = 0;
	/// <summary>
	/// 0 means the card is not showing an owned hero: UpdateCardFromTid and
	/// UpdateCardMonsterFromTid set it to 0, and RefreshCard then does nothing.
	/// </summary>
	public int Uid { get { return _uid; } }
	private int _tid = 0;
	public int Tid { get { return _tid; } }

	/// <summary>
	/// After this, RefreshCard skips the card until a new UID is drawn; the visuals are left as
	/// they are.
	/// </summary>
	public void ClearUID()
	{
		_uid = 0;
		_tid = 0;
	}

	private int _heroGroup = 0;
	public int HeroKind { get { return _heroGroup; } }

	private int _heroEnchantExp = 0;
	/// <summary>
	/// The source depends on the Update method called last: EnchantNeedExp in UpdateCard,
	/// enchant_exp in UpdateCardFromHeroInfo, and 0 for table and monster cards.
	/// </summary>
	public int HeroEnchantExp { get { return _heroEnchantExp; } }


	public delegate void AfterClickCard( int uid, HeroCardType cardType );
	protected static AfterClickCard _afterClickCard;
	/// <summary>
	/// One static handler serves every card, so assigning it replaces any handler set before.
	/// OnClickCard calls it only for the evolution and sale types.
	/// </summary>
	public static AfterClickCard AfterClickCardDel
	{
		get { return _afterClickCard; }
		set { _afterClickCard = value; }
	}

	/// <summary>
	/// Working storage for the team-setting methods: the free slot index found and the party array
	/// that gets sent. Their values are never read back between clicks.
	/// </summary>
	private int nullPartyPosition;
	private int[] advTeamMembers;
	private int[] challengeTeamMembers;
	private int[] teamBattleMembers;
	private int[][] plunderAttackTeam;
	private int[] plunderDefenceTeam;
	private int[] pvpArenaMembers;

	/// <summary>
	/// Show and Hide call SetActive only when the state actually changes.
	/// </summary>
	public void Show()
	{
		if (gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
		}
	}

	public void Hide()
	{
		if (gameObject.activeSelf == true)
		{
			gameObject.SetActive(false);
		}
	}

	//DragCamera 지정
	public void SetScrollCamera(UIDraggableCamera cam)
	{
		// Does nothing unless the card has a UIDragCamera and a camera is passed.
		if (_dragCamera != null && cam != null)
		{
			_dragCamera.draggableCamera = cam;
		}
	}

	//리스트 업데이트용
	public void RefreshCard()
	{
		// Redraws from the inventory using the cached UID. Cards drawn from a table or a monster
		// have UID 0 and are skipped.
		if (_uid > 0)
		{
			UpdateCard(_uid);
		}
	}

	//Card 설정
	public void UpdateCard(int uid)
	{	
		// The card hides itself for a UID of 0 or less, a missing HeroInven, a UID not in
		// InfoLists, or a null entry. In those cases the cached uid, tid and other fields keep
		// their previous values.
		if (uid > 0)
		{
			// Formation-type cards are renamed "type@uid" (kArenaTeamMember2 with uid 5012 becomes
			// "84@5012") and get drag-drop turned on.
			if (HeroCardType.kFormationList <= _heroCardType && _heroCardType <= HeroCardType.kChallengeTowerMember3)
			{
				gameObject.name = string.Format("{0}@{1}", (int)_heroCardType, uid);

				// The component is enabled only when it is first fetched. If it was already cached
				// and later disabled by SelectCard, this call does not turn it back on.
				if (_dragdDropItem == null)
				{
					_dragdDropItem = gameObject.GetComponent<UIDragDropItem>();
					if (_dragdDropItem != null)
					{
						if (_dragdDropItem.enabled == false)
						{
							_dragdDropItem.enabled = true;
						}
					}
				}
			}

			if (HeroInven.Instance != null)
			{
				if (HeroInven.Instance.InfoLists.ContainsKey(uid) == true)
				{
					HeroInfo card_info = HeroInven.Instance.InfoLists[uid];
					if (card_info != null)
					{
						_uid = card_info.uid;

						_tid = card_info.hero_table_id;

						if (_sprGrade != null && _sprGrade.Length > 0)
						{
							for (int i = 0; i < _sprGrade.Length; i++)
							{
								_sprGrade[i].gameObject.SetActive(card_info.tableData.Grade > i);
							}
						}

						// Level 12 shows "Lv.12".
						if (_lblLevel != null)
						{
							_lblLevel.text = string.Format("Lv.{0}", card_info.level);
						}

						if (_lblEnchant != null)
						{
							// Enchant 3 shows "+3"; enchant 0 clears the label instead of showing
							// "+0".
							if (card_info.enchant > 0)
							{
								_lblEnchant.text = string.Format("+{0}", card_info.enchant);
							}
							else
							{
								_lblEnchant.text = string.Empty;
							}
						}

						// _lblTeam is shown only on inventory-list cards whose hero is in a
						// formation; every other type hides it.
						if (_heroCardType == HeroCardType.kHeroInvenList)
						{
							if (_lblTeam != null)
							{
								if (_heroCardType == HeroCardType.kHeroInvenList && card_info.IsTeamFormation() == true)
								{
									_lblTeam.gameObject.SetActive(true);
								}
								else
								{
									_lblTeam.gameObject.SetActive(false);
								}
							}
						}
						else if (_lblTeam != null)
						{
							_lblTeam.gameObject.SetActive(false);
						}


						if (_imgPortrait != null)
						{
							_imgPortrait.spriteName = card_info.tableData.IconID;
						}

						// The master mark is decided by table id, so every owned copy of that hero
						// shows it.
						if (_sprMaster != null)
						{
							_sprMaster.gameObject.SetActive(HeroInven.Instance.IsMasterHeroToTid(_tid));
						}

						// The new-sign, select highlight, leader and ready markers are always
						// reset, so a reused list card never keeps a marker from the hero it
						// showed before.
						if (_sprNewSign != null)
						{
							_sprNewSign.gameObject.SetActive(false);
						}

						if (_sprLock != null)
						{
							_sprLock.gameObject.SetActive(card_info.isLock);
						}

						if (_sprSelect != null)
						{
							_sprSelect.gameObject.SetActive(false);
						}

						if (_obj_leader != null)
							_obj_leader.SetActive(false);

						if (_obj_selectReady != null)
							_obj_selectReady.SetActive(false);

						// Both sprites must be assigned. attribute_id is looked up as an
						// EquipItemTableData id; an id of 0 or a missing row shows AttrIconDefault
						// on a grade-0 back.
						if (_imgAttribute != null && _imgAttributeGrade != null)
						{
							if (card_info.attribute_id > 0)
							{
								EquipItemTableData equip_prop = Table<EquipItemTableData>.GetProperty(card_info.attribute_id);
								if (equip_prop != null)
								{
									_imgAttribute.spriteName = equip_prop.Icon_Name;
									_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(equip_prop.Star);
								}
								else
								{
									_imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
									_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
								}
							}
							else
							{
								_imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
								_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
							}
						}

						// A hero with transcendence level 0 hides obj_trans. A missing table row
						// shows the badge with empty text.
						if ( obj_trans != null )
						{
							if ( 0 < card_info.trans_level )
							{
								obj_trans.SetActive(true);
								HeroTranscendenceTableData trans_data = 
									Table<HeroTranscendenceTableData>.GetProperty( card_info.hero_table_id );
								
								if ( trans_data != null )
									label_transGrade.text = (card_info.trans_level / trans_data.MaxLevelUp).ToString();
								else
									label_transGrade.text = string.Empty;
							}
							else
							{
								obj_trans.SetActive(false);
							}
						}

						// Cached for the HeroKind and HeroEnchantExp getters.
						_heroGroup = card_info.tableData.HeroKind;
						_heroEnchantExp = card_info.EnchantNeedExp;

						card_info = null;
					}
					else
					{
						Hide();
					}
				}
				else
				{
					Hide();
				}
			}
			else
			{
				Hide();
			}
		}
		else
		{
			Hide();
		}
	}

	/// <summary>
	/// Previews a hero that is not owned: uid 0, "Lv.1", no enchant, lock or transcendence. An
	/// unknown tid leaves the card untouched rather than hiding it, unlike UpdateCard.
	/// </summary>
	public void UpdateCardFromTid(int tid)
	{
		HeroTableData hero_prop = Table<HeroTableData>.GetProperty(tid);
		if (hero_prop != null)
		{
			_uid = 0;

			_tid = tid;
			
			if (_lblLevel != null)
			{
				_lblLevel.text = string.Format("Lv.{0}", 1);
			}

			if (_lblEnchant != null)
			{
				_lblEnchant.text = string.Empty;
			}

			if (_lblTeam != null)
			{
				_lblTeam.gameObject.SetActive(false);
			}


			if (_imgPortrait != null)
			{
				_imgPortrait.spriteName = hero_prop.IconID;
			}

			if (_sprMaster != null)
			{
				// Unlike UpdateCard, this method reads HeroInven.Instance without a null check.
				_sprMaster.gameObject.SetActive(HeroInven.Instance.IsMasterHeroToTid(_tid));
			}

			if (_sprNewSign != null)
			{
				_sprNewSign.gameObject.SetActive(false);
			}

			if (_sprLock != null)
			{
				_sprLock.gameObject.SetActive(false);
			}

			if (_sprSelect != null)
			{
				_sprSelect.gameObject.SetActive(false);
			}

			if (_obj_leader != null)
				_obj_leader.SetActive(false);

			if (_obj_selectReady != null)
				_obj_selectReady.SetActive(false);

			if (_sprGrade != null && _sprGrade.Length > 0)
			{
				for (int i = 0; i < _sprGrade.Length; i++)
				{
					_sprGrade[i].gameObject.SetActive(hero_prop.Grade > i);
				}
			}

			if (_imgAttribute != null && _imgAttributeGrade != null)
			{
				// The attribute comes from the hero table row, not from any owned copy.
				if (hero_prop.AttributeID > 0)
				{
					EquipItemTableData equip_prop = Table<EquipItemTableData>.GetProperty(hero_prop.AttributeID);
					if (equip_prop != null)
					{
						_imgAttribute.spriteName = equip_prop.Icon_Name;
						_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(equip_prop.Star);
					}
					else
					{
						_imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
						_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
					}
				}
				else
				{
					_imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
					_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
				}
			}

			if ( obj_trans != null )
				obj_trans.SetActive(false);

			// An unowned hero reports enchant exp 0.
			_heroGroup = hero_prop.HeroKind;
			_heroEnchantExp = 0;
			hero_prop = null;

		}
	}

	//강화 : 속성을 갱신하기 위함
	public void UpdateAttribute(int heroUID)
	{
		// Only the two attribute sprites change. A heroUID of 0 or less, or a missing sprite,
		// leaves them as they are. An unknown hero, attribute 0 or a missing equipment row falls
		// through to the default icon.
		if (heroUID > 0 && _imgAttribute != null && _imgAttributeGrade != null)
		{
			if (heroUID > 0)
			{
				HeroInfo card_info = HeroInven.Instance.GetHeroInfo(heroUID);
				if (card_info != null && card_info.attribute_id > 0)
				{
					EquipItemTableData equip_prop = Table<EquipItemTableData>.GetProperty(card_info.attribute_id);
					if (equip_prop != null)
					{
						_imgAttribute.spriteName = equip_prop.Icon_Name;
						_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(equip_prop.Star);
						// Returning here skips the default icon below.
						return;
					}
				}
			}

			_imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
			_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
		}
	}

	//편성에 필요한 카드정보 갱신
	public void UpdateCardFromHeroInfo(HeroInfo _info)
	{
		// Draws straight from the HeroInfo passed in instead of looking it up in InfoLists; null
		// does nothing. Unlike UpdateCard, it forces the level and enchant labels visible and
		// always hides the lock.
		if (_info != null)
		{
			_uid = _info.uid;

			_tid = _info.hero_table_id;

			if (_lblLevel != null)
			{
				_lblLevel.text = string.Format("Lv.{0}", _info.level);
				_lblLevel.gameObject.SetActive(true);
			}

			if (_lblEnchant != null)
			{
				if (_info.enchant > 0)
				{
					_lblEnchant.text = string.Format("+{0}", _info.enchant);

					// Moves the enchant label to a fixed spot. None of the other Update methods
					// moves it back, so a reused card keeps this position.
					_lblEnchant.transform.localPosition = new Vector3(-20, -46, 0);
					_lblEnchant.gameObject.SetActive(true);
				}
				else
				{
					_lblEnchant.text = string.Empty;
				}
			}

			if (_lblTeam != null)
			{
				_lblTeam.gameObject.SetActive(false);
			}


			if (_imgPortrait != null)
			{
				_imgPortrait.spriteName = _info.tableData.IconID;
			}

			if (_sprMaster != null)
			{
				_sprMaster.gameObject.SetActive(HeroInven.Instance.IsMasterHeroToTid(_tid));
			}

			if (_sprNewSign != null)
			{
				_sprNewSign.gameObject.SetActive(false);
			}

			if (_sprLock != null)
			{
				_sprLock.gameObject.SetActive(false);
			}

			if (_sprSelect != null)
			{
				_sprSelect.gameObject.SetActive(false);
			}

			if (_obj_leader != null)
				_obj_leader.SetActive(false);

			if (_obj_selectReady != null)
				_obj_selectReady.SetActive(false);

			if (_sprGrade != null && _sprGrade.Length > 0)
			{
				for (int i = 0; i < _sprGrade.Length; i++)
				{
					_sprGrade[i].gameObject.SetActive(_info.tableData.Grade > i);
				}
			}

			if (_imgAttribute != null && _imgAttributeGrade != null)
			{
				if (_info.attribute_id > 0)
				{
					// attribute_id is first tried as an AttributeTableData id. If no row matches,
					// it is read as an equipment id whose AttributeID points to the attribute row.
					// The back sprite then uses AttackAttributeGrade rather than Star.
					AttributeTableData attribute_prop = Table<AttributeTableData>.GetProperty(_info.attribute_id);
					if (attribute_prop == null)
					{
						EquipItemTableData equip_prop = Table<EquipItemTableData>.GetProperty(_info.attribute_id);
						attribute_prop = Table<AttributeTableData>.GetProperty(equip_prop.AttributeID);
					}

					if (attribute_prop != null)
					{
						_imgAttribute.spriteName = attribute_prop.IconID;
						_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(attribute_prop.AttackAttributeGrade);
					}
					else
					{
						_imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
						_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
					}
				}
				else
				{
					_imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
					_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
				}
			}

			if ( obj_trans != null )
			{
				if ( 0 < _info.trans_level )
				{
					obj_trans.SetActive(true);
					HeroTranscendenceTableData trans_data = 
						Table<HeroTranscendenceTableData>.GetProperty( _info.hero_table_id );
					
					if ( trans_data != null )
						label_transGrade.text = (_info.trans_level / trans_data.MaxLevelUp).ToString();
					else
						label_transGrade.text = string.Empty;
				}
				else
				{
					obj_trans.SetActive(false);
				}
			}

			_heroGroup = _info.tableData.HeroKind;
			// Stores enchant_exp here, whereas UpdateCard stores EnchantNeedExp.
			_heroEnchantExp = _info.enchant_exp;
		}
	}

	//카드 편성 선택(Sprite로 처리)
	public void SelectCard(bool isSelect)
	{
		// A selected card shows the highlight and loses drag, so a hero already placed cannot be
		// dragged again. Deselecting reverses both.
		if (_sprSelect != null)
		{
			if (_sprSelect.gameObject.activeSelf != isSelect)
			{
				_sprSelect.gameObject.SetActive(isSelect);
			}
		}

		// enabled == isSelect means the drag state is the opposite of what it should be: selecting
		// while drag is on turns drag off.
		if (_dragdDropItem != null && _dragdDropItem.enabled == isSelect)
		{
			_dragdDropItem.enabled = !isSelect;
		}
	}

	// 카드 편성 표시 (Label로 처리)
	public void SelectCardTeam( int teamNum )
	{
		// Any team number of 0 or more shows the label and disables drag: 0 shows it, -1 hides it
		// and re-enables drag.
		bool isShow = 0 <= teamNum;

		if (_lblTeam != null)
		{
			if (_lblTeam.gameObject.activeSelf != isShow)
			{
				_lblTeam.gameObject.SetActive(isShow);
			}
		}

		if (_dragdDropItem != null && _dragdDropItem.enabled == isShow)
		{
			_dragdDropItem.enabled = !isShow;
		}
	}

	/// <summary>
	/// Passing true highlights this card and makes it the pending pick, and the TempSelectUID
	/// setter unhighlights the previous card. Passing false only hides the sprite and leaves
	/// TempSelectUID unchanged.
	/// </summary>
	public void SelectCardTemp(bool isSelect)
	{
		if (_sprSelect != null)
		{
			_sprSelect.gameObject.SetActive(isSelect);
		}

		// OnClickCard passes true only when TempSelectUID differs from _uid. With equal values,
		// the setter would look up this same UID on the active screen and pass false to the card
		// it finds.
		if (isSelect == true)
		{
			TempSelectUID = _uid;
		}
	}

	/// <summary>
	/// Shows or hides the skill-up text, touching it only when its state changes.
	/// </summary>
	public void SkillUp(bool isSkillUp)
	{
		if (_txtSkillUp != null)
		{
			if (_txtSkillUp.gameObject.activeSelf != isSkillUp)
			{
				_txtSkillUp.gameObject.SetActive(isSkillUp);
			}
		}
	}

	#region 편성까지 최종적으로 해주는 처리 함수
	/// <summary>
	/// Team-battle placement. A pick that matches the party in CheckPartyMemberEqualTid is cleared
	/// and HeroPlaceErrCode10 is shown. Otherwise, while fewer than 3 members are placed, the pick
	/// goes into the first empty slot among indices 3, 4 and 5 and the party is sent. The party
	/// array must hold at least 6 entries.
	/// </summary>
	private void PvpTeamSetting()
	{
		if (PvpTeamUI.Instance._state == PvpTeamUI.PvpTeamUIState.kPvPTeamManage && PvpTeamUI.Instance.gameObject.activeSelf )
		{
			int heroEntryCnt = 0;
			if (HeroInven.Instance.HeroInvenData.teamBattle_party != null)
			{
				HeroInfo card_info = HeroInven.Instance.GetHeroInfo(TempSelectUID);
				if (HeroInven.Instance.CheckPartyMemberEqualTid(card_info, HeroInven.Instance.HeroInvenData.teamBattle_party) == true)
				{
					SelectCardTemp(false);
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
					return;
				}

				for (int i = 0; i < HeroInven.Instance.HeroInvenData.teamBattle_party.Length; i++)
				{
					if (HeroInven.Instance.HeroInvenData.teamBattle_party[i] > 0)
					{
						heroEntryCnt++;
					}
				}

				// Example: party {a, b, 0, 0, 0, 0} counts 2, so slot 3 gets the pick. With 3 or
				// more members the formation view is shown and nothing is sent.
				if (heroEntryCnt < 3)
				{
					if (HeroInven.Instance.HeroInvenData.teamBattle_party[3] == 0)
					{
						teamBattleMembers = HeroInven.Instance.HeroInvenData.teamBattle_party;
						teamBattleMembers[3] = TempSelectUID;

						HeroInven.Instance.Send_C2S_TeamBattleMemeberChange(teamBattleMembers);
					}
					else if (HeroInven.Instance.HeroInvenData.teamBattle_party[4] == 0)
					{
						teamBattleMembers = HeroInven.Instance.HeroInvenData.teamBattle_party;
						teamBattleMembers[4] = TempSelectUID;
					
						HeroInven.Instance.Send_C2S_TeamBattleMemeberChange(teamBattleMembers);
					}
					else if (HeroInven.Instance.HeroInvenData.teamBattle_party[5] == 0)
					{
						teamBattleMembers = HeroInven.Instance.HeroInvenData.teamBattle_party;
						teamBattleMembers[5] = TempSelectUID;
						
						HeroInven.Instance.Send_C2S_TeamBattleMemeberChange(teamBattleMembers);
					}
					
					// If slots 3..5 are all filled, the method returns without sending.
					return;
				}
				else
				{
					PvpTeamManageUI.Instance.ShowFormationTeamBattleMembers();
				}
			}
		}
	}

	/// <summary>
	/// Challenge-tower placement, run only while TeamManageUI is active. A matching pick is cleared
	/// silently, with no message box. Otherwise the first slot holding 0 gets the pick and the
	/// whole party is sent.
	/// </summary>
	private void ChallengeTeamSetting()
	{
		if (TeamManageUI.Instance.gameObject.activeSelf)
		{
			if (HeroInven.Instance.HeroInvenData.challenge_party != null)
			{
				HeroInfo card_info = HeroInven.Instance.GetHeroInfo(TempSelectUID);
				if (HeroInven.Instance.CheckPartyMemberEqualTid(card_info, HeroInven.Instance.HeroInvenData.challenge_party) == true)
				{
					SelectCardTemp(false);
					return;
				}

				for (int i = 0; i < HeroInven.Instance.HeroInvenData.challenge_party.Length; i++)
				{
					// Example: party {11, 0, 0} puts the pick at index 1. A party with no 0
					// entries falls through to ShowFormationMembers.
					if (HeroInven.Instance.HeroInvenData.challenge_party[i] == 0)
					{
						challengeTeamMembers = HeroInven.Instance.HeroInvenData.challenge_party;
						
						nullPartyPosition = i;
						
						challengeTeamMembers[nullPartyPosition] = TempSelectUID;
						
						HeroInven.Instance.Send_C2S_ChallengeTeamMemeberChange(challengeTeamMembers);

						return;
					}
				}

				// 빈슬롯이 없으면 1번 슬롯 표시
				TeamManageUI.Instance.ShowFormationMembers();
			}
		}
	}
	/// <summary>
	/// Same first-free-slot placement as the challenge tower, but for SelectPartyMembers, sent as
	/// Position.kTeam1.
	/// </summary>
	private void AdventureTeamSetting()
	{
		if (TeamManageUI.Instance.gameObject.activeSelf)
		{
			if (HeroInven.Instance.HeroInvenData.SelectPartyMembers != null)
			{
				HeroInfo card_info = HeroInven.Instance.GetHeroInfo(TempSelectUID);
				if (HeroInven.Instance.CheckPartyMemberEqualTid(card_info, HeroInven.Instance.HeroInvenData.SelectPartyMembers) == true)
				{
					SelectCardTemp(false);
					return;
				}

				for (int i = 0; i < HeroInven.Instance.HeroInvenData.SelectPartyMembers.Length; i++)
				{

					if (HeroInven.Instance.HeroInvenData.SelectPartyMembers[i] == 0)
					{
						advTeamMembers = HeroInven.Instance.HeroInvenData.SelectPartyMembers;
						
						nullPartyPosition = i;
						
						advTeamMembers[nullPartyPosition] = TempSelectUID;
						
						HeroInven.Instance.Send_C2S_Hero_Team_MemberChange(HeroEnum.Position.kTeam1, advTeamMembers);
						
						return;
					}
				}

				// 빈슬롯이 없으면 1번 슬롯 표시
				TeamManageUI.Instance.ShowFormationMembers();
			}
		}
	}
	/// <summary>
	/// Same first-free-slot placement, for pvparena_party, sent as Position.kTeam2.
	/// </summary>
	private void PvpArenaTeamSetting()
	{
		if (TeamManageUI.Instance.gameObject.activeSelf)
		{
			if (HeroInven.Instance.HeroInvenData.pvparena_party != null)
			{
				HeroInfo card_info = HeroInven.Instance.GetHeroInfo(TempSelectUID);
				if (HeroInven.Instance.CheckPartyMemberEqualTid(card_info, HeroInven.Instance.HeroInvenData.pvparena_party) == true)
				{
					SelectCardTemp(false);
					return;
				}

				for (int i = 0; i < HeroInven.Instance.HeroInvenData.pvparena_party.Length; i++)
				{
					if (HeroInven.Instance.HeroInvenData.pvparena_party[i] == 0)
					{
						pvpArenaMembers = HeroInven.Instance.HeroInvenData.pvparena_party;
						
						nullPartyPosition = i;
						
						pvpArenaMembers[nullPartyPosition] = TempSelectUID;
						
						HeroInven.Instance.Send_C2S_Hero_Team_MemberChange(HeroEnum.Position.kTeam2, pvpArenaMembers);
						
						return;
					}
				}
				
				// 빈슬롯이 없으면 1번 슬롯 표시
				TeamManageUI.Instance.ShowFormationMembers();
			}
		}
	}
	/// <summary>
	/// Plunder placement. The pick is checked against both parts of plunder_party and rejected with
	/// HeroPlaceErrCode10 on a match. HeroInven then tries the main team and after it the support
	/// team; a true result ends the method. If neither accepts the pick, the castle battle
	/// formation is shown.
	/// </summary>
	private void PlunderAttackPartySetting()
	{
		HeroInfo card_info = HeroInven.Instance.GetHeroInfo(TempSelectUID);
		if (HeroInven.Instance.CheckPartyMemberEqualTid(card_info, HeroInven.Instance.HeroInvenData.plunder_party[0]) == true || 
		    HeroInven.Instance.CheckPartyMemberEqualTid(card_info, HeroInven.Instance.HeroInvenData.plunder_party[1]) == true)
		{
			SelectCardTemp(false);
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
			return;
		}

		if (HeroInven.Instance.SetPlunderPartyEmptyMember(HeroEnum.PlunderAttackTeam.kMain, TempSelectUID) == true)
		{
			return;
		}
		if (HeroInven.Instance.SetPlunderPartyEmptyMember(HeroEnum.PlunderAttackTeam.kSupport, TempSelectUID) == true)
		{
			return;
		}

		CastleTeamManageUI.Instance.ShowFormationCastleBattleMembers();
	}

	/// <summary>
	/// World-boss placement follows the same order as plunder placement, using worldboss_party and
	/// SetWorldBossPartyEmptyMember.
	/// </summary>
	private void WorldBossRaidPartySetting()
	{
		HeroInfo card_info = HeroInven.Instance.GetHeroInfo(TempSelectUID);

		if (HeroInven.Instance.CheckPartyMemberEqualTid(card_info, HeroInven.Instance.HeroInvenData.worldboss_party[0]) == true || 
		    HeroInven.Instance.CheckPartyMemberEqualTid(card_info, HeroInven.Instance.HeroInvenData.worldboss_party[1]) == true)
		{
			SelectCardTemp(false);
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));

			return;
		}

		if (HeroInven.Instance.SetWorldBossPartyEmptyMember(HeroEnum.PlunderAttackTeam.kMain, TempSelectUID) == true)
		{
			return;
		}


		if (HeroInven.Instance.SetWorldBossPartyEmptyMember(HeroEnum.PlunderAttackTeam.kSupport, TempSelectUID) == true)
		{
			return;
		}

		CastleTeamManageUI.Instance.ShowFormationCastleBattleMembers();
	}

	/// <summary>
	/// Castle-defence placement. It gathers every placement's UID array, rejects a pick that
	/// matches the castle or any of placements 1..5, and puts it in the first free slot for the
	/// current defence state. It then sends all placements together through Send_Hero_Place.
	/// </summary>
	public void CheckTeamValue()
	{
		// The entry for placement p sits at index p - 1, so the array needs kMax - 1 entries and
		// placements are assumed to start at 1.
		int[][] typeHeroUIDs = new int[(int)HeroInven.PlacementEnum.kMax - 1][];
		typeHeroUIDs[(int)HeroInven.PlacementEnum.kSmith - 1] = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kSmith);
		typeHeroUIDs[(int)HeroInven.PlacementEnum.kMine - 1] = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kMine);
		typeHeroUIDs[(int)HeroInven.PlacementEnum.kAttribute - 1] = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kAttribute);
		typeHeroUIDs[(int)HeroInven.PlacementEnum.kElixir - 1] = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kElixir);
		typeHeroUIDs[(int)HeroInven.PlacementEnum.kLeather - 1] = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kLeather);
		typeHeroUIDs[(int)HeroInven.PlacementEnum.kCastle - 1] = HeroInven.Instance.GetPlaceHerosFromType(HeroInven.PlacementEnum.kCastle);

		HeroInfo card_info = HeroInven.Instance.GetHeroInfo(TempSelectUID);

		if (HeroInven.Instance.CheckPartyMemberEqualTid(card_info, typeHeroUIDs[(int)HeroInven.PlacementEnum.kCastle - 1]) == true)
		{
			SelectCardTemp(false);
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
			return;
		}

		// Asks HeroInven again for placements 1..5 by casting i + 1, separately from the arrays
		// gathered above.
		for (int i = 0; i < 5; i++)
		{
			if (HeroInven.Instance.CheckPartyMemberEqualTid(card_info, HeroInven.Instance.GetPlaceHerosFromType((HeroInven.PlacementEnum)(i + 1))) == true)
			{
				SelectCardTemp(false);
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroPlaceErrCode10"));
				return;
			}
		}

		// In the CastleTeam state, the first 0 in the castle array takes the pick.
		if (CastleDefenceTeamManageUI.Instance.CurDefenceTeamState == CastleDefenceTeamManageUI.DefenceTeamState.CastleTeam)
		{
			for (int i = 0; i < typeHeroUIDs[(int)HeroInven.PlacementEnum.kCastle - 1].Length; i++)
			{
				if (typeHeroUIDs[(int)HeroInven.PlacementEnum.kCastle - 1][i] == 0)
				{
					typeHeroUIDs[(int)HeroInven.PlacementEnum.kCastle - 1][i] = TempSelectUID;
					HeroInven.Instance.Send_Hero_Place(typeHeroUIDs);
					return;
				}
			}
		}
		else if (CastleDefenceTeamManageUI.Instance.CurDefenceTeamState == CastleDefenceTeamManageUI.DefenceTeamState.MaterialTeam)
		{
			// Index i holds placement i + 1 (the layout Send_Hero_Place sends), so this loop walks the
			// five material placements. Each placement is expected to have at least two slots.
			for (int i = 0; i < 5; i++)
			{
				if (typeHeroUIDs[i][0] == 0)
				{
					typeHeroUIDs[i][0] = TempSelectUID;
					HeroInven.Instance.Send_Hero_Place(typeHeroUIDs);
					return;
				}

				if (typeHeroUIDs[i][1] == 0)
				{
					typeHeroUIDs[i][1] = TempSelectUID;
					HeroInven.Instance.Send_Hero_Place(typeHeroUIDs);
					return;
				}
			}
		}

		// Reached when no free slot was found, or when the state is neither CastleTeam nor
		// MaterialTeam.
		CastleDefenceTeamManageUI.Instance.ShowFormationCastleDefenseMembers();
	}

	#endregion

	public void OnClickCard()
	{
		// 기본 슬롯으로 처리 + 슬롯 여분 유무도 판단
		if (_heroCardType == HeroCardType.kUnknown || _heroCardType == HeroCardType.kHeroInvenList)
		{
			// Runs only when HeroManageUI.Instance is present; the card then tells that screen
			// about its uid and marks itself selected.
			if (HeroManageUI.Instance)
			{
				HeroManageUI.Instance.SelectHero(_uid);
				SelectCard(true);
			}
		}
		else
		{
			if (_heroCardType == HeroCardType.kNoneClick)
			{
				return;
			}
			//강화, 합성, 진화, 판매
			else if (_heroCardType == HeroCardType.kHeroEvolutionList ||
			    _heroCardType == HeroCardType.kHeroEvolutionMaterial1 ||
			    _heroCardType == HeroCardType.kHeroEvolutionMaterial2 ||
			    _heroCardType == HeroCardType.kHeroEvolutionMaterial3 ||
			    _heroCardType == HeroCardType.kHeroEvolutionMaterial4 ||
			    _heroCardType == HeroCardType.kHeroEvolutionMaterial5 ||
			    _heroCardType == HeroCardType.kHeroSellList ||
			    _heroCardType == HeroCardType.kHeroSellMaterial
			)
			{
				// Receives the uid and the card type so one handler can tell the list from each
				// material slot; with no handler set, the click does nothing.
				if (_afterClickCard != null)
					_afterClickCard(_uid, _heroCardType);
			}
			else if ( HeroCardType.kHeroTranscendenceList == _heroCardType )
			{
				HeroTranscendenceUI.Instance.MaterialCardSetUp(this);
			}
			//달성 현황 슬롯
			else if (_heroCardType == HeroCardType.kFormationList)
			{
				// This PvP check is a separate if, outside the else-if chain below. If the PvP
				// manage screen and another formation screen are both active, both branches run.
				if (PvpTeamUI.Instance._state == PvpTeamUI.PvpTeamUIState.kPvPTeamManage 
				    && PvpTeamUI.Instance.gameObject.activeSelf == true)
				{
					// A second click on the card already picked cancels: TempSelectUID goes back
					// to 0 (clearing the highlight), the event card is cleared and the screen's
					// event slot is reset.
					if (TempSelectUID != _uid)
					{
						SelectCardTemp(true);
						// Records the clicked card object in FormationManageEvent before the
						// placement attempt.
						FormationManageEvent.FormationClickEventCard = gameObject;
						PvpTeamSetting();
					}
					else
					{
						TempSelectUID = 0;
						FormationManageEvent.FormationClickEventCard = null;
						PvpTeamManageUI.Instance.ResetEventSlot();
					}
				}

				if (CastleTeamManageUI.Instance.gameObject.activeSelf == true)
				{
					if (TempSelectUID != _uid)
					{
						SelectCardTemp(true);
						FormationManageEvent.FormationClickEventCard = gameObject;

						// Only town battle and boss raid place the pick; in any other state the
						// card is only marked.
						switch(CastleTeamManageUI.Instance.CurTeamState)
						{
						case BattleTypeEnum.kTownBattle:
							PlunderAttackPartySetting();
							break;
						case BattleTypeEnum.kBossRaid:
							WorldBossRaidPartySetting();
							break;
						}						
					}
					else
					{
						TempSelectUID = 0;
						FormationManageEvent.FormationClickEventCard = null;
						CastleTeamManageUI.Instance.ResetEventSlot();
					}
				}
				else if (TeamManageUI.Instance.gameObject.activeSelf == true)
				{
					if (TempSelectUID != _uid)
					{
						SelectCardTemp(true);
						FormationManageEvent.FormationClickEventCard = gameObject;
						
						switch(TeamManageUI.Instance.CurTeamState)
						{
						case BattleTypeEnum.kAdvQuest:
							AdventureTeamSetting();
							break;
						case BattleTypeEnum.kPvpArena:
							PvpArenaTeamSetting();
							break;
						case BattleTypeEnum.kChallengeTower:
							ChallengeTeamSetting();
							break;
						default:
							break;
						}						
					}
					else
					{
						TempSelectUID = 0;
						FormationManageEvent.FormationClickEventCard = null;
						TeamManageUI.Instance.ResetEventSlot();
					}
				}
				else if (CastleDefenceTeamManageUI.Instance.gameObject.activeSelf == true)
				{
					if (TempSelectUID != _uid)
					{
						SelectCardTemp(true);
						FormationManageEvent.FormationClickEventCard = gameObject;
						
						CheckTeamValue();

					}
					else
					{
						TempSelectUID = 0;
						FormationManageEvent.FormationClickEventCard = null;
						CastleDefenceTeamManageUI.Instance.ResetEventSlot();
					}
				}
			}
			//성 방어 리더 클릭
			else if (HeroCardType.kDefenceCastleTeam1 <= _heroCardType && _heroCardType <= HeroCardType.kDefenceAttributeTeam2)
			{
				//성 방어 영웅을 편성하고 있지 않을 때
				if (CastleDefenceTeamManageUI.Instance.IsLeaderSetMode == false)
				{
					// 드랍 처리(성,재료 대장간은 5명까지 보여지기 때문에
					CastleDefenceTeamManageUI.Instance.event_dragnDrop.SendOnDrop(this.gameObject);
					
					//리더
					if (_uid == HeroInven.Instance.GetTeamLeaderHeroUID(BattleTypeEnum.kTownBattleDeffense) )
					{
						// Outside leader mode, clicking a defence slot triggers a drop through
						// event_dragnDrop. If the hero was the town-defence leader, the leader is
						// also removed.
						HeroInven.Instance.RemoveLeaderUid(BattleTypeEnum.kTownBattleDeffense);
					}
				}
				//성 방어 영웅을 리더로 편성할 때
				else
				{
					// In leader mode, the click instead names this slot's hero as leader.
					CastleDefenceTeamManageUI.Instance.HeroCardLeaderClick(this.Uid);
				}
			}
			//성보 공격팀 멤버 클릭
			else if (HeroCardType.kPlunderMainTeamMember1 <= _heroCardType && _heroCardType <= HeroCardType.kPlunderMainTeamMember3)
			{
				// Plunder main-team slots (21..23) act only while CastleTeamManageUI is active: a
				// drop plus leader removal, or a leader pick in leader mode.
				if (CastleTeamManageUI.Instance.gameObject.activeSelf == true)
				{
					//성보 일때 영웅을 편성하고 있지 않을 때
					if (CastleTeamManageUI.Instance.IsLeaderSetMode == false)
					{
						// 드랍 처리
						CastleTeamManageUI.Instance.event_dragnDrop.SendOnDrop(this.gameObject);

						//리더
						if (_uid == HeroInven.Instance.GetTeamLeaderHeroUID(BattleTypeEnum.kTownBattle) )
						{
							HeroInven.Instance.RemoveLeaderUid(BattleTypeEnum.kTownBattle);
						}
					}
					//성보 일때 영웅을 리더로 편성할 때
					else
					{
						CastleTeamManageUI.Instance.HeroCardLeaderClick(Uid);
					}
				}
			}
			//성보 공격팀 서폿 클릭
			else if (HeroCardType.kPlunderSupportTeam1 <= _heroCardType && _heroCardType <= HeroCardType.kPlunderSupportTeam10)
			{
				// Support slots have no leader handling; the click only triggers a drop.
				if (CastleTeamManageUI.Instance.gameObject.activeSelf == true)
				{
					// 드랍 처리
					CastleTeamManageUI.Instance.event_dragnDrop.SendOnDrop(this.gameObject);
				}
			}
			//보레 공격팀 멤버 클릭
			else if (HeroCardType.kBossRaidMember1 <= _heroCardType && _heroCardType <= HeroCardType.kBossRaidMember3)
			{
				// Boss-raid main slots follow the plunder pattern, using the kBossRaid leader.
				if (CastleTeamManageUI.Instance.gameObject.activeSelf == true)
				{
					//보레 일때 영웅을 편성하고 있지 않을 때
					if (CastleTeamManageUI.Instance.IsLeaderSetMode == false)
					{
						// 드랍 처리
						CastleTeamManageUI.Instance.event_dragnDrop.SendOnDrop(this.gameObject);

						//리더
						if (_uid == HeroInven.Instance.GetTeamLeaderHeroUID(BattleTypeEnum.kBossRaid) )
						{
							HeroInven.Instance.RemoveLeaderUid(BattleTypeEnum.kBossRaid);
						}
					}
					//보레 일때 영웅을 리더로 편성할 때
					else
					{
						CastleTeamManageUI.Instance.HeroCardLeaderClick(Uid);
					}
				}
			}
			//보레 공격팀 서폿 클릭
			else if (HeroCardType.kBossRaidSupportTeam1 <= _heroCardType && _heroCardType <= HeroCardType.kBossRaidSupportTeam10)
			{
				if (CastleTeamManageUI.Instance.gameObject.activeSelf == true)
				{
					// 드랍 처리
					CastleTeamManageUI.Instance.event_dragnDrop.SendOnDrop(this.gameObject);
				}
			}
			//팀배틀 개인전 clicked
			else if (HeroCardType.kTeamBattleMember1 <= _heroCardType && _heroCardType <= HeroCardType.kTeamBattleMember6)
			{
				// Team-battle slots act only while the PvP manage screen is active, using the
				// kPvpTeam leader.
				if (PvpTeamUI.Instance._state == PvpTeamUI.PvpTeamUIState.kPvPTeamManage 
				    && PvpTeamUI.Instance.gameObject.activeSelf == true)
				{
					//팀배틀 개인전 일 때 영웅을 편성하고 있지 않을 때
					if (PvpTeamManageUI.Instance.IsLeaderSetMode == false)
					{
						// 드랍 처리
						PvpTeamManageUI.Instance.event_dragnDrop.SendOnDrop(this.gameObject);

						//리더
						if (_uid == HeroInven.Instance.GetTeamLeaderHeroUID(BattleTypeEnum.kPvpTeam) )
						{
							HeroInven.Instance.RemoveLeaderUid(BattleTypeEnum.kPvpTeam);
						}
					}
					//팀배틀 개인전 일 때 영웅을 리더로 편성할 때
					else
					{
						PvpTeamManageUI.Instance.HeroCardLeaderClick(Uid);
					}
				}
			}
			//모험, 투기장, 도전의탑 1~3번 슬롯
			else if (HeroCardType.kFormationAdvTeamMember1 <= _heroCardType && _heroCardType <= HeroCardType.kChallengeTowerMember3)
			{
				// The range 80..88 covers the adventure, arena and challenge-tower slots, so the
				// leader is looked up from TeamManageUI's current state.
				if (TeamManageUI.Instance.gameObject.activeSelf == true)
				{
					//개인전에서 영웅을 편성하고 있지 않을 때
					if (TeamManageUI.Instance.IsLeaderSetMode == false)
					{
						// 드랍 처리
						TeamManageUI.Instance.event_dragnDrop.SendOnDrop(this.gameObject);

						//리더
						if (_uid == HeroInven.Instance.GetTeamLeaderHeroUID(TeamManageUI.Instance.CurTeamState) )
						{
							HeroInven.Instance.RemoveLeaderUid(TeamManageUI.Instance.CurTeamState);
						}
					}
					//영웅을 리더로 편성할 때 : 개인전
					else
					{
						TeamManageUI.Instance.HeroCardLeaderClick(Uid);
					}
				}
			}
			//강화창 : 영웅 선택
			else if (_heroCardType == HeroCardType.kHeroEnchantList)
			{
				// Toggles on the highlight: a highlighted card removes its hero as material, and
				// any other card adds it. Without _sprSelect, the click does nothing.
				if (_sprSelect != null && HeroEnchantUI.Instance != null)
				{
					if (_sprSelect.gameObject.activeSelf == true)
					{
						HeroEnchantUI.Instance.RemoveMaterial(_uid);
					}
					else
					{
						HeroEnchantUI.Instance.AddMaterial(_uid);
					}
				}
			}
			//강화창 : 영웅 제거
			else if (	_heroCardType == HeroCardType.kHeroEnchantMaterial1 ||
			         	_heroCardType == HeroCardType.kHeroEnchantMaterial2 ||
			         	_heroCardType == HeroCardType.kHeroEnchantMaterial3 ||
			         	_heroCardType == HeroCardType.kHeroEnchantMaterial4 ||
			         	_heroCardType == HeroCardType.kHeroEnchantMaterial5)
			{
				if (HeroEnchantUI.Instance != null)
				{
					// A material slot can only remove its hero.
					HeroEnchantUI.Instance.RemoveMaterial(_uid);
				}
			}
			//합성 : 영웅 선택
			else if (_heroCardType == HeroCardType.kHeroMixList)
			{
				// Mix list cards toggle in the same way as the enhancement list.
				if (_sprSelect != null && HeroMixUI.Instance != null)
				{
					if (_sprSelect.gameObject.activeSelf == true)
					{
						HeroMixUI.Instance.RemoveMaterial(_uid);
					}
					else
					{
						HeroMixUI.Instance.AddMaterial(_uid);
					}
				}
			}
			//합성 : 영웅 제거
			else if (_heroCardType == HeroCardType.kHeroMixMaterial)
			{
				if (HeroMixUI.Instance != null)
				{
					HeroMixUI.Instance.RemoveMaterial(_uid);
				}
			}
		}
	}

	/// <summary>
	/// The leader and ready markers show opposite states: true shows the leader and hides the ready
	/// marker.
	/// </summary>
	public void LeaderSpriteActive( bool is_active )
	{
		_obj_leader.SetActive( is_active );
		_obj_selectReady.SetActive( !is_active );
	}

	/// <summary>
	/// The ready marker is hidden whichever way the leader is set.
	/// </summary>
	public void OnlyLeaderSpriteActive( bool is_active )
	{
		_obj_leader.SetActive( is_active );
		_obj_selectReady.SetActive( false );
	}


	/// <summary>
	/// Draws a monster. An unknown tid deactivates the card. UID 0 keeps RefreshCard from redrawing
	/// it, and all grade stars are hidden whatever the monster's strength.
	/// </summary>
	public void UpdateCardMonsterFromTid(int tid, int attributeID = 0)
	{
		MonsterTableData monster_prop = Table<MonsterTableData>.GetProperty(tid);
		if (monster_prop == null)
		{
			this.gameObject.SetActive( false );
			return;
		}

		if (monster_prop != null)
		{
			_uid = 0;
			
			_tid = tid;
			
			if (_sprGrade != null && _sprGrade.Length > 0)
			{
				for (int i = 0; i < _sprGrade.Length; i++)
				{
					_sprGrade[i].gameObject.SetActive(false);
				}
			}
			
			if (_lblLevel != null)
			{
				// The level comes from the monster table row.
				_lblLevel.text = string.Format("Lv.{0}", monster_prop.Level);
			}
			
			if (_lblEnchant != null)
			{
				_lblEnchant.text = string.Empty;
			}
			
			if (_lblTeam != null)
			{
				_lblTeam.gameObject.SetActive(false);
			}
			
			
			if (_imgPortrait != null)
			{
				_imgPortrait.spriteName = monster_prop.IconID;
			}
			
			if (_sprMaster != null)
			{
				_sprMaster.gameObject.SetActive(false);
			}
			
			if (_sprNewSign != null)
			{
				_sprNewSign.gameObject.SetActive(false);
			}
			
			if (_sprLock != null)
			{
				_sprLock.gameObject.SetActive(false);
			}
			
			if (_sprSelect != null)
			{
				_sprSelect.gameObject.SetActive(false);
			}
			
			if (_obj_leader != null)
				_obj_leader.SetActive(false);
			
			if (_obj_selectReady != null)
				_obj_selectReady.SetActive(false);

			if (_imgAttribute != null && _imgAttributeGrade != null &&
			    _imgAttribute != null && _imgAttributeGrade != null)
			{
				if (monster_prop.AttributeID > 0)
				{
					EquipItemTableData equip_prop = Table<EquipItemTableData>.GetProperty(monster_prop.AttributeID);
					if (equip_prop != null)
					{
						_imgAttribute.spriteName = equip_prop.Icon_Name;
						_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(equip_prop.Star);
					}
					else
					{
						_imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
						_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
					}
				}
				else
				{
					_imgAttribute.spriteName = EquipItemTableData.AttrIconDefault;
					_imgAttributeGrade.spriteName = EquipItemTableData.AttrIconBackName(0);
				}
			}

			if ( obj_trans != null )
				obj_trans.SetActive(false);

			// Monster cards report enchant exp 0.
			_heroEnchantExp = 0;
			
			monster_prop = null;
			
		}
	}
}
