/*
 * Moves a character, runs its state machine, does its per-frame upkeep and spawns its effects and
 * base-attack hits. MoveToPoint hands a destination to the NavMeshAgent and picks run or dash
 * speed and animation from the scene singleton present, the side, the current state and the target
 * distance; MoveSet teleports with Warp instead. ChangeState is the single entry point for
 * switching states: it filters requests, stops the old state, looks up the new one in _stateDic,
 * executes it and keeps _prevState for ChangePrevState. LateUpdate runs independent checks each
 * frame, some throttled by real time, and may call MoveToPoint and ChangeState itself. The effect
 * helpers load a prefab from the effect table, either attach it to a bone or spawn it loose, and
 * scale its particles by _fxScale.
 */
using UnityEngine;


public partial class Character : MonoBehaviour
{
    /// <summary>
    /// Does nothing unless the character is active, has an agent and _moveActive is set, so in
    /// those cases the destination, speed and animation stay as they were.
    /// </summary>
    public void MoveToPoint(Vector3 movePos)
	{
        if (!IsActive() || !_navAgent)
            return;

        if (!_moveActive)
            return;

        if (_navAgent.hasPath)
        {
			// 중복체크
            _navAgent.Stop();
        }
        
        // Unity's Vector3 equality is approximate, so a destination within a tiny distance of the
        // current local position counts as no move and changes nothing.
        if (movePos != transform.localPosition)
        {
            // Assigning a destination to a disabled agent or an inactive object fails, so the
            // method returns before touching the agent.
            if (_navAgent.enabled == false || !_navAgent.gameObject.activeSelf) {
				return;
			}

            // Only a skill state carries a skill, and its UseDashCheck flag decides below whether
            // a nearby target allows a dash.
            ActiveSkillLevelData nowActiveSkill = null;
            if (_currentState.StateType == CharacterStateType.eSkill)
            {
                nowActiveSkill = (_currentState as CharacterSkillState)._skill;
            }

            _navAgent.destination = movePos;
            // There are two rule sets. The first applies when the test scene singleton exists and
            // reads its button flag; the other reads Main's flag and also takes PvP mode into
            // account.
            if (TestMain.Instance != null)
            {
                // In this branch an enemy runs no matter what its target is.
                if (_isEnemy)
                {
                    SetMoveSpeed(_runSpeed);
                    PlayAnimation("run");
                }
                else if (_currentState != null && _currentState.StateType == CharacterStateType.eMove)
                {
                    SetMoveSpeed(_runSpeed);
                    PlayAnimation("run");
                }
                else if ( TestMain.Instance.onLeftButtonDown==false  && _target != null && Vector3.Distance(transform.localPosition, _target.transform.localPosition) < _dashDistance
                    && Vector3.Distance(transform.localPosition, _target.transform.localPosition) > 1 && !IsPlayAnimation("dash"))
                {
                    // 액티브스킬에 돌진을 넣어줄경우를 체크.
                    if(nowActiveSkill!=null)
                    {
                        // Reached only when the button is up, a target exists, no dash is playing
                        // and the distance lies strictly between 1 and _dashDistance. With
                        // _dashDistance 5, a target 3 units away can dash, while one at 0.5 or 6
                        // falls through to the plain run branch.
                        if (nowActiveSkill.skillInfoData.UseDashCheck == true)
                        {
                            SetMoveSpeed(_dashSpeed);
                            PlayAnimation("dash");
                        }
                        else
                        {
                            SetMoveSpeed(_runSpeed);
                            PlayAnimation("run");
                        }                               
                    }
                    else
                    {
                        SetMoveSpeed(_dashSpeed);
                        PlayAnimation("dash");
                    }
                }
                else if (!IsPlayAnimation("dash") && !IsPlayAnimation("run"))
                {
                    // Runs only when neither dash nor run is playing, so a dash already under way
                    // keeps its speed and animation instead of restarting.
                    SetMoveSpeed(_runSpeed);
                    PlayAnimation("run");
                }

                // Holding the button drops any dash chosen above back to run speed, but a dash
                // animation that just started keeps playing.
                if (TestMain.Instance.onLeftButtonDown)
                    SetMoveSpeed(_runSpeed);
            }
            else
            {
                // Here an enemy runs without further checks only outside PvP; a PvP enemy goes
                // through the same dash rules as the player side.
                if (_isEnemy && !_pvpMode)
                {
                    SetMoveSpeed(_runSpeed);
                    PlayAnimation("run");
                }
                else if (_currentState != null && _currentState.StateType == CharacterStateType.eMove)
                {
                    SetMoveSpeed(_runSpeed);
                    PlayAnimation("run");
                }
                else if (Main.Instance && Main.Instance.onLeftButtonDown == false && _target != null && Vector3.Distance(transform.localPosition, _target.transform.localPosition) < _dashDistance
                    && !IsPlayAnimation("dash"))
                {
                    // Inside dash range, PvP mode or a target within 1 unit gives a run instead of
                    // a dash.
                    if (_pvpMode == false && Vector3.Distance(transform.localPosition, _target.transform.localPosition) > 1)
                    {
                        // 액티브스킬에 돌진을 넣어줄경우를 체크.
                        if (nowActiveSkill != null)
                        {
                            if (nowActiveSkill.skillInfoData.UseDashCheck == true)
                            {
                                SetMoveSpeed((float)_dashSpeed);
                                PlayAnimation("dash");
                            }
                            else
                            {
                                SetMoveSpeed(_runSpeed);
                                PlayAnimation("run");
                            }
                        }
                        else
                        {
                            SetMoveSpeed((float)_dashSpeed);
                            PlayAnimation("dash");
                        }
                    }
                    else
                    {
                        SetMoveSpeed(_runSpeed);
                        PlayAnimation("run");
                    }
                }
                else if (_animation != null && !IsPlayAnimation("dash") && !IsPlayAnimation("run"))
                {
                    // Same fallback as the test branch, but only when _animation is set.
                    SetMoveSpeed((float)_runSpeed);
                    PlayAnimation("run");
                }

                if (Main.Instance && Main.Instance.onLeftButtonDown)
                    SetMoveSpeed(_runSpeed);
            }

			// Turns position updates back on after NavMeshAgentStopMove and restores the turn rate
			// to kMaxAngularSpeed, so each move that gets past the checks resumes normal steering.
			_navAgent.updatePosition = true;
            _navAgent.updateRotation = true;
            _navAgent.angularSpeed = kMaxAngularSpeed;
        }
    }

