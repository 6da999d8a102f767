/*
 * A single product row in the guild shop list. GuildShopUI calls SetData with a table row, and the
 * row either hides itself because its AppearOrder is not the one currently offered for its
 * ItemGroup, or fills its labels, gauge, icons and buttons from Tap (1 or 2). Tap 1 rows read
 * their exp from the shop info's atk, def or con field, chosen by Position. The click handlers
 * record the row as the shop's active product and open a confirmation box naming one of the Buy
 * methods. Each Buy method sends a purchase kind and a currency through GuildShopUI.
 */
using UnityEngine;

public class GuildShopUISlot : MonoBehaviour {
	public UILabel static_label_explain;
	public UILabel static_label_get_exp;
	public UILabel static_label_gacha;

	public UILabel label_title;			// 타이틀 name
	public UILabel label_tooltip;		// 툴팁 
	public UILabel label_gage_point;	// 올라간 포인트 Max Exp
	public UILabel label_price;
	public UILabel label_upgrade_point;

	public UILabel label_price_etc;
	
	public UISprite sp_product_icon;
	public UISprite sp_price_icon;
	public UISprite sp_add_icon;

	public UISprite sp_price_icon_etc;
	
	public UIAtlas tab1_atlas;
	public UIAtlas tab2_atlas;
	
	public UISlider slider_exp_gage;	// 포인트 Gage
	
	public GameObject btn_upgrade_activate;	// 업그레이드 버튼
	public GameObject btn_upgrade_deactivate;
	public GameObject btn_get_exp;
	public GameObject btn_gacha;
	
	public GameObject obj_point_gage;		// 포인트 Gage
	public GameObject obj_exp_gage;

	public GameObject obj_abill_tab;
	public GameObject obj_etc_tab;	// 기타

	/// <summary>
	/// Exp shown for this row; it is only reassigned for Tap 1 rows, so other rows keep their last
	/// value, 0 at first.
	/// </summary>
	private int upgradePoint;
	
	/// <summary>
	/// Set by SetData; GuildShopUI's tab handlers and this row's click handlers read it.
	/// </summary>
	public GuildStoreTableData _data;

	public void SetData(GuildStoreTableData data, UIDraggableCamera camera) {
		if(data != null) {
			_data = data;
		}
		
		// appear_order maps ItemGroup to the order now on sale, and a row stays only if its
		// AppearOrder matches it. Example: appear_order[group] = 2 keeps the order-2 row and hides
		// orders 1 and 3. With no info, an empty map or a missing group, only rows with
		// AppearOrder 1 or below stay. A hidden row returns early and its widgets keep their old
		// state.
		if(GuildShopUI.Instance.Guild_Shop_Info != null) {
			if(GuildShopUI.Instance.Guild_Shop_Info.appear_order.Count > 0) {
				if(GuildShopUI.Instance.Guild_Shop_Info.appear_order.ContainsKey(data.ItemGroup) == true) {
					if(GuildShopUI.Instance.Guild_Shop_Info.appear_order[data.ItemGroup] != data.AppearOrder) {
						gameObject.SetActive(false);
						return;
					}
				}
				else {
					if(data.AppearOrder > 1) {
						gameObject.SetActive(false);
						return;
					}
				}
			}
			else {
				if(data.AppearOrder > 1) {
					gameObject.SetActive(false);
					return;
				}
			}
		}
		else {
			if(data.AppearOrder > 1) {
				gameObject.SetActive(false);
				return;
			}
		}

		// Tap 1 shows the ability layout and Tap 2 the etc layout; any other value leaves both as
		// they were.
		if(_data.Tap == 1) {
			if(obj_abill_tab != null) {
				obj_abill_tab.gameObject.SetActive(true);
			}
			
			if(obj_etc_tab != null) {
				obj_etc_tab.gameObject.SetActive(false);
			}
		}
		else if(_data.Tap == 2) {
			if(obj_abill_tab != null) {
				obj_abill_tab.gameObject.SetActive(false);
			}
			
			if(obj_etc_tab != null) {
				obj_etc_tab.gameObject.SetActive(true);
			}
		}

		if(obj_exp_gage != null) {
			if(data.Tap == 1) {
				obj_exp_gage.gameObject.SetActive(true);
			}
			else if(data.Tap == 2) {
				obj_exp_gage.gameObject.SetActive(false);
			}
		}
		
		if(obj_point_gage != null) {
			if(data.Tap == 1) {
				obj_point_gage.gameObject.SetActive(true);
			}
			else if(data.Tap == 2) {
				obj_point_gage.gameObject.SetActive(false);
			}
		}

		if(obj_exp_gage != null) {
			if(data.Tap == 1) {
				obj_exp_gage.gameObject.SetActive(true);
			}
			else if(data.Tap == 2) {
				obj_exp_gage.gameObject.SetActive(false);
			}
		}
		
		if(obj_point_gage != null) {
			if(data.Tap == 1) {
				obj_point_gage.gameObject.SetActive(true);
			}
			else if(data.Tap == 2) {
				obj_point_gage.gameObject.SetActive(false);
			}
		}


		if(label_title != null) {
			label_title.text = data.name;
		}

		if(label_tooltip != null) {
			label_tooltip.text = data.ToolTip;
		}

		if(static_label_explain != null) {
			if(data.Tap == 1) {
				static_label_explain.text = InGameMessageTable.GetPropertyFromLanguage("guild_shop_static_label_explain");
			}
			else if(data.Tap == 2) {
				static_label_explain.text = data.ToolTip;
			}
		}

		if(static_label_get_exp != null) {
			static_label_get_exp.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Exp");
		}

		if(static_label_gacha != null) {
			static_label_gacha.text = InGameMessageTable.GetPropertyFromLanguage("_static_Label_ShopUI_Event_Buy");
		}

		if(data.Tap == 1) {
			// Position 1, 2 and 3 take atk_exp, def_exp and con_exp; any other position, or no
			// shop info, gives 0.
			switch(data.Position) {
			case 1 : // ATK
				if(GuildShopUI.Instance.Guild_Shop_Info != null) {
					upgradePoint = GuildShopUI.Instance.Guild_Shop_Info.atk_exp;
				}
				else {
					upgradePoint = 0;
				}
				break;
			case 2 : // Def
				if(GuildShopUI.Instance.Guild_Shop_Info != null) {
					upgradePoint = GuildShopUI.Instance.Guild_Shop_Info.def_exp;
				}
				else {
					upgradePoint = 0;
				}
				break;
			case 3 : // Con
				if(GuildShopUI.Instance.Guild_Shop_Info != null) {
					upgradePoint = GuildShopUI.Instance.Guild_Shop_Info.con_exp;
				}
				else {
					upgradePoint = 0;
				}
				break;
				
			default :
				upgradePoint = 0;
				break;
			}
		}
		
		if(label_upgrade_point != null) {
			// Example: with Note 5, upgradePoint 30 and AppearOrder 2, the label shows 30 × 5 ×
			// 0.1 = "15.0" and 2 × 5 = 10.
			label_upgrade_point.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("guild_shop_label_point"), ((float)upgradePoint * (Table<GlobalTableData>.GetProperty("GuildStore_Hero_ExpRate").Note * 0.1)).ToString("F1"), (data.AppearOrder * Table<GlobalTableData>.GetProperty("GuildStore_Hero_ExpRate").Note));
		}
		
