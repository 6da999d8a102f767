/*
 * Keeps a stack of management screens. Start registers the screens assigned in the inspector in a
 * dictionary keyed by type, calling AwakeUI once for each, and then hides the root. AddManageUI
 * pushes a type and shows it, hiding the screen below only when the new one is on the NGUI layer,
 * so popups and message boxes draw over it. CloseManageUI pops the top screen and, for NGUI
 * screens, shows the one beneath again. When the stack empties, the root hides and the one-shot
 * exit callback fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagementUI : MonoBehaviour {
	public enum ManageType {
		kUnknown = 0,
		kHeroManageUI,
		kEquipEnchantUI,
		kFormationManageUI,
		kHeroEnchantUI,
		kHeroMixUI,
		kEquipOptionUI,
		kHeroEvolutionUI,
		kHeroTranscendenceUI,      
    }

	public enum LayerType {
		kUnknown = 0,
		kNGUI,
		kPopup,
		kMessageBox,
	}

	public delegate void AfterExitManagementDelegate();

	public ManagementBase[] _manageUIs;
    public static AfterExitManagementDelegate AfterExitManagementDel
    {
        get { return _afterExitManagementDel; }
        set { _afterExitManagementDel = value; }
    }

	/// <summary>
	/// The last list entry is the top of the stack.
	/// </summary>
	public ManageType CurrentManageType {
		get {
			if (_manageUIList.Count > 0) {
				return _manageUIList [_manageUIList.Count - 1];
			}
			return ManageType.kUnknown;
		}
	}

	public LayerType CurrentLayerType {
		get {
			if (CurrentManageUI != null) {
				return CurrentManageUI.LayerType;
			}
			return LayerType.kUnknown;
		}
	}

	public ManagementBase CurrentManageUI {
		get {
			if (CurrentManageType != ManageType.kUnknown) {
				// AddManageUI pushes only types found in the dictionary, so this lookup always
				// finds an entry.
				return _manageUIDic [CurrentManageType];
			}
			return null;
		}
	}

	private Dictionary<ManageType , ManagementBase> _manageUIDic = new Dictionary<ManageType, ManagementBase>();
	private List<ManageType> _manageUIList = new List<ManageType>();
	protected static AfterExitManagementDelegate _afterExitManagementDel=null;

	public bool IsContainsManageUI(ManageType manageUI) {
		if (manageUI != ManageType.kUnknown) return _manageUIList.Contains(manageUI);
		return false;
	}

	public LayerType GetLayerType(ManageType manageType) {
		if (_manageUIDic.ContainsKey(manageType)) {
			return _manageUIDic [manageType].LayerType;		
		}
		return LayerType.kUnknown;
	}

	/// <summary>
	/// A duplicate destroys its own GameObject and leaves the first instance in place.
	/// </summary>
	private void Awake () {
		if (Instance) {
			GameObject.Destroy(this.gameObject);
			return;
		}
		
		Instance = this;
	}

	void Start () {
		RegisterManageUI();
		Hide();
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public static ManagementUI	Instance;        

	private void RegisterManageUI()
	{
		if (_manageUIs != null && _manageUIs.Length > 0)
		{
			for (int i = 0; i < _manageUIs.Length; i++)
			{
				// Null slots, kUnknown types and repeated types are skipped; the first screen of a
				// given type wins.
				if (_manageUIs [i] != null 
				    && _manageUIs[i].ManageType != ManageType.kUnknown && !_manageUIDic.ContainsKey(_manageUIs [i].ManageType)) {
					_manageUIDic.Add (_manageUIs[i].ManageType , _manageUIs[i]);
					_manageUIs [i].AwakeUI ();
				}
			}
		}
	}

	public void AddManageUI(ManageType manageType) {
		// A type already on the stack is ignored, so each screen appears at most once.
		if (manageType != ManageType.kUnknown && _manageUIDic.ContainsKey(manageType) && (!_manageUIList.Contains(manageType))) {
			if (CurrentManageUI != null && GetLayerType (manageType) == LayerType.kNGUI) {
				CurrentManageUI.Hide ();	
			}

			_manageUIList.Add (manageType);

			if (CurrentManageUI != null) {
				Show();
				CurrentManageUI.Show ();
				
				if (CurrentManageUI.TopInfoData != TopInfoUI.TopInfoUIState.kUnknown) {
					TopInfoUI.Instance.ChangeState(CurrentManageUI.TopInfoData);
					TopInfoUI.Instance.Show();
				}
			}
		}
	}

	public void CloseManageUI() {
		if (CurrentManageType != ManageType.kUnknown) {
			if (CurrentLayerType == LayerType.kNGUI) {
				// The hero screen pops only from its menu or simple-info view; any other display
				// returns to the hero menu and leaves the stack unchanged.
				if( _manageUIList[_manageUIList.Count-1]==ManageType.kHeroManageUI)
				{
					if(HeroManageUI.Instance.HeroCriteria.DisplayType!=HeroDisplayTypeEnum.kHeroSimpleInfo 
					   && HeroManageUI.Instance.HeroCriteria.DisplayType!=HeroDisplayTypeEnum.kHeroMenu)
					{
						HeroManageUI.Instance.OnClickOpenHeroMenu();
						return;
					}
				}


				CurrentManageUI.Hide ();
				_manageUIList.RemoveAt (_manageUIList.Count - 1);
				if (CurrentManageType != ManageType.kUnknown) {
					CurrentManageUI.Show ();

					if (CurrentManageUI.TopInfoData != TopInfoUI.TopInfoUIState.kUnknown) {
						TopInfoUI.Instance.ChangeState(CurrentManageUI.TopInfoData);
						TopInfoUI.Instance.Show();
					}
				}
			} else if (CurrentLayerType == LayerType.kPopup || CurrentLayerType == LayerType.kMessageBox) {
				CurrentManageUI.Hide ();
				_manageUIList.RemoveAt (_manageUIList.Count - 1);
			}           
		}

		// This runs even when nothing was popped, so a call on an empty stack still hides the root
		// and fires the callback.
		if (_manageUIList.Count == 0)
        {
			Hide ();

            if( _afterExitManagementDel!=null)
            {
                _afterExitManagementDel();
            }
            // Cleared after firing, so each registration runs at most once.
            _afterExitManagementDel =null;
		}
	}
}
