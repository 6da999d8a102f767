using UnityEngine;

/// <summary>
/// Popup that enlarges the equipment bag for a gem cost taken from the inventory table, and offers
/// the gem shop when gems fall short.
/// </summary>
public class EquipBuyInvenPopupUI : MonoBehaviour {

	//---------------------------------------------------------------------------
	// Variables.
	//---------------------------------------------------------------------------
	public UILabel		_txtTitle;				// "배우기"
	public UILabel		_txtBefore;				// "확장 전"
	public UILabel		_txtAfter;				// "확장 후"
	public UILabel		_txtExtendPrice;		// "확장비용"
	public UILabel		_txtAskExtend;			// "확장 하시겠습니까?"
	public UILabel		_txtBtnCancel;			// "취소" 버튼 글씨
	public UILabel		_txtBtnExtend;			// "확장" 버튼 글씨

	public UILabel 		_lblBefore;				// 확장 전
	public UILabel 		_lblAfter;				// 확장 후
	public UILabel 		_lblPrice;				// 확장 가격
	public UISprite 	_imgPriceIcon;			// 확장 가격 (아이콘)

	/// <summary>
	/// Row key into EquipItemInvenTableData: purchases made so far plus one, so it names the next
	/// purchase and not the current size.
	/// </summary>
	int _addInvenId;							// 추가 시점 인벤토리 ID
	/// <summary>
	/// Stays 0 when no table row exists, so the gem check in OnClickExtend passes and the server
	/// decides the result.
	/// </summary>
	int _extendPrice;							// 확장 비용
	/// <summary>
	/// Labels are localized once on the first Show, not on every opening.
	/// </summary>
	bool _isFirstShow = true;					// 최초 show인지 여부

	
	//---------------------------------------------------------------------------
	// Unity methods.
	//---------------------------------------------------------------------------
	void Start () { }


	//---------------------------------------------------------------------------
	// Public methods.
	//---------------------------------------------------------------------------
	/// <summary>
	/// 다국어 처리.
	/// </summary>
	void Localization() {

		// "배우기"
		if (_txtTitle != null) {
			_txtTitle.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtTitle");
		}

		// "확장 전"
		if (_txtBefore != null) {
			_txtBefore.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtBefore");
		}

		// "확장 후"
		if (_txtAfter != null) {
			_txtAfter.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtAfter");
		}

		// "확장 비용"
		if (_txtExtendPrice != null) {
			_txtExtendPrice.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtExtendPrice");
		}

		// "확장하시겠습니까?"
		if (_txtAskExtend != null) {
			_txtAskExtend.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtAskExtend");
		}

		// "취소" 버튼 글씨
		if (_txtBtnCancel != null) {
			_txtBtnCancel.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtBtnCancel");
		}

		// "확장" 버튼 글씨
		if (_txtBtnExtend != null) {
			_txtBtnExtend.text = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_txtBtnExtend");
		}

	}

	/// <summary>
	/// Show UI.
	/// </summary>
	public void Show() {

		// 다국어 처리.
		if (_isFirstShow) {
			// Localizing before activation means the first visible frame already shows translated
			// text.
			Localization();
			_isFirstShow = false;
		}

		// 활성화.
		if (!this.gameObject.activeSelf) {
			this.gameObject.SetActive(true);
		}

		// 갱신.
		UpdateDescription();

	}

