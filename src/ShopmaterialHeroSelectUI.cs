/*
 * Keeps a single instance, with a later copy destroying its own GameObject in Awake, and SetData
 * shows the row's priceItemCount as its price.
 */
using UnityEngine;

public class ShopmaterialHeroSelectUI : MonoBehaviour
{
	public static ShopmaterialHeroSelectUI Instance;

	public UILabel _labelPrice;

	private void Awake()
	{
		if ((bool)Instance)
		{
			Object.Destroy(base.gameObject);
		}
		else
		{
			Instance = this;
		}
	}

	public void SetData(StoreTableData data)
	{
		if (_labelPrice != null)
		{
			_labelPrice.text = data.priceItemCount.ToString();
		}
	}
}
