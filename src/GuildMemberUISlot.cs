/*
 * Fills one guild member row from a GuildMemberInfo and handles that row's buttons. SetData writes
 * name, last login, rank, hero, battle join state and role, and resets the popup and highlight.
 * The click handlers then use the cached _data to open the visit, member-list, appoint or
 * deportation flows on the GuildUI, SomeoneUI and GuildAppointUI singletons. Deportation runs in
 * two steps: a confirmation message box first, then SendMemberDeportation. SetDraggableCamera
 * depends on the UIDragCamera that Awake caches from the same GameObject.
 */
using UnityEngine;

public class GuildMemberUISlot : MonoBehaviour {

	private UIDragCamera _dragCamera;

	public UILabel static_label_rank;
	public UILabel static_label_appoint;
	public UILabel static_label_deportation;
	public UILabel label_rank;
	public UILabel label_name;
	public UILabel label_last_connect_time;
	public UILabel label_account_level;
	public UILabel label_guild_coin;
	public UILabel label_contribution_point;
	public UISprite sp_contribution_grade;
	public UISprite sp_account_level;
	public UISprite sp_1st;
	public UISprite sp_2nd;
	public UISprite sp_3rd;
	public UISprite sp_hero_icon;
	public UISprite sp_click;
	public GameObject obj_rank_images;
	public GameObject obj_rank_labels;
	public GameObject obj_appoint_box;
	public UILabel static_label_member_grade;
	public UILabel static_label_member_level;
	public UILabel static_label_member_score;
	public GameObject btn_member_grade;
	public GameObject btn_member_level;
	public GameObject btn_member_score;
	public GameObject btn_visit;
	public UILabel label_battel_join_state;
	public UISprite sp_battle_join_state;

	public UISprite[] _gradeStars;
	public UITable _gradeTable;

	/// <summary>
	/// Last member passed to SetData. Every click handler reads user_uid, nickname or
	/// position_grade from it, so SetData must run before any of them.
	/// </summary>
	public GuildMemberInfo _data;


	void Awake() {
		// Cached here so SetDraggableCamera can hook the row into a scrolling list; the component
		// must be on this same GameObject.
		_dragCamera = gameObject.GetComponent<UIDragCamera>();

	}

	// Use this for initialization
	void Start() {
		if (static_label_appoint != null) {
			static_label_appoint.text = InGameMessageTable.GetPropertyFromLanguage("static_label_appoint");
		}
		if (static_label_deportation != null) {
			static_label_deportation.text = InGameMessageTable.GetPropertyFromLanguage("static_label_deportation");
		}
		// Rows start with the appoint popup and click highlight closed. SetData closes them again
		// so a reused row never shows a stale popup.
		if (obj_appoint_box != null && obj_appoint_box.gameObject.activeSelf) {
			obj_appoint_box.gameObject.SetActive(false);
		}
		if (sp_click != null && sp_click.gameObject.activeSelf) {
			sp_click.gameObject.SetActive(false);
		}
		if (static_label_member_level != null) {
			static_label_member_level.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_level");
		}
		if (static_label_member_score != null) {
			static_label_member_score.text = InGameMessageTable.GetPropertyFromLanguage("static_label_myContribution");
		}
	}

	/// <summary>
	/// Needs Awake to have run first, because that is where _dragCamera is filled.
	/// </summary>
	public void SetDraggableCamera(UIDraggableCamera draggableCamera) {
		_dragCamera.draggableCamera = draggableCamera;
	}

