using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 캐릭터 관련 Script 
/// 캐릭터 정보, 애니메이션 제어, 컴포넌트 초기화, 이동, 스킬 제어, 어그로 제어, 공격 제어, 캐릭터 상태 제어
/// </summary>
public partial class Character : MonoBehaviour 
{
	#region public variables
    public const int BASE_ATTACK_COUNT = 2; // 기본공격 수?

    public const float kMaxAngularSpeed = 10000.0f;

	NavMeshAgent _navAgent;
    public Animation _animation; // 애니메이션 제어
    public Transform transform; // Transform
    public int tableID; // Character 테이블 ID

    bool _bStart;
    Vector3 saveDeltaPostion;
    Quaternion saveDeltaRotation;
    public bool _bIsUI; // UI 표시용 캐릭터인지
    float updatePositionTime;
    public float _agroStartTime; // 타겟 설정 시간
    bool _bShowExclamationMark; // 느낌표 표시 여부
    public Character _realTarget; // 실제 타겟
    public Character _saveTarget;
    float _updateTargetSearchTime;
    public bool _isEnemy; // 적인지 판단
    float _updateActtackDelayTimer;
    public bool _bDead; // 죽은 상태

    [Header( "Character Variables" )]
    [Tooltip( "공격 사거리" )]
    public float _attackRange = 1.0f; // 공격 사거리
    [Tooltip( "몬스터 타입 배율" )]
    public float _matchScale = 1.0f; // 몬스터 타입에 따른 배율
    [Tooltip( "캐릭터 공격력" )]
    public SecureInt _attack = new SecureInt(); // 공격력
    [Tooltip( "캐릭터 방어력" )]
    public SecureInt _defence = new SecureInt(); // 방어력
    [Tooltip( "캐릭터 HP" )]
    public SecureInt _hp = new SecureInt(); // HP
    [Tooltip( "캐릭터 최대 HP" )]
    public SecureInt _maxHp = new SecureInt(); // 최대 HP
    [Tooltip( "캐릭터 기본 이동 속도" )]
    public SecureFloat _runSpeed = new SecureFloat(); // 기본 이동 속도
    [Tooltip( "캐릭터 대쉬 이동 속도" )]
    public SecureFloat _dashSpeed = new SecureFloat(); // 대쉬 이동 속도
    [Tooltip( "캐릭터 레벨" )]
    public SecureInt _level = new SecureInt(); // 레벨
    [Tooltip( "캐릭터 트랜스 레벨" )]
    public SecureInt _transLevel = new SecureInt(); // 트랜스레벨
    [Tooltip( "캐릭터 공격력 배율" )]
    public SecureFloat _attackGrade = new SecureFloat(); // 공격력 배율
    [Tooltip( "캐릭터 인챈트 확률" )]
    public SecureInt _enchantRate = new SecureInt(); // 인챈트 확률
    [Tooltip( "캐릭터 인챈트" )]
    public SecureInt _enchant = new SecureInt(); // 인챈트
    [Tooltip( "기본 공격력 확률" )]
    public SecureInt _baseAttackRate = new SecureInt(); // 기본 공격력 확률
    [Tooltip( "랜덤 데미지 확률" )]
    public SecureInt _randomDamageRate = new SecureInt(); // 랜덤 데미지 확률
    [Tooltip( "기본 치명타 확률" )]
    public SecureInt _baseCriticalRate = new SecureInt(); // 기본 치명타 확률
    [Tooltip( "치명타 데미지" )]
    public SecureInt _baseCriticalDamage = new SecureInt(); // 치명타 데미지
    [Tooltip( "HP 회복력" )]
    public SecureInt _hPRecover = new SecureInt();  // HP 회복력
    [Tooltip( "회복 시간" )]
    public SecureFloat _recoverTime = new SecureFloat(); // 회복 시간
    [Tooltip( "캐릭터 폭" )]
    public SecureFloat _radius = new SecureFloat(); // 캐릭터 넓이
    [Tooltip( "Attribute 테이블 ID" )]
    public SecureInt _attributeID = new SecureInt();	// Attribute 테이블 ID

    [Tooltip( "캐릭터 기본 공격 속도" )]
    public SecureFloat _attackDelay = new SecureFloat(); // 기본 공격 속도
    [Tooltip( "어시스트 몬스터에서 var_step 배율." )]
    public int _step = 1;	// 어시스트 몬스터에서 var_step 배율.
    [Tooltip( "어시스트 몬스터 그룹 ID" )]
    public int _groupID = -1;		// 어시스트 몬스터 그룹 ID

    public int _pvpEnemmyIndex = -1; // PVP 상대 인덱스

    // 기본 공격 스킬 관련
    [Tooltip( "기본공격 정보" )]
	public ActiveSkillLevelData [] _baseAttackSkillProproperty = new ActiveSkillLevelData[BASE_ATTACK_COUNT];//기본공격 정보