    /// <summary>
    /// With updatePosition off, the agent can keep simulating while the transform stays put;
    /// MoveToPoint is what turns it back on.
    /// </summary>
    public void NavMeshAgentStopMove()
	{
		if(_navAgent)
			_navAgent.updatePosition = false;
    }

    /// <summary>
    /// Teleports instead of walking. It fetches the agent lazily, halts any path, then Warp puts
    /// the agent and the transform at pos. Unlike MoveToPoint, it skips the active and _moveActive
    /// checks.
    /// </summary>
    public void MoveSet(Vector3 pos)
	{
		if (_navAgent == null)
		{
			_navAgent = gameObject.GetComponent<NavMeshAgent>();
		}
		
		if (_navAgent.hasPath)
		{
			// 중복체크
			_navAgent.Stop();
		}
		
		_navAgent.Warp(pos);
	}

	void OnDestroy()
	{
		if (_barUI != null && _barUI.gameObject != null)
		{
			//hpbar는 NGUI로 가지고 있기 때문에 리소스 언로드 타이밍에 터지는 현상이 있어서 딜레이를 주어 해결한다
			GameObject.Destroy(_barUI.gameObject, 1.0f);
			_barUI = null;
		}

		// The boss HP bar is destroyed at once, unlike the delayed HP bar above.
		if (_bossHpBar != null)
		{
			GameObject.Destroy(_bossHpBar.gameObject);
			_bossHpBar = null;
		}

		_buffList.Clear();
		_skillCoolTime.Clear();
        _skillProperty.Clear();

		// Each entry is nulled, the list is cleared and then the reference itself is dropped, so
		// any later use of _anmationResList on this object meets null.
		for (int i = 0; i < _anmationResList.Count; i++)
        {
			_anmationResList[i] = null;

		}
		_anmationResList.Clear();
		_anmationResList = null;

		// Hides the direction effect the same way ChangeState does when it enters eHide.
		MonsterDirectionEffect mbComp = gameObject.GetComponent<MonsterDirectionEffect>();
		if(mbComp != null)
		{
			mbComp.HideEffect();
		}
	}

