/*
 * Guild browsing panel that shows a server guild list, sorts it by name or member count, and looks
 * up one guild by name. Show copies the S2C_Guild_List entries into _slotList, resets tab state so
 * OnTabGuildName selects name order, and builds the slots. The tab handlers and slot building
 * follow the same toggle, sort and rebuild sequence as the invite list. A search checks the
 * trimmed input, registers its response handler once and sends the request. A successful result
 * replaces the shown rows with one slot and disables drag scrolling, which CreateSlotList turns
 * back on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildList : MonoBehaviour
{
	public GuildMainUI.SubTabType _tabType;
	
	//_________UI_Bind_________//
	public UILabel Txt_GuildListTitle;         //길드 리스트
	public UIInput _input_Search;              //길드 검색 입력++++
	public UILabel Txt_SearchButton;           //길드 검색
	
	public UILabel[] Txt_TabTitle;             //TabTitle
	public UISprite[] _tabOn;
	public UISprite[] _tabArrow;
	
	public UIDraggableCamera _dragCamera;
	public GameObject _listObj;
	public GameObject _guildListSlot;
	//_________UI_Bind_________//

	private bool _isFirstShow = true;
	private bool[] isDesending = new bool[2];
	/// <summary>
	/// GuildListSlot writes this field before it sends a join request or opens the guild info view.
	/// </summary>
	public GuildListSlot _selectSlot;
	
	private List<GuildListSlotData> _slotList;

	/// <summary>
	/// Public, so a value set in the inspector replaces 100. Slot i is placed at y = -i *
	/// _slotGrab.
	/// </summary>
	public float _slotGrab = 100;

	void Start()
	{
		_dragCamera.GetComponent<UIViewport>().sourceCamera = GuildMainUI.Instance.UI_Camera;
	}


	private void Localization()
	{
		Txt_GuildListTitle.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_List_Title");			
		Txt_SearchButton.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Search");	
		_input_Search.defaultText = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Search");
		Txt_TabTitle[0].text = InGameMessageTable.GetPropertyFromLanguage("static_guild_name");	
		Txt_TabTitle[1].text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_member");
	}
	
	public void Show(S2C_Guild_List _guildList)
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		gameObject.SetActive(true);

		// A fresh list is built on each Show, so an earlier search result or sort order does not
		// carry over.
		_slotList = new List<GuildListSlotData>();
		for (int k = 0; k < _guildList.guildListData.Length; k++)
		{
			_slotList.Add(_guildList.guildListData[k]);
		}

		// MAX matches neither tab, so OnTabGuildName selects name order without toggling it.
		_tabType = GuildMainUI.SubTabType.MAX;
		for (int i = 0; i < isDesending.Length; i++)
		{
			isDesending[i] = false;
		}

		OnTabGuildName();
	}
	
	public void OnTabGuildName()
	{
		SoundManager.Instance.PlaySound("UIFX_Button_01");
		if (_tabType == GuildMainUI.SubTabType.GUILD_NAME)
		{
			isDesending[0] = !isDesending[0];
		}
		else
		{
			_tabType = GuildMainUI.SubTabType.GUILD_NAME;
		}
		
		tabSetting();
		_slotList.Sort(NameSort);
		CreateSlotList(_slotList);
	}

	public void OnTabGuildMemCount()
	{
		SoundManager.Instance.PlaySound("UIFX_Button_01");
		if (_tabType == GuildMainUI.SubTabType.GUILD_MEM_COUNT)
		{
			isDesending[1] = !isDesending[1];
		}
		else
		{
			_tabType = GuildMainUI.SubTabType.GUILD_MEM_COUNT;
		}
		
		tabSetting();
		_slotList.Sort(CountSort);
		CreateSlotList(_slotList);
	}

	private void tabSetting()
	{
		for (int i = 0; i < _tabOn.Length; i++)
		{
			_tabOn[i].gameObject.SetActive(i == (int)_tabType);
		}

		for (int i = 0; i < _tabArrow.Length; i++)
		{
			_tabArrow[i].flip = isDesending[i] ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Vertically;
		}
	}

	int NameSort(GuildListSlotData a, GuildListSlotData b)
	{
		if (isDesending[0])
		{
			return a.name.CompareTo(b.name);
		}
		else
		{
			return b.name.CompareTo(a.name);
		}
	}

	int CountSort(GuildListSlotData a, GuildListSlotData b)
	{
		if (a.memberCount > b.memberCount)
		{
			return isDesending[1] ? 1 : -1;
		}
		else if (a.memberCount < b.memberCount)
		{
			return isDesending[1] ? -1 : 1;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// The parameter hides the field of the same name. The tab handlers pass the sorted field.
	/// </summary>
	private void CreateSlotList(List<GuildListSlotData> _slotList)
	{
		//길드 리스트를 생성한다.
		DestroySlot();

		var _spring = _dragCamera.GetComponent<SpringPosition>();
		if (_spring != null)
		{
			_spring.enabled = false;
		}
		_dragCamera.transform.localPosition = Vector3.zero;
		
		var _dragScroll = _dragCamera.GetComponent<CameraDragScroll>();
		if (_dragScroll == null)
		{
			_dragScroll = _dragCamera.gameObject.AddComponent<CameraDragScroll>();
		}
		// Re-enabled here because a successful search result disables it.
		_dragScroll.enabled = true;

		
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < _slotList.Count; i++)
		{
			var _cloneSlot = NGUITools.AddChild(_listObj, _guildListSlot).GetComponent<GuildListSlot>();
			_cloneSlot.transform.localPosition = Vector3.down * (i * _slotGrab);
			// Lets dragging on a slot move the shared list camera.
			_cloneSlot.GetComponent<UIDragCamera>().draggableCamera = _dragCamera;
			_cloneSlot.Set(_slotList[i]);
			list.Add(_cloneSlot.gameObject);
		}
		
		_dragScroll.Set(list, _slotGrab, 5, false);
	}
	
	private void DestroySlot()
	{
		Transform tr = _listObj.transform;
		int count = tr.childCount;
		for (int i = 0; i < count; i++)
		{
			Destroy(tr.GetChild(i).gameObject);
		}
	}

	//=============================== 길드 검색 ==========================
	/// <summary>
	/// 길드 검색
	///  유효 체크
	/// </summary>
	public void OnClickSearch()
	{
		string _target = _input_Search.value;

		// The trimmed copy is used only for the empty check. Send_C2S_Guild_Search reads
		// _input_Search.value again, so the name it sends keeps any surrounding spaces.
		_target = _target.Trim();
		if (string.IsNullOrEmpty(_target))
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("input_guildName"));
		}
		else
		{
			Send_C2S_Guild_Search();
		}
	}

	public void Send_C2S_Guild_Search()
	{
		// Registers Recv_S2C_Guild_Search only while no Guild_Search handler is in _packetEvent,
		// so repeated searches reuse the first registration.
		if (!PacketManager.Instance._packetEvent.ContainsKey(PacketType.Guild_Search))
			PacketManager.Instance.AddPacket(PacketType.Guild_Search, Recv_S2C_Guild_Search);
		CPacket packet = new CPacket();
		C2S_Guild_Search _search = new C2S_Guild_Search();
		_search.guild_name = _input_Search.value;
		packet.AddBsonPacket(_search, PacketType.Guild_Search);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	/// <summary>
	/// 길드 검색 결과
	/// 0성공, 2결과없음, 그 외 실패
	/// 
	/// 성공에만 길드 데이터 들어옴
	/// </summary>
	/// <param name="packet"></param>
	public void Recv_S2C_Guild_Search(CPacket packet)
	{
		if (packet == null)
		{
			return;
		}
		S2C_Guild_Search _result = packet.GetBsonPacket<S2C_Guild_Search>();

		if (_result == null)
		{
			return;
		}
		// Only result 0 carries guild data. The single result slot sits at the origin, is not
		// linked to _dragCamera, and is not passed to the scroll component.
		if (_result.result == 0)
		{
			// Only the slot objects are destroyed. _slotList is kept, so clicking a tab rebuilds
			// the full list.
			DestroySlot();
			
			var _spring = _dragCamera.GetComponent<SpringPosition>();
			if (_spring != null)
			{
				_spring.enabled = false;
			}
			_dragCamera.transform.localPosition = Vector3.zero;
			
			var _dragScroll = _dragCamera.GetComponent<CameraDragScroll>();
			if (_dragScroll != null)
			{
				_dragScroll.enabled = false;
			}
			var _cloneSlot = NGUITools.AddChild(_listObj, _guildListSlot).GetComponent<GuildListSlot>();
			_cloneSlot.transform.localPosition = Vector3.zero;
			_cloneSlot.Set(_result.guildListData);
		}
		else if (_result.result == 2)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_search_result.kUnknownGuild"));
		}
		else
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_search_result.kFail"));
		}
	}

	//길드 새로고침
	public void OnClickReflesh()
	{
		// The refresh request goes through GuildMainUI. The search input text is left unchanged.
		GuildMainUI.Instance.Send_C2S_Guild_List(1, 100);
	}
}