    // 캐릭터 스킬 정보 관련
    public List<ActiveSkillLevelData> _skillProperty = new List<ActiveSkillLevelData>(); // 스킬 정보
    public List<SkillCoolTime> _skillCoolTime = new List<SkillCoolTime>(); // 스킬 쿨타임

    // 캐릭터 버프 리스트
    public List<Buff> _buffList = new List<Buff>(); // 버프 리스트

    // 아이템 리스트
    public List<ItemInfo> _itemList = new List<ItemInfo>(); // 인벤토리 아이템리스트
    public List<int> _itemEnchantList = new List<int>(); // 인벤토리 아이템리스트 인챈트 리스트
    public List<EquipInfo> _equipItemList = new List<EquipInfo>(); // 장착 중인 아이템 리스트

    // 닉네임
    [Tooltip( "닉네임 표시" )]
	public string _nickName = string.Empty; // 닉네임
    List<Missile> _damageMissileList = new List<Missile>(); // 피해를 입힌 미사일
    public string DataCode = string.Empty; // 캐릭터 그래픽 코드
    public List<AnimationClip> _anmationResList = new List<AnimationClip>(); // 캐릭터 애니메이션

    /// <summary>
    /// Reading the target always returns _realTarget. Writing it goes through the guards below, so
    /// an assignment can be ignored or redirected.
    /// </summary>
    public Character _target { // 캐릭터 타겟
        // 타겟을 가져옴
        get 
        {
            return _realTarget;
        } 
        // 타겟을 설정
        set 
        {
            if ( this == null )
            {
                return;
            }

            // 죽은 상태
            if ( IsDead )
                return;

            // Inactive, hidden or waiting characters, and characters with no state, keep their
            // current target; assignments are dropped.
            if ( !gameObject.activeSelf )
                return;
            
            // 현재 상태가 없을 때
            if ( _currentState == null )
                return;

            // 숨김 상태이거나 대기 상태일 때
            if ( _currentState != null )
            {
                if ( _currentState.StateType == CharacterStateType.eHide || _currentState.StateType == CharacterStateType.eWait )
                {
                    return;
                }
            }

            // 타겟이 있을 경우
            if ( value != null )
            {
                // 스킬 테스트에서 적이면 리턴
                if ( null != BattleManager.Instance && BattleTypeEnum.kSkillTest == BattleManager.Instance.GetCurrentBattleType() && _isEnemy )
                {
                    return;
                }

                // 값이 우리편의 캐릭터면 리턴
                if ( value._isFriendHero )
                {
                    return;
                }

                // 우리편 영웅의 타겟이 포탈일 경우 리턴
                if ( _isFriendHero && value._isPortal )
                {
                    return;
                }

                // 배틀매니저가 존재할 경우
                if ( BattleManager.Instance )
                {
                    // 튜토리얼 또는 도전의 탑이면
                    if ( BattleTypeEnum.kAdvQuest == BattleManager.Instance.GetCurrentBattleType() || BattleTypeEnum.kChallengeTower == BattleManager.Instance.GetCurrentBattleType() )
                    {
                        // 멤버 소환수 인데 타겟이 보스일 경우 및 퀘스트매니저 존재하는데 보스 등장 연출이 세팅되지 않았거나 보스 등장 연출중 일 때 리턴
                        if ( _isSummon && value._isBoss && QuestManager.Instance )
                        {
                            if ( false == QuestManager.Instance._isBossAppearPlay )
                            {
                                return;
                            }
                            else if ( QuestManager.Instance._isBossAppearPlay )
                            {
                                if ( QuestManager.Instance._isBossAppearPlaing )
                                    return;
                            }
                        }
                    }
                    // 보스레이드에서 결계 모드인데 보스가 아닌 경우 리턴
                    else if ( BattleTypeEnum.kBossRaid == BattleManager.Instance.GetCurrentBattleType() && BossRaidManager.Instance._isCrazyMode && value._isBoss && false == _isBoss )
                    {
                        return;
                    }
                }
            }

            // 만약 멤버 소환수일 경우 내 소환자를 타겟으로 함
            if ( value && value._isSummon )
            {
                _realTarget = (value as SummonCharacter)._owner;
                return;
            }

            // 몬스터일 경우 일행인 몬스터의 타겟을 현재 몬스터 타겟으로 일치 시킴 (몬스터 호출은 따로 진행)
            if ( _isEnemy && value != null && false == _pvpMode )
            {
                // The broadcast happens before the town-object check, so group members are told
                // about the target even if this character then clears its own.
                CharacterManager.Instance.TargetBroadcastInGroup( this, value );
            }            

            if ( _isTownObject )
            {
                _realTarget = null;
                return;
            }

            // 처음 타겟 설정 시간 체크
            if ( _realTarget != value )
            {
                // The aggro start time resets only when the target actually changes, so setting
                // the same target again keeps the original time. Setting null also counts as a
                // change.
                _agroStartTime = Time.realtimeSinceStartup;
            }

            // 타겟 지정 전달 1회성
            if ( _isMonster && false == _bShowExclamationMark && null != value && false == value._isEnemy )
            {
                // 몬스터 배틀에서 몬스터가 플레이어를 어그로 하면 느낌표 표시
                AddExclamationMark();
            }

            // 몬스터나 보스와 설정 타겟이 같고 몬스터 호출타입이 다른 몬스터 호출 까지 설정된 경우 다른 다른 몬스터 호출 실행
            if ( _isMonster || _isBoss )
            {
                if ( null != value && null != QuestManager.Instance )
                {
                    // 튜토리얼 + 도전의탑
                    if ( BattleManager.Instance && BattleTypeEnum.kAdvQuest == BattleManager.Instance.GetCurrentBattleType()
                        || BattleManager.Instance && BattleTypeEnum.kChallengeTower == BattleManager.Instance.GetCurrentBattleType() )
                    {
                        // This is a direct cast, so a character flagged as a monster or boss must
                        // be a MonsterCharacter. Otherwise it throws here rather than giving null.
                        MonsterCharacter tempMonster = ((MonsterCharacter)this);
                        if ( null != tempMonster )
                        {
                            if ( tempMonster.AppearType == AppearTypeEnum.kOtherMonsterGroupCall )
                            {
                                QuestManager.Instance.OtherMonsterGroupCall( tempMonster );							
                            }
                        }
                    }
                }
            }

            // PVP이고 내 캐릭터이면 패킷 통신
            if ( true == _pvpMode && this == PlayerManager.Instance.GetPlayCharacter() )
            {
                _realTarget = value;

                // 서버에 알림
                PvpArenaManager.Instance.Send_C2S_Pvp_Arena_Battle_ChangeTarget();

                // 타겟된 상태에서 타겟 변경 을 했을 때 실시간 랭킹 갱신
                if ( null != _realTarget )
                {
                    PvpArenaBattleUI.Instance.UpdateBattleRankList();
                }
            }
            else
            {
                _realTarget = value;
            }
        } 
    }
    
