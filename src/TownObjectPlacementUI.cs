/*
 * Lets the player choose a town building with toggles and move it among five positions, with the
 * actual moves and effects carried out by `CastleLobbyUI`. `Show` records each object's uid and
 * place index and fills the per-type name and stored-amount labels. Save sends the new layout
 * through `CastleLobbyUI` and hides the panel. Cancel, or Escape outside a tutorial, requests
 * fresh town data and returns to the lobby.
 */
using UnityEngine;
using System.Collections.Generic;


public class TownObjectPlacementUI : MonoBehaviour  {
	public static TownObjectPlacementUI	Instance;

	public GameObject					_uiObj = null;//basic UI object.

	public UIToggle[]					_toggle;

	public GameObject					_placementArrowObj;

	public UISprite[]					_arrows;
	
	private int							_selectedIdx;
	
	private bool 						_isFirstShow = true;
	
	/// <summary>
	/// Snapshot of uid to place index taken on each `Show`. `Add` throws if two town objects share
	/// a uid.
	/// </summary>
	private Dictionary<int, int>		_svaePlacement				= new Dictionary<int, int>();


	public UILabel						_txtExplain;
	public UILabel						_txtBtnCancle;
	public UILabel						_txtBtnOk;
	public UILabel[]					_txtMaterials;
	public UILabel[]					_txtMaterialsOn;
	public UILabel[]					_materiels;

	void Awake () {
		Instance = this;
		gameObject.SetActive(false);
	}
	
	void Start () {
		_uiObj.SetActive(true);
	}
	
	private void Localization()
	{
		string text	= InGameMessageTable.GetPropertyFromLanguage("TxtTownObjPlacementExplain");
		// Each label is written only when both the label and its text exist.
		if(_txtExplain != null && !string.IsNullOrEmpty(text))		{
			_txtExplain.text	= text;
		}
		text	= InGameMessageTable.GetPropertyFromLanguage("Cancel");
		if(_txtBtnCancle != null && !string.IsNullOrEmpty(text))
		{
			_txtBtnCancle.text	= text;
		}
		text	= InGameMessageTable.GetPropertyFromLanguage("StaticLabel_MaxGrade");
		if(_txtBtnOk != null && !string.IsNullOrEmpty(text))
		{
			_txtBtnOk.text	= text;
		}
	}
	
	public void OnToggleClick()
	{
		_selectedIdx	= GetToggleIdx();
		
		// With no toggle on, `GetToggleIdx` returns -1 and no arrow or effect is shown.
		if(_selectedIdx != -1)
		{
			_placementArrowObj.SetActive(true);
			CastleLobbyUI.Instance.UpdatePlacementEffect(_selectedIdx);
		}		
	}
	
	public void SetArrowColor(int idx)
	{
		for(int i=0; i<_arrows.Length; i++)
		{
			_arrows[i].enabled	= true;
		}
		
		// Every arrow is enabled, then the one at `idx` is disabled.
		_arrows[idx].enabled	= false;		
	}

	void OnEnable( )
	{
	}



	#region Custom Functions

	public void Show()
	{
		if(_isFirstShow)
		{
			Localization();
			
			_isFirstShow = false;
		}

		gameObject.SetActive(true);

		_svaePlacement.Clear();
		
		for(int i = 0; i < TownInfo.Instance.TownInfoData.town_objects.Length; i ++)
		{
			_svaePlacement.Add(TownInfo.Instance.TownInfoData.town_objects[i].uid, 
			                   TownInfo.Instance.TownInfoData.town_objects[i].town_place_index);
		}


		// Label arrays are indexed by the type value minus one, matching the cost rows in the info
		// panel.
		for(int i=(int)TownObjectTypeEnum.kTree; i<=(int)TownObjectTypeEnum.kForge; i++)
		{
			TownObjectInfo info	= TownInfo.Instance.GetTownObjectFromType((TownObjectTypeEnum)i);
			_txtMaterials[i-1].text	= info.tableData.Name;
			_txtMaterialsOn[i-1].text	= info.tableData.Name;
			_materiels[i-1].text	= info.save_point.ToString("#,##0");
		}

		OnToggleClick();
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
		
		CastleLobbyUI.Instance.Show();		
		
		CastleLobbyUI.Instance.DestroyTownObject();

		TownInfo.Instance.Send_C2S_Town_Object_Update();

		TopInfoUI.Instance.Show();
	}
	
	public void OnCancelButtonClick()
	{
		TownInfo.Instance.Send_C2S_TownInfo();
		
		Hide();
	}

	private int GetToggleIdx()
	{
		for(int i=0; i<_toggle.Length; i++)
		{
			if(_toggle[i].value)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	public void ChangePosition(int idx)
	{
		// The toggle index is passed plus one as the building selector, together with the target
		// position 0 to 4.
		CastleLobbyUI.Instance.ChangeTownObjectPlacement(_selectedIdx+1, idx);
		CastleLobbyUI.Instance.UpdatePlacementEffect(_selectedIdx);
	}
	
	public void OnClickPosition0()
	{
		ChangePosition(0);
	}
	
	public void OnClickPosition1()
	{
		ChangePosition(1);
	}
	
	public void OnClickPosition2()
	{
		ChangePosition(2);
	}
	
	public void OnClickPosition3()
	{
		ChangePosition(3);
	}
	
	public void OnClickPosition4()
	{
		ChangePosition(4);
	}
	
	public void OnSaveButtonClick()
	{
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCastleLobby);

		CastleLobbyUI.Instance.SendSaveTownPlacement();

		TopInfoUI.Instance.Show();

		gameObject.SetActive(false);
	}

	#endregion
	
	void Update()
	{
		if( Input.GetKeyUp( KeyCode.Escape ) == true )
		{
			// Escape cancels only when no tutorial panel is active.
			if(TutorialUI.Instance == null || TutorialUI.Instance.gameObject.activeSelf == false)
			{
				OnCancelButtonClick();
			}
		}
	}
}