		if(label_gage_point != null) {
			label_gage_point.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpTeamPlayPoint"), upgradePoint, data.MaxExp);
		}
		
		if(slider_exp_gage != null) {
			// Fill fraction of the gauge; for example, 30 of MaxExp 60 gives 0.5.
			slider_exp_gage.value = (float)(upgradePoint) / (float)data.MaxExp;
		}

		if(data.Tap == 1) {
			// Upgrade is only active when exp exactly equals MaxExp and UpGradeType is 1; Tap 2
			// rows hide both buttons.
			if(upgradePoint == data.MaxExp && data.UpGradeType == 1) {
				btn_upgrade_activate.gameObject.SetActive(true);
				btn_upgrade_deactivate.gameObject.SetActive(false);
			}
			else {
				btn_upgrade_activate.gameObject.SetActive(false);
				btn_upgrade_deactivate.gameObject.SetActive(true);
			}
		}
		else if(data.Tap == 2) {
			btn_upgrade_activate.gameObject.SetActive(false);
			btn_upgrade_deactivate.gameObject.SetActive(false);
		}

		if(btn_gacha != null) {
			if(data.Tap == 1) {
				btn_gacha.gameObject.SetActive(false);
			}
			else if(data.Tap == 2) {
				btn_gacha.gameObject.SetActive(true);
			}
		}

		if(btn_get_exp != null) {
			if(data.Tap == 1) {
				btn_get_exp.gameObject.SetActive(true);
			}
			else if(data.Tap == 2) {
				btn_get_exp.gameObject.SetActive(false);
			}
		}

		if(label_price != null) {
				// N0 adds group separators from the current culture, for example 12000 as "12,000"
				// in English.
				label_price.text = data.PriceItemCount.ToString("N0");
		}
		
		if(sp_product_icon != null) {
				// The atlas is chosen by tab before the sprite name is set, because the name is
				// looked up in that atlas.
				if(data.Tap == 1) {
					sp_product_icon.atlas = tab1_atlas;
				}
				else if(data.Tap == 2) {
					sp_product_icon.atlas = tab2_atlas;
				}
				sp_product_icon.spriteName = data.SellItemIcon;
		}
		

		if(sp_price_icon != null) {
				sp_price_icon.spriteName = data.PriceItemIcon;
		}

