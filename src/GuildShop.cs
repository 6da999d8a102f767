/*
 * Runs the guild shop page. Show rebuilds the GuildShopSlot grid from a server
 * S2C_Guild_Shop_List, shows the refresh cost and guild coin, and restarts a countdown coroutine
 * that asks GuildMainUI for a new list when it reaches zero. Purchases go out through
 * Send_C2S_Guild_Shop_Purchese, which GuildShopPopup.SendBuy calls, and replies come back to the
 * handler registered in Awake. OnClickRefresh reads the remaining time that the countdown keeps in
 * ts to decide whether to check gems first.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildShop : MonoBehaviour 
{
	private const int MAXSLOT = 10;

	public UILabel Txt_GuildMainTitle;	// 탭명 '길드상점'
	public UILabel Txt_Refresh;	// 노란글자 '다음 갱신'
	public UILabel _label_RefreshTime;
	public UISprite _refresh_Icon;
	public UILabel _label_refrech_cost; // 갱신 비용
	public UILabel Txt_RefreshButton;	// 녹색버튼 '갱신하기'
	
	public UILabel _label_GuildCoin;
	
	public UIGrid _viewList;
	public GameObject _listSlotObj;

	public S2C_Guild_Shop_List _info;
	System.TimeSpan ts;
	bool _isConnect = false;
	private bool _isFirstShow = true;
	
	void Awake()
	{
		// The purchase reply handler is registered once, here, so it stays in place across Show
		// and Hide.
		PacketManager.Instance.AddPacket(PacketType.Guild_Shop_Purchase, new EventHandler(Recv_S2C_Guild_Shop_Purchase));
	}
	// Use this for initialization
	void Start () 
	{
	}

	void Localization()
	{
		Txt_GuildMainTitle.text = InGameMessageTable.GetPropertyFromLanguage("GuildUIShopTitle");	// 탭명 '길드상점'
		Txt_Refresh.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Shop_Next_Refresh");	// 노란글자 '다음 갱신'
		Txt_RefreshButton.text = InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Shop_Refresh");	// 녹색버튼 '갱신하기'
	}
	
	public void Show(S2C_Guild_Shop_List _info)
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		DestroyList();

		// The object is activated before StartCoroutine, which Unity does not run on an inactive
		// object.
		this.gameObject.SetActive(true);
		this._info = _info;

		_label_refrech_cost.text = Table<GlobalTableData>.GetProperty("GuildShopRefreshCost").Note.ToString();
		_label_GuildCoin.text = UserInfo.Instance.UserInfoData.guild_coin.ToString("N0");

		// The countdown is started by name so that it can be stopped by name; stopping it first
		// keeps a repeated Show from running two countdowns against one label.
		StopCoroutine("RefreshTimeSet");
		StartCoroutine("RefreshTimeSet", (float)_info.refresh_time);

		for (int i = 0; i < _info.slot_list.Length; i++)
		{
			GuildShopSlot _listSlot = NGUITools.AddChild(_viewList.gameObject, _listSlotObj).GetComponent<GuildShopSlot>();
			_listSlot.Set(_info.slot_list[i]);
		}

		_viewList.repositionNow = true;
	}
	void DestroyList()
	{
		// Destroy is deferred to the end of the frame, so childCount and the child indices stay
		// fixed while this loop runs.
		int max = _viewList.transform.childCount;
		for (int i = 0; i < max; i++)
		{
			Destroy(_viewList.transform.GetChild(i).gameObject);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Counts down in 0.1 s steps. At zero it requests a new list from the server and ends; the
	/// next Show starts a fresh countdown, shown as hours, minutes and seconds: 3725 s shows 01:02:05.
	/// </summary>
	IEnumerator RefreshTimeSet(float rTime)
	{
		while (true)
		{
			ts = System.TimeSpan.FromSeconds(rTime);
			// Days are folded into the hour field: 90000 s is 1 day and 1 hour, and it shows as
			// 25:00:00.
			_label_RefreshTime.text = string.Format("{0}:{1}:{2}", (ts.Hours + ts.Days * 24).ToString("00"), ts.Minutes.ToString("00"), ts.Seconds.ToString("00"));
			yield return new WaitForSeconds(0.1f);
			rTime -= 0.1f;
			
			if (rTime <= 0f)
			{
				GuildMainUI.Instance.Send_C2S_Guild_Shop_List();
				break;
			}
		}
	}
	
	/// <summary>
	/// Asks for a fresh list whenever the app is paused.
	/// </summary>
	void OnApplicationPause(bool isPause)
	{
		if (isPause)
		{
			// 폰 발신 할 때
			GuildMainUI.Instance.Send_C2S_Guild_Shop_List();
		}
	}
	public void Send_C2S_Guild_Shop_Purchese(int seq)
	{
		CPacket _packet = new CPacket();
		
		C2S_Guild_Shop_Purchase _request = new C2S_Guild_Shop_Purchase();
		_request.guild_id = GuildMainUI.Instance.Guild_Info.guild_id;
		_request.seq = seq;
		
		_packet.AddBsonPacket(_request, PacketType.Guild_Shop_Purchase);
		
		ClientSocket.Instance.SendPacketWaitRequest(_packet);
	}
	void Recv_S2C_Guild_Shop_Purchase(CPacket packet)
	{
		if (packet != null)
		{
			S2C_Guild_Shop_Purchase _result = packet.GetBsonPacket<S2C_Guild_Shop_Purchase>();

			switch((GuildShopPurchaseResult)_result.result)
			{
				case GuildShopPurchaseResult.kSuccess:
					// On success the detail popup closes if it is open, a confirmation is shown
					// and user info is requested again; result codes not listed here show nothing.
					if (GuildShopPopup.Instance.gameObject.activeSelf)
					{
						GuildShopPopup.Instance.Hide();
					}
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Shop_Buy_Confirm"));
					UserInfo.Instance.SendUserInfo();
					break;
				case GuildShopPurchaseResult.kAlreayGoods:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Shop_AreadyBuy"));
					break;
				case GuildShopPurchaseResult.kGuildCoinLack:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Txt_Guild_Shop_NotEnough_GuildCoin"));
					break;
				case GuildShopPurchaseResult.kNoGuildMember:
					MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClienctErrror_NoGuildMember"));
					break;
			}
		}
	}
	
	public void OnClickRefresh()
	{
		// ts holds the remaining time last shown by the countdown. While any whole hour, minute or
		// second is left, the player must hold at least the refresh cost in gems. When all three
		// are zero, as before any countdown or with 0.7 s left, the request goes out without the
		// check.
		if (this.ts.Hours > 0 || this.ts.Minutes > 0 || this.ts.Seconds > 0)
		{
			int gems = UserInfo.Instance.UserInfoData.gem;
			if (gems < Table<GlobalTableData>.GetProperty("GuildShopRefreshCost").Note)
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Msg_PvpArena_NotEnough_Jewel"));
				return;
			}
		}
		GuildMainUI.Instance.Send_C2S_Guild_Shop_Refresh();
	}
}
