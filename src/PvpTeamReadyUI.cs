/*
 * Runs the pre-battle screen for team PvP. Show sends a ready request and EnemySearchAgain sends a
 * paid re-search, and both replies reach the same handler. On success the handler stores the reply
 * in ReadyPacket. It fills the player's side from the local inventory's team party and the
 * opponent's side from the heroes listed in the reply, setting labels, attribute and grade sprites
 * and spawning a character model at each position. Every other result shows a message box, and all
 * except the gold case first back out through TopInfoUI.
 */
using UnityEngine;
using System;

public class PvpTeamReadyUI : MonoBehaviour 
{
	public static PvpTeamReadyUI Instance = null;
	public GameObject _uiObj;

	private S2C_PvpTeam_Ready _readyPacket;

	[Serializable]
	public class PvpTeamReadyHeroInfoSlot
	{
		public UISprite sprite_hero_icon;

		public UISprite[] sprite_grade;
		public UILabel label_hero_name;
		public UILabel label_hero_level;
		public UISprite sprite_attribute_grade;
		public UISprite sprite_attribute;
		public GameObject obj_slot;
	}
	/// <summary>
	/// The slot arrays are filled in display order. The position arrays are indexed by party slot
	/// for the player and by the reply's position_index for the enemy.
	/// </summary>
	public PvpTeamReadyHeroInfoSlot[] myHero_slot;
	public PvpTeamReadyHeroInfoSlot[] enemyHero_slot;
	public GameObject[] myHero_position;
	public GameObject[] enemyHero_position;

	public UILabel txt_searchagain_btn;
	public UILabel txt_teamformation_btn;
	public UILabel txt_start_btn;

	public UILabel label_searchagain_price;

	public UISprite sprite_searchagain_priceIcon;

	public UILabel label_myNick;
	public UILabel label_enemyNick;


	private bool _isFirstShow = true;

	public S2C_PvpTeam_Ready ReadyPacket
	{
		get { return _readyPacket; }
	}