	/// <summary>
	/// Hide UI.
	/// </summary>
	public void Hide () {

		// 비활성화.
		if (this.gameObject.activeSelf) {
			this.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// 설명 갱신.
	/// </summary>
	public void UpdateDescription() {

		// Null 체크.
		if (UserInfo.Instance && UserInfo.Instance.UserInfoData != null &&
			UserInfo.Instance.UserInfoData.accountInfo != null) {

			// 초기화.
			_extendPrice = 0;

			// 인벤토리 데이터 가져와서 셋팅.
			_addInvenId = UserInfo.Instance.UserInfoData.accountInfo.EquipInvenBuyCount + 1;
			// Current slot count, shown as the before value; the after value adds the table's
			// Add_Inven to it.
			int nowInven = UserInfo.Instance.UserInfoData.accountInfo.EquipInvenCount;


			//------------------------------------------------------------------
			// 텍스트 갱신.
			//------------------------------------------------------------------
			// 확장 전 갯수.
			if (_lblBefore != null) {
				_lblBefore.text = nowInven.ToString();
			}


			// 확장 후 갯수, 가격.
			if (_lblAfter != null && _lblPrice != null) {

				// 인벤토리 테이블 데이터 가져옴.
				EquipItemInvenTableData invenData = Table<EquipItemInvenTableData>.GetProperty(_addInvenId);
				// A missing row, as when the bag is already at its maximum, leaves the after label
				// blank and the price at 0.
				if (invenData != null) {

					// 값 셋팅.
					_extendPrice = invenData.CostItemCount;

					// 셋팅.
					_lblAfter.text = (nowInven + invenData.Add_Inven).ToString();
					// N0 adds thousands separators, so 1200 shows as 1,200.
					_lblPrice.text = _extendPrice.ToString("N0");

					// 아이콘.
					if (_imgPriceIcon != null) {
						ItemTableData itemData = Table<ItemTableData>.GetProperty(invenData.CostItemID);
						if (itemData != null)
							_imgPriceIcon.spriteName = itemData.IconID;
					}
				}
				// 실패시 ex) 최대 확장됨
				else {
					_lblAfter.text = string.Empty;
					// Written without N0 because the value here is always 0.
					_lblPrice.text = _extendPrice.ToString();
				}
			}

		}
		// 실패시
		else {
			// 101 is routed to the init-failure case in ClientError before the popup closes
			// itself.
			ClientError(101);
			OnClickCancel();
		}

	}

	/// <summary>
	/// 취소 버튼 이벤트 처리.
	/// </summary>
	public void OnClickCancel() {

		// 팝업 보드 닫기.
		if (ManagementPopupUI.Instance) {
			// HideAll is preferred so the whole popup stack closes; Hide only covers the case
			// where no manager exists.
			ManagementPopupUI.Instance.HideAll();
		}
		else {
			Hide();
		}

	}

	/// <summary>
	/// 확장 버튼 이벤트 처리.
	/// </summary>
	public void OnClickExtend() {

		// 젬 체크.
		if (UserInfo.Instance.UserInfoData.gem < _extendPrice) {
			// Checked on the client to skip a round trip; the server can still answer result 1 if
			// gems changed since.
			NeedGem();
			// The popup stays open so that it is still there behind the shop prompt.
			return;
		}


		// 인벤토리 확장 요청.
		if (EquipInven.Instance) {
			// Sends the same id that priced the display, so the server charges for the row the
			// player saw.
			EquipInven.Instance.EquipInvenExtend(OnAfterExtend, _addInvenId);
		}

	}

	/// <summary>
	/// 확장 요청에 대한 후처리.
	/// </summary>
	/// <param name="packet"> 서버에서 받은 패킷 </param>
	private void OnAfterExtend(object packet) {

		// 실패시.
		if (packet == null) return;

		// 패킷이 이상할 때.
		S2C_Equip_Inven_Extend recvData = (S2C_Equip_Inven_Extend)packet;
		// With a direct cast this null check only repeats the one above; a packet of the wrong
		// type throws instead.
		if (recvData == null) {
			return;
		}


		// 보유 재화 부족 등등의 상황에 대해 처리.
		switch (recvData.result) {

		// 확장 성공.
		case 0:
			// 메세지 박스 - 확장 성공
			if (MessageBoxUI.Instance) {
				// "장비가방" 확장에 성공했습니다.
				string msg = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgExtendInvenSuccess");
				MessageBoxUI.Instance.PushMessageBox(msg);
			}

			// 이 팝업을 닫는다.
			OnClickCancel();
			break;

		// 돈 부족.
		case 1:
			NeedGem();
			// Returns without closing, so the popup is still there under the gem-shop message box.
			return;

		// 최대 확장됨.
		case 2:
			// 메세지 박스 - 확장 실패
			if (MessageBoxUI.Instance) {
				// "장비가방"은 최대로 확장되어 있습니다.\n(장비 가방 슬롯은 100칸 제한입니다.)
				string msg = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgExtendInvenMax");
				MessageBoxUI.Instance.PushMessageBox(msg);
			}

			// 이 팝업을 닫는다.
			OnClickCancel();
			break;

		// 서버 처리 실패.
		default:
			// Any other result code, including 98, is handed to ClientError.
			ClientError(recvData.result);
			break;
		}

	}

	/// <summary>
	/// 젬 부족 메세지 박스.
	/// </summary>
	public void NeedGem() {

		// Null 체크.
		if (MessageBoxUI.Instance) {
			// "장비가방을 확장하려면 \n젬이 부족합니다. 상점에서 젬을 구입하시겠습니까?"
			string msgNeedMoney = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgNeedMoney");
			// "상점"
			string msgBtnNeedMoney = InGameMessageTable.GetPropertyFromLanguage("EquipBuyInvenPopupUI_msgBtnNeedMoney");
			// The message box calls OnClickGemShop on this object by name, so renaming that method
			// breaks the shop button.
			MessageBoxUI.Instance.PushMessageBox(msgNeedMoney, this.gameObject, "OnClickGemShop", msgBtnNeedMoney);
		}
	}

	/// <summary>
	/// 젬 상점 이벤트 처리.
	/// </summary>
	public void OnClickGemShop() {

		// 젬 상점 이동.
		if (TopInfoUI.Instance && ManagementPopupUI.Instance) {
			// 상점 UI 비활성화.
			ManagementPopupUI.Instance.ShopToHide();

			// 젬 버튼 이벤트 처리.
			TopInfoUI.Instance.OnJewelButtonClick();
		}

	}

	//---------------------------------------------------------------------------
	// Private methods.
	//---------------------------------------------------------------------------
	// 클라이언트 에러 처리.
	private void ClientError(int errorType) {

		// 매니지먼트 UI가 해당 UI일 경우에만.
		if (ManagementUI.Instance && HeroManageUI.Instance &&
			ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroManageUI) {

			// 영웅 교체 UI로 보냄.
			switch (errorType) {
			// Errors reach HeroManageUI only while it is the active manage screen; otherwise they
			// are dropped.
			case 98:
				HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kServerPass);
				break;
			// 초기화 실패.
			case 101:
				HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kEquipBuyInvenPopupInitFail);
				break;
			default:
				HeroManageUI.Instance.ClientError(HeroManageUI.ClientErrorEnum.kServerError);
				break;
			}

		}

	}

}