		if(sp_add_icon != null) {
			// The extra icon only appears when AddIcon has text.
			if(string.IsNullOrEmpty(data.AddIcon) == true) {
				sp_add_icon.gameObject.SetActive(false);
			}
			else {
				sp_add_icon.gameObject.SetActive(true);
				sp_add_icon.spriteName = data.AddIcon;
			}
		}

		if(label_price_etc != null) {
			label_price_etc.text = data.PriceItemCount.ToString("N0");
		}
		
		if(sp_price_icon_etc != null) {
			sp_price_icon_etc.spriteName = data.PriceItemIcon;
		}
	}

	public void OnClickUpgrade() {
		if(GuildShopUI.Instance != null) {
			// Stored so the purchase reply can read this row's JewerCount and UpGradeType.
			GuildShopUI.Instance._activeProductData = _data;
		}
		// Tap 1 asks using the upgrade item's count and icon. On Tap 2, ID 5001 alone goes to
		// BuyGacha and every other row goes to BuySkillUpgrade.
		if(_data.Tap == 1) {
			MessageBoxUI.Instance.MessageBoxForGuildShop(
				string.Format(InGameMessageTable.GetPropertyFromLanguage("AskGuildShopUpgradeBuff"), _data.UpGradeItemCount, _data.Name),
				InGameMessageTable.GetPropertyFromLanguage("AskGuildShopUpgradeWarring"),
				Table<ItemTableData>.GetProperty(_data.UpGradeItemID).IconID,
				this.gameObject, "BuySkillUpgrade");
		}
		else if(_data.Tap == 2) {
			if(_data.ID != 5001) {
				MessageBoxUI.Instance.MessageBoxForGuildShop(
					string.Format(InGameMessageTable.GetPropertyFromLanguage("AskGuildShopUpgrade"), _data.PriceItemCount, _data.Name),
					string.Empty,
					_data.PriceItemIcon,
					this.gameObject, "BuySkillUpgrade");
			}
			else {
				MessageBoxUI.Instance.MessageBoxForGuildShop(
					string.Format(InGameMessageTable.GetPropertyFromLanguage("AskGuildShopGacha"), _data.PriceItemCount, _data.Name),
					string.Empty,
					_data.PriceItemIcon,
					this.gameObject, "BuyGacha");
			}
		}
	}

	public void OnClickGetExp() {
		if(GuildShopUI.Instance != null) {
			// Recorded for the same reason as in OnClickUpgrade; a guild coin shortfall on this
			// request later offers the jewel price.
			GuildShopUI.Instance._activeProductData = _data;
		}
		MessageBoxUI.Instance.MessageBoxForGuildShop(
			string.Format(InGameMessageTable.GetPropertyFromLanguage("AskGuildShopGetExp"), _data.PriceItemCount),
			InGameMessageTable.GetPropertyFromLanguage("AskGuildShopGetExpExplain"),		//explain message
			_data.PriceItemIcon,
			this.gameObject, "BuyGetExp");
	}

	public void BuySkillUpgrade() {
		if(GuildShopUI.Instance != null) {
			// The currency depends on the tab: guild coin for Tap 1, gold for Tap 2; both send
			// kUpgrade.
			if(_data.Tap == 1) {
				GuildShopUI.Instance.Send_C2S_Guild_Shop_Purchase(GuildShopPurchaseState.kUpgrade, GuildShopMoneyState.kGuildCoin);
			}
			else if(_data.Tap == 2) {
				GuildShopUI.Instance.Send_C2S_Guild_Shop_Purchase(GuildShopPurchaseState.kUpgrade, GuildShopMoneyState.kGold);
			}
		}
	}

	public void BuyGetExp() {
		if(GuildShopUI.Instance != null) {
			GuildShopUI.Instance.Send_C2S_Guild_Shop_Purchase(GuildShopPurchaseState.kGetExp, GuildShopMoneyState.kGuildCoin);
		}
	}

	/// <summary>
	/// Sends the same request as GuildShopUI.BuyGetExpForJuwel: kGetExp paid with jewels.
	/// </summary>
	public void BuyGetExpForJuwel() {
		if(GuildShopUI.Instance != null) {
			GuildShopUI.Instance.Send_C2S_Guild_Shop_Purchase(GuildShopPurchaseState.kGetExp, GuildShopMoneyState.kJuwel);
		}
	}

	/// <summary>
	/// Always paid in guild coin; on a coin shortfall the reply handler only reports it and offers
	/// no jewel retry.
	/// </summary>
	public void BuyGacha() {
		if(GuildShopUI.Instance != null) {
			GuildShopUI.Instance.Send_C2S_Guild_Shop_Purchase(GuildShopPurchaseState.kGacha, GuildShopMoneyState.kGuildCoin);
		}
	}
}
