/*
 * Shows the result of a hero evolution by placing a shared sub-popup under a root object and
 * filling it for the evolved hero and its new skill. Setup shows the popup, creates the sub-popup
 * once and passes it the data. OnClickClose hides the popups and, only on the evolution screen,
 * returns to that screen's top info.
 */
using UnityEngine;

public class HeroEvolutionPopupUI : MonoBehaviour 
{
	HeroMixPopupSub _resultPopup = null;
	
	public GameObject _resultPopupRoot;
	public GameObject _subPopupPrefab;
	
	public UILabel _txtBtnConfirm;
	
	bool _isFirstShow = true;
	
	void Start()
	{
		
	}
	
	public void Show()
	{
		if(_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}
		
		this.gameObject.SetActive(true);
		
	}
	
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	private void Localization()
	{
		_txtBtnConfirm.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupSub_txtBtnConfirm");
	}
	
	/// <summary>
	/// A uid of zero or less does nothing. The sub-popup is created on the first call and reused
	/// after that.
	/// </summary>
	public void Setup(int uid ,int newSkillID)
	{
		if(uid > 0)
		{
			Show();
			
			if(_resultPopup == null && _resultPopupRoot != null && _subPopupPrefab != null)
			{
				GameObject newObj = NGUITools.AddChild(_resultPopupRoot, _subPopupPrefab);
				_resultPopup = newObj.GetComponent<HeroMixPopupSub>();
				
			}
			
			if(_resultPopup != null)
			{
				_resultPopup.SetupEvolution(uid, newSkillID);
			}	
		}
	}
	
	/// <summary>
	/// The return step runs only when the management screen is on the evolution type and
	/// HeroEvolutionUI.Instance exists.
	/// </summary>
	public void OnClickClose()
	{
		if (ManagementPopupUI.Instance)
		{
			ManagementPopupUI.Instance.HideAll();
		}
		
		if (ManagementUI.Instance)
		{
			if (ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroEvolutionUI)
			{
				if (HeroEvolutionUI.Instance) 
					HeroEvolutionUI.Instance.TopInfoBack();
			}
		}	
	}
}