	/// <summary>
	/// Each section below stands alone. The half-second and one-second throttles use
	/// realtimeSinceStartup, which Time.timeScale does not affect, while the danger timer adds up
	/// scaled deltaTime.
	/// </summary>
	void LateUpdate()
	{
        if (!gameObject.activeSelf)
            return;

		if (Time.realtimeSinceStartup - _lastUpdateTime > 0.5f) 
		{
			_lastUpdateTime = Time.realtimeSinceStartup;

			//0.5초마다 한번씩 호출하도록 해둔다
			if(isHitShader == true)
			{
				ResetHitShader();
			}
		}

        // The HP bar is a separate object, so its active flag and its progress bar's are copied
        // from this object, but only when they differ.
        if (_barUI != null && gameObject.activeSelf != _barUI.gameObject.activeSelf)
        {
			_barUI.gameObject.SetActive(gameObject.activeSelf);

			if (_barUI._progressBar != null)
				_barUI._progressBar.SetActive(gameObject.activeSelf);
		}

		//자동으로 타겟을 잡아야 할 경우 어그로를 수정한다
		if (BattleManager.Instance && _target != null && _isHero)
		{
			// Each battle type reads its auto flag from a different manager; other battle types
			// are not retargeted here.
			if((BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest && QuestManager.Instance.IsAuto) || 
				(BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle && TownBattleManager.Instance.IsAuto) ||
                (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower && QuestManager.Instance.IsChallengeAuto))
            {
				//자동전투일 경우에는 업데이트 연산으로 처리를 한다
				if (Time.realtimeSinceStartup - _agroCheckTime > 1)
				{
					if (Time.realtimeSinceStartup - _agroStartTime > 1f && Time.realtimeSinceStartup - _agroStartTime > 1f)
					{
						// The check time is stamped only after the one-second window, so
						// retargeting is tried at most once per second of real time.
						_agroCheckTime = Time.realtimeSinceStartup;

						// Only a target more than 7 units away is replaced by whatever
						// GetFindAttackTarget returns; a nearer target is kept even in auto mode.
						if (Vector3.Distance(transform.localPosition, _target.transform.localPosition) > 7f)
						{
							_target = CharacterManager.Instance.GetFindAttackTarget(this);
						}
					}
				}

			}
		}

		if(!_isEnemy)
        {
			if(BattleManager.Instance)
            {
				if((BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle ||
                    BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower))
                {
                    // Only the character the player controls asks PlayerManager to check for an
                    // auto change, and it does so every frame in these three battle types.
                    if(PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() == this)
                    {
						PlayerManager.Instance.AutoChangeCheck();
					}
                }
            }
        }

		// 체력이 30% 보다 작을시에 경고 이펙트를 뿌려줍니다
		lastShowDangerTimer += Time.deltaTime;
		// With _maxHp 1000, _hp 299 triggers the effect and 300 does not. Resetting the timer
		// limits the effect to about once per second while HP stays low, and team PvP is excluded.
		if (_isEnemy == false && BattleManager.Instance &&  BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpTeam
			&& PlayerManager.Instance && PlayerManager.Instance.GetPlayCharacter() == this && _hp < _maxHp * 0.3f && lastShowDangerTimer > 1f )
        {
            ShowCriticalScreenEffect();
			lastShowDangerTimer = 0;
        }

		// 튜토리얼 진행 중에는 생명력이 60% 아래로 떨어지지 않도록 한다
		if ((ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay) || (TutorialUI.Instance && TutorialUI.Instance._isAdvQuestPlay))
		{
			// The clamp runs every frame, so with _maxHp 1000, damage down to 450 is raised back
			// to 600 at the next LateUpdate.
			if (PlayerManager.Instance.GetPlayCharacter() != null && PlayerManager.Instance.GetPlayCharacter() == this && PlayerManager.Instance.GetPlayCharacter()._hp < _maxHp * 0.6f)
			{
				PlayerManager.Instance.GetPlayCharacter()._hp = (SecureInt)(_maxHp * 0.6f);
			}
		}

		// 보스레이드 보스의 특정 애니메이션 중에는 정면을 바라보게 한다
		if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid && _isBoss == true)
		{
			// Sets the local rotation to 180 degrees about Y in every frame these animations play,
			// overriding any rotation the agent applied.
			if(IsPlayAnimation("skill2") || IsPlayAnimation("appear") || IsPlayAnimation("win"))
				transform.localRotation = Quaternion.Euler(Vector3.up * 180f);
		}

