/*
 * Shows a short-lived popup when the server awards a bingo number. Awake registers a packet
 * handler, and on a Success result the handler restarts the ShowAndHidePopup coroutine. That
 * coroutine first waits while a battle screen is up, then calls Show and hides the popup three
 * seconds later. Show fills the labels from the last received packet. When the number is new
 * (is_need_num true), Show appends its item ID to getNumber, which BingoLobbyEffect reads to find
 * completed lines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BingoGetPopupUI : MonoBehaviour {

	public static BingoGetPopupUI Instance;
	public GameObject _uiObj;
	public UILabel _txt_title;
	public UILabel label_info_0;
	public UILabel label_info_1;
	public UILabel label_number;

	public List<int> getNumber;

	bool _isFirstShow = true;
	/// <summary>
	/// Starts as an empty packet so Show has a value before any packet arrives; each received
	/// packet replaces it.
	/// </summary>
	S2C_BingoGetNumber bingogetPacket = new S2C_BingoGetNumber();

	// Use this for initialization
	void Awake() {
		// The first instance wins; later copies destroy their own GameObject and return before
		// registering, so the handler is added once.
		if ( Instance )
		{
			Object.Destroy( gameObject );
			return;
		}
		Instance = this;

		PacketManager.Instance.AddPacket(PacketType.BingoGetNumber, new EventHandler(Recv_S2C_BingoGetNumber));
	}

	void Locaclization() {
		_txt_title.text	=	InGameMessageTable.GetPropertyFromLanguage("BingoGetPopupUI_Title");
	}

	public void Show() {
		if( _isFirstShow == true ) {
			Locaclization();
			_isFirstShow = false;
		}

		if ( bingogetPacket != null ) {
			ItemTableData numberInfo	= Table<ItemTableData>.GetProperty(bingogetPacket.number);
			// With no item row for the number, Show returns without activating the popup or
			// recording the number.
			if( numberInfo == null )
				return;

			if ( bingogetPacket.is_need_num == false ) {
				_uiObj.SetActive(true);

				label_info_0.text	= InGameMessageTable.GetPropertyFromLanguage("BingoGetPopupUI_AlreadyGetText");
				label_info_1.text	= InGameMessageTable.GetPropertyFromLanguage("BingoGetPopupUI_ChangeGoldMailBoxText");
				label_number.text	= numberInfo.ToolTip;
			}
			else {
				_uiObj.SetActive(true);
				
				label_info_0.text	= InGameMessageTable.GetPropertyFromLanguage("BingoGetPopupUI_NumberGetText");
				label_info_1.text	= InGameMessageTable.GetPropertyFromLanguage("BingoGetPopupUI_BingoCompleteText");
				label_number.text	= numberInfo.ToolTip;
				
				if( getNumber == null )
					getNumber	= new List<int>();
				
				getNumber.Add(numberInfo.ID);
			}
		}
	}
	IEnumerator ShowAndHidePopup() {
		if ( TownBattleUI.Instance.gameObject.activeSelf ) {
			// Polls every 0.1 seconds until the town battle result panel is active.
			while ( TownBattleResultUI.Instance._townBattleResultPanel.activeSelf == false ) {
				yield return new WaitForSeconds(0.1f);
			}
		}
		else if ( PvpTeamBattleUI.Instance.gameObject.activeSelf ) {
			yield return new WaitForSeconds(2.5f);
		}

		Show();
		yield return new WaitForSeconds(3f);
		_uiObj.SetActive(false);
	}

	void Recv_S2C_BingoGetNumber(CPacket packet) {
		bingogetPacket = packet.GetBsonPacket<S2C_BingoGetNumber>();
		if ( bingogetPacket != null ) {
			switch((BingoGetNumberResult)bingogetPacket.result) {
				case BingoGetNumberResult.Success:
					// Stopping by name before starting by name restarts the wait and the
					// three-second timer when a second award arrives, instead of running two
					// copies.
					StopCoroutine("ShowAndHidePopup");
					StartCoroutine("ShowAndHidePopup");
					break;
				// NotEvent, like any other result, leaves the popup untouched.
				case BingoGetNumberResult.NotEvent:
					break;
			}
		}
	}
}