    // 캐릭터 최대 레벨을 가져옴
    public int MaxLevel
    {
        // The level cap rises by one per trans level; for example, trans level 2 gives 32.
        get { return 30 + (int)_transLevel; }
    }

    public bool IsDead
    {
        get {
                return _bDead;
            }
        set {
                _bDead = value;
            }
    }

    // 기본 공격 넓이
    public float NavRadius
    {
        get
        {
            if ( _navAgent == null )
            {
                return 0;
            }

            return _navAgent.radius;
        }
    }

    public float OriNavAgentRadius
    {
        get { return _OriNavAgentRadius; }
    }

    // 멈추는 거리
    public float NavStopDistance
    {
        get
        {
            if ( _navAgent == null )
            {
                return 0;
            }

            return _navAgent.stoppingDistance;
        }
    }

    // 대상의 navAgent
    public NavMeshAgent NavAgent
    {
        get {
                return _navAgent;
            }
    }

    // 피격 횟수
    public int HitCount
    {
        get;
        set;
    }
    #endregion

    #region protected variables
    private float _OriNavAgentRadius;
    #endregion

    #region private variables

    // 캐릭터 상태
    Dictionary<CharacterStateType, CharacterState> _stateDic; // 캐릭터 상태
    string _playAnimationName; // 플레이 중인 애니메이션 이름
    GameObject _hitBone; // 피격 모션 본
    public string _damageSound;	// 해당 몬스터의 타격시 불려지는 사운드
    public bool _isFriendHero; // 전투중 나와 친구인게 소환되었는지
    float _tempColliderRadius; // 전투중에 충돌체의 사이즈 값을 바꿔주었다. 원래의 값을 가지고 있기 위한 변수
    #endregion

    /// <summary>
    /// 가지 치기 공격할 몬스터 리스트 (연쇄 공격)
    /// </summary>
    public List<Character> ChainTargetList = new List<Character>();

    // 총 데미지량
    public int _totalDamage;
    public bool _isCurPlayerCharacter; // 내가 자동 조작 중인 캐릭턴지

    public bool isEvastion; // 회피 중인지 확인

    #region Character Buff에 의한 주요 상태 정보
    public int _maxShield = 0;							///< 방어막 최대치
    public int _shield = 0;								///< 방어막
    
    #endregion

    [Header( "Attribute Variables" )]
    #region Attribute Table

    //Attribute Table Data
	public AttributeTableData _attributeTableData;
	
