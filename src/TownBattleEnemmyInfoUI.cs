/*
 * Shows the opponent picked for a town battle and sends the request that starts the fight. Show
 * reads TownBattleManager._townBattleStart to fill in the name, six building rows with their
 * lootable amounts, the change cost and the defence record. It then restarts the StartCountDown
 * coroutine, which sends the start by itself when time runs out. The player can also start at
 * once, go back, or pay to change opponent, which slides both panels out and asks the server for
 * another target. SendTownBattleStart picks a PvP or a daily start packet based on
 * TownBattleLobbyUI's daily target uid.
 */
using UnityEngine;
using System.Collections;

public class TownBattleEnemmyInfoUI : MonoBehaviour
{
	public static TownBattleEnemmyInfoUI Instance;

	public GameObject _uiObj;

	public UILabel _label_EnemmyNickname;
	public UILabel[] _label_Level;
	public UISprite[] _sprite_TownObjIcon;
	public UILabel[] _lable_TownObjName;
	public UISprite[] _sprite_TownObjMaterielIcon;
	public UILabel[] _lable_TownObjMaterielCount;

	public UILabel _label_ChangeGold;
	public UIButton _button_ChangeEnemmy;

	public GameObject _leftObj;
	public GameObject _rightObj;

	public UILabel _label_Defence_History;

	public UILabel _staticLabel_Defence_History;
	public UILabel _txtEnemyInfo;
	public UILabel _txtEnemyResource;

	public UILabel _txtCastleInfo;
	public UILabel _txtCastleExplain1;
	public UILabel _txtCastelExplain2;

	public UILabel _txtBtnEnemyChange;
	public UILabel _txtBtnTownBattleCancle;
	public UILabel _txtBtnTownBattleStart;

	public UILabel _label_BattleStartCoundDown;

	public UILabel _staticLabel_GetSoulStone;
	public UILabel _label_GetSoulStone;

	private bool _isFirstShow = true;

	/// <summary>
	/// The instance is registered and the object hidden at once, so the panel stays off until Show
	/// is called.
	/// </summary>
	void Awake()
	{
		Instance = this;

		Hide();
	}

	void Start()
	{
		_uiObj.SetActive(true);
	}

	/// <summary>
	/// Show calls this once, on the first display; each caption after the first two is replaced
	/// only when its lookup returns text.
	/// </summary>
	private void Localization()
	{
		_staticLabel_Defence_History.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Defence_History");
		_staticLabel_GetSoulStone.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_GetSoulStone");

		string message = InGameMessageTable.GetPropertyFromLanguage("_lblTopInfoTownBattleEnemyInfo");
		if(_txtEnemyInfo != null && !string.IsNullOrEmpty(message))
			_txtEnemyInfo.text = message;

		message = InGameMessageTable.GetPropertyFromLanguage("TownBattleEnemmyInfo_txtEnemyResource");
		if(_txtEnemyResource != null && !string.IsNullOrEmpty(message))
			_txtEnemyResource.text = message;

		message = InGameMessageTable.GetPropertyFromLanguage("TownBattleEnemmyInfo_txtCastleInfo");
		if(_txtCastleInfo  != null && !string.IsNullOrEmpty(message))
			_txtCastleInfo.text = message;

		message = InGameMessageTable.GetPropertyFromLanguage("TownBattleEnemmyInfo_txtCastleExplain1"); 
		if(_txtCastleExplain1 != null && !string.IsNullOrEmpty(message))
			_txtCastleExplain1.text = message;

		message = InGameMessageTable.GetPropertyFromLanguage("TownBattleEnemmyInfo_txtCastleExplain2");
		if(_txtCastelExplain2 != null && !string.IsNullOrEmpty(message))
			_txtCastelExplain2.text = message;

		message = InGameMessageTable.GetPropertyFromLanguage("TownBattleEnemmyInfo_txtBtnEnemyChange");
		if(_txtBtnEnemyChange != null && !string.IsNullOrEmpty(message))
			_txtBtnEnemyChange.text = message;

		message = InGameMessageTable.GetPropertyFromLanguage("TownBattleEnemmyInfo_txtBtnTownBattleCancle");
		if(_txtBtnTownBattleCancle != null && !string.IsNullOrEmpty(message))
			_txtBtnTownBattleCancle.text = message;

		message = InGameMessageTable.GetPropertyFromLanguage("TownBattleEnemmyInfo_txtBtnTownBattleStart");
		if(_txtBtnTownBattleStart != null && !string.IsNullOrEmpty(message))
			_txtBtnTownBattleStart.text = message;
	}