	/// <summary>
	/// Both packet types share one handler, so a paid re-search reply redraws the screen the same
	/// way a plain ready reply does.
	/// </summary>
	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Battle_Ready, new EventHandler(Recv_S2C_PvpTeam_Ready));
			PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Battle_Cash, new EventHandler(Recv_S2C_PvpTeam_Ready));
		}
	}

	void Start()
	{
		_uiObj.SetActive(true);
	}

	private void Localization()
	{
		txt_searchagain_btn.text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamReadyUI_SearchAgain");
		txt_teamformation_btn.text = InGameMessageTable.GetPropertyFromLanguage("TopInfoUI_kFormationManageUI");
		txt_start_btn.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_PvpteamReady");

		// The re-search price shown is the Note of the TeamMatchReexploreCost row. It is read only
		// once, on the first Show.
		label_searchagain_price.text = Table<GlobalTableData>.GetProperty("TeamMatchReexploreCost").Note.ToString();
	}

	public void Show()
	{
		if(_isFirstShow == true)
		{
			Localization();
			_isFirstShow = false;
		}
		
		gameObject.SetActive(true);
		
		Send_C2S_PvpTeam_Ready();
	}

	/// <summary>
	/// The request body carries no fields. The packet type alone distinguishes this from the paid
	/// re-search sent below.
	/// </summary>
	public void Send_C2S_PvpTeam_Ready()
	{
		CPacket send = new CPacket();

		C2S_PvpTeam_Ready sendData = new C2S_PvpTeam_Ready();


		send.AddBsonPacket(sendData, PacketType.Pvp_Team_Battle_Ready);
		
		ClientSocket.Instance.SendPacketWaitRequest(send);
	}

	public void Send_C2S_PvpTeam_Cash()
	{
		CPacket send = new CPacket();

		C2S_PvpTeam_Cash sendData = new C2S_PvpTeam_Cash();


		send.AddBsonPacket(sendData, PacketType.Pvp_Team_Battle_Cash);
		
		ClientSocket.Instance.SendPacketWaitRequest(send);
	}

	private void Recv_S2C_PvpTeam_Ready(CPacket packet)
	{
		S2C_PvpTeam_Ready readyPacket = packet.GetBsonPacket<S2C_PvpTeam_Ready>();

		PvpTeamStartResult reulst = (PvpTeamStartResult)readyPacket.result;

		switch(reulst)
		{
			case PvpTeamStartResult.kSuccess:
			{
				_readyPacket = readyPacket;

				UserInfo.Instance.SendUserInfo();

				 // 나의 멤버 세팅

				for(int idx = 0; idx < myHero_slot.Length; idx++)
				{
					// Every own slot is hidden first, so slots not reached by the loop below stay
					// hidden.
					myHero_slot[idx].obj_slot.SetActive(false);
				}

				label_myNick.text = UserInfo.Instance.UserInfoData.nickname;

				int[] heros = HeroInven.Instance.HeroInvenData.teamBattle_party;

			    // idxCount is the next display slot. It is not advanced for empty party entries
			    // (id 0), so slots are packed: a party of [5, 0, 7] fills slots 0 and 1, while the
			    // models go to positions 0 and 2.
			    int idxCount = 0;
				for(int idx = 0; idx < heros.Length; idx++)
				{
					// The old model at a position is destroyed before the empty check, so a
					// position whose hero was removed loses its model.
					if(myHero_position[idx] != null && myHero_position[idx].transform.childCount > 0)
					{
						Destroy(myHero_position[idx].transform.GetChild(0).gameObject);	
					}

					if(heros[idx] == 0)
						continue;

					var heroInfo = HeroInven.Instance.GetHeroInfo(heros[idx]);

					if (heroInfo != null)
					{
						myHero_slot[idxCount].obj_slot.SetActive(true);

						// 레벨
						myHero_slot[idxCount].label_hero_level.text = string.Format("Lv.{0}(+{1})", heroInfo.level.ToString(), heroInfo.enchant.ToString());

						// 이름
						myHero_slot[idxCount].label_hero_name.text = string.Format("{0} {1}", heroInfo.tableData.Title, heroInfo.tableData.Name);

						// 아이콘
						myHero_slot[idxCount].sprite_hero_icon.spriteName = heroInfo.tableData.IconID;

						
						// 속성
						EquipItemTableData attr = Table<EquipItemTableData>.GetProperty(heroInfo.attribute_id);
						if (attr != null)
						{
							myHero_slot[idxCount].sprite_attribute.spriteName = attr.Icon_Name;
							myHero_slot[idxCount].sprite_attribute_grade.spriteName = EquipItemTableData.AttrIconBackName(attr.Star);
						}
						
						// 등급
						HeroGradeSet(myHero_slot[idxCount], heroInfo.tableData.Grade);


						// 캐릭터 로딩
						string characterPath = ResourceManager.CharacterPath() + heroInfo.tableData.DataCode;
						GameObject charPrefab = ResourceManager.Instance.RetrieveObject<GameObject>(characterPath);

						if(charPrefab != null && myHero_position[idx] != null)
						{
							if(myHero_position[idx].transform.childCount > 0)
							{
								Destroy(myHero_position[idx].transform.GetChild(0).gameObject);	
							}

							GameObject uichar = NGUITools.AddChild(myHero_position[idx], charPrefab) as GameObject;
							// UIScale is treated as a percentage: 100 gives scale 1, and 150 gives
							// 1.5.
							uichar.transform.localScale = Vector3.one * (heroInfo.tableData.UIScale * 0.01f);

							// The spawned model is given shadow off, the NGUI layer and a particle
							// scale of 255, so it draws inside the UI.
							UICharacter uiCharacter = uichar.AddComponent<UICharacter>();
							uiCharacter._showShadow = false;
							uiCharacter.SetLayerName("NGUI");
							uiCharacter.SetParticleScale(255f);


						}
					}
					idxCount++;
				}



				// 적 멤버 세팅
				for(int idx = 0; idx < enemyHero_slot.Length; idx++)
				{
					enemyHero_slot[idx].obj_slot.SetActive(false);
				}

				label_enemyNick.text = _readyPacket.match_user_nickname;


				idxCount = 0;

				// All enemy positions are cleared up front because enemy models are placed by
				// position_index, not by loop index, so a per-iteration clear could miss occupied
				// positions.
				for(int idx = 0; idx < enemyHero_position.Length; idx++)
				{
					if(enemyHero_position[idx] != null && enemyHero_position[idx].transform.childCount > 0)
					{
						Destroy(enemyHero_position[idx].transform.GetChild(0).gameObject);	
					}
				}


				// Unlike the player's side, level, enchant and attribute come from the reply, and
				// the base hero data comes from HeroTableData. Entries with table id 0 are skipped
				// without advancing idxCount.
				for(int idx = 0; idx < _readyPacket.match_user_hero.Length; idx++)
				{
					if(_readyPacket.match_user_hero[idx].hero_table_id == 0)
						continue;
					
					var heroInfo = Table<HeroTableData>.GetProperty(_readyPacket.match_user_hero[idx].hero_table_id);
					
					if (heroInfo != null)
					{
						enemyHero_slot[idxCount].obj_slot.SetActive(true);

						// 레벨
						enemyHero_slot[idxCount].label_hero_level.text = string.Format("Lv.{0}(+{1})", _readyPacket.match_user_hero[idx].hero_level.ToString(), _readyPacket.match_user_hero[idx].hero_enchant.ToString());
						
						// 이름
						enemyHero_slot[idxCount].label_hero_name.text = string.Format("{0} {1}", heroInfo.Title, heroInfo.Name);
						
						// 아이콘
						enemyHero_slot[idxCount].sprite_hero_icon.spriteName = heroInfo.IconID;
						
						
						// 속성
						EquipItemTableData attr = Table<EquipItemTableData>.GetProperty(_readyPacket.match_user_hero[idx].hero_attribute_id);
						if (attr != null)
						{
							enemyHero_slot[idxCount].sprite_attribute.spriteName = attr.Icon_Name;
							enemyHero_slot[idxCount].sprite_attribute_grade.spriteName = EquipItemTableData.AttrIconBackName(attr.Star);
						}
						
						// 등급
						HeroGradeSet(enemyHero_slot[idxCount], heroInfo.Grade);


						// 캐릭터 로딩
						string characterPath = ResourceManager.CharacterPath() + heroInfo.DataCode;
						GameObject charPrefab = ResourceManager.Instance.RetrieveObject<GameObject>(characterPath);
						
						// position_index is 1-based: a value of 1 places the model at
						// enemyHero_position[0].
						if(charPrefab != null && enemyHero_position[_readyPacket.match_user_hero[idx].position_index - 1] != null)
						{
							GameObject uichar = NGUITools.AddChild(enemyHero_position[_readyPacket.match_user_hero[idx].position_index - 1], charPrefab) as GameObject;
							uichar.transform.localScale = Vector3.one * (heroInfo.UIScale * 0.01f);
							
							UICharacter uiCharacter = uichar.AddComponent<UICharacter>();
							uiCharacter._showShadow = false;
							uiCharacter.SetLayerName("NGUI");
							uiCharacter.SetParticleScale(255f);
						}
					}
					idxCount++;
				}

			}
			break;

			// Most failures call OnBackButtonClick and then show a message. kNoMatchPlayer shows
			// the message before backing out, and kNotEnoughGold only shows the message and stays
			// on this screen.
			case PvpTeamStartResult.kNotEnoughPlaypoint:
			{
				TopInfoUI.Instance.OnBackButtonClick();
				// The message box receives this object and the method name BuyKey along with a buy
				// label, which gives it a route to the key purchase.
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_valuePvpTeamNeedKey"), this.gameObject, "BuyKey", InGameMessageTable.GetPropertyFromLanguage("Label_MsgBox_HeroUI_UP_Buy"));
			}
			break;

			case PvpTeamStartResult.kSeasonStartWait:
			{
				TopInfoUI.Instance.OnBackButtonClick();
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamEnd_NextSeasonWait"));
			}
			break;

			case PvpTeamStartResult.kNoMatchPlayer:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PvpTeamManager.kNoMatchPlayer"));
				TopInfoUI.Instance.OnBackButtonClick();			
			}
			break;

			case PvpTeamStartResult.kNotEnoughJewel:
			{
				TopInfoUI.Instance.OnBackButtonClick();
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_PvpArena_NotEnough_Jewel"));
			}
			break;

			case PvpTeamStartResult.kDailyAllUse:
			{
				TopInfoUI.Instance.OnBackButtonClick();
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PvpArenaMaxTicketUse"));
			}
			break;

			case PvpTeamStartResult.kNotEnoughGold:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GoblinBattleStartResult_NOT_ENOUTH_GOLD"));
			}
			break;

			default:
			{
				TopInfoUI.Instance.OnBackButtonClick();
				// Any unlisted result is shown as its raw numeric code.
				MessageBoxUI.Instance.PushMessageBox("ERROR : " + readyPacket.result);

			}
			break;
		}
	}

	public void BuyKey()
	{
		if(TopInfoUI.Instance != null)
		{
			TopInfoUI.Instance.OnKeyButtonClick();
		}
	}

	/// <summary>
	/// The first grade sprites are shown and the rest hidden. For example, grade 3 with five
	/// sprites shows indices 0 to 2 and hides 3 and 4. A grade of 0 or less hides them all.
	/// </summary>
	private void HeroGradeSet(PvpTeamReadyHeroInfoSlot slot, int grade)
	{
		for(int idx = 0; idx < slot.sprite_grade.Length; ++idx)
		{
			if (grade > idx)
			{
				slot.sprite_grade[idx].gameObject.SetActive(true);
			}
			else
			{
				slot.sprite_grade[idx].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The reply arrives at Recv_S2C_PvpTeam_Ready and replaces the shown opponent and ReadyPacket.
	/// </summary>
	public void EnemySearchAgain()
	{
		Send_C2S_PvpTeam_Cash();
	}

	/// <summary>
	/// Only this object is deactivated; _uiObj is left as it is.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
