/*
 * Holds the references for an item-making dialog: material counts and gauges, the item's icon,
 * options and grade stars, success and fail panels, and their labels. Awake registers the first
 * instance and hides it, Start activates the Dlg child, and Localization fills static labels from
 * InGameMessageTable. Hide deactivates the dialog and returns TopInfoUI to the town-object state
 * when it is in the make-item state.
 */
using UnityEngine;

public class MakeItemDlgUI : MonoBehaviour 
{
	public static MakeItemDlgUI Instance;
	
	
	public GameObject Dlg;
	public UILabel _label_Title;
	public UILabel _label_lowMakeLevel;
	public UIButton _makeOkButton;
	public UIButton _makeCancelButton;
	public UILabel[] _materialCount;
    public UISprite[] _materialCountImgs;
    public UITable _materialTable;

	public UISprite _sprite_ItemIcon;
    public UISprite _sprite_ElementBackIcon;
    
	public UILabel _label_ItemName;
	public UILabel[] _label_ItemOptionName;
	public UILabel[] _label_ItemOptionValue;
	
	public UILabel _label_MakeItemRate;
	public UILabel _label_MakeItemExp;
	public UISprite _filledSprite_Rate;
	
	MakeItemTableData _data;
	
	public UISprite[] _saveMaterialGuage;
	public UILabel[] _label_SaveMaterialCount;
	public GameObject _gradeObj;
	public UISprite[] _itemGradeStars;

	public UILabel _label_ItemTooltip;
	
	public Animation _effectAnimation;
	public GameObject _makeEffectObj;
	
	public GameObject _dlgObj;
    
    bool _isFirstShow = true;
    
    public UILabel _txtKeepMaterial;
    public UILabel _txtMakeMaterial;
    public UILabel _txtMakeRate;
    public UILabel _txtBtnCancle;
    public UILabel _txtBtnMakeItem;
    public UILabel _itemTooltip;
    public UILabel _makeItemTooltip;

	public GameObject _makeEffectMateriel;

    public GameObject _successObj;
    public GameObject _failObj;
    public Animation _successAnimation;
    public GameObject _successOKButton;
    public GameObject _successInventoryButton;
    public UILabel _staticLabel_successOK;
    public UILabel _staticLabel_successInventory;
    public UILabel _staticLabel_failOK;
    
    public UISprite _itemIcon;
    public UILabel _itemName;
    
    public GameObject _eventObj;
    public UILabel _eventRateLabel;
    
    public GameObject[] _materialEffects;
    public UISprite[] _materialEffectIcons;
	
	public GameObject _btnSetItem;
	public GameObject _positionSetItem;
	
	public GameObject _objMakeItemVolume;
	public UILabel _label_MakeItemVolume;
	
	public UILabel _label_EffItemVolume;
    
	void Awake()
	{
		// Only the first instance registers and hides itself; a later duplicate keeps its own
		// active state and leaves Instance pointing at the first.
		if(Instance == null)
        {
			Instance = this;
            Hide();
        }
	}
	void Start()
	{
		// Start runs on the first activation, after Awake has hidden the object, so Dlg is
		// switched on only when the dialog is first opened.
		Dlg.SetActive(true);
        _isFirstShow = true;
	}
    
    void Localization()
    {
        
        {
            string text2 = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_ReserveMaterial");
			// Each guarded label keeps its prefab text when the label is missing or the lookup
			// returns nothing.
			if (_txtKeepMaterial != null && string.IsNullOrEmpty(text2) == false)
            {
				_txtKeepMaterial.text = text2;
            }
        }
        
        {
            string text2 = InGameMessageTable.GetPropertyFromLanguage("_txtMakeItemDlgMaterial");
			if (_txtMakeMaterial != null && string.IsNullOrEmpty(text2) == false)
            {
				_txtMakeMaterial.text = text2;
            }
        }
        
        {
            string text2 = InGameMessageTable.GetPropertyFromLanguage("_txtMakeItemDlgRate");
			if (_txtMakeRate != null && string.IsNullOrEmpty(text2) == false)
            {
				_txtMakeRate.text = text2;
            }
        }
        
        {
            string text2 = InGameMessageTable.GetPropertyFromLanguage("Cancel");
			if (_txtBtnCancle != null && string.IsNullOrEmpty(text2) == false)
            {
				_txtBtnCancle.text = text2;
            }
        }
        
        {
            string text2 = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_Make");
			if (_txtBtnMakeItem != null && string.IsNullOrEmpty(text2) == false)
            {
				_txtBtnMakeItem.text = text2;
            }
        }
        // The three result-panel labels are assigned without null checks, so these fields must be
        // set in the prefab.
        _staticLabel_successOK.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
        _staticLabel_successInventory.text = InGameMessageTable.GetPropertyFromLanguage("HeroUIEquipTopinfo");
        _staticLabel_failOK.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
    }
    
	public void Hide()
	{   
        // TopInfoUI is switched back only when it is in the make-item state; any other window's
        // state is left alone.
        if(TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kMakeItemDlg)
        {
            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kTownObjectInfo);
        }
		
		gameObject.SetActive(false);
	}
	
	public void OnMakeItemOKClick()
	{
	}
	
	public void Recv_S2C_MakeItem(CPacket packet)
	{
	}
}
