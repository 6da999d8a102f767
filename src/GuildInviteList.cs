/*
 * Shows the guilds the player has asked to join, from an S2C_Guild_My_List response. Show copies
 * each request_list entry into a GuildListSlotData, sets the count label, resets tab state and
 * calls OnTabGuildName. Each tab click either switches the active sort or flips its direction,
 * then refreshes highlights and arrows, sorts _CloneList and rebuilds every slot object through
 * CreateSlotList. isDesending keeps one direction flag per tab, index 0 for name and 1 for member
 * count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildInviteList : MonoBehaviour
{
	/// <summary>
	/// Used only as the denominator of the count label; nothing here stops the list from growing
	/// past it.
	/// </summary>
	const int MAX_INVITE_COUNT = 10;
	public GuildMainUI.SubTabType _tabType;

	//_________UI_Bind_________//
	public UILabel Txt_ListTitle;              //길드 리스트
	public UILabel _label_Count;               //초대 목록수;
	
	public UILabel[] Txt_TabTitle;             //TabTitle
	public UISprite[] _tabOn;
	public UISprite[] _tabArrow;
	
	public UILabel Txt_TabGuildName;           // 길드 명
	public UILabel Txt_TabGuildMemCount;       // 길드 인원 수
	
	public UISprite tab_GuildName;
	public UISprite tab_GuildMemCount;
	
	public UISprite arrow_GuildName;
	public UISprite arrow_GuildMemCount;
	
	public UIDraggableCamera _dragCamera;
	public GameObject _listObj;
	public GameObject _guildListSlot;
	//_________UI_Bind_________//
	public List<GuildListSlotData> _CloneList;

	private bool _isFirstShow = true;
	/// <summary>
	/// Sort direction flag per tab. Show resets both flags to false, which puts names from highest
	/// to lowest and larger member counts first.
	/// </summary>
	private bool[] isDesending = new bool[2];

	/// <summary>
	/// Vertical spacing between slots in local units. Slot i sits at y = -i * 100, so the third
	/// slot (i = 2) is at -200.
	/// </summary>
	private float _slotGrab = 100;

	void Start()
	{
		_dragCamera.GetComponent<UIViewport>().sourceCamera = GuildMainUI.Instance.UI_Camera;
	}
	
	private void Localization()
	{
		Txt_ListTitle.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Invite_List");
		Txt_TabTitle[0].text = InGameMessageTable.GetPropertyFromLanguage("static_guild_name");
		Txt_TabTitle[1].text = InGameMessageTable.GetPropertyFromLanguage("static_label_guild_member");
	}
	
	public void Show(S2C_Guild_My_List _guildList)
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		_CloneList = new List<GuildListSlotData>();
		for (int l = 0; l < _guildList.request_list.Length; l++)
		{
			_CloneList.Add(CloneListSlotMake(_guildList.request_list[l]));
		}
		// With 3 requests, the label reads as the localized word followed by 3/10.
		_label_Count.text = string.Format("{0} {1}/{2}", InGameMessageTable.GetPropertyFromLanguage("btn_join_on"),
			_CloneList.Count, MAX_INVITE_COUNT);
		
		gameObject.SetActive(true);

		// MAX matches neither tab, so the OnTabGuildName call below takes its else branch. It
		// selects the name tab without toggling its direction.
		_tabType = GuildMainUI.SubTabType.MAX;
		for (int i = 0; i < isDesending.Length; i++)
		{
			isDesending[i] = false;
		}

		OnTabGuildName();
	}
	
	private void DestroySlot()
	{
		Transform tr = _listObj.transform;
		// Destroy is deferred to the end of the frame, so the children keep their indices during
		// this loop and count stays valid.
		int count = tr.childCount;
		for (int i = 0; i < count; i++)
		{
			Destroy(tr.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Copies an invite entry into a list slot record. isJoinus 3 makes GuildListSlot show the
	/// cancel label and send the confirm request on click. _JoinType is not copied.
	/// </summary>
	GuildListSlotData CloneListSlotMake(GuildInviteSlot _baseSlot)
	{
		GuildListSlotData _cloneSlot = new GuildListSlotData()
		{
			guild_id = _baseSlot.guild_id,
			name = _baseSlot.name,
			rank = _baseSlot.rank,
			score = _baseSlot.score,
			cur_season_end_seconds = _baseSlot.cur_season_end_seconds,
			guildLevel = _baseSlot.guildLevel,
			guildExp = _baseSlot.guildExp,
			guild_mark = _baseSlot.guild_mark,
			introduce_msg = _baseSlot.introduce_msg,
			greeding_msg = _baseSlot.greeding_msg,
			guild_master = _baseSlot.guild_master,
			memberCount = _baseSlot.memberCount,
			maxMemberCount = _baseSlot.maxMemberCount,
			isJoinus = 3,
		};

		return _cloneSlot;
	}

	public void OnTabGuildName()
	{
		SoundManager.Instance.PlaySound("UIFX_Button_01");
		// A second click on the active tab flips its direction. Coming from the other tab only
		// switches, and keeps that tab's last direction.
		if (_tabType == GuildMainUI.SubTabType.GUILD_NAME)
		{
			isDesending[0] = !isDesending[0];
		}
		else
		{
			_tabType = GuildMainUI.SubTabType.GUILD_NAME;
		}
		
		tabSetting();
		
		_CloneList.Sort(NameSort);
		CreateSlotList();
		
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
		
		_CloneList.Sort(CountSort);
		CreateSlotList();
	}

	private void tabSetting()
	{
		for (int i = 0; i < _tabOn.Length; i++)
		{
			// Highlights the tab whose index equals the integer value of _tabType.
			_tabOn[i].gameObject.SetActive(i == (int) _tabType);
		}

		for (int i = 0; i < _tabArrow.Length; i++)
		{
			// Both arrows are updated, not only the active tab's. A false flag draws the arrow
			// flipped vertically.
			_tabArrow[i].flip = isDesending[i] ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Vertically;
		}
	}

	int NameSort(GuildListSlotData a, GuildListSlotData b)
	{
		if (isDesending[0])
		{
			// A true flag compares a to b, so names run from lowest to highest. A false flag
			// reverses the order.
			return a.name.CompareTo(b.name);
		}
		else
		{
			return b.name.CompareTo(a.name);
		}
	}

	int CountSort(GuildListSlotData a, GuildListSlotData b)
	{
		// For counts 5 and 8 with the flag false, a = 5 and b = 8 returns 1, so the guild with 8
		// members comes first.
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

	private void CreateSlotList()
	{
		DestroySlot();
		
		// Stops any spring motion and snaps the camera to the origin, so the rebuilt list starts
		// at the top.
		var _spring = _dragCamera.GetComponent<SpringPosition>();
		if (_spring != null)
		{
			_spring.enabled = false;
		}
		_dragCamera.transform.localPosition = Vector3.zero;
		
		// Adds the scroll component on first use and makes sure it is enabled.
		var _dragScroll = _dragCamera.GetComponent<CameraDragScroll>();
		if (_dragScroll == null)
		{
			_dragScroll = _dragCamera.gameObject.AddComponent<CameraDragScroll>();
		}
		_dragScroll.enabled = true;

		
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < _CloneList.Count; i++)
		{
			var _cloneSlot = NGUITools.AddChild(_listObj, _guildListSlot).GetComponent<GuildListSlot>();
			_cloneSlot.transform.localPosition = Vector3.down * (i * _slotGrab);
			// Lets dragging on a slot move the shared list camera.
			_cloneSlot.GetComponent<UIDragCamera>().draggableCamera = _dragCamera;
			_cloneSlot.Set(_CloneList[i]);
			list.Add(_cloneSlot.gameObject);
		}
		
		_dragScroll.Set(list, _slotGrab, 5, false);
	}
}
