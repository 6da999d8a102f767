/*
 * An item card whose click opens the equipment info popup instead.
 */
using UnityEngine;


public class ManageHeroEquipCard : ManageItemCard {

	public override void OnClickCard ()
	{
		if(ManagementPopupUI.Instance)
		{
			ManagementPopupUI.Instance.ShowEquipInfo(_uid);
		}
	}
}
