/*
 * Guardian type of Character that takes its stats from a guardian table row and level tables, and
 * picks its own skills on a timer. LoadGuardian copies the row into the base fields, computes max
 * HP, then builds the base attacks, skills and cooldowns through SetSkill. Attack, defence and HP
 * share one formula: the level table's per-grade value is scaled by two table factors and then by
 * buff and item rates. Update runs SkillAI at most once every 0.2 seconds, and each skill fires
 * when its trigger rule in the table is met.
 */
using UnityEngine;
using System;

public class GuardianCharacter : Character
{
    /// <summary>
    /// Minimum real time in seconds between SkillAI passes.
    /// </summary>
    const float kSkillAIUpdateTime = 0.2f;
    const int   kPetMaxLevel = 30;                // 펫 최대 레벨.

    GuardianTableData   _data;

    // 스킬 AI 
    float   _lastSkillAIUpdateTime = 0;
    /// <summary>
    /// Remaining uses for each skill, seeded from BeginSkillNo. A value of -1 is never decremented,
    /// so that skill has no use limit, while 0 keeps the skill from firing.
    /// </summary>
    int[]   _skillUseCount = new int[4];

    public GuardianCharacter()
    {
    }

    public GuardianTableData Data
    {
        get { return _data; }
    }

    public override void Awake()
    {
        // Set before base.Awake so the base setup already sees the guardian's group as -1.
        _groupID = -1;

        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }
    
    public override float    GetAttackPoint(ActiveSkillLevelData skill, int HitCount)
    {
        // The skill's flat and percent options only count when a skill is given, so a plain stat
        // query passes null and gets buff, item and costume bonuses alone.
        float attack = (float)_attack;

        // 스킬.
        float rate = 0;
        if (skill != null)
        {
            rate = skill.GetOptionPointWithType(OptionTypeEnum.kATTACK_PLUS, HitCount);
        }
        rate += GetBuffOptionPoint(OptionTypeEnum.kATTACK_PLUS);
        rate += GetItemOptionPoint(OptionTypeEnum.kATTACK_PLUS);
        rate += GetCostumeOption(OptionTypeEnum.kATTACK_PLUS);

        float factorRate = 0;
        if (skill != null)
        {
            factorRate   = skill.GetOptionPointWithType(OptionTypeEnum.kATTACK_RATE, HitCount);
        }
        factorRate      += GetBuffOptionPoint(OptionTypeEnum.kATTACK_RATE);
        factorRate      += GetItemOptionPoint(OptionTypeEnum.kATTACK_RATE);
        factorRate      += GetCostumeOption(OptionTypeEnum.kATTACK_RATE);

        // 레벨에 따른 전투력.
        GuardianLevelTableData levelData = GuardianLevelTable.GetLevelData(_level);
        // Grade is 1-based, so Grade 1 reads the first entry of the level's attack list.
        int guardianAttack = levelData.GuardianAttackList[_data.Grade - 1];

        // Example, writing K for kMaxAngularSpeed: a base of 1000 with both factors equal to K
        // rounds to 1000. A factorRate of K/2 makes that 1500, and a flat rate of 20 then gives
        // 1520.
        float result = (float)Math.Round(
             (Math.Round((double)(guardianAttack * (_data.AttackFactor_1 / kMaxAngularSpeed) * (_data.AttackFactor_2 / kMaxAngularSpeed))))
            * (1 + (factorRate / kMaxAngularSpeed))
            + rate
           ) ;

        return result;
    }

    // 방어력
    public override float    GetDefencePoint()
    {
        float defence = (float)_defence;
        float enchatrate = (float)_enchantRate;

        float rate = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);
        float factor = GetBuffOptionPoint(OptionTypeEnum.kDEFENCE_RATE);

        rate += GetItemOptionPoint(OptionTypeEnum.kDEFENCE_PLUS);
        factor += GetItemOptionPoint(OptionTypeEnum.kDEFENCE_RATE);

        // 레벨에 따른 전투력.
        GuardianLevelTableData levelData = GuardianLevelTable.GetLevelData(_level);

        // Same shape as the attack formula, but costume options are not added here.
        int guardianDefence = levelData.GuardianDefenceList[_data.Grade - 1];

        float result = (float)Math.Round(
             (Math.Round((double)(guardianDefence * (_data.DefenceFactor_1 / kMaxAngularSpeed) * (_data.DefenceFactor_2 / kMaxAngularSpeed)))) 
            * (1 + (factor / kMaxAngularSpeed))
            + rate
           );

