/*
 * Displays the outcome of an item-crafting request as a singleton panel. Show switches between
 * success and failure views and, on success, fills card and name-label slots only for entries
 * whose result is 0. SetCreateCardPos then lays out the filled card positions and hides the rest.
 * Awake deactivates the panel, so Start, which turns on the inner UI object, first runs when Show
 * activates it.
 */
using UnityEngine;

public class ItemCreateResult : MonoBehaviour
{
	public static ItemCreateResult	Instance;

	public GameObject		_uiObj;
	public GameObject		_successObject;
	public GameObject		_failObject;

	public ManageItemCard[]	_create_item_cards;
	public GameObject[]		_obj_cardPosition;
	public UILabel[]		_label_itemName;
	public UILabel[]		_label_itemFrontName;
	public UILabel			_static_label_okBtn;

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	void Start()
	{
		_uiObj.SetActive (true);
	}

	public void Show(bool isSuccess, S2C_MakeItem data = null)
	{
		_static_label_okBtn.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
		this.gameObject.SetActive(true);

		if( isSuccess == false)
		{
			_successObject.SetActive(false);
			_failObject.SetActive(true);
		}
		else
		{
			_successObject.SetActive(true);
			_failObject.SetActive(false);

			// A success with no data shows the success view but leaves the cards and layout as
			// they were.
			if (data == null)
			{
				return;
			}

			int successCnt = 0;
			for (int i = 0; i < data.make_item_list.Length; i++)
			{
				string name0 = string.Empty;
				string name1 = string.Empty;
				int star = 0;

				// Entries with a nonzero result are skipped and not counted.
				if (data.make_item_list[i].result != 0)
				{
					continue;
				}
				successCnt++;
				int slot = successCnt - 1;

				MakeItemInfo item = data.make_item_list[i];

				EquipItemTableData itemData = Table<EquipItemTableData>.GetProperty(item.make_item_table_id);
				name1 = itemData.Name;
				star = itemData.Star;
				itemData = null;

				// Card and label slots are indexed by crafted count, so a skipped entry leaves no
				// gap in the slots.
				_create_item_cards[slot].UpdateCardFromTid(item.make_item_table_id);

				// A prefix moves the name label lower, to -132 instead of -110, so the prefix
				// label fits above it.
				if(item.prefix_id > 0)
				{
					_label_itemName[slot].transform.localPosition = new Vector3(0, -132, 0);
					EquipItemPrefixTableData prefixTableData = Table<EquipItemPrefixTableData>.GetProperty(item.prefix_id);
					if(prefixTableData != null)
					{
						_label_itemFrontName[slot].text = prefixTableData.Prefix_Text;
					}				
				}
				else
				{
					_label_itemName[slot].transform.localPosition = new Vector3(0, -110, 0);
					_label_itemFrontName[slot].text = string.Empty;
				}
				// The star grade picks the format string that wraps the item name.
				_label_itemName[slot].text = string.Format(EquipEnum.GetAttributeGradeTxtCode(star), name1);
			}

			SetCreateCardPos(successCnt, 240, 270);
		}
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void OnClickOkButton()
	{
		TopInfoUI.Instance.OnBackButtonClick();
	}

	public void SetCreateCardPos(int count, float width, float height)
	{
		// Up to five cards sit in one centred row, spaced 10 units wider than given. With width
		// 250, three cards land at -250, 0 and 250, and four at -375, -125, 125 and 375.
		if (count <= 5)
		{
			width += 10;
			// Nothing moves when there are fewer card slots than the count. _obj_cardPosition is
			// indexed in step with _create_item_cards.
			if (_create_item_cards != null && _create_item_cards.Length >= count)
			{
				float x = 0f;
				if (count % 2 == 1)
				{
					x = -(count / 2 * width);
				}
				else
				{
					x = -(count / 2 * width - width / 2);
				}
				for (var i = 0; i < _create_item_cards.Length; i++)
				{
					if (i < count)
					{
						_obj_cardPosition[i].transform.localPosition = new Vector3(x, 0, 0);
						_obj_cardPosition[i].transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
						_obj_cardPosition[i].gameObject.SetActive(true);
						x += width;
					}
					else
					{
						_obj_cardPosition[i].gameObject.SetActive(false);
					}
				}
			}
		}
		else
		{
			if (_create_item_cards != null && _create_item_cards.Length >= count)
			{
				float x1 = 0f;
				float y1 = 0f;
				// With height 270, the top row sits at y 135 and the bottom row at -135.
				y1 = -(height - height / 2);
				x1 = -y1;
				float x2 = 0f;
				x2 = -(2 * width);
				// The top row holds five cards at x -480 to 480 for width 240.
				for (var i = 0; i < 5; i++)
				{
					_obj_cardPosition[i].transform.localPosition = new Vector3(x2, x1, 0);
					_obj_cardPosition[i].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
					_obj_cardPosition[i].gameObject.SetActive(true);
					x2 += width ;
				}
				x2 = 0;

				// The remaining cards are centred like a single row, so seven cards put two at
				// -120 and 120.
				if ((count - 5) % 2 == 1)
				{
					x2 = -((count - 5) / 2 * width);
				}
				else
				{
					x2 = -((count - 5) / 2 * width - width / 2);
				}

				for (var i = 5; i < _create_item_cards.Length; i++)
				{
					if (i < count)
					{
						_obj_cardPosition[i].transform.localPosition = new Vector3(x2, y1, 0);
						_obj_cardPosition[i].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
						_obj_cardPosition[i].gameObject.SetActive(true);
						x2 += width;
					}
					else
					{
						_obj_cardPosition[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
