/*
 * A trigger pickup that applies the buff and heal options of the active skill stored in _buffID to
 * the Character entering it, then destroys itself. The skill data is read at level 0. For buff
 * options, it also updates every arena rank-list entry whose user UID matches the character's pvp
 * UID and sends a GetBuff message for that UID.
 */
using UnityEngine;

public class BuffObject : MonoBehaviour {

	public GameObject _target = null;
	public int _buffID;
	private BoxCollider _boxCollider = null;
	private float _radius = 1.0f;
	
	void Awake()
	{
		_boxCollider = this.gameObject.GetComponent<BoxCollider>();
		if(_boxCollider != null)
		{
			// The collider's local x size is used, and the value stays 1 when there is no
			// BoxCollider.
			_radius = _boxCollider.size.x;
		}
	}
	
	public void SetBuffID(int buff_table_id)
	{
		_buffID = buff_table_id;
	}
	
	void OnTriggerEnter(Collider other) 
	{
		// Set through SetBuffID or in the inspector before anything enters the trigger.
		int buff_skill_id			= _buffID;
		ActiveSkillLevelData skillLevelData	= ActiveSkillLevelTable.GetPropertySkillData(buff_skill_id, 0);
		if(skillLevelData != null)
		{
			Character character = other.GetComponent<Character>();
			// Colliders without a Character, and skills without option codes, are ignored.
			if((character != null) && (skillLevelData.OptionCodeData != null))
			{
				// Destroy only takes effect at the end of the frame, so later buff or heal options
				// in the same skill are still applied during this call.
				for(int i=0;i<skillLevelData.OptionCodeData.Length;i++)
				{
					if(skillLevelData.OptionCodeData[i].OptionKind == SkillOptionKind.kBuff)
					{
						character.AddBuff(skillLevelData, i, null, false);
	                    // The player's own entry is checked first. Otherwise each list entry with
	                    // a matching UID is updated.
	                    if (PvpArenaBattleUI.Instance._arenaBattleRankListPlayer._userUID == character._pvpUID)
	                    {
	                        PvpArenaBattleUI.Instance._arenaBattleRankListPlayer.SetBuffCharacter(character);
	                    }
	                    else
	                    {
	                        for (int iCount = 0; iCount < PvpArenaBattleUI.Instance._arenaBattleRankList.Length; iCount++)
	                        {
	                            if (PvpArenaBattleUI.Instance._arenaBattleRankList[iCount]._userUID == character._pvpUID)
	                            {
	                                PvpArenaBattleUI.Instance._arenaBattleRankList[iCount].SetBuffCharacter(character);
	                            }
	                        }
	                    }
						{
							PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_GetBuff(character._pvpUID);	
						}
						
						Destroy(this.gameObject);
					}
					else if(skillLevelData.OptionCodeData[i].OptionKind == SkillOptionKind.kHeal)
					{
						character.Heal(skillLevelData, i, null, true);
						Destroy(this.gameObject);
					}
				}
			}
		}
		
	}
}
