/*
 * Fills a region/language option slot's icon and label from CountryTableData for COUNTRY_ID,
 * showing either the country name or the language. When checked, it writes COUNTRY_ID into
 * GameOptionsUI and unchecks every other selected toggle in SELECT_TOGGLE, which keeps the choice
 * exclusive.
 */
using UnityEngine;

public class GameOptionSlotRegion : MonoBehaviour
{
    public int COUNTRY_ID { get; set; }

    public UISprite _imgRegion;
    public UILabel _lblRegion;

    public UIToggle _toggleSlot;

    public void CountrySetting()
    {
        CountryTableData country_data = Table<CountryTableData>.GetProperty(COUNTRY_ID);
        _imgRegion.spriteName = country_data.CountryIcon;
        _lblRegion.text = country_data.Name;
    }
    public void LanguageSetting()
    {
        CountryTableData country_data = Table<CountryTableData>.GetProperty(COUNTRY_ID);
        _imgRegion.spriteName = country_data.CountryIcon;
        _lblRegion.text = country_data.Language;
    }

    public void OnClickedSlot()
    {
        // Uncheck events are ignored, including those caused by the loop below on other slots.
        if (!_toggleSlot.value)
            return;

        GameOptionsUI _gameOptionsUI = GameOptionsUI.Instance;
        _gameOptionsUI.COUNTRY_ID = COUNTRY_ID;

        for (int i = 0; i < _gameOptionsUI.SELECT_TOGGLE.Count; i++)
        {
            if ((_gameOptionsUI.SELECT_TOGGLE[i].value))
            {
                if (_gameOptionsUI.SELECT_TOGGLE[i] != _toggleSlot)
                {
                    _gameOptionsUI.SELECT_TOGGLE[i].value = false;
                }
            }
        }
    }
}
