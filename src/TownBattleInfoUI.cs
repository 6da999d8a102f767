/*
 * Fills the town battle info panel: localized captions, ticket count and recharge, score, attack
 * and defence win rates, grade and shield time. Start sets the captions and finds the UI camera
 * used to place the ticket tooltip. UpdateInfo, which Show calls, reads TownInfo's battle data and
 * restarts the recharge coroutine. That coroutine counts the shared remaining seconds down once a
 * second and asks the server for fresh info when they reach zero. The panel keeps itself in
 * Instance and hides the rank panel whenever it is shown.
 */
using UnityEngine;
using System.Collections;

public class TownBattleInfoUI : MonoBehaviour {

	public static TownBattleInfoUI Instance;

	public UILabel _staticLabel_TownBattleEnd;
	public UILabel _staticLabel_TownBattleMyRank;
	public UILabel _staticLabel_TownBattlePlayPoint;
	public UILabel _staticLabel_TownBattleRank;
	public UILabel _staticLabel_TownBattleScore;
	public UILabel _staticLabel_TownBattleWinRate;
	public UILabel _staticLabel_TownBattleDefenseRate;
	public UILabel _txtTownBattleInfoDailyList;
	public UILabel _staticLabel_TownBattleReady;
	public UILabel _staticLabel_TownBattleShowMyRank;

	public UILabel _label_TownBattleMyRank;
	public UILabel _label_TownBattlePlayPoint;
	public UILabel _label_TownBattleScore;
	public UILabel _label_TownBattleAttackWinRate;
	public UILabel _label_TownBattleDefenceWinRate;
	public UILabel _label_TownBattlePlayPointChargeTime;
	public UISprite _filledSprite_PlaypointCharge;

	public UILabel _staticLabel_ProtectedShild;
	public UILabel _label_ProtectedShildTime;
	public UILabel _staticLabel_ProtectedShildTip;

	public UISprite _sprite_TownBattleGrade;
	public UILabel _label_TownBattleGradeName;

	public UIButton _btnExplainTicket;
	public GameObject _objToolTipPosition;

	private Camera _mainCamera;

	void Awake()
	{
		// Only the first instance is kept; later ones leave Instance unchanged.
		if (Instance == null && this) Instance = this;
	}

	void Start()
	{
		string textLanguage;

		textLanguage = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleEnd");
		// Each caption is set only when its label is assigned and the table has text, so otherwise
		// the prefab's own text stays.
		if (_staticLabel_TownBattleEnd != null && !string.IsNullOrEmpty(textLanguage))
		{
			_staticLabel_TownBattleEnd.text = textLanguage;
		}

		textLanguage = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleMyRank");
		if (_staticLabel_TownBattleMyRank != null && !string.IsNullOrEmpty(textLanguage))
		{
			_staticLabel_TownBattleMyRank.text = textLanguage;
		}

		textLanguage = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattlePlayPoint");
		if (_staticLabel_TownBattlePlayPoint != null && !string.IsNullOrEmpty(textLanguage))
		{
			_staticLabel_TownBattlePlayPoint.text = textLanguage;
		}

		textLanguage = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleRank");
		if (_staticLabel_TownBattleRank != null && !string.IsNullOrEmpty(textLanguage))
		{
			_staticLabel_TownBattleRank.text = textLanguage;
		}

		textLanguage = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleScore");
		if (_staticLabel_TownBattleScore != null && !string.IsNullOrEmpty(textLanguage))
		{
			_staticLabel_TownBattleScore.text = textLanguage;
		}

		textLanguage = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleWinRate");
		if (_staticLabel_TownBattleWinRate != null && !string.IsNullOrEmpty(textLanguage))
		{
			_staticLabel_TownBattleWinRate.text = textLanguage;
		}

		textLanguage = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Defence_History");
		if (_staticLabel_TownBattleDefenseRate != null && !string.IsNullOrEmpty(textLanguage))
		{
			_staticLabel_TownBattleDefenseRate.text = textLanguage;
		}

		textLanguage = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleReady");
		if (_staticLabel_TownBattleReady != null && !string.IsNullOrEmpty(textLanguage))
		{
			_staticLabel_TownBattleReady.text = textLanguage;
		}

		textLanguage = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_TownBattleShowMyRank");
		if (_staticLabel_TownBattleShowMyRank != null && !string.IsNullOrEmpty(textLanguage))
		{
			_staticLabel_TownBattleShowMyRank.text = textLanguage;
		}

		textLanguage = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_ProtectedShild");
		if (_staticLabel_ProtectedShild != null && !string.IsNullOrEmpty(textLanguage))
		{
			_staticLabel_ProtectedShild.text = textLanguage;
		}

		textLanguage = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_ProtectedShildTip");
		if (_staticLabel_ProtectedShildTip != null && !string.IsNullOrEmpty(textLanguage))
		{
			_staticLabel_ProtectedShildTip.text = textLanguage;
		}

		textLanguage = InGameMessageTable.GetPropertyFromLanguage("txtTownBattleInfoDailyList");
		if (_txtTownBattleInfoDailyList != null && !string.IsNullOrEmpty(textLanguage))
		{
			_txtTownBattleInfoDailyList.text = textLanguage;
		}

		if (_mainCamera == null)
		{
			// Looks up the tooltip camera by name once. If no camera matches, OnPressTicket does
			// nothing.
			_mainCamera = System.Array.Find<Camera>(Camera.allCameras, (Camera cam) => cam.name == "UI Camera1");
		}

	}