		// 패시브 스킬 체크
		if(!IsHide() && !IsDead && _currentState.StateType != CharacterStateType.eWait && _passiveSkill != null && passiveCoolTime != null && !_passiveSkill.ConditionOptionCheck && passiveCoolTime._waitCoolTime <= 0)
        {
			// The flag starts false, so a passive with neither HpCondition nor RateCondition never
			// fires.
			bool isActiveSkill = false;

			if (_passiveSkill.HpCondition)
            {
				// A _maxHp of 0 skips the ratio and leaves the flag false.
				if(_maxHp > 0)
                {
					// The HP ratio is in basis points: 250 of 1000 gives 2500, which fires for a
					// range of 2000–5000 but not 3000–5000. Both bounds are inclusive.
					float fHP = ((float)_hp / (float)_maxHp) * 10000f;
					if (fHP <= _passiveSkill.ConditionHP_Max && fHP >= _passiveSkill.ConditionHP_Min)
					{
						isActiveSkill = true;
					}
					else
                    {
						isActiveSkill = false;
                    }
				}
			}

			if (_passiveSkill.RateCondition)
			{
				// The roll happens only when there is no HP condition or the HP condition passed,
				// so a skill with both conditions needs both to pass.
				if (!_passiveSkill.HpCondition || isActiveSkill)
                {
					// The roll runs from 1 to 10000 against UseConditionRate in basis points. It
					// repeats every frame while the cooldown is zero, so a rate of 2500 is roughly
					// a 25% chance per frame, not per cooldown.
					int nRand = NGUITools.RandomRange(1, 10000);
					if (nRand <= _passiveSkill.UseConditionRate)
						isActiveSkill = true;
					else
						isActiveSkill = false;
				}
			}

			if (isActiveSkill)
            {
                // Outside the arena the passive resolves locally. In the arena only the character
                // whose _pvpUID matches the ready user's uid sends the request, and every other
                // character does nothing.
                if (BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpArena)
                {
					PassiveSkillTargetCheck(this, _passiveSkill);
				}
				else if (_pvpUID == PvpArenaManager.Instance._pvpArenaReady.user_uid)
				{
					PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_Passive(_pvpUID);
				}
			}
        }

