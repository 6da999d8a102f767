/*
 * Toggles one of four purchasable quest buffs and shows its price. Setup looks up a global-table
 * row by a fixed name for the chosen buff, writes its Note into the price label with thousands
 * separators, clears any selection and records the state. OnClickItem flips IsActive and the
 * highlight together, so the two stay in step.
 */
using UnityEngine;

public class HeroUISlotAdvItem : MonoBehaviour {
	public enum LocalState {
		Unknown = 0,
		kBuffAttack,
		kBuffDefense,
		kBuffAutoSkill,
		kBuffExp
	}

	LocalState 	_state;
	bool		_active;

	public UISprite	_selectImage;
	public UILabel	_priceLabel;

	public UISprite _imagePortion;
	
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
		// Unknown is ignored entirely, keeping the previous state, selection and price.
		if (state != LocalState.Unknown) {
			_active = false;
			_selectImage.gameObject.SetActive(false);

			switch(state) {
			case LocalState.kBuffAttack: {
					GlobalTableData globalData = Table<GlobalTableData>.TableList.Find(x => x.Name == "QuestAttackGoldCount");
					// A missing row or a Note of zero or less leaves the price label as it was,
					// while the state is still recorded.
					if (globalData != null && 0 < globalData.Note) {
						_priceLabel.text = globalData.Note.ToString("N0");
					}
				} break;

			case LocalState.kBuffDefense: {
					GlobalTableData globalData = Table<GlobalTableData>.TableList.Find(x => x.Name == "QuestDefensseGoldCount");
					if (globalData != null && 0 < globalData.Note) {
						_priceLabel.text = globalData.Note.ToString("N0");
					}
				} break;

			case LocalState.kBuffAutoSkill: {
					GlobalTableData globalData = Table<GlobalTableData>.TableList.Find(x => x.Name == "QuestAutoSkillGoldCount");
					if (globalData != null && 0 < globalData.Note) {
						_priceLabel.text = globalData.Note.ToString("N0");
					}
				} break;

			case LocalState.kBuffExp: {
					GlobalTableData globalData = Table<GlobalTableData>.TableList.Find(x => x.Name == "QuestExpJewelCount");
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
		// Each click flips the flag, so two clicks return the item to unselected.
		if (_active == false) {
			_active = true;
			_selectImage.gameObject.SetActive(true);
		} else {
			_active = false;
			_selectImage.gameObject.SetActive(false);
		}
	}
}
