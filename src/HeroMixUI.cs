/*
 * A Unity/NGUI screen for combining ("mixing") two heroes: a base hero chosen before it opens and
 * one material hero picked from an attached hero list. Setup lays out the two cards and the price,
 * and AddMaterial and RemoveMaterial fill or empty the material slot. UpdateDescription then turns
 * the mix button on or off. A confirmed mix goes to HeroInven with a callback, and each server
 * reply is read by its result code, which either advances the flow or is sent to ClientError. On
 * success an animation plays, then ManagementPopupUI shows the outcome, and the later Ok, Continue
 * and Confirm steps each make their own server round trip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Derives from ManagementBase, which receives the manage type, layer and top-info state set in the
/// constructor and calls the Show, Hide, shop and back overrides.
/// </summary>
public class HeroMixUI : ManagementBase
{
	//------------------------------------------------------------------------
	// Client Error Enumerator.
	//------------------------------------------------------------------------
	public enum ClientErrorEnum : int
	{
		/// <summary>
		/// Codes 1 to 12 and 14 match the server result numbers in OnAfterMixConfirm one to one,
		/// but the continue handlers map their own result 5 to kInventoryFull, so server numbers
		/// are not shared across packet types.
		/// </summary>
		kUnknown					= 0,	// 알 수 없는 에러.
		kMixNoMoney					= 1,	// 비용 부족.
		kMixBaseHeroNoUID			= 2,	// 기본 영웅 존재하지 않음.
		kMixBaseHeroNotPrepare		= 3,	// 기본 영웅 잠 준비 안됨.
		kMixBaseHeroLock			= 4,	// 기본 영웅 잠김.
		kMixBaseHeroPlaced			= 5,	// 기본 영웅 배치중.
		kMixBaseHeroIndestruct		= 6,	// 기본 영웅 분해 불가.
		kMixMaterialHeroNoUID		= 7,	// 재료 영웅 존재하지 않음.
		kMixMaterialHeroNotPrepare	= 8,	// 재료 영웅 잠 준비 안됨.
		kMixMaterialHeroLock		= 9,	// 재료 영웅 잠김.
		kMixMaterialHeroPlaced		= 10,	// 재료 영웅 배치중.
		kMixMaterialHeroIndestruct	= 11,	// 재료 영웅 분해 불가.
		kMixImpossibleHero			= 12,	// 마력석/기원석 합성 불가 영웅.
		kNoPopupUI					= 13,	// 머지 팝업 UI 컴포넌트 못찾음.
		kInventoryFull				= 14,	// 영웅 보관창 한계.

		kServerPass					= 98,	// 서버 응답 무시.
		kServerError				= 99,	// 서버 에러.
	}

	// We need only one HeroMixUI in current scene.
	public static HeroMixUI Instance;

	/// <summary>
	/// Used to hide the base hero from the list, mark the chosen material and redraw single cards
	/// or the whole list.
	/// </summary>
	public HeroListUI _heroListUI;
	// HeroCard object
	public GameObject _heroCardPrefab;
	// display and material position
	public GameObject _basePosition;
	public GameObject _materialPosition;
	// two hero cards
	private ManageHeroCard _baseCard;
	/// <summary>
	/// Both cards are made from _heroCardPrefab the first time Setup runs and reused after that;
	/// the material card's Uid above zero is the one test for whether a material has been chosen.
	/// </summary>
	private ManageHeroCard _materialCard;

	// label
	public UILabel _txtTitle;
	public UILabel _txtBaseCardTitle;
	public UILabel _txtMaterialCardTitle;

	public UILabel _txtExplain;
	public UILabel _txtWarning;
	public UILabel _txtMixRate;
	public UILabel _lblMixRate;
	public UILabel _lblPrice;

	public UILabel _txtBtnEnchant;
	public UIButton _btnEnchant;

	/// <summary>
	/// Copied from the mix table row in Setup, compared to the player's gold in OnClickMix and
	/// printed by UpdateDescription.
	/// </summary>
	private int _mixPrice;

	// animation
	public Animation _aniMix;
	/// <summary>
	/// Switched on while the mix animation runs and off again in Setup, so it covers the screen
	/// between those two points.
	/// </summary>
	public GameObject _objAniMixPreventClick;

	/// <summary>
	/// Lets Localization run only on the first Show; later shows reuse the label text already set.
	/// </summary>
	private bool _isFirstShow = true;

	/// <summary>
	/// These three values are set here, before AwakeUI or any Show call.
	/// </summary>
	private HeroMixUI()
	{
		_manageType = ManagementUI.ManageType.kHeroMixUI;
		_layerType = ManagementUI.LayerType.kNGUI;
		_topInfoData = TopInfoUI.TopInfoUIState.kHeroMixUI;
	}

	public override void AwakeUI()
	{
		// Destroy same component in the current scene.
		if (HeroMixUI.Instance != null)
		{
			// Destroy(this) removes only this component, so the first instance keeps the static
			// slot and any later copy is dropped.
			Destroy(this);
			return;
		}

		// Singleton HeroMixUI component.
		HeroMixUI.Instance = this;
	}

	/// <summary>
	/// Each label is null-checked, so a label left unassigned is skipped rather than stopping the
	/// rest.
	/// </summary>
	private void Localization()
	{
		if (_txtTitle != null)
		{
			_txtTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_txtTitle");
		}

		if (_txtBaseCardTitle != null)
		{
			_txtBaseCardTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_txtBaseCardTitle");
		}

		if (_txtMaterialCardTitle != null)
		{
			_txtMaterialCardTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_txtMaterialCardTitle");
		}

		if (_txtExplain != null)
		{
			_txtExplain.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_txtExplain");
		}

		if (_txtWarning != null)
		{
			_txtWarning.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_txtWarning");
		}

		if (_txtMixRate != null)
		{
			_txtMixRate.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_txtMixRate");
		}

		if (_txtBtnEnchant != null)
		{
			_txtBtnEnchant.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_txtBtnEnchant");
		}
	}

	//------------------------------------------------------------------------
	// HeroMixUI basic methods.
	//------------------------------------------------------------------------
	public override void Show()
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		// Localization runs before activation, so the first frame shown already has translated
		// text.
		gameObject.SetActive(true);
	}

	public override void Hide()
	{
		// The hero list is hidden along with this screen.
		gameObject.SetActive(false);

		if (_heroListUI != null)
		{
			_heroListUI.Hide();
		}
	}

	public override void BeforeShop()
	{
		if(ManagementPopupUI.Instance && ManagementPopupUI.Instance.gameObject.activeSelf)
		{
			// The popup is hidden only if it is active now; AfterShop shows it again whenever an
			// instance exists.
			ManagementPopupUI.Instance.ShopToHide();
		}
	}

	public override void AfterShop()
	{
		if(ManagementPopupUI.Instance)
		{
			ManagementPopupUI.Instance.ShopToShow();
		}

		if(_heroListUI != null)
		{
			// The hero list is rebuilt after returning from the shop.
			_heroListUI.RefreshHeroList();
		}	
	}

	//------------------------------------------------------------------------
	// 합성에 사용할 두 개 CardUID와 합성 정보로 초기 셋팅.
	//------------------------------------------------------------------------
	public void Setup(int uid, HeroMixTableData mixData)
	{
		// A uid of zero or less, or null table data, leaves the whole screen as it was.
		if (uid > 0 && mixData != null)
		{
			// setup base card obj
			if (_baseCard == null)
			{
				if (_heroCardPrefab != null && _basePosition != null)
				{
					// NGUITools.AddChild instantiates the prefab under the anchor object, so the
					// card takes the base position's place in the layout.
					GameObject obj = NGUITools.AddChild(_basePosition, _heroCardPrefab);

					if (obj != null)
					{
						_baseCard = obj.GetComponent<ManageHeroCard>();
						_baseCard.UpdateCard(uid);
						// The base card's collider is turned off, so touching the base card does
						// nothing.
						_baseCard.GetCollider.enabled = false;
						_baseCard.Show();
					}
				}
			}
			else
			{
				_baseCard.UpdateCard(uid);
				_baseCard.Show();
			}

			// setup material card obj
			if (_materialCard == null)
			{
				if (_heroCardPrefab != null && _materialPosition != null)
				{
					GameObject obj = NGUITools.AddChild(_materialPosition, _heroCardPrefab);

					if (obj != null)
					{
						_materialCard = obj.GetComponent<ManageHeroCard>();
						// The material card gets the kHeroMixMaterial card type and stays hidden
						// with no UID until AddMaterial fills it.
						_materialCard._heroCardType = ManageHeroCard.HeroCardType.kHeroMixMaterial;
						_materialCard.ClearUID();
						_materialCard.Hide();
					}
				}
			}
			else
			{
				_materialCard.ClearUID();
				_materialCard.Hide();
			}

			// remove uid list
			List<int> removeList = new List<int>();
			removeList.Add(uid);
			// The base hero is removed from the list so it cannot be picked as its own material,
			// and any earlier selection is cleared.
			_heroListUI.SetRemoveUID(removeList.ToArray());
			_heroListUI.SelectCards = null;

			removeList.Clear();
			removeList = null;

			_mixPrice = mixData.MixMoneyCount;

			if (_objAniMixPreventClick != null)
			{
				_objAniMixPreventClick.gameObject.SetActive(false);
			}

			// At this point the material slot is empty, so this shows 0% and 0 and turns the mix
			// button off.
			UpdateDescription();

			if (_heroListUI != null)
			{
				_heroListUI.ShowMix(mixData);
			}
		}
	}

	//------------------------------------------------------------------------
	// 합성할 영웅의 Card Uid List로 셋팅.
	//------------------------------------------------------------------------
	public void Setup(int[] firstHero, int[] secondHero)
	{
		// This overload only hides the screen; neither array is read.
		Hide();
	}

	// ----- HeroCard에서 카드 선택시 호출되는 함수 관리 ----- //

	// HeroCard에서 메터리얼에 마우스 터치가 되면 invoke 함
	public void AddMaterial(int uid)
	{
		// There is a single material slot, so a new uid replaces whatever was there before.
		if (uid > 0 && _materialCard != null)
		{
			int prevUID = 0;

			// 이전 UID가 있으면 기억해둠.
			if (_materialCard.Uid > 0)
			{
				prevUID = _materialCard.Uid;
			}

			_materialCard.UpdateCard(uid);
			_materialCard.Show();

			UpdateSelectCard();
			UpdateDescription();

			// 이전 UID를 갱신함.
			if (prevUID > 0)
			{
				// The replaced hero's list card is redrawn as well as the new one, so both list
				// entries show the current selection.
				_heroListUI.RefreshHeroCard(prevUID);
			}

			_heroListUI.RefreshHeroCard(uid);
		}
	}

	public void RemoveMaterial(int uid)
	{
		if (uid > 0 && _materialCard != null)
		{
			// The slot is cleared whatever uid is passed; the argument is only used to redraw that
			// hero's card in the list.
			_materialCard.ClearUID();
			_materialCard.Hide();

			UpdateSelectCard();
			UpdateDescription();

			_heroListUI.RefreshHeroCard(uid);
		}
	}

	private void UpdateSelectCard()
	{
		if (_heroListUI != null && _materialCard != null)
		{
			if (_materialCard.Uid > 0)
			{
				// The list receives a one-element array holding the material UID, or null when the
				// slot is empty.
				_heroListUI.SelectCards = new int[] { _materialCard.Uid };
			}
			else
			{
				_heroListUI.SelectCards = null;
			}
		}
	}

	private void UpdateDescription()
	{
		if (_baseCard != null && _materialCard != null)
		{
			// Both cards must exist; the rate is fixed text, 100% with a material and 0% without.
			if (_materialCard.Uid > 0)
			{
				// 합성 확률 갱신
				if(_lblMixRate != null)
				{
					_lblMixRate.text = "100%";
				}

				if (_lblPrice != null)
				{
					// N0 prints the price with group separators and no decimals, for example 12500
					// shows as 12,500 under an English culture.
					_lblPrice.text = _mixPrice.ToString("N0");

					// Turning the button on is nested inside the price-label check, so the button
					// is enabled only when _lblPrice is assigned.
					if (_btnEnchant != null && !_btnEnchant.isEnabled)
					{
						_btnEnchant.isEnabled = true;
					}
				}
			}
			else
			{
				if (_lblMixRate != null)
				{
					_lblMixRate.text = "0%";
				}

				if (_lblPrice != null)
				{
					_lblPrice.text = "0";
				}

				if (_btnEnchant != null && _btnEnchant.isEnabled)
				{
					_btnEnchant.isEnabled = false;
				}
			}
		}
	}

	//------------------------------------------------------------------------
	// 합성 버튼 클릭
	//------------------------------------------------------------------------
	public void OnClickMix()
	{
		// The gold check comes before any confirmation. With too little gold the box offers the
		// shop through BuyGold and the mix request is not sent.
		if (UserInfo.Instance.UserInfoData.gold < _mixPrice)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_msgNoMoney"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Shop"));
			return;
		}

		if (MessageBoxUI.Instance != null)
		{
			string message = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_msgAskMix");
			string okButtonText = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_msgBtnAskMix");
			// The box is given this gameObject and the name OnClickMixConfirm to call back when
			// the player accepts.
			MessageBoxUI.Instance.PushMessageBox(message, gameObject, "OnClickMixConfirm", okButtonText);
		}
	}

	public void BuyGold()
	{
		if (ShopUI.Instance != null)
		{
			// This opens the gold section of the shop and switches the top bar to its shop state.
			ShopUI.Instance.OnClickTopGoldButton();
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kShopUI);
		}
	}

	public void OnClickMixConfirm()
	{
		// to server
		if (_baseCard.Uid > 0 && _materialCard.Uid > 0 && HeroInven.Instance)
		{
			// Both card UIDs must be set; the reply arrives later in OnAfterMixConfirm.
			HeroInven.Instance.HeroMix(OnAfterMixConfirm, _baseCard.Uid, _materialCard.Uid, false);
		}
	}

	public void OnAfterMixConfirm(object packetObj)
	{
		// Receive Hero Mix packet.
		if (packetObj != null)
		{
			// The cast assumes the callback always receives an S2C_Hero_Mix object.
			S2C_Hero_Mix packet = (S2C_Hero_Mix)packetObj;

			if (packet != null)
			{
				// Result codes with no case here, such as 13, do nothing.
				switch (packet.result)
				{
				case 0:
					StopCoroutine("PlayHeroMixAni");
					// On success the animation coroutine is started with the new hero's uid and
					// table id, which it passes on to the result popup.
					StartCoroutine(PlayHeroMixAni(packet.hero.uid, packet.hero.hero_table_id));
					break;
				case 1:
					ClientError(ClientErrorEnum.kMixNoMoney);
					break;
				case 2:
					ClientError(ClientErrorEnum.kMixBaseHeroNoUID);
					break;
				case 3:
					ClientError(ClientErrorEnum.kMixBaseHeroNotPrepare);
					break;
				case 4:
					ClientError(ClientErrorEnum.kMixBaseHeroLock);
					break;
				case 5:
					ClientError(ClientErrorEnum.kMixBaseHeroPlaced);
					break;
				case 6:
					ClientError(ClientErrorEnum.kMixBaseHeroIndestruct);
					break;
				case 7:
					ClientError(ClientErrorEnum.kMixMaterialHeroNoUID);
					break;
				case 8:
					ClientError(ClientErrorEnum.kMixMaterialHeroNotPrepare);
					break;
				case 9:
					ClientError(ClientErrorEnum.kMixMaterialHeroLock);
					break;
				case 10:
					ClientError(ClientErrorEnum.kMixMaterialHeroPlaced);
					break;
				case 11:
					ClientError(ClientErrorEnum.kMixMaterialHeroIndestruct);
					break;
				case 12:
					ClientError(ClientErrorEnum.kMixImpossibleHero);
					break;
				case 14:
					ClientError(ClientErrorEnum.kInventoryFull);
					break;

				case 98:
					ClientError(ClientErrorEnum.kServerPass);
					break;

				case 99:
					ClientError(ClientErrorEnum.kServerError);
					break;
				}
			}
		}
	}

	private IEnumerator PlayHeroMixAni(int uid, int tid)
	{
		if (_aniMix == null)
		{
			// If no Animation was assigned in the inspector, the one on this gameObject is used.
			_aniMix = gameObject.GetComponent<Animation>();
		}

		if (_objAniMixPreventClick != null)
		{
			// Before playing, clicks are blocked, the list's scroll camera is hidden and the top
			// bar is hidden until the animation ends.
			_objAniMixPreventClick.gameObject.SetActive(true);
		}

		if (_heroListUI != null)
		{
			_heroListUI.HideScrollCamera();
		}

		if(TopInfoUI.Instance)
		{
			TopInfoUI.Instance.Hide();
		}

		if (_aniMix != null)
		{
			_aniMix.Play();

			int count = 0;
			while (_aniMix.isPlaying)
			{
				// The check runs every 0.1 s and count is compared before it goes up, so the match
				// happens on the eleventh pass, about 1.0 s in, when both cards are hidden
				// mid-animation; a clip shorter than that never hides them.
				if (count++ == 10)
				{
					_baseCard.gameObject.SetActive(false);
					_materialCard.gameObject.SetActive(false);
				}
				yield return new WaitForSeconds(0.1f);
			}

			if(TopInfoUI.Instance)
			{
				TopInfoUI.Instance.Show();
			}

			// Rewind returns the clip to its first frame, so the next Play starts from the
			// beginning.
			_aniMix.Rewind();
		}

		if(ManagementPopupUI.Instance)
		{
			// The list is rebuilt to match the inventory after the mix, then the first result
			// popup gets the new uid and table id.
			_heroListUI.RefreshHeroList();
			ManagementPopupUI.Instance.ShowHeroMixFirst(uid, tid);
		}
		else
		{
			ClientError(ClientErrorEnum.kNoPopupUI);
		}

		// User info is sent at the end even when the popup was missing or no animation played.
		UserInfo.Instance.SendUserInfo();
	}

	public void OnHeroMixOk(int confirmHero)
	{
		if(HeroInven.Instance && confirmHero > 0)
		{
			// This accepts the mixed hero without waiting for a server reply; the message is built
			// from the hero data that HeroInven returns right after.
			HeroInven.Instance.HeroMixOk(confirmHero);

			HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(confirmHero);
			if (heroInfo != null)
			{
				// The localized format gets the grade as {0} and the name as {1}.
				string sFormat = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_msgGetMixHero");
				MessageBoxUI.Instance.PushMessageBox(
					string.Format(sFormat, heroInfo.tableData.Grade, heroInfo.tableData.Name));
			}

			if(ManagementPopupUI.Instance)
			{
				ManagementPopupUI.Instance.HideAll();
			}
			else
			{
				ClientError(ClientErrorEnum.kNoPopupUI);
				// With no popup UI the screen stays open, because TopInfoBack is skipped.
				return;
			}

			// TopInfoBack returns early while the popup is still active.
			TopInfoBack();
		}
	}

	public void OnHeroMixContinue(int remixHero)
	{
		if(HeroInven.Instance && remixHero > 0)
		{
			// The reply is handled in OnAfterHeroMixContinue.
			HeroInven.Instance.HeroMixContinue(OnAfterHeroMixContinue, remixHero);
		}
	}

	public void OnAfterHeroMixContinue(object packetObj)
	{
		if (packetObj != null)
		{
			// Here result 5 means the inventory is full, unlike result 5 in OnAfterMixConfirm.
			S2C_Hero_Mix_Continue packet = (S2C_Hero_Mix_Continue)packetObj;

			if (packet != null)
			{
				switch (packet.result)
				{
				case 0 :
					if (ManagementPopupUI.Instance != null)
					{
						ManagementPopupUI.Instance.ShowHeroMixSecond(packet.hero.uid, packet.hero.hero_table_id);
					}
					break;
				case 1 :
					ClientError(ClientErrorEnum.kMixNoMoney);
					break;
				case 2 :
					ClientError(ClientErrorEnum.kMixBaseHeroNoUID);
					break;
				case 3 :
					ClientError(ClientErrorEnum.kMixBaseHeroNotPrepare);
					break;
				case 4 :
					ClientError(ClientErrorEnum.kMixBaseHeroLock);
					break;

				case 5 :
					ClientError(ClientErrorEnum.kInventoryFull);
					break;

				case 98 :
					ClientError(ClientErrorEnum.kServerPass);
					break;

				case 99 :
					ClientError(ClientErrorEnum.kServerError);
					break;
				}
			}
		}
	}

	public void OnAfterHeroMixContinueData(object packetObj)
	{
		if (packetObj != null)
		{
			// The arrays are read as uid at index 0 and table id at index 1, the same order
			// ShowHeroMixFirst and ShowHeroMixSecond get from the single-hero packets.
			S2C_Hero_Mix_Continue_Data packet = (S2C_Hero_Mix_Continue_Data)packetObj;

			if (packet != null)
			{
				switch (packet.result)
				{
				case 0 :
					if (ManagementPopupUI.Instance != null)
					{
						// Both results are restored at once, the first and then the second, from
						// one packet.
						ManagementPopupUI.Instance.ShowHeroMixFirst(packet.hero_first[0], packet.hero_first[1]);
						ManagementPopupUI.Instance.ShowHeroMixSecond(packet.hero_second[0], packet.hero_second[1]);
					}
					break;
				case 1 :
					ClientError(ClientErrorEnum.kMixNoMoney);
					break;
				case 2 :
					ClientError(ClientErrorEnum.kMixBaseHeroNoUID);
					break;
				case 3 :
					ClientError(ClientErrorEnum.kMixBaseHeroNotPrepare);
					break;
				case 4 :
					ClientError(ClientErrorEnum.kMixBaseHeroLock);
					break;

				case 98 :
					ClientError(ClientErrorEnum.kServerPass);
					break;

				case 99 :
					ClientError(ClientErrorEnum.kServerError);
					break;
				}
			}
		}
	}

	public void OnHeroMixConfirm(int[] confirmHero, int[] removeHero)
	{
		if(HeroInven.Instance)
		{
			// Both arrays are passed on unchanged; the result comes back in OnAfterHeroMixConfirm.
			HeroInven.Instance.HeroMixConfirm(OnAfterHeroMixConfirm, confirmHero, removeHero);
		}
	}

	public void OnAfterHeroMixConfirm(object packetObj)
	{
		if (packetObj != null)
		{
			S2C_Hero_Mix_Confirm packet = (S2C_Hero_Mix_Confirm)packetObj;

			if (packet != null)
			{
				switch (packet.result)
				{
				case 0:
					// uid_final is looked up in the local inventory to name the hero that was
					// kept.
					HeroInfo heroInfo = HeroInven.Instance.GetHeroInfo(packet.uid_final);
					if (heroInfo != null)
					{
						string sFormat = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_msgGetMixHero");
						MessageBoxUI.Instance.PushMessageBox(
							string.Format(sFormat, heroInfo.tableData.Grade, heroInfo.tableData.Name));
					}

					// HideAll comes before TopInfoBack because TopInfoBack does nothing while the
					// popup's gameObject is active.
					ManagementPopupUI.Instance.HideAll();
					TopInfoBack();
					break;
				case 1:
					ClientError(ClientErrorEnum.kMixNoMoney);
					break;
				case 2:
					ClientError(ClientErrorEnum.kMixBaseHeroNoUID);
					break;
				case 3:
					ClientError(ClientErrorEnum.kMixBaseHeroNotPrepare);
					break;
				case 4:
					ClientError(ClientErrorEnum.kMixBaseHeroLock);
					break;

				case 98:
					ClientError(ClientErrorEnum.kServerPass);
					break;

				case 99:
					ClientError(ClientErrorEnum.kServerError);
					break;
				}
			}
		}
	}
	
	//------------------------------------------------------------------------
	// Error handling.
	//------------------------------------------------------------------------
	public void ClientError(ClientErrorEnum errorType)
	{
		// Most errors share one box whose close callback is ErrorToClose. kMixNoMoney has its own
		// box with a shop button, and kServerPass returns without showing anything.
		string msg = string.Empty;

		// error message creator
		switch (errorType)
		{
		case ClientErrorEnum.kMixNoMoney:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixNoMoney");

			// This box names BuyGem as its callback, so it opens the jewel shop.
			MessageBoxUI.Instance.PushMessageBox(msg, gameObject, "BuyGem", InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Shop"));
			return;

		case ClientErrorEnum.kMixBaseHeroNoUID:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixBaseHeroNoUID");
			break;
		case ClientErrorEnum.kMixBaseHeroNotPrepare:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixBaseHeroNotPrepare");
			break;
		case ClientErrorEnum.kMixBaseHeroLock:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixBaseHeroLock");
			break;
		case ClientErrorEnum.kMixBaseHeroPlaced:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixBaseHeroPlaced");
			break;
		case ClientErrorEnum.kMixBaseHeroIndestruct:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixBaseHeroIndestruct");
			break;
		case ClientErrorEnum.kMixMaterialHeroNoUID:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixMaterialHeroNoUID");
			break;
		case ClientErrorEnum.kMixMaterialHeroNotPrepare:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixMaterialHeroNotPrepare");
			break;
		case ClientErrorEnum.kMixMaterialHeroLock:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixMaterialHeroLock");
			break;
		case ClientErrorEnum.kMixMaterialHeroPlaced:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixMaterialHeroPlaced");
			break;
		case ClientErrorEnum.kMixMaterialHeroIndestruct:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixMaterialHeroIndestruct");
			break;
		case ClientErrorEnum.kMixImpossibleHero:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixImpossibleHero");
			break;
		case ClientErrorEnum.kInventoryFull:
			msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixInvenOver");
			break;
		case ClientErrorEnum.kServerPass:
			// No box is shown and the screen stays as it is.
			return;
		case ClientErrorEnum.kServerError :
			msg = InGameMessageTable.GetPropertyFromLanguage("ServerError");
			break;
		default :
			msg = InGameMessageTable.GetPropertyFromLanguage("ClientError");
			// The numeric code is put into the generic template, for example kUnknown gives 0 and
			// kNoPopupUI gives 13.
			msg = string.Format(msg, (int)errorType);
			break;
		}

		MessageBoxUI.Instance.PushMessageBox(msg, gameObject, "ErrorToClose");
	}

	public void ErrorToClose()
	{
		// Closing an error box leaves the screen the same way the back button does.
		TopInfoBack();
	}

	public void BuyGem()
	{
		// This opens the jewel purchase through the top bar's own button handler.
		TopInfoUI.Instance.OnJewelButtonClick();
	}
	
	//------------------------------------------------------------------------
	// Override methods.
	//------------------------------------------------------------------------
	public override void TopInfoBack()
	{
		// While the popup is open, back does nothing, so an unfinished mix result cannot be
		// skipped by leaving the screen.
		if(ManagementPopupUI.Instance && ManagementPopupUI.Instance.gameObject.activeSelf)
		{
			return;
		}

		// This screen is closed first, then the manage type that is current afterwards is checked.
		ManagementUI.Instance.CloseManageUI();

		// The top bar goes back to the main lobby state only when the screen returned to is the
		// hero management UI.
		if(ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroManageUI)
		{
			TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
		}
	}
}
