using UnityEngine;
using System.Collections.Generic;

public class CharacterRushEvent : MonoBehaviour {
	
#region Variables
	/// <summary>
	/// Unused here; the hit limit comes from ApplyTargetCount.
	/// </summary>
	const int kMaxDamageMissile = 3;

	float		_destroyDistance = 0;	// 파괴 거리
	Character	_target;
	public float _radius;
	int		_damage = 0;							// 최종 미사일 대미지
	int		_targetCount = 0;
	Character	_attacker;
	ActiveSkillLevelData _skillInfo;
	public EffectID _damagedEffect = EffectID.kHit;
	public bool _damageEffectAttach = false;
	public List<Character>		_damagedCharacterList;
	bool _isDestroyWait = false;
	int _HitCount = 0;
	string animName;
	#endregion
	
	#region Methods
	/// <summary>
	/// Rushs the set.
	/// </summary>
	/// <param name='attacker'>
	/// Attacker.
	/// </param>
	/// <param name='target'>
	/// Target.
	/// </param>
	/// <param name='skillInfo'>
	/// Skill info.
	/// </param>
	/// <param name='HitCount'>
	/// Hit count.
	/// </param>
	public void RushSet(Character attacker, Character target, ActiveSkillLevelData skillInfo, int HitCount)
	{
		animName = string.Format("skill{0}", skillInfo.skillInfoData.AnimationNumber);
		animName = string.Format("{0}_{1}", attacker.DataCode, animName);
		_damagedCharacterList = new List<Character>();
		_target = target;
		_skillInfo = skillInfo;
		// 0.2 is added to the skill radius, plus 0.1 and the target's own radius at hit time.
		_radius = skillInfo.skillInfoData.Radius + 0.2f;	
		_HitCount = HitCount;
		
		if(attacker)
			_attacker =  attacker;
		else
			_attacker = null;

		_targetCount = 0;
		_destroyDistance = _skillInfo.skillInfoData.ProjectileDistance;
		
	}

	void FixedUpdate()
	{
		// 스킬 정보가 없으면 파괴 시킴
		if(_skillInfo == null)
		{
			Destroy(this);
			return;
		}
		
		List<Character> characters = CharacterManager.Instance.GetCharacters();
		// Stops scanning once ApplyTargetCount targets have been hit.
		for(int j = 0; j < characters.Count && _targetCount < _skillInfo.skillInfoData.ApplyTargetCount;j++)
		{
			if(characters[j] == null || characters[j].IsActive() == false)
				continue;
			
			if(characters[j]._isPortal == true || characters[j].IsDead == true)	continue;
			
			if(characters[j]._isEnemy == _attacker._isEnemy)	continue;
			
			// 이미 데미지를 입었는지 검사
			if(_damagedCharacterList.Exists(rhs => rhs == characters[j]) == false)
			{
				if(Vector3.Distance(transform.position, characters[j].transform.position) <= _radius+(float)characters[j]._radius+0.1f)
				{
					// The rush applies the skill with zero direct damage.
					characters[j].SetSkillDamage(_attacker, 0/* 데미지 없음 */, _skillInfo, _HitCount, 0);

					// 맞은 캐릭터 목록에 추가
					_damagedCharacterList.Add(characters[j]);
					
					_targetCount++;
				}
			}
		}

		// 충족 개체수 많아지면 즉시 파괴
		if(_targetCount > _skillInfo.skillInfoData.ApplyTargetCount)
		{
			Destroy(this);
			return;
		}
		
		// 시전자가 스킬 상태가 아니면 파괴
		if(_attacker._currentState != null && _attacker._currentState.StateType != CharacterStateType.eSkill)
		{
			Destroy(this);
			return;
		}		
		
		// 모션이 끝나면 파괴 한다. 
		if(string.IsNullOrEmpty(animName) && _attacker._animation.IsPlaying(animName) == false)
		{
			Destroy(this);
			return;
		}
	}
#endregion
}
