/*
 * Acts as one hub for the management popups. Each Show method activates the hub's GameObject and
 * then opens or sets up one child popup. HideAll hides every assigned child and then the hub.
 * ShopToHide and ShopToShow remember whether the hub was visible when the shop opened, so it is
 * restored only in that case. The hub is a singleton and starts hidden.
 */
using UnityEngine;
using System.Collections.Generic;

//이거하나로 ManagementPopupUI 전체를 관리한다...
public class ManagementPopupUI : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; later copies destroy their own GameObject.
	/// </summary>
	public static ManagementPopupUI Instance;

	//아이템
	public EquipInfoPopupUI _equipPopupUI;
	public EquipInfoPopupUI _itemPopupUI;

	//영웅
	public HeroEnchantPopupUI _heroEnchantPopupUI;
	public HeroMixPopupUI _heroMixPopupUI;

	//장비
	public EquipSellAllPopupUI _equipSellAllPopupUI;
	public EquipBuyInvenPopupUI _equipBuyInvenPopupUI;
	public EquipEnchantPopupUI _equipEnchantPopupUI;
	public EquipOptionPopupUI _equipOptionPopupUI;

	//인벤
	public HeroBuyInvenPopupUI _heroBuyInvenPopupUI;

	//진화
	public HeroEvolutionPopupUI _heroEvolutionPopupUI;

	//판매 & 판매정보
	public HeroSellPopupUI _heroSellPopupUI;

	//특성
	public HeroRandomLvPopupUI _heroRandomLvPopupUI;

	//초월 결과
	public HeroTranscendenceResultPopupUI _heroTranscendenceResultPopupUI;

	/// <summary>
	/// True only between a ShopToHide call made while the hub was active and the next ShopToShow.
	/// Show clears it.
	/// </summary>
	private bool _isShopState;

	void Awake()
	{
		if(Instance)
		{
			Destroy(this.gameObject);
		}
		else
		{
			Instance = this;
			// The hub starts hidden until a Show method activates it.
			Hide();
		}
	}

	public void Show()
	{
		// Clears the shop flag, so a later ShopToShow does not toggle the hub again.
		_isShopState = false;
		gameObject.SetActive(true);
	}

	//------------------------------------------
	//아이템 정보
	public void ShowItemInfo(int uid)
	{
		// With no popup or a non-positive UID, the hub is left as it is.
		if (_itemPopupUI != null && uid > 0)
		{
			Show();
			_itemPopupUI.Show();
			_itemPopupUI.UpdateInfo(uid);
		}
	}

	//장비 정보
	public void ShowEquipInfo(int uid)
	{
		if (_equipPopupUI != null && uid > 0)
		{
			Show();
			_equipPopupUI.Show();
			// The second argument comes from HeroManageUI.Instance, which must exist at this
			// point.
			_equipPopupUI.UpdateInfo(uid, HeroManageUI.Instance.GetHeroEquipIsSetItem(uid));
		}
	}
	public void HideEquipInfo()
	{
		if(_equipPopupUI != null)
		{
			_equipPopupUI.Hide();
		}
	}

	//장비 능력치
	public void ShowAttributeInfo(int tid)
	{
		if (_itemPopupUI != null && tid > 0)
		{
			Show();
			_itemPopupUI.Show();
			_itemPopupUI.SetEquipAttiributeInfo(tid);
		}
	}

	//영웅 강화
	public void ShowHeroEnchantResult(int uid, ref Dictionary<int, int> skillList, int beforeEnchantStep, int beforeEnchantPoint)
	{
		if (_heroEnchantPopupUI != null)
		{
			Show();
			_heroEnchantPopupUI.Show();
			// skillList is passed on by reference to the popup.
			_heroEnchantPopupUI.UpdateInfo(uid, ref skillList, beforeEnchantStep, beforeEnchantPoint);
		}
	}

    //영웅 조합
	public void ShowHeroMixFirst(int uid, int tid)
	{
		if (_heroMixPopupUI != null && uid > 0 && tid > 0)
		{
			Show();
			_heroMixPopupUI.ShowFirst(uid, tid);
		}
	}
	public void ShowHeroMixSecond(int uid, int tid)
	{
		if (_heroMixPopupUI != null && uid > 0 && tid > 0)
		{
			Show();
			_heroMixPopupUI.ShowSecond(uid, tid);
		}
	}
    //전체판매
	public void ShowEquipSellAll()
	{
		// Unlike the info methods, this activates the hub before checking the popup, so the hub
		// shows even if the popup is unassigned.
		Show();
		if (_equipSellAllPopupUI != null)
		{
			_equipSellAllPopupUI.Show();
		}
	}

	//장비 인벤
	public void ShowEquipBuyInven()
	{
		Show();
		if (_equipBuyInvenPopupUI != null)
		{
			_equipBuyInvenPopupUI.Show();
		}
	}

	//장비 강화
	public void ShowEquipEnchantSuccess(int uid)
	{
		if (_equipEnchantPopupUI != null)
		{
			Show();
			_equipEnchantPopupUI.ShowResult(uid);
		}
	}

	public void SetUpEquipEnchant(S2C_Equip_Enchant packetData)
	{
		if (_equipEnchantPopupUI != null)
		{
			Show();
			_equipEnchantPopupUI.SetupEnchantResult(packetData);
		}
	}

	//장비 옵션 변경
	public void ShowEquipOptionChange(ref EquipInfo equipA, ref EquipInfo equipB)
	{
		if (_equipOptionPopupUI != null)
		{
			Show();
			_equipOptionPopupUI.ShowSuccess(ref equipA, ref equipB);
		}
	}

	//영웅 인벤 확장
	public void ShowHeroBuyInven()
	{
		// The item popup is hidden first so it does not stay open under the inventory-expansion
		// popup.
		Show();
		if (_itemPopupUI != null)
		{
			_itemPopupUI.Hide();
		}
		if (_heroBuyInvenPopupUI != null)
		{
			_heroBuyInvenPopupUI.Show();
		}
	}

	//영웅 진화
	public void ShowHeroEvolution(int uid, int newSkillID)
	{
		Show();
		if (_heroEvolutionPopupUI != null)
		{
			_heroEvolutionPopupUI.Setup(uid, newSkillID);
		}
	}

	//영웅 판매
	public void ShowHeroSell(int selectHeroUID, HeroSellPopupUI.SellMode _sellMode)
	{
		Show();
		if (_heroSellPopupUI != null)
		{
			_heroSellPopupUI.Setup(selectHeroUID, _sellMode);
		}
	}

	//영웅 성능
	public void ShowHeroRandomLv(int uid, int level)
	{
		// Requires both uid and level to be positive before activating anything.
		if (uid > 0 && level > 0)
		{
			Show();
			if (_heroRandomLvPopupUI != null)
			{
				_heroRandomLvPopupUI.Setup(uid, level);
			}
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void HideAll()
	{
		// Every assigned child popup is hidden before the hub itself is deactivated.
		if(_equipPopupUI != null)
		{
			_equipPopupUI.Hide();
		}

		if(_itemPopupUI != null)
		{
			_itemPopupUI.Hide();
		}

		if(_heroEnchantPopupUI != null)
		{
			_heroEnchantPopupUI.Hide();
		}

		if (_heroMixPopupUI != null)
		{
			_heroMixPopupUI.Hide();
		}

		if(_equipSellAllPopupUI != null)
		{
			_equipSellAllPopupUI.Hide();
		}

		if(_equipBuyInvenPopupUI != null)
		{
			_equipBuyInvenPopupUI.Hide();
		}

		if(_equipEnchantPopupUI != null)
		{
			_equipEnchantPopupUI.Hide();
		}
		if(_equipOptionPopupUI != null)
		{
			_equipOptionPopupUI.Hide();
		}

		if (_heroBuyInvenPopupUI != null)
		{
			_heroBuyInvenPopupUI.Hide();
		}

		if (_heroEvolutionPopupUI != null)
		{
			_heroEvolutionPopupUI.Hide();
		}

		if (_heroSellPopupUI != null)
		{
			_heroSellPopupUI.Hide();
		}

		if (_heroRandomLvPopupUI != null)
		{
			_heroRandomLvPopupUI.Hide();
		}

		if (_heroTranscendenceResultPopupUI != null)
		{
			_heroTranscendenceResultPopupUI.Hide();
		}

		Hide();
	}

	public void Close()
	{
		// Runs OnClickClose on the equip and item popups before the plain hide of everything.
		CloseEquipPopup();
		CloseItemPopup();
		HideAll();
	}

	public void CloseEquipPopup()
	{
		if(_equipPopupUI != null)
		{
			_equipPopupUI.OnClickClose();
		}
	}

	public void CloseItemPopup()
	{
		if(_itemPopupUI != null)
		{
			_itemPopupUI.OnClickClose();
		}
	}

	//--------
	//상점

	public void ShopToHide()
	{
		// The flag is set only if the hub was visible, but the hub is deactivated either way. If
		// it was already hidden when the shop opened, ShopToShow leaves it hidden.
		if (gameObject.activeSelf)
			_isShopState = true;
		gameObject.SetActive(false);
	}

	public void ShopToShow()
	{
		// Reactivates the hub only when ShopToHide recorded it as visible, and always clears the
		// flag.
		if(_isShopState == true)
			gameObject.SetActive(true);
		_isShopState = false;
	}
}
