/*
 * Shows one entry of the town battle history and starts revenge or visit requests from it. A list
 * owner calls SetSlot with a TownBattleHistoryInfo, which is kept in _info and read later by the
 * click handlers, so SetSlot must run before any button is pressed. OnRevengeClick checks the
 * target's connection state and the player's own shield. With a shield it opens a confirmation box
 * that calls OnRevengeStartCheck; both paths end in Send_C2S_Revenge_Start after storing the entry
 * on TownBattleManager. OnVisitClick asks SomeoneUI for the opponent's heroes.
 */
using UnityEngine;
using System.Collections;

public class TownBattleDefenceSlotUI : MonoBehaviour
{
	public UILabel _label_Nickname;
	public UILabel _label_AttacedTime;
	public UILabel _label_enemyState;
	public UISprite _sprite_Win;
	public UISprite _sprite_Lose;
	public UISprite[] _stars;
	public UILabel _staticLabel_Revenge;
	public UILabel _staticLabel_Visit;
	public UILabel[] _materielCount;
	public GameObject _revengeBtn_block;
	public UIButton _button_Revenge;
	public UIButton _button_Visit;

	private TownBattleHistoryInfo _info;
	public TownBattleHistoryInfo Info { get { return _info; } }

	public UISprite _sprite_RevengedWin;
	public UISprite _sprite_RevengedDefeat;

	/// <summary>
	/// The visit caption is replaced only when the lookup returns text, while the revenge caption
	/// takes whatever the lookup returns.
	/// </summary>
	public void Start()
	{
		string message = InGameMessageTable.GetPropertyFromLanguage("Txt_TownBattleDefenceSlot_BtnVisit");
		if(_staticLabel_Visit != null && !string.IsNullOrEmpty(message))
			_staticLabel_Visit.text = message;

		if (_staticLabel_Revenge != null)
		{
			_staticLabel_Revenge.text = InGameMessageTable.GetPropertyFromLanguage("Lbl_TownBattleDefenceSlot_BtnRevenge");
		}
	}

	public void SetSlot(TownBattleHistoryInfo info, bool isAttack)
	{
		_info = info;

		_label_Nickname.text = info.nickname;

		// win/lose
		if (isAttack)
		{
			_label_AttacedTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_AttackHistory_AttacedTime"), GameUtil.GetTimeString(info.attacked_time_seconds));
			// Integer division: a count of 6 gives 3 and shows Win here, while 5 gives 2 and shows
			// Lose; the defence branch shows the opposite sprites for the same counts.
			_sprite_Win.gameObject.SetActive(info.destroy_object_count / 2 >= 3);
			_sprite_Lose.gameObject.SetActive(info.destroy_object_count / 2 < 3);
			
		}
		else
		{
			_label_AttacedTime.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_DefenceHistory_AttacedTime"), GameUtil.GetTimeString(info.attacked_time_seconds));
			_sprite_Win.gameObject.SetActive(info.destroy_object_count / 2 < 3);
			_sprite_Lose.gameObject.SetActive(info.destroy_object_count / 2 >= 3);
			
		}
		// Button_Revenge
		_button_Revenge.gameObject.SetActive(info.isRevenged == 0 ? true : false);
		// isRevenged 0 means no revenge yet and keeps the button and enemy state label visible; 1
		// and 2 pick the revenged win or defeat badge, and any other value shows none of them.
		_label_enemyState.gameObject.SetActive(info.isRevenged == 0 ? true : false);
		_sprite_RevengedWin.gameObject.SetActive(info.isRevenged == 1);
		_sprite_RevengedDefeat.gameObject.SetActive(info.isRevenged == 2);
		
		// _materielCount;
		for (int i = 0; i < _materielCount.Length; i++)
		{
			// Entry i of info.materiels fills the label for its type, with types 1 to 6 mapping to
			// labels 0 to 5 and other types skipped; the loop runs over the label count, so
			// materiels must hold at least that many entries.
			int type = info.materiels[i].type;

			if (type > 0 && type < 7)
				_materielCount[type - 1].text = info.materiels[i].count.ToString();
		}

		// star
		int starPoint = 0;

		// Thresholds are tested from five stars down and the first one met wins, so a count that
		// reaches the 3-star value but not the 4-star one gives 3; below every threshold no stars
		// show.
		if (info.destroy_object_count >= Table<GlobalTableData>.GetProperty("PlunderGet5StarDestoryObjectCount").Note)
		{
			starPoint = 5;
		}
		else if (info.destroy_object_count >= Table<GlobalTableData>.GetProperty("PlunderGet4StarDestoryObjectCount").Note)
		{
			starPoint = 4;
		}
		else if (info.destroy_object_count >= Table<GlobalTableData>.GetProperty("PlunderGet3StarDestoryObjectCount").Note)
		{
			starPoint = 3;
		}
		else if (info.destroy_object_count >= Table<GlobalTableData>.GetProperty("PlunderGet2StarDestoryObjectCount").Note)
		{
			starPoint = 2;
		}
		else if (info.destroy_object_count >= Table<GlobalTableData>.GetProperty("PlunderGet1StarDestoryObjectCount").Note)
		{
			starPoint = 1;
		}

		// The first starPoint sprites are turned on and the rest off, so 3 stars with five sprites
		// lights indices 0 to 2.
		for (int i = 0; i < _stars.Length; i++)
		{
			if (i < starPoint)
				_stars[i].gameObject.SetActive(true);
			else
				_stars[i].gameObject.SetActive(false);
		}

		// is_connect 0 hides the block over the revenge button, while 1 and 2 show it with a
		// shield or online message; any other value leaves the label text and the block as they
		// were.
		if (info.isRevenged == 0 && _label_enemyState != null && _revengeBtn_block != null)
		{
			string message = string.Empty;

			if (info.is_connect == 0)
			{
				message = InGameMessageTable.GetPropertyFromLanguage("Text_NotConnect");
				_revengeBtn_block.SetActive(false);
			}
			else if (info.is_connect == 1)
			{
				message = InGameMessageTable.GetPropertyFromLanguage("Lbl_TownBattleDefenceSlot_BtnRevenge_Shield");
				_revengeBtn_block.SetActive(true);
			}
			else if (info.is_connect == 2)
			{
				message = InGameMessageTable.GetPropertyFromLanguage("Lbl_TownBattleDefenceSlot_BtnRevenge_Connect");
				_revengeBtn_block.SetActive(true);
			}

			if(_label_enemyState != null && !string.IsNullOrEmpty(message))
				_label_enemyState.text = message;
		}
	}

