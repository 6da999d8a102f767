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
		// the management screens that the equipment path stacks; the hero hub only if no other part put it there
		Add<ManagementUI>("NGUILayer/ManagementUI", m =>
		{
			if (!m._manageUIs.OfType<HeroManageUI>().Any())
				m._manageUIs = m._manageUIs.Concat(new ManagementBase[] { Add<HeroManageUI>("NGUILayer/ManagementUI/HeroManageUI", h =>
				{
					EquipList(h._equipListUI);
					Slots(h, "_equipCards", 7);
					h._prefabHeroCard.AddComponent<ManageHeroCard>();
				}, false) }).ToArray();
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
			GameObject mainCard = p._equipEnchantPopupUI._mainCard.gameObject;
			Object.DestroyImmediate(p._equipEnchantPopupUI._mainCard);
			p._equipEnchantPopupUI._mainCard = mainCard.AddComponent<ManageItemCard>();
			foreach (EquipInfoPopupUI info in new[] { p._equipPopupUI, p._itemPopupUI })
			{
				// the prefix option sits in its own row, the option change text on its button
				Under(info._lblPrefixOption, "PrefixRow");
				Under(info._txtChangeOption, "ChangeOptionButton").AddComponent<UIButton>();
			}
			foreach (MonoBehaviour popup in new MonoBehaviour[] { p._equipPopupUI, p._itemPopupUI, p._equipEnchantPopupUI, p._equipOptionPopupUI, p._equipSellAllPopupUI, p._equipBuyInvenPopupUI })
			{
				Fill(popup);
				popup.gameObject.SetActive(false);
			}
		});
	}

	/// <summary>The crafting screen of the castle and its result; both hide themselves in Awake.</summary>
	static void CraftScreens()
	{
		Add<ItemCreateUI>("PopupLayer/ItemCreateUI", c =>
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