	/// <summary>
	/// A null argument skips all field updates and keeps the previous _data, but the popup and
	/// highlight are still closed at the end.
	/// </summary>
	public void SetData(GuildMemberInfo data) {

		if (data != null) {
			_data = data;

			if (label_name != null) {
				label_name.text = data.nickname;
			}

			if (label_last_connect_time != null) {
				label_last_connect_time.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("_lastConnectTime"), GameUtil.GetTimeString(data.last_connect_time));
			}

			if (static_label_member_grade != null) {
				// Only grades 0, 1 and 2 have labels. Any other value leaves the text from an
				// earlier SetData or from the prefab.
				switch (_data.position_grade) {
					case 2:
						static_label_member_grade.text = InGameMessageTable.GetPropertyFromLanguage("static_label_master");
						break;
					case 1:
						static_label_member_grade.text = InGameMessageTable.GetPropertyFromLanguage("static_label_subMaster");
						break;
					case 0:
						static_label_member_grade.text = InGameMessageTable.GetPropertyFromLanguage("static_label_normal");
						break;
				}
			}

			if (sp_battle_join_state != null && label_battel_join_state != null) {
				// The raw battle_join_state integer is cast to the enum. Each known state gets a
				// grey, green or red tint plus a localized label, and unknown values change
				// neither.
				switch ((GuildMemberBattleJoinState)_data.battle_join_state) {
					case GuildMemberBattleJoinState.kNone:
						sp_battle_join_state.color = new Color32(111,111,111,255);
						label_battel_join_state.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildBattle_Join_State_None");
						break;
					case GuildMemberBattleJoinState.kJoin:
						sp_battle_join_state.color = new Color32(39,204,40,255);
						label_battel_join_state.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildBattle_Join_State_Join");
						break;
					case GuildMemberBattleJoinState.kNoJoin:
						sp_battle_join_state.color = new Color32(204,39,39,255);
						label_battel_join_state.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildBattle_Join_State_NoJoin");
						break;
				}
			}

			if (btn_visit != null) {
				// Hides the visit button on the local player's own row, so a user cannot visit
				// themselves.
				if (ClientSocket.Instance._loginResult.userID != _data.user_uid) {
					btn_visit.gameObject.SetActive(true);
				}
				else {
					btn_visit.gameObject.SetActive(false);
				}
			}			
			
			if (label_account_level != null) {
				label_account_level.text = string.Format("lv." + data.account_level);
			}

			if (label_guild_coin != null) {
				label_guild_coin.text = data.guild_coin.ToString();
			}

			if (label_contribution_point != null) {
				label_contribution_point.text = data.contribution_point.ToString();
			}

			if (sp_account_level != null) {
				// AccountLevelTableData rows are read as 1-based by level. Level 1 uses
				// DataList[0] and level 10 uses DataList[9].
				sp_account_level.spriteName = Table<AccountLevelTableData>.DataList[data.account_level -1].LevelIcon;
			}

			if (sp_hero_icon != null) {
				sp_hero_icon.spriteName = Table<HeroTableData>.GetProperty(data.hero_table_id).IconID;
			}

			// Shows as many stars as the hero's Grade, in array order. With five stars and Grade
			// 3, stars 0 to 2 are active and 3 to 4 are hidden.
			for (int i = 0; i < _gradeStars.Length; i++) {
				_gradeStars[i].gameObject.SetActive(i < Table<HeroTableData>.GetProperty(data.hero_table_id).Grade);
			}

			// Needs to run after the stars are toggled so the table lays out only the active ones.
			_gradeTable.Reposition();

			if (sp_contribution_grade != null) {
				// Unlike the label above, this switch has a default, so any unknown grade still
				// gets the grade-01 sprite.
				switch (data.position_grade) {
					case 2:
						sp_contribution_grade.spriteName = "Guild_CrewGrade_04";
						break;
					case 1:
						sp_contribution_grade.spriteName = "Guild_CrewGrade_03";
						break;
					case 0:
						sp_contribution_grade.spriteName = "Guild_CrewGrade_01";
						break;
					default:
						sp_contribution_grade.spriteName = "Guild_CrewGrade_01";
						break;
				}
			}

			// Ranks 1 to 3 show a medal sprite instead of a number. A rank of 0 or below also
			// enters this branch but matches no medal, so the three medal sprites keep their
			// earlier state.
			if (data.contribution_rank <= 3) {

				if (obj_rank_images != null) {
					obj_rank_images.gameObject.SetActive(true);
				}

				if (obj_rank_labels != null) {
					obj_rank_labels.gameObject.SetActive(false);
				}

				if (static_label_rank != null) {
					static_label_rank.gameObject.SetActive(false);
				}

				if (data.contribution_rank == 1) {
					sp_1st.gameObject.SetActive(true);
					sp_2nd.gameObject.SetActive(false);
					sp_3rd.gameObject.SetActive(false);

				}
				else if (data.contribution_rank == 2) {
					sp_1st.gameObject.SetActive(false);
					sp_2nd.gameObject.SetActive(true);
					sp_3rd.gameObject.SetActive(false);

				}
				else if (data.contribution_rank == 3) {
					sp_1st.gameObject.SetActive(false);
					sp_2nd.gameObject.SetActive(false);
					sp_3rd.gameObject.SetActive(true);

				}

			}
			else {

				if (obj_rank_images != null) {
					obj_rank_images.gameObject.SetActive(false);
				}

				if (obj_rank_labels != null) {
					obj_rank_labels.gameObject.SetActive(true);
				}

				// Ranks above 3 show the localized prefix next to the numeric rank. For example,
				// rank 12 shows the StaticLabel_RankAt text and "12".
				if (static_label_rank != null) {
					static_label_rank.gameObject.SetActive(true);
					static_label_rank.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt");
				}

				if (label_rank != null) {
					label_rank.text = data.contribution_rank.ToString();
				}

			}

		}