    // 탐색거리
	public float _sightDistance;
    // 돌진 탐색 거리
	public float _dashDistance;
    // 움직임이 있는지 판단
	public bool _moveActive;
    // 사정거리
	public float _useDistance;
    // 아이템에 의해 자동 이동 중인지
	public bool _isAutoMove;
    public SkillCoolTime passiveCoolTime; // 패시브 스킬 쿨타임
    // FX 스케일
	public float _fxScale;
    // 돌진 중인지
    public bool isDash;	

	// 기본적인 캐릭터 Default 상태 값
	protected CharacterStateType	_defaultStateType;		// 캐릭터 Default상태
	// 현재 캐릭터 상태
	public CharacterState		_currentState;	
	public CharacterState		_prevState;		// 이전 캐릭터 상태
	
	public GameObject _topBoneObj;
	
	public AttackType _attackType;		// 캐릭터 공격 형태

	public HpBarUI _barUI;			// Hp bar UI
	public BossHpBar _bossHpBar;	// BossHp bar UI

	public bool _bAuto;				// 전투중 자동 전투인지 판단

	public bool _isPortal;			// 포탈 몬스터 인지 판단
	public bool _isBoss;			// 보스 몬스전인지 판단
	public bool _isMonster;			// 몬스터 인지 판단
	public bool _isSummon;			// 소환사인지 판단
	public bool _isHero;			// 영웅인지 판단
	public bool _isTownObject;		// 타운 오브젝트 인지 판단
	public bool _isTownPet;			// 타운 펫 인지 판단
	public bool _isPet;				// 펫인지 판단
	public bool _isGuardian;		// 가디언인지 판단
	public bool _isAutoSkill;		// 자동 스킬인지 판단

	// 패시브 스킬 레벨
	public PassiveSkillLevelData	_passiveSkill;						// 패시브 스킬 정보

    public SkillCoolTime		_accessorySkillCoolTime;
    public ActiveSkillInfoData	_accessorySkillProperty;

    public CostumeTableData _costumeData;

    [Tooltip( "현재 캐릭터Move모드인지 확인" )]
    public bool _isMoveAssure;

    [Tooltip( "현재 배틀이 PVP인지 아닌지, 만약 PVP배틀이라면 '플레이어캐릭터'인지 아닌지를 넣어줌 ...  현재 캐릭터가 PVP몬스터인지 판단해야함" )]
    public bool _pvpMode;
    [HideInInspector]
    [Tooltip( "만약 _pvpMode가 true라면만 사용, 해당 'Character'의 PvpUID, [플레이어캐릭터]일 경우는 상대 [몬스터캐릭터]일 경우는 실제 보유 정보 UID" )]
    public int _pvpUID;

    [Tooltip( "ClickManager의 HeroUID . . . Pvp 일때는 _pvpUID가 같이 활성화 됨." )]
    public int			_heroUID;
    #endregion



    #region 몬스터 타입 전용
    // 추적
    float _agroCheckTime; // 추적 여부 체크 시간
    #endregion

    #region Step Variables
    // 이동 Step 키 입력 여부
    bool _bMoveStep;
    // 이동 Step 시작 시간
    float _fMoveStepStartTime;
    #endregion

    #region Check Delta Time

    float _lastUpdateTime; // 마지막 Update함수 호출 시간
    float lastShowDangerTimer; // 마지막 경고 표시 시간

    // Gfx를 숨김 상태 여부
    bool isHideObj;        
    #endregion

    #region Hit Shader variables

    float hitStartTime;         // 피격 시간
    public bool isHitShader;    // 피격 쉐이더 효과 활성화 상태
    SkinnedMeshRenderer [] _skins; // 스킨 메쉬 렌더러 목록
    #endregion

    #region 강화에 관련된 변수     
    bool _isPeirce;  // 관통 스킬을 강화해 관통 속성으로 발동
    #endregion

    #region 성좌 시스템 관련 변수
    int _constellID; // 캐릭터가 장착한 성좌
    public Dictionary<OptionTypeEnum, int> _constellationBuff; // 성좌 버프
    #endregion    

    #region 리더스킬 관련 변수
    public PassiveSkillLevelData leaderSkill; // 리더 스텟
    #endregion    

    // 캐릭터의 셋트 옵션이 적용된  상태의 변수 미리 연산 처리
    public Dictionary<OptionTypeEnum, int> setOptionDic = new Dictionary<OptionTypeEnum, int>();   

