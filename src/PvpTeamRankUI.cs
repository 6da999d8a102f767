/*
 * Shows a paged PvP team ranking list and fetches each page from the server as the user scrolls.
 * Show builds the row objects on its first call, resets the window to ranks 1 to kMaxRankSlot and
 * requests that page after a short delay. Update watches the draggable camera's y position and
 * asks for the next or previous page when it passes a trigger. _isWaitList blocks further requests
 * until PvpTeamRankList_Recv fills the rows from the reply and moves the camera back between the
 * triggers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvpTeamRankUI : MonoBehaviour
{

    public static PvpTeamRankUI Instance = null;

    public GameObject _uiObj;

	public GameObject _pvpTeamRankListObj;
	public UITable _rankTable;
	public UILabel static_label_rank_all;

	public UIDraggableCamera _pvpTeamRankDraggableCamera;

	private S2C_PvpTeamRankList _pvpTeamRankListData;
	private S2C_PvpTeamGroupRankList _pvpTeamGroupRankListData;

	public readonly int kMaxRankSlot = 50;
	public readonly int kSlotHeight = 110;

	private List<RankSlotUI> _rankSlotList = new List<RankSlotUI>();

	private int _currentStartRankIndex = 1;
	private int _currentRankSize = 50;

	private bool _bFirst = true;
	/// <summary>
	/// Set by every send and cleared only when a reply is handled, so Update sends one request per
	/// edge crossing instead of one every frame.
	/// </summary>
	private bool _isWaitList = false;

	private bool _isFirstShow = true;

	void Awake()
	{
		if(Instance == null)
		{
			PacketManager.Instance.AddPacket(PacketType.Pvp_Team_Rank_All, new EventHandler(PvpTeamRankList_Recv));
			Instance = this;
		}
	}

	void Localization()
	{
		if(static_label_rank_all != null)
		{
			static_label_rank_all.text = InGameMessageTable.GetPropertyFromLanguage("TextPvpTeamRankAll");
		}
	}

	void Update()
	{
		if(_isWaitList == false)
		{
			// Example: with the page starting at rank 1, scrolling below -5395 requests ranks 51
			// to 100, which is 1+50 through 1+100-1.
			if (_pvpTeamRankDraggableCamera.gameObject.transform.localPosition.y < -5395f)
			{
				PvpTeamRankList_Send(_currentStartRankIndex + kMaxRankSlot, _currentStartRankIndex + kMaxRankSlot * 2 - 1);
			}
			else if (_pvpTeamRankDraggableCamera.gameObject.transform.localPosition.y > kSlotHeight)
			{
				// Example: on the page starting at 51 this requests ranks 1 to 50. On page 1 the
				// start is -49 and the end is 0, so nothing is sent. If a reply started at 31, the
				// start of -19 is clamped to 1 and the end is 30.
				int startIndex = _currentStartRankIndex - kMaxRankSlot;
				int endIndex = startIndex + kMaxRankSlot - 1;

				if (endIndex > 0)
				{
					if (startIndex < 1)
						startIndex = 1;

					PvpTeamRankList_Send(startIndex, endIndex);
				}
			}
		}
	}

	/// <summary>
	/// The SpringPosition is disabled so a running spring cannot pull the camera away again. A y of
	/// -48 lies between both Update triggers (below 110, above -5395), so no new request fires at
	/// once.
	/// </summary>
	private void ResetTopCamera()
	{
		SpringPosition sprintPositionListPopup = _pvpTeamRankDraggableCamera.GetComponent<SpringPosition>();
		if(sprintPositionListPopup != null)
		{
			sprintPositionListPopup.enabled = false;
		}
		_pvpTeamRankDraggableCamera.gameObject.transform.localPosition = new Vector3(_pvpTeamRankDraggableCamera.gameObject.transform.localPosition.x, -48 ,_pvpTeamRankDraggableCamera.gameObject.transform.localPosition.z);
	}

	/// <summary>
	/// A y of -5000 sits just above the -5395 bottom trigger.
	/// </summary>
	private void ResetBottomCamera()
	{
		SpringPosition sprintPositionListPopup = _pvpTeamRankDraggableCamera.GetComponent<SpringPosition>();
		if(sprintPositionListPopup != null)
		{
			sprintPositionListPopup.enabled = false;
		}
		_pvpTeamRankDraggableCamera.gameObject.transform.localPosition = new Vector3(_pvpTeamRankDraggableCamera.gameObject.transform.localPosition.x, -5000 ,_pvpTeamRankDraggableCamera.gameObject.transform.localPosition.z);	
	}

	public void Show()
	{
		if(_isFirstShow == true)
		{
			Localization();
			_isFirstShow = false;
		}

		gameObject.SetActive(true);
		_uiObj.SetActive(true);

		_pvpTeamRankListObj.gameObject.SetActive(true);

		if (_bFirst == true)
		{
			for (int idx = 0; idx < kMaxRankSlot; idx++)
			{
				GameObject rankListSlotObj = NGUITools.AddChild(_pvpTeamRankListObj, LinkObjects.Instance.RankSlotUI);
				if (rankListSlotObj)
				{
					RankSlotUI rankSlotUI = rankListSlotObj.GetComponent<RankSlotUI>();
					if(rankSlotUI)
					{
						rankSlotUI.SetDraggableCamera(_pvpTeamRankDraggableCamera);
						_rankSlotList.Add(rankSlotUI);
					}
				}
			}

			_bFirst = false;
		}


		_currentStartRankIndex = 1;
		_currentRankSize = kMaxRankSlot;

		// The request waits 0.2 seconds in the WaitSendTime coroutine. All rows are hidden
		// meanwhile, so the previous contents are never shown.
		StartCoroutine("WaitSendTime");

		for(int idx = 0; idx < kMaxRankSlot; idx++)
		{
			_rankSlotList[idx].gameObject.SetActive(false);
		}
	}

	IEnumerator WaitSendTime()
	{
		yield return new WaitForSeconds(0.2f);
		PvpTeamRankList_Send(1, kMaxRankSlot);
	}

	public void Hide()
	{
		gameObject.SetActive(false);

		_pvpTeamRankListObj.gameObject.SetActive(false);
	}

	public void PvpTeamRankList_Send(int startIdx, int endIndex)
	{
		_isWaitList = true;
		CPacket send = new CPacket();

		C2S_PvpTeamRankList sendData = new C2S_PvpTeamRankList();
		sendData.start_rank = startIdx;
		sendData.end_rank = endIndex;

		send.AddBsonPacket(sendData, PacketType.Pvp_Team_Rank_All);
		
		ClientSocket.Instance.SendPacketWaitRequest(send);
	}

	/// <summary>
	/// An empty or null list leaves the slots as they were. A camera left past the bottom trigger
	/// is moved back above it. The wait flag is still cleared, so scrolling past an edge will
	/// request again.
	/// </summary>
	private void PvpTeamRankList_Recv(CPacket packet)
	{
		ConnectUI.Instance.Hide();
		_pvpTeamRankListData = packet.GetBsonPacket<S2C_PvpTeamRankList>();

		if(_pvpTeamRankListData.pvp_team_rank_list != null && _pvpTeamRankListData.pvp_team_rank_list.Length > 0)
		{
			int startIndex = _currentStartRankIndex;
			_currentStartRankIndex = _pvpTeamRankListData.pvp_team_rank_list[0].rank;
			_currentRankSize = _pvpTeamRankListData.pvp_team_rank_list.Length;

			// Rows beyond the returned count are hidden: a final page of 12 rows fills slots 0 to
			// 11 and hides 12 to 49. Returned rows beyond the slot count are not shown.
			for(int idx = 0; idx < _rankSlotList.Count; idx++)
			{
				if(idx >= _currentRankSize)
				{
					_rankSlotList[idx].gameObject.SetActive(false);
					continue;
				}

				_rankSlotList[idx].SetPvpTeamRankSlot(_pvpTeamRankListData.pvp_team_rank_list[idx]);
				_rankSlotList[idx].gameObject.SetActive(true);
			}

			_rankTable.Reposition();

			// Moving forward or reloading the same page puts the camera at the top. Moving back,
			// for example from 51 to 1, puts it at the bottom, so the user lands next to the rows
			// they came from.
			if(_currentStartRankIndex >= startIndex)
			{
				ResetTopCamera();
			}
			else
			{
				ResetBottomCamera();	
			}
		}
		else if (_pvpTeamRankDraggableCamera.gameObject.transform.localPosition.y < -5395f)
		{
			ResetBottomCamera();
		}

		_isWaitList = false;
	}

	/// <summary>
	/// Jumps back to ranks 1 to 50. _currentStartRankIndex is not reset here, but the reply sets it
	/// from its first row.
	/// </summary>
	public void OnClickAllRank()
	{
		PvpTeamRankList_Send(1, kMaxRankSlot);

		PvpTeamInfoUI.Instance.UpdateInfo();
	}

}
