/*
 * Attaches a half-second box trigger reaching forward from the attacker's "Shot" child (else the
 * attacker) and damages each qualifying character entering it once, up to the skill's target cap;
 * BoxCheck must run first, since triggers are ignored until it sets the attacker.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineBoxCheck : MonoBehaviour
{
	private ActiveSkillLevelData _skillInfo;
	private Character _attacker;

    private List<Character> _damageCharacterList;

	private int _hitCount;

	public void BoxCheck(Character attacker, ActiveSkillLevelData skillInfo, int HitCount)
	{
		_attacker = attacker;
		_skillInfo = skillInfo;
		_hitCount = HitCount;

		Transform tr = transform;

		GameObject start = SystemUtil.FindChild(attacker.transform, "Shot");
		if(start != null){
			tr.parent = start.transform;
		}else{
			tr.parent = attacker.transform;
			Debug.LogError("Add Effect Not Found Attach Bone : Hit");
		}

		tr.localRotation = Quaternion.Euler(Vector3.zero);
		tr.localPosition = Vector3.zero;
		tr.localScale = Vector3.one;

		BoxCollider col = GetComponent<BoxCollider>();
		col.isTrigger = true;
        // Width is doubled, so it acts as a half-width: Width 1.5, Length 4 gives a 3×1×4 box.
        col.size = new Vector3(skillInfo.skillInfoData.Width * 2, 1, skillInfo.skillInfoData.Length);
        // Offsetting by half the length puts the near face at the parent's origin, spanning z 0 to
        // 4 in that example.
        col.center = new Vector3(0,0,skillInfo.skillInfoData.Length * 0.5f);

	    Destroy(gameObject, 0.5f);
	}

	void OnTriggerEnter(Collider other)
	{
		if (_attacker == null) return;
		
		if (_damageCharacterList == null)
			_damageCharacterList = new List<Character>();

		// The cap counts only characters this box has already damaged.
		if (_damageCharacterList.Count >= _skillInfo.skillInfoData.ApplyTargetCount)
			return;

		Character otherChar = other.GetComponent<Character>();
		if(otherChar != null )
		{
			if (otherChar._isPortal || otherChar.IsDead)
				return;

            // Ally skills hit only the attacker's side and skip the IsActive check; kEnemy
            // excludes that side; any other target value hits either side.
            if (_skillInfo.skillInfoData.ApplyTarget == SkillApplyTarget.kAlly)
            {
                if (_attacker._isEnemy != otherChar._isEnemy)
                    return;
            }
            else
            {
                if( !otherChar.IsActive() )
                    return;

                if (_skillInfo.skillInfoData.ApplyTarget == SkillApplyTarget.kEnemy && _attacker._isEnemy == otherChar._isEnemy)
                    return;
            }

			// Re-entry or a second collider on the same character must not deal damage twice.
			if(!_damageCharacterList.Exists(val => val == otherChar)){
				_damageCharacterList.Add(otherChar);
				otherChar.Damage(_attacker, 0, _skillInfo, _hitCount, 0);
			}
		}
	}
}
