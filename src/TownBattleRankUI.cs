using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the town battle ranking as pages of up to 50 rows, either all players or the player's
/// group. Scrolling past either end of the list requests the next or the previous page from the
/// server. A separate slot shows the player's own rank.
/// </summary>
public class TownBattleRankUI : MonoBehaviour
{
	public enum RANKSTATE
	{
		NONE = -1,
		GROUP,
		ALL,
		MAX
	}

	private const int kMaxRankSlot = 50;
	private const int kSlotHeight = 110;
	public static TownBattleRankUI Instance;

	/// <summary>
	/// Selects which list is requested and how a reply is parsed; Awake resets it to ALL.
	/// </summary>
	public TownBattleRankUI.RANKSTATE _state;

	public GameObject _rankListObj;

	public UITable _rankTable;

	public UIDraggableCamera _pvpTeamRankDraggableCamera;

	public RankSlotUI _rankMySlotUI;

	private S2C_Town_Battle_RankList _rankListData;

	private S2C_Town_Battle_GroupRankList _groupRankListData;

	private List<RankSlotUI> _rankSlotList = new List<RankSlotUI>();

	/// <summary>
	/// True from the moment a request is sent until its reply is handled, so Update cannot send
	/// duplicate page requests while one is pending.
	/// </summary>
	private bool _isWaitList;

	/// <summary>
	/// Rank number of the first row currently shown; the page requests in Update are computed from
	/// it.
	/// </summary>
	private int _currentStartRankIndex = 1;

	private int _currentRankSize = 50;

	private void Awake()
	{
		// Slots and packet handlers are created only for the first instance, so a second instance
		// gets no slots of its own.
		if (Instance == null)
		{
			for (int i = 0; i < 50; i++)
			{
				GameObject gameObject = NGUITools.AddChild(_rankListObj, LinkObjects.Instance.RankSlotUI);
				if (gameObject)
				{
					RankSlotUI component = gameObject.GetComponent<RankSlotUI>();
					if (component)
					{
						component.SetDraggableCamera(_pvpTeamRankDraggableCamera);
						_rankSlotList.Add(component);
					}
				}
			}
			// Both packet types go to one handler, which picks the reply type from _state and not
			// from the packet type.
			PacketManager.Instance.AddPacket(PacketType.Town_Battle_Rank_All, TownBattleRankList_Recv);
			PacketManager.Instance.AddPacket(PacketType.Town_Battle_Rank_Group, TownBattleRankList_Recv);
			Instance = this;
		}
		_state = TownBattleRankUI.RANKSTATE.ALL;
	}

	private void Update()
	{
		if (!_isWaitList)
		{
			// Past the bottom threshold, the next page is requested; with a start of 51 that is
			// ranks 101 to 150.
			if (_pvpTeamRankDraggableCamera.gameObject.transform.localPosition.y < -5285f)
			{
				Send_TownBattleRank(_currentStartRankIndex + 50, _currentStartRankIndex + 100 - 1);
			}
			else if (_pvpTeamRankDraggableCamera.gameObject.transform.localPosition.y > 220f)
			{
				// Previous page: with a start of 51 this gives ranks 1 to 50. With a start of 21
				// it gives -29 to 20, which is clamped to 1 to 20. With a start of 1 the end is 0,
				// so nothing is sent.
				int num = _currentStartRankIndex - 50;
				int num2 = num + 50 - 1;
				if (num2 > 0)
				{
					if (num < 1)
					{
						num = 1;
					}
					Send_TownBattleRank(num, num2);
				}
			}
		}
	}

	private void ResetTopCamera()
	{
		// The spring is disabled first, because a running spring would otherwise pull the camera
		// away from the position set below.
		SpringPosition component = _pvpTeamRankDraggableCamera.GetComponent<SpringPosition>();
		if (component != null)
		{
			component.enabled = false;
		}
		_pvpTeamRankDraggableCamera.gameObject.transform.localPosition = new Vector3(_pvpTeamRankDraggableCamera.gameObject.transform.localPosition.x, 0f, _pvpTeamRankDraggableCamera.gameObject.transform.localPosition.z);
	}

