/*
 * Shows a popup for picking a castle mission grade. Grade slots whose index is above the town's
 * current grade index are locked. Clicking an unlocked slot highlights it and stores the matching
 * grade table ID. OK sends that ID to the server, and the reply handler registered in Awake shows
 * a result message and closes the popup, refreshing the castle mission info on success. The text
 * is filled on the first Show only.
 */
using UnityEngine;

public class MissionGradeSelectUI : MonoBehaviour
{
	public static MissionGradeSelectUI Instance;

	public UILabel static_label_title;
	public UILabel static_label_exit;
	public UILabel static_label_ok;
	public UILabel static_label_explain01;
	public UILabel static_lable_explain02;

	[System.Serializable]
	public class MissionGrade
	{
		public UISprite sp_grade_icon;
		public UISprite sp_select_icon;
		public UISprite sp_select_bg;
		public UISprite sp_lock;
		public UILabel label_grade_name;
	}

	public MissionGrade[] missionGrades;

	private int _selectMissionGrade = 0;

	private bool _isFirstShow = true;

	public int SelectMissionGrade
	{
		get {
			return _selectMissionGrade;
		}
		set {
			_selectMissionGrade = value;
		}
	}

	void Awake()
	{
		// Instance is set and the popup hidden before use; the reply handler is registered here
		// once for the lifetime of the object.
		Instance = this;
		this.gameObject.SetActive(false);

		PacketManager.Instance.AddPacket(PacketType.Castle_Mission_Grade_Select, Recv_S2C_Gradse_Select);
	}

	void Start()
	{
	}

	public void Localization()
	{
		if (static_label_title != null)
			static_label_title.text = InGameMessageTable.GetPropertyFromLanguage("static_label_Mission_select_title");

		if (static_label_explain01 != null)
			static_label_explain01.text = InGameMessageTable.GetPropertyFromLanguage("static_label_Mission_select_explain01");

		if (static_lable_explain02 != null)
			static_lable_explain02.text = InGameMessageTable.GetPropertyFromLanguage("static_label_Mission_select_explain02");

		if (static_label_exit != null)
			static_label_exit.text = InGameMessageTable.GetPropertyFromLanguage("static_label_Mission_select_exit");

		if (static_label_ok != null)
			static_label_ok.text = InGameMessageTable.GetPropertyFromLanguage("static_label_Mission_select_ok");

		// Slot i uses the key PvpTeamRankGrade0 followed by i + 1, so slot 0 reads
		// PvpTeamRankGrade01.
		for(int i=0 ; i < missionGrades.Length; ++i )
		{
			if (missionGrades[i].label_grade_name != null)
				missionGrades[i].label_grade_name.text = InGameMessageTable.GetPropertyFromLanguage(string.Format("PvpTeamRankGrade0{0}", i + 1));

			// The last slot always uses the key PvpTeamRankGrade10; with ten slots the format
			// above would have produced PvpTeamRankGrade010.
			if(i == missionGrades.Length -1 )
				missionGrades[i].label_grade_name.text = InGameMessageTable.GetPropertyFromLanguage("PvpTeamRankGrade10");
		}
	}

	public void Show()
	{
		if( _isFirstShow == true)
		{
			Localization();
			_isFirstShow = false;
		}

		this.gameObject.SetActive(true);

		PrcUI();
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);

		// Closing brings back the top info bar and the target building marker that go with the
		// castle mission view.
		TopInfoUI.Instance.Show();
		if (CastleMissionUI.Instance != null && CastleMissionUI.Instance.target_building_position != null)
			CastleMissionUI.Instance.target_building_position.gameObject.SetActive(true);
	}

	public void PrcUI()
	{
		// Every slot's lock and selection marks are cleared, then each slot above the town's grade
		// index is locked again.
		for (int i = 0; i < missionGrades.Length; ++i)
		{
			missionGrades[i].sp_lock.gameObject.SetActive(false);
			missionGrades[i].sp_select_icon.gameObject.SetActive(false);
			missionGrades[i].sp_select_bg.gameObject.SetActive(false);

			if (i > PlunderMissionGradeTable.gradeIdToIdx(TownInfo.Instance.TownBattleInfoData.grade_table_id) )
			{
				missionGrades[i].sp_lock.gameObject.SetActive(true);
			}
		}
	}

	public void OnClickExit()
	{
		Hide();
	}

	public void OnClickOk()
	{
		Send_C2S_Grade_Select();
	}

	public void PrcClickGradeIdx( int idx )
	{
		// Only slots at or below the current grade index can be chosen; the stored value is the ID
		// of the grade table row at the same index, so row order must match slot order.
		if (PlunderMissionGradeTable.gradeIdToIdx(TownInfo.Instance.TownBattleInfoData.grade_table_id) >= idx)
		{
			missionGrades[idx].sp_select_bg.gameObject.SetActive(true);
			missionGrades[idx].sp_select_icon.gameObject.SetActive(true);
			SelectMissionGrade = Table<PlunderMissionGradeTableData>.DataList[idx].ID;
		}
	}

	public void OnClickGrade1()
	{
		// PrcUI runs first to clear the previous highlight, so only one slot appears selected.
		PrcUI();
		PrcClickGradeIdx(0);
	}

	public void OnClickGrade2()
	{
		PrcUI();
		PrcClickGradeIdx(1);
	}

	public void OnClickGrade3()
	{
		PrcUI();
		PrcClickGradeIdx(2);
	}

	public void OnClickGrade4()
	{
		PrcUI();
		PrcClickGradeIdx(3);
	}

	public void OnClickGrade5()
	{
		PrcUI();
		PrcClickGradeIdx(4);
	}

	public void OnClickGrade6()
	{
		PrcUI();
		PrcClickGradeIdx(5);
	}

	public void OnClickGrade7()
	{
		PrcUI();
		PrcClickGradeIdx(6);
	}

	public void OnClickGrade8()
	{
		PrcUI();
		PrcClickGradeIdx(7);
	}

	public void OnClickGrade9()
	{
		PrcUI();
		PrcClickGradeIdx(8);
	}

	public void OnClickGrade10()
	{
		PrcUI();
		PrcClickGradeIdx(9);
	}

	public void Send_C2S_Grade_Select()
	{
		CPacket packet = new CPacket();

		C2S_Castle_Mission_Grade_Select bsonData = new C2S_Castle_Mission_Grade_Select();
		bsonData.grade_id = SelectMissionGrade;

		packet.AddBsonPacket(bsonData, PacketType.Castle_Mission_Grade_Select);
		// The request is sent through the socket's wait-request call, and Recv_S2C_Gradse_Select
		// handles the reply.
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	public void Recv_S2C_Gradse_Select(CPacket packet)
	{
		if ( packet != null)
		{
			S2C_Castle_Mission_Grade_Select packetData = packet.GetBsonPacket<S2C_Castle_Mission_Grade_Select>();

			if (packetData != null)
			{
				// Result 0 shows the success message, closes the popup and refreshes the mission
				// info and UI; result 1 shows the failure message and closes it; any other result
				// leaves the popup open.
				if (packetData.result == 0)
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Mission_Grade_Select_OK"));

					Hide();
					CastleLobbyUI.Instance.Send_C2S_Castle_Mission_Info();
					CastleMissionUI.Instance.UpdateUI();
				}
				else if(packetData.result == 1)
				{
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_Mission_Grade_Select_Fail"));
					Hide();
				}
			}			
		}	
	}	
}
