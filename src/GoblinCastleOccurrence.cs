/*
 * Pop-up for one goblin castle target, showing its name, grade and remaining time while keeping
 * TopInfoUI hidden. Show stores the packet index and an isOneMore flag and starts a countdown
 * that, on expiry, asks CastleLobbyUI for fresh goblin info. Challenge switches to
 * GoblinCastleEnemyInfoUI with the same index. Exit returns either to the castle lobby or to the
 * main lobby scene, chosen by isOneMore and PvpModeUI's IsPvpModeUI flag.
 */
using UnityEngine;
using System.Collections;

public class GoblinCastleOccurrence : MonoBehaviour {

	public static GoblinCastleOccurrence Instance = null;
	public GameObject _uiObj;
	public UILabel txt_tryBtn;
	public UILabel txt_exitBtn;

	public UILabel label_name;
	public UILabel label_remainTime;
	public UILabel label_grade;

	public UISprite sprite_grade;

	private int _packetDataIdx;
	/// <summary>
	/// Chooses which path OnClickExit takes.
	/// </summary>
	private bool _isOneMore;
	private System.Text.StringBuilder challengeSB;
	private bool _isFirstShow = true;

	void Awake() 
	{
		Instance = this;
		gameObject.SetActive (false);
	}
	
	void Start() 
	{
		_uiObj.SetActive(true);
	}


	public void Localization()
	{
		txt_tryBtn.text = InGameMessageTable.GetPropertyFromLanguage("CastleMssionUI_Challenge");
		txt_exitBtn.text = InGameMessageTable.GetPropertyFromLanguage("Label_SomeoneUI_GoHome");
	}
	
	/// <summary>
	/// Localizes on the first call only. When the table row is missing the panel still opens, but
	/// the labels and the countdown are not updated.
	/// </summary>
	public void Show(int packetDataIdx, bool isOneMore) 
	{
		if(_isFirstShow) {
			Localization();
			_isFirstShow=false;
		}

		gameObject.SetActive(true);
		TopInfoUI.Instance.Hide();

		_isOneMore	= isOneMore;
		_packetDataIdx = packetDataIdx;

		GoblinInfo _goblinInfo = CastleLobbyUI.Instance.GoblinInfoPacketData.goblin_info[packetDataIdx];

		EventPlunderTargetInfoTableData _Table = Table<EventPlunderTargetInfoTableData>.GetProperty(_goblinInfo.table_id);
		if (_Table != null) {
			label_name.text = _Table.name;
			// A grade of 0 falls back to grade row 1001.
			PvPGradeTableData _pvpGrade = Table<PvPGradeTableData>.GetProperty(_Table.Grade == 0?1001:_Table.Grade);
			if (null != _pvpGrade) {
				label_grade.text = string.Format(_pvpGrade.Name);
				sprite_grade.spriteName = _pvpGrade.PlunderIcon;
			}

			StopCoroutine("OpenTimeCheck");
			StartCoroutine("OpenTimeCheck"); 
		}
	}

	/// <summary>
	/// Brings back the TopInfoUI that Show and the countdown keep hidden.
	/// </summary>
	private void Hide() 
	{
		gameObject.SetActive(false);
		TopInfoUI.Instance.Show();
	}
	
	public void OnClickBattleStart() 
	{
		// Clears the PvP mode flag before switching to the info panel.
		PvpModeUI.Instance.IsPvpModeUI = false;
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGoblinCasltleEnemyInfoUI);
		Hide();
		GoblinCastleEnemyInfoUI.Instance.Show(_packetDataIdx);
	}

	/// <summary>
	/// With isOneMore, the castle battle is reopened unless in PvP mode, where the main lobby scene
	/// loads. Without it, the top bar returns to the castle lobby, or in PvP mode the flag is
	/// cleared, the castle lobby hidden and the main lobby scene loaded.
	/// </summary>
	public void OnClickExit() 
	{
		Hide();

		if (_isOneMore) {
			if (!PvpModeUI.Instance.IsPvpModeUI) {
				CastleLobbyUI.Instance.OnClickCastleBattle();
			}
			else {
				LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby);
			}
		}
		else {
			if (!PvpModeUI.Instance.IsPvpModeUI) {
				TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);
			}
			else {
				PvpModeUI.Instance.IsPvpModeUI = false;
				CastleLobbyUI.Instance.Hide();
				LoadingUI.Instance.LoadSecene("main_lobby_01", LoadingUI.LoadingUIState.kMainLobby);
			}
		}
	}

	IEnumerator OpenTimeCheck() {
		while (true) {
			// Hidden on every tick, so the top bar stays hidden while this pop-up counts down.
			TopInfoUI.Instance.Hide();
			System.TimeSpan ts = System.TimeSpan.FromSeconds(CastleLobbyUI.Instance.GoblinInfoPacketData.goblin_info[_packetDataIdx].end_time);
			
			if (ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds <= 0) {
				// On expiry the loop stops after requesting fresh goblin info, and the pop-up
				// stays open.
				CastleLobbyUI.Instance.Send_C2S_Goblin_Info();
				yield break;
			}
			
			else {
				challengeSB = new System.Text.StringBuilder();
				if (ts.Days > 0) {
					challengeSB.AppendFormat("{0}{1}", ts.Days.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Day"));
				}
				if (ts.Hours > 0) {
					if (ts.Hours > 0)
						challengeSB.Append(" ");
					challengeSB.AppendFormat("{0}{1}", ts.Hours.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Hour"));
				}
				if(ts.Minutes > 0) {
					if (ts.Minutes > 0)
						challengeSB.Append(" ");
					challengeSB.AppendFormat("{0}{1}", ts.Minutes.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Minute"));
				}
				// Seconds are shown only once days, hours and minutes are all zero.
				if(ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds > 0) {
					challengeSB.AppendFormat("{0}{1}", ts.Seconds.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));
				}
				label_remainTime.text = challengeSB.ToString();
			}
			yield return new WaitForSeconds(1f);
		}
	}
}
