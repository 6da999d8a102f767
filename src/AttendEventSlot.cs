/*
 * Shows one day's entry in the attendance scroll. Set takes the reward's icon and name from the
 * table that matches its type, then sets the day label and the claim button from the day's state.
 * OnClickAttend sends the claim for that day through the popup singleton.
 */
using UnityEngine;

public class AttendEventSlot : MonoBehaviour
{
	/// <summary>
	/// Kept so the click handler knows this slot's day and state.
	/// </summary>
	public Attend_Event_Slot	Info;

	public	UISprite		itemSprite;
	public	UILabel			_labelName;
	public	UILabel			_label_day;
	public	UILabel			_label_btn;
	public	UIButton		buttonObj;

	public	void	Set(Attend_Event_Slot _info)
	{
		Info = _info;

		string labelName = string.Empty;
		// Money and items use the item atlas and table, heroes use the hero ones, and equipment
		// uses the equip table with its own icon field. An unknown type, or an ID missing from its
		// table, hides the sprite and leaves the name empty.
		switch(_info.itemTypeEnum)
		{
		case MailUI.TableType.kMoney:
		{
			itemSprite.atlas = LinkObjects.Instance.ItemAtlas;
			ItemTableData data = Table<ItemTableData>.GetProperty(_info.itemID);
			
			if(data != null)
			{
				itemSprite.spriteName = data.IconID;
				labelName = data.Name;
			}
			else
			{
				itemSprite.enabled = false;
			}
		}
			break;
			
		case MailUI.TableType.kHero:
		{
			itemSprite.atlas = LinkObjects.Instance.HeroAtlas;
			HeroTableData data = Table<HeroTableData>.GetProperty(_info.itemID);

			if(data != null)
			{
				itemSprite.spriteName = data.IconID;
				labelName = data.Name;
			}
			else
			{
				itemSprite.enabled = false;
			}
		}
			break;
			
		case MailUI.TableType.kItem:
		{
			itemSprite.atlas = LinkObjects.Instance.ItemAtlas;
			ItemTableData data = Table<ItemTableData>.GetProperty(_info.itemID);
			
			if(data != null)
			{
				itemSprite.spriteName = data.IconID;
				labelName = data.Name;
			}
			else
			{
				itemSprite.enabled = false;
			}
		}
			break;
			
		case MailUI.TableType.kEquip:
		{
			itemSprite.atlas = LinkObjects.Instance.ItemAtlas;
			EquipItemTableData data = Table<EquipItemTableData>.GetProperty(_info.itemID);
			
			if(data != null)
			{
				itemSprite.spriteName = data.Icon_Name; 
				labelName = data.Name;
			}
			else
			{
				itemSprite.enabled = false;
			}
		}
			break;
			
		default:
		{
			itemSprite.enabled = false;
		}
			break;
		}

		// For example, a count of 3 is formatted together with the name through
		// DailyReward_Reward_Label, while a count of 1 or 0 shows the name alone.
		if(_info.itemCount > 1)
			labelName = string.Format(InGameMessageTable.GetPropertyFromLanguage("DailyReward_Reward_Label"), labelName, _info.itemCount);

		_labelName.text = labelName;
		_label_day.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Attend_Event_Day"), _info.day);

		// Only AttendOK enables the button, with a white sprite; claimed and not-yet-reached days
		// are disabled and tinted gray. Any other state leaves the label and button as the prefab
		// set them.
		switch(_info.attendType)
		{
		case Attend_State_Type.AttendOK:
		{
			_label_btn.text = InGameMessageTable.GetPropertyFromLanguage("Attend_Event_Attend");
			buttonObj.isEnabled = true;
			buttonObj.GetComponent<UISprite>().color = Color.white;
		}
			break;
			
		case Attend_State_Type.GetAttend:
		{
			_label_btn.text = InGameMessageTable.GetPropertyFromLanguage("Attend_Event_GetAttend");
			buttonObj.isEnabled = false;
			buttonObj.GetComponent<UISprite>().color = Color.gray;
		}
			break;
			
		case Attend_State_Type.NotAttend:
		{
			_label_btn.text = InGameMessageTable.GetPropertyFromLanguage("Attend_Event_Attend");
			buttonObj.isEnabled = false;
			buttonObj.GetComponent<UISprite>().color = Color.gray;
		}
			break;
		}
	}

	public	void	OnClickAttend()
	{
		// Clicks on days that cannot be claimed are ignored, and the popup's isWaiting guard
		// blocks repeated sends.
		if(Info.attendType == Attend_State_Type.AttendOK)
			AttendEventPopupUI.Instance.C2S_Send_Attend_Event_Item_Get(Info.day);
	}

}