	public void OnTownBattleStartClick()
	{
		// The countdown is stopped first so it cannot send a second start after this one.
		StopCoroutine("StartCountDown");
		SendTownBattleStart();

		AccountUI.Instance.SetAdvBeforeLevel();
	}

	void SendTownBattleStart()
	{
		int[] resultPortion = null;
		
		if (HeroUIStateTownBattle.Instance != null)
		{
			resultPortion = System.Array.FindAll(HeroUIStateTownBattle.Instance.GetSelectPortion(), portion => portion != 0);
		}

		// An empty daily target uid means a normal PvP battle; otherwise the daily packet is used,
		// which carries no history uid.
		if (string.IsNullOrEmpty(TownBattleLobbyUI.Instance._town_battle_daily_target_uid))
		{
			// PvP
			CPacket packet = new CPacket();

			C2S_Town_Battle_PlayStart bson = new C2S_Town_Battle_PlayStart();
			// history_uid is filled only for a revenge, when the defence slot has stored a history
			// entry.
			if (TownBattleManager.Instance._historyInfo != null)
			{
				bson.history_uid = TownBattleManager.Instance._historyInfo.history_uid;
			}
			bson.is_auto_skill = HeroUIStateTownBattle.Instance != null && HeroUIStateTownBattle.Instance.IsAutoSkill;
			packet.AddBsonPacket(bson, PacketType.Town_Battle_PlayStart);
			ClientSocket.Instance.SendPacketWaitRequest(packet);
		}
		else
		{
			// Daily
			CPacket packet = new CPacket();

			C2S_Town_Daily_Battle_PlayStart bson = new C2S_Town_Daily_Battle_PlayStart();
			bson.is_auto_skill = HeroUIStateTownBattle.Instance != null && HeroUIStateTownBattle.Instance.IsAutoSkill;
			packet.AddBsonPacket(bson, PacketType.Town_Daily_Battle_PlayStart);
			ClientSocket.Instance.SendPacketWaitRequest(packet);
		}
		if (TopInfoUI.Instance != null)
		{
			TopInfoUI.Instance.Hide();
		}
		
		ConnectUI.Instance.Show();
	}

	public void OnTownBattleCancelClick()
	{
		TownBattleUI.Instance.GoBack();
	}