		//스킬 테스트 일 경우 움직임을 제한한다
		if(_isEnemy)
        {
			// Skill-test enemies are healed to full and tied to a marker.
			if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
			{
				if(_hp < _maxHp)
                {
					_hp = _maxHp;
                }

				Vector3 checkVector = Vector3.zero;
				// The marker index comes from the digits 0 to 5 in the object name, and the
				// highest one found wins: a name holding both 1 and 3 uses marker 3. With no
				// digit, checkVector stays at the world origin.
				for (int i = 0; i < 6; i++)
				{
					if (gameObject.name.Contains(i.ToString()))
					{
						checkVector = QuestManager.Instance._skillTestEnemmyPos[i].transform.position;
					}
				}
				// Beyond 3 units the enemy walks back. MoveToPoint is called first, so the
				// destination is set before the move state executes.
				if (Vector3.Distance(transform.position, checkVector) > 3)
				{
					MoveToPoint(checkVector);
					ChangeState(CharacterStateType.eMove);
				}
			}
		}


	}

	/// <summary>
	/// Returns to the state before the current one, passing through eShow first unless that state
	/// was hide or dead.
	/// </summary>
	public void ChangePrevState()
	{
		if (_prevState != null)
		{
			// The copy is needed because each ChangeState call below overwrites _prevState.
			CharacterState tempState = _prevState;
			if(_prevState.StateType != CharacterStateType.eHide && _prevState.StateType != CharacterStateType.eDead)
            {
				ChangeState(CharacterStateType.eShow);
			}
			ChangeState(tempState.StateType);
		}
	}

	public void ChangeState(CharacterStateType stateType)
	{
		if (stateType == CharacterStateType.eHide)
		{
			// Entering eHide also hides the direction effect, as OnDestroy does.
			MonsterDirectionEffect mbComp = gameObject.GetComponent<MonsterDirectionEffect>();
			if (mbComp != null)
			{
				mbComp.HideEffect();
			}
		}
		//보스레이드 광폭화 모드의 경우에는 몬스터가 사라지거나 대기 상태로 돌아가지 못하도록 한다
		if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
		{
			if (_isBoss == true && BossRaidManager.Instance._isCrazyMode == true)
			{
				// A crazy-mode raid boss ignores every state change except eNone and eWait.
				if (stateType != CharacterStateType.eNone && stateType != CharacterStateType.eWait)
					return;
			}
		}

		if(stateType != CharacterStateType.eHide || stateType != CharacterStateType.eDead)
			ShowObj();

		//몹들의 경우 단한번만 죽어야 하므로 체크를 해준다.
		if (stateType == CharacterStateType.eDead)
		{
			// A second eDead request while already dead returns here, so the dead state's
			// StateStop and Execute do not run again.
			if(_currentState != null)
            {
				if (_currentState.StateType == CharacterStateType.eDead)
				{
					return;
				}
			}
		}

		//가드 상태에서는 무조건 다른 상태로 이동할 수 없도록 한다
		//일단은 기본상황이 도망치는 상황이 아니라면 그런것으로 화면에 그려준다
		if(_currentState != null)
        {
			// While evading, only eNone, eHide or eDead can replace the state; any other request
			// leaves the evasion in place.
			if(_currentState.StateType == CharacterStateType.eEvastion)
            {
				if(stateType != CharacterStateType.eNone && stateType != CharacterStateType.eHide && stateType != CharacterStateType.eDead)
                {
					return;
                }
            }
        }
		

		if(BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
		{
			if(_isEnemy)
            {
				if(stateType == CharacterStateType.eAttack || stateType == CharacterStateType.eSkill)
                {
					// For skill-test enemies, attack and skill are rewritten instead of refused,
					// so the enemy goes into eWait.
					stateType = CharacterStateType.eWait;
                }
			}
		}

		if(_isCurPlayerCharacter == true)
        {
            if(stateType == CharacterStateType.eAttack)
            {
				// When the controlled character starts attacking, the joystick manager is flagged
				// to search for a target.
				JoyStickManager.Instance.isTargetSearching = true;
			}
        }
        
		// Any change to the agent radius is undone on each state change that gets this far.
		if(NavAgent != null && NavAgent.radius != OriNavAgentRadius)
        {
            NavAgent.radius = OriNavAgentRadius;
        }

		// Order matters: record the previous state, stop the old one, then look up and execute the
		// new one. A stateType missing from _stateDic makes TryGetValue set _currentState to null,
		// so the character ends with no state.
		_prevState = _currentState;
		if (_currentState != null)
			_currentState.StateStop();

		if (_stateDic != null)
			_stateDic.TryGetValue(stateType, out _currentState);

		// On the first transition _prevState takes the new state instead of staying null.
		if (_prevState == null)
			_prevState = _currentState;

		if (_currentState != null)
			_currentState.Execute();
	}

	/// <summary>
	/// Unity calls this when this object's collider is clicked; only enemies react.
	/// </summary>
	void OnMouseDown()
	{
		if (_isEnemy)
		{
			if((BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower))
            {
				// In quest and tower battles, clicks are ignored while the boss is appearing.
				if (QuestManager.Instance.GetQuestState() == QuestState.kBossAppear)
					return;
			}
			

			if ((BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest ||
				BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower || BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest))
			{
				// In these modes one click marks this enemy, stops the player character and makes
				// this enemy its target.
				CharacterAddEffectOnTop(EffectID.kTargeting, true);
				if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
				{
					PlayerManager.Instance.GetPlayCharacter().MoveStop();
					PlayerManager.Instance.GetPlayCharacter()._target = this;
				}
			}
			else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena && _currentState != null && _currentState.StateType != CharacterStateType.eDead && !IsDead)
			{
				CharacterAddEffectOnTop(EffectID.kTargeting, true);
				if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
				{
					PlayerManager.Instance.GetPlayCharacter().MoveStop();
				}

				for (int i = 0; i < PvpArenaBattleUI.Instance._arenaBattleRankList.Length; i++)
				{
					// In the arena the first click only highlights the matching rank entry, and a
					// click while that entry is already IsTarget makes this enemy the player's
					// target. Every other entry is cleared, so at most one stays highlighted.
					if (PvpArenaBattleUI.Instance._arenaBattleRankList[i]._userUID == _pvpUID && PlayerManager.Instance.GetPlayCharacter() != null 
						&& PlayerManager.Instance.GetPlayCharacter()._pvpUID != _pvpUID)
					{
						if (PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget)
						{
							PlayerManager.Instance.GetPlayCharacter()._target = this;
						}
						else
						{
							PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget = true;
							PvpArenaBattleUI.Instance._arenaBattleRankList[i]._selectedBG.SetActive(true);
						}
					}
					else
					{
						PvpArenaBattleUI.Instance._arenaBattleRankList[i].IsTarget = false;
						PvpArenaBattleUI.Instance._arenaBattleRankList[i]._selectedBG.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns null when the table entry, the agent or the prefab is missing. An attached effect
	/// becomes a child of the named bone; a loose effect is created at the bone, or at the
	/// character, with the character's rotation.
	/// </summary>
	public GameObject CharacterAddEffect(EffectID effectID, bool attach)
	{
		EffectInfo effectInfo = EffectInfoTable.GetPropertyFromEffectID(effectID);
		if (_navAgent == null)
		{
			_navAgent = gameObject.GetComponent<NavMeshAgent>();
		}

		if (effectInfo != null && _navAgent != null)
		{
			// The sound plays before the prefab is checked, so a missing prefab still makes its
			// sound.
			if (!string.IsNullOrEmpty(effectInfo.EffectSound))
				SoundManager.Instance.PlaySound(effectInfo.EffectSound);
			GameObject effective = ResourceManager.Instance.RetrieveObject<GameObject>(effectInfo.PrefabPath);
			if (effective != null)
			{
				GameObject effectObj = null;
				GameObject boneTranf = SystemUtil.FindChild(transform, effectInfo.Bone);
				Vector3 effectPos = new Vector3(0, 0, 0);
				if (boneTranf != null)
				{
					if (attach)
					{
						effectObj = NGUITools.AddChild(boneTranf, effective);
					}
					else
					{
						effectObj = (GameObject)Object.Instantiate(effective);
						effectPos = boneTranf.transform.position;
					}
				}
				else
				{
					effectObj = (GameObject)Object.Instantiate(effective);
					if (attach)
					{
						// With attach but no bone, the effect is parented to the character's
						// parent rather than to the character, so it does not follow the
						// character's movement.
						effectObj.transform.parent = transform.parent;
						effectPos = transform.localPosition;
					}
					else
					{
						effectPos = transform.position;
					}
				}

				Vector3 effectRotation = transform.eulerAngles;
				// Only loose effects get a position and rotation here; attached ones keep the
				// transform that AddChild gave them.
				if (effectObj != null && !attach)
				{
					effectObj.transform.position = effectPos;
					effectObj.transform.eulerAngles = effectRotation;
				}

				SetFxScale(effectObj);

				return effectObj;
			}
		}

		return null;
	}

	/// <summary>
	/// 캐릭터의 이펙트
	/// </summary>
	void SetFxScale(GameObject effectObj)
	{
		if (_isPortal == true)
			return;

		float fxScale = _fxScale;
		ParticleEmitter[] PeComps = effectObj.GetComponentsInChildren<ParticleEmitter>();
		foreach (var pe in PeComps)
		{
			pe.minSize *= fxScale;
			pe.maxSize *= fxScale;
			pe.worldVelocity *= fxScale;
			pe.localVelocity *= fxScale;
			pe.rndVelocity *= fxScale;
			pe.emitterVelocityScale *= fxScale;
		}

		ParticleAnimator[] PaComps = effectObj.GetComponentsInChildren<ParticleAnimator>();
		foreach (var pa in PaComps)
		{
			pa.sizeGrow *= fxScale;
			pa.force *= fxScale;
			pa.rndForce *= fxScale;
		}

		ParticleRenderer[] PrComps = effectObj.GetComponentsInChildren<ParticleRenderer>();
		foreach (var pr in PrComps)
		{
			pr.lengthScale *= fxScale;
			pr.velocityScale *= fxScale;
			pr.maxPartileSize *= fxScale;
			pr.maxParticleSize *= fxScale;
		}

		ParticleSystem[] PsComps = effectObj.GetComponentsInChildren<ParticleSystem>();
		foreach (var ps in PsComps)
		{
			ps.startSize *= fxScale;
		}
	}

	/// <summary>
	/// Works like CharacterAddEffect, except that it plays the sound only after the prefab loads
	/// and, for loose effects, pushes the position toward the main camera.
	/// </summary>
	public GameObject CharacterAddEffectOnTop(EffectID effectID, bool attach)
	{
		EffectInfo effectInfo = EffectInfoTable.GetPropertyFromEffectID(effectID);
		if (effectInfo != null)
		{
			GameObject effective = ResourceManager.Instance.RetrieveObject<GameObject>(effectInfo.PrefabPath);

			if (_navAgent == null)
			{
				_navAgent = gameObject.GetComponent<NavMeshAgent>();
			}

			if (effective != null && _navAgent != null)
			{
				if (!string.IsNullOrEmpty(effectInfo.EffectSound))
					SoundManager.Instance.PlaySound(effectInfo.EffectSound);
				GameObject effectObj = null;
				GameObject boneTranf = SystemUtil.FindChild(transform, effectInfo.Bone);
				Vector3 effectPos = new Vector3(transform.position.x, transform.position.y + _navAgent.height / 2, transform.position.z);
				if (boneTranf != null)
				{
					if (attach)
					{
						effectObj = NGUITools.AddChild(boneTranf, effective);
					}
					else
					{
						effectObj = (GameObject)Object.Instantiate(effective);
						effectPos = boneTranf.transform.position;
					}
				}
				else
				{
					effectObj = (GameObject)Object.Instantiate(effective);
					if (attach)
					{
						effectObj.transform.parent = transform.parent;
						effectPos = gameObject.transform.localPosition;
					}
					else
					{
						effectPos = gameObject.transform.position;
					}
				}

				// The offset lies along the line from the character to Camera.main and is 1.5
				// times the agent radius, so a radius of 0.4 moves the effect 0.6 units toward the
				// camera and draws it in front of the body. It only matters for loose effects.
				Vector3 dirVec = Camera.main.transform.position - gameObject.transform.position;
				dirVec.Normalize();
				effectPos = effectPos + (dirVec * (_navAgent.radius * 1.5f));

				Vector3 effectRotation = _navAgent.transform.eulerAngles;
				if (effectObj != null && !attach)
				{
					effectObj.transform.position = effectPos;
					effectObj.transform.eulerAngles = effectRotation;
				}

				SetFxScale(effectObj);
				return effectObj;
			}
		}

		return null;
	}

	/// <summary>
	/// Works like CharacterAddEffect, but it needs _navAgent to be set already, since it does not
	/// fetch the agent lazily, and it names the spawned object after the EffectID.
	/// </summary>
	public GameObject CharacterAddEffectOnTime(EffectID effectID, bool attach, int frame)
	{
		EffectInfo effectInfo = EffectInfoTable.GetPropertyFromEffectID(effectID);

		if (effectInfo != null && _navAgent != null)
		{
			if (!string.IsNullOrEmpty(effectInfo.EffectSound))
				SoundManager.Instance.PlaySound(effectInfo.EffectSound);
			GameObject effective = ResourceManager.Instance.RetrieveObject<GameObject>(effectInfo.PrefabPath);
			if (effective != null)
			{
				effective.name = effectID.ToString();

				GameObject effectObj = null;
				GameObject boneTranf = SystemUtil.FindChild(transform, effectInfo.Bone);
				Vector3 effectPos = new Vector3(0, 0, 0);
				if (boneTranf != null)
				{
					if (attach)
					{
						effectObj = NGUITools.AddChild(boneTranf, effective);
					}
					else
					{
						effectObj = (GameObject)Object.Instantiate(effective);
						effectPos = boneTranf.transform.position;
					}
				}
				else
				{
					effectObj = (GameObject)Object.Instantiate(effective);
					if (attach)
					{
						if(effectObj != null)
							effectObj.transform.parent = transform.parent;

						effectPos = transform.localPosition;
					}
					else
					{
						effectPos = transform.position;
					}
				}

				Vector3 effectRotation = transform.eulerAngles;
				if (effectObj != null && !attach)
				{
					effectObj.transform.position = effectPos;
					effectObj.transform.eulerAngles = effectRotation;
				}

				effectObj.name = effectID.ToString();
				if (effectObj != null)
					SetFxScale(effectObj);
				return effectObj;
			}
		}

		return null;
	}
	
	// Attacked without animation event
	public void Attacked()
	{
		// Runs only in an attack state with a target. The current base attack index selects the
		// skill, and the skill's shape decides between direct damage, missiles and a line box.
		if (_target != null && _currentState && _currentState.StateType == CharacterStateType.eAttack)
		{
			CharacterAttackState baseAttackState = (CharacterAttackState)_currentState;

            int baseAttackIndex = baseAttackState.GetCurrectBaseAttackIdx();

			ActiveSkillLevelData BaseAttackSkill = _baseAttackSkillProproperty[baseAttackIndex];

			switch (BaseAttackSkill.skillInfoData.UseTargetEnum)
            {
				// A self-targeting skill makes this character the target and keeps the real target
				// in _saveTarget, to be restored after the hit.
				case SkillUseTarget.Self:
					if(_target != null)
                    {
						_saveTarget = _target;
                    }
					_target = this;
					break;
				case SkillUseTarget.Enemy:

					break;
            }

			switch (BaseAttackSkill.skillInfoData.ShapeType)
			{
				case SkillShapeType.kRange:
                case SkillShapeType.kTargetRange:
                case SkillShapeType.kCorn:
					// Area shapes call Damage on _target directly, with no projectile.
					_target.Damage(this, 0, BaseAttackSkill, HitCount);
					break;
				case SkillShapeType.kDirection:
				case SkillShapeType.kGuidance:
				case SkillShapeType.kChain:
					// One missile spawns at the Shot bone, or at the character's position if there
					// is none, with the character's rotation, and its Missile component carries
					// the skill to _target.
					string fileName = "Resources/Arts/Effect/fx_Projectile/" + BaseAttackSkill.skillInfoData.MissileEffectCode;
					GameObject effect = ResourceManager.Instance.RetrieveObject<GameObject>(fileName);
					if (effect != null)
					{
						GameObject effectObj = (GameObject)Object.Instantiate(effect);
						GameObject Bone = SystemUtil.FindChild(transform, "Shot");
						Vector3 effectPos = new Vector3(0, 0, 0);
						if(Bone != null)
                        {
							effectPos = Bone.transform.position;
						}
                        else
                        {
							effectPos = transform.position;
						}
						Vector3 effectRotation = transform.eulerAngles;
						effectObj.transform.position = effectPos;
						effectObj.transform.eulerAngles = effectRotation;
						Missile missileComp = effectObj.GetComponent<Missile>();
						missileComp.Fire(this, _target, BaseAttackSkill, HitCount);
					}
					break;
				case SkillShapeType.kMultiShot:
					fileName = "Resources/Arts/Effect/fx_Projectile/" + BaseAttackSkill.skillInfoData.MissileEffectCode;
					effect = ResourceManager.Instance.RetrieveObject<GameObject>(fileName);
					if (effect != null)
					{
						GameObject effectObj = (GameObject)Object.Instantiate(effect);
						GameObject Bone = SystemUtil.FindChild(transform, "Shot");
						Vector3 effectPos = new Vector3(0, 0, 0);
						if (Bone != null)
						{
							effectPos = Bone.transform.position;
						}
						else
						{
							effectPos = transform.position;
						}
						Vector3 effectRotation = transform.eulerAngles;
						effectObj.transform.position = effectPos;
						effectObj.transform.eulerAngles = effectRotation;
						Missile missileComp = effectObj.GetComponent<Missile>();
						missileComp.Fire(this, _target, BaseAttackSkill, HitCount);
					}

					//멀티샷의 경우 추가로 생성점을 붙여서 발사할수 있도록 한다
					GameObject multiShots = SystemUtil.FindChild(transform, "Shot");
					if (multiShots)
					{
						for (int i = 0; i < multiShots.transform.childCount; i++)
						{
							fileName = "Resources/Arts/Effect/fx_Projectile/" + BaseAttackSkill.skillInfoData.MissileEffectCode;
							effect = ResourceManager.Instance.RetrieveObject<GameObject>(fileName);
							if (effect != null)
							{
								GameObject effectObj = (GameObject)Object.Instantiate(effect);
								Transform temp = multiShots.transform.GetChild(i);
								Vector3 effectPos = new Vector3(0, 0, 0);
								if (temp != null)
								{
									effectPos = temp.position;
								}
								else
								{
									effectPos = transform.position;
								}
								Vector3 effectRotation = transform.eulerAngles;
								effectObj.transform.position = effectPos;
								effectObj.transform.eulerAngles = effectRotation;
								Missile missileComp = effectObj.GetComponent<Missile>();
								missileComp.Fire(this, _target, BaseAttackSkill, HitCount);
							}

						}
					}
					break;
				case SkillShapeType.kLine:
					// Line shapes spawn the LineBoxObject and leave finding hits to LineBoxCheck.
					GameObject lineBox = LinkObjects.Instance.LineBoxObject;
					GameObject lineBoxObj = (GameObject)Object.Instantiate(lineBox);
					LineBoxCheck boxChkComp = lineBoxObj.GetComponent<LineBoxCheck>();
					boxChkComp.BoxCheck(this, BaseAttackSkill, HitCount);
					break;

				default:
					break;
			}
			
			// After a self skill, the saved target comes back. If the saved target was this
			// character itself, _target ends up null instead.
			if (_saveTarget != null)
			{
				if(_saveTarget == _target)
                {
					_target = null;
				}
                else
                {
					_target = _saveTarget;
				}
				_saveTarget = null;
			}
		}
	}

	// 스킬 애니메이션 이벤트 함수
	public void SkillAttackedEvent(int skillNumber)
	{
		ActiveSkillLevelData ActiveSkillProperty = null;

		// Takes the first skill whose AnimationNumber matches; with no match, SkillEvent receives
		// null.
		for (int i = 0; i < _skillProperty.Count; i++)
		{
			if (_skillProperty[i].skillInfoData.AnimationNumber == skillNumber)
			{
				ActiveSkillProperty = _skillProperty[i];
				break;
			}
		}
		SkillEvent(ActiveSkillProperty);
	}
}
