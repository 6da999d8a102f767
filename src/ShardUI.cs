/*
 * Drives a shard exchange panel where the player spends per-area shards, or jewels when short of
 * shards, to obtain a normal or boss hero tied to that area. Opening the panel localizes its
 * labels once, switches QuestStagePanel into SHARDPANEL and fills the view from the ShardTableData
 * row and the user's areaBossShard entry for the selected area; tab clicks change _shardState and
 * refill the view. A get button asks for confirmation, then sends a request whose reply comes back
 * through handlers registered in Start. The reply either shows the obtained hero and refreshes
 * once UserInfo reports an update, or explains the refusal and may offer a jewel purchase.
 * CheckNewSign runs on enable, on exit and after each refresh, and sets the new-item sign from
 * per-area flags kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShardUI : MonoBehaviour 
{
	#region vars	
	// panel
	private bool _isFirstShow = true;
	/// <summary>
	/// Singleton reference assigned in Awake; a second ShardUI destroys its own GameObject and
	/// leaves this value unchanged.
	/// </summary>
	public static ShardUI Instance;
	/// <summary>
	/// Values 0 to 5 are used directly as indexes into the ShardTableData rows, _TabArea and
	/// areaBossShard, and as the areaIndex sent to the server; MAX equals the number of areas, 6.
	/// </summary>
	public enum ShardState
	{
		UNKNOWN = -1,
		FAIRYFOREST,
		BURNINGLABYRINTH,
		OLDTEMPLE, 
		DESOLACE,
		TEMPLE, 
		ICEVALLEY, 
		MAX
	}

	/// <summary>
	/// Sent as useType: SHARD (0) pays with the area's shards, JEWEL (1) pays with jewels after the
	/// server reports too few shards.
	/// </summary>
	public enum GetShardType
	{
		UNKNOWN = -1,
		SHARD,
		JEWEL,
	}

	public GameObject				_uiObj;
	public GameObject				_shardPanel;
	/// <summary>
	/// Tab objects indexed by ShardState; each one's child UILabel supplies the area name shown in
	/// messages and headers, and its UIToggle marks the selected tab.
	/// </summary>
	public GameObject[]				_TabArea;
	public UILabel[]				_tabAreaName;
	public UISprite					_buttonExit;
	public UISprite					_ImageNormalComplete;
	public UISprite					_ImageBossComplete;
	public UISprite[]				_ImageAreaShard;
	public UISprite					_ImageNormalMonster;
	public UISprite					_ImageBossMonster;
	public UILabel[]				_TextAreaName;
	public UILabel					_TextMyShardCount;
	public UILabel					_TextNormalNeedCount;
	public UILabel					_TextBossNeedCount;
	public UILabel					_TextNormalMax;
	public UILabel					_TextMyNormalCount;
	public UILabel					_TextBossMax;
	public UILabel					_TextMyBossCount;
	public UILabel					_TextMapShardCount;
	public UISprite					_ImageMapShardIcon;
	public UILabel					_label_shard_title;
	public UILabel					_label_shard_monster_count;
	public UILabel					_label_shard_get_boss;
	public UILabel					_label_shard_get_monster;
	public UILabel					_label_shard_panel_title;
	public UILabel					_label_shard_explan;
	public UILabel					_normalMonsterToolTip;
	public UILabel					_label_shard_consume_count_boss;
	public UILabel					_label_shard_consume_count_monster;
	public UILabel					_label_shard_boss_button;
	public UILabel					_label_shard_monster_button;
	/// <summary>
	/// Currently selected area; it drives every request and most lookups, and on exit it is reset
	/// to the stage index from QuestStagePanel.
	/// </summary>
	public ShardState				_shardState;
	public GetShardType				_getShardType;

	// message structure
	public S2C_GetShardMonsterBoss	getShardMonsterBoss;
	public S2C_GetShardMonsterNormal getShardMonsterNormal;

	// private var
	private ShardTableData			shardData;
	private int[]					_myShardCount;
	private bool					_isUpdate = false;


	//영웅뱃지정보
	public UITable _bossGradeTable;
	public UISprite[] _bossGradeStars;
	public HeroTableData bossData;
	#endregion

	/// <summary>
	/// Area passed to the last SetPanelData call; SettingShardCount uses it to find the user's
	/// matching areaBossShard entry.
	/// </summary>
	public int	_area_Num;

	// get
	public UIProgressBar _Boss_Progress;
	public UIProgressBar _Normal_Progress;
	public UILabel _label_Boss_Progress;
	public UILabel _label_Normal_Progress;
	public GameObject _BossCountObj;
	public GameObject _NormalCountObj;
	/// <summary>
	/// The white or gray colour set in SettingShardCount is also the enabled state that
	/// OnClickGetMonster checks before it asks for confirmation.
	/// </summary>
	public UISprite _getBossShardButton_sprite;
	public UISprite _getNormalShardButton_sprite;
	public UILabel _staticlabel_boss_getnumber;
	public UILabel _staticlabel_normal_getnumber;
	public UILabel _staticlabel_boss_GetText;
	public UILabel _staticlabel_normal_GetText;

	public UISprite _spr_newSign;
	/// <summary>
	/// Prefixes for PlayerPrefs keys built with an area index appended, such as "BossShard_3", that
	/// hold a 0 or 1 flag used by CheckNewSign.
	/// </summary>
	private const string _getBossShard = "BossShard_";
	private const string _getNormalShard = "NormalShard_";

	/// <summary>
	/// Kept as fields so that, when the boss row is missing in SetPanelData, the sprites keep the
	/// names from the previous area instead of being cleared.
	/// </summary>
	string areaImageName;
	string monsterImageName;
	string bossImageName;
	string areaName;

	void Awake ()
	{
		// Only the first instance survives; a later one removes its whole GameObject and returns
		// before taking the Instance slot.
		if (Instance != null)
		{
			Destroy(this.gameObject);
			return;
		}

		Instance = this;
    }

	// Use this for initialization
	void Start () 
	{
		_uiObj.SetActive(true);
		// Registers the reply handlers for both request types; the Send methods depend on this
		// registration to receive results.
		PacketManager.Instance.AddPacket(PacketType.Shard_Get_Normal, new EventHandler(Recv_GetShardMonsterNormal));
		PacketManager.Instance.AddPacket(PacketType.Shard_Get_Boss, new EventHandler(Recv_GetShardMonsterBoss));
		_ImageNormalComplete.gameObject.SetActive(false);
		_ImageBossComplete.gameObject.SetActive(false);
		// The tooltip starts hidden and is shown only while the normal monster image is pressed.
		if(_normalMonsterToolTip.gameObject.activeSelf)
		{
			_normalMonsterToolTip.gameObject.SetActive(false);
		}
	}

	void Localization()
	{
		if(_label_shard_panel_title != null) 
			_label_shard_panel_title.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUI");
		if(_label_shard_explan != null)
			_label_shard_explan.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUIExplan");
		if(_label_shard_monster_count != null)
			_label_shard_monster_count.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUICount");		
		if(_label_shard_get_monster != null)
			_label_shard_get_monster.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUIGradeMonster");
		if(_label_shard_boss_button != null)
			_label_shard_boss_button.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Get_Material");
		if(_label_shard_monster_button != null)
			_label_shard_monster_button.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Get_Material");

		// Both "get number" labels share one localized string, and the assignment runs only when
		// both labels exist.
		if(_staticlabel_boss_getnumber != null && _staticlabel_normal_getnumber != null)
			_staticlabel_boss_getnumber.text = _staticlabel_normal_getnumber.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUIGetNumber");
		_staticlabel_boss_GetText.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUIGetBoss");
		_staticlabel_normal_GetText.text = InGameMessageTable.GetPropertyFromLanguage("TextShardUIGetMonster");

		// Tab label i takes the Tab_Name of table row i, so _tabAreaName needs at least as many
		// entries as the table has rows.
		if(Table<ShardTableData>.DataList != null)
		{
			for(int i = 0; i < Table<ShardTableData>.DataList.Length; i++)
			{
				ShardTableData data = Table<ShardTableData>.DataList[i];
				_tabAreaName[i].text = data.Tab_Name;
			}
		}
	}

 	void Update () 
	{
	}

	/// <summary>
	/// Re-evaluates the new-item sign every time this object becomes active.
	/// </summary>
	void OnEnable()
	{
		CheckNewSign();
	}

	/// <summary>
	/// Shows the sign's GameObject when any area has something claimable, and enables the sprite
	/// only when a claim is seen while its stored flag is still 0, so each availability period
	/// lights the sprite once.
	/// </summary>
	void CheckNewSign()
	{
		// Starts hidden both ways, so the checks below only ever turn the two flags on.
		_spr_newSign.gameObject.SetActive(false);
		_spr_newSign.enabled = false;

		if (UserInfo.Instance.UserInfoData.areaBossShard != null)
		{
			for (int i = 0; i < UserInfo.Instance.UserInfoData.areaBossShard.Length; i++)
			{
				// The first loop stops at the first qualifying area. Its tests join boss and
				// normal with OR at each step, so a boss timer at zero together with a normal
				// count under its limit also passes.
				if (UserInfo.Instance.UserInfoData.areaBossShard[i].next_boss_time <= 0 || UserInfo.Instance.UserInfoData.areaBossShard[i].next_normal_time <= 0)
				{
					// The table row is looked up by the entry's areaIndex, not by its position in
					// areaBossShard.
					ShardTableData shardTableData = Table<ShardTableData>.DataList[UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex];
					if (shardTableData.BossGetCount > UserInfo.Instance.UserInfoData.areaBossShard[i].getCountBoss
						|| shardTableData.MonsterGetCount > UserInfo.Instance.UserInfoData.areaBossShard[i].getCountNormal)
					{
						if (shardTableData.BossShardCount < UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount
							|| shardTableData.MonsterShardCount < UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount)
						{
							_spr_newSign.gameObject.SetActive(true);
							break;
						}
					}
				}
			}

			// The second loop checks each area on its own and keeps the PlayerPrefs flag in step
			// with the current state.
			for (int i = 0; i < UserInfo.Instance.UserInfoData.areaBossShard.Length; i++)
			{
				int bossResult = PlayerPrefs.GetInt(_getBossShard + UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex, 0);
				int normalResult = PlayerPrefs.GetInt(_getNormalShard + UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex, 0);

				ShardTableData shardTableData = Table<ShardTableData>.DataList[UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex];

				// Flag 0 means this boss availability has not been announced yet. When the timer
				// is done, the count is under the limit and more shards are held than needed
				// (strictly more), the sprite lights and the flag becomes 1.
				if (bossResult == 0)
				{
					if (UserInfo.Instance.UserInfoData.areaBossShard[i].next_boss_time <= 0 && shardTableData.BossGetCount > UserInfo.Instance.UserInfoData.areaBossShard[i].getCountBoss
						&& shardTableData.BossShardCount < UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount)
					{
						_spr_newSign.enabled = true;
						PlayerPrefs.SetInt(_getBossShard + UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex, 1);
					}
				}
				else
				{
					// With the flag at 1, it drops back to 0 once the timer restarts, the get
					// count passes the limit or the shards fall below the cost, so the next
					// availability is announced again. If the claim is still available, neither
					// branch applies and the sprite stays off.
					if (UserInfo.Instance.UserInfoData.areaBossShard[i].next_boss_time > 0
						|| shardTableData.BossGetCount < UserInfo.Instance.UserInfoData.areaBossShard[i].getCountBoss
						|| shardTableData.BossShardCount > UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount)
					{
						PlayerPrefs.SetInt(_getBossShard + UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex, 0);
					}
				}

				// The same announce-and-reset rule applies to normal monsters, using
				// next_normal_time, MonsterGetCount and MonsterShardCount.
				if (normalResult == 0)
				{
					if (UserInfo.Instance.UserInfoData.areaBossShard[i].next_normal_time <= 0 && shardTableData.MonsterGetCount > UserInfo.Instance.UserInfoData.areaBossShard[i].getCountNormal
						&& shardTableData.MonsterShardCount < UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount)
					{
						_spr_newSign.enabled = true;
						PlayerPrefs.SetInt(_getNormalShard + UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex, 1);
					}
				}
				else
				{
					if (UserInfo.Instance.UserInfoData.areaBossShard[i].next_normal_time > 0
						|| shardTableData.MonsterGetCount < UserInfo.Instance.UserInfoData.areaBossShard[i].getCountNormal
						|| shardTableData.MonsterShardCount > UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount)
					{
						PlayerPrefs.SetInt(_getNormalShard + UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills every panel element for one area. The max and cost labels read row areaNum, while the
	/// area-name headers and consume counts read _shardState, so callers pass (int)_shardState to
	/// keep them matched.
	/// </summary>
	public void SetPanelData(int areaNum)
	{
		_area_Num = areaNum;
		shardData = Table<ShardTableData>.DataList[areaNum];
		_TextNormalMax.text = shardData.MonsterGetCount.ToString();
		_TextBossMax.text = shardData.BossGetCount.ToString();
		_TextNormalNeedCount.text = shardData.MonsterShardCount.ToString();		
		_TextBossNeedCount.text = shardData.BossShardCount.ToString();

		if(_normalMonsterToolTip != null)
			_normalMonsterToolTip.text = Table<ShardTableData>.DataList[areaNum].ToolTip;

		// Headers are only rewritten while the panel is open; each copies the selected tab's label
		// text.
		if(_shardPanel.activeSelf)
		{
			for(int i = 0; i < _TextAreaName.Length; i++)
			{
				_TextAreaName[i].text = _TabArea[(int)_shardState].GetComponentInChildren<UILabel>().text;
			}
		}

		// Gen hero info
		bossData = Table<HeroTableData>.GetProperty(shardData.BossID);
		if(bossData != null)
		{
			areaImageName = shardData.ShardIcon;
			monsterImageName = shardData.MonsterIcon;
			bossImageName = bossData.IconID;

			// Shows the first Grade stars and hides the rest; Grade 3 shows stars 0, 1 and 2.
			// Reposition then lays out the visible stars again.
			for(int i = 0; i < _bossGradeStars.Length; i++)
				_bossGradeStars[i].gameObject.SetActive((i < bossData.Grade));
			_bossGradeTable.Reposition();
		}

		for(int i = 0; i < _ImageAreaShard.Length; i++)
		{
			_ImageAreaShard[i].spriteName = areaImageName;
		}
		_ImageNormalMonster.spriteName = monsterImageName;
		_ImageBossMonster.spriteName = bossImageName;

		// Must run after shardData and _area_Num are set above, because SettingShardCount reads
		// both.
		SettingShardCount();

		if(_label_shard_get_boss != null && bossData != null)
			_label_shard_get_boss.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TextShardUIGradeBossStage"),
				bossData.Grade);
		if(_label_shard_consume_count_boss != null)
			_label_shard_consume_count_boss.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TextShardUIConsumeCount"),
				Table<ShardTableData>.DataList[(int)_shardState].BossShardCount);
		if(_label_shard_consume_count_monster != null)
			_label_shard_consume_count_monster.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TextShardUIConsumeCount"),
				Table<ShardTableData>.DataList[(int)_shardState].MonsterShardCount);

		//mapShard
		if(QuestStagePanel.Instance._state == QuestStagePanel.QuestStageState.NORMAL)
		{
			_ImageMapShardIcon.spriteName = areaImageName;
		}
	}

	/// <summary>
	/// Opens the panel for the current _shardState; the state becomes SHARDPANEL before
	/// SetPanelData, so SettingShardCount writes the count into the panel label instead of the map
	/// label.
	/// </summary>
	public void OnClickShardPanel()
	{
		// Localization
		if (_isFirstShow == true)
		{
			Localization();
			_isFirstShow = false;
		}

		if (_shardPanel != null)
		{
			QuestStagePanel.Instance._state = QuestStagePanel.QuestStageState.SHARDPANEL;

			_shardPanel.gameObject.SetActive(true);
			// Setting the UIToggle highlights the tab that matches the area being shown.
			_TabArea[(int)_shardState].GetComponent<UIToggle>().value = true;
			SetPanelData((int)_shardState);

			// The world boss effect is hidden while the panel is open and shown again in
			// OnClickExit.
			if(QuestLobbyUI.Instance._worldBossEffect.activeSelf)
				QuestLobbyUI.Instance._worldBossEffect.SetActive(false);
		}
	}

	/// <summary>
	/// Acts only when the panel is open and an exit button is set. It returns the stage panel to
	/// NORMAL, resets the selected area to the current stage and rechecks the new-item sign.
	/// </summary>
	public void OnClickExit()
	{
		if(_shardPanel.gameObject.activeSelf)
		if (_buttonExit != null)
		{
			QuestStagePanel.Instance._state = QuestStagePanel.QuestStageState.NORMAL;

			_shardPanel.gameObject.SetActive(false);
			// The stage index is cast straight to ShardState, so stage numbers map one-to-one onto
			// area values.
			_shardState = (ShardState)QuestStagePanel.Instance.GetStageIdx();

			CheckNewSign();

			if(!QuestLobbyUI.Instance._worldBossEffect.activeSelf)
				QuestLobbyUI.Instance._worldBossEffect.SetActive(true);
		}
	}

	/// <summary>
	/// Dispatches on the clicked button's GameObject name. A gray button returns at once; a white
	/// one pushes a confirmation whose message includes the shard cost and area name, plus the boss
	/// grade for the boss case. The box receives this GameObject and the name of the Send method
	/// that issues the request.
	/// </summary>
	public void OnClickGetMonster(GameObject obj)
	{
		switch(obj.name)
		{
		case "GetNormalButton":
			{
				if(_getNormalShardButton_sprite.color != Color.white)
					return;
				MessageBoxUI.Instance.PushMessageBox(string.Format(
						InGameMessageTable.GetPropertyFromLanguage("ShardGetMonsterNormal"),
						shardData.MonsterShardCount.ToString(),
						_TabArea[(int)_shardState].GetComponentInChildren<UILabel>().text),
						gameObject, "Send_GetShardMonsterNormal",
						InGameMessageTable.GetPropertyFromLanguage( "_staticButtonLabel_Ok"));
				break;
			}
		case "GetBossButton":
			{
				if(_getBossShardButton_sprite.color != Color.white)
					return;
				MessageBoxUI.Instance.PushMessageBox(string.Format(
						InGameMessageTable.GetPropertyFromLanguage("ShardGetMonsterBoss"),
						shardData.BossShardCount.ToString(),
						_TabArea[(int)_shardState].GetComponentInChildren<UILabel>().text, 
						bossData != null ? bossData.Grade.ToString() : string.Empty),
						gameObject, "Send_GetShardMonsterBoss",
						InGameMessageTable.GetPropertyFromLanguage( "_staticButtonLabel_Ok"));
				break;
			}
		}
	}

	/// <summary>
	/// Handles a successful claim: displays the obtained hero's model, asks UserInfo to resend its
	/// data, then refreshes the panel when that data arrives. Nothing happens if the hero id has no
	/// table row.
	/// </summary>
	public void GetShardMonster(int heroId)
	{
		// 획득한 정령 상세 정보
		HeroTableData dataHeroOut = Table<HeroTableData>.GetProperty(heroId);
		if (dataHeroOut != null && UserInfo.Instance != null)
		{
			CommonUI.Instance.DisplayCharacterModel(
				dataHeroOut.DataCode, 
				dataHeroOut.Title, dataHeroOut.Name, 
				dataHeroOut.Grade, dataHeroOut.ConstellationImg, 
				dataHeroOut.UIScale,
				100f);
			if(CommonUI.Instance != null && TopInfoUI.Instance != null && TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kHeroUITownBattleToShop)
				CommonUI.Instance.TurnOffLight();
			UserInfo.Instance.SendUserInfo();

			// Started by name, so it can also be stopped by the name "waitUpdatePanel".
			StartCoroutine("waitUpdatePanel");
		}
	}

	/// <summary>
	/// Polls every 0.1 seconds until UserInfo.IsUpdate turns true, so the sign and panel are
	/// rebuilt from the new counts and timers rather than stale ones.
	/// </summary>
	IEnumerator waitUpdatePanel()
	{
		while (UserInfo.Instance.IsUpdate == false)
		{
			yield return new WaitForSeconds(0.1f);
		}
		CheckNewSign();
		SetPanelData((int)_shardState);
	}

	/// <summary>
	/// Maps a tab's GameObject name to its area. An unknown name leaves _shardState unchanged, but
	/// the panel is still refilled.
	/// </summary>
	public void OnClickTab(GameObject obj)
	{
		switch(obj.name)
		{
		case "Tab_ShardMenu_Group0":	_shardState = ShardState.FAIRYFOREST; 		break;
		case "Tab_ShardMenu_Group1":	_shardState = ShardState.BURNINGLABYRINTH; 	break;
		case "Tab_ShardMenu_Group2":	_shardState = ShardState.OLDTEMPLE; 		break;
		case "Tab_ShardMenu_Group3":	_shardState = ShardState.DESOLACE; 			break;
		case "Tab_ShardMenu_Group4":	_shardState = ShardState.TEMPLE; 			break;
		case "Tab_ShardMenu_Group5":	_shardState = ShardState.ICEVALLEY; 		break;
		}
        SetPanelData((int)_shardState );
	}

	/// <summary>
	/// Requests a normal monster paid with shards. ConnectUI stays visible until
	/// Recv_GetShardMonsterNormal hides it on any non-null reply.
	/// </summary>
	public void Send_GetShardMonsterNormal()
	{
		_isUpdate = false;
		_getShardType = GetShardType.SHARD;
		
		ConnectUI.Instance.Show();
		CPacket packet = new CPacket();
		C2S_GetShardMonsterNormal msg = new C2S_GetShardMonsterNormal();
		msg.areaIndex = (int)_shardState;
		msg.useType = (int)_getShardType;
		packet.AddBsonPacket(msg, PacketType.Shard_Get_Normal);
		
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	/// <summary>
	/// Same request as Send_GetShardMonsterNormal with useType JEWEL; it runs after the player
	/// accepts the jewel offer built on kShardLack.
	/// </summary>
	public void Send_GetJewelryMonsterNormal()
	{
		_isUpdate = false;
		_getShardType = GetShardType.JEWEL;
		
		ConnectUI.Instance.Show();
		CPacket packet = new CPacket();
		C2S_GetShardMonsterNormal msg = new C2S_GetShardMonsterNormal();
		msg.areaIndex = (int)_shardState;
		msg.useType = (int)_getShardType;
		packet.AddBsonPacket(msg, PacketType.Shard_Get_Normal);
		
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	/// <summary>
	/// A null packet is ignored and ConnectUI stays visible. Otherwise each result code maps to one
	/// message, and kSuccess goes on to GetShardMonster.
	/// </summary>
	public void Recv_GetShardMonsterNormal(CPacket packet)
	{
		if (packet != null)
		{
			_isUpdate = true;
			ConnectUI.Instance.Hide();
			getShardMonsterNormal = packet.GetBsonPacket<S2C_GetShardMonsterNormal>();

			switch ((GetShardResult)getShardMonsterNormal.result)
			{
			case GetShardResult.kFail :				
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage( "ShardWarring03"));
				break;
			case GetShardResult.kSuccess :
				GetShardMonster(getShardMonsterNormal.heroId);
				break;
			// Gets the player's shard count for the area: first by position, guarded against going
			// past the end, then replaced by the last entry whose areaIndex matches, so the
			// areaIndex match wins when one exists.
			case GetShardResult.kShardLack :
				int currentNum;
				if((int)_shardState < UserInfo.Instance.UserInfoData.areaBossShard.Length)
				{
					currentNum = UserInfo.Instance.UserInfoData.areaBossShard[(int)_shardState].shardCount;
				}
				else
				{
					currentNum = 0;
				}

				for(int i = 0; i < UserInfo.Instance.UserInfoData.areaBossShard.Length; i++)
				{
					if(UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex == (int)_shardState)
					{
						currentNum = UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount;
                    }
				}
								
				// The shortfall is priced per shard; with a cost of 10, 7 held and GetJewelCount
				// 5, num is 3 and consumePrice is 15.
				int num = shardData.MonsterShardCount - currentNum;
				int consumePrice = num * shardData.GetJewelCount;
				// Accepting this box calls Send_GetJewelryMonsterNormal, which sends the request
				// again with jewels as the payment.
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("JewelryGetMonsterNormal"), num, consumePrice),
				                                     gameObject, "Send_GetJewelryMonsterNormal", "확인");
				break;
			case GetShardResult.kGetShardFull :
				MessageBoxUI.Instance.PushMessageBox(string.Format(
						InGameMessageTable.GetPropertyFromLanguage("ShardWarring01"),
						_TabArea[(int)_shardState].GetComponentInChildren<UILabel>().text));
				break;
			case GetShardResult.kJuwelLack :				
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage( "ShardWarring02"));
				break;
			case GetShardResult.kHeroInvenFull :
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage( "LabelShopHeroInvenOver"));
				break;
			case GetShardResult.kNoPlayAdv :
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage( "ShardWarringNoPlay"));
				break;
			default :
				MessageBoxUI.Instance.PushMessageBox("Unknown Error");
				break;
			}
		}
	}

	/// <summary>
	/// Boss counterpart of Send_GetShardMonsterNormal; its reply arrives in
	/// Recv_GetShardMonsterBoss.
	/// </summary>
	public void Send_GetShardMonsterBoss()
	{
		_isUpdate = false;
		_getShardType = GetShardType.SHARD;
		
		ConnectUI.Instance.Show();
		CPacket packet = new CPacket();
		C2S_GetShardMonsterBoss msg = new C2S_GetShardMonsterBoss();
		msg.areaIndex = (int)_shardState;
		msg.useType = (int)_getShardType;
		packet.AddBsonPacket(msg, PacketType.Shard_Get_Boss);
		
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	public void Send_GetJewelryMonsterBoss()
	{
		_isUpdate = false;
		_getShardType = GetShardType.JEWEL;
		
		ConnectUI.Instance.Show();
		CPacket packet = new CPacket();
		C2S_GetShardMonsterBoss msg = new C2S_GetShardMonsterBoss();
		msg.areaIndex = (int)_shardState;
		msg.useType = (int)_getShardType;
		packet.AddBsonPacket(msg, PacketType.Shard_Get_Boss);
		
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	/// <summary>
	/// Mirrors Recv_GetShardMonsterNormal for boss results, using BossShardCount for the shortfall,
	/// the boss jewel offer and ShardWarring04 for a full get count.
	/// </summary>
	public void Recv_GetShardMonsterBoss(CPacket packet)
	{
		if (packet != null)
		{
			_isUpdate = true;
			ConnectUI.Instance.Hide();
			getShardMonsterBoss = packet.GetBsonPacket<S2C_GetShardMonsterBoss>();

			switch ((GetShardResult)getShardMonsterBoss.result)
			{
			case GetShardResult.kFail :				
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShardWarring03"));
				break;
			case GetShardResult.kSuccess :
				GetShardMonster(getShardMonsterBoss.heroId);
				break;
			case GetShardResult.kShardLack :
				int currentNum;
				if((int)_shardState < UserInfo.Instance.UserInfoData.areaBossShard.Length)
				{
					currentNum= UserInfo.Instance.UserInfoData.areaBossShard[(int)_shardState].shardCount;
				}
				else
				{
					currentNum = 0;
				}
				for(int i = 0; i < UserInfo.Instance.UserInfoData.areaBossShard.Length; i++)
				{
					if(UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex == (int)_shardState)
					{
						currentNum = UserInfo.Instance.UserInfoData.areaBossShard[i].shardCount;
					}
				}
				// For example, with BossShardCount 20, 12 held and GetJewelCount 5, num is 8 and
				// consumePrice is 40.
				int num = shardData.BossShardCount - currentNum;
				int consumePrice = num * shardData.GetJewelCount;

				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("JewelryGetMonsterBoss"), num, consumePrice),
				                                     gameObject, "Send_GetJewelryMonsterBoss", "확인");
				break;
			case GetShardResult.kGetShardFull :
				MessageBoxUI.Instance.PushMessageBox(string.Format(
						InGameMessageTable.GetPropertyFromLanguage("ShardWarring04"),
						_TabArea[(int)_shardState].GetComponentInChildren<UILabel>().text));
				break;
			case GetShardResult.kJuwelLack :				
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShardWarring02"));
				break;
			case GetShardResult.kHeroInvenFull :
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("LabelShopHeroInvenOver"));
				break;
			case GetShardResult.kNoPlayAdv :
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("ShardWarringNoPlay"));
				break;
			default :
				MessageBoxUI.Instance.PushMessageBox("Unknown Error");
				break;
			}
		}
	}

	/// <summary>
	/// Opens the boss hero's info view only in the castle_lobby scene and only when the boss row
	/// exists; otherwise the press does nothing.
	/// </summary>
	public void OnPressBossMonsterImage()
	{
		HeroTableData dataHeroOut = Table<HeroTableData>.GetProperty(Table<ShardTableData>.DataList[(int)_shardState].BossID);
		if(Application.loadedLevelName == "castle_lobby" && dataHeroOut != null)
		{
			CommonInfoUI.Instance.Show(CommonInfoUI.StageTypeEnum.kCharInfo, CommonInfoUI.CharTypeEnum.kHero, dataHeroOut);
		}
		else
		{
			
		}
	}

	/// <summary>
	/// Shows the normal monster tooltip while the image is pressed; OnReleaseNormalMonsterImage
	/// hides it again.
	/// </summary>
	public void OnPressNormalMonsterImage()
	{
		if(_normalMonsterToolTip != null && !_normalMonsterToolTip.gameObject.activeSelf)
		{
			_normalMonsterToolTip.gameObject.SetActive(true);
		}
	}

	public void OnReleaseNormalMonsterImage()
	{
		if(_normalMonsterToolTip != null && _normalMonsterToolTip.gameObject.activeSelf)
		{
			_normalMonsterToolTip.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Updates counts, completion marks, cooldown bars and button states for _area_Num from the
	/// first areaBossShard entry whose areaIndex matches.
	/// </summary>
	public void SettingShardCount()
	{
		bool existData = false;
		int saveIdx = 0;
		
		for(int i=0; i<UserInfo.Instance.UserInfoData.areaBossShard.Length; i++)
		{
			if(UserInfo.Instance.UserInfoData.areaBossShard[i].areaIndex == _area_Num)
			{
				existData = true;
				saveIdx = i;
				break;
			}
		}
		
		// With no entry for the area, everything reads zero, cooldown bars are hidden and both
		// buttons turn gray, so OnClickGetMonster rejects clicks.
		if(!existData)	{
			_Boss_Progress.gameObject.SetActive(false);
			_BossCountObj.SetActive(true);
			
			_Normal_Progress.gameObject.SetActive(false);
			_NormalCountObj.SetActive(true);
			
			_TextMyNormalCount.text = "0  /" ;
			_TextMyBossCount.text = "0  /" ;
			
			_ImageNormalComplete.gameObject.SetActive(false);
			_ImageBossComplete.gameObject.SetActive(false);

			// The shard count goes to the map label in NORMAL state and to the panel label in
			// SHARDPANEL state; in any other state neither label is changed.
			if(QuestStagePanel.Instance._state == QuestStagePanel.QuestStageState.NORMAL)
			{
				if(_TextMapShardCount != null)
					_TextMapShardCount.text = "0";
			}
			else if(QuestStagePanel.Instance._state == QuestStagePanel.QuestStageState.SHARDPANEL)
			{
				_TextMyShardCount.text = "0";
			}

			_getBossShardButton_sprite.color = Color.gray;
			_label_shard_get_boss.alpha = 0.5f;
			
			_getNormalShardButton_sprite.color = Color.gray;
			_label_shard_get_monster.alpha = 0.5f;
		}
		else	{
			_TextMyNormalCount.text = string.Format("{0}  /", UserInfo.Instance.UserInfoData.areaBossShard[saveIdx].getCountNormal.ToString() );
			_TextMyBossCount.text = string.Format("{0}  /", UserInfo.Instance.UserInfoData.areaBossShard[saveIdx].getCountBoss.ToString() );
			
			// The completion mark appears only when the get count equals the table limit exactly.
			if(UserInfo.Instance.UserInfoData.areaBossShard[saveIdx].getCountNormal == shardData.MonsterGetCount)
			{
				_ImageNormalComplete.gameObject.SetActive(true);
			}
			else
			{
				_ImageNormalComplete.gameObject.SetActive(false);
			}
			
			if(UserInfo.Instance.UserInfoData.areaBossShard[saveIdx].getCountBoss == shardData.BossGetCount)
			{
				_ImageBossComplete.gameObject.SetActive(true);
			}
			else
			{
				_ImageBossComplete.gameObject.SetActive(false);
			}
			
			if(QuestStagePanel.Instance._state == QuestStagePanel.QuestStageState.NORMAL)
			{
				if(_TextMapShardCount != null)
					_TextMapShardCount.text = UserInfo.Instance.UserInfoData.areaBossShard[saveIdx].shardCount.ToString();
			}
			else if(QuestStagePanel.Instance._state == QuestStagePanel.QuestStageState.SHARDPANEL)
			{
				_TextMyShardCount.text = UserInfo.Instance.UserInfoData.areaBossShard[saveIdx].shardCount.ToString();
			}
			// A remaining time of zero or less shows the plain count; a positive time shows the
			// cooldown bar instead.
			if(UserInfo.Instance.UserInfoData.areaBossShard[saveIdx].next_boss_time <= 0)
			{
				_Boss_Progress.gameObject.SetActive(false);
				_BossCountObj.SetActive(true);
			}
			else
			{
				_Boss_Progress.gameObject.SetActive(true);
				_BossCountObj.SetActive(false);
				setBossCoolTimeLabel(saveIdx);
			}
			
			if(UserInfo.Instance.UserInfoData.areaBossShard[saveIdx].next_normal_time <= 0)
			{
				_Normal_Progress.gameObject.SetActive(false);
				_NormalCountObj.SetActive(true);
			}
			else
			{
				_Normal_Progress.gameObject.SetActive(true);
				_NormalCountObj.SetActive(false);
				setNormalCoolTimeLabel(saveIdx);
			}
			
			// A button is white (usable) only when its timer is done and shards meet the cost;
			// with a cost of 10, holding 10 is enough.
			if(UserInfo.Instance.UserInfoData.areaBossShard[saveIdx].next_boss_time > 0
			   || UserInfo.Instance.UserInfoData.areaBossShard[saveIdx].shardCount < shardData.BossShardCount)
			{
				_getBossShardButton_sprite.color = Color.gray;
				_label_shard_boss_button.alpha = 0.5f;
			}
			else
			{
				_getBossShardButton_sprite.color = Color.white;
				_label_shard_boss_button.alpha = 1f;
			}
			
			if(UserInfo.Instance.UserInfoData.areaBossShard[saveIdx].next_normal_time > 0
			   || UserInfo.Instance.UserInfoData.areaBossShard[saveIdx].shardCount < shardData.MonsterShardCount)
			{
				_getNormalShardButton_sprite.color = Color.gray;
				_label_shard_monster_button.alpha = 0.5f;
			}
			else
			{
				_getNormalShardButton_sprite.color = Color.white;
				_label_shard_monster_button.alpha = 1f;
			}
		}
	}
	
	// cooltime label
	private void setBossCoolTimeLabel(int idx)
	{
		// Bar fill is remaining time over the full cooldown, so it empties as the cooldown ends;
		// 1800 of 3600 gives 0.5.
		int _remainTime = UserInfo.Instance.UserInfoData.areaBossShard[idx].next_boss_time;
		
		_Boss_Progress.value = (float)_remainTime / (float)shardData.BossBuyCoolTime;

		_label_Boss_Progress.text = string.Format("{0}{1}", InGameMessageTable.GetPropertyFromLanguage("shard_cool_time"), GameUtil.GetTimeString(_remainTime));
	}
	
	private void setNormalCoolTimeLabel(int idx)
	{
		// Same fill rule as the boss bar, using MonsterBuyCoolTime as the full length.
		int _remainTime = UserInfo.Instance.UserInfoData.areaBossShard[idx].next_normal_time;
		
		_Normal_Progress.value = (float)_remainTime / (float)shardData.MonsterBuyCoolTime;
		
		_label_Normal_Progress.text = string.Format("{0}{1}", InGameMessageTable.GetPropertyFromLanguage("shard_cool_time"), GameUtil.GetTimeString(_remainTime));
	}
}
