/*
 * Singleton popup for the bonus item from TownBattleManager's last town battle end result. Awake
 * registers the instance and hides the object. Show fills the tip, the item name and the icon from
 * the item table, then reveals the popup. The next click opens the battle result screen and hides
 * the popup.
 */
using UnityEngine;

public class TownBattleBonusItemUI : MonoBehaviour {
    static public TownBattleBonusItemUI Instance;

    public GameObject _uiObj;
    public UILabel _staticLabel_Tip;
    public UISprite _itemIcon;
    public UILabel _itemName;

    void Awake()
    {
        // Instance is set before hiding, so Show can be reached while the object is inactive.
        Instance = this;
        gameObject.SetActive(false);
    }

	// Use this for initialization
	void Start () {
        // Awake leaves the object hidden, so Start first runs when Show activates it, and it then
        // turns the inner UI object on.
        _uiObj.SetActive(true);
	}
	
	// Update is called once per frame
    void Update()
    {
    }
    public void Show()
    {
        _staticLabel_Tip.text = InGameMessageTable.GetPropertyFromLanguage("TownBattleBonusItemUI.Tip");

        ItemTableData itme_table = Table<ItemTableData>.GetProperty(TownBattleManager.Instance._townBattleEnd.bonus_item_id);
        int bonus_item_count = TownBattleManager.Instance._townBattleEnd.bonus_item_count;
        // A count of zero or less shows the bare item name. A positive count is formatted with
        // group separators, e.g. 1500 becomes 1,500 in a culture that groups with commas.
        if (bonus_item_count > 0)
        {
            _itemName.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("TownBattleBonusItemUI.GetItemCount"), itme_table.Name , bonus_item_count.ToString("#,##0"));
        }
        else
        {
            _itemName.text = itme_table.Name;
        }
        
        _itemIcon.spriteName = itme_table.IconID;
        gameObject.SetActive(true);
    }

    void OnNextClick()
    {
        TownBattleResultUI.Instance.ShowTownBattleResult();
        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
