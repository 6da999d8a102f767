/*
 * Shows one timed buff icon on a hero slot and counts down its remaining seconds each frame. A
 * SetBuff overload fills it from an option of an active or passive skill and starts the countdown.
 * Update then removes real elapsed time scaled by Time.timeScale, makes the icon blink in the last
 * five seconds, and calls DestroyBuff when the time runs out.
 */
using UnityEngine;

public class	AdvHeroSlotBuffIcon : MonoBehaviour 
{
	public	UISprite		_buffIcon;
	public	UILabel			_buff_Time_Label;
	public	float			_lifeTime;						//	버프 지속 시간
	/// <summary>
	/// Real-time stamp of the last tick. SetBuff and Update both reset it, so each frame subtracts
	/// only the time since the previous one.
	/// </summary>
	private	float			_lastUpdateTime;
	private	int				_skillID;						//	버프효과 가진 스킬 ID	

	public OptionTypeEnum optionType;
	public SkillOptionKind optionKind;

	public	int				SkillID
	{
		get {return _skillID;}
	}

	/// <summary>
	/// Set by SetBuff and cleared on expiry; until SetBuff runs, Update does nothing.
	/// </summary>
	private	bool			isUpdate;

	public	TweenAlpha		tweenAlpha;


	public void	SetBuff(ActiveSkillLevelData skill, int OptionNum)
	{
		_skillID		= skill.ID;

		optionType = skill.OptionCodeData[OptionNum].OptionType;
		optionKind = skill.OptionCodeData[OptionNum].OptionKind;

		_buffIcon.spriteName = skill.OptionCodeData[OptionNum].OptionIcon;
		
		_lastUpdateTime 		= Time.realtimeSinceStartup;
		// The lifetime is the option's Factor2 value scaled by 0.01, so 1500 gives 15 seconds.
		_lifeTime		= skill.Option_Factor2_List[OptionNum] * 0.01f;

		isUpdate = true;

		// Stops any blink left running from an earlier short lifetime.
		if(tweenAlpha != null)
			tweenAlpha.enabled = false;
	}

	/// <summary>
	/// Works like the overload above, but takes the lifetime in seconds directly.
	/// </summary>
	public void	SetBuff(ActiveSkillLevelData skill, int OptionNum, float lifetime)
	{
		_skillID		= skill.ID;
		
		optionType = skill.OptionCodeData[OptionNum].OptionType;
		optionKind = skill.OptionCodeData[OptionNum].OptionKind;
		
		_buffIcon.spriteName = skill.OptionCodeData[OptionNum].OptionIcon;
		
		_lastUpdateTime 		= Time.realtimeSinceStartup;
		_lifeTime		= lifetime;
		
		isUpdate = true;
		
		if(tweenAlpha != null)
			tweenAlpha.enabled = false;
	}

	
	public void	SetBuff(PassiveSkillLevelData skill, int OptionNum)
	{
		_skillID		= skill.ID;

		optionType = skill.SubOptionCodeData[OptionNum].OptionType;
		optionKind = skill.SubOptionCodeData[OptionNum].OptionKind;
		
		_buffIcon.spriteName = skill.SubOptionCodeData[OptionNum].OptionIcon;
		
		_lastUpdateTime 		= Time.realtimeSinceStartup;
		_lifeTime		= skill.SubOption_Factor2_List[OptionNum] * 0.01f;

		isUpdate = true;
		
		if(tweenAlpha != null)
			tweenAlpha.enabled = false;
	}

	public void	SetBuff(PassiveSkillLevelData skill, int OptionNum, float lifetime)
	{
		_skillID		= skill.ID;
		
		optionType = skill.SubOptionCodeData[OptionNum].OptionType;
		optionKind = skill.SubOptionCodeData[OptionNum].OptionKind;
		
		_buffIcon.spriteName = skill.SubOptionCodeData[OptionNum].OptionIcon;
		
		_lastUpdateTime 		= Time.realtimeSinceStartup;
		_lifeTime		= lifetime;
		
		isUpdate = true;
		
		if(tweenAlpha != null)
			tweenAlpha.enabled = false;
	}
	
	void Update()
	{
		if(!isUpdate)
			return;

		// While the quest is paused the stamp keeps moving forward, so the paused span is never
		// subtracted after resuming.
		if(QuestManager.Instance !=null && QuestManager.Instance.IsPause)
		{
			_lastUpdateTime = Time.realtimeSinceStartup;
			return;
		}
		
		// Real elapsed time times timeScale: 0.5 s of real time at timeScale 2 removes 1 s.
		_lifeTime -= (Time.realtimeSinceStartup - _lastUpdateTime) * Time.timeScale;

		// The cast truncates toward zero, so 4.7 shows as 4.
		_buff_Time_Label.text = ((int)_lifeTime).ToString();

		if(_lifeTime <= 0)
		{
			isUpdate = false;
			DestroyBuff();
		}

		// Below five seconds the tween runs; if a refresh pushes the time back to five or more,
		// the tween stops.
		if(_lifeTime < 5f && tweenAlpha != null && !tweenAlpha.enabled)
		{
			tweenAlpha.enabled = true;
		}
		else if(_lifeTime >= 5f && tweenAlpha != null && tweenAlpha.enabled)
		{
			tweenAlpha.enabled = false;
		}
		
		_lastUpdateTime = Time.realtimeSinceStartup;
	}

	public	void	DestroyBuff()
	{
		// Hides the visuals at once, because Destroy only takes effect after the current frame. In
		// a boss raid it also drops this icon from the raid's buff list before the table is
		// re-laid out.
		_buffIcon.enabled = false;
		_buff_Time_Label.enabled = false;

		if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
		{
			if(BossRaidbattleUI.Instance._bossRaidSlotBuff.Exists(val => val.Equals(this)))
				BossRaidbattleUI.Instance._bossRaidSlotBuff.Remove(this);

			BossRaidbattleUI.Instance._apSkillIconSlot.GetComponent<UITable>().repositionNow = true;
		}
		else if(AdvQuestUI.Instance._partyHeroSlot[PlayerManager.Instance.CurPlayCharacterIdx]._buff_Slot != null)
		{
			AdvQuestUI.Instance._partyHeroSlot[PlayerManager.Instance.CurPlayCharacterIdx]._buff_Slot.GetComponent<UITable>().repositionNow = true;
		}

		Destroy(this.gameObject);
	}
}