    // 컴포넌트 및 상태 초기화
    public virtual void Awake()
    {
        transform = GetComponent<Transform>();

        if ( !_isPortal )
        {
            HideObj();
        }

        // Clips are loaded per character, so the cache of loaded clips must start empty before the
        // states register and Start begins loading.
        _anmationResList.Clear();

        // 오브젝트 이름에서 그래픽 코드 추출
        gameObject.name = gameObject.name.Replace( "(Clone)", string.Empty );
        string[] nameParts = gameObject.name.Split( new char[] { '_' } );
        if ( nameParts != null )
        {
            DataCode = nameParts[0];
        }
        else
        {
            DataCode = gameObject.name;
        }

        // 캐릭터 상태 등록
        _stateDic = new Dictionary<CharacterStateType, CharacterState>();
        _stateDic.Add( CharacterStateType.eIdle, gameObject.AddComponent<CharacterIdleState>() );
        _stateDic.Add( CharacterStateType.eAttack, gameObject.AddComponent<CharacterAttackState>() );
        _stateDic.Add( CharacterStateType.eDamaged, gameObject.AddComponent<CharacterDamagedState>() );
        _stateDic.Add( CharacterStateType.eDead, gameObject.AddComponent<CharacterDeadState>() );
        _stateDic.Add( CharacterStateType.eHide, gameObject.AddComponent<CharacterHideState>() );
        _stateDic.Add( CharacterStateType.eShow, gameObject.AddComponent<CharacterShowState>() );
        _stateDic.Add( CharacterStateType.eSkill, gameObject.AddComponent<CharacterSkillState>() );
        _stateDic.Add( CharacterStateType.eNextPosition, gameObject.AddComponent<CharacterNextPositionState>() );
        _stateDic.Add( CharacterStateType.eMove, gameObject.AddComponent<CharacterMoveState>() );
        _stateDic.Add( CharacterStateType.eStun, gameObject.AddComponent<CharacterStunState>() );
        _stateDic.Add( CharacterStateType.eWait, gameObject.AddComponent<CharacterWaitState>() );
        _stateDic.Add( CharacterStateType.eKnockBack, gameObject.AddComponent<CharacterKnockBackState>() );
        _stateDic.Add( CharacterStateType.eMoveBack, gameObject.AddComponent<CharacterMoveBackState>() );
        _stateDic.Add( CharacterStateType.eTown, gameObject.AddComponent<CharacterTownState>() );
        _stateDic.Add( CharacterStateType.eEvastion, gameObject.AddComponent<CharacterEvasionState>() );

        _bIsUI = false;
        _bDead = false;
        _bAuto = false;
    }

    // 네비게이션, 애니메이션, HP 바 등 초기화
    public virtual void Start()
    {
        isHitShader = false;
        _skins = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        _bDead = false;

        if ( _isPortal && _isEnemy && CharacterManager.Instance )
        {
            CharacterManager.Instance.AddCharacter( this );
        }

        _navAgent = gameObject.GetComponent<NavMeshAgent>();
        if ( _navAgent == null )
        {
            _navAgent = gameObject.AddComponent<NavMeshAgent>();
        }

        _animation = gameObject.GetComponent<Animation>();
        _animation.cullingType = AnimationCullingType.AlwaysAnimate;

        // 소환수는 회피 처리 안함
        if ( _isSummon )
        {
            _navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        }
        else
        {
            _navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        }

        // 회피 우선순위 설정
        if ( _isTownObject )
        {
            _navAgent.avoidancePriority = 1;
            // The agent still plans paths, but it neither moves nor turns the transform; these
            // characters are positioned by other code.
            _navAgent.updatePosition = false;
            _navAgent.updateRotation = false;
        }
        else if ( BattleTypeEnum.kBossRaid == BattleManager.Instance.GetCurrentBattleType() && _isBoss )
        {
            _navAgent.avoidancePriority = 1;
            _navAgent.updatePosition = false;
            _navAgent.updateRotation = false;
        }
        else if ( _isSummon )
        {
            _navAgent.avoidancePriority = 95;
        }
        else if ( _isEnemy )
        {
            _navAgent.avoidancePriority = 80;
        }
        else
        {
            _navAgent.avoidancePriority = 50;
        }

        _navAgent.angularSpeed = kMaxAngularSpeed;
        _navAgent.stoppingDistance = 0.0f;
        // The agent is sized from the unscaled _radius before _radius is rescaled below, so this
        // order matters. For example, _radius 0.5 gives an agent radius of 0.4 and a height of
        // 1.0.
        _navAgent.radius = (float)_radius * 0.8f;
        _navAgent.height = (float)_radius * 2.0f;
        // This keeps the starting agent radius so code elsewhere can restore it after changing
        // NavAgent.radius.
        _OriNavAgentRadius = _navAgent.radius;

        // _radius becomes a world-space width: scaled by the x scale, then padded by 0.1. For
        // example, 0.5 at scale 2 gives 1.1.
        _radius = (SecureFloat)( (float)_radius * transform.localScale.x );
        _radius = (SecureFloat)( (float)_radius + 0.1f );

        // Acceleration and turning use the same very large value, so characters reach full speed
        // and face their heading almost at once.
        _navAgent.acceleration = kMaxAngularSpeed;
        _navAgent.angularSpeed = kMaxAngularSpeed;

        if ( _isTownObject )
        {
            // Town objects never accelerate or turn through the agent.
            _navAgent.acceleration = 0.0f;
            _navAgent.angularSpeed = 0.0f;
        }

        // This runs after the agent exists and is set up, because SetMoveSpeed writes
        // _navAgent.speed.
        SetMoveSpeed( (float)_runSpeed );

        // 애니메이션 이벤트 연결
        CharacterAnimationEvent animationEvent = gameObject.GetComponent<CharacterAnimationEvent>();
        if ( animationEvent == null )
        {
            animationEvent = gameObject.AddComponent<CharacterAnimationEvent>();
        }

        if ( animationEvent != null )
        {
            animationEvent.SetCharacter( this );
        }

        _hitBone = SystemUtil.FindChild( transform, "Hit" );

        if ( BattleTypeEnum.kPvpArena != BattleManager.Instance.GetCurrentBattleType() )
        {
            CharacterNickname( string.Empty );
        }

        CreateHpBar();

        // 보스 HP 바 생성
        if ( _isBoss )
        {
            if ( BattleTypeEnum.kAdvQuest == BattleManager.Instance.GetCurrentBattleType() || BattleTypeEnum.kChallengeTower == BattleManager.Instance.GetCurrentBattleType() )
            {
                GameObject bossHpBarObj = NGUITools.AddChild( AdvQuestUI.Instance.gameObject, LinkObjects.Instance.BossHpBar );
                _bossHpBar = bossHpBarObj.GetComponent<BossHpBar>();
                _bossHpBar.SetCharacter( this );
            }
        }

        // Colliders are turned on before the first state change, so the initial state starts with
        // collision set.
        SetColliderEnable( true );

        if ( _isTownObject )
        {
            ChangeState( CharacterStateType.eWait );
        }
        else
        {
            ChangeState( _defaultStateType );
        }

        SetFxScale( gameObject );
        // The death clip is loaded up front, so the dead state can play it without a lazy load at
        // that moment.
        AddAniClip( "die" );

        // 몬스터 방향 표시 효과
        if ( _isEnemy && BattleTypeEnum.kPvpTeam != BattleManager.Instance.GetCurrentBattleType() && gameObject.GetComponent<MonsterDirectionEffect>() == null )
        {
            MonsterDirectionEffect directionEffect = gameObject.AddComponent<MonsterDirectionEffect>();
            if ( directionEffect != null )
            {
                directionEffect.SetMonster( this );
            }
        }

        SetAttackSpeed();
    }

