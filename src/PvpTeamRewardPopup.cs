/*
 * Shows season results for four modes on one popup: team PvP, arena, guild ranking and the
 * world-boss raid. Show takes a server reward message and fills each section from its rank,
 * percentile and join count. It looks up reward rows and item names and icons in the game tables,
 * and shows dashes or a no-record label when there is nothing to show. The sections lie on a strip
 * seen through a draggable camera with two pages, at local x 4000 and 4400. The page buttons
 * spring the camera between them, and Update shows or hides each arrow from the camera's position.
 */
using System;
using UnityEngine;

public class PvpTeamRewardPopup : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it is usable while the popup object is inactive, provided Awake has
	/// run.
	/// </summary>
	public static PvpTeamRewardPopup Instance;
	/// <summary>
	/// Root of the popup content; Awake and Start switch it on, and Start looks for its DragItem
	/// child.
	/// </summary>
	public GameObject _uiObj;
	public UILabel _label_Title;
	/// <summary>
	/// Camera whose local x picks the visible page; Update and both page buttons read and move its
	/// transform.
	/// </summary>
	public UIDraggableCamera _draggableCamera;
	public GameObject _leftArrowObj;
	public GameObject _rightArrowObj;
	
	[Header("PvP Team")]
	public UILabel _label_PvpTeamTitle;
	public UILabel _label_PvpRanking;
	public UILabel _label_PvpRank_Per;
	public UISprite _pvpTeam_RankRewardIcon;
	public UILabel _Txt_PvpTeam_RankRewardTitle;
	public UILabel _label_PvpTeam_RankReward;
	public UISprite _pvpTeam_JoinIcon;
	public UILabel _Txt_PvpTeam_JoinTitle;
	public UILabel _label_PvpTema_JoinReward;
	public UILabel _Txt_PvpTeam_Score;
	public UILabel _label_PvpTeam_Score;
	public UILabel _txt_pvpTeam_noJoinHistory;
	public UILabel _txt_pvpTeam_ranking;	
	
	[Header("PvP Arena")]
	public UILabel _label_ArenaTitle;
	public UILabel _label_ArenaRanking;
	public UILabel _label_ArenaRank_Per;
	public UISprite _Arena_RankRewardIcon;
	public UILabel _Txt_ArenaRankRewardTitle;
	public UILabel _label_ArenaReward;
	public UISprite _Arena_JoinIcon;
	public UILabel _Txt_ArenaJoinTitle;
	public UILabel _label_ArenaJoinReward;
	public UILabel _Txt_Arena_Score;
	public UILabel _label_Arena_Score;
	public UILabel _txt_pvpArena_noJoinHistory;
	public UILabel _txt_pvpArena_ranking;
	
	[Header("Guild Rank")]
	public UISprite _guild_RankIcon;
	public UILabel _label_GuildRank;
	public UILabel _Txt_Contribute;
	public UILabel _label_Contribute;
	public UISprite _Guild_RankRewardIcon;
	public UILabel _Txt_GuildRankReward;
	public UILabel _label_GuildRankReward;
	public UISprite _Guild_ContrebuteIcon;
	public UILabel _Txt_GuildContribute;
	public UILabel _label_GuildContribute;
	public UILabel _Txt_Guild_Rank_Title;
	
	[Header("BossRaid")]
	public UILabel _Txt_Raid_Rank_Title;
	public UILabel _label_RaidRank;
	public UILabel _label_RaidRank_Per;
	public UILabel _label_Raid_bestDamage;
	public UILabel _Txt_Raid_bestDamage;
	public UILabel _Txt_RaidRankReward;
	public UILabel _label_RaidRankReward;
	public UISprite _Raid_RankRewardIcon;
	public UILabel _txt_raid_noJoinHistory;
	public UILabel _txt_raid_ranking;	
	
	/// <summary>
	/// While true, the next Show call fills the caption labels through Localization first.
	/// </summary>
	private bool _isFirstShow = true;
	/// <summary>
	/// Width of one page in camera local units; page n sits at x = n × 4400, and the right arrow
	/// hides once x passes 4390.
	/// </summary>
	private float _camMoveWidth = 4400f;
	/// <summary>
	/// Local z given to every spring target, the same z that Start gives the DragItem child.
	/// </summary>
	private float _camMoveZ = -2000f;
	
	/// <summary>
	/// Registers the instance and then hides the popup, leaving the content root active so that
	/// only this object's own active flag decides whether it is seen.
	/// </summary>
	private void Awake() {
		PvpTeamRewardPopup.Instance = this;
		_uiObj.SetActive(true);
		base.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs the first time the object is active after Awake hid it. Points the draggable camera's
	/// viewport at the camera named "UI Camera2" if there is one, and moves the DragItem child to x
	/// 4000 to line up with the first page.
	/// </summary>
	public void Start()
	{
		_isFirstShow = true;
		_uiObj.SetActive(true);
		// Array.Find gives null when no camera has that name, and the viewport is then left
		// unchanged.
		Camera nguiUICam = Array.Find(Camera.allCameras, (Camera cam) => {return (cam.name == "UI Camera2");});
		if(nguiUICam != null) {
			_draggableCamera.gameObject.GetComponent<UIViewport>().sourceCamera = nguiUICam;
		}
		Transform item = _uiObj.transform.FindChild("DragItem");
		if (item != null) {
			item.localPosition = new Vector3(4000f,50f,-2000f);
		}
	}
	
	/// <summary>
	/// Sets the fixed captions from the language table; several share one key, e.g. every section's
	/// rank-reward caption uses "_Txt_PvpTeam_RankRewardTitle" and all three no-record labels use
	/// "Text_NoJoinRecord".
	/// </summary>
	private void Localization()
	{
		_label_Title.text = InGameMessageTable.GetPropertyFromLanguage("Text_PvpRewardResult");
		{
			_label_PvpTeamTitle.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TopInfo_PvpTeam");
			_label_ArenaTitle.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_TopInfo_PvpArena");
			_Txt_PvpTeam_RankRewardTitle.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_RankRewardTitle");
			_Txt_PvpTeam_JoinTitle.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_JoinTitle");
			_Txt_ArenaRankRewardTitle.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_RankRewardTitle");
			_Txt_ArenaJoinTitle.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_JoinTitle");
			_Txt_PvpTeam_Score.text = InGameMessageTable.GetPropertyFromLanguage("PvpRewardPopup_Score");
			_Txt_Arena_Score.text = InGameMessageTable.GetPropertyFromLanguage("PvpRewardPopup_Score");
		}
		{
			_Txt_Guild_Rank_Title.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GuildRank");
			_Txt_GuildRankReward.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_RankRewardTitle");
			_Txt_GuildContribute.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Contribute_Reward");
			_Txt_Contribute.text = InGameMessageTable.GetPropertyFromLanguage("static_label_myContribution");
		}
		{
			_Txt_RaidRankReward.text = InGameMessageTable.GetPropertyFromLanguage("_Txt_PvpTeam_RankRewardTitle");
			_Txt_Raid_bestDamage.text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRewardPopupUI_BestDamage");
			_Txt_Raid_Rank_Title.text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRewardPopupUI_WorldBoss");
		}
		_txt_pvpTeam_noJoinHistory.text = InGameMessageTable.GetPropertyFromLanguage("Text_NoJoinRecord");
		_txt_pvpArena_noJoinHistory.text = InGameMessageTable.GetPropertyFromLanguage("Text_NoJoinRecord");
		_txt_raid_noJoinHistory.text = InGameMessageTable.GetPropertyFromLanguage("Text_NoJoinRecord");
		_txt_pvpTeam_ranking.text = InGameMessageTable.GetPropertyFromLanguage("Text_FinalRanking");
		_txt_pvpArena_ranking.text = InGameMessageTable.GetPropertyFromLanguage("Text_FinalRanking");
		_txt_raid_ranking.text = InGameMessageTable.GetPropertyFromLanguage("Text_FinalRanking");
	}
	
	/// <summary>
	/// Opens the popup and rebuilds the four sections from the message. Each section has a filled
	/// branch and an empty branch that writes dashes, empty text or "no reward".
	/// </summary>
	public void Show(S2C_Pvp_Reward reward)
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		// Switched off here and back on in Hide, so it stays off for as long as this popup is
		// open.
		LootedHistoryUI.Instance._draggableCamera.gameObject.SetActive(false);
		
		base.gameObject.SetActive(true);
		{
			PvpArenaReward pvpReward = reward.pvpReward;
			PvpArenaReward arenaReward = reward.arenaReward;
			PvpArenaReward guildReward = reward.guildReward;
			PvpArenaReward bossRaidReward = reward.wolrdBossReward;
			PvPRankRewardtableData data1 = null;
			
			// The team rank reward is looked up with mode index 0 (arena uses 1), and only after
			// at least one match; otherwise data1 stays null and the empty branch is chosen.
			if(pvpReward != null && pvpReward.joinCount > 0)
			{
				data1 = PvPRankRewardtable.GetRewardData(pvpReward.rank, pvpReward.rank_per, 0);
			}
			// The filled branch needs both a join and a reward row, so a player whose rank and
			// percentile match no row is shown as having no record.
			if(data1 != null && reward.pvpReward.joinCount > 0)
			{
				_txt_pvpTeam_noJoinHistory.gameObject.SetActive(false);
				// The rank goes through a localized format string, and the percentile is wrapped
				// directly, e.g. rank_per 12 gives "(12%)".
				_label_PvpRanking.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"),pvpReward.rank);
				_label_PvpRank_Per.text = string.Format("({0}%)",pvpReward.rank_per);
				
				// The score line shows the entry's guildContribute field, the same field the guild
				// and raid sections read for their own numbers.
				_label_PvpTeam_Score.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("PvpTeamRewardPopupUI_Point"), pvpReward.guildContribute);
				
				int itemId_1 = data1.RewardItemID_1;
				{
					ItemTableData data2 = Table<ItemTableData>.GetProperty(itemId_1);	
					// If the item id has no item row, the icon and the reward label keep what they
					// held before; otherwise the label is the name then the count, e.g. "<name>
					// 3".
					if(data2 != null)
					{
						_pvpTeam_RankRewardIcon.gameObject.SetActive(true);
						_pvpTeam_RankRewardIcon.spriteName = data2.IconID;
						_label_PvpTeam_RankReward.text = string.Format("{0} {1}",data2.Name, data1.RewardItemCount_1);
					}
				}
				
				// The join reward depends on the join count, again with mode index 0; only the
				// item name is shown, with no amount.
				PvPJoinRewardTableData data3 = PvPJoinRewardTable.GetPvPJoinData(0, pvpReward.joinCount);
				if(data3 != null)
				{
					int itemId_2 = data3.RewardItemID_1;
					{
						ItemTableData data2 = Table<ItemTableData>.GetProperty(itemId_2);
						if(data2 != null)
						{
							_pvpTeam_JoinIcon.gameObject.SetActive(true);
							_pvpTeam_JoinIcon.spriteName = data2.IconID;
							_label_PvpTema_JoinReward.text = data2.Name;
						}
					}
				}
				else
				{
					_pvpTeam_JoinIcon.gameObject.SetActive(false);
					_label_PvpTema_JoinReward.text = InGameMessageTable.GetPropertyFromLanguage("Text_NoReward");
				}
			}
			else
			{
				// Empty branch: dashes for the numbers, "no reward" for both rewards, and the
				// no-record label shown.
				_label_PvpRanking.text = "-";
				_label_PvpRank_Per.text = "-";
				_label_PvpTeam_Score.text = "-";
				_pvpTeam_RankRewardIcon.gameObject.SetActive(false);
				_label_PvpTeam_RankReward.text = InGameMessageTable.GetPropertyFromLanguage("Text_NoReward");
				_pvpTeam_JoinIcon.gameObject.SetActive(false);
				_label_PvpTema_JoinReward.text = InGameMessageTable.GetPropertyFromLanguage("Text_NoReward");
				_txt_pvpTeam_noJoinHistory.gameObject.SetActive(true);
			}
			
			// Reset so that the arena section cannot reuse the team row.
			data1 = null;
			if(arenaReward != null && arenaReward.joinCount > 0)
			{
				// Arena repeats the team flow with mode index 1, for both the rank lookup and the
				// join lookup.
				data1 = PvPRankRewardtable.GetRewardData(arenaReward.rank, arenaReward.rank_per, 1);
			}
			if(data1 != null && reward.arenaReward.joinCount > 0)
			{
				_txt_pvpArena_noJoinHistory.gameObject.SetActive(false);
				
				_label_ArenaRanking.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"),arenaReward.rank);
				_label_ArenaRank_Per.text = string.Format("({0}%)",arenaReward.rank_per);
				
				_label_Arena_Score.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("PvpTeamRewardPopupUI_Point"), arenaReward.guildContribute);
				
				int itemId_1 = data1.RewardItemID_1;
				{
					ItemTableData data2 = Table<ItemTableData>.GetProperty(itemId_1);	
					if(data2 != null)
					{
						_Arena_RankRewardIcon.gameObject.SetActive(true);
						_Arena_RankRewardIcon.spriteName = data2.IconID;
						_label_ArenaReward.text = string.Format("{0} {1}",data2.Name, data1.RewardItemCount_1);
					}
				}
				
				PvPJoinRewardTableData data3 = PvPJoinRewardTable.GetPvPJoinData(1, arenaReward.joinCount);
				if(data3 != null)
				{
					int itemId_2 = data3.RewardItemID_1;
					{
						ItemTableData data2 = Table<ItemTableData>.GetProperty(itemId_2);
						if(data2 != null)
						{
							_Arena_JoinIcon.gameObject.SetActive(true);
							_Arena_JoinIcon.spriteName = data2.IconID;
							_label_ArenaJoinReward.text = data2.Name;
						}
					}
				}
				else
				{
					_Arena_JoinIcon.gameObject.SetActive(false);
					_label_ArenaJoinReward.text = InGameMessageTable.GetPropertyFromLanguage("Text_NoReward");
				}
			}
			else
			{
				_label_ArenaRanking.text = "-";
				_label_ArenaRank_Per.text = "-";
				_label_Arena_Score.text = "-";
				_Arena_RankRewardIcon.gameObject.SetActive(false);
				_label_ArenaReward.text = InGameMessageTable.GetPropertyFromLanguage("Text_NoReward");
				_Arena_JoinIcon.gameObject.SetActive(false);
				_label_ArenaJoinReward.text = InGameMessageTable.GetPropertyFromLanguage("Text_NoReward");
				_txt_pvpArena_noJoinHistory.gameObject.SetActive(true);
			}
			
		// The guild section depends on rank > 0 rather than on a join count. Ranks 1 to 3 get a
		// trophy sprite; other ranks hide the trophy and show rank and percentile through a second
		// format key.
		if(guildReward != null && guildReward.rank > 0)
		{
			if(guildReward.rank < 4)
			{
				// Guild Rank
				_guild_RankIcon.gameObject.SetActive(true);
				_label_GuildRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("PvpTeamRewardPopupUI_Rank"),guildReward.rank);
				// The sprite is picked by rank, e.g. rank 2 gives "trophy_2st".
				switch(guildReward.rank)
				{
				case 1:
					_guild_RankIcon.spriteName = "trophy_1st";
					break;
				case 2:
					_guild_RankIcon.spriteName = "trophy_2st";
					break;
				case 3:
					_guild_RankIcon.spriteName = "trophy_3st";
					break;
				}
			}
			else
			{
				_guild_RankIcon.gameObject.SetActive(false);
				_label_GuildRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("PvpTeamRewardPopupUI_RankPer"), guildReward.rank, guildReward.rank_per);
			}
			// Provisional contribution text, e.g. 1500 gives "1500 Pt"; it is overwritten below
			// when a contribution row matches.
			_label_GuildContribute.text = string.Format("{0} Pt", guildReward.guildContribute);
			if(guildReward.rank < 4)
			{
				// The top three use the first row whose Rank_Max equals the rank, e.g. rank 2
				// takes the first row with Rank_Max 2.
				GuildRankRewardTableData data = Table<GuildRankRewardTableData>.TableList.Find((GuildRankRewardTableData val) => {return (val.Rank_Max.Equals(guildReward.rank));});
				if(data != null)
				{
					ItemTableData ad = Table<ItemTableData>.GetProperty(data.Item_ID1);
					_Guild_RankRewardIcon.spriteName = ad.IconID;
					_label_GuildRankReward.text = string.Format("{0} {1}",ad.Name, data.Item_Amount1);
				}
			}
			else
			{		
				// Other ranks are matched on percentile: with rank_per 5, the first row with
				// Rank_Min ≤ 5 ≤ Rank_Max is used, and the label is that row's Reword_Text
				// followed by its amount.
				GuildRankRewardTableData data = Table<GuildRankRewardTableData>.TableList.Find((GuildRankRewardTableData val) => {return ((val.Rank_Min <= guildReward.rank_per) && (val.Rank_Max >= guildReward.rank_per));});
				if(data != null)
				{
					ItemTableData ad = Table<ItemTableData>.GetProperty(data.Item_ID1);
					_Guild_RankRewardIcon.spriteName = ad.IconID;
					_label_GuildRankReward.text = data.Reword_Text+data.Item_Amount1;
				}
			}
			_label_Contribute.text = guildReward.guildContribute.ToString();
			// The contribution reward is the first row whose range holds guildContribute, e.g.
			// 1500 fits Contribution_Min ≤ 1500 ≤ Contribution_Max; with no match, the "Pt" text
			// set above stays.
			GuildContributionRewardTableData contributeData = Table<GuildContributionRewardTableData>.TableList.Find((GuildContributionRewardTableData val) => {return ((val.Contribution_Min <= guildReward.guildContribute) && (val.Contribution_Max >= guildReward.guildContribute));});
			if(contributeData != null)
			{
				ItemTableData ad = Table<ItemTableData>.GetProperty(contributeData.Item_ID1);
				_Guild_ContrebuteIcon.spriteName = ad.IconID;
				_label_GuildContribute.text = contributeData.Reword_Text+contributeData.Item_Amount1;
			}
		}
		else
		{
			// No guild rank: the icons are hidden and the labels emptied, but the contribution
			// icon is switched off through its enabled flag rather than through its game object.
			_guild_RankIcon.gameObject.SetActive(false);
			_Guild_RankRewardIcon.gameObject.SetActive(false);
			_label_GuildRank.text = string.Empty;
			_label_GuildRankReward.text = string.Empty;
			_label_GuildContribute.text = string.Empty;
			_label_Contribute.text = string.Empty;
			_Guild_ContrebuteIcon.enabled = false;
		}
			
		// The raid section also depends on rank > 0, and it shows the entry's guildContribute
		// field as best damage.
		if(bossRaidReward != null && bossRaidReward.rank > 0)
		{
			_txt_raid_noJoinHistory.gameObject.SetActive(false);
			
			_label_RaidRank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"),bossRaidReward.rank);
			_label_RaidRank_Per.text = string.Format("({0}%)",bossRaidReward.rank_per);
			
			_label_Raid_bestDamage.text = string.Format("{0}", bossRaidReward.guildContribute);
			
			// Raid rewards come from the dungeon rank table, with mode index 0, by rank and
			// percentile.
			DungeonRankRewardTableData data = DungeonRankRewardTable.GetRewardData(bossRaidReward.rank, bossRaidReward.rank_per, 0);
			if(data != null)
			{
				int itemId_1 = data.RewardItemID_1;
				{
					ItemTableData data2 = Table<ItemTableData>.GetProperty(itemId_1);	
					if(data2 != null)
					{
						_Raid_RankRewardIcon.gameObject.SetActive(true);
						_Raid_RankRewardIcon.spriteName = data2.IconID;
						_label_RaidRankReward.text = string.Format("{0} {1}",data2.Name, data.RewardItemCount_1);
					}
				}
			}
			else
			{
				// Ranked but with no reward row: rank and damage stay visible, and only the reward
				// reads "no reward".
				_Raid_RankRewardIcon.gameObject.SetActive(false);
				_label_RaidRankReward.text = InGameMessageTable.GetPropertyFromLanguage("Text_NoReward");
			}
		}
		else
		{
			_label_RaidRank.text = "-";
			_label_RaidRank_Per.text = "-";
			_label_Raid_bestDamage.text = "-";
			_Raid_RankRewardIcon.gameObject.SetActive(false);
			_label_RaidRankReward.text = InGameMessageTable.GetPropertyFromLanguage("Text_NoReward");
			_txt_raid_noJoinHistory.gameObject.SetActive(true);
		}
	}
	}
	
	/// <summary>
	/// Keeps the draggable camera's object in step with this popup, then sets each page arrow from
	/// the camera's local x, calling SetActive only when the state must change.
	/// </summary>
	void Update()
	{
		if(this.gameObject.activeSelf)
		{
			if(_draggableCamera != null) _draggableCamera.gameObject.SetActive(true);
		}
		else
		{
			if(_draggableCamera != null) _draggableCamera.gameObject.SetActive(false);
		}

		// The left arrow hides near the first page, i.e. below x 4010, e.g. when resting at 4000.
		if(_draggableCamera.transform.localPosition.x < (4000f + 10f))
		{
			if(_leftArrowObj.activeSelf)
			{
				_leftArrowObj.SetActive(false);
			}
		}
		else
		{
			if(_leftArrowObj.activeSelf == false)
			{
				_leftArrowObj.SetActive(true);
			}
		}

		// The right arrow hides past x 4390, i.e. on the second page at 4400.
		if(_draggableCamera.transform.localPosition.x > (_camMoveWidth -10f))
		{
			if(_rightArrowObj.activeSelf)
			{
				_rightArrowObj.SetActive(false);
			}
		}
		else
		{
			if(_rightArrowObj.activeSelf == false)
			{
				_rightArrowObj.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// The page index is the integer x divided by 4400. At x 4000 it is 0, so the target becomes
	/// 4400. At 4400 it is 1, the next page would be 2, and the call returns, so only two pages can
	/// be reached.
	/// </summary>
	public void OnClickNextButton()
	{
		// Reuses the camera's SpringPosition, or adds one the first time either page button is
		// pressed.
		SpringPosition springPosition = _draggableCamera.GetComponent<SpringPosition>();
		if(springPosition == null)
		{
			springPosition = _draggableCamera.gameObject.AddComponent<SpringPosition>();
		}

		int pageNo = (int)(_draggableCamera.transform.localPosition.x)/((int)_camMoveWidth);
		pageNo = pageNo + 1;
		if (pageNo > 1) return; // 0, 1

		springPosition.target = new Vector3(pageNo * _camMoveWidth,0f,_camMoveZ);
		// The target is in local coordinates, the same space that the page maths and Update read.
		springPosition.worldSpace = false;
		springPosition.strength = 13f;
		
		// Enabling the component starts the move toward the target at the strength set above.
		springPosition.enabled = true;
	}
	
	public void OnClickPrevButton()
	{
		SpringPosition springPosition = _draggableCamera.GetComponent<SpringPosition>();
		if(springPosition == null)
		{
			springPosition = _draggableCamera.gameObject.AddComponent<SpringPosition>();
		}

		// Subtracting 1 keeps x 4400 on page 0 (4399 / 4400 = 0). The target is always the first
		// page at x 4000, so on the first page the call changes nothing; it returns early only
		// when x is 0 or below.
		int pageNo = (int)(_draggableCamera.transform.localPosition.x-1)/((int)_camMoveWidth);
		if(pageNo < 0) return;
	
		springPosition.target = new Vector3(4000f,0f,_camMoveZ);
		springPosition.worldSpace = false;
		springPosition.strength = 13f;
		
		springPosition.enabled = true;
	}
	
	/// <summary>
	/// Undoes Show: hides the popup and turns the looted-history camera back on.
	/// </summary>
	public void Hide()
	{
		base.gameObject.SetActive(false);
		LootedHistoryUI.Instance._draggableCamera.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The back button goes through the top bar's back handler rather than calling Hide here.
	/// </summary>
	public void OnClickBack()
	{
		TopInfoUI.Instance.OnBackButtonClick();
	}
}
