/*
 * Fills one row of a guild list from a GuildListSlotData and handles that row's join and info
 * buttons. SetData chooses the rank display. Ranks 1 to 3 show the rank image and one of three
 * sprites, and any other rank shows a numbered label. It then writes the name, the score, the
 * join, area and plunder limits, the member count and the state of the join button. A limit label
 * turns red when the current user does not meet it. Awake caches the UIDragCamera so that
 * SetDraggableCamera can pass it the list's camera. SetData stores the row in _data, which
 * SendGuildJoin and OnClickGuildInfo read, so SetData must run before either handler.
 */
using UnityEngine;

public class GuildListUISlot : MonoBehaviour
{
	/// <summary>
	/// Looked up on this same GameObject in Awake. SetDraggableCamera uses it without a null check,
	/// so it needs Awake to have run and a UIDragCamera component to be present.
	/// </summary>
	private UIDragCamera _dragCamera;
	public GameObject obj_rank_imgae;	//!< 랭킹 1~3(이미지)
	public GameObject btn_join_on;		//!< 버튼 on
	public GameObject btn_join_off;		//!< 버튼 off
	
	public UILabel static_label_rank;			//!< 4위 이하(숫자)
	public UILabel static_label_limit_join;		//!< 가입제한(고정)
	
	public UILabel label_rank;					//!< 4위 이하(숫자)
	public UILabel label_limit_join;			//!< 가입제한레벨
	public UILabel label_limit_area;			//!< 가입제한지역
	public UILabel label_member_count;			//!< 인원
	public UILabel label_guild_score;			//!< 스코어
	public UILabel label_guild_name;			//!< 길드명
	public UILabel label_limit_plunder;			//!< 약탈제한, 추가됨
	public UILabel label_btn_join;				//!< 가입 버튼 라벨
	
	public UISprite sp_1st;				//!< 1위 UI
	public UISprite sp_2nd;				//!< 2위 UI
	public UISprite sp_3rd;				//!< 3위 UI
	
	/// <summary>
	/// Row last passed to SetData; the click handlers take guild_id from here.
	/// </summary>
	public GuildListSlotData _data;
	
	void Awake()
	{
		_dragCamera = gameObject.GetComponent<UIDragCamera>();
	}
	void Start()
	{
		if (static_label_rank != null)
		{
			static_label_rank.text			= InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt"); //4위 이하
		}
		if (static_label_limit_join != null)
		{
			static_label_limit_join.text 	= InGameMessageTable.GetPropertyFromLanguage("static_limit_join"); //가입제한
		}
	}
	
	public void SetDraggableCamera(UIDraggableCamera draggableCamera)
	{
		_dragCamera.draggableCamera		= draggableCamera;
	}
	