    // 충돌체 활성화 설정
    public void SetColliderEnable( bool flag )
    {
        // Summons and scenario tutorials never change collider state through this method.
        if ( _isSummon )
            return;

        if ( ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay )
            return;

        CapsuleCollider capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
        if ( capsuleCollider == null )
        {
            BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
            if ( boxCollider != null )
            {
                boxCollider.enabled = flag;
                // For non-enemies, the box collider always ends up disabled, whatever flag is
                // passed in.
                if ( !_isEnemy )
                {
                    boxCollider.enabled = false;
                }
            }
        }
        else
        {
            // The first nonzero capsule radius is cached once, so later shrinking does not
            // overwrite the original size.
            if ( _tempColliderRadius == 0.0f )
            {
                _tempColliderRadius = capsuleCollider.radius;
            }

            capsuleCollider.enabled = flag;
            if ( !_isEnemy )
            {
                // For non-enemies, the capsule shrinks to 0.1. The enabled state still follows
                // flag.
                capsuleCollider.radius = 0.1f;
            }
        }
    }

    // 닉네임 설정
    public void CharacterNickname( string nickname )
    {
        _nickName = nickname;
    }

    // 배틀 타입에 맞는 HP 바 생성
    public void CreateHpBar()
    {
        // The bar is created at most once, and never for portals, summons, town pets, friend
        // heroes or town objects. The method also gives up silently if there is no "Top" bone to
        // attach the bar to.
        if ( _barUI != null || _isPortal || _isSummon || _isTownPet || _isFriendHero || _isTownObject )
            return;

        if ( LinkObjects.Instance == null || LinkObjects.Instance.HPBarPanel == null )
            return;

        GameObject hpBarObj = null;

        _topBoneObj = SystemUtil.FindChild( transform, "Top" );
        if ( _topBoneObj == null )
            return;

        if ( BattleTypeEnum.kAdvQuest == BattleManager.Instance.GetCurrentBattleType() || BattleTypeEnum.kChallengeTower == BattleManager.Instance.GetCurrentBattleType() || BattleTypeEnum.kSkillTest == BattleManager.Instance.GetCurrentBattleType() )
        {
            hpBarObj = NGUITools.AddChild( AdvQuestUI.Instance._questUIPanel.gameObject, LinkObjects.Instance.HPBarPanel );
            // Nicknames are cleared in these modes, so only arena and boss raid bars can show a
            // name.
            _nickName = string.Empty;
        }
        else if ( BattleTypeEnum.kPvpTeam == BattleManager.Instance.GetCurrentBattleType() )
        {
            hpBarObj = NGUITools.AddChild( PvpTeamUI.Instance.gameObject, LinkObjects.Instance.HPBarPanel );
            _nickName = string.Empty;
        }
        else if ( BattleTypeEnum.kTownBattle == BattleManager.Instance.GetCurrentBattleType() )
        {
            hpBarObj = NGUITools.AddChild( TownBattleUI.Instance._townBattleUIObj, LinkObjects.Instance.HPBarPanel );
            _nickName = string.Empty;
        }
        else if ( BattleTypeEnum.kPvpArena == BattleManager.Instance.GetCurrentBattleType() )
        {
            hpBarObj = NGUITools.AddChild( PvpArenaBattleUI.Instance.gameObject, LinkObjects.Instance.HPBarPanel );
        }
        else if ( BattleTypeEnum.kBossRaid == BattleManager.Instance.GetCurrentBattleType() )
        {
            hpBarObj = NGUITools.AddChild( BossRaidbattleUI.Instance.gameObject, LinkObjects.Instance.HPBarPanel );
        }

        // If the battle type matches none of the branches, no bar is made and _barUI stays null.
        if ( hpBarObj != null )
        {
            hpBarObj.SetActive( true );
            _barUI = hpBarObj.GetComponent<HpBarUI>();
            if ( _barUI != null )
            {
                _barUI.SetPlayer( this );
                _barUI.SetProgress( 1.0f );
                _barUI.SetNickName( _nickName );
            }
        }
    }