		if (obj_appoint_box != null && obj_appoint_box.gameObject.activeSelf) {
			obj_appoint_box.gameObject.SetActive(false);
		}
		if (sp_click != null && sp_click.gameObject.activeSelf) {
			sp_click.gameObject.SetActive(false);
		}

	}
	
	public void VisitButtonClick() {
		// Asks SomeoneUI to load the member's heroes, only when that UI exists and both uid and
		// nickname are non-empty.
		if (SomeoneUI.Instance != null && !string.IsNullOrEmpty(_data.user_uid) && !string.IsNullOrEmpty(_data.nickname)) {
			SomeoneUI.Instance.Send_C2S_Someone_Hero(_data.user_uid, _data.nickname);
		}
	}

	public void OnClickMemberList() {
		// Opens the member menu only if the local user is in a guild, the row is not themselves,
		// and their own my_grade is 2, the value SetData labels as master.
		if (!string.IsNullOrEmpty(UserInfo.Instance.UserInfoData.guild_id) && ClientSocket.Instance._loginResult.userID != _data.user_uid) {
			if (GuildUI.Instance != null && GuildUI.Instance.GuildInfo.my_grade == 2) {
				GuildUI.Instance.OnClickMemberList(_data.user_uid);
			}
		}
	}

	public void OnClickAppoint() {
		if (GuildAppointUI.Instance != null) {
			// Passes the member's current grade to the appoint dialog, then closes this row's
			// popup and highlight.
			GuildAppointUI.Instance.Show(_data.user_uid, _data.nickname, _data.position_grade);

			if (obj_appoint_box != null) {
				obj_appoint_box.gameObject.SetActive(false);
			}
			if (sp_click != null) {
				sp_click.gameObject.SetActive(false);
			}
		}
	}

	public void OnClickDeportation() {

		// Asks for confirmation first. This GameObject and the method name "SendMemberDeportation"
		// are handed to the message box, so that string has to stay in step with the method below.
		MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("Ask_Guild_Member_deportation"), _data.nickname), gameObject, "SendMemberDeportation", InGameMessageTable.GetPropertyFromLanguage("AdvQuestFail_Static_Ok_Button_Label"));

		if (obj_appoint_box != null) {
			obj_appoint_box.gameObject.SetActive(false);
		}

		if (sp_click != null) {
			sp_click.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Second step of deportation, reached only through the confirmation set up in
	/// OnClickDeportation.
	/// </summary>
	public void SendMemberDeportation() {
		if (GuildUI.Instance != null) {
			GuildUI.Instance.Send_C2S_Guild_Member_Deportation(_data.user_uid, _data.nickname);
		}
	}

	/// <summary>
	/// Each Click/Release pair shows its tooltip object only while the matching header button is
	/// held.
	/// </summary>
	public void OnClickMemberGrade() {
		if (btn_member_grade != null) {
			btn_member_grade.gameObject.SetActive(true);
		}
	}

	public void OnReleaseMemberGrade() {
		if (btn_member_grade != null) {
			btn_member_grade.gameObject.SetActive(false);
		}
	}

	public void OnClickMemberScore() {
		if (btn_member_score != null) {
			btn_member_score.gameObject.SetActive(true);
		}
	}

	public void OnReleaseMemberScore() {
		if (btn_member_score != null) {
			btn_member_score.gameObject.SetActive(false);
		}
	}

	public void OnClickMemberLevel() {
		if (btn_member_level != null) {
			btn_member_level.gameObject.SetActive(true);
		}
	}

	public void OnReleaseMemberLevel() {
		if (btn_member_level != null) {
			btn_member_level.gameObject.SetActive(false);
		}
	}
}