	public void SetData(GuildListSlotData data)
	{
		_data = data;
		
		// Rank 2, for example, activates the rank image and sp_2nd, hides sp_1st and sp_3rd, and
		// hides both rank labels. Rank 12 goes to the else branch instead.
		if (data.rank < 4)
		{
			if (obj_rank_imgae != null)
			{
				obj_rank_imgae.gameObject.SetActive(true);
			}
			if (label_rank != null)
			{
				label_rank.gameObject.SetActive(false);
			}
			if (static_label_rank != null)
			{
				static_label_rank.gameObject.SetActive(false);
			}
			if (data.rank == 1)
			{
				if (sp_1st != null)
				{
					sp_1st.gameObject.SetActive(true);
				}
				if (sp_2nd != null)
				{
					sp_2nd.gameObject.SetActive(false);
				}
				if (sp_3rd != null)
				{
					sp_3rd.gameObject.SetActive(false);
				}
			}
			else if (data.rank == 2)
			{
				if (sp_1st != null)
				{
					sp_1st.gameObject.SetActive(false);
				}
				if (sp_2nd != null)
				{
					sp_2nd.gameObject.SetActive(true);
				}
				if (sp_3rd != null)
				{
					sp_3rd.gameObject.SetActive(false);
				}
			}
			else if (data.rank == 3)
			{
				if (sp_1st != null)
				{
					sp_1st.gameObject.SetActive(false);
				}
				if (sp_2nd != null)
				{
					sp_2nd.gameObject.SetActive(false);
				}
				if (sp_3rd != null)
				{
					sp_3rd.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			if (sp_1st != null)
			{
				sp_1st.gameObject.SetActive(false);
			}
			if (sp_2nd != null)
			{
				sp_2nd.gameObject.SetActive(false);
			}
			if (sp_3rd != null)
			{
				sp_3rd.gameObject.SetActive(false);
			}
			if (obj_rank_imgae != null)
			{
				obj_rank_imgae.gameObject.SetActive(false);
			}
			if (label_rank != null)
			{
				label_rank.gameObject.SetActive(true);
				// The rank number is written as plain text, so rank 12 shows "12" next to the
				// fixed rank label.
				label_rank.text		= data.rank.ToString();
			}
			if (static_label_rank != null)
			{
				static_label_rank.gameObject.SetActive(true);
			}
		}
		
		if (label_guild_name != null)
		{
			label_guild_name.text	= data.name;
		}
		if (label_guild_score != null)
		{
			label_guild_score.text	= data.score.ToString();
		}
		if (label_limit_join != null)
		{
			// Red marks a level the user has not reached: account level 20 against a limitLevel of
			// 25 is red, and 25 against 25 is black.
			if (UserInfo.Instance.UserInfoData.accountInfo.level < data.limitLevel)
			{
				label_limit_join.color = new Color32(255, 0, 0, 255);
			}
			else
			{
				label_limit_join.color = new Color32(0, 0, 0, 255);
			}
			
			label_limit_join.text		= string.Format(InGameMessageTable.GetPropertyFromLanguage("label_limit_join"), data.limitLevel);
		}
		if (label_limit_area != null)
		{
			// limitArea is used twice: it is compared against the user's adv_clear_index, and it
			// is the key into AdventureRewardTableData that supplies the area name shown in the
			// text.
			if (UserInfo.Instance.UserInfoData.adv_clear_index < data.limitArea)
			{
				label_limit_area.color = new Color32(255, 0, 0, 255);
			}
			else
			{
				label_limit_area.color = new Color32(0, 0, 0, 255);
			}
			
			label_limit_area.text		= string.Format(InGameMessageTable.GetPropertyFromLanguage("label_limit_area"), Table<AdventureRewardTableData>.GetProperty(data.limitArea).Name); //획득 지역
		}
		if (label_member_count != null)
		{
			// Red only when the guild is exactly full. For example, 30 of 30 is red and 29 of 30
			// is black.
			if (data.memberCount == data.maxMemberCount)
			{
				label_member_count.color = new Color32(255, 0, 0, 255);
			}
			else
			{
				label_member_count.color = new Color32(0, 0, 0, 255);
			}
			label_member_count.text		= string.Format(InGameMessageTable.GetPropertyFromLanguage("label_guild_member_count"), data.memberCount, data.maxMemberCount);
		}
		
		if (label_limit_plunder != null)
		{
			// limitPlunder is compared with the town's grade_table_id and also serves as the
			// PlunderListTableData key for the grade name appended after the localized prefix.
			if (TownInfo.Instance.TownBattleInfoData.grade_table_id < data.limitPlunder)
			{
				label_limit_plunder.color = new Color32(255, 0, 0, 255);
			}
			else
			{
				label_limit_plunder.color = new Color32(0, 0, 0, 255);
			}
			
			label_limit_plunder.text = InGameMessageTable.GetPropertyFromLanguage("Txt_GuildManageCondition_PlunderGrade") + " " + Table<PlunderListTableData>.GetProperty(data.limitPlunder).Name;
		}
		
		// isJoinus 0 shows the off button and leaves the label text unchanged. 1 shows the on
		// button with the "btn_join_off" text, and 2 shows the off button with the "btn_join_on"
		// text. Any other value leaves both buttons as they were.
		if (data.isJoinus == 0)
		{
			if (btn_join_off != null)
			{
				btn_join_off.gameObject.SetActive(true);
			}
			if (btn_join_on != null)
			{
				btn_join_on.gameObject.SetActive(false);
			}
		}
		else if (data.isJoinus == 1)
		{
			if (btn_join_off != null)
			{
				btn_join_off.gameObject.SetActive(false);
			}
			if (btn_join_on != null)
			{
				btn_join_on.gameObject.SetActive(true);
			}
			if (label_btn_join != null)
			{
				label_btn_join.text		= InGameMessageTable.GetPropertyFromLanguage("btn_join_off"); //가입창구
			}
		}
		else if (data.isJoinus == 2)
		{
			if (btn_join_off != null)
			{
				btn_join_off.gameObject.SetActive(true);
			}
			if (btn_join_on != null)
			{
				btn_join_on.gameObject.SetActive(false);
			}
			if (label_btn_join != null)
			{
				label_btn_join.text		= InGameMessageTable.GetPropertyFromLanguage("btn_join_on"); //가입요청중
			}
		}
	}
	
	public void SendGuildJoin()
	{
		if (GuildUI.Instance != null)
		{
			// Sends the join request for the guild bound by the last SetData call.
			GuildUI.Instance.Send_C2S_Guild_Join(_data.guild_id);
		}
	}
	
	/// <summary>
	/// Switches GuildUI from the list view to the guild info view and closes the ranking screen if
	/// it is open. It then records the guild id, fills the info view from this row and requests
	/// that guild's member list.
	/// </summary>
	public void OnClickGuildInfo()
	{
		if (GuildUI.Instance != null)
		{
			if (GuildUI.Instance.obj_guild_infoUI != null)
			{
				GuildUI.Instance.obj_guild_infoUI.gameObject.SetActive(true);
			}
			if (GuildUI.Instance.obj_guild_area != null)
			{
				GuildUI.Instance.obj_guild_area.gameObject.SetActive(true);
			}
			if (GuildUI.Instance.obj_normal_area != null)
			{
				GuildUI.Instance.obj_normal_area.gameObject.SetActive(false);
			}
			if (GuildUI.Instance.obj_guild_listUI != null)
			{
				GuildUI.Instance.obj_guild_listUI.gameObject.SetActive(false);
			}
			
			// 길드 랭킹 화면이 열려 있으면 닫아준다
			if (GuildRankingUI.Instance != null && GuildRankingUI.Instance.gameObject.activeSelf == true)
			{
				GuildRankingUI.Instance.gameObject.SetActive(false);
			}
			
			if (GuildUI.Instance != null)
			{
				// The guild id is stored before SetOtherListToGuildInfo and the member-list
				// request run, so it is already set when they execute.
				GuildUI.Instance.OtherInfoGuildID = _data.guild_id;
			}
			
			GuildUI.Instance.SetOtherListToGuildInfo(_data);
			
			GuildUI.Instance.Send_C2S_Guild_Member_List(_data.guild_id);
		}
	}
}
