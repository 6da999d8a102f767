/*
 * Holds one skill's cooldown. ResetCoolTime starts a countdown from the full cooldown, and Update
 * drains it with pause-aware, time-scaled real time while keeping a fill ratio for the button.
 * SetDecCoolTime and SetCoolTimeReset shorten or end the wait early, and each signals the linked
 * SkillButton when the skill becomes ready.
 */
using UnityEngine;

public class SkillCoolTime : MonoBehaviour {
	#region Varialbs
	float _coolTime = 0;		// 쿨타임
	public float _waitCoolTime = 0;	// 대기 시간
	public float _fillAmount = 0;	// 쿨타임 Fill  비율
	bool  _isGlobalCoolTime;
	float _lastUpdateTime;
	SkillButton _skillButton;
	#endregion
	

	#region Properties
	public float CoolTime { 
		get { return _coolTime; } 
		set { _coolTime = value; } 
	}
	public SkillButton SkillButton {
		get { return _skillButton; }
	}
	#endregion

	#region Functions
	void Start() {
	}

	void OnEnable()
	{
		_lastUpdateTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if(BattleManager.Instance && BattleManager.Instance.IsPause())
		{
			_lastUpdateTime = Time.realtimeSinceStartup;
			return;
		}
		
		if(_waitCoolTime >= 0)
		{
			_waitCoolTime -= ((Time.realtimeSinceStartup - _lastUpdateTime)*Time.timeScale);
			// Fires the ready animation on the frame before the timer is expected to reach zero,
			// as estimated with Time.deltaTime.
			if(_waitCoolTime > 0 && (_waitCoolTime-Time.deltaTime) <= 0 && _skillButton != null)
			{
				_skillButton.EnableAni();
			}
			if(_waitCoolTime < 0)
			{
				_waitCoolTime = 0;
			}
			// A global cooldown is measured against a fixed 3 seconds; otherwise, e.g. 1.5 seconds
			// left of a 6 second cooldown gives a fill of 0.25.
			if(_isGlobalCoolTime == true)
				_fillAmount = (_waitCoolTime)/3f;
			else
				_fillAmount = (_waitCoolTime)/(_coolTime);
			
			_lastUpdateTime = Time.realtimeSinceStartup;
		}
	}

	public void SetCoolTime(float time)
	{
		if(BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
		{
			_coolTime = 2;
		}
		else
		{
			_coolTime = time;
		}
	}
	
	public void SetDecCoolTime(float value)
	{
		if(_waitCoolTime > 0)
		{
			// The value is a percentage of the full cooldown, e.g. 20 on a 10 second cooldown
			// removes 2 seconds.
			_waitCoolTime = _waitCoolTime - (_coolTime * value * 0.01f);
			if(_waitCoolTime <= 0)
			{
				if(_skillButton != null)
				{
					_skillButton.EnableAni();
				}
				_waitCoolTime = 0;
			}
			_fillAmount = (_waitCoolTime)/(_coolTime);
			_lastUpdateTime = Time.realtimeSinceStartup;
		}
	}

	public void SetCoolTimeReset()
	{
		if(_waitCoolTime > 0)
		{
			_waitCoolTime = 0;
			if(_skillButton != null)
			{
				_skillButton.EnableAni();
			}
			_fillAmount = 0;
			_lastUpdateTime = Time.realtimeSinceStartup;
		}
	}

	void SetGlobalCoolTime(float time)
	{
		// A global cooldown only ever lengthens the remaining wait.
		if(time > _waitCoolTime)
		{
			_waitCoolTime = time;
			_isGlobalCoolTime = true;
		}
	}

	public void ResetCoolTime()
	{
		_isGlobalCoolTime = false;
		_waitCoolTime = _coolTime;
		_lastUpdateTime = Time.realtimeSinceStartup;

		if(_skillButton != null)
		{
			_skillButton.PlayClick();
		}
	}

	public void SetSkillButton(SkillButton button)
	{
		_skillButton = button;
	}

	public void ClearCoolTime()
	{
		_waitCoolTime = 0;
	}
	#endregion
}
