/*
 * Displays the guild ranking list and its reward table. Send_C2S_Guild_Rank requests ranks
 * _listStartNum to _listEndNum. Recv_S2C_Guild_Rank then calls Show, which builds _listMaxCount
 * hidden rows, and fills one row per returned guild, copying the player's own guild into
 * myRankListSlot. The reward panel grows its child slots to match GuildRankRewardTableData and
 * fills child i from row i. It hides TopInfoUI and the list camera while open and restores both on
 * close.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildRankingUI : MonoBehaviour {

	/// <summary>
	/// Set in Awake; other UI code reaches this panel through it.
	/// </summary>
	public static GuildRankingUI Instance;

	public GameObject _uiObj;
	public UILabel static_label_tab_title;
	public UILabel static_label_guild_rank_explain;
	public UILabel static_label_reward;
	public GameObject obj_reward_panel;
	public GameObject obj_reward_list; 
	public GameObject obj_reward_list_slot;
	public GameObject obj_rank_list_root;
	public GameObject obj_rank_list_slot;
	public UIDraggableCamera guild_list_drag_camera;
	public GuildListUISlot myRankListSlot;

	public List<GuildListUISlot> _guildRankList =new List<GuildListUISlot>();

	private int _listMaxCount = 100; 
	private int _listStartNum = 1;
	private int _listEndNum = 100;

	void Awake() {
		Instance = this;
		// Starts hidden; Start then runs on the first Show, when the object is first activated.
		gameObject.SetActive(false);
	}


	// Use this for initialization
	void Start() {

		_uiObj.SetActive(true);
		Localization();
	}

	void Localization() {

		if (static_label_tab_title != null) {
			static_label_tab_title.text = InGameMessageTable.GetPropertyFromLanguage("CollectUI_RankReward");
		}

		if (static_label_guild_rank_explain != null) {
			static_label_guild_rank_explain.text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_rank_explain");
		}

		if (static_label_reward != null) {
			static_label_reward.text = InGameMessageTable.GetPropertyFromLanguage("CollectUI_RankReward");
		}

	}

	/// <summary>
	/// Rows are built before activation so they exist when Recv_S2C_Guild_Rank fills them.
	/// </summary>
	public void Show() {
		CreateRankListObj();

		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
		

	public void OnClickBack() {
		Hide();
	}

	public void OnClickReward() {
		TopInfoUI.Instance.Hide();

		if (guild_list_drag_camera != null) {
			guild_list_drag_camera.gameObject.SetActive(false);
		}

		if (obj_reward_panel != null) {
			obj_reward_panel.gameObject.SetActive(true);
			CreateRewardSlotObject();
			SetupRewardSlotObject();
			obj_reward_list.GetComponent<UITable>().Reposition();
		}
	}

	public void OnClickRewardHide() {
		TopInfoUI.Instance.Show();

		if (guild_list_drag_camera != null) {
			guild_list_drag_camera.gameObject.SetActive(true);
		}

		if (obj_reward_panel != null) {
			obj_reward_panel.gameObject.SetActive(false);
		}
	}

	public void CreateRewardSlotObject() {

		// Only adds slots and never removes any. With 2 existing children and 5 table rows, it
		// adds 3.
		if (obj_reward_list.transform.childCount < Table<GuildRankRewardTableData>.Count) {
			for (int i = obj_reward_list.transform.childCount; i < Table<GuildRankRewardTableData>.Count; i++) {
				NGUITools.AddChild(obj_reward_list, obj_reward_list_slot);
			}
		}
	}

	public void SetupRewardSlotObject() {

		// Child i is matched to table row i, so the child count must not exceed the table's row
		// count.
		for (int i = 0; i < obj_reward_list.transform.childCount; i++) {
			if (obj_reward_list.GetComponentsInChildren<GuildRewardListItem>()[i] != null) {
				obj_reward_list.GetComponentsInChildren<GuildRewardListItem>()[i].Set(Table<GuildRankRewardTableData>.DataList[i]);
			}
		}
	}


	public void CreateRankListObj() {

		{
			GameObject go;
			GuildListUISlot element;
			// Each call appends another _listMaxCount rows to the root and to _guildRankList, and
			// then hides all of them.
			for (int i = 0; i < _listMaxCount; i++) {
				go = NGUITools.AddChild(obj_rank_list_root, obj_rank_list_slot);
				if (go != false) {
					element = go.GetComponent<GuildListUISlot>();
					if (element) {
						element.SetDraggableCamera(guild_list_drag_camera);
						_guildRankList.Add(element);
					}
				}

			}

			for (int i = 0; i < _guildRankList.Count; i++) {
				_guildRankList[i].gameObject.SetActive(false);
			}

			// Lays out immediately, whereas Recv_S2C_Guild_Rank sets repositionNow so the table
			// re-lays out on its next update.
			obj_rank_list_root.GetComponent<UITable>().Reposition();
		}
	}

	public void Send_C2S_Guild_Rank() {
		CPacket send_data = new CPacket();
		C2S_Guild_Rank_List data = new C2S_Guild_Rank_List();
		data.start_index = _listStartNum;
		data.end_index = _listEndNum;
		send_data.AddBsonPacket(data, PacketType.Guild_Rank_List);
		ClientSocket.Instance.SendPacketWaitRequest(send_data);

	}

	public void Recv_S2C_Guild_Rank(CPacket packet) {
		if (packet != null) {

			this.Show();

			if (guild_list_drag_camera != null) {
				// Puts the list's drag camera back at a fixed local position before the rows are
				// refilled.
				guild_list_drag_camera.transform.localPosition = new Vector3(10000, 0, 0);
			}

			S2C_Guild_Rank_List data = packet.GetBsonPacket<S2C_Guild_Rank_List>();

			// Rows 0 to N-1 are shown for the N returned guilds; the rest stay hidden from
			// CreateRankListObj.
			for (int i = 0; i < data.guildListData.Length; i++) {
				_guildRankList[i].gameObject.SetActive(true);
				_guildRankList[i].SetData(data.guildListData[i]);

				// The player's own guild is also copied into myRankListSlot, which is set only if
				// it appears in the returned range.
				if (data.guildListData[i].guild_id == UserInfo.Instance.UserInfoData.guild_id) {
					if (myRankListSlot != null) {
						myRankListSlot.SetData(data.guildListData[i]);
					}
				}

			}
			obj_rank_list_root.GetComponent<UITable>().repositionNow = true;

		}
	}


}
