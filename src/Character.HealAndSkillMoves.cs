/*
 * Extends the Character component with healing, forced movement steered by the NavMeshAgent, and
 * battle popups on the UI. Heal and BloodSucking either add to the local _hp, clamped to _maxHp,
 * or, in PvP mode, leave _hp alone and send a negative damage value through PvpArenaManager. Rush,
 * assure, knockback, pull and critical knockback each set the agent's speed, rotation and
 * avoidance, work out a destination, and restart a coroutine by its string name. Starting it by
 * name is what lets a matching StopCoroutine call cancel an earlier run. The text and
 * screen-effect helpers choose a parent UI from BattleManager's current battle type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Character : MonoBehaviour {
	
	/// <summary>
	/// Heal from an active skill. With an attacker, the amount is the attacker's attack point times
	/// the option's first factor divided by kMaxAngularSpeed, rounded to the nearest value. With no
	/// attacker, only the PvP buff-object path gives an amount, as a percent of _maxHp. Otherwise
	/// the amount stays 0 and the method returns before any effect is shown.
	/// </summary>
	public void Heal( ActiveSkillLevelData skill, int OptionNum, Character attacker =  null , bool isPvpBuffObject = false ) {
		if ( _bDead ) return ;
		if ( IsBuffOption(OptionTypeEnum.kHEAL_IMPOSSIBLE) ) return ;

		int recoveryPoint = 0;

		if ( attacker != null ) {
			// GetAttackPoint receives this skill with -1 as its second argument, the same form the
			// passive overload uses with a null skill.
			recoveryPoint = ( int )System.Math.Round( attacker.GetAttackPoint( skill, -1 ) * ( skill.Option_Factor1_List[OptionNum] / kMaxAngularSpeed ) );
		
			// Any heal driven by an attacker restores at least 1 point, even when the scaled value
			// rounds to 0 or below.
			if ( recoveryPoint <= 0 ) recoveryPoint = 1;
		}
		else if ( isPvpBuffObject == true ) {
			// Percent of max HP, truncated by the cast: a factor of 10 on a max HP of 2000 gives
			// 2000 * 0.1 = 200.
			recoveryPoint = ( int )( _maxHp * ( skill.Option_Factor1_List[OptionNum] * 0.01f ) );
		}
		
		// Catches the case with no attacker outside the buff object, and a zero or negative
		// percent factor.
		if( recoveryPoint <= 0 ) return ;
		
		// Add skill effect
		if ( skill.OptionCodeData[OptionNum].BuffeffectCode != EffectID.kNone ) {
			// A frame count of 45 is forced only for the common heal effect. Every other buff
			// effect passes 0 to CharacterAddEffectOnTime.
			int fixFrame = 0;
			if ( skill.OptionCodeData[OptionNum].BuffeffectCode == EffectID.kCommon_Heal) {
				fixFrame = 45;
			}
			CharacterAddEffectOnTime( skill.OptionCodeData[OptionNum].BuffeffectCode, true, fixFrame ); 
		}

		// The apply effect is shown for every heal that passes the guards, whether or not a buff
		// effect was added.
		ShowApplyEffect(skill.OptionCodeData[OptionNum].ApplyEffectCode);

		if ( _pvpMode == false ) {
			// The bar UI is sent the positive recovery amount through AddDamageEffect.
			if ( _barUI != null ) _barUI.AddDamageEffect( recoveryPoint );
		
			// Add first, then clamp: 950 HP plus 200 on a max of 1000 gives 1150, which is cut
			// back to 1000.
			_hp = ( int )_hp + recoveryPoint;
			if ( ( int )_hp > ( int )_maxHp ) _hp = _maxHp;
		}
		else {
			// In PvP no HP changes here. A negative damage value is sent only when the arena is
			// ready and started, the ready user matches this character's _pvpUID, and this
			// character is the local play character. Otherwise the heal is dropped. With no
			// attacker, 0 is sent as the source uid.
			if ( PvpArenaManager.Instance != null && PvpArenaManager.Instance._pvpArenaReady != null && PvpArenaManager.Instance._pvpArenaReady.is_start == true && PvpArenaManager.Instance._pvpArenaReady.user_uid == _pvpUID && PlayerManager.Instance.GetPlayCharacter() == this )
				PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_SetDamage( attacker != null ? attacker._pvpUID : 0, _pvpUID, -recoveryPoint, false, false ); 
		}
	}
	
	/// <summary>
	/// Passive-skill version of the heal above. It reads the SubOption lists and asks the attacker
	/// for its attack point with a null skill. Unlike the active version, it has no heal-impossible
	/// buff check.
	/// </summary>
	public void Heal( PassiveSkillLevelData skill, int OptionNum, Character attacker =  null , bool isPvpBuffObject = false ) {
		if ( _bDead ) return ;

		int recoveryPoint = 0;
		
		if ( attacker != null ) {
			recoveryPoint = ( int )System.Math.Round( attacker.GetAttackPoint( null, -1 ) * ( skill.SubOption_Factor1_List[OptionNum] / kMaxAngularSpeed ) );
		
			if ( recoveryPoint <= 0 ) recoveryPoint = 1;
		}
		else if ( isPvpBuffObject == true ) {
			recoveryPoint = ( int )( _maxHp * ( skill.SubOption_Factor1_List[OptionNum] * 0.01f ) );
		}

		if ( recoveryPoint <= 0 ) return ;
		
		// Add skill effect
		if ( skill.SubOptionCodeData[OptionNum].BuffeffectCode != EffectID.kNone ) {
			int fixFrame = 0;
			if ( skill.SubOptionCodeData[OptionNum].BuffeffectCode == EffectID.kCommon_Heal) {
				fixFrame = 45;
			}
			CharacterAddEffectOnTime( skill.SubOptionCodeData[OptionNum].BuffeffectCode, true, fixFrame ); 
		}
		
		ShowApplyEffect(skill.SubOptionCodeData[OptionNum].ApplyEffectCode);

		if ( _pvpMode == false ) {
			if ( _barUI != null ) _barUI.AddDamageEffect( recoveryPoint );
		
			_hp = ( int )_hp + recoveryPoint;
			if ( ( int )_hp > ( int )_maxHp ) _hp = _maxHp;
		}
		else {
			if ( PvpArenaManager.Instance != null && PvpArenaManager.Instance._pvpArenaReady != null && PvpArenaManager.Instance._pvpArenaReady.is_start == true && PvpArenaManager.Instance._pvpArenaReady.user_uid == _pvpUID && PlayerManager.Instance.GetPlayCharacter() == this) 
				PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_SetDamage( attacker != null ? attacker._pvpUID : 0, _pvpUID, -recoveryPoint, false, false ); 
		}
	}
	
	public void SetStopDistance(float distance) {
	}
	
	/// <summary>
	/// A missing state reads as idle, so callers get a value before any state has been set.
	/// </summary>
	public CharacterStateType GetStateType() {
		if ( _currentState == null ) return CharacterStateType.eIdle;
		
		return _currentState.StateType;
	}
	
	
	/// <summary>
	/// Only enabling restores the angular speed and turns position and rotation updates back on.
	/// The next enable therefore undoes the angularSpeed 0 and updateRotation false left behind by
	/// assure and knockback moves.
	/// </summary>
	public void NavAgentEnable( bool flag ) {
		if ( _navAgent != null ) 
		{
			_navAgent.enabled = flag;
			if ( flag == true ) 
			{
				_navAgent.angularSpeed = kMaxAngularSpeed;
				_navAgent.updatePosition = true;
				_navAgent.updateRotation = true;
			}
		}
	}

	/// <summary>
	/// A character counts as hidden in the hide state or when its own GameObject is inactive.
	/// activeSelf ignores whether a parent is inactive.
	/// </summary>
	public bool IsHide() {
		if ( _currentState != null && _currentState.StateType == CharacterStateType.eHide )
			return true;

		if ( gameObject.activeSelf == false )
			return true;


		return false;
	}

	public string GetPlayAnimationName()
	{
		return _playAnimationName;
	}
	
	/// <summary>
	/// Summons always end with no obstacle avoidance, because the requested type is overwritten.
	/// </summary>
	public void SetAvoidance( ObstacleAvoidanceType avoidType ) {
		if ( _navAgent ) {
			_navAgent.obstacleAvoidanceType = avoidType;

			if( _isSummon == true ) 
				_navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		}
	}
	
	/// <summary>
	/// Rushes toward _target. The destination is distance units along the normalized line from this
	/// character to the target in local space: a distance of 5 with the target 10 units ahead stops
	/// halfway. If the target sits at the same position, the direction normalizes to zero and the
	/// destination is the current spot. Piercing turns avoidance off. Otherwise avoidance becomes
	/// high quality and the radius widens to 1.2, which EndRush restores. Nothing happens without a
	/// target.
	/// </summary>
	public void SetRush( float distance, float speed, bool isPeirce) {
		if( _target != null ) {
			_isPeirce = isPeirce;
			_navAgent.updatePosition = true;

			if( isPeirce == true ) {
				SetAvoidance( ObstacleAvoidanceType.NoObstacleAvoidance );
			}
			else {
				SetAvoidance( ObstacleAvoidanceType.HighQualityObstacleAvoidance );
				_navAgent.radius = 1.2f;
			}
			
			Vector3 currentPos = transform.localPosition;
			Vector3 normal = _target.transform.localPosition - transform.localPosition;
			normal.Normalize();
			Vector3 destPos = transform.localPosition + distance*normal;
			// Cancelling by the same name keeps only one MoveRush steering the agent.
			StopCoroutine("MoveRush");
			StartCoroutine("MoveRush",destPos);
			// StartCoroutine runs MoveRush up to its first yield before this line, so the first
			// SetDestination is issued before the new speed is set.
			_navAgent.speed = speed;
		}
	}
	
	/// <summary>
	/// First turns on position updates for every other live, active, non-town character that has an
	/// agent. The _isBoss test reads this character, so when a boss rushes, no other character is
	/// touched. After that, the destination is reissued every 0.01 s until this character moves.
	/// </summary>
	IEnumerator MoveRush(Vector3 destPos) {

		Vector3 currentPos = transform.localPosition;
		List<Character> characters = CharacterManager.Instance.GetCharacters();

		for (int i = 0; i < characters.Count; ++i) {
			if( characters[i] == null ) {
				continue;
			}
			if( characters[i]._isTownObject == true ) {
				continue;
			}
			if( characters[i].IsDead == true ) {
				continue;
			}
			if( characters[i].gameObject.activeSelf == false ) {
				continue;
			}
			if( _isBoss == true ) {
				continue;
			}

			if( characters[i]._navAgent ) {
				characters[i]._navAgent.updatePosition = true;
			}
		}

		// The loop stops as soon as the transform has moved at all, or when the agent is off, the
		// object is inactive, or no path exists. After that the agent carries on to the last
		// destination by itself.
		while (currentPos == transform.localPosition) {
			if( gameObject.activeSelf == true && _navAgent.enabled == true) {
				_navAgent.SetDestination(destPos);
				_navAgent.destination = destPos;
				if (HasPath() == false) break;
			}
			else {
				break;
			}
			yield return new WaitForSeconds(0.01f);
		}

		// In Unity a lower avoidancePriority value is more important, so a piercing rusher at 90
		// gives way to others and a normal rusher at 30 pushes through.
		if( _isPeirce == true ) {
			_navAgent.avoidancePriority = 90;
		}
		else {
			_navAgent.avoidancePriority = 30;	
		}
	}
	
	/// <summary>
	/// Cancels the rush and resets avoidance priority to 80 for monsters and bosses or 50 for
	/// others. The radius is restored only when an original radius above 0 was recorded. The
	/// CharacterRushEvent component is destroyed if present. Avoidance type and speed are not reset
	/// here.
	/// </summary>
	public void EndRush() {
		StopCoroutine("MoveRush");
		
		if( _isMonster == true || _isBoss == true )
		{
			_navAgent.avoidancePriority = 80;
		}
		else
		{
			_navAgent.avoidancePriority = 50;
		}
		if( _OriNavAgentRadius > 0)
			_navAgent.radius = _OriNavAgentRadius;
		
		CharacterRushEvent rushEvent = GetComponent<CharacterRushEvent>();
		if( rushEvent != null ) Destroy( rushEvent ); 
	}
	
	/// <summary>
	/// Finds the first active skill whose AnimationNumber equals skillNumber and moves the
	/// character backward by its MovingMaxDistance at MovingSpeed, with turning frozen. If no skill
	/// matches, nothing happens.
	/// </summary>
	public void SkillAssureEvent( int skillNumber ) {
		
		ActiveSkillLevelData activeSkill = null;

		for( int i = 0; i < _skillProperty.Count; i++ ) {
			if( _skillProperty[i].skillInfoData.AnimationNumber == skillNumber ) {
				activeSkill = _skillProperty[i];
				break;
			}
		}

		if( activeSkill != null ) {
			float maxDistance = activeSkill.skillInfoData.MovingMaxDistance;
			_navAgent.updatePosition = true;
			_navAgent.angularSpeed = 0;
			_navAgent.speed = activeSkill.skillInfoData.MovingSpeed;
			SetAvoidance( ObstacleAvoidanceType.NoObstacleAvoidance );
			Vector3 currentPos = transform.localPosition;
			Vector3 normal = transform.forward;
			normal.Normalize();
			// Subtracting the forward vector puts the destination behind: facing +z with a
			// distance of 3, the target is 3 units toward -z.
			Vector3 destPos = transform.localPosition - maxDistance*normal;
			StopCoroutine("MoveAssure");
			StartCoroutine("MoveAssure",destPos);
		}

	}
	
	/// <summary>
	/// Sets _isMoveAssure while it runs, stops the agent rotating, and reissues the destination
	/// every 0.01 s until the character moves. It then restores angularSpeed; updateRotation stays
	/// false. If StopCoroutine("MoveAssure") interrupts it, that final reset does not run.
	/// </summary>
	IEnumerator MoveAssure(Vector3 destPos) {
		_isMoveAssure = true;
		
		float assureStartTime = Time.realtimeSinceStartup;
		Vector3 currentPos = transform.localPosition;
		_navAgent.updateRotation = false;
		while ( currentPos == transform.localPosition) {
			if( gameObject.activeSelf == true && _navAgent.enabled == true) {
				_navAgent.destination = destPos;
				if (HasPath() == false) break;	
			}
			else {
				break;
			}	
			yield return new WaitForSeconds(0.01f);
		}
		_navAgent.angularSpeed =  kMaxAngularSpeed; 
		_isMoveAssure = false;
	}
	
	
	/// <summary>
	/// Pushes this character away from the attacker. Town objects and characters without an agent
	/// are unaffected. With an active skill, OptionCodeData must be present, and passing a passive
	/// skill as well cancels the knockback. With a null active skill, the passive skill's
	/// sub-options are used.
	/// </summary>
	public void SkillKnockBack( ActiveSkillLevelData skill, Character attacker, PassiveSkillLevelData pSkill = null ) {
		if( _isTownObject == true || _navAgent == null ) {
			return ;
		}
		
		if( skill != null ) { 
			if( skill.OptionCodeData == null ) {
				return ;
			}
			if( pSkill != null ) {
				return ;
			}
		}
		
		// Holds the index of the first knockback option, or -1 when there is none. The factor
		// lists are read at that same index.
		int attractorIdx = -1;

		if( skill != null ) {
			for(int i = 0; i < skill.OptionCodeData.Length; ++i ) {
				if( skill.OptionCodeData[i].OptionType == OptionTypeEnum.kKNOCKBACK ) {
					attractorIdx = i;
					break;
				}
			}	
		}
		else {
			// The loop length and the entries both come from SubOptionCodeData.
			for(int i = 0; i < pSkill.SubOptionCodeData.Length; ++i ) {
				if( pSkill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kKNOCKBACK ) {
					attractorIdx = i;
					break;
				}
			}	
		}
		
		if( attractorIdx == -1 ) {
			return ;
		}
		else {
			
			float distance = 0.0f;
			float speed   = 0.0f;

			if( skill != null ) {
				// Table values are stored times 100: factors of 250 and 800 give a distance of 2.5
				// at speed 8.
				distance = skill.Option_Factor1_List[attractorIdx] / 100.0f;
				speed = skill.Option_Factor2_List[attractorIdx] / 100.0f;	
			}
			else {
				distance = pSkill.SubOption_Factor1_List[attractorIdx] / 100.0f;
					speed = pSkill.SubOption_Factor2_List[attractorIdx] / 100.0f;		
			}
			_navAgent.updatePosition = true;
			_navAgent.angularSpeed = 0;
			_navAgent.speed = speed;
		
			SetAvoidance( ObstacleAvoidanceType.NoObstacleAvoidance );
			// Facing the attacker first makes the negative forward vector point straight away from
			// them.
			transform.LookAt(attacker.transform);
			Vector3 destPos = transform.localPosition + ( -transform.forward*distance);
			StopCoroutine("MoveKnockBack");
			StartCoroutine("MoveKnockBack",destPos);
		}
	}
	
	/// <summary>
	/// Pulls this character toward the attacker, or toward the attacker's target for target-range
	/// and guidance skills. It is skipped when the attacker is already targeting this character.
	/// The rest of the gating matches SkillKnockBack, but with the first pull option.
	/// </summary>
	public void SkillPull( ActiveSkillLevelData skill, Character attacker,  PassiveSkillLevelData pSkill = null ) {
		if( _isTownObject == true || _navAgent == null || attacker._target == this ) {
			return ;
		}
		
		if( skill != null ) { 
			if( skill.OptionCodeData == null ) {
				return ;
			}
			if( pSkill != null ) {
				return ;
			}
		}
		
		int attractorIdx = -1;
		
		if( skill != null ) {
			for(int i = 0; i < skill.OptionCodeData.Length; ++i ) {
				if( skill.OptionCodeData[i].OptionType == OptionTypeEnum.kPULL ) {
					attractorIdx = i;
					break;
				}
			}	
		}
		else {
			for(int i = 0; i < pSkill.SubOptionCodeData.Length; ++i ) {
				if( pSkill.SubOptionCodeData[i].OptionType == OptionTypeEnum.kPULL ) {
					attractorIdx = i;
					break;
				}
			}	
		}

		if( attractorIdx == -1 ) {
			return ;
		}
		else {
			_navAgent.updatePosition = true;
			_navAgent.angularSpeed = 0;
			
		    float distance  = 0.0f;

			if( skill != null ) {
				distance = skill.Option_Factor1_List[attractorIdx] / 100.0f;
			}
			else {
				distance = pSkill.SubOption_Factor1_List[attractorIdx] / 100.0f;
			}

			// Here the first factor divided by 100 sets the agent's speed. The travel length comes
			// from the gap between the two characters below.
			_navAgent.speed = distance;
			
			SetAvoidance( ObstacleAvoidanceType.NoObstacleAvoidance );
			float destDistance = 0.0f;

			if( skill != null ) {
				if( skill.skillInfoData.ShapeType == SkillShapeType.kTargetRange ||
				    skill.skillInfoData.ShapeType == SkillShapeType.kGuidance) {
					// The centre distance minus both radii brings the two edges together. At 6
					// units apart with radii of 0.5 each, the character moves 5. When the two
					// overlap, the value is negative and the destination lies behind.
					destDistance =  ( Vector3.Distance( attacker._target.transform.position, transform.position ) - attacker._target._radius )  - _radius;
					transform.LookAt(attacker._target.transform);
				}
				else {
					destDistance =  ( Vector3.Distance( attacker.transform.position, transform.position ) - attacker._radius )  - _radius;
					transform.LookAt(attacker.transform);
				}
			}
			else {
				destDistance =  ( Vector3.Distance( attacker.transform.position, transform.position ) - attacker._radius )  - _radius;
				transform.LookAt(attacker.transform);
			}
			Vector3 destPos = transform.position + ( transform.forward * destDistance );
			// Pull shares MoveKnockBack with the knockbacks, so a new pull cancels a running
			// knockback and the reverse.
			StopCoroutine("MoveKnockBack");
			StartCoroutine("MoveKnockBack",destPos);
		}
	}

	/// <summary>
	/// Fixed knockback of 1 unit at speed 10 along the attacker's facing direction, not along the
	/// line between the two. Town objects return only while active in the hierarchy, and bosses are
	/// immune. MoveStop runs even when there is no agent to move.
	/// </summary>
	public void CriticalKnockBack( Character attacker ) {
		if( _isTownObject == true && gameObject.activeInHierarchy == true ) {
			return ;
		}

		if( _isBoss == true ) {
			return ;
		}

		// The knockback is skipped in the dead, knockback or skill states.
		// Any other state, or no state, goes ahead.
		if( _currentState != null &&
		   ( _currentState.StateType == CharacterStateType.eDead ||
		   _currentState.StateType == CharacterStateType.eKnockBack ||
		   _currentState.StateType == CharacterStateType.eSkill ) ) {
			return;
		}

		MoveStop();

		float knockDistance = 1.0f;
		float knockSpeed = 10f;

		if( _navAgent != null ) {
			_navAgent.updatePosition = true;
			_navAgent.angularSpeed = 0;
			_navAgent.speed =  knockSpeed;

			SetAvoidance( ObstacleAvoidanceType.NoObstacleAvoidance );
			Vector3 destPos = transform.localPosition + (attacker.transform.forward * knockDistance);
			StopCoroutine("MoveKnockBack");
			StartCoroutine("MoveKnockBack",destPos);
		}
	}

	/// <summary>
	/// Also cancels pulls and skill knockbacks, since they run the same coroutine. The avoidance
	/// and idle reset at the end of MoveKnockBack is then skipped.
	/// </summary>
	public void StopCriticalKnockBack() {
		StopCoroutine("MoveKnockBack");
	}
	
	/// <summary>
	/// Moves only when a state exists and it is neither dead nor skill. A stunned character keeps
	/// its stun state; any other state switches to knockback. For 0.1 s of frame time, the
	/// destination slides along the line: moveTime * 10 goes from 0 to 1, so at 0.05 s it is
	/// halfway. Lerp clamps t at 1.
	/// </summary>
	IEnumerator MoveKnockBack(Vector3 destPos ) {
		if( _currentState != null &&
		   _currentState.StateType != CharacterStateType.eDead &&
		   _currentState.StateType != CharacterStateType.eSkill
		   ) {
			
			if( _currentState.StateType != CharacterStateType.eStun ) {
				ChangeState(CharacterStateType.eKnockBack);
			}
			
			Vector3 currentPos= transform.localPosition;
			_navAgent.updateRotation = false;
			float moveTime = 0.0f;

			while (moveTime < 0.1f) {
				moveTime += Time.deltaTime;
				_navAgent.SetDestination(Vector3.Lerp(currentPos, destPos, moveTime * 10 ));
				_navAgent.destination = Vector3.Lerp(currentPos, destPos, moveTime * 10 );
				yield return new WaitForSeconds(0.01f);
			}
		}
		// After the move, high-quality avoidance is restored and the state returns to idle unless
		// the character is stunned. Rotation updates stay off until NavAgentEnable(true).
		SetAvoidance( ObstacleAvoidanceType.HighQualityObstacleAvoidance );
		if( _currentState.StateType != CharacterStateType.eStun ) {
			ChangeState(CharacterStateType.eIdle);
		}
	}
	
	/// <summary>
	/// Movement is blocked in the dead, stun, hide and knockback states. The skill state counts as
	/// able to move. _currentState must be set, since there is no null fallback here as there is in
	/// GetStateType.
	/// </summary>
	public bool IsMove() {
		if( _currentState.StateType == CharacterStateType.eDead || 
		   _currentState.StateType == CharacterStateType.eStun ||
		   _currentState.StateType == CharacterStateType.eHide ||
		   _currentState.StateType == CharacterStateType.eKnockBack ) {
			return false;
		}
		return true;
	}
	
	public GameObject GetHitBone() {
		return _hitBone;
	}

	/// <summary>
	/// Only characters with an agent get the effect. If the bone is found and attach is set, the
	/// effect is parented to the bone through NGUITools.AddChild. Otherwise it is spawned in the
	/// world at the bone's position, or at the character's if the bone is missing, and given the
	/// character's rotation. Each effect gets a DestroyTimer with the given frame count.
	/// </summary>
	public void AddEffectWithPrefab( string effectPath, bool attach, int frame, string bone ) {
		if ( _navAgent != null ) {
			GameObject effectPrefab = ResourceManager.Instance.RetrieveObject<GameObject>(effectPath);
			
			if (effectPrefab != null) {
				GameObject effect = null;
				
				GameObject hitbone = SystemUtil.FindChild(transform, bone);
				Vector3 effectPos = new Vector3(0,0,0);
				
				if( hitbone != null ) {
					if( attach == true) {
						effect = NGUITools.AddChild(hitbone, effectPrefab);
					}
					else {
						effect = (GameObject)Instantiate(effectPrefab);
						effectPos = hitbone.transform.position;
					}
				}
				else {
					effect = (GameObject)Instantiate(effectPrefab);
					effectPos  = transform.position;
				}
				
				Vector3 eulerRotation = transform.eulerAngles;
				// Attached effects keep the placement AddChild gives them under the bone.
				if(effect != null  && attach == false ) {
					effect.transform.position = effectPos;
					effect.transform.eulerAngles = eulerRotation;
				}
				
				DestroyTimer timer = effect.AddComponent<DestroyTimer>();
				timer.LengthFrame = frame;
			}
		}
	}
	
	public void SetAutoSkill( bool isAuto ) {
		_isAutoSkill = isAuto;
	}

	/// <summary>
	/// Counts as unbeatable while evading or while the unbeatable buff is active.
	/// </summary>
	public bool IsUnbeatable() {
		if( isEvastion == true) {
			return true;
		}

		if ( IsBuffOption( OptionTypeEnum.kUNBEATABLE ) == true ) {
			return true;
		}
	
		return false;
	}

	/// <summary>
	/// The buff point is divided by 100 and compared with an integer roll. Random.Range(1, 100) on
	/// ints gives 1 to 99, so a point of 5000 becomes 50 and succeeds on 50 of 99 rolls. Bosses in
	/// a boss raid are always immune, checked after the roll.
	/// </summary>
	public bool IsMezImmune() {
		if ( IsBuffOption( OptionTypeEnum.kMEZ_IMMUNE ) == true ) {
			int percent = ( int )GetBuffOptionPoint( OptionTypeEnum.kMEZ_IMMUNE );
			if (  Random.Range( 1, 100 ) <= ( int )( percent / 100.0f ) ) {
				return true;
			}
		}

		if ( BattleManager.Instance != null ) {
			if ( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid && _isBoss == true ) return true;	
		}

		return false;
	}

	public void AddDamageMissile(Missile missile) {
		_damageMissileList.Add(missile);
	}
	
	public int GetDamageMissileCount() {
		return _damageMissileList.Count;
	}
	
	/// <summary>
	/// List.Remove drops only the first matching entry, so a missile added twice needs two
	/// removals.
	/// </summary>
	public void RemoveDamageMissile(Missile missile) {
		_damageMissileList.Remove(missile);
	}
	
	/// <summary>
	/// Battle types not listed create nothing. PvP team and boss raid use the PvP team prefab,
	/// pinned to the top bone; boss raid also scales it to 0.3 and raises it 0.5. Without a top
	/// bone, the text is created with no CriticalTextUI. Other listed types use the plain critical
	/// text prefab.
	/// </summary>
	public void AddCriticalText() {
		GameObject parentCriticalTextUI = null;
		
		
		switch( BattleManager.Instance.GetCurrentBattleType()) {
		case BattleTypeEnum.kAdvQuest:
		case BattleTypeEnum.kChallengeTower:
		case BattleTypeEnum.kSkillTest:
			parentCriticalTextUI = AdvQuestUI.Instance.gameObject;
			break;
			
		case BattleTypeEnum.kPvpArena:
			parentCriticalTextUI = PvpArenaUI.Instance.gameObject;
			break;
			
		case BattleTypeEnum.kPvpTeam:
			parentCriticalTextUI = PvpTeamUI.Instance.gameObject;
			break;

		case BattleTypeEnum.kTownBattle:
			parentCriticalTextUI = TownBattleUI.Instance.gameObject;
			break;
		case BattleTypeEnum.kBossRaid:
			parentCriticalTextUI = BossRaidbattleUI.Instance.gameObject;
			break;
		}
		
		if( parentCriticalTextUI != null ) {
			
			GameObject criticalText = null;
			
			if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam )
			{
				criticalText = NGUITools.AddChild( parentCriticalTextUI, LinkObjects.Instance.CriticalTextPvpTeam );
				
				if( _topBoneObj != null ) {
					CriticalTextUI criticalUI = criticalText.AddComponent< CriticalTextUI >();
					criticalUI.SetCriticalText( _topBoneObj.transform.position );
				}
			}
			else if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid ) {
				criticalText = NGUITools.AddChild( parentCriticalTextUI, LinkObjects.Instance.CriticalTextPvpTeam );
				criticalText.transform.localScale = Vector3.one * 0.3f;

				if( _topBoneObj != null ) {
					CriticalTextUI criticalUI = criticalText.AddComponent< CriticalTextUI >();
					criticalUI.SetCriticalText( _topBoneObj.transform.position + Vector3.up * 0.5f );
				}
			} 
			else
			{
				criticalText = NGUITools.AddChild( parentCriticalTextUI, LinkObjects.Instance.CriticalText );
			}
		}
	}
	
	/// <summary>
	/// Shows the mark at most once per character. The flag is set even in battle types that create
	/// nothing, so no mark appears later.
	/// </summary>
	public void AddExclamationMark() {
		if( _bShowExclamationMark == false ) {
			_bShowExclamationMark = true;
			
			GameObject exclamationMark = null;
			if(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || 
			   BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower||
			   BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest) {
				exclamationMark = NGUITools.AddChild(AdvQuestUI.Instance.gameObject, LinkObjects.Instance.ExclamationMark);
				
				if( _topBoneObj != null ) {
					AttachTextUI attachTextUI = exclamationMark.AddComponent<AttachTextUI>();
					if( attachTextUI != null ) {
						attachTextUI.SetAttachObj( _topBoneObj );
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// PvP team is mapped to no parent, and boss raid is not listed, so both create no skill text.
	/// The name goes to the SkillTextUI already on the prefab.
	/// </summary>
	public void AddSkillText(string skillName) {
		GameObject parentCriticalTextUI = null;
		
		switch( BattleManager.Instance.GetCurrentBattleType()) {
		case BattleTypeEnum.kAdvQuest:
		case BattleTypeEnum.kChallengeTower:
		case BattleTypeEnum.kSkillTest:
			parentCriticalTextUI = AdvQuestUI.Instance.gameObject;
			break;
			
		case BattleTypeEnum.kPvpArena:
			parentCriticalTextUI = PvpArenaUI.Instance.gameObject;
			break;
			
		case BattleTypeEnum.kPvpTeam:
			parentCriticalTextUI = null;
			break;

		case BattleTypeEnum.kTownBattle:
			parentCriticalTextUI = TownBattleUI.Instance.gameObject;
			break;
		}
		
		if( parentCriticalTextUI != null ) {
			GameObject skillText = null;
			skillText = NGUITools.AddChild( parentCriticalTextUI, LinkObjects.Instance.SkillText );
			
			SkillTextUI skillTextUI = skillText.GetComponent<SkillTextUI>();
			if( skillTextUI != null) {
				skillTextUI.SetSkillName(skillName);
			}
		}
	}
	
	/// <summary>
	/// Same parent choice as critical text, except that skill test is not listed and so gets no
	/// evasion text. In boss raid the text is raised 0.5 above the top bone.
	/// </summary>
	public void AddEvasionText() {
		GameObject parentCriticalTextUI = null;
		
		switch( BattleManager.Instance.GetCurrentBattleType()) {
		case BattleTypeEnum.kAdvQuest:
		case BattleTypeEnum.kChallengeTower:
			parentCriticalTextUI = AdvQuestUI.Instance.gameObject;
			break;
			
		case BattleTypeEnum.kPvpArena:
			parentCriticalTextUI = PvpArenaUI.Instance.gameObject;
			break;
			
		case BattleTypeEnum.kPvpTeam:
			parentCriticalTextUI = PvpTeamUI.Instance.gameObject;
			break;

		case BattleTypeEnum.kTownBattle:
			parentCriticalTextUI = TownBattleUI.Instance.gameObject;
			break;
		case BattleTypeEnum.kBossRaid:
			parentCriticalTextUI = BossRaidbattleUI.Instance.gameObject;
			break;
		}
		
		if( parentCriticalTextUI != null ) {
			GameObject evasionText = NGUITools.AddChild( parentCriticalTextUI, LinkObjects.Instance.EvasionText );

			if( _topBoneObj != null ) {
				CriticalTextUI evasionUI = evasionText.AddComponent< CriticalTextUI >();
				if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid ) {
					evasionUI.SetCriticalText( _topBoneObj.transform.position + Vector3.up * 0.5f );
				}
				else {
					evasionUI.SetCriticalText( _topBoneObj.transform.position );
				}
			}
		}
	}
	
	private void ShowCriticalScreenEffect() {
		if( BattleManager.Instance.GetCurrentBattleType()  == BattleTypeEnum.kAdvQuest || 
		   BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower||
		   BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest) {
			NGUITools.AddChild( AdvQuestUI.Instance.gameObject, LinkObjects.Instance.CriticalScreenEffect );
		}
		else if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpTeam )
		{
			NGUITools.AddChild( PvpTeamUI.Instance.gameObject, LinkObjects.Instance.CriticalScreenEffect );
		}
		else if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle ) {
			NGUITools.AddChild( TownBattleUI.Instance.gameObject, LinkObjects.Instance.CriticalScreenEffect );
		}
		else if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena ) {
			NGUITools.AddChild( PvpArenaBattleUI.Instance.gameObject, LinkObjects.Instance.CriticalScreenEffect );
		}
		else if( BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid ) {
			NGUITools.AddChild( BossRaidbattleUI.Instance.gameObject, LinkObjects.Instance.CriticalScreenEffect );
		}
	}

	/// <summary>
	/// Resets every skill cool time and the accessory skill's cool time, skipping either one that
	/// is null.
	/// </summary>
	public void ClearSkillCoolTime() {
		if( _skillCoolTime != null ) {
			for( int i = 0; i < _skillCoolTime.Count; i++ ) {
				_skillCoolTime[i].ClearCoolTime();
			}
		}
		
		if( _accessorySkillCoolTime != null ) {
			_accessorySkillCoolTime.ClearCoolTime();
		}
	}
	
	public void SetLayer( string layername ) {
		int layer = LayerMask.NameToLayer(layername);
		NGUITools.SetLayer( gameObject, layer );
	}
	
	public void SetCostumeData( CostumeTableData costumeData )
	{
		_costumeData = costumeData;
	}

	/// <summary>
	/// Builds the buff table from _constellID on first use. Options with no entry return 0.
	/// </summary>
	public float GetConstellationBuff( OptionTypeEnum _type ) {
		if( _constellationBuff == null ) {
			SetConstellationBuff(_constellID);
		}

		if( _constellationBuff.ContainsKey(_type) == true ) {
			return (float)_constellationBuff[_type];
		}
		return 0;
	}

	/// <summary>
	/// Rebuilds the totals from scratch, so repeated calls never double count. Every table row with
	/// ID up to constellID adds its Option_Count to its option. Rows whose ID modulo 100 is 10 also
	/// add their extra option. For example, with rows 101 to 110 and constellID 110, all ten add
	/// their base option and row 110 also adds Add_Option_Count.
	/// </summary>
	public void SetConstellationBuff( int constellID ) {
		_constellID = constellID;
		_constellationBuff = new Dictionary<OptionTypeEnum, int >();
		List< ConstellationTableData > templist = Table<ConstellationTableData>.TableList.FindAll(val => val.ID <= constellID);
		
		for( int i = 0; i < templist.Count; i++ ) {
			if( _constellationBuff.ContainsKey( templist[i].OptionType ) ) {
				_constellationBuff[ templist[i].OptionType ] = _constellationBuff[ templist[i].OptionType ] + templist[i].Option_Count;
			}
			else {
				_constellationBuff.Add( templist[i].OptionType, templist[i].Option_Count );
			}
			
			if( templist[i].ID % 100 == 10 ) {
				if( _constellationBuff.ContainsKey( templist[i].Add_Option_Type ) ) {
					_constellationBuff[ templist[i].Add_Option_Type ] = _constellationBuff[ templist[i].Add_Option_Type ] + templist[i].Add_Option_Count;
				}
				else {
					_constellationBuff.Add( templist[i].Add_Option_Type, templist[i].Add_Option_Count );
				}
			}
		}
		
	}

	/// <summary>
	/// Sums the first factor of every leader option of the given type: options of 30 and 20 return
	/// 50. With no leader skill, it returns 0.
	/// </summary>
	public float GetLeaderSkillOptionPoint( OptionTypeEnum _Type ) {
		float retValue = 0.0f;
		if( leaderSkill != null && leaderSkill.OptionCodeData != null ) {
			for( int i = 0; i < leaderSkill.OptionCodeData.Length; i++ ) {
				if( leaderSkill.OptionCodeData[i].OptionType == _Type ) {
					retValue += leaderSkill.Option_Factor1_List[i];		
				}
			}
		}
		return retValue;
	}

	/// <summary>
	/// Same summing as the leader lookup, over the passive skill's sub-options.
	/// </summary>
	public float GetPassiveSubOptionPoint( OptionTypeEnum _Type ) {
		float retValue = 0.0f;
		if( _passiveSkill != null && _passiveSkill.SubOptionCodeData != null ) {
			for( int i = 0; i < _passiveSkill.SubOptionCodeData.Length; i++ ) {
				if( _passiveSkill.SubOptionCodeData[i].OptionType == _Type ) {
					retValue += _passiveSkill.SubOption_Factor1_List[i];		
				}
			}
		}
		return retValue;
	}

	/// <summary>
	/// Same summing over the passive skill's main options.
	/// </summary>
	public float getPassiveOptionPoint( OptionTypeEnum _Type ) {
		float retValue = 0.0f;
		if( _passiveSkill != null && _passiveSkill.OptionCodeData != null ) {
			for( int i = 0; i < _passiveSkill.OptionCodeData.Length; i++ ) {
				if( _passiveSkill.OptionCodeData[i].OptionType == _Type ) {
					retValue += _passiveSkill.Option_Factor1_List[i];		
				}
			}
		}
		return retValue;
	}

	/// <summary>
	/// Heals the attacker, not this character, by the given amount, with no lower bound. In PvP the
	/// attacker's uid is sent on both sides. The send is gated on this character's _pvpUID and has
	/// no play-character check.
	/// </summary>
	public void BloodSucking( Character attacker, int recoveryPoint ) {
		
		if ( _pvpMode == false ) {
			if ( attacker._barUI != null ) attacker._barUI.AddDamageEffect( recoveryPoint );
			
			attacker._hp = ( int )attacker._hp + recoveryPoint;
			if ( ( int )attacker._hp > ( int )attacker._maxHp ) attacker._hp = attacker._maxHp;
		}
		else {
			if ( PvpArenaManager.Instance != null && PvpArenaManager.Instance._pvpArenaReady != null && PvpArenaManager.Instance._pvpArenaReady.is_start == true && PvpArenaManager.Instance._pvpArenaReady.user_uid == _pvpUID )
				PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_SetDamage( attacker._pvpUID, attacker._pvpUID, -recoveryPoint, false, false ); 
		}
	}
}