    // 기본 상태 설정
    public void SetDefaultState( CharacterStateType satetType )
    {
        _defaultStateType = satetType;
    }

    // 캐릭터 높이
    public float _height
    {
        get { return _navAgent.height; }
    }

    public void SetEnemy()
    {
        _isEnemy = true;
    }

    public void SetUI( bool flag )
    {
        _bIsUI = flag;
    }

    // 버프, 아이템, 코스튬, 성좌, 리더스킬 배율을 적용한 이동 속도 설정
    public void SetMoveSpeed( float moveSpeed )
    {
        // On an inactive object the agent speed is not updated at all, so it keeps its old value.
        if ( !gameObject.activeSelf )
            return;

        if ( _isPortal )
        {
            _navAgent.speed = 0.0f;
        }

        // Option points are in units of 1/10000. They add together across buff, item, costume,
        // constellation and leader sources.
        float speedRate = 0.0f;
        if ( IsBuffOption( OptionTypeEnum.kNOTMOVE ) )
        {
            // With NOTMOVE, the rate is -1, so the resulting speed is exactly 0. This skips the
            // 50% floor.
            speedRate = -1.0f;
        }
        else
        {
            speedRate += GetBuffOptionPoint( OptionTypeEnum.kRUN_SPEED_RATE ) / 10000.0f;
            speedRate += GetItemOptionPoint( OptionTypeEnum.kRUN_SPEED_RATE ) / 10000.0f;
            speedRate += GetCostumeOption( OptionTypeEnum.kRUN_SPEED_RATE ) / 10000.0f;

            if ( _constellationBuff != null )
            {
                speedRate += GetConstellationBuff( OptionTypeEnum.kRUN_SPEED_RATE ) / 10000.0f;
            }

            if ( leaderSkill != null )
            {
                speedRate += GetLeaderSkillOptionPoint( OptionTypeEnum.kRUN_SPEED_RATE ) / 10000.0f;
            }

            // 최대 50% 감소
            if ( speedRate < -0.5f )
            {
                speedRate = -0.5f;
            }
        }

        if ( _isEnemy )
        {
            _navAgent.speed = moveSpeed + moveSpeed * speedRate;
        }
        else
        {
            _navAgent.speed = moveSpeed + moveSpeed * speedRate;
        }
    }

    // 애니메이션 재생 중인지
    public bool IsPlayAnimation( string animationName )
    {
        if ( !_isTownObject )
        {
            // Clip names are "<DataCode>_<name>" for everything except town objects, which use the
            // bare name. This must match PlayAnimation and AddAniClip.
            animationName = string.Format( "{0}_{1}", DataCode, animationName );
        }

        if ( _animation == null )
            return false;

        if ( _animation.GetClip( animationName ) == null )
            return false;

        return _animation.IsPlaying( animationName );
    }

    // 애니메이션 클립 추가
    public void AddAniClip( string clipName )
    {
        if ( _animation == null )
        {
            _animation = GetComponent<Animation>();
        }

        if ( _animation != null )
        {
            clipName = string.Format( "{0}_{1}", DataCode, clipName );
            // This is the resource path for a clip that the Animation component does not yet hold.
            // The clip is loaded once and then cached on the component under the prefixed name.
            string clipPath = string.Format( "Resources/Arts/Character/Animation/{0}/{1}", DataCode, clipName );

            AnimationClip clip = _animation.GetClip( clipName );
            if ( clip == null )
            {
                clip = ResourceManager.Instance.RetrieveObject<AnimationClip>( clipPath );
                // The clip is recorded even when the load returns null, so the list can hold null
                // entries.
                _anmationResList.Add( clip );
                if ( clip != null )
                {
                    _animation.AddClip( clip, clipName );
                }
            }
        }
    }

