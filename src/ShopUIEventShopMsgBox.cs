/*
 * Purchase confirmation box for an event shop product. Start localizes the title, comment and buy
 * labels. Setup stores the product ID, then either fills and shows the box or hides it.
 * OnClickPurchase hides the box before asking ShopUI to send the purchase.
 */
using UnityEngine;

public class ShopUIEventShopMsgBox : MonoBehaviour
{
	public UILabel _txtTitle;
	public UILabel _txtComment;
	public UILabel _txtBuy;
	public UILabel _lblExplain;
	public UILabel _lblPrice;
	public UISprite _imgProduct;
	public UISprite _imgPriceType;

	private int _id = 0;

	private void Start()
	{
        Localization();
	}

    /// <summary>
    /// A label keeps its existing text when its message key returns null or empty.
    /// </summary>
    private void Localization()
    {
        string text = string.Empty;

        text = InGameMessageTable.GetPropertyFromLanguage("ShopUIEventShopMsgBox_Title");
        if (!string.IsNullOrEmpty(text) && _txtTitle != null)
        {
            _txtTitle.text = text;
        }

        text = InGameMessageTable.GetPropertyFromLanguage("ShopUIEventShopMsgBox_Comment");
        if (!string.IsNullOrEmpty(text) && _txtComment != null)
        {
            _txtComment.text = text;
        }

        text = InGameMessageTable.GetPropertyFromLanguage("ShopUIEventShopMsgBox_Buy");
        if (!string.IsNullOrEmpty(text) && _txtBuy != null)
        {
            _txtBuy.text = text;
        }
    }

	public void Setup(int id)
	{
		// The ID is stored before any check, so it changes even when the box ends up hidden.
		_id = id;

		if (ShopUI.Instance != null)
		{
			EventStoreTableData data = null;
			if (data != null)
			{
				Show();

				if (_lblExplain != null)
				{
					_lblExplain.text = data.ToolTip;
				}

				if (_imgProduct != null)
				{
					_imgProduct.spriteName = data.SellItemIcon;
				}

				if (_imgPriceType != null)
				{
					_imgPriceType.spriteName = data.PriceItemIcon;
				}

				if (_lblPrice != null)
				{
					_lblPrice.text = data.priceItemCount.ToString("N0");
				}

				return;
			}
		}

		Hide();
	}

	/// <summary>
	/// Hide runs first, so both this box and the shared message box are closed before the purchase
	/// request goes out.
	/// </summary>
	public void OnClickPurchase()
	{
		Hide();
		ShopUI.Instance.Send_ShopUI_Purchase();
	}

	public void Show()
	{
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// The shared MessageBoxUI is closed together with this box, and that step is skipped when it
	/// has no instance.
	/// </summary>
	public void Hide()
	{
		this.gameObject.SetActive(false);

		if (MessageBoxUI.Instance != null)
		{
			MessageBoxUI.Instance.OnCloseButtonClick();
		}
	}
}
