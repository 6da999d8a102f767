/*
 * Builds one floor slot in the challenge-tower list. Init compares the slot's ChallengeLevelData
 * with ChallengeTowerUI._challengeFloor to choose the locked, open or cleared marker and whether
 * to fill the detail panel. The panel shows the boss, the monsters, the entry cost, the rewards,
 * the saved challenge party and two potion cards. Potion cards are created once and then refreshed
 * from the item inventory on each Init. Their selection flags become the uid and table-id arrays
 * sent with the start request. The start button either sends that request or first asks to spend
 * secret keys on a locked secret floor.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 현재 도전의탑에 관련된 우측의 drag돼는 UI를 나타내기 위한 UI Slot 1개를 구성 하기 위한 코드
/// </summary>

public class ChallengeSlot : MonoBehaviour 
{
	//포션 UI 인덱스
	private const int PORTION_ATTACK = 0;
	private const int PORTION_DEFENSE = 1;
	/// <summary>
	/// Sets the length of _portions and of both arrays returned by the potion getters.
	/// </summary>
	private const int PORTION_MAX = 2;

	//포션 아이템 테이블 ID
	private const int PORTION_TABLE_ID = 8011;

	public UILabel _lable_nowFloor;
	public int 	_slot_floor;
	
	public GameObject	OpenImg;
	public GameObject	ClearImg;
	public GameObject	LockImg;

	public GameObject	startBtnLockObj;

	// sub Part
	public GameObject subObj;
	public UILabel		_label_subTitle;
	public UISprite		_bossImg;
	public UISprite[]	_monsterImg;
	//보스속성
	public UISprite[] _sprite_attribute;
	public UISprite[] _sprite_attributeGrade;
	public UISprite		_sprite_key;
	public UILabel		_label_startButton;

	//Button Text
	public UILabel _txt_teamTitle;
	public UILabel _txt_itemuseTitle;
	public UILabel _txt_applymonsterTitle;
	public UILabel _txt_rewardTitle;
	public UILabel _txt_teamBtn;

	//optionMenu
	public UIToggle _checkAutoSkill;
	public UILabel _label_autoPrice;
	public UILabel _txt_autoSkill;
	public UILabel _txt_autoSkillSelect;
	/// <summary>
	/// Holds 0 until Localization reads the gold cost, and OnClickAutoSkill compares the player's
	/// gold against it.
	/// </summary>
	int _priceAutoSkill = 0;

	//Team Insert

	public GameObject	_heroCardPrefabs;
	
	List<ManageHeroCard> heroList;
	public GameObject[] _obj_teamSlotPos;

	ChallengeLevelData _data = null;
	
	public ChallengeRewardItem[] _rewardItems;
	public UITable _table_rewardItem;

	public UILabel	_selectExplain;

	private Portion[] _portions;
	public GameObject _portionPrefab;
	public GameObject[] _portionPositions;

	public ChallengeLevelData Data {
		get {
			return _data;
		}
	}

	void Localization()
	{
		//UseSkillAutoCostGold
		GlobalTableData priceAutoSkill = Table<GlobalTableData>.GetProperty( "UseSkillAutoCostGold" );
		// The gold price is read from the Note column of the global table entry.
		_priceAutoSkill = priceAutoSkill.Note;
		_label_autoPrice.text = _priceAutoSkill.ToString();

		_txt_autoSkillSelect.text = _txt_autoSkill.text = InGameMessageTable.GetPropertyFromLanguage( "label_advQuest_auto_Btn" );

		//team
		_txt_teamTitle.text = InGameMessageTable.GetPropertyFromLanguage( "Text_challnegTeam" );
		_txt_itemuseTitle.text = InGameMessageTable.GetPropertyFromLanguage( "Text_HeroUI_PvpArena_BuyItem" );
		_txt_applymonsterTitle.text = InGameMessageTable.GetPropertyFromLanguage( "Text_HeroUI_Adv_MonsterInfo" );
		_txt_rewardTitle.text = InGameMessageTable.GetPropertyFromLanguage( "AdventureRewardTitle" );
		_txt_teamBtn.text = InGameMessageTable.GetPropertyFromLanguage( "TopInfoUI_kFormationManageUI" );
	}

	public void Init( ChallengeLevelData _data )
	{
		this._data = _data;
		_checkAutoSkill.value = ChallengeTowerUI.Instance.IsAutoSkill;

		// Floors above the reached floor are locked. The reached floor is open unless every floor
		// is cleared. All lower floors, and the reached floor after a full clear, show as cleared.
		if( ChallengeTowerUI.Instance._challengeFloor < _data.ChallengeLevel )
		{
			LockImg.SetActive(true);
			OpenImg.SetActive(false);
			ClearImg.SetActive(false);
		}
		else if( ChallengeTowerUI.Instance._challengeFloor == _data.ChallengeLevel && ChallengeTowerUI.Instance.IsALLClear == false )
		{
			LockImg.SetActive(false);
			OpenImg.SetActive(true);
			ClearImg.SetActive(false);
		}
		else
		{
			LockImg.SetActive(false);
			OpenImg.SetActive(false);
			ClearImg.SetActive(true);
		}		
		
		_lable_nowFloor.text = string.Format( InGameMessageTable.GetPropertyFromLanguage("ChallengeTowerFloor"), _data.ChallengeLevel );
		_slot_floor = _data.ChallengeLevel;

		// The detail panel is filled for the reached floor and for higher floors; only the reached
		// floor shows it at once.
		if( _data.ChallengeLevel == ChallengeTowerUI.Instance._challengeFloor)
		{
			subObj.SetActive(true);
			startBtnLockObj.SetActive(false);

			//SubObj Init

			_label_subTitle.text = string.Format( "{0} {1}", Table<ChallengeModeData>.GetProperty(ChallengeTowerUI.Instance.c_info.challenge_mode_tid).Name, _lable_nowFloor.text );
			
			//보스이미지
			MonsterTableData bossData = Table<MonsterTableData>.GetProperty(_data.BossMob_ID);
			
			if(bossData != null )
			_bossImg.spriteName = bossData.IconID;
			
			for( int i = 0 ; i < _data.MobList.Length ; ++i )
			{
				MonsterTableData monsterData = Table<MonsterTableData>.GetProperty(_data.MobList[i]);
				
				if(monsterData != null && i < _monsterImg.Length)
				_monsterImg[i].spriteName = monsterData.IconID;
			}
			
			// An unopened secret floor shows the secret-key cost and the top bar's key count, and
			// switches the markers back to locked until the keys are spent.
			if(_data.SecretActivityItem_ID != 0 && !ChallengeTowerUI.Instance._secretOpen && !ChallengeTowerUI.Instance.IsALLClear)
			{
				ItemTableData itemData = Table<ItemTableData>.GetProperty(_data.SecretActivityItem_ID);			
				
				if(itemData != null)
				_sprite_key.spriteName = itemData.IconID;
				// The button reads as a minus sign, the entry cost and the challenge text; a cost
				// of 5 gives "-5 " followed by that text.
				_label_startButton.text = "-" + _data.SecretActivityItem_Count.ToString() + " " +  InGameMessageTable.GetPropertyFromLanguage( "label_Challenge" );
				
				TopInfoUI.Instance.ShowSecretKeyCount(ChallengeTowerSelectUI.Instance.ModeInfoData.secretkey_count);
				
				LockImg.SetActive(true);
				OpenImg.SetActive(false);
				ClearImg.SetActive(false);
			}
			else
			{
				ItemTableData itemData = Table<ItemTableData>.GetProperty(_data.ActivityItem_ID);			
				
				if(itemData != null)
				_sprite_key.spriteName = itemData.IconID;
				_label_startButton.text = "-" + _data.ActivityItem_Count.ToString() + " " +  InGameMessageTable.GetPropertyFromLanguage( "label_Challenge" );
			}
		}
		else if( _data.ChallengeLevel > ChallengeTowerUI.Instance._challengeFloor)
		{
			subObj.SetActive(false);
			// Higher floors keep the start button covered by startBtnLockObj, and only these
			// floors fill the boss attribute sprites.
			startBtnLockObj.SetActive(true);

			//SubObj Init
			_label_subTitle.text = string.Format( "{0} {1}", Table<ChallengeModeData>.GetProperty(ChallengeTowerUI.Instance.c_info.challenge_mode_tid).Name, _lable_nowFloor.text );
			
			//보스이미지
			MonsterTableData bossData = Table<MonsterTableData>.GetProperty(_data.BossMob_ID);
			
			if(bossData != null )
			_bossImg.spriteName = bossData.IconID;
			
			for( int i = 0 ; i < _data.MobList.Length ; ++i )
			{
				MonsterTableData monsterData = Table<MonsterTableData>.GetProperty(_data.MobList[i]);
				
				if(monsterData != null && i < _monsterImg.Length)
					_monsterImg[i].spriteName = monsterData.IconID;
			}
			//보스속성            
			AttributeTableData enemyAttribute = Table<AttributeTableData>.GetProperty( _data.Enemy_AttributeID );
			if( enemyAttribute != null )
			{
				for ( int i = 0; i < _sprite_attribute.Length; ++i )
				{
					_sprite_attribute[i].spriteName = enemyAttribute.IconID;
					_sprite_attributeGrade[i].spriteName = EquipItemTableData.AttrIconBackName(enemyAttribute.AttackAttributeGrade);
				}
			}

			if(_data.SecretActivityItem_ID != 0 )
			{
				ItemTableData itemData = Table<ItemTableData>.GetProperty(_data.SecretActivityItem_ID);			
				
				if(itemData != null)
				_sprite_key.spriteName = itemData.IconID;
				_label_startButton.text = "-" + _data.SecretActivityItem_Count.ToString() + " " +  InGameMessageTable.GetPropertyFromLanguage( "label_Challenge" );
				
				TopInfoUI.Instance.ShowSecretKeyCount(ChallengeTowerSelectUI.Instance.ModeInfoData.secretkey_count);
			}
			else
			{
				ItemTableData itemData = Table<ItemTableData>.GetProperty(_data.ActivityItem_ID);			
				
				if(itemData != null)
				_sprite_key.spriteName = itemData.IconID;
				_label_startButton.text = "-" + _data.ActivityItem_Count.ToString() + " " +  InGameMessageTable.GetPropertyFromLanguage( "label_Challenge" );
			}
		}
		else
		{
			// Cleared floors return here, so their rewards, party cards, potions and labels are
			// not set up.
			subObj.SetActive(false);
			return; 
		}
		
		// The loop stops at whichever is shorter, the reward list or the slot array, so
		// Reward_Counts[i] is read only for shown slots.
		for( int i = 0 ; i < _data.Reward_Items.Length && i < _rewardItems.Length ; ++i )
		{
			if(_data.Reward_Items[i] != 0 )
			{
				ItemTableData itemData = Table<ItemTableData>.GetProperty(_data.Reward_Items[i]);

				if(itemData != null  && _rewardItems.Length > i)
				{
					_rewardItems[i].obj_item.SetActive(true);
					_rewardItems[i].sprite_itemIcon.spriteName = itemData.IconID;
					_rewardItems[i].label_itemCount.text = _data.Reward_Counts[i].ToString();
				}else{
					_rewardItems[i].obj_item.SetActive(false);
				}
			}
			else
			{
				_rewardItems[i].obj_item.SetActive(false);
			}
		}
		
		// repositionNow asks the table to lay itself out again on its next update, instead of
		// right away.
		_table_rewardItem.repositionNow = true;

		// Cards from an earlier Init are destroyed before new ones are made, so calling Init again
		// does not stack duplicates.
		if( heroList != null )
		{
			for( int i = 0 ; i < heroList.Count ; ++i )
			{
				Destroy( heroList[i].gameObject );
			}	
		}
		
		heroList = new List<ManageHeroCard>();
		
		int[] challenge_Party = HeroInven.Instance.HeroInvenData.challenge_party;
		
		if( challenge_Party != null )
		{
			for( int i = 0 ; i < challenge_Party.Length ; ++i )
			{
				// Party entry i goes into team slot position i; entries of 0 or less leave that
				// position empty.
				if( challenge_Party[i] > 0 )
				{
					GameObject cardGo = NGUITools.AddChild( _obj_teamSlotPos[i], _heroCardPrefabs );
					
					ManageHeroCard scCard = cardGo.GetComponent<ManageHeroCard>();
					scCard.UpdateCard( challenge_Party [i] );
					
					BoxCollider cardCollider = cardGo.GetComponent<BoxCollider>();
					
					// With their colliders off, the party cards only display heroes and cannot be
					// clicked.
					if(cardCollider != null )
						cardCollider.enabled = false;
					
					heroList.Add (scCard);
				}	
			}
		}

		//포션 데이터 갱신
		SetPotionData();

		Localization();
	}

	public void OnClickedStart()
	{
		// IsSendWait blocks a second request while one is pending; OpenSecretFloor and this method
		// both set it before sending.
		if( ChallengeTowerUI.Instance.IsSendWait )
			return;
		
		if( ChallengeTowerUI.Instance.IsALLClear )
			return;
		
		// An unopened secret floor first asks for confirmation; the box calls OpenSecretFloor on
		// this object by name when accepted.
		if( _data.SecretActivityItem_ID != 0 && !ChallengeTowerUI.Instance._secretOpen )
		{
			MessageBoxUI.Instance.PushMessageBox( string.Format(InGameMessageTable.GetPropertyFromLanguage( "Txt_Message_OpenSecretFloor" ),_data.SecretActivityItem_Count.ToString()), this.gameObject,"OpenSecretFloor", InGameMessageTable.GetPropertyFromLanguage( "Txt_Message_OpenSecret" ));
			return;
		}
		
		ChallengeTowerUI.Instance.IsSendWait = true;
		// The potion uid array and the table-id array are sent together, with matching indexes.
		ChallengeTowerUI.Instance.Send_ChallengeStart( _data, GetSelectPortion(), GetSelectPortionTableID() );
	}	
	
	public void OpenSecretFloor()
	{
		ChallengeTowerUI.Instance.IsSendWait = true;		
		ChallengeTowerUI.Instance.Send_C2S_Challenge_SecretKey( _data );
	}
	
	public void OnClickedMainSlot()
	{
		// Only the reached floor and higher floors open their detail panel; SlotSubHide runs first
		// so that only this slot's panel is shown.
		if( _data.ChallengeLevel >= ChallengeTowerUI.Instance._challengeFloor )
		{
			ChallengeTowerUI.Instance.SlotSubHide();
			subObj.SetActive(true);
		}
	}

	public void OnClickAutoSkill()
	{
		if(_checkAutoSkill != null)
		{
			if(_checkAutoSkill.value)
			{
				// When the player lacks gold and auto skill is not free, a prompt to buy gold
				// appears and the toggle is turned back off, so IsAutoSkill stays unchanged.
				if (UserInfo.Instance != null && 
				    UserInfo.Instance.UserInfoData.gold < _priceAutoSkill && !UserInfo.Instance.IsAutoSkillFree())
				{
					MessageBoxUI.Instance.PushMessageBox( InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvPriceAutoSkill"), TopInfoUI.Instance.gameObject, "OnGoldButtonClick", InGameMessageTable.GetPropertyFromLanguage("_valueHeroAdvBuyGold"));
					_checkAutoSkill.value = false;
					return;
				}
				ChallengeTowerUI.Instance.IsAutoSkill = true;
			}
			else
			{
				ChallengeTowerUI.Instance.IsAutoSkill = false;
			}
		}
	}

	#region Message
	
	public void OnClickedTeamManage()
	{
		TeamManageUI.Instance.Show( BattleTypeEnum.kChallengeTower, TeamFormationShowType.Normal );
		
		// The tower UI is hidden while team management is open.
		ChallengeTowerUI.Instance._uiObj.SetActive(false);
	}

	#endregion

	#region Potion

	public void SetPotionData()
	{
		_selectExplain.text = string.Empty;

		int tableId = 0;
		ItemInfo info = null;

		// The cards are created only when _portions is null, so later calls just refresh counts
		// and selection.
		if (_portions == null)
		{
			GameObject cardGo = null;
			
			_portions = new Portion[PORTION_MAX];
			
			for (int i = 0; i < PORTION_MAX; ++i)
			{
				cardGo = NGUITools.AddChild(_portionPositions[i], _portionPrefab);

				if (cardGo != null)
				{
					tableId = PORTION_TABLE_ID + (i * 10);
					
					// Portion is a struct, but assigning through the array element writes straight
					// into the stored copy.
					_portions[i].Card = cardGo.GetComponent<HeroPortionCard>();

					_portions[i].Card.UpdateCard(tableId, i);
					_portions[i].IsSelect = false;

					cardGo.name = string.Format( "HeroPotionCard{0}", i+1 );
				}
			}
		}
		
		for (int i = 0; i < PORTION_MAX; ++i)
		{
			tableId = PORTION_TABLE_ID + (i * 10);
			
			// The inventory is searched by table id for each potion slot.
			info = System.Array.Find( ItemInven.Instance.ItemInvenData.item, ( ItemInfo aInfo) => { return aInfo.item_table_id == tableId; });
			if (info != null)
			{
				_portions[i].Info = info;
				_portions[i].Card.SetCount(info.stack_count);

				// A stack count of zero or less clears the selection, so an empty potion cannot be
				// sent.
				if(info.stack_count <= 0)
					_portions[i].IsSelect = false;
			}
			else
			{
				// A potion missing from the inventory gets a placeholder ItemInfo that holds only
				// its table id, with a count of 0 and no selection.
				ItemInfo tmpInfo = new ItemInfo();
				tmpInfo.item_table_id = tableId;
				
				_portions[i].Info = tmpInfo;
				_portions[i].Card.SetCount(0);

				_portions[i].IsSelect = false;
			}
		}
	}
	
	public void SelectPortionText(int tableId, int position)
	{
		// Each call flips the selection of that slot and writes its name and tooltip into the
		// explanation label.
		if (0 < tableId && position < _portions.Length)
		{
			string subject = string.Empty;
			string explain = string.Empty;

			_portions[position].IsSelect = !_portions[position].IsSelect;

			switch (position)
			{
			case PORTION_ATTACK:
			case PORTION_DEFENSE:
			{
				subject = _portions[position].Info.tableData.Name;
				explain = _portions[position].Info.tableData.ToolTip;
				break;
			}
			default:
			{
				subject = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemEmpty");
				explain = string.Empty;
				break;
			}
			}
			
			_selectExplain.text = string.Format("{0}            {1}", subject, explain);
		}
	}

	public int[] GetSelectPortion()
	{
		int[] portionArr = new int[PORTION_MAX];

		for (int i = 0; i < PORTION_MAX; ++i)
		{
			if (_portions[i].Info != null)
			{
				// Selected slots give the inventory uid and others give 0; with only the attack
				// potion selected and uid 42, the result is [42, 0].
				portionArr[i] = _portions[i].IsSelect ? _portions[i].Info.uid : 0;
			}
			else
			{
				portionArr[i] = 0;
			}
		}
		
		return portionArr;
	}

	public int[] GetSelectPortionTableID()
	{
		int[] portionArr = new int[PORTION_MAX];		

		// Returns all zeros when the potion cards have not been built; otherwise a selected slot
		// gives its table id, such as [8011, 0].
		if(_portions != null && _portions.Length == PORTION_MAX)
		{
			for (int i = 0; i < PORTION_MAX; ++i)
			{
				if (_portions[i].Info != null)
				{
					portionArr[i] = _portions[i].IsSelect ? _portions[i].Info.item_table_id : 0;
				}
				else
				{
					portionArr[i] = 0;
				}
			}
		}

		return portionArr;
	}

	#endregion

	[System.Serializable]
	public class ChallengeRewardItem
	{
		public GameObject obj_item;
		public UISprite sprite_itemIcon;
		public UILabel label_itemCount;
	}

	/// <summary>
	/// A value type that pairs a potion's inventory record with its card and selection image.
	/// </summary>
	public struct Portion
	{
		private bool _isSelect;
		private ItemInfo _info;
		private HeroPortionCard _card;
		private UISprite _selectImg;

		public bool IsSelect
		{
			get {
				return _isSelect;
			}
			// Setting the flag also updates the card's selected look and shows or hides the
			// selection image when either one exists.
			set {
				_isSelect = value;
				
				if (_card != null)
					_card.SelectCard(value);
				
				if (_selectImg != null)
					_selectImg.gameObject.SetActive(value);
			}
		}

		public ItemInfo Info
		{
			get {
				return _info;
			}
			set {
				_info = value;
			}
		}

		public HeroPortionCard Card
		{
			get {
				return _card;
			}
			set {
				_card = value;
			}
		}

		public UISprite SelectImg
		{
			get {
				return _selectImg;
			}
			set {
				_selectImg = value;
			}
		}
	}

}
