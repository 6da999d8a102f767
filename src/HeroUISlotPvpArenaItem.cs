/*
 * Toggles one of three purchasable arena buffs and shows its price. Setup sets the coin icon,
 * reads the buff's global-table row by fixed name, prints its Note with thousands separators,
 * clears the selection and records the state. OnClickItem flips IsActive and the highlight
 * together.
 */
using UnityEngine;

public class HeroUISlotPvpArenaItem : MonoBehaviour {
	public enum LocalState {
		Unknown = 0,
		kBuffAttack,
		kBuffDefense,
		kBuffHP
	}
	
	LocalState 	_state;
	bool		_active;
	
	public UISprite	_selectImage;

	public UISprite _priceImage;
	public UILabel	_priceLabel;
	
	public LocalState State {
		get { return _state; }
	}
	
	public bool IsActive {
		get { return _active; }
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void Setup(LocalState state) {
		// Unknown leaves state, selection, icon and price unchanged.
		if (state != LocalState.Unknown) {
			_active = false;
			_selectImage.gameObject.SetActive(false);
			
			switch(state) {
			case LocalState.kBuffAttack: {
				_priceImage.spriteName = "icon_lobby_coin";
				
				GlobalTableData globalData = Table<GlobalTableData>.TableList.Find(x => x.Name == "PvpArenaAttackGoldCount");
				// A missing row or a non-positive Note keeps the old price text, but the coin icon
				// and state are still updated.
				if (globalData != null && 0 < globalData.Note) {
					_priceLabel.text = globalData.Note.ToString("N0");
				}
			} break;
				
			case LocalState.kBuffDefense: {
				_priceImage.spriteName = "icon_lobby_coin";
				
				GlobalTableData globalData = Table<GlobalTableData>.TableList.Find(x => x.Name == "PvpArenaDefenseGoldCount");
				if (globalData != null && 0 < globalData.Note) {
					_priceLabel.text = globalData.Note.ToString("N0");
				}
			} break;

			case LocalState.kBuffHP: {
				_priceImage.spriteName = "icon_lobby_coin";
				
				GlobalTableData globalData = Table<GlobalTableData>.TableList.Find(x => x.Name == "PvpArenaHPGoldCount");
				if (globalData != null && 0 < globalData.Note) {
					_priceLabel.text = globalData.Note.ToString("N0");
				}
			} break;
				
			default:
				return;
			}
			
			_state = state;
		}
	}

	public void OnClickItem() {
		// Each click flips the flag, so two clicks restore the unselected look.
		if (_active == false) {
			_active = true;
			_selectImage.gameObject.SetActive(true);
		} else {
			_active = false;
			_selectImage.gameObject.SetActive(false);
		}
	}
}
