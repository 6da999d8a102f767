/*
 * Fills up to two slot cards from a pair of table rows, hides any card whose row is null or has an
 * ID of 0 or below, and adds shown cards to the panel's free-alarm list.
 */
using UnityEngine;

public class ShopNormalGacha : MonoBehaviour
{
	public ShopGachaSlot[]			slotInfo;

	public void Init(GachaInfoTableData[] _gachaData)
	{
		for(int i = 0;i < _gachaData.Length;i++)
		{
			if(_gachaData[i] != null && _gachaData[i].ID > 0)
			{
				slotInfo[i].gameObject.SetActive(true);
				slotInfo[i].Init(_gachaData[i]);
				ShopGachaPanelUI.Instance._listShopNoramlGachaSlot.Add(slotInfo[i]);
			}
			else
			{
				slotInfo[i].gameObject.SetActive(false);
			}
		}
	}
}