	public void UpdateInfo()
	{
		// Without battle data nothing is refreshed and neither coroutine is restarted.
		if (TownInfo.Instance.TownBattleInfoData == null) return;

		// The format receives the current ticket count and the auto-charge cap, for example 3 and
		// 5.
		_label_TownBattlePlayPoint.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_TownBattlePlayPoint"),
			TownInfo.Instance.TownBattleInfoData.town_battle_play_point,
			UserInfo.Instance.GetAutoChargeMaxTownBattleTicket());

		_label_TownBattleScore.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_TownBattleScore"),
			TownInfo.Instance.TownBattleInfoData.score.ToString("#,##0"));

		{
			int total_count = TownInfo.Instance.TownBattleInfoData.attack_win_count + TownInfo.Instance.TownBattleInfoData.attack_lose_count;

			// The rate is truncated to a whole percent, so 2 wins and 1 loss give 66. With no
			// games, the no-stats text is shown instead, which also avoids dividing by zero.
			if (total_count > 0)
			{
				_label_TownBattleAttackWinRate.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TownBattle_WinRate"),
					(int)(((float)TownInfo.Instance.TownBattleInfoData.attack_win_count / (float)total_count) * 100.0f),
					TownInfo.Instance.TownBattleInfoData.attack_win_count,
					TownInfo.Instance.TownBattleInfoData.attack_lose_count);
			}
			else
			{
				_label_TownBattleAttackWinRate.text = InGameMessageTable.GetPropertyFromLanguage("Label_TownBattleNotStats");
			}
		}

		{
			int total_count = TownInfo.Instance.TownBattleInfoData.defense_win_count + TownInfo.Instance.TownBattleInfoData.defense_lose_count;

			if (total_count > 0)
			{
				_label_TownBattleDefenceWinRate.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TownBattle_WinRate"),
					(int)(((float)TownInfo.Instance.TownBattleInfoData.defense_win_count / (float)total_count) * 100.0f),
					TownInfo.Instance.TownBattleInfoData.defense_win_count,
					TownInfo.Instance.TownBattleInfoData.defense_lose_count);
			}
			else
			{
				_label_TownBattleDefenceWinRate.text = InGameMessageTable.GetPropertyFromLanguage("Label_TownBattleNotStats");
			}
		}

		StopCoroutine("UpdateSeasonEndTime");
		StartCoroutine("UpdateSeasonEndTime");

		StopCoroutine("UpdatePlayPointChargeTime");
		// StartCoroutine runs the coroutine's first pass at once. The remaining seconds are
		// therefore already one lower when the lines below read them, and those lines overwrite
		// the label it just wrote.
		StartCoroutine("UpdatePlayPointChargeTime");

		if (TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds > 0)
		{
			// Splits the seconds into minutes and seconds, so 125 gives 2 and 5.
			int _minute = TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds / 60;
			int _second = TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds - (_minute * 60);
			_label_TownBattlePlayPointChargeTime.text = string.Format("{0}{1} {2}{3}",
				_minute, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Minute"),
				_second, InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));
		}
		else
		{
			_label_TownBattlePlayPointChargeTime.text = InGameMessageTable.GetPropertyFromLanguage("Label_TownBattlePlayPointMax");
		}

		if (TownInfo.Instance.TownBattleInfoData.town_battle_play_point >= UserInfo.Instance.GetAutoChargeMaxTownBattleTicket())
		{
			_filledSprite_PlaypointCharge.fillAmount = 1.0f;
		}
		else
		{
			// The fill is the elapsed share of the recharge interval, which is the table value
			// divided by 100. With 600 and 150 seconds left, (600 - 150) / 600 = 0.75. At or above
			// the cap the bar is full.
			_filledSprite_PlaypointCharge.fillAmount =
				((Table<GlobalTableData>.GetProperty("PlunderTicketGiveTime").Note / 100.0f) - (float)TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds) /
				(Table<GlobalTableData>.GetProperty("PlunderTicketGiveTime").Note / 100.0f);
		}


		PvPGradeTableData _pvp_grade_table_data = Table<PvPGradeTableData>.GetProperty(TownInfo.Instance.TownBattleInfoData.grade_table_id);
		// Without a grade row, the previous icon and name stay.
		if (_pvp_grade_table_data != null)
		{
			_sprite_TownBattleGrade.spriteName = _pvp_grade_table_data.PlunderIcon;
			_label_TownBattleGradeName.text = _pvp_grade_table_data.Name;
		}

		if (TownInfo.Instance.TownInfoData.protective_time_seconds > 0)
		{
			_label_ProtectedShildTime.text = GameUtil.GetTimeString(TownInfo.Instance.TownInfoData.protective_time_seconds);
		}
		else
		{
			_label_ProtectedShildTime.text = InGameMessageTable.GetPropertyFromLanguage("_label_ProtectedShildTimeZero");
		}
	}

	/// <summary>
	/// Counts the shared TownBattleInfoData charge seconds down by one each second, redrawing the
	/// label and bar before each step. Other readers of that data see the lowered value.
	/// </summary>
	private IEnumerator UpdatePlayPointChargeTime()
	{
		// The do-while always runs one pass, even at zero or below. From zero it takes the value
		// to -1 and then ends.
		do
		{
			if (TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds > 0)
			{
				_label_TownBattlePlayPointChargeTime.text = GameUtil.GetTimeString(TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds);
			}
			else
			{
				_label_TownBattlePlayPointChargeTime.text = InGameMessageTable.GetPropertyFromLanguage("Label_TownBattlePlayPointMax");
			}

			if (TownInfo.Instance.TownBattleInfoData.town_battle_play_point >= UserInfo.Instance.GetAutoChargeMaxTownBattleTicket())
			{
				_filledSprite_PlaypointCharge.fillAmount = 1.0f;
			}
			else
			{
				_filledSprite_PlaypointCharge.fillAmount =
					((Table<GlobalTableData>.GetProperty("PlunderTicketGiveTime").Note / 100.0f) - TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds) /
					(Table<GlobalTableData>.GetProperty("PlunderTicketGiveTime").Note / 100.0f);
			}

			--TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds;
			// Reaching exactly zero asks the server for new battle info. The loop then ends,
			// because its condition needs a positive value.
			if (TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds == 0)
			{
				TownInfo.Instance.Send_C2S_Town_Battle_Info();
			}
			yield return new WaitForSeconds(1.0f);
		} while (TownInfo.Instance.TownBattleInfoData.town_battle_play_point_charge_time_seconds > 0);
	}

	private IEnumerator UpdateSeasonEndTime()
	{
		yield break;
	}

	public void Show()
	{
		gameObject.SetActive(true);
		UpdateInfo();

		// The info and rank panels are never left showing together.
		if (TownBattleRankUI.Instance.gameObject.activeSelf)
		{
			TownBattleRankUI.Instance.gameObject.SetActive(false);
		}
	}

	public void OnPressTicket()
	{
		// The tooltip is shown at the screen point of _objToolTipPosition as seen through the UI
		// camera. It is skipped if either text is missing.
		if (_mainCamera != null && CommonUI.Instance != null)
		{
			string str1 = InGameMessageTable.GetPropertyFromLanguage("TownBattleLobby_TicketName");
			string str2 = InGameMessageTable.GetPropertyFromLanguage("TownBattleLobby_TicketExplain");
			if (!string.IsNullOrEmpty(str1) && !string.IsNullOrEmpty(str2))
			{
				CommonUI.Instance.ToolTip(str1, str2, _mainCamera.name, _mainCamera.WorldToScreenPoint(_objToolTipPosition.transform.position));
			}
		}
	}

	public void OnReleaseTicket()
	{
		if (CommonUI.Instance != null)
		{
			// Releasing the press closes the tooltip through CommonUI's close handler.
			CommonUI.Instance.OnClickCloseButton();
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsShow()
	{
		return gameObject.activeSelf;
	}

	public void RankShow()
	{
		TownBattleRankUI.Instance.Show();
	}
}
