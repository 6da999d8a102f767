/*
 * Shows an item's icon, name and grade stars, and turns its view object on and off.
 */
using UnityEngine;


public class CommonInfoItemCard : MonoBehaviour 
{
	public GameObject _itemView = null;

	public UISprite _imgItem = null;
	public UILabel _lblItemName = null;
	public UISprite[] _spriteGrades = null;
	public UITable _tableGrade = null;

	#region MonoBehaviour_func

	public void Show()
	{
		if(_itemView != null && !_itemView.activeSelf)
			_itemView.SetActive(true);

	}

	public void Hide()
	{
		if(_itemView != null && _itemView.activeSelf)
			_itemView.SetActive(false);

	}

	/// <summary>
	/// 아이템 정보
	/// </summary>
	/// <param name="itemData">Item data.</param>
	public void Setup(ItemTableData itemData)
	{
		// A null item leaves the card as it was, and an empty icon id or name keeps the previous
		// sprite or text.
		if(itemData != null)
		{
			// 아이템 이미지
			if(_imgItem != null &&
			   !string.IsNullOrEmpty(itemData.IconID))
			{
				_imgItem.spriteName = itemData.IconID;
			}

			// 아이템 이름
			if(_lblItemName != null &&
			   !string.IsNullOrEmpty(itemData.Name))
			{
				_lblItemName.text = itemData.Name;
			}

			// 등급
			for(int i = 0; i < _spriteGrades.Length; i ++ )
			{
				if(_spriteGrades[i] != null)
				{
					// Shows the first Grade stars: with Grade 3 and five sprites, indices 0 to 2
					// are shown and 3 and 4 are hidden.
					if(i < itemData.Grade)
					{
						_spriteGrades[i].gameObject.SetActive(true);
					}
					else
					{
						_spriteGrades[i].gameObject.SetActive(false);
					}
				}
			}
			// Asks the table to lay out the visible stars again on its next update.
			_tableGrade.repositionNow = true;
		}
	}

	#endregion

}
