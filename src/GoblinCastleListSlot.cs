/*
 * One row of the goblin castle list, which shows a target's name, grade, event marker and
 * remaining time, and opens GoblinCastleEnemyInfoUI when pressed. SettingSlot binds the row to a
 * goblin_info index and starts a countdown that hides the row once time runs out.
 */
using UnityEngine;
using System.Collections;

public class GoblinCastleListSlot : MonoBehaviour {


	public UILabel txt_start;

	public UILabel label_name;
	public UILabel label_grade;
	public UILabel label_remainTime;

	public UISprite sprite_grade;
	public UISlider slider_remainTime;

	public GameObject obj_event;

	public UIDragCamera drag_camera;

	private EventPlunderTargetInfoTableData _data;

	private int _packetDataIdx;

	private System.Text.StringBuilder challengeSB;


	/// <summary>
	/// Nothing is shown when the table row is missing; activation happens only after a row is
	/// found.
	/// </summary>
	public void SettingSlot(int packetData_idx, UIDraggableCamera draggableCamera) {

		_packetDataIdx = packetData_idx;
		drag_camera.draggableCamera = draggableCamera;
		GoblinInfo _goblinInfo = CastleLobbyUI.Instance.GoblinInfoPacketData.goblin_info[packetData_idx];

		_data = Table<EventPlunderTargetInfoTableData>.GetProperty(_goblinInfo.table_id);
		if (_data != null) {

			txt_start.text = InGameMessageTable.GetPropertyFromLanguage("BattleStart");

			label_name.text = _data.name;

			// A grade of 0 falls back to grade row 1001.
			PvPGradeTableData _pvpGrade	= Table<PvPGradeTableData>.GetProperty(_data.Grade == 0?1001:_data.Grade);
			if (null != _pvpGrade) {
				label_grade.text = string.Format(_pvpGrade.Name);
				sprite_grade.spriteName = _pvpGrade.PlunderIcon;
			}

			// The event marker is shown only when TargetType is 1.
			obj_event.SetActive(_data.TargetType ==1);
			gameObject.SetActive(true);
			enabled = true;
				
			StopCoroutine("OpenTimeCheck");
			StartCoroutine("OpenTimeCheck"); 
		}
	}


	/// <summary>
	/// Hands the same packet index to the info panel, so both read the same goblin_info entry.
	/// </summary>
	public void OnClickBattleStart() {
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kGoblinCasltleEnemyInfoUI);
		GoblinCastleListUI.Instance.Hide();
		GoblinCastleEnemyInfoUI.Instance.Show(_packetDataIdx);
	}
		
	IEnumerator OpenTimeCheck() {
		while (true) {
			System.TimeSpan ts = System.TimeSpan.FromSeconds(CastleLobbyUI.Instance.GoblinInfoPacketData.goblin_info[_packetDataIdx].end_time);

			// Deactivating the row also stops this coroutine, so the expired row stays hidden.
			if (ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds <= 0) {
				gameObject.SetActive(false);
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
				if(ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds > 0) {
					challengeSB.AppendFormat("{0}{1}", ts.Seconds.ToString("D2"), InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Second"));
				}
				label_remainTime.text = challengeSB.ToString();
				// The slider shows the remaining time divided by the table's DurationTime.
				slider_remainTime.value = CastleLobbyUI.Instance.GoblinInfoPacketData.goblin_info[_packetDataIdx].end_time / _data.DurationTime;
			}
			yield return new WaitForSeconds(1f);
		}
	}
}