	/// <summary>
	/// Checks run in order: target shielded, target online, then the player's own protection time,
	/// which asks for confirmation and continues in OnRevengeStartCheck. The history panel is
	/// hidden before the party check, so an empty party still closes it.
	/// </summary>
	public void OnRevengeClick()
	{
		if (_info.is_connect == 1)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleRevengeStartResult.kActiveProtection"));
			return;
		}
		if (_info.is_connect == 2)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("TownBattleRevengeStartResult_kTargetUserConnecting"));
			return;
		}
		if (TownInfo.Instance != null && TownInfo.Instance.TownInfoData != null && TownInfo.Instance.TownInfoData.protective_time_seconds > 0)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("StaticLabel_ProtectShild_Question"), this.gameObject, "OnRevengeStartCheck", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
			return;
		}

		if (LootedHistoryUI.Instance.gameObject.activeInHierarchy)
		{
			LootedHistoryUI.Instance.Hide();
			PvpModeUI.Instance.IsPvpModeUI = true;
		}
	
		int deckCount = 0;
		for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; ++i)
		{
			if (HeroInven.Instance.HeroInvenData.plunder_party[0][i] > 0)
				deckCount++;
		}

		if (deckCount <= 0)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Mag_CastleBattleReady_Team_Err"));
			return;
		}

		TownBattleManager.Instance._historyInfo = _info;
		Send_C2S_Revenge_Start();


	}

	/// <summary>
	/// Reached from the protection confirmation box, it repeats the tail of OnRevengeClick, but the
	/// empty-party message appears only while CastleBattleInfoUI has an instance.
	/// </summary>
	public void OnRevengeStartCheck()
	{
		if (LootedHistoryUI.Instance.gameObject.activeInHierarchy)
		{
			LootedHistoryUI.Instance.Hide();
			PvpModeUI.Instance.IsPvpModeUI = true;
		}

		int deckCount = 0;
		for (int i = 0; i < HeroInven.Instance.HeroInvenData.plunder_party[0].Length; ++i)
		{
			if (HeroInven.Instance.HeroInvenData.plunder_party[0][i] > 0)
				deckCount++;
		}

		if (deckCount <= 0)
		{
			if (CastleBattleInfoUI.Instance != null)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Mag_CastleBattleReady_Team_Err"));
			}
			return;
		}

		TownBattleManager.Instance._historyInfo = _info;
		Send_C2S_Revenge_Start();
	}

	public void OnVisitClick()
	{
		if (SomeoneUI.Instance != null && _info != null && !string.IsNullOrEmpty(_info.uid) && !string.IsNullOrEmpty(_info.nickname))
		{
			SomeoneUI.Instance.Send_C2S_Someone_Hero(_info.uid, _info.nickname);
		}
	}


	/// <summary>
	/// Polls every 0.1 seconds until loading ends, then makes the same hero request as
	/// OnVisitClick.
	/// </summary>
	IEnumerator CoWaitLoading()
	{
		while (LoadingUI.Instance.IsLoading)
		{
			yield return new WaitForSeconds(0.1f);
		}

		if (SomeoneUI.Instance != null && _info != null && !string.IsNullOrEmpty(_info.uid) && !string.IsNullOrEmpty(_info.nickname))
		{
			SomeoneUI.Instance.Send_C2S_Someone_Hero(_info.uid, _info.nickname);
		}
	}

	/// <summary>
	/// Callers set TownBattleManager._historyInfo first; this sends the entry's history_uid and
	/// shows ConnectUI while the reply is awaited.
	/// </summary>
	public void Send_C2S_Revenge_Start()
	{
		CPacket packet = new CPacket();

		C2S_Town_Battle_Revenge_Start bson = new C2S_Town_Battle_Revenge_Start();
		bson.history_uid = _info.history_uid;

		packet.AddBsonPacket(bson, PacketType.Town_Battle_Revenge_Start);
		ClientSocket.Instance.SendPacketWaitRequest(packet);

		ConnectUI.Instance.Show();
	}
}
