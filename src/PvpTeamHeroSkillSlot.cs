/*
 * Shows a skill icon and mirrors a SkillCoolTime taken from the hero's cooldown list, which this
 * slot never changes. Each frame the cooldown overlay is shown with that object's fill while its
 * wait time is positive, and hidden otherwise. Nothing happens until SetSkillSlot supplies the
 * object.
 */
using UnityEngine;

public class PvpTeamHeroSkillSlot : MonoBehaviour {
	
	public UISprite _skillIconSprite;
	public UISprite _coolTimeSprite;
	
	private SkillCoolTime _skillCoolTime;
	
	// Update is called once per frame
	void Update () 
	{
		if(null == _skillCoolTime)
		{
			return;
		}
		
		if(0 < _skillCoolTime._waitCoolTime)
		{
			if(false == _coolTimeSprite.gameObject.activeSelf)
			{
				_coolTimeSprite.gameObject.SetActive(true);
			}
			
			_coolTimeSprite.fillAmount = _skillCoolTime._fillAmount;
		}
		else
		{
			if(_coolTimeSprite.gameObject.activeSelf)
			{
				_coolTimeSprite.gameObject.SetActive(false);
			}
		}
	}
	
	public void SetSkillSlot(SkillCoolTime skillCoolTime, string skillIconSpriteName)
	{
		_skillIconSprite.spriteName = skillIconSpriteName;
		_skillCoolTime = skillCoolTime;
	}
}
