/*
 * Shows one active skill in a slot: its icon, a tier label and one level pip per skill level, or
 * an empty cover when there is no skill. Pressing the slot opens a tooltip on the first active
 * screen in a fixed order, or on the attached mix popup when one is set. Releasing it hides the
 * tooltip through a similar chain.
 */
using UnityEngine;

public class SkillInfoSlot : MonoBehaviour 
{
	private ActiveSkillLevelData		_skillData;
    private PassiveSkillLevelData       _passSkillData;
	
	public UISprite		_sprite_Icon;
	public UILabel		_label_Enchant;
	public UISprite		_sprite_EmptyCover;
	
	
	public HeroMixPopupSub					_heroMixPopupSub;
	public UISprite[]						_spr_Level;
	
	/// <summary>
	/// A null skill goes to SetEmpty, which also clears the stored reference.
	/// </summary>
	public void SetSkillInfo(ActiveSkillLevelData skillData)
	{
		_skillData = skillData;

		if (skillData != null) {
			if (_label_Enchant != null) {
				_label_Enchant.gameObject.SetActive (true);
				_label_Enchant.text = string.Format ("Tier.{0}", skillData.TierGrade);
			}
			
			_sprite_Icon.spriteName = skillData.skillInfoData.SkillIcon;	
			
			if (_sprite_EmptyCover != null)
				_sprite_EmptyCover.gameObject.SetActive (false);

			if (_spr_Level != null) {
				for(int i=0; i < _spr_Level.Length; i++) {
					// Example: SkillLevel 2 with five pips shows pips 0 and 1 and hides the rest.
					_spr_Level[i].gameObject.SetActive( i < skillData.SkillLevel );	
				}
			}
		} else {
			SetEmpty();
		}
			
	}

    public void SetEmpty()
    {
        _skillData = null;

        if (_sprite_EmptyCover != null)
			_sprite_EmptyCover.gameObject.SetActive(true);

        if (_label_Enchant != null)
            _label_Enchant.gameObject.SetActive(false);

        for (int i = 0; i < _spr_Level.Length; i++)
        {
            _spr_Level[i].gameObject.SetActive(false);
        }
    }
	
	/// <summary>
	/// Does nothing without a stored skill. The first match in the else-if chain wins, so when
	/// several screens are active only the earliest one listed shows the tooltip.
	/// </summary>
	public void OnButtonPress()
	{
		if(_skillData != null)
		{
			if( _heroMixPopupSub ==null )
			{
				if(ManagementUI.Instance && ManagementUI.Instance.gameObject.activeSelf)
				{
					HeroManageUI.Instance.ShowSkillTooltip(_skillData);
				}
				else if(SomeoneHeroInfo.Instance && SomeoneHeroInfo.Instance.gameObject.activeSelf)
				{
					SomeoneHeroInfo.Instance.ShowSkillTooltip(_skillData);
				}
				else if(GuardianUpgradeUI.Instance.gameObject.activeSelf)
				{
					GuardianUpgradeUI.Instance.ShowToolTip (_skillData);
				}
				else if(GuardianUI.Instance && GuardianUI.Instance.gameObject.activeSelf)
				{
					GuardianUI.Instance.ShowSkillTooltip(_skillData);
				}
				else if (GuildShopPopup.Instance.gameObject.activeSelf)
				{
					GuildShopPopup.Instance.ShowToolTip(_skillData.id, _skillData.skillInfoData.AnimationNumber);
				}
				else if(BossRaidReadyUI.Instance.gameObject.activeSelf)
				{
					BossRaidReadyUI.Instance.ShowToolTip(_skillData);			
				}
				else if(PictureBookUI.Instance.gameObject.activeSelf)
				{
					PictureBookUI.Instance.ShowToolTip(_skillData);
				}				
			}
			else
			{
				_heroMixPopupSub.ShowToolTip (_skillData,_skillData.skillInfoData.AnimationNumber);
			}

			// The click sound plays whenever a skill is stored, whichever target handled it.
			SoundManager.Instance.PlaySound("UIFX_Button_01");
		}
			
	}

	/// <summary>
	/// Runs even when no skill is stored, and it checks a shorter chain of screens than
	/// OnButtonPress.
	/// </summary>
	public void OnButtonRelease()
	{
		if( _heroMixPopupSub ==null )
		{
			if(ManagementUI.Instance && ManagementUI.Instance.gameObject.activeSelf)
			{
				HeroManageUI.Instance.HideSkillTooltip();
			}
			else if(SomeoneHeroInfo.Instance && SomeoneHeroInfo.Instance.gameObject.activeSelf)
			{
				SomeoneHeroInfo.Instance.HideSkillTooltip();
			}
			else if(GuardianUI.Instance && GuardianUI.Instance.gameObject.activeSelf)
			{
				GuardianUI.Instance.HideSkillTooltip();
			}
			else if(BossRaidReadyUI.Instance != null && BossRaidReadyUI.Instance.gameObject.activeSelf)
			{
				BossRaidReadyUI.Instance.HideSkillTooltip();
			}
			else if(PictureBookUI.Instance.gameObject.activeSelf)
			{
				PictureBookUI.Instance.HideSkillTooltip();
			}
		}
	}
}
