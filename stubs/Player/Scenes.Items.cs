// The player's scenes, part Items: the equipment, item and costume screens (see Scenes.cs).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	static partial void ItemScreens()
	{
		CraftScreens();
		ItemInvenScreens();
		CostumeScreens();
		// the management screens that the equipment path stacks; the hero hub only if no other part put it there
		Add<ManagementUI>("NGUILayer/ManagementUI", m =>
		{
			HeroManageUI hub = Add<HeroManageUI>("NGUILayer/ManagementUI/HeroManageUI", h =>
			{
				EquipList(h._equipListUI);
				Slots(h, "_equipCards", 7);
				if (h._prefabHeroCard.GetComponent<ManageHeroCard>() == null) h._prefabHeroCard.AddComponent<ManageHeroCard>();
			}, false);
			if (!m._manageUIs.OfType<HeroManageUI>().Any())
				m._manageUIs = m._manageUIs.Concat(new ManagementBase[] { hub }).ToArray();
			m._manageUIs = m._manageUIs.Concat(new ManagementBase[]
			{
				Add<EquipEnchantUI>("NGUILayer/ManagementUI/EquipEnchantUI", e =>
				{
					EquipList(e._equipListUI);
					e._equipItemPrefab.AddComponent<ManageItemCard>();
					Slots(e, "_materialItemCards", 5);
					Fill(e);
				}, false),
				Add<EquipOptionUI>("NGUILayer/ManagementUI/EquipOptionUI", o =>
				{
					EquipList(o._equipListUI);
					o._equipItemPrefab.AddComponent<ManageItemCard>();
					Fill(o);
				}, false),
			}).ToArray();
		});
		// its popups are the placeholders of its fields, hidden until shown
		Add<ManagementPopupUI>("PopupLayer/ManagementPopupUI", p =>
		{
			p._equipPopupUI._prefabItemCard.AddComponent<ManageHeroEquipCard>();
			p._itemPopupUI._prefabItemCard.AddComponent<ManageItemCard>();
			p._equipOptionPopupUI._objEquipCardPrefab.AddComponent<ManageItemCard>();
			// each option row of the result: name and value before the change, name, value and increase after it
			for (int i = 1; i <= 6; i++)
			{
				Slots(p._equipOptionPopupUI, "_lblOptions" + i + "A", 2);
				Slots(p._equipOptionPopupUI, "_lblOptions" + i + "B", 3);
			}
			// sell all: one check box per kind, rarity and grade, each telling the popup that it changed
			Slots(p._equipSellAllPopupUI, "_tglCheckBoxs", (int)EquipSellAllPopupUI.CheckBoxType.kMax - 1);
			foreach (UIToggle box in p._equipSellAllPopupUI._tglCheckBoxs)
			{
				var changed = new EventDelegate(p._equipSellAllPopupUI, "OnToggleClick");
				changed.parameters[0].value = box;
				box.onChange.Add(changed);
			}
			GameObject mainCard = p._equipEnchantPopupUI._mainCard.gameObject;
			Object.DestroyImmediate(p._equipEnchantPopupUI._mainCard);
			p._equipEnchantPopupUI._mainCard = mainCard.AddComponent<ManageItemCard>();
			foreach (EquipInfoPopupUI info in new[] { p._equipPopupUI, p._itemPopupUI })
			{
				// the prefix option sits in its own row, the option change text on its button
				Under(info._lblPrefixOption, "PrefixRow");
				Under(info._txtChangeOption, "ChangeOptionButton").AddComponent<UIButton>();
				// the card of an attribute mix's or replace's result, with its own parts
				GameObject resultCard = info.result_item_card.gameObject;
				Object.DestroyImmediate(info.result_item_card);
				info.result_item_card = resultCard.AddComponent<ManageItemCard>();
			}
			foreach (MonoBehaviour popup in new MonoBehaviour[] { p._equipPopupUI, p._itemPopupUI, p._equipEnchantPopupUI, p._equipOptionPopupUI, p._equipSellAllPopupUI, p._equipBuyInvenPopupUI })
			{
				Fill(popup);
				popup.gameObject.SetActive(false);
			}
		});
	}

	/// <summary>The item inventory of the older hero screen (HeroUIManager, which the hero part builds): the
	/// equipment state on its state folder, and a folder of its own with the equipment panels, hidden by
	/// HeroUIEquip, and the item list.</summary>
	static void ItemInvenScreens()
	{
		HeroUIManager manager = Make("NGUILayer/HeroUIManager").GetComponent<HeroUIManager>();
		GameObject folder = Make("NGUILayer/HeroUIManager/InitFolder");
		HeroUIEquip equip = Add<HeroUIEquip>("NGUILayer/HeroUIManager/InitFolder/HeroUIEquip", e =>
		{
			e.heroUIEquipStates = new HeroUIEquipBase[]
			{
				Add<HeroUIEquipInfo>("NGUILayer/HeroUIManager/InitFolder/HeroUIEquip/Info", i => Fill(i._slotPrefab.AddComponent<HeroEquipCard>())),
				Add<HeroUIEquipUp>("NGUILayer/HeroUIManager/InitFolder/HeroUIEquip/Up", u =>
				{
					// the base and the material card, each in its place
					Slots(u, "_itemCardUpPositions", 2);
					Fill(u._itemCardUpPrefab.AddComponent<HeroItemCardSmall>());
					Fill(u);
				}),
				Add<HeroUIEquipMix>("NGUILayer/HeroUIManager/InitFolder/HeroUIEquip/Mix"),
			};
			e.heroUIEquipSubStates = new HeroUIEquipBase[]
			{
				Add<HeroUIEquipList>("NGUILayer/HeroUIManager/InitFolder/HeroUIEquip/List", l =>
				{
					HeroItemCard card = l._slotPrefab.AddComponent<HeroItemCard>();
					Fill(card);
					Under(card._labelItemGrade, "Grade");
					// the item popup is the common screen's item info, which it switches to
					CommonUI common = Make("NGUILayer/CommonUI").GetComponent<CommonUI>();
					Object.DestroyImmediate(l._itemPopup.gameObject);
					l._itemPopup = common._s4ItemInfoPopup;
					if (l._itemPopup._commonUI != common)
					{
						if (l._itemPopup._commonUI != null) Object.DestroyImmediate(l._itemPopup._commonUI.gameObject);
						l._itemPopup._commonUI = common;
						Fill(l._itemPopup);
					}
					Slots(l, "_toggles", 6);
					EventDelegate.Add(l._toggles[HeroUIEquipList.AllList].onChange, l.OnClickAllList);
				}),
				// the base and the material model of an enchant
				Add<HeroUIEquipModel>("NGUILayer/HeroUIManager/InitFolder/HeroUIEquip/Model", m => Slots(m, "_itemModels", 2)),
				Add<HeroUIEquipInfoHero>("NGUILayer/HeroUIManager/InitFolder/HeroUIEquip/InfoHero"),
			};
		});
		// the state's own placeholder screen would wake first and take HeroUIEquip.Instance from this one
		HeroUIStateEquip state = manager._initFolders[0].AddComponent<HeroUIStateEquip>();
		Object.DestroyImmediate(state._ui.gameObject);
		state._ui = equip;
		manager._initFolders = manager._initFolders.Concat(new[] { folder }).ToArray();
		// woken once for its Instance, which the lobby's item button asks for, then hidden
		manager.gameObject.SetActive(true);
		manager.gameObject.SetActive(false);
	}

	/// <summary>The costume screens: the hero list and one hero's costumes under CostumeUI. All three hide
	/// themselves in Awake, so each is built active, the parts before their parent.</summary>
	static void CostumeScreens()
	{
		if (LinkObjects.Instance == null) Add<LinkObjects>("NGUILayer/LinkObjects");
		Add<CostumeListUI>("NGUILayer/CostumeUI/CostumeListUI", l =>
		{
			l.objListSlot.AddComponent<UIDragCamera>();
			l.objListSlot.AddComponent<CostumeListSlotUI>();
		});
		Add<HeroCostumeUI>("NGUILayer/CostumeUI/HeroCostumeUI", h =>
		{
			h._costumeListRoot.AddComponent<UITable>();
			h._costumeListSlot.AddComponent<UIDragCamera>();
			// one option label for each of a costume's three attributes
			Slots(h._costumeListSlot.AddComponent<CostumeSlotUI>(), "_label_Options", 3);
		});
		Add<CostumeUI>("NGUILayer/CostumeUI");
	}

	/// <summary>The crafting screen of the castle and its result; both hide themselves in Awake. The screen
	/// stands where the town part asks for it, so that both parts find this one.</summary>
	static void CraftScreens()
	{
		Add<ItemCreateUI>("NGUILayer/ItemCreateUI", c =>
		{
			c._draggableCamera.gameObject.AddComponent<UICamera>();
			Fill(c._makeItemSlot.AddComponent<CastleMakeItemSetSlot>());
			c._makeItemSlot.SetActive(false);
			Slots(c, "_tabToggles", 6);
			Slots(c, "_material_Icon", ItemCreateUI.MAX_MATERAIL_COUNT);
			Slots(c, "_label_material_count", ItemCreateUI.MAX_MATERAIL_COUNT);
		});
		Add<ItemCreateResult>("PopupLayer/ItemCreateResult", r =>
		{
			Slots(r, "_create_item_cards", 6);
			Fill(r);
		});
	}

	/// <summary>Puts the widget under a new object of that name in its place, and gives that object.</summary>
	static GameObject Under(Component widget, string name)
	{
		var g = new GameObject(name);
		g.transform.SetParent(widget.transform.parent, false);
		widget.transform.SetParent(g.transform, false);
		return g;
	}

	/// <summary>The rows of each array that the screen's prefab filled and nothing here filled yet: six blank
	/// placeholders, or six rows of a serialized row class with a blank placeholder for each of its fields.</summary>
	static void Fill(Component c)
	{
		const int count = 6;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type e = f.FieldType.GetElementType();
			if (e == null || !(f.GetValue(c) is Array a) || a.Length > 0) continue;
			if (e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e)) { Slots(c, f.Name, count); continue; }
			if (!e.IsDefined(typeof(SerializableAttribute), false)) continue;
			Array rows = Array.CreateInstance(e, count);
			for (int i = 0; i < count; i++)
			{
				object row = Activator.CreateInstance(e);
				var g = new GameObject(f.Name + i);
				g.transform.SetParent(c.transform, false);
				foreach (FieldInfo rf in e.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if (rf.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(rf.FieldType)) continue;
					var part = new GameObject(rf.Name);
					part.transform.SetParent(g.transform, false);
					rf.SetValue(row, rf.FieldType == typeof(GameObject) ? (object)part : rf.FieldType == typeof(Transform) ? part.transform : part.AddComponent(rf.FieldType));
				}
				rows.SetValue(row, i);
			}
			f.SetValue(c, rows);
		}
	}

	/// <summary>An equipment list: its card template and its five sort toggles.</summary>
	static void EquipList(EquipListUI list)
	{
		list._prefabItemCard.AddComponent<ManageItemCard>();
		Slots(list, "_tglSortBtns", 5);
	}
}
