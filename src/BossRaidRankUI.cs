/*
 * Shows a paged world boss raid ranking in a scrolling table. Show resets the range to ranks 0 to
 * 50 and requests that range from the server. Recv_WorldBossRaid_Rank_All rebuilds the table from
 * the reply. Update requests the next page when the list is dragged past one page's height, so
 * each reply replaces the old entries instead of adding to them.
 */
using UnityEngine;

public class BossRaidRankUI : MonoBehaviour
{	
    public static BossRaidRankUI Instance;
	public GameObject _uiObj;
	public GameObject _rankSlotUI;

	public UITable _rankTable;
	public UIDraggableCamera _draggableCamera;

	/// <summary>
	/// Page size in ranks and the row height used for the scroll threshold.
	/// </summary>
	private int _iMaxSlot = 50;
	private int _iSlotHeight = 110;

	private int _iStartIdx;
	private int _iEndIdx;

	public UILabel[] static_labels;
	
	bool _isFirstShow = true;

	void Awake()
	{
		// The first instance becomes the singleton and hides itself, so the panel stays closed
		// until Show is called.
		if (!Instance)
		{
			Instance = this;
			gameObject.SetActive(false);
		}
		else
		{
			DestroyObject(gameObject);
		}
	}

	void Start()
	{
		_uiObj.SetActive(true);
		PacketManager.Instance.AddPacket(PacketType.WorldBossRaid_Rank_All, Recv_WorldBossRaid_Rank_All);
		// The drag viewport renders through the camera named UI Camera1 if one exists.
		Camera uiCam = System.Array.Find(Camera.allCameras, delegate(Camera cam) { return cam.name == "UI Camera1"; });
		if( uiCam != null )
			_draggableCamera.gameObject.GetComponent<UIViewport>().sourceCamera = uiCam;
	}


	private void Localization()
	{
		static_labels[0].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidRankUI_Title");
	}

	public void Show()
	{
		// The title is localized only on the first Show.
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		gameObject.SetActive(true);
		_iStartIdx = 0;
		_iEndIdx = _iMaxSlot;
		Send_WorldBossRaid_Rank_All();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void Send_WorldBossRaid_Rank_All()
	{
		CPacket send = new CPacket();
		C2S_BossRaid_Rank_All create = new C2S_BossRaid_Rank_All();
		create.start_rank = _iStartIdx;
		create.end_rank = _iEndIdx;
		send.AddBsonPacket(create, PacketType.WorldBossRaid_Rank_All);
		ClientSocket.Instance.SendPacketWaitRequest(send);
	}
	
	void Recv_WorldBossRaid_Rank_All(CPacket packet)
	{
		S2C_BossRaid_Rank_All recv = packet.GetBsonPacket<S2C_BossRaid_Rank_All>();
		if (_rankTable != null && recv != null)
		{
			if (_rankTable.transform.childCount > 0)
			{
				for (int i = _rankTable.transform.childCount - 1; i >= 0; i--)
				{
					// Destroy is deferred, so each child is detached first and Reposition only
					// lays out the new slots. Walking backwards keeps the remaining indices valid.
					GameObject del = _rankTable.transform.GetChild(i).gameObject;
					if (del != null)
					{
						del.transform.parent = null;
						Destroy(del);
					}
				}
			}
			
			if (recv.bossRaid_rank_all_list != null)
			{
				for (int i = 0; i < recv.bossRaid_rank_all_list.Length; i++)
				{
					// One slot per entry. Each slot's collider is turned off, so the slot takes no
					// clicks.
					RankSlotUI slot = NGUITools.AddChild(_rankTable.gameObject, _rankSlotUI).GetComponent<RankSlotUI>();
					slot.SetPvpTeamRankSlot(recv.bossRaid_rank_all_list[i]);
					slot.GetComponent<BoxCollider>().enabled = false;
				}
			}
			_rankTable.Reposition();
		}
	}
	
	void Update()
	{
		// The scroll threshold is a page height divided by the table's columns. For example, 50 ×
		// 110 / 1 gives 5500, while 2 columns give 2750.
		if (_draggableCamera.transform.localPosition.y > _iMaxSlot * _iSlotHeight / _rankTable.columns)
		{
			// This advances the start by one page, so the start goes 0, 50, 100 while the end
			// goes 50, 100, 150.
			_iStartIdx += _iMaxSlot;
			_iEndIdx += _iMaxSlot;
			Send_WorldBossRaid_Rank_All();
			// The camera is sent back to the top, since the new page replaces the old rows.
			_draggableCamera.transform.localPosition = new Vector3(_draggableCamera.transform.localPosition.x, 0f, _draggableCamera.transform.localPosition.z);;
		}
	}
}
