/*
 * Handles a character's death. Execute runs the one-time work. It disables the collider, stops
 * coroutines, and strips damage-over-time components. It starts the die animation, marks the
 * character dead, and pushes it back opposite its facing. It also reports the death to the active
 * battle mode: quest rewards and kills, town battle clear, PvP target reset, or boss raid damage.
 * Update then waits for the die animation to start and finish, plus a short delay. After that it
 * disables the nav agent and either hides a town object for reuse or destroys an ordinary
 * character outside PvP that is not a boss.
 */
using UnityEngine;
using System.Collections;

public class CharacterDeadState : CharacterState
{
	/// <summary>
	/// Seconds elapsed since the die animation stopped playing; it only accumulates after that
	/// point.
	/// </summary>
	float _deadStartTime = 0f;

	/// <summary>
	/// Set by AniStart only once the die clip is really playing. Without this gate, Update could
	/// see "die" as not playing before it began and remove the character at once.
	/// </summary>
	bool _isPlayAniStart = false;
	
	public CharacterDeadState()
	{
		
	}
	
	public virtual void Awake()
	{
		base.Awake();
		StateType = CharacterStateType.eDead;
	}
	
	void Update()
	{
		if (_isPlayAniStart == false)
		{
			return;
		}

		if (CharacterObj == null)
			return;
		
		// 애니메이션이 끝낫을 때 처리
		if (CharacterObj.IsPlayAnimation("die") == false)
		{
			_deadStartTime += Time.deltaTime;
			
			// Bosses linger 1.3 s after the die animation ends; other characters linger 0.2 s.
			float delayDead = 0.2f;
			if (CharacterObj._isBoss)
				delayDead = 1.3f;
			
			if (_deadStartTime > delayDead && CharacterObj.gameObject.activeInHierarchy)
			{				
				CharacterObj.NavAgentEnable(false);

				CharacterObj.StopAllCoroutines();
				
				// Town objects get their colliders turned off and this component disabled, which
				// stops this Update from running again.
				if (CharacterObj._isTownObject)
				{
					// 타운 펫들은 보이지 않게만 하고 재사용한다.
					TownObjectCharacter townObjectCharacter = CharacterObj.GetComponent <TownObjectCharacter> ();
					
					if (townObjectCharacter)
					{
						CapsuleCollider capsuleCollider = CharacterObj.gameObject.GetComponent<CapsuleCollider>();
						if (capsuleCollider)
						{
							capsuleCollider.enabled = false;
						}
						
						BoxCollider boxCollider = CharacterObj.gameObject.GetComponent<BoxCollider>();
						if (boxCollider)
						{
							boxCollider.enabled = false;
						}
						enabled = false;
					}
				}
				else
				{
					// PvP characters and bosses stay in the scene.
					if (CharacterObj._pvpMode == false && !CharacterObj._isBoss)
					{
						CharacterObj.gameObject.SetActive(false);
						Destroy(CharacterObj.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// range is in hundredths of a unit: 100 scatters the coin up to about ±1 unit on x and z, and
	/// 25 up to about ±0.25. The coin also gets a random yaw and is registered with QuestManager.
	/// </summary>
	void MakeCoin(int gold, int range)
	{
		string effectPath = "Resources/Arts/Effect/Instant_Coin/Instant_Coin";
		GameObject coinEffect = ResourceManager.Instance.RetrieveObject<GameObject>(effectPath);
		if (coinEffect != null)
		{
            coinEffect = (GameObject)Instantiate(
                                coinEffect,
                                gameObject.transform.localPosition + new Vector3(Random.Range(-range, range) / 100.0f, 0f, Random.Range(-range, range) / 100.0f),
                                Quaternion.Euler(0f, Random.Range(0, 360), 0f));

			if (coinEffect != null)
			{
				InstantCoin instantCoin = coinEffect.GetComponent <InstantCoin>();
				
				if (instantCoin != null)
				{
					instantCoin.SetDropCoin(gold);
					QuestManager.Instance.AddCoin(instantCoin);
				}
			}
		}
	}
	
	void DropCoinAndExp()
	{
		if (CharacterObj._isBoss)
		{
			MonsterCharacter monsterCharacter = ((MonsterCharacter)CharacterObj);
			
			// Boss gold drops as coins of 5 plus one remainder coin. For example, DropGold 23
			// gives four 5-gold coins and one 3-gold coin.
			int maxCoin = monsterCharacter.Data.DropGold / 5;
			int remCoin = monsterCharacter.Data.DropGold % 5;
			
			monsterCharacter._bossHpBar.SetZero();
			
			// Create coins
			for (int i = 0; i < maxCoin; ++i)
				MakeCoin(5, 100);
			
			if (remCoin > 0)
				MakeCoin(remCoin, 100);
			
			// Exp
			QuestManager.Instance.GetExp(monsterCharacter.Data.Exp);
		}
		else if (CharacterObj._isMonster)
		{
			MonsterCharacter monsterCharacter = ((MonsterCharacter)CharacterObj);
			
			// Create coins
			MakeCoin(monsterCharacter.Data.DropGold, 25);
			
			// Exp
			QuestManager.Instance.GetExp(monsterCharacter.Data.Exp);
		}
	}

	public override void Execute()
	{
		base.Execute();

		CharacterObj.isHitShader = false;
		CharacterObj.ResetHitShader();

		// Skips characters already dead or already playing "die", so a repeated entry does not pay
		// rewards or report kills twice.
		if (CharacterObj != null &&
		    CharacterObj.IsPlayAnimation("die") == false &&
		    CharacterObj.IsDead == false)
		{
			// The capsule collider is turned off, or the box collider if there is no capsule, so
			// the corpse stops taking hits.
			CapsuleCollider capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
			
			if (capsuleCollider == null)
			{
				BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
				
				if (boxCollider != null)
					boxCollider.enabled = false;
			}
			else
			{
				capsuleCollider.enabled = false;
			}
			
			CharacterObj.StopAllCoroutines();
			
			DotDamage[] dotDs = CharacterObj.GetComponents<DotDamage>();
			for (int i=0; i<dotDs.Length; ++i)
			{
				Destroy(dotDs[i]);
			}

			// Portals go to wait instead; they are not marked dead and give no rewards.
			if (CharacterObj._isPortal)
			{
				CharacterObj.ChangeState(CharacterStateType.eWait);
				return;
			}

			// StartCoroutine needs an active object, so on an inactive one _isPlayAniStart stays
			// false and Update never removes it.
			if (gameObject.activeSelf)
			{
				StartCoroutine("AniStart");
			}

			CharacterObj.IsDead = true;
			CharacterObj._target = null;
			_deadStartTime = 0f;

			if (CharacterObj._isTownObject)
			{
				CharacterObj.NavAgentEnable(false);
			}
			else
			{
				DeadMove();
			}

			// Enemies outside the PvP arena are taken off the manager's list before the quest
			// checks below run.
			if (CharacterObj._isPortal == false && CharacterObj._isEnemy && BattleManager.Instance.GetCurrentBattleType() != BattleTypeEnum.kPvpArena)
				CharacterManager.Instance.RemoveDeadCharacter(CharacterObj);

			// 몬스터 죽은 후 처리
			if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest
					|| BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
			{ 
				if (QuestManager.Instance)
				{
					// Coins and experience are only given in adventure quests; the challenge tower
					// only records kills.
					if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
					{
						DropCoinAndExp();
					}

					if (CharacterObj._isBoss)
					{
						MonsterCharacter monster = CharacterObj.GetComponent<MonsterCharacter>();
						QuestManager.Instance.KillBoss(monster._monsterTableID);

						// A boss kill marks the current step as cleared; the quest clear check is
						// skipped while a scenario tutorial is playing.
						CharacterManager.Instance.SetCurrentStepMonsterAllDead();
                        
						// tutorial
                        if (ScenarioTutorialManager.Instance != null)
                        {
                            if (ScenarioTutorialManager.Instance._isScenarioTutorialPlay == false)
                            {
                                QuestManager.Instance.CheckClear();
                            }
                        }
						
						if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
						{
							monster._bossHpBar.SetZero();
						}
					}
					else if (CharacterObj._isMonster || CharacterObj._isBoss)
					{
						MonsterCharacter monster = CharacterObj.GetComponent<MonsterCharacter>();
						if (monster)
						{
							QuestManager.Instance.KillMonster(monster._monsterTableID);
							
							QuestManager.Instance.CheckAppearMonsterWithOtherMonsterStepAllDead(monster);
						}
					}
				}
			}
			else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kTownBattle)
			{
				if (TownBattleManager.Instance.CheckTownBattleClear())
				{
					CharacterManager.Instance.SetAllDeadTownPet();
					
					TownBattleManager.Instance.TownBattleEnd();
				}
				else
				{
					TownBattleManager.Instance.UpdateTownObjectTargetEnable();
				}
			}
			else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kPvpArena)
			{
				// Only the local player's own death is reported to the arena.
				if (CharacterObj._pvpUID == PvpArenaManager.Instance._pvpArenaReady.user_uid)
					PvpArenaManager.Instance.PlayerDead();

				// The player's target is dropped, and the arena UI cleared, if the target was this
				// character or was already empty.
				if (CharacterObj == PlayerManager.Instance.GetPlayCharacter()._target || PlayerManager.Instance.GetPlayCharacter()._target == null)
				{
					PlayerManager.Instance.GetPlayCharacter()._target = null;
					PvpArenaBattleUI.Instance.ClearTarget();
				}
			}
			else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
			{
				if (BossRaidManager.Instance != null && CharacterObj._isHero)
				{
					// Stores the hero's total damage under its uid, overwriting any earlier value.
					// The raid ends once the whole player party is dead.
					int uid = ((HeroCharacter)CharacterObj)._heroInfo.uid;

					if (!BossRaidManager.Instance.partyDamage.ContainsKey(uid))
					{
						BossRaidManager.Instance.partyDamage.Add(uid, CharacterObj._totalDamage);
					}
					else
					{
						BossRaidManager.Instance.partyDamage[uid] = CharacterObj._totalDamage;
					}

					if (BossRaidManager.Instance.IsPlayerPartyAllDead())
					{
						BossRaidManager.Instance.EndBattle();
					}
				}
			}
		}
	}

	/// <summary>
	/// Halts the agent at its current spot, then sets speed 10 with no turning and no avoidance. It
	/// then slides the body back along the reverse of its facing: 3 units for bosses and 2 for
	/// others.
	/// </summary>
	public void DeadMove()
	{
		if (CharacterObj != null && CharacterObj.NavAgent != null && CharacterObj.NavAgent.enabled && CharacterObj.gameObject.activeSelf)
		{
			CharacterObj.NavAgent.destination = CharacterObj.gameObject.transform.localPosition;
			CharacterObj.NavAgent.Stop();
			
			CharacterObj.NavAgent.speed = 10f;
			CharacterObj.NavAgent.updatePosition = true;
			CharacterObj.NavAgent.angularSpeed = 0f;
			CharacterObj.SetAvoidance(UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance);
			
			Vector3 targetPosition = Vector3.zero;
			Vector3 moveVec = -CharacterObj.gameObject.transform.forward;
			
			if (CharacterObj._isBoss)
			{
				targetPosition = CharacterObj.gameObject.transform.localPosition + (moveVec * 3);
			}
			else
			{
				targetPosition = CharacterObj.gameObject.transform.localPosition + (moveVec * 2);
			}
			
			StartCoroutine(MoveKnockBack(targetPosition));
		}
	}

	IEnumerator MoveKnockBack(Vector3 destPos)
	{
		var currentPos = gameObject.transform.localPosition;

		CharacterObj.NavAgent.updateRotation = false;


		float moveTime = 0;
		while (moveTime < 0.1f)
		{
			moveTime += Time.deltaTime;

			// moveTime * 10 maps the 0..0.1 s window onto 0..1 of the Lerp, and Lerp clamps
			// overshoot. With the 0.01 s waits, the destination walks to destPos in about ten
			// steps.
			CharacterObj.NavAgent.destination = Vector3.Lerp(currentPos, destPos, moveTime * 10);

			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Clears the gate, starts "die", and polls every 0.1 s until the animation reports playing,
	/// then opens the gate for Update.
	/// </summary>
	IEnumerator AniStart()
	{
		_isPlayAniStart = false;
		CharacterObj.PlayAnimation("die");
		
		while (!CharacterObj.IsPlayAnimation("die"))
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		_isPlayAniStart = true;
	}


}