    // 애니메이션 재생 (클립이 없으면 리소스에서 로드)
    public void PlayAnimation( string animationName )
    {
        // 이동 불가 상태에서는 대쉬 대신 달리기
        if ( IsBuffOption( OptionTypeEnum.kNOTMOVE ) && animationName == "dash" )
        {
            // Dash falls back to run while movement is blocked. isDash is computed after this
            // swap, so it stays false in that case.
            animationName = "run";
        }

        isDash = animationName == "dash";

        if ( !_isTownObject )
        {
            animationName = string.Format( "{0}_{1}", DataCode, animationName );
        }

        if ( _animation == null )
        {
            _animation = gameObject.GetComponent<Animation>();
        }

        if ( _animation != null )
        {
            _animation.clip = _animation.GetClip( animationName );
            if ( _animation.clip == null )
            {
                string clipPath = string.Format( "Resources/Arts/Character/Animation/{0}/{1}", DataCode, animationName );
                AnimationClip clip = ResourceManager.Instance.RetrieveObject<AnimationClip>( clipPath );
                if ( clip != null )
                {
                    _anmationResList.Add( clip );
                    _animation.AddClip( clip, animationName );
                    _animation.clip = _animation.GetClip( animationName );
                }
            }

            // A clip that is already playing is not restarted, so calling this every frame does
            // not reset the animation. If the clip cannot be found or loaded, nothing plays.
            if ( _animation.clip != null && !_animation.IsPlaying( animationName ) )
            {
                _playAnimationName = animationName;
                _animation.Play( _playAnimationName );
            }
        }
    }

    public void StopAnimation()
    {
        if ( _animation != null )
        {
            _animation.Stop();
        }
    }

    // 스킬 사용 가능 여부
    public bool IsEnabledUseSkill( int skillIdx )
    {
        // During scenario tutorials, skills are allowed while waiting; in all other battles,
        // waiting blocks skills.
        if ( ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay )
        {
            if ( _currentState.StateType == CharacterStateType.eSkill || _currentState.StateType == CharacterStateType.eNextPosition
                || _currentState.StateType == CharacterStateType.eStun || _currentState.StateType == CharacterStateType.eDead
                || _currentState.StateType == CharacterStateType.eKnockBack )
            {
                return false;
            }
        }
        else if ( _currentState.StateType == CharacterStateType.eSkill || _currentState.StateType == CharacterStateType.eWait
            || _currentState.StateType == CharacterStateType.eNextPosition || _currentState.StateType == CharacterStateType.eStun
            || _currentState.StateType == CharacterStateType.eDead || _currentState.StateType == CharacterStateType.eKnockBack )
        {
            return false;
        }

        // _skillCoolTime is indexed by the same skill index, so it must be at least as long as
        // _skillProperty.
        if ( skillIdx < 0 || _skillProperty.Count <= skillIdx )
            return false;

        // 쿨타임 중
        if ( _skillCoolTime[skillIdx]._waitCoolTime > 0.0f )
            return false;

        // Skills with no use distance are allowed even against portals; only ranged skills are
        // refused on a portal target.
        if ( _skillProperty[skillIdx].skillInfoData.UseDistance == 0.0f )
            return true;

        // 포탈에는 사거리 스킬 사용 불가
        if ( _target && _target._isPortal )
            return false;

        return true;
    }

    public bool IsEnabledUseAccessorySkill()
    {
        return false;
    }

    public void UseAccessorySkill()
    {
    }

    public void SetRotateY( float rot )
    {
        transform.Rotate( new Vector3( 0.0f, rot, 0.0f ) );
    }

    public float GetRotateY()
    {
        return transform.eulerAngles.y;
    }

    public virtual void Update()
    {
    }

    // 이동 경로가 있는지
    public bool HasPath()
    {
        if ( _navAgent )
        {
            return _navAgent.hasPath;
        }

        return false;
    }

    // 이동 정지
    public void MoveStop()
    {
        if ( gameObject.activeInHierarchy && _navAgent && _navAgent.enabled && _moveActive )
        {
            // The destination is set to the current position before Stop, which clears any pending
            // path goal. The call does nothing unless the character is movable and its agent is
            // enabled.
            _navAgent.destination = transform.position;
            _navAgent.Stop();
        }
    }

    public bool IsActive()
    {
        // This reports whether the object itself is active. A parent being inactive is not taken
        // into account.
        if ( gameObject == null )
            return false;

        return gameObject.activeSelf;
    }
}
