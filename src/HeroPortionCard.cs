/*
 * Drives one potion card that shows an item-table icon and either an owned count or a countdown
 * until expiry. UpdateCard binds the item and its slot index; SetCount then enables or dims the
 * card by count, while SetTime locks the card, marks it selected and starts the ExpireTime
 * coroutine. Both SetCount and SetTime stop any running countdown first, and IsActivePlaySpeed is
 * true only while that coroutine is ticking. Clicks forward the bound item ID and index to
 * whichever screen is active, so UpdateCard must have bound valid data before OnClickCard runs.
 */
using UnityEngine;
using System.Collections;

public class HeroPortionCard : MonoBehaviour {
	ItemTableData _data;
	int _position;

	public UISprite		_imagePortion;
	public UISprite		_spriteSelected;
	public UILabel		_labelCount;

	public UIButton 	_buttonPortion;
	public BoxCollider	_colliderTooltip;

	long 				_expirTime;
	System.DateTime		_updateTime;
	bool				_isActivePlaySpeed;
	
	public bool IsActivePlaySpeed {
		get { return _isActivePlaySpeed; }
	}

	// Use this for initialization
	void Start () {
		_isActivePlaySpeed = false;
	}

	/// <summary>
	/// An id of zero or less leaves the earlier binding untouched; a valid id resets the label to
	/// "0" until SetCount or SetTime fills it.
	/// </summary>
	public void UpdateCard(int id, int idx) {
		if (0 < id) {
			_data = Table<ItemTableData>.GetProperty(id);
			_position = idx;

			if (_data != null) {

				if (_imagePortion != null) {
					_imagePortion.spriteName = _data.IconID;
				}

				if (_labelCount != null) {
					_labelCount.text = "0";
				}

			}
		}
	}

	public void SetCount(int count) {
		// Stopping by name works here because ExpireTime is always started by name.
		StopCoroutine("ExpireTime");
		_isActivePlaySpeed = false;

		if (_labelCount != null) {
			_labelCount.text = count.ToString("N0");
			// A positive count enables the button at full colour; zero or a negative count
			// disables it, greys the icon and turns on the tooltip collider instead.
			if (0 < count) {
				_buttonPortion.isEnabled = true;
				_colliderTooltip.enabled = false;
				_imagePortion.color = new Color32(255, 255, 255, 255);
			} else {
				_buttonPortion.isEnabled = false;
				_colliderTooltip.enabled = true;
				_imagePortion.color = new Color32(70, 70, 70, 255);
			}
		}
	}

	public void SetTime(long currentExpireTime) {
		StopCoroutine("ExpireTime");
		_isActivePlaySpeed = false;

		_buttonPortion.isEnabled = false;
		
		_buttonPortion.enabled = false;
		_colliderTooltip.enabled = true;
		SelectCard(true);

		if (0 < currentExpireTime) {
			long expireSeconds = 0;
			// A new or changed expiry value is taken as the full remaining seconds and the moment
			// is recorded. A repeat of the same value subtracts the whole seconds elapsed since
			// then, e.g. 300 recalled 42.7 s later gives 300 - 42 = 258.
			if (_expirTime == 0 || currentExpireTime != _expirTime) {
				_expirTime = currentExpireTime;
				_updateTime = System.DateTime.UtcNow;

				expireSeconds = (int)_expirTime;
			}
			else {
				System.TimeSpan time = System.DateTime.UtcNow - _updateTime;
				expireSeconds = _expirTime - (long)System.Math.Floor(time.TotalSeconds);
			}

			// Only a positive remainder starts the countdown; otherwise the whole card is hidden.
			if (0 < expireSeconds) {
				StartCoroutine("ExpireTime", expireSeconds);
				return;
			}
		}

		// 강제로 꺼줌.
		gameObject.SetActive(false);
	}

	IEnumerator ExpireTime(long expireSeconds) {
		_isActivePlaySpeed = true;
		
		// Redraws the remaining time, then waits a second per tick, so a start of 3 shows 3, 2, 1
		// before the localized "expire" text appears.
		while (0 < expireSeconds) {
			_labelCount.text = string.Format(GameUtil.GetTimeString((int)expireSeconds));

			yield return new WaitForSeconds(1.0f);
			expireSeconds--;
		}
		
		_labelCount.text = InGameMessageTable.GetPropertyFromLanguage("expire");
		_isActivePlaySpeed = false;
		
		yield break;
	}

	public void OnClickCard() {
		// The ready screen takes priority when it is active in the hierarchy; the tower screen is
		// tried only otherwise.
		if (AdvReadyUI.Instance != null && AdvReadyUI.Instance.gameObject.activeInHierarchy) {
			AdvReadyUI.Instance.SelectPortionText(_data.ID, _position);
		}
		else if (ChallengeTowerUI.Instance != null && ChallengeTowerUI.Instance.gameObject.activeSelf) {
			// Every tower slot that has data and whose floor equals the current slot receives the
			// selection, not just the first match.
			for (int i = 0; i < ChallengeTowerUI.Instance.ViewSlotList.Count; ++i) {
				if (ChallengeTowerUI.Instance.ViewSlotList[i].Data != null &&
				    ChallengeTowerUI.Instance.ViewSlotList[i]._slot_floor == ChallengeTowerUI.Instance.curSlot)
				{
					ChallengeTowerUI.Instance.ViewSlotList[i].SelectPortionText(_data.ID, _position);
				}
			}
		}
	}

	public void OnPressCardToolTip() {
		// Pressing an enabled card hides the shared UI, whereas releasing a disabled card does.
		if (_buttonPortion.isEnabled == true && CommonUI.Instance != null &&
				CommonUI.Instance.gameObject.activeSelf == true) {
			CommonUI.Instance.Hide();
		}
	}

	public void OnReleaseCardToolTip() {
		if (_buttonPortion.isEnabled == false && CommonUI.Instance != null &&
				CommonUI.Instance.gameObject.activeSelf == true) {
			CommonUI.Instance.Hide();
		}
	}

	public void SelectCard(bool state) {
		if (_spriteSelected != null) {
			if (state) {
				_spriteSelected.gameObject.SetActive(true);
			} else {
				_spriteSelected.gameObject.SetActive(false);
			}
		}
	}
}
