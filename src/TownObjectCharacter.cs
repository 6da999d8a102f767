/*
 * A town building in a town battle, such as a gate, castle or production site. LoadTownObject sets
 * its stats, scale and plunder gold from table data, clears its defenders and starts a coroutine
 * that applies guild buffs once the opposing hero's data arrives. Defenders are then added with
 * AddDefender. UpdateTargetEnable, when called, flips two one-way flags: one lets attackers target
 * this building and the other wakes its defenders, based on whether the guarding gate has fallen
 * and whether any defender is still alive. Clicking a targetable building makes it the player
 * character's target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 1~2번째 성문이 파괴되면 그 다음 성문부터 target 상태에 진입
/// 
/// 성문이 파괴되지 않았는데 안에 있는 수정타워/데미지타워/생산DB 중 성문이 없거나 파괴됐는데 방어자타워가 파괴됐다면 공격가능
/// 
/// 수정타워/데미지타워/생산DB는 target 상태에 진입해있는데 방어자타워가 파괴되지 않았다면 공격할 수 없다.
/// </summary>
public class TownObjectCharacter : Character
{
    /// <summary>
    /// Null until LoadTownObject runs, and UpdateTargetEnable does nothing while it is null.
    /// </summary>
    TownObjectInfo _info;

    /// <summary>
    /// target으로 설정해도 되는지
    /// </summary>
	public bool _isTargetEnable;
    /// <summary>
    /// 방어자타워가 진입해도 되는지
    /// </summary>
	public bool _isDefenderTargetEnable;

	// 업적 때문에 악필팰이 있을 수도 있어서 추가
	public SecureInt _totalPoint = new SecureInt();
	
	// Gold 파괴율
	public SecureFloat _destoryRate = new SecureFloat();
	// 얻는 Gold
	public SecureInt _getPoint = new SecureInt();

    /// <summary>
    /// An empty list counts as all defenders dead in the target checks.
    /// </summary>
    List<Character> _defenderList = new List<Character>();

    public TownObjectInfo Info { get { return _info; } }

	public override float GetDefencePoint ()
	{
		float normal_defence_point = _defence;
		
		float plus_defence_point = GetBuffOptionPoint( OptionTypeEnum.kDEFENCE_PLUS );
		float rate_defence_point = GetBuffOptionPoint( OptionTypeEnum.kDEFENCE_RATE ) / 100f;
		
		// For example, defence 100 with a 20 rate buff and a 15 plus buff gives 100 * 1.2 + 15 =
		// 135.
		float total_defence_point = (_defence * (1 + rate_defence_point) ) + plus_defence_point;
		
		return total_defence_point;
	}

    public void LoadTownObject(TownObjectInfo townObjectInfo)
    {
        _info = townObjectInfo;
        _isTownObject = true;
        _defence = (SecureInt)_info.tableData.Defense;
        _hp = (SecureInt)_info.tableData.HP;
        _maxHp = (SecureInt)_info.tableData.HP;
        _damageSound = _info.tableData.DamageSound;

        _moveActive = false;
        _isEnemy = true;
        _sightDistance = 0f;
        _attackRange = 0f;
        // Table sizes are in hundredths, so ColliderSize 150 gives a radius of 1.5.
        _radius = (SecureFloat)(_info.tableData.ColliderSize / 100f);
        _fxScale = _info.tableData.FxScale / 100f;
        ChangeState(CharacterStateType.eIdle);

        // 약탈에 대한 Gold 1회 수급/보존량 지정
		float plunder_make_percent = Table<GlobalTableData>.GetProperty("PlunderMakePercent").Note / 100f ;
		float plunder_keep_percent = Table<GlobalTableData>.GetProperty("PlunderKeepPercent").Note / 100f ;

        transform.localScale = new Vector3(_info.tableData.LobbyScale / 100f, _info.tableData.LobbyScale / 100f, _info.tableData.LobbyScale / 100f);
		//하루치 생산비 = (내 광산 1일치 생산량 + 현재 보유량)
		_totalPoint = (SecureInt)(_info.current_make_point * plunder_make_percent );  

		// Castles yield only the production share, while other buildings add a share of stored
		// gold: with save_point 5000 at 20%, 100 becomes 1100.
		if (_info.tableData.TownObjectType != TownObjectTypeEnum.kCastle)
		{ // 성안의 건물들
			_totalPoint = (SecureInt)((float)_totalPoint + _info.save_point * plunder_keep_percent);  
		}

        _attributeID = (SecureInt)0;
        _attributeTableData = Table<AttributeTableData>.GetProperty(_attributeID);
        // Defenders from an earlier load are dropped, so AddDefender calls must come after this.
        _defenderList.Clear();

        // Gate1은 타겟진입
        if (_info.tableData.BattleConditionType == BattleConditionTypeEnum.kGate1)
        {
            _isTargetEnable = true;
        }

        // Stopping by name before starting keeps a reload from running two copies, and the
        // name-based start is what lets StopCoroutine by name find it.
        StopCoroutine("CoWaitSomeoneHeroPacket");
        StartCoroutine("CoWaitSomeoneHeroPacket");
        
    }

    private IEnumerator CoWaitSomeoneHeroPacket()
    {
        // Polls every 0.1 seconds until the opposing hero's data is set.
        while (TownInfo.Instance.TownBattleSomeoneHero == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (TownInfo.Instance != null && TownInfo.Instance.TownBattleSomeoneHero != null && TownInfo.Instance.TownBattleSomeoneHero.guildBuff !=  null
            && TownInfo.Instance.TownBattleSomeoneHero.guildBuff.Length > 0)
        {
            for (int i = 0; i < TownInfo.Instance.TownBattleSomeoneHero.guildBuff.Length; i++)
            {
                if( TownInfo.Instance.TownBattleSomeoneHero.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_DEFENCE_RATE)
                {
                    // Each buff is computed from the table base, not the current value, so
                    // same-type buffs do not stack and the last one applies. Defense 200 with 15
                    // percent gives 230.
                    double tempDefence = TownInfo.Instance.TownBattleSomeoneHero.guildBuff[i].persent * 0.01 * _info.tableData.Defense;
                    _defence = (SecureInt)(int)(_info.tableData.Defense + tempDefence);
                }
                else if(TownInfo.Instance.TownBattleSomeoneHero.guildBuff[i].Data.OptionType == OptionTypeEnum.kGUILD_BUILD_MAXHP_RATE)
                {
                    double tempHp = TownInfo.Instance.TownBattleSomeoneHero.guildBuff[i].persent * 0.01 * _info.tableData.HP;
                    // This changes current HP from the table base, while _maxHp keeps the value
                    // set in LoadTownObject.
                    _hp = (SecureInt)(int)(_info.tableData.HP + tempHp);
                }
            }
        }

    }

	public void AddDefender(Character character)
	{
		// No duplicate check, so adding the same character twice registers it twice when defenders
		// are woken.
		_defenderList.Add(character);
	}

    public void UpdateTargetEnable()
    {
        // Once the flag is true this block is skipped, so SetTargetEnable runs only while the flag
        // stays false.
        if (_info != null && !_isTargetEnable)
        {
            switch (_info.tableData.BattleConditionType)
            {
                case BattleConditionTypeEnum.kGate2:
                    // Compares the destroyed-object count for equality with the configured value.
                    if (TownBattleManager.Instance.DestroyObjectCount() == Table<GlobalTableData>.GetProperty("PlunderGate2TargetEnableDestroyCount").Note)
                    {
                        SetTargetEnable();
                    }
                    break;

                case BattleConditionTypeEnum.kGate3:
                    if (TownBattleManager.Instance.DestroyObjectCount() == Table<GlobalTableData>.GetProperty("PlunderGate3TargetEnableDestroyCount").Note)
                    {
                        SetTargetEnable();
                    }
                    break;

                case BattleConditionTypeEnum.kProduction:
                case BattleConditionTypeEnum.kMain:
                    // Place indexes 0 to 2 sit behind Gate1, 3 to 4 behind Gate2 and 5 behind
                    // Gate3. Other indexes match no branch and never become targetable here.
                    if (_info.town_place_index < 3)
                    {
                        TownObjectCharacter gate1 = TownBattleManager.Instance.GetTownObjectCharacter(TownObjectTypeEnum.kGate1);

                        // A missing gate counts as destroyed.
                        if (gate1 == null || gate1.IsDead)
                        {
                            // Find returns null only when no defender is alive, so the building
                            // opens only after its gate falls and all its defenders are dead.
                            if (_defenderList.Find(rsh => !rsh.IsDead) == null)
                            {
                                SetTargetEnable();
                            }
                        }
                    }
                    else if (_info.town_place_index < 5)
                    {
                        TownObjectCharacter gate2 = TownBattleManager.Instance.GetTownObjectCharacter(TownObjectTypeEnum.kGate2);

                        if (gate2 == null || gate2.IsDead)
                        {
                            if (_defenderList.Find(rsh => !rsh.IsDead) == null)
                            {
                                SetTargetEnable();
                            }
                        }
                    }
                    else if (_info.town_place_index == 5)
                    {
                        TownObjectCharacter gate3 = TownBattleManager.Instance.GetTownObjectCharacter(TownObjectTypeEnum.kGate3);

                        if (gate3 == null || gate3.IsDead)
                        {
                            if (_defenderList.Find(rsh => !rsh.IsDead) == null)
                            {
                                SetTargetEnable();
                            }
                        }
                    }
                    break;
            }
        }

        // Defenders wake on the gate's fall alone, whatever the building type and whether or not
        // they are alive.
        if (_info != null && !_isDefenderTargetEnable)
        {
            if (_info.town_place_index < 3)
            {
                TownObjectCharacter gate1 = TownBattleManager.Instance.GetTownObjectCharacter(TownObjectTypeEnum.kGate1);

                if (gate1 == null || gate1.IsDead)
                {
                    SetDefenderTargetEnable();
                }
            }
            else if (_info.town_place_index < 5)
            {
                TownObjectCharacter gate2 = TownBattleManager.Instance.GetTownObjectCharacter(TownObjectTypeEnum.kGate2);

                if (gate2 == null || gate2.IsDead)
                {
                    SetDefenderTargetEnable();
                }
            }
            else if (_info.town_place_index == 5)
            {
                TownObjectCharacter gate3 = TownBattleManager.Instance.GetTownObjectCharacter(TownObjectTypeEnum.kGate3);

                if (gate3 == null || gate3.IsDead)
                {
                    SetDefenderTargetEnable();
                }
            }
        }
    }

    void SetTargetEnable()
    {
        // Registering with CharacterManager is what makes the building attackable. The message
        // then names the building through the localized format string.
        CharacterManager.Instance.AddCharacter(this);
        _isTargetEnable = true;
        string message = string.Format(InGameMessageTable.GetPropertyFromLanguage("TownObjectTargetEnable"), _info.tableData.Name);
        TownBattleUI.Instance.ShowTargetEnableMessage(message);

    }

    void SetDefenderTargetEnable()
    {
        _isDefenderTargetEnable = true;

        for (int i = 0; i < _defenderList.Count; i++)
        {
            // Defenders are reset to idle before being registered as active characters.
            _defenderList[i].ChangeState(CharacterStateType.eIdle);
            CharacterManager.Instance.AddCharacter(_defenderList[i]);
        }
    }

    void OnMouseDown()
    {
        // Clicks are ignored until the building is targetable.
        if (_isTargetEnable)
        {
            CharacterAddEffectOnTop(EffectID.kTargeting, true);

            // 애가 어정쩡해서 만드는 수밖에 없겠다?????
            if (PlayerManager.Instance != null && PlayerManager.Instance.GetPlayCharacter() != null)
            {
                // The player character is stopped before retargeting so it drops its current move.
                PlayerManager.Instance.GetPlayCharacter().MoveStop();
                PlayerManager.Instance.GetPlayCharacter()._target = this;
            }
        }
    }
}
