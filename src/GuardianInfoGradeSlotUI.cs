/*
 * Shows one grade of a guardian in GuardianInfoUI's grade row. SetInfo hides the slot when no
 * table row exists for the id, and a click reports the slot's table id back to GuardianInfoUI.
 */
using UnityEngine;

public class GuardianInfoGradeSlotUI : MonoBehaviour 
{
	public UISprite _sprite_Icon;
	public UITable _table_Grade;
	public UISprite[] _sprite_Stars;
	public UISprite _selectedBorder; 
	public UISprite _blackPanel; 
	
	public int _tableID;

	public void SetInfo(int guardianTableID)
	{
		_tableID = guardianTableID;
		
		GuardianTableData data = Table<GuardianTableData>.GetProperty(guardianTableID);
		if (data != null) 
		{
			gameObject.SetActive(true);
			_sprite_Icon.spriteName = data.IconID;

			for (int i = 0 ; i <  _sprite_Stars.Length ; ++i)
			{
				// One star per grade point: with Grade 3, stars 0 to 2 show and the rest are
				// hidden.
				_sprite_Stars[i].gameObject.SetActive(i < data.Grade);
			}
	
			_table_Grade.Reposition();
			_selectedBorder.gameObject.SetActive (false);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	public void SetSelected(bool flag)
	{
		_selectedBorder.gameObject.SetActive (flag);
	}

	public void SetBlackPanel(bool flag)
	{
        // The panel is shown when flag is false, so only the slot passed true stays uncovered.
        _blackPanel.gameObject.SetActive(!flag);
	}
	
	public void OnSlotClick()
	{
		GuardianInfoUI.Instance.OnClickGuardianGradeSlot (_tableID);
	}
}
