/*
 * Runs the town battle lobby. Each time it is enabled it clears the pending daily target and
 * revenge history, shows the castle info and defence list panels, fills the stored-resource and
 * gold labels, and sets the top bar. The normal, revenge and daily entries each store any target
 * first, then open hero selection with their own content type.
 */
using UnityEngine;

public class TownBattleLobbyUI : MonoBehaviour {

	public static TownBattleLobbyUI Instance;

	public GameObject _uiObj;

	public UILabel[] _label_Save_Materiel;


	// 타운배틀의 전일대비 공적포인트 변동량이 등록된 캐릭터 UID.
	public string _town_battle_daily_target_uid = string.Empty;
	public string _town_battle_daily_target_nickname = string.Empty;

	void Awake()
	{
		// The first instance turns _uiObj on and then hides itself, so the lobby starts hidden
		// once Instance is set.
		if (Instance == null)
		{
			Instance = this;
			_uiObj.SetActive(true);
			gameObject.SetActive(false);
		}
	}

	void OnEnable()
	{
		_town_battle_daily_target_uid = string.Empty;
		_town_battle_daily_target_nickname = string.Empty;
		TownBattleManager.Instance._historyInfo = null;

		if (CastleBattleInfoUI.Instance)
		{
			CastleBattleInfoUI.Instance.Show();
		}

		if (TownBattleDefenceListUI.Instance)
		{
			TownBattleDefenceListUI.Instance.Show();
		}

		// Types from kTree up to, but not including, kCastle fill the label at their enum value
		// minus one. For example, 12345 stored of 20000 shows 12,345/20000.
		for (TownObjectTypeEnum e = TownObjectTypeEnum.kTree; e < TownObjectTypeEnum.kCastle; e++)
		{
			TownObjectInfo obj_data = TownInfo.Instance.GetTownObjectFromType(e);
			if (obj_data != null)
			{
				_label_Save_Materiel[(int)e - 1].text = string.Format("{0}/{1}",
					obj_data.save_point.ToString("#,##0"), obj_data.tableData.MaxKeep);
			}
		}


		// Index 5 holds gold, so the array needs at least six labels.
		_label_Save_Materiel[5].text = string.Format("{0}", UserInfo.Instance.UserInfoData.gold.ToString("#,##0"));


		TopInfoUI.Instance.Show();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownBattleLobby);

		if (TownBattleDailyListUI.Instance && TownBattleDailyListUI.Instance._isStartHide)
		{
			TownDailyBattleClick();
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);

		if (TownBattleDefenceListUI.Instance)
		{
			TownBattleDefenceListUI.Instance.Hide();
		}

		gameObject.SetActive(false);
	}

	public void OnTownBattleReadyClick()
	{
		OnTownBattleReady(HeroUIConst.ContentType.kTownBattle);
	}

	public void OnTownBattleReady(HeroUIConst.ContentType townBattleType)
	{
		if (HeroUIManager.Instance != null)
		{
			HeroUIManager.Instance.Show(townBattleType);
		}
	}

	public void SelectRevenge(TownBattleHistoryInfo historyInfo)
	{
		// The history is stored before hero selection opens, so the revenge setup can read it.
		TownBattleManager.Instance._historyInfo = historyInfo;
		OnTownBattleReady(HeroUIConst.ContentType.kTownBattleRevenge);
	}

	public void TownDailyBattleStart(string uid, string nickname)
	{
		_town_battle_daily_target_uid = uid;
		_town_battle_daily_target_nickname = nickname;
		OnTownBattleReady(HeroUIConst.ContentType.kTownBattleDaily);
	}

	public void TownDailyBattleClick()
	{
		// Req Town_Daily_Battle_List
		CPacket msg = new CPacket();
		C2S_Town_Daily_Battle_List cbp = new C2S_Town_Daily_Battle_List();
		msg.AddBsonPacket(cbp, PacketType.Town_Daily_Battle_List);
		ClientSocket.Instance.SendPacketWaitRequest(msg);
	}
}