	public void OnTownBattleChangeEnemmyClick()
	{
		// Changing is allowed only with at least 100 gold in the locally held user data; the
		// tweens move both panels off screen, the reverse of OnEnable, and last_uid sends the
		// current opponent's uid.
		if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData.gold >= 100)
		{
			TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(_leftObj, 0.5f);
			tweenPosition.from = new Vector3(-381, 0, 0);
			tweenPosition.to = new Vector3(-1281, 0, 0);
			tweenPosition.duration = 0.3f;

			tweenPosition = UITweener.Begin<TweenPosition>(_rightObj, 0.5f);
			tweenPosition.from = new Vector3(200, 0, 0);
			tweenPosition.to = new Vector3(1100, 0, 0);
			tweenPosition.duration = 0.3f;

			CPacket packet = new CPacket();

			C2S_Town_Battle_EnemmyChange bson = new C2S_Town_Battle_EnemmyChange();
			bson.last_uid = TownBattleManager.Instance._townBattleStart.uid;
			packet.AddBsonPacket(bson, PacketType.Town_Battle_EnemmyChange);
			ClientSocket.Instance.SendPacketWaitRequest(packet);
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuardianUpgradeResult.kNotEnoughGold"));
		}
	}

	public void Show()
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		gameObject.SetActive(true);

		_label_EnemmyNickname.text = TownBattleManager.Instance._townBattleStart.nickname;

		// Table values are scaled by 10000, so a Note of 3000 gives 0.3.
		float makePercent = Table<GlobalTableData>.GetProperty("PlunderMakePercent").Note / 10000f;
		float keepPercent = Table<GlobalTableData>.GetProperty("PlunderKeepPercent").Note / 10000f;

		// Six rows are always filled, so the label arrays and town_objects need at least six
		// entries.
		for (int i = 0; i < 6; i++)
		{
			_label_Level[i].text = string.Format("Lv{0}", TownBattleManager.Instance._townBattleStart.town_objects[i].tableData.Grade);
			_lable_TownObjName[i].text = TownBattleManager.Instance._townBattleStart.town_objects[i].tableData.Name;

			int resultCount = 0;
			// The sixth object counts only its production, while the others also add stored
			// points: current_make_point 1000 at 0.3 plus save_point 2000 at 0.1 shows 500, and
			// the cast drops any fraction.
			if (i + 1 == 6)
				resultCount = (int)(TownBattleManager.Instance._townBattleStart.town_objects[i].current_make_point * makePercent);
			else
				resultCount = (int)(TownBattleManager.Instance._townBattleStart.town_objects[i].current_make_point * makePercent + TownBattleManager.Instance._townBattleStart.town_objects[i].save_point * keepPercent);

			_lable_TownObjMaterielCount[i].text = resultCount.ToString("#,##0");
		}

		PlunderListTableData table = Table<PlunderListTableData>.GetProperty(TownInfo.Instance.TownBattleInfoData.grade_table_id);
		_label_ChangeGold.text = table.ChangeGold.ToString("#,##0");
		_label_GetSoulStone.text = table.PlunderHonor5.ToString("#,##0");

		// Changing opponent is offered only for a plain battle, not for a revenge, which sets
		// _historyInfo, and not for a daily battle.
		if (TownBattleManager.Instance._historyInfo == null && string.IsNullOrEmpty(TownBattleLobbyUI.Instance._town_battle_daily_target_uid))
			_button_ChangeEnemmy.gameObject.SetActive(true);
		else
			_button_ChangeEnemmy.gameObject.SetActive(false);

		TownBattleUI.Instance.HideTownBattleUI();
		TownBattleUI.Instance.PlayCloudAni("idle");

		int attackCount = TownBattleManager.Instance._townBattleStart.defence_win_count + TownBattleManager.Instance._townBattleStart.defence_lose_count;
		// With no recorded battles this divides 0 by 0, so the result is replaced by 0 below; 3
		// wins and 1 loss give 75, shown as an int.
		float winPercent = (float)TownBattleManager.Instance._townBattleStart.defence_win_count / attackCount * 100;

		if (attackCount == 0)
			winPercent = 0f;

		_label_Defence_History.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TownBattle_WinRate"), ((int)winPercent).ToString(), TownBattleManager.Instance._townBattleStart.defence_win_count, TownBattleManager.Instance._townBattleStart.defence_lose_count);
		
		// ChangeState switches into this panel's state; when TopInfoUI is already in it, the bar
		// is only shown again.
		if (TopInfoUI.Instance != null)
		{
			if (TopInfoUI.Instance._state != TopInfoUI.TopInfoUIState.kHeroUITownBattleEnemyInfo)
			{
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroUITownBattleEnemyInfo);	
			}
			else
			{
				TopInfoUI.Instance.Show();
			}
		}

		// Stopping by name before starting keeps a repeated Show from running two countdowns.
		StopCoroutine("StartCountDown");
		StartCoroutine("StartCountDown");
	}

	/// <summary>
	/// Slides both panels in from off screen each time the object is activated.
	/// </summary>
	void OnEnable()
	{
		TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(_leftObj, 0.5f);
		tweenPosition.from = new Vector3(-1281, 0, 0);
		tweenPosition.to = new Vector3(-381, 0, 0);
		tweenPosition.duration = 0.3f;

		tweenPosition = UITweener.Begin<TweenPosition>(_rightObj, 0.5f);
		tweenPosition.from = new Vector3(1100, 0, 0);
		tweenPosition.to = new Vector3(200, 0, 0);
		tweenPosition.duration = 0.3f;
	}

	/// <summary>
	/// Stopping the countdown keeps a hidden panel from starting the battle on its own.
	/// </summary>
	public void Hide()
	{
		StopCoroutine("StartCountDown");

		gameObject.SetActive(false);
	}

	/// <summary>
	/// The wait is the table value divided by 100, in seconds. It drops by one each second only
	/// while no tutorial is playing, so a tutorial pauses it. When it reaches zero the start is
	/// sent as if the button were pressed, and a starting value of zero or less sends it at once.
	/// </summary>
	IEnumerator StartCountDown()
	{
		SecureInt startCount = new SecureInt();
		startCount = Table<GlobalTableData>.GetProperty("PlunderWaitingTime").Note / 100;
		_label_BattleStartCoundDown.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_BattleStartCoundDown"), startCount.Get().ToString());

		while ((int)startCount > 0)
		{
			if (TutorialUI.Instance == null || (TutorialUI.Instance && !TutorialUI.Instance.IsPlaying))
			{
				startCount = (int)startCount - 1;
				_label_BattleStartCoundDown.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_label_BattleStartCoundDown"), startCount.Get().ToString());
			}
			yield return new WaitForSeconds(1.0f);
		}
		startCount = null;

		SendTownBattleStart();
	}
}