	private void ResetBottomCamera()
	{
		SpringPosition component = _pvpTeamRankDraggableCamera.GetComponent<SpringPosition>();
		if (component != null)
		{
			component.enabled = false;
		}
		// Puts the view at the bottom of the list, below the -5285 threshold's trigger, so that
		// after paging backwards the rows nearest the old page are visible.
		_pvpTeamRankDraggableCamera.gameObject.transform.localPosition = new Vector3(_pvpTeamRankDraggableCamera.gameObject.transform.localPosition.x, -4955f, _pvpTeamRankDraggableCamera.gameObject.transform.localPosition.z);
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
		// The defence list shares the screen, so its camera and entries are hidden while the
		// ranking is shown and restored in Hide.
		TownBattleDefenceListUI.Instance._draggableCamera.gameObject.SetActive(false);
		for (int i = 0; i < TownBattleDefenceListUI.Instance.List.Count; i++)
		{
			TownBattleDefenceListUI.Instance.List[i].gameObject.SetActive(false);
		}
		if (TownInfo.Instance.TownBattleInfoData != null)
		{
			SetTownRankListMyRank(TownInfo.Instance.TownBattleInfoData);
		}
		// Paging restarts at rank 1 on every show and every tab change.
		_currentStartRankIndex = 1;
		_currentRankSize = 50;
		if (base.gameObject.activeSelf)
		{
			Send_TownBattleRank(1, 50);
		}
		// All rows stay hidden until the reply fills them, so rows from the previous tab or page
		// are not shown.
		for (int j = 0; j < 50; j++)
		{
			_rankSlotList[j].gameObject.SetActive(false);
		}
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
		TownBattleDefenceListUI.Instance._draggableCamera.gameObject.SetActive(true);
		for (int i = 0; i < TownBattleDefenceListUI.Instance.List.Count; i++)
		{
			TownBattleDefenceListUI.Instance.List[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Sets the wait flag before sending, and clears the scroll momentum so the camera stops
	/// drifting further past a threshold.
	/// </summary>
	private void Send_TownBattleRank(int startIdx, int endIndex)
	{
		_isWaitList = true;
		CPacket cPacket = new CPacket();
		C2S_Town_Battle_RankList data = new C2S_Town_Battle_RankList
		{
			start_rank = startIdx,
			end_rank = endIndex
		};
		if (_state == TownBattleRankUI.RANKSTATE.ALL)
		{
			cPacket.AddBsonPacket(data, PacketType.Town_Battle_Rank_All);
		}
		else if (_state == TownBattleRankUI.RANKSTATE.GROUP)
		{
			cPacket.AddBsonPacket(data, PacketType.Town_Battle_Rank_Group);
		}
		ClientSocket.Instance.SendPacketWaitRequest(cPacket);
		_pvpTeamRankDraggableCamera.currentMomentum = new Vector2(0f, 0f);
	}

	public void TownBattleRankList_Recv(CPacket packet)
	{
		// Stays 0 when the reply is empty, so the comparison below then resets to the top and the
		// page indexes are unchanged.
		int currentStartRankIndex = 0;
		ConnectUI.Instance.Hide();
		if (_state == TownBattleRankUI.RANKSTATE.ALL)
		{
			_rankListData = packet.GetBsonPacket<S2C_Town_Battle_RankList>();
			if (_rankListData.town_battle_rank_list != null && _rankListData.town_battle_rank_list.Length > 0)
			{
				currentStartRankIndex = _currentStartRankIndex;
				// The page start is taken from the first returned entry's rank, not from the
				// requested start.
				_currentStartRankIndex = _rankListData.town_battle_rank_list[0].rank;
				_currentRankSize = _rankListData.town_battle_rank_list.Length;
				for (int i = 0; i < _rankSlotList.Count; i++)
				{
					// Rows beyond the returned count are hidden, so a short last page leaves no
					// stale rows.
					if (i >= _currentRankSize)
					{
						_rankSlotList[i].gameObject.SetActive(false);
						continue;
					}
					_rankSlotList[i].SetPvpTeamRankSlot(_rankListData.town_battle_rank_list[i]);
					_rankSlotList[i].gameObject.SetActive(true);
				}
			}
		}
		else if (_state == TownBattleRankUI.RANKSTATE.GROUP)
		{
			_groupRankListData = packet.GetBsonPacket<S2C_Town_Battle_GroupRankList>();
			if (_groupRankListData.town_battle_group_rank_list != null && _groupRankListData.town_battle_group_rank_list.Length > 0)
			{
				currentStartRankIndex = _currentStartRankIndex;
				_currentStartRankIndex = _groupRankListData.town_battle_group_rank_list[0].rank;
				_currentRankSize = _groupRankListData.town_battle_group_rank_list.Length;
				for (int j = 0; j < _rankSlotList.Count; j++)
				{
					if (j >= _currentRankSize)
					{
						_rankSlotList[j].gameObject.SetActive(false);
						continue;
					}
					_rankSlotList[j].SetPvpTeamRankSlot(_groupRankListData.town_battle_group_rank_list[j]);
					_rankSlotList[j].gameObject.SetActive(true);
				}
			}
		}
		_rankTable.Reposition();
		// A page that starts later than the previous one, or the same page, opens at the top. An
		// earlier page opens at the bottom; for example, moving from 51 to 1 opens at the bottom.
		if (_currentStartRankIndex >= currentStartRankIndex)
		{
			ResetTopCamera();
		}
		else
		{
			ResetBottomCamera();
		}
		_isWaitList = false;
	}

	/// <summary>
	/// Fills the player's own slot from the rank that matches the current tab.
	/// </summary>
	public void SetTownRankListMyRank(S2C_Town_Battle_Info myInfo)
	{
		if (myInfo == null)
		{
			return;
		}
		int num = 0;
		if (_state == TownBattleRankUI.RANKSTATE.ALL)
		{
			num = myInfo.cur_rank_all;
		}
		else if (_state == TownBattleRankUI.RANKSTATE.GROUP)
		{
			num = myInfo.cur_rank_group;
		}
		// Ranks 1 to 3 show a medal sprite and no number. Any other value, including 0, shows the
		// text label.
		switch (num)
		{
		case 1:
			_rankMySlotUI._sprite_Rank1.gameObject.SetActive(value: true);
			_rankMySlotUI._sprite_Rank2.gameObject.SetActive(value: false);
			_rankMySlotUI._sprite_Rank3.gameObject.SetActive(value: false);
			_rankMySlotUI._label_Rank.gameObject.SetActive(value: false);
			break;
		case 2:
			_rankMySlotUI._sprite_Rank1.gameObject.SetActive(value: false);
			_rankMySlotUI._sprite_Rank2.gameObject.SetActive(value: true);
			_rankMySlotUI._sprite_Rank3.gameObject.SetActive(value: false);
			_rankMySlotUI._label_Rank.gameObject.SetActive(value: false);
			break;
		case 3:
			_rankMySlotUI._sprite_Rank1.gameObject.SetActive(value: false);
			_rankMySlotUI._sprite_Rank2.gameObject.SetActive(value: false);
			_rankMySlotUI._sprite_Rank3.gameObject.SetActive(value: true);
			_rankMySlotUI._label_Rank.gameObject.SetActive(value: false);
			break;
		default:
			_rankMySlotUI._sprite_Rank1.gameObject.SetActive(value: false);
			_rankMySlotUI._sprite_Rank2.gameObject.SetActive(value: false);
			_rankMySlotUI._sprite_Rank3.gameObject.SetActive(value: false);
			_rankMySlotUI._label_Rank.gameObject.SetActive(value: true);
			if (num < 10000)
			{
				_rankMySlotUI._label_Rank.text = $"{num}{InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt")}";
			}
			else if (myInfo.cur_total_user_count > 0)
			{
				// For large ranks the label shows a percentile. For example, rank 12000 of 60000
				// users gives 20.00.
				float num2 = (float)num / (float)myInfo.cur_total_user_count * 100f;
				_rankMySlotUI._label_Rank.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeam_Rank"), num, num2.ToString("F2"));
			}
			else
			{
				_rankMySlotUI._label_Rank.text = $"{num}{InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt")}";
			}
			break;
		}
		_rankMySlotUI._label_NickName.text = $"{UserInfo.Instance.UserInfoData.nickname}";
		_rankMySlotUI._label_Score.text = $"{myInfo.score}{InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Score")}";
		// The grade icon is read from TownInfo's stored battle info, not from myInfo. When the
		// grade table has no row, it falls back to a name built by CastleBattleGradeUI.
		PvPGradeTableData property = Table<PvPGradeTableData>.GetProperty(TownInfo.Instance.TownBattleInfoData.grade_table_id);
		_rankMySlotUI._image_accountLevel.spriteName = (property != null) ? property.PlunderIcon : CastleBattleGradeUI.PrcMyGradeIconName(TownInfo.Instance.TownBattleInfoData.grade_table_id);
	}

	public void OnClickTabGroup()
	{
		// The state must be set before Show, because Show reads it for both the own-rank slot and
		// the request type.
		_state = TownBattleRankUI.RANKSTATE.GROUP;
		Show();
	}

	public void OnClickTabAll()
	{
		_state = TownBattleRankUI.RANKSTATE.ALL;
		Show();
	}
}