        return result;
    }

    // 레벨에 따른 최대 HP를 계산해서 반영한다.
    public override void UpdateMaxHp()
    {
        float hp = (float)_data.HP;
        float enchatrate = (float)_enchantRate;

        float rate = GetBuffOptionPoint(OptionTypeEnum.kMAX_HP_PLUS);
        float factor = GetBuffOptionPoint(OptionTypeEnum.kMAX_HP_RATE);

        rate += GetItemOptionPoint(OptionTypeEnum.kMAX_HP_PLUS);
        factor += GetItemOptionPoint(OptionTypeEnum.kMAX_HP_RATE);

        // 레벨에 따른 전투력.
        GuardianLevelTableData levelData = GuardianLevelTable.GetLevelData(_level);

        // HP uses the level-table value for the grade rather than the _data.HP value that
        // LoadGuardian set earlier.
        int guardianHP = levelData.GuardianHPList[_data.Grade - 1];

        _maxHp = (int)Math.Round(
             (Math.Round((double)(guardianHP * (_data.HPFactor_1 / kMaxAngularSpeed) * (_data.HPFactor_2 / kMaxAngularSpeed))))
            * (1 + (factor / kMaxAngularSpeed))
            + rate
           );

        // Recomputing max HP also fills current HP, so any damage taken before the call is
        // cleared.
        _hp = _maxHp;
    }

    // 몬스터 로딩.
    public void LoadGuardian(GuardianTableData tableInfo, int level)
    {
        _isEnemy    = true;
        _data       = tableInfo;
        // A null row returns after setting only _isEnemy and _data, so every other stat keeps its
        // earlier value.
        if (_data == null)
        {
            return;
        }

        _attack             = (int)_data.Attack;
        _defence            = (int)_data.Defence;
        _hp                 = (int)_data.HP;
        _maxHp              = (int)_data.HP;
        _runSpeed           = (float)_data.RunSpeed;
        _dashSpeed          = _runSpeed;
        _isEnemy            = true;
        _baseAttackRate     = _data.BaseAttackRate;
        // _level must be set before the level lookup below and before UpdateMaxHp, which both read
        // it.
        _level              = level;

        LevelTableData pProperty = LevelTable.GetPropertyFromLevel(_level);
        _attackGrade = pProperty.AttackGrade;

        _sightDistance      = _data.SightDistance / 100.0f;
        // A run speed below 1 truncates to 0, which leaves the guardian unable to move.
        _moveActive         = (int)_runSpeed > 0;
        _randomDamageRate   = _data.RandomDamageRate;
        _baseCriticalDamage = _data.CriticalDamage;
        _baseCriticalRate   = _data.CriticalRate;
        // Table distances are stored in hundredths, so a collider size of 150 gives a radius of
        // 1.5.
        _radius             = _data.ColliderSize / 100.0f;
        _damageSound        = _data.DamageSound;
        _isGuardian         = true;
        _fxScale            = _data.FxScale / kMaxAngularSpeed;
        _attributeID        = _data.AttributeID;
        _attributeTableData = Table<AttributeTableData>.GetProperty(_attributeID);

        // 성장 체력 계산.
        UpdateMaxHp();

        // 스킬 정보 설정.
        SetSkill();

        // Idle is set last, once stats and skills are in place.
        ChangeState(CharacterStateType.eIdle);
    }

    /// <summary>
    /// Brings the guardian back at full HP in the show state, restores its HP bar and nav agent,
    /// and registers it with CharacterManager again.
    /// </summary>
    public void Respone()
    {
        _hp     = _maxHp;
        IsDead  = false;
        ChangeState(CharacterStateType.eShow);
        CreateHpBar();
        NavAgentEnable(true);
        CharacterManager.Instance.AddCharacter(this);
    }

    void SetSkill()
    {
        // 기본스킬..
        for (int i = 0; i < 2; ++i)
        {
            // Both base attacks are read at skill level 0.
            _baseAttackSkillProproperty[i] = ActiveSkillLevelTable.GetPropertySkillData(_data.BaseAttackID[i], 0);
        }

        if (_baseAttackSkillProproperty[0] != null)
        {
            // The first base attack's use distance sets how close the guardian must be to attack.
            _attackRange = _baseAttackSkillProproperty[0].skillInfoData.UseDistance;
        }
        

        // 스킬.
        if (_data.SkillCount > 0)
        {
            for (int i = 0; i < _data.SkillCount; ++i)
            {
                ActiveSkillLevelData prop = ActiveSkillLevelTable.GetPropertySkillData(_data.SkillID[i], 0);
                if (prop != null)
                {
                    _skillProperty.Add(prop);
                    // Each skill gets its own SkillCoolTime component, and its table value is
                    // divided by 100, so 250 becomes 2.5.
                    _skillUseCount[i] = prop.skillInfoData.BeginSkillNo;

                    SkillCoolTime coolTime = gameObject.AddComponent<SkillCoolTime>();
                    coolTime.SetCoolTime(prop.CoolTime_Calcul / 100.0f);
                    _skillCoolTime.Add(coolTime);
                }
            }
        }
    }

    void UseAutoSkill(int i)
    {
        // 침묵 상태의 경우는 스킬을 사용하지 않는다.
        if (IsBuffOption(OptionTypeEnum.kSILENCE) == true)
        {
            return;
        }

        ActiveSkillLevelData skill = _skillProperty[i];
        // The animation name is built from the table, so AnimationNumber 3 plays "skill3".
        string name = string.Format("skill{0}", skill.skillInfoData.AnimationNumber);
        ChangeState(CharacterStateType.eSkill);
        // The cast depends on ChangeState having just made a CharacterSkillState the current
        // state.
        CharacterSkillState state = (CharacterSkillState)_currentState;
        state._skill = _skillProperty[i];
        state.SetSkillAni(name, i);

        // Only positive counts are decremented, so -1 stays unlimited and the count stops at 0.
        if (_skillUseCount[i] > 0)
        {
            _skillUseCount[i]--;
        }
    }

    void  SkillAI()
    {
        // Since the last time starts at 0, the first pass only runs after 0.2 seconds of real
        // time.
        if (Time.realtimeSinceStartup - _lastSkillAIUpdateTime <= kSkillAIUpdateTime)
        {
            return;
        }

        _lastSkillAIUpdateTime = Time.realtimeSinceStartup;
        // 사용한 스킬을 체크한다.
        for (int i = 0; i < _skillProperty.Count; ++i)
        {
            // Skips skills that are used up (0 or less) but lets -1 through as unlimited.
            if (_skillUseCount[i] <= 0 && _skillUseCount[i] != -1)
            {
                continue;
            }

            // 사용할 수 있는 상태인지 체크한다.
            if (IsEnabledUseSkill(i) == false)
            {
                continue;
            }

            ActiveSkillLevelData skill = _skillProperty[i];
            if (skill.skillInfoData.MobBeginSkillType == MobBeginSkillTypeEnum.kActiveRate)
            {
                if (_target == null)
                {
                    continue;
                }

                // Random.Range with integer bounds returns 1 to 9999, so a note of 2500 fires on
                // about a quarter of the passes.
                if (UnityEngine.Random.Range(1, 10000) <= skill.skillInfoData.MobBeginSkillNote)
                {
                    UseAutoSkill(i);
                }
            }
            else if (skill.skillInfoData.MobBeginSkillType == MobBeginSkillTypeEnum.kAttackDistanceOut)
            {
                if (_target == null)
                {
                    continue;
                }

                float distance = Vector3.Distance(_target.gameObject.transform.localPosition, gameObject.transform.localPosition);
                // Fires when the target is at least the note / 100 away, so a note of 500 fires
                // beyond 5 units.
                if (distance >= skill.skillInfoData.MobBeginSkillNote / 100.0f)
                {
                    UseAutoSkill(i);
                }
            }
            else if (skill.skillInfoData.MobBeginSkillType == MobBeginSkillTypeEnum.kAttackDistanceIn)
            {
                if (_target == null)
                {
                    continue;
                }

                float distance = Vector3.Distance(_target.gameObject.transform.localPosition, gameObject.transform.localPosition);
                if (distance <= skill.skillInfoData.MobBeginSkillNote / 100.0f)
                {
                    UseAutoSkill(i);
                }
            }
            else if (skill.skillInfoData.MobBeginSkillType == MobBeginSkillTypeEnum.kAgroTime)
            {
                if (_target == null)
                {
                    continue;
                }

                // Fires once the guardian has held aggro for the note / 100 seconds.
                if ((Time.realtimeSinceStartup - _agroStartTime) >= skill.skillInfoData.MobBeginSkillNote / 100.0f)
                {
                    UseAutoSkill(i);
                }
            }
            else if (skill.skillInfoData.MobBeginSkillType == MobBeginSkillTypeEnum.kHitPoint)
            {
                // The HP trigger needs no target and fires once the current-to-max HP ratio drops
                // below the note divided by kMaxAngularSpeed.
                if (((float)_hp / (float)_maxHp) < skill.skillInfoData.MobBeginSkillNote / kMaxAngularSpeed)
                {
                    UseAutoSkill(i);
                }
            }
        }
    }

    public override void Update()
    {
        base.Update();

        // Skill AI is skipped until the base update has a current state.
        if (!_currentState)
        {
            return;
        }

        SkillAI();
    }
}
