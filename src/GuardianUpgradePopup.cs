/*
 * Shared confirmation panel for guardian level-ups and upgrades. GuardianUI opens it with
 * ShowLevelUp or ShowUpgrade, which set _upType, and OkButtonClick sends the matching request back
 * through GuardianUI. IsConnect blocks a second level-up request while one is pending; it is
 * cleared by Hide, by the end of the level-up effect, or by GuardianUI's reply handlers on
 * failure.
 */
using UnityEngine;
using System.Collections;

public class GuardianUpgradePopup : MonoBehaviour {
	public static GuardianUpgradePopup Instance;
	
	public GameObject _uiObj;
	/// <summary>
	/// Set by the show methods and cleared by Hide.
	/// </summary>
	public bool IsShow;
	/// <summary>
	/// True while a level-up request is pending.
	/// </summary>
	public bool IsConnect;
	
	public UpType _upType;
	
	public UILabel _label_info;
	public UILabel _Txt_now_condition;
	public UILabel _label_now_condition;
	public UILabel _Txt_next_condition;
	public UILabel _label_next_condition;
	public UILabel _label_need_cost;
	
	public UISprite _need_icon;
	
	public GameObject _nowStarObj;
	public GameObject _nextStarObj;

	public UILabel _label_okButton;
	public UILabel _label_cancelButton;

	public GameObject _levelUp_Effect;

	public enum UpType : int
	{
		LevelUp = 0,
		Upgrade = 1,
	}
	
	/// <summary>
	/// Level row of the current level, read for its cost and cost item.
	/// </summary>
	GuardianLevelTableData level_data;
	int _cost;
	int gemCount;
	
	void Awake ()
	{
		Instance = this;
		gameObject.SetActive(false);
		IsShow = false;
	}

	void Start ()
	{
		// Start runs the first time the object is enabled, so _uiObj is turned on at first show.
		_uiObj.SetActive(true);
	}
	
	public void Hide()
	{
		// Closing also drops any pending request flag and stops showing the effect.
		IsConnect = false;
		_levelUp_Effect.SetActive(false);
		gameObject.SetActive(false);
		IsShow = false;
	}
	
	public void LevelUpShowEffect(bool MaxLevel)
	{
		_levelUp_Effect.SetActive (false);
		// Stopping by name first restarts the 1.5 second timer on a quick second level-up;
		// starting by name is what lets StopCoroutine find it.
		StopCoroutine ("Showlevelup");
		StartCoroutine ("Showlevelup", MaxLevel);
	}

	IEnumerator Showlevelup(bool MaxLevel)
	{
		_levelUp_Effect.SetActive (true);
		yield return new WaitForSeconds(1.5f);
		// Another level-up can be sent only after the effect ends.
		IsConnect = false;
		_levelUp_Effect.SetActive (false);

		// At the cap no further level-up exists, so the panel closes.
		if (MaxLevel) {
			Hide ();
		}
	}
	
	public void ShowLevelUp(int grade, int level, GuardianTypeEnum type, bool isNext = false)
	{
		IsShow = true;
		gameObject.SetActive(true);
		_upType = UpType.LevelUp;
		_nowStarObj.SetActive (false);
		_nextStarObj.SetActive (false);
		
		if(isNext)
		{
			_label_info.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_Next_Text");
		}
		else
		{
			_label_info.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_Text");
		}
		
		_Txt_now_condition.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_NowLevel");
		_Txt_next_condition.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_NextLevel");
		
		_label_now_condition.text = level.ToString();
		if(level< GuardianUI.Instance.PetMaxLevel)
		{
			_label_next_condition.text = (level+1).ToString();
			level_data = GuardianLevelTable.GetLevelData(level);
			// Cost comes from the current level's row by type and grade index grade-1; a grade 2
			// guardian at level 5 reads the second entry for its type in the level 5 row.
			_cost = level_data.GradeCost[type][grade-1];
			_label_need_cost.text = _cost.ToString();
			
			ItemTableData itemData = Table<ItemTableData>.GetProperty(level_data.CostItemID);
			_need_icon.spriteName = itemData.IconID;
		}
		else
		{
			// At the cap, next level and cost read 0 and the cost icon is left as it was.
			_label_next_condition.text = "0";
			_label_need_cost.text = "0";
		}

		_label_okButton.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_LvUp");
		_label_cancelButton.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgBtnClose");
	}
	
	public void ShowUpgrade(int grade, int cost)
	{
		IsShow = true;
		gameObject.SetActive(true);
		_cost = cost; 
		_upType = UpType.Upgrade;

		_nowStarObj.SetActive (true);
		_nextStarObj.SetActive (true);

		_label_info.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_Upgrade_Text");
		
		_Txt_now_condition.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_Upgrade_NowGrade");
		_Txt_next_condition.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_Upgrade_NextGrade");
		
		_label_now_condition.text = grade.ToString();
		_label_next_condition.text = (grade+1).ToString();
		
		_label_need_cost.text = cost.ToString();
		// Upgrades are paid in gold, shown with the coin sprite.
		_need_icon.spriteName = "coin";

		_label_okButton.text = InGameMessageTable.GetPropertyFromLanguage("Guardian_Upgrade_Upgrade");
		_label_cancelButton.text = InGameMessageTable.GetPropertyFromLanguage("_txtGameOptionMsgBtnClose");
	}

	public void OkButtonClick(){
		switch(_upType)
		{
		case UpType.LevelUp:
			OnClickLevelUp();
			break;
		case UpType.Upgrade:
			OnClickUpgrade();
			break;
		}
	}
	
	public void OnClickLevelUp()
	{
		// Ignores clicks while a request is pending.
		if(IsConnect) return;
		
		IsConnect = true;
		GuardianUI.Instance.Send_C2S_Guardian_LevelUp();
	}
	
	public void OnClickUpgrade()
	{
		// Checks gold locally before sending; on a shortage the message box offers BuyGold.
		if(UserInfo.Instance.UserInfoData.gold < _cost)
		{
			MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Guardian_LevelUp_Need_Cost"), gameObject, "BuyGold", InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Shop"));
			return;
		}

		GuardianUI.Instance.Send_C2S_Guardian_Upgrade();
		// Hides right away, so upgrade results are shown by GuardianUI rather than this panel.
		Hide();
	}
	
	public void BuyGold()
	{
		// Opens the gold shop only if the shop window exists, and closes this panel either way.
		if(ShopUI.Instance != null) ShopUI.Instance.OnClickTopGoldButton();
		Hide();
	}
	
	public void OnCloseClick()
	{
		Hide();
	}
}
