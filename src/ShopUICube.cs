/*
 * Shows a StoreTableData row's price count and name in two optional labels; Show fills them, then
 * activates the object.
 */
using UnityEngine;

public class ShopUICube : MonoBehaviour
{
	public UILabel _label_Price;
	public UILabel _label_Title;

	public void Show(StoreTableData data)
	{
		SetData(data);
		this.gameObject.SetActive(true);
	}

	public void SetData(StoreTableData data)
	{
		if (_label_Price != null)
		{
			_label_Price.text = data.priceItemCount.ToString();
		}

		if (_label_Title != null)
		{
			_label_Title.text = data.Name.ToString();
		}
	}
}
