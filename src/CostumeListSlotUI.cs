/*
 * One slot in the costume hero list. It shows a hero's icon and grade and marks heroes the player
 * lacks; a click asks CostumeUI for the costume limit and opens that hero's costume screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CostumeListSlotUI : MonoBehaviour
{
	public UISprite _heroIcon;
	public UISprite _heroUnknown;
	public UILabel _label_Grade;

	HeroTableData _heroData;

	private UIDragCamera _dragCamera;

	public void SetSlot(HeroTableData heroData)
	{
		_heroData = heroData;
		// A null hero hides the slot, but _heroData is still replaced.
		if (heroData == null)
		{
			this.gameObject.SetActive(false);
			return;
		}
		
		this.gameObject.SetActive(true);
		
		_heroIcon.spriteName = heroData.IconID;

		_label_Grade.text = string.Format("x{0}", heroData.Grade);
	}

	public void CheckHaveHero()
	{
		// The unknown mark is cleared at the first owned hero with this table id. With an empty
		// inventory it is left as it was.
		foreach( KeyValuePair<int, HeroInfo> hero in HeroInven.Instance.InfoLists)
		{
			if (HeroInven.Instance.InfoLists[hero.Key].hero_table_id == _heroData.ID)
			{
				_heroUnknown.gameObject.SetActive(false);
				return;
			}
			else
			{
				_heroUnknown.gameObject.SetActive(true);
			}
		}
	}

	public void SetDragCamera(UIDraggableCamera camera)
	{
		_dragCamera = this.gameObject.GetComponent<UIDragCamera>();
		if (camera != null && _dragCamera != null)
		{
			_dragCamera.draggableCamera = camera;
		}
	}

	public void OnClickSlot()
	{
		CostumeUI.Instance.Send_C2S_Costume_Limit(_heroData.ID);
		CostumeUI.Instance.ShowHeroCostumeUI(_heroData);
	}
}
