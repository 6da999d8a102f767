/*
 * Runs the client side of a team battle, including the friend battle. It registers packet handlers
 * and requests season info and rewards. On a successful start reply it keeps the match data and
 * loads the battle scene. Once that scene calls PvpTeamStart, both parties are spawned as
 * auto-fighting heroes, and Update checks each frame for a wiped side or an expired timer. The
 * outcome goes to the server with the match's auth key. The server's reply ends the battle and
 * asks for season info again, and that info's arrival opens the result screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Team battle (and friend battle): season info, the match start, the two parties of the fight
// and its end.
public class PvpTeamManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake, whose object then survives scene loads; later instances
	/// leave it as it is.
	/// </summary>
	public static PvpTeamManager Instance;

	/// <summary>
	/// Starts as an empty instance, so readers such as the reward list request see default values
	/// until the first Pvp_Team_Info reply replaces it.
	/// </summary>
	public S2C_PvpTeamInfo _pvpTeamInfo = new S2C_PvpTeamInfo();
	/// <summary>
	/// Start reply of the current match: PvpTeamStart reads the enemy heroes and the fight time
	/// from it, and PvpTeamEnd reads its auth key.
	/// </summary>
	public S2C_PvpTeamStart _pvpTeamReady;
	public S2C_PvpTeamEnd _pvpTeamEnd;
	/// <summary>
	/// kNone from the spawn until the fight ends, then the outcome that was sent to the server.
	/// </summary>
	public PvpTeamIsWin _isWin = PvpTeamIsWin.kNone;
	/// <summary>
	/// Gate for Update, true only between the spawn in PvpTeamStart and PvpTeamEnd; PvpTeamEnd
	/// clears it first, so the end is sent once per fight.
	/// </summary>
	public bool _isPvpTeamStart = false;
	/// <summary>
	/// Chooses the friend play state over the team play state when PvpTeamStart opens the battle
	/// screen.
	/// </summary>
	public bool isFriendPvp = false;

	/// <summary>
	/// Heroes spawned for each side, cleared at every PvpTeamStart and read by the end checks and
	/// by the heal and debuff queries.
	/// </summary>
	public List<HeroCharacter> _playerParty = new List<HeroCharacter>();
	public List<HeroCharacter> _enemmyParty = new List<HeroCharacter>();

	/// <summary>
	/// Seconds left in the fight, counted down each frame; reaching zero with both sides standing
	/// gives a draw.
	/// </summary>
	float _battleTime;
	// The result screen opens once the season info after the end has arrived.
	bool _isWaitResult = false;

	/// <summary>
	/// Keeps the first instance as the shared one; a later instance's Awake changes nothing.
	/// </summary>
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start()
	{
		// The start handler serves the friend battle start as well as the team start.
		PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Info, Recv_S2C_PvpInfo);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Battle_Start, PvpTeamStart_Recv);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Battle_End, Recv_S2C_PvpTeamEnd);
		PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Reward_List, Recv_S2C_Pvp_Team_reward_List);
	}

	void Update()
	{
		// Nothing is checked outside a running fight.
		if (!_isPvpTeamStart)
			return;

		_battleTime -= Time.deltaTime;

		// The enemy side is checked first, so a frame where both sides are down counts as a win.
		// An empty party counts as all dead, so an empty enemy list wins on the first frame. The
		// timer only matters while both sides still stand.
		if (IsPartyAllDead(_enemmyParty))
			PvpTeamEnd(PvpTeamIsWin.kWin);
		else if (IsPartyAllDead(_playerParty))
			PvpTeamEnd(PvpTeamIsWin.kLose);
		else if (_battleTime <= 0f)
			PvpTeamEnd(PvpTeamIsWin.kDraw);
	}

	public void Send_C2S_PvpInfo()
	{
		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(new C2S_PvpTeamInfo(), PacketType.Pvp_Team_Info);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	void Recv_S2C_PvpInfo(CPacket packet)
	{
		_pvpTeamInfo = packet.GetBsonPacket<S2C_PvpTeamInfo>();

		if (PvpTeamInfoUI.Instance != null && PvpTeamInfoUI.Instance.gameObject.activeInHierarchy)
		{
			PvpTeamInfoUI.Instance.UpdateInfo();
		}

		// Only the season info asked for by Recv_S2C_PvpTeamEnd opens the result screen; other
		// replies just refresh an open info screen.
		if (_isWaitResult)
		{
			_isWaitResult = false;
			PvpTeamUI.Instance.ChangeState(PvpTeamUI.PvpTeamUIState.kPvpTeamResult);
		}
	}

	public void ShowPvpTeamUI()
	{
		PvpTeamUI.Instance.ChangeState(PvpTeamUI.PvpTeamUIState.kPvpTeamLobby);
	}

	public void Send_C2S_Pvp_Team_reward_List(PvpTeamRewardList.RewardState state)
	{
		C2S_PvpTeamRewardList data = new C2S_PvpTeamRewardList();
		// The tab state goes as a number; rank_grade comes from the last season info, so that info
		// should have arrived before this request.
		data.rank_type = (int)state;
		data.rank_grade = _pvpTeamInfo.cur_season_group;

		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(data, PacketType.Pvp_Team_Reward_List);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	// The reward list screen builds its rows for the tab it shows once the list has come.
	void Recv_S2C_Pvp_Team_reward_List(CPacket packet)
	{
		S2C_PvpTeamRewardList rewardList = packet.GetBsonPacket<S2C_PvpTeamRewardList>();
		// Only the row count is kept here; the list screen builds its rows when SwitchState runs
		// again for the tab it already shows.
		PvpTeamRewardList.Instance._rewardListCount = rewardList.reward_item.Length;
		PvpTeamRewardList.Instance.SwitchState(PvpTeamRewardList.Instance._state);
	}

	public void Send_C2S_PvpTeamStart()
	{
		// A team start always plays in the team state, so the flag is cleared before the request
		// goes out.
		isFriendPvp = false;

		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(new C2S_PvpTeamStart(), PacketType.Pvp_Team_Battle_Start);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
		ConnectUI.Instance.Show();
	}

	// Reply to the team battle start and to the friend battle start: the match is loaded.
	public void PvpTeamStart_Recv(CPacket packet)
	{
		S2C_PvpTeamStart recv = packet.GetBsonPacket<S2C_PvpTeamStart>();
		ConnectUI.Instance.Hide();

		// A success loads the battle scene and keeps the reply; known failures show their message,
		// and any other code is shown as "ERROR : " plus the number.
		switch ((PvpTeamStartResult)recv.result)
		{
		case PvpTeamStartResult.kSuccess:
			_pvpTeamReady = recv;
			LoadingUI.Instance.LoadSecene(LoadingUI.PVP_TEAM_SCENE, LoadingUI.LoadingUIState.kPvpTeam);
			break;
		case PvpTeamStartResult.kNotEnoughPlaypoint:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_TeamBattle_NotEnoughPP"));
			break;
		case PvpTeamStartResult.kSeasonStartWait:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamEnd_NextSeasonWait"));
			break;
		case PvpTeamStartResult.kNoMatchPlayer:
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("PvpTeamManager.kNoMatchPlayer"));
			break;
		default:
			MessageBoxUI.Instance.PushMessageBox("ERROR : " + recv.result);
			break;
		}
	}

	// Runs once the battle scene is loaded: both parties are made and the fight begins.
	public void PvpTeamStart()
	{
		PvpTeamUI.Instance.ChangeState(isFriendPvp ? PvpTeamUI.PvpTeamUIState.kpvpFriendPlay : PvpTeamUI.PvpTeamUIState.kPvpTeamPlay);

		BattleManager.Instance.StartBattle(BattleTypeEnum.kPvpTeam);

		// Leftovers of an earlier match are dropped, so the end checks only see this fight's
		// heroes.
		_playerParty.Clear();
		_enemmyParty.Clear();
		_pvpTeamEnd = null;
		_isWin = PvpTeamIsWin.kNone;

		// Start points are found by name in the loaded scene; if one is missing, CreateHero
		// returns null and that side gets no heroes.
		GameObject playerPos = GameObject.Find("PvpTeamStartPos_1");
		GameObject enemyPos = GameObject.Find("PvpTeamStartPos_2");

		int[] party = HeroInven.Instance.HeroInvenData.teamBattle_party;
		for (int i = 0; i < party.Length; ++i)
		{
			// Slot value 0 is an empty slot; heroes missing from the inventory or without table
			// data are skipped as well.
			if (party[i] == 0)
				continue;

			HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(party[i]);
			if (heroInfo == null || heroInfo.tableData == null)
				continue;

			CostumeTableData ct = UserInfo.Instance.GetEquipCostume(heroInfo.hero_table_id);
			HeroCharacter hero = CreateHero(heroInfo.tableData, ct, playerPos);
			if (hero != null)
			{
				hero.SetHeroData(heroInfo.tableData, heroInfo, UserInfo.Instance.Guild_Skill.guildBuff);
				hero.SetCostumeData(ct);
				JoinParty(hero, _playerParty, false);
			}
		}

		// Enemy heroes come only from the start reply, with their gear, skills and the opponent's
		// guild buff, constellation and leader. The fight time is also set only here; without a
		// reply it keeps its last value.
		if (_pvpTeamReady != null && _pvpTeamReady.match_user_hero != null)
		{
			for (int i = 0; i < _pvpTeamReady.match_user_hero.Length; ++i)
			{
				pvpteamhero info = _pvpTeamReady.match_user_hero[i];
				HeroTableData heroTableData = Table<HeroTableData>.GetProperty(info.hero_table_id);
				if (heroTableData == null)
					continue;

				CostumeTableData ct = Table<CostumeTableData>.GetProperty(info.hero_costume_table_id);
				HeroCharacter hero = CreateHero(heroTableData, ct, enemyPos);
				if (hero != null)
				{
					hero.SetHeroData(heroTableData, info.hero_level, info.hero_trans_level, info.hero_enchant,
						info.weaponData, info.armorData, info.helmatData, info.shoseData, info.necklaceData, info.ringData,
						info.hero_attribute_id, info.skill_list, _pvpTeamReady.guildBuff, _pvpTeamReady.constellation_id, _pvpTeamReady.leader_table_id);
					hero.SetCostumeData(ct);
					JoinParty(hero, _enemmyParty, true);
				}
			}
			_battleTime = _pvpTeamReady.end_time_seconds;
		}

		_isPvpTeamStart = true;
		// Heroes were registered in the wait state; WaitStart frees them once the start banner has
		// gone.
		StartCoroutine(WaitStart());
	}

	// Both sides wait until the start banner has closed itself, then are handed to the fight.
	IEnumerator WaitStart()
	{
		// Polling every 0.1 seconds means the release follows the banner's closing by about that
		// much at most.
		yield return new WaitForSeconds(.1f);
		while (BattleStartUI.Instance.gameObject.activeSelf)
		{
			yield return new WaitForSeconds(.1f);
		}
		CharacterManager.Instance.SetAllCharacterWaitFree();
	}

	HeroCharacter CreateHero(HeroTableData heroTableData, CostumeTableData ct, GameObject pos)
	{
		// The path is the character folder plus the table's data code, or plus the costume prefab
		// when a costume is equipped.
		string dataCode = ResourceManager.CharacterPath() + heroTableData.DataCode;
		if (ct != null)
		{
			dataCode = ResourceManager.CharacterPath() + ct.CostumePrefab;
		}

		GameObject prefab = ResourceManager.Instance.RetrieveObject<GameObject>(dataCode);
		// A missing prefab or start point gives null, and the caller then skips that hero.
		if (prefab == null || pos == null)
			return null;

		// Placed at the start point's local position with its world rotation.
		GameObject obj = (GameObject)Instantiate(prefab, pos.transform.localPosition, pos.transform.rotation);
		return obj.AddComponent<HeroCharacter>();
	}

	// Both sides fight on their own.
	void JoinParty(HeroCharacter hero, List<HeroCharacter> party, bool isEnemy)
	{
		hero._isEnemy = isEnemy;
		hero._bAuto = true;
		hero._isAutoSkill = true;
		CharacterManager.Instance.AddCharacter(hero);
		hero.SetDefaultState(CharacterStateType.eWait);
		party.Add(hero);
	}

	bool IsPartyAllDead(List<HeroCharacter> party)
	{
		for (int i = 0; i < party.Count; ++i)
		{
			// Null entries count as dead; a single living member makes the answer false.
			if (party[i] != null && !party[i].IsDead)
				return false;
		}
		return true;
	}

	void PvpTeamEnd(PvpTeamIsWin isWin)
	{
		_isPvpTeamStart = false;
		_isWin = isWin;
		// Every character stops before the outcome is sent, so the fight cannot change after it is
		// decided.
		CharacterManager.Instance.SetAllStop();

		C2S_PvpTeamEnd data = new C2S_PvpTeamEnd();
		// is_win carries the PvpTeamIsWin value as its number.
		data.is_win = (int)isWin;
		data.guild_id = UserInfo.Instance.UserInfoData.guild_id;
		data.auth_key = _pvpTeamReady.auth_key;

		CPacket send_packet = new CPacket();
		send_packet.AddBsonPacket(data, PacketType.Pvp_Team_Battle_End);
		ClientSocket.Instance.SendPacketWaitRequest(send_packet);
	}

	void Recv_S2C_PvpTeamEnd(CPacket packet)
	{
		_pvpTeamEnd = packet.GetBsonPacket<S2C_PvpTeamEnd>();
		BattleManager.Instance.EndBattle();

		// Score and rank after the fight come with the season info.
		_isWaitResult = true;
		// The season info request's reply clears _isWaitResult and opens the result screen.
		Send_C2S_PvpInfo();
	}

	public bool IsPlayerPartyHealNeed(float percent)
	{
		return IsPartyHealNeed(_playerParty, percent);
	}

	public bool IsEnemmyPartyHealNeed(float percent)
	{
		return IsPartyHealNeed(_enemmyParty, percent);
	}

	bool IsPartyHealNeed(List<HeroCharacter> party, float percent)
	{
		for (int i = 0; i < party.Count; ++i)
		{
			if (party[i].IsDead)
				continue;

			// The percent is a fraction. At 300 of 1000 hp the ratio is 0.3, so 0.5 returns true
			// and 0.3 does not. Dead members are skipped, and the first living one below the line
			// ends the search.
			if ((float)party[i]._hp / (float)party[i]._maxHp < percent)
				return true;
		}
		return false;
	}

	// Whether a living member of the given side (the enemy's when isEnemy) carries a debuff.
	public bool IsCheckPartyDebuff(bool isEnemy)
	{
		List<HeroCharacter> party = isEnemy ? _enemmyParty : _playerParty;
		for (int i = 0; i < party.Count; ++i)
		{
			// Dead members are skipped; the first living one with a debuff ends the search.
			if (party[i].IsDead)
				continue;
			if (party[i].IsBuffKind(SkillOptionKind.kDeBuff))
				return true;
		}
		return false;
	}
}
