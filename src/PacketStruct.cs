/// <summary>
/// Members after Ping take their values from their position, so inserting or removing a member in
/// the middle shifts every later value. Append new kinds just before the closing brace to keep
/// existing values stable. None is -1, so default(PacketType) is Ping, not None.
/// </summary>
public enum PacketType
{
	None = -1,
	Ping = 0,
	CDNInfo,
	//인증 작업
	Login,
	LoginNotice,
	
	Kick,
	GameUnRegister,
	StoveUnRegister,
	ChangeCountry,

	Change_Push,
	
	//영웅
	Hero_Inven,
	Hero_Team,
	Hero_RandomLv,
	Hero_Enchant,

	Hero_Mix,
	Hero_Mix_Ok,
	Hero_Mix_Continue,
	Hero_Mix_Continue_Data,
	Hero_Mix_Confirm,

	Hero_Evolution,

	Hero_Skill_Upgrade,
	Hero_Skill_Change,

	Hero_Place,
	Hero_Trans_Level,
	Hero_Lock,
	Hero_Sell_Series,
	Hero_Inven_Extend,
	Hero_Skill_Order_List,
	Town_Object_Team,
	Hero_Leader,

	//아이템
	Item_Inven,
	Item_Equip_Hero,
	Item_UnEquip_Hero,

	Item_Enchant,
	Item_Mix,
	Item_Sell,

	//장비
	Equip_Inven,
	Equip_Lock,
	Equip_Enchant,
	Equip_Hero_Equip,
	Equip_Hero_UnEquip,
	Equip_Hero_ALL_UnEquip,
	Equip_Hero_AutoEquip,
	Equip_Option_Change,
	Equip_Sell,
	Equip_Sell_One,
	Equip_Inven_Extend,
	Equip_Attribute_Mix,

	//상점
	Shop_Info,
	Shop_Purchase,
	Shop_Purchase_Again,
	Shop_Test_Purchase,
	Shop_Present,
	Event_Purchase,

	//우편함
	Mail_New,
	Mail_List,
	Mail_Fetch,
	Mail_FetchAll,

	//채팅
	Chat_Channel,
	Chat_Send,
	Chat_Recv,

	InGameNotice,
	Chat_Notice,

	Chat_Guild_Channel,
	Chat_Guild_Notice,
	Chat_Guild_Send,
	Chat_Guild_Recv,

	//업적
	Achieve_List,
	Achieve_List_Extend,
	Achieve_Reward,
	Achieve_Notice,

	//도감
	Book_Hero_Info,
	Book_Hero_Assess_Data,
	Book_Hero_Assess_Text,
	Book_Hero_Assess_Score,
	Book_Hero_Assess_recommend,

	//소울
	Shard_Get_Normal,
	Shard_Get_Boss,

	//팀대전
	Pvp_Team_Info,
	Pvp_Team_PreInfo,
	Pvp_Team_Rank_All,
	Pvp_Team_Reward_List,
	Pvp_Team_Reward_Check,
	Pvp_Team_Battle_Start,
	Pvp_Team_Battle_End,
	Pvp_Team_Rank_Group,
	Pvp_Team_team,
	Pvp_Team_Battle_Ready,
	Pvp_Team_Battle_Cash,

	//아레나
	Pvp_Arena_Info,
	Pvp_Arena_PreInfo,
	Pvp_Arena_Rank_All,
	Pvp_Arena_Battle_Join,
	Pvp_Arena_Battle_Ready,
	Pvp_Arena_Battle_User_Info,
	Pvp_Arena_Battle_Start,
	Pvp_Arena_Battle_User_Other,
	Pvp_Arena_Battle_KillCount,
	Pvp_Arena_Battle_End,
	Pvp_Arena_Battle_Out,
	Pvp_Arena_Battle_ChangeHero,
	Pvp_Arena_Battle_Move,
	Pvp_Arena_Battle_ChangeTarget,
	Pvp_Arena_Battle_UseSkill,
	Pvp_Arena_Battle_SetDamage,
	Pvp_Arena_Battle_UserRebirth,
	Pvp_Arena_Battle_CreateBuff,
	Pvp_Arena_Battle_GetBuff,
	Pvp_Arena_Battle_BaseAttack,
	Pvp_Arena_Battle_UserDead,
	Pvp_Arena_Battle_UserCashRebirth,
	Pvp_Arena_Rank_Group,
	Pvp_Arena_Reward_Check,
	Pvp_Arena_reward_List,
	Pvp_Arena_Battle_Score,
	Pvp_Arena_Battle_EndTime,
	Pvp_Arena_Battle_ChangeIdle,
	Pvp_Arena_Battle_Stun_Notice,
	
	PvP_Reward,

	PvP_Arena_Battle_Dash_Notice,
	PvP_Arena_Battle_Passive,

	PvP_Arena_Battle_Defence_Shield,
	PvP_Arena_Battle_Destroy_DefShield,

	//모험
	Adv_FriendList,
	Adv_Start,
	Adv_Clear,
	Adv_Clear_RewardAgain,
	Adv_Repeat_Info,
	Adv_Repeat_Reward,
	Adv_UseFriend,
	Adv_Star_Reward,
	Adv_Info,

	//성침공
	Town_Battle_Info,
	Town_Battle_Start,
	Town_Battle_End,
	Town_Battle_Rank_All,

	Town_Battle_PlayStart,
	Town_Battle_EnemmyChange,
	Town_Battle_UsePlacementHero,
	Town_Battle_Rank_Group,
	Town_Battle_History,
	Town_Battle_Revenge_Start,
	Town_Battle_SupportList,
	
	Town_Info,
	Town_Object_Update,
	Town_Object_SavePoint,
	Town_Object_Update_MakePoint,
	Town_Object_Update_SavePoint,
	Town_Object_Update_BuildEndTime,
	Town_Object_Update_PetInfo,

	Town_Object_Upgrade_Normal,
	Town_Object_Upgrade_NormalCash,
	Town_Object_Upgrade_Cash,
	Town_Object_Upgrade_Cancel,
	Town_Object_Place,

	Town_Object_Make,

	Town_Object_Research_Normal,
	Town_Object_Research_Cash,
	Town_Object_Research_Endtime,
		
	Town_Battle_SomeoneHero,
	Town_Check_Attck,
	
	Town_Daily_Battle_List,
	Town_Daily_Battle_Get_Reward,
	Town_Daily_Battle_List_Reflesh,
	Town_Daily_Battle_Start,
	Town_Daily_Battle_PlayStart,

	Goblin_Info,
	Goblin_Occurrence,
	Goblin_BattleStart,
	Goblin_BattleEnd,

	//성공략
	Castle_Mission_Info,
	Castle_Mission_Start,
	Castle_Mission_End,
	Castle_Mission_Grade_Select,

	Guardian_List,
	Guardian_Upgrade,
	Guardian_LevelUp,
	Guardian_LevelUpCash,

	Constellation_Open,
	
	Friend_List_Mine,
	Friend_List_Recommand,
	Friend_Request_Other,
	Friend_Request_List,
	Friend_Request_Answer,
	Friend_Find,
	Friend_Send_Point,
	Friend_Delete,
	Friend_Send_All,
	Friend_Pvp,
	
	//튜토리얼	
	Tutorial,
	Tutorial_Skip,

	User_Nickname,
	User_Info,
	
	Account_Check_TeamBattle,
	Account_Check_Arena,
	Account_Check_TownBattle,

	Lobby_NewSign,

	Admin_Maker_Hero,
	Admin_Maker_Item,

	Someone_Hero,

	Coupon,
	Vip_Buy,
	
	Event_List,
	Event_SavePointRate,
	Event_Gather_List,
	Event_Gather_GetReward,
	Event_Gather_Reflesh,
	Event_Gather_RankList,
	Event_Gather_RankRewardList,
	Pvp_Arena_GetEventGatherItem,

	Get_Env,
	Inapp_Purchase,

	Event_Popup,
	Event_Popup_List,
	Event_Count,
	Event_Reward_Account,
	Event_Confirm,

	Costume_Inven,
	Costume_Buy,
	Costume_Equip,
	Costume_UnEquip,
	Costume_Limit,

	//길드
	Guild_Create,
	Guild_List,
	Guild_Info,

	Guild_Manage_Confirm_User,
	Guild_Manage_Confirm_List,

	Guild_Manage_Invite_User,
	Guild_Manage_Invite_List,
	Guild_Manage_Invite_Cancel,
	Guild_Manage_Condition_Get,
	Guild_Manage_Condition_Set,
	Guild_Manage_Notify_Get,
	Guild_Manage_Notify_Chat,
	Guild_Manage_Notify_Push,
	Guild_Manage_Push_Get,
	Guild_Manage_Push_Set,
	Guild_Manage_Dismiss,

	Guild_Search,
	Guild_Join,
	Guild_My_List,
	Guild_My_Confirm,

	Guild_Invite_List,
	Guild_Invite_Confirm,

	Guild_Member_List,
	Guild_Member_Out,
	Guild_Member_Appoint,
	Guild_Member_Deportation,

	Guild_Notice_Reward,
	Guild_Dispatch,
	Guild_Make_Get,
	Guild_Make_Start,
	Guild_Make_Reward,
	Guild_Make_List,

	Guild_Shop_Info,
	Guild_Rank_List,

	Guild_Support_Info,
	Guild_Support_Request,
	Guild_Support_Building,
	Guild_Support_Dispatch,
	Guild_Support_Sync,
	
	Guild_Battle_Town_Info,
	Guild_Battle_Town_Request,
	Guild_Battle_Town_Member_List,
	Guild_Battle_Town_Deploy_List,
	Guild_Battle_Town_Target_Info,
	Guild_Battle_Town_Start,
	Guild_Battle_Town_End,
	Guild_Battle_Town_PlayStart,
	Guild_Battle_Town_SomeoneHero,
	Guild_Battle_Town_Matching,
	Guild_Battle_Town_Reward,
	
	Guild_Battle_Town_Info_Change,
	
	Guild_Manage_Notify_Message,
    Guild_Manage_Sync,

	Guild_Shop_List,
	Guild_Shop_Refresh,
	Guild_Shop_Purchase,

	/// <summary>
	/// The rename kept this member's position, so its numeric value is the one
	/// Guild_Notice_Reward's slot would have had here, not the value of the Guild_Notice_Reward
	/// member above.
	/// </summary>
	Guild_Rank_Reward_Info, //Guild_Notice_Reward Rename
	Guild_Contribute_Reward_Info,
	Guild_Attend, //Guild_Contribute Rename
	
	Guild_Skill,
	Guild_Skill_Up,

	Select_Hero,
	
	Contents_Switch,
	
	Attend_Event,
	attend_reward,
	
	Challenge_Info,
	Challenge_Start,
	Challenge_Clear,
	Challenge_TimeStart,
	Challenge_ModeInfo,
	Challenge_Team,
	Challenge_SecretKey,
	
	WorldBossRaid_Info,
	WorldBossRaid_Rank_All,
	WorldBossraid_Start,
	WorldBossraid_End,
	Raid_Shop_Info,
	Raid_Shop_Purchase,
	WorldBossRaid_Reward,
	WorldBossRaid_TimeCheck,	// 만료여부확인
	WorldBossRaid_Team,
	
	PushKey,
	Event_Mission_List,
	Event_Mission_Reward,
	SocialConnect,
	Survey,
	BingoLobbyEvent,
	BingoEvent,
	BingoGetCash,
	BingoGetReward,
	BingoGetNumber,
	Review,
	Review_Reward
}

/// <summary>
/// Values run 0 to 11 in declaration order, and kLoginSuccess is the only zero. Adding a member
/// anywhere but the end renumbers every code after it.
/// </summary>
public enum LoginResult
{
	kLoginSuccess = 0,		// 로그인 성공.
	kEmptyNickname,			// 닉네임이 공백.
	kServerCheck,			// 서버 회원이 아님.
	kWaitConnectPlunder,	// 약탈중 인증 대기.
	kLimitedBlock,			// 영구 블럭.
	kUnLimitedBlock,		// 일시적 블럭.
	kMismatchStoveToken,	// 잘못된 토큰값(공홈에서 봐야함).
	kUnregist,				// 탈퇴한경우.
	kAlreadyFail,			// 중복로그인.
	kVersionCheckLow,		// 버전 낮음.
	kVersionCheckHigh,		// 버전 높음.
	kAlreadyAccountConnect,	// 이미 계정이 연동 된 상태인 경우.
}

/// <summary>
/// kAttack through kAllaround are 0 to 3. kMaterial is 4, so any loop over real hero types has to
/// stop before it.
/// </summary>
public enum HeroType
{
	kAttack = 0,
	kDefence,
	kSupport,
	kAllaround,
	kMaterial,	//영웅의 타입이 아님, 전체보기/Filter를 위해 임의의 타입을 만들어줌.
}

public enum LoginSocialType
{
	None		= 0,
	Google		= 1,
	GameCenter	= 2,
	FaceBook	= 3,
	Guest		= 4, //로컬
}

/// <summary>
/// Numbering starts at 1, so default(LanguageEnum) is 0, which matches no named member. Check for
/// it before treating a value as a language.
/// </summary>
public enum LanguageEnum
{
	kKorean = 1,
	kChinese,
	kJapanese,
	kEnglish,
}

/// <summary>
/// The trailing numbers in the comments match the implicit values, for example kBuff is 7 and
/// kBingoNumber is 58. A member inserted earlier makes those comments wrong. kEquipment is pinned
/// at 100, so new members appended after kBingoNumber can take 59 to 99 without colliding with it.
/// </summary>
public enum ItemTypeEnum
{
	//검 2, 방어구 4 악세 4 드로우 아이템3
	kNone = 0,
	kWeapon,		//무기 1
	kArmor,			//방어구 2
	kAccessory,		//악세서리 3
	kDrawEquip,		//뽑기장비 4
	kDrawHero,		//뽑기영웅 5
	kDrawPet,		//뽑기펫 6
	kBuff,			//버프 7
	kGold,			//골드 8
	kKey,			//열쇠 9
	kHeart,			//체력 10
	kJewel,			//보석 11
	kPvP,			//피빨 코인 12
	kSiege,			//공성 코인 13
	kSiegeMode,		//공성 전위 타입 14
	kMateriel,		//환이 15
	kCash,			//캐시 16
	kAttribute,		//속성 17
	kVipPoint,		//쇼 코인 18
	kDrawMaterial,	//뽑기용 재료 19
	kEvolution,		//진화 퀘스트 20
	kPlunderSpeed,	//약탈의 속도 21
	kInventory,		//인벤토리  22
	kShield,		//보호막 23
	kDrawBox,		//뽑기용상자 24
	kVip,			//연금술사 등급 25
	kGatherCoin,	//연말, 겨울 체맵 전용 코인 26
	kMonthJewel,	//한달보석 27
	kGuildCoin,		//길드 코인 28
	kGuildBuff,		//길드 버프 29
	kAdventureSpeed,//모험 속도 30
	kSweep,			//소탕권 31
	kShard,			//소울(룬) 32
	kSelectHero,	//선택제 영웅 상자 33
	kHelm,			//투구 34
	kNecklace,		//목걸이  35
	kRing,			//반지 36
	kShoes,			//신발 37
	kAttribute_Fire,		//속성-전 38
	kAttribute_Water,		//속성-수 39
	kAttribute_Tree,		//속성-목 40
	kAttribute_Light,		//속성-광 41
	kAttribute_Dark,		//속성-암 42
	kRedCoin,		//홍동전 43
	kAquarius,		//2013 물병자리 44
	kPisces,		//2013 물고기자리 45
	kAries,			//2013 양자리 46
	kTaurus,		//2013 황소자리 47
	kGemini,		//2013 쌍둥이자리 48
	kCancer,		//2013 게자리 49
	kLeo,			//2013 사자자리 50
	kVirgo,			//2013 처녀자라 51
	kLibra,			//2013 천칭자리 52
	kScorpio,		//2013 전갈자리 53
	kSagittarius,	//2013 사수자리 54
	kCapricorn,		//2013 정령자리 55
	kSecret_key,	//황금별 56
	kEvoMateriel,	//진화재료 57
	kBingoNumber,   //빙고숫자, 58

	/// <summary>
	/// This value is explicit and does not follow from kBingoNumber, so the range 59 to 99 is
	/// unused.
	/// </summary>
	kEquipment = 100,
}

/// <summary>
/// Every value here is positional, from kNONE_OPTION at 0 up to KBUFFTIME_DOWN at the end. Add new
/// options only after KBUFFTIME_DOWN so existing numbers stay the same.
/// </summary>
public enum OptionTypeEnum
{
	kNONE_OPTION = 0,
	kATTACK_PLUS,
	kATTACK_RATE,
	kDEFENCE_PLUS,
	kDEFENCE_RATE,
	kDAMAGE_PLUS,
	kDAMAGE_RATE,
	kGET_DAMAGE_PLUS,
	kGET_DAMAGE_RATE,
	kMAX_HP_PLUS,
	kMAX_HP_RATE,
	kACCURACY_PLUS,
	kEVASION_PLUS,
	kCRITICAL_PLUS,
	kCRITICAL_DAMAGE_PLUS,
	kRUN_SPEED_RATE,
	kATTACK_SPEED_RATE,
	kUNBEATABLE,			// 면역
	kMEZ_IMMUNE,			// 상태면역
	kSTUN,					// 기절
	kNOTMOVE,				// 속박
	kKNOCKBACK,				// 넉백
	kSUMMON,				//소환
	kRUSH,					// 돌진
	kASSURE,				//보장
	kPULL,					
	kDOT_DAMAGE,
	kDOT_HEAL,
	kDAMAGE_FIX,
	kHEAL,
	kBUFF_CLEAR,
	kSILENCE,
	kNOTATTACK,
	kADD_DAMAGE,
	kEXP_RATE,
	kMONEY_RATE,
	kSKILL_COOLTIME_RATE,
	kWAIT_RECOVERY_PLUS,
	kWAIT_COOLTIME_RATE,
	kUP_RATE_PLUS,
	kUP_MONEY_RATE,
	kITEM_GIVE_TIME_RATE,
	kFIRE,
	kWATER,
	kTREE,
	kLIGHT,
	kDARK,
	kPLUNDER_SPEED,//약탈 메달 퀘스트 : #335
	kINVENTORY,		//인벤토리 숫자 늘려주는 버프 #485
	kSHIELD,		//보호막 보호막 789
	
	kGUILD_ATTACK_PLUS,		//길드 버프 공격력 +
	kGUILD_ATTACK_RATE,		//길드 버프 공격력 %
	kGUILD_DEFENCE_PLUS,	//길드 버프 방어력 +
	kGUILD_DEFENCE_RATE,	//길드 버프 방어력 %
	kGUILD_MAX_HP_PLUS,		//길드 버프 MAX HP +
	kGUILD_MAX_HP_RATE,		//길드 버프 MAX HP %
	kGUILD_MAX_NUMBER,		//길드 버프 MAX 길드원 수 +
	kGUILD_MONEYUP_RATE ,	//길드 버프 골드 증가 %
	kGUILD_EXPUP_RATE,		//길드 버프 경험치 증가 %
	kGUILD_HeroDropUP_RATE,	//길드 버프 영웅획득 증가
	kGUILD_WeaponDropUP_RATE,	//길드 버프 무기 증가
	kGUILD_BUILD_PRODUCTION_RATE,	//길드 건물 생산성 증가
	kGUILD_BUILD_SPEED_RATE,		//길드 건물 생산 시간
	kGUILD_BUILD_DEFENCE_PLUS,	//길드 건물 방어력 +
	kGUILD_BUILD_DEFENCE_RATE,	//길드 건물 방어력 %
	kGUILD_BUILD_MAXHP_PLUS, //길드 건빌 최대HP +
	kGUILD_BUILD_MAXHP_RATE, //길드 건물 최대HP %

	kBLOOD_SUCKING,		// 흡혈
	kCOOLTIME_DECREASE,	//쿨타임 감소
	
	kBOSSDAMAGE_UP,			//보스가 가하는 데미지 증가
	kBOSSDAMAGE_DOWN,		//보스가 가하는 데미지 감소
	
	kDAMAGE_DOWN,			//영웅이 가하는 데미지 감소

	/* 클라이언트 데미지 감소 처리
	*/
	kDEFENSE_SHIELD,		//방어막 버프
	kDAMAGE_REFLECT,		//받은 피해를 반사
	kPROVOCATION,			//도발
	
	kCOOLTIME_RESET,		//쿨타임 리셋

    kSKILLDAMAGE_UP,		//스킬 데미지 증가

	kPVPPOWER_UP,			//pvp 공격력 증가
	kPVPDEFENCE_UP,			//pvp 방어력 증가

	kHEAL_IMPOSSIBLE,			//회복 및 흡혈 불가
	
	KBUFFTIME_UP,			// 이로운 버프 시간 증가
	KBUFFTIME_DOWN,			// 해로운 버프 시간 감소
}

public enum MONSTER_TYPE
{
	kNormal = 0,
	kNamed,
	kBoss,
	kItemBox,
	kPortalStart,
	kPortalEnd,
	kWallObject,		//벽
	kTownObject,		//건물
	kTutorialObject,	//튜토리얼용 몬스터
}

/// <summary>
/// kMax is not a category. It is the count of values below it: 6 here, from kUnknown 0 to kETC 5.
/// Add new categories before kMax so it stays the count.
/// </summary>
public enum ItemSortTypeEnum
{
	kUnknown = 0,
	kAll,
	kWeapon,
	kArmor,
	kAccessory,
	kETC,
	kMax,
}

public enum PrologueActionTypeEnum
{
	kText,				//텍스트 표시
	kScenePlay,			//연출 시작
	kSceneOff,			//연출 종료
	kTextClear,			//텍스트 클리어
	kPlaySound,			//사운드 재생
}

public enum PrologueTextAlignTypeEnum
{
	kCenter,
	kLeft,
	kRight,
}

/// <summary>
/// kMax is 4, one past the last real order, kTid 3. It works as a count only while new members go
/// above it.
/// </summary>
public enum ItemOrderTypeEnum
{
	kUnknown = 0,
	kGrade,
	kEnchant,
	kTid,
	kMax,
}

/// <summary>
/// kMax is 8, one past kMaterial at 7. kAllround's comment reads boss, but the value is simply 5.
/// </summary>
public enum HeroSortTypeEnum
{
	kUnknown = 0,
	kFormation,	// 출전 영웅
	kAttack,	// 공격
	kDefense,	// 방어
	kSupport,	// 보조
	kAllround,	// 보스
	kAll,		// 전체
	kMaterial,	// 재료용
	kMax,
}

/// <summary>
/// kMax is 4, the count of members before it, which includes kUnknown.
/// </summary>
public enum HeroOrderTypeEnum
{
	kUnknown = 0,
	kGrade,
	kLevel,
	kTid,
	kMax,
}

public enum HeroDisplayTypeEnum
{
	kUnknown = 0,
	kHeroMenu,		//메뉴를 써야될때
	kHeroSimpleInfo,//간략하게 보여줄때
	kHeroFullInfo,	//상세하게 보여줄 때
	kHeroSkillInfo,	//스킬, 관계를 풀로 보여줄때
	kHeroInventory,	// 전체정보(인벤토리 형태 출력)
	kHeroSkillChange, //스킬 변경 전용
}

/// <summary>
/// These members are numeric limits, not choices, so they are used through an int cast. HeroUpEnum
/// caps at 5 items and ItemUpEnum at 7, and the two share member names with different values.
/// </summary>
public enum HeroUpEnum		//#30755 업데이트 요청
{
	kMaxUseItemNO = 5,	//선택한 아이템을 사용할 최대 갯수
	kMaxToolTip = 7,	//경험치 표시할 최대 갯수
}

public enum ItemUpEnum
{	
	kMaxUseItemNO = 7,	//선택한 아이템을 사용할 최대 갯수
	kMaxToolTip = 7,	//경험치 표시할 최대 갯수
}

public enum PetUpEnum
{	
	kMaxUseItemNO = 5,	//선택한 아이템을 사용할 최대 갯수
	kMaxToolTip = 7,	//경험치 표시할 최대 갯수
	kMaxGetExp = 7,
}

/// <summary>
/// This enum holds limits read as numbers: 6 options, 3 set options and 5 point increases.
/// </summary>
public enum ItemEnum
{
	kMaxOptions = 6,	//한 아이템이 가질 수 있는 최대 옵션 갯수
	kMaxSetOptions = 3,	//세트 옵션 갯수
	kMaxPointPlus = 5,	//재공성으로 1씩 올릴 수 있는 옵션-점수 최대 갯수
};

public enum QuestEnum
{
	kMaxDropMonster = 8,	// 최대 드롭아이템(보상) 갯수
};

public enum QuestState
{
	kIdle,
	kWaitLoading,
	kPlaying,
	kWarping,
	kBossAppear,
	kEnd,
};

public enum QuickMoveType
{
	kLobby,
	kAdventure,
	kChallengeTower,
	kTeamBattle,
	kArena,
	kPlunder,
	kHero,
	kItemInventory,
	kForge,
	kCastleLobby,
	kFriend,
	kWorldBoss,
}

/// <summary>
/// TEAM is 0 and ARENA is 1, the same as PvpArenaRequestBattleType. NONE is -1, so default(...)
/// gives TEAM, not NONE.
/// </summary>
public enum PvpTeamRequestBattleType
{
	NONE = -1,
	TEAM,		// 팀대전
	ARENA,		// 아레나
}

/// <summary>
/// Grades run from IRON at 1 to GUARDIAN at 10, with NONE at 0. The order matches
/// PvpArenaRequestRankGrade value for value.
/// </summary>
public enum PvpTeamRequestRankGrade
{
    NONE = 0,
    IRON,
    BRONZE,
    SILVER,
    GOLD,
    QUARTZ,
    RUBY,
    DIAMOND,
    CHALLENGER,
    CHAMPION,
    GUARDIAN,
}

/// <summary>
/// ALL is 0 and GROUP is 1. default(...) is ALL, because NONE is -1.
/// </summary>
public enum PvpTeamRequestRankType
{
	NONE = -1,
	ALL,
	GROUP
}

public enum PvpTeamStartResult
{
	kSuccess,
	kNotEnoughPlaypoint,
	kSeasonStartWait,
	kNoMatchPlayer,
	kNotEnoughJewel,
	kDailyAllUse,
	kNoPvpMatchMember,
	kNotEnoughGold,
}

/// <summary>
/// kSuccess to kAbusing are 0 to 2, and the auth-key codes are pinned at 101 and 102. New general
/// codes can therefore take 3 to 100 without shifting them.
/// </summary>
public enum PvpTeamEnd
{
	kSuccess,					// 성공	
	kInvalidSession,			// 비정상적인 접근 or MQ침공
	kAbusing,					// 어뷰징(대전시간이상)
	kNotAuthKey			= 101,	// MQ or Netflu
	kDifferentAuthKey	= 102,	// MQ or Netflu
}

/// <summary>
/// kWin is 0, so an uninitialised field of this type reads as a win, not kNone.
/// </summary>
public enum PvpTeamIsWin
{
	kNone = -1,
	kWin,
	kLose,
	kDraw,
	kGiveUp,
}

public enum PvpArenaRequestBattleType
{
	NONE = -1,
	TEAM,		// 팀대전
	ARENA,		// 아레나
}

public enum PvpArenaRequestRankType
{
	NONE = -1,
	ALL,
	GROUP
}

public enum PvpArenaRequestRankGrade
{
	NONE = 0,
	IRON,
	BRONZE,
	SILVER,
	GOLD,
	QUARTZ,
	RUBY,
	DIAMOND,
	CHALLENGER,
	CHAMPION,
	GUARDIAN,
}

/// <summary>
/// SUCCESS is the only member and equals 0, so any other code received has no name here.
/// </summary>
public enum PvpArenaGetBuffResult
{
	SUCCESS,
}

/// <summary>
/// Counting starts at 3, so Position_2 is 4 and Position_3 is 5. No member is 0.
/// </summary>
public enum PvpTeamAutoSetPosition
{
	Position_1 = 3,
	Position_2,
	Position_3
}

public enum AdvStarRewardDisplayState
{
	None,	// 아무것도 없음.
	Lock,	// 보상받지않고 별 획득 못한 경우
	Star,	// 별을 획득하여 아직 받지 않은 경우
	Get,	// 보상을 받은 경우
}

public enum HeroSkillUpgradeResult
{
	kSuccess,
	kNotEnoughGold,
	kNotEnoughMaterial,
	kNotEnoughTransLevel,	// 승급레벨이 부족하여 업그레이드 불가
	kMaxSkillLevel,			// 스킬 최대레벨 초과
}

public enum MakeItemResult
{
	kSuccess,				//아이템 제작 완료	
	kFail,					//제작 실패
	kNotEnoughMaterials,	//재료가 부족
	kNotEnoughGem,			//보석이 부족
	kInvenOver,				//인벤토리 오픈칸수 이상으로 구매 불가
	kCountErr,				//같은 재료 숫자가 맞지 않음
	kNotEnoughGold,			//골드가 부족
}

public enum MakeItemTypeEnum
{
	kWeapon,
	kArmor,
	kBuff,
	kAccessory,
	kAttribute,
}

public enum ImmediateUpgradeTownObjectResult
{
	kSuccess,				//업그레이드 성공
	kNotEnoughGem,			//보석이 부족
	kAlreadyCompleate,		//이미 다 지어짐
}

/// <summary>
/// The value ranges in the comments (0 to 100, 0 or 1, 0 to 1000) describe the parameter each kind
/// carries, not the enum values, which are 0 to 5. MobBeginSkillTypeEnum lists the same members
/// with the same values.
/// </summary>
public enum HeroBeginSkillTypeEnum
{
	kActiveRate,			//스킬 발동 확률	0~100	
	kHitPoint,				//HP 발동량			0~100
	kAttackDistanceOut,		//원거리 공격	:	1 = 원거리 공격, 0 = 원거리 공격 취소
	kAttackDistanceIn,		//근거리 공격	:	1 = 근거리 공격, 0 = 근거리 공격 취소
	kAgroTime,				//선공시간			0 ~ 1000
	kCheckTeamDebuff,		//DEBUFF 체크
}

public enum MobBeginSkillTypeEnum
{
	kActiveRate,			//스킬 발동 확률	0~100	
	kHitPoint,				//HP 발동량			0~100
	kAttackDistanceOut,		//원거리 공격	:	1 = 원거리 공격, 0 = 원거리 공격 취소
	kAttackDistanceIn,		//근거리 공격	:	1 = 근거리 공격, 0 = 근거리 공격 취소
	kAgroTime,				//선공시간			0 ~ 1000
	kCheckTeamDebuff,		//DEBUFF 체크
}

/// <summary>
/// The numbers in the comments equal the implicit values, kNone 0 through kChain 5.
/// </summary>
public enum MissileTypeEnum
{
	kNone,	//0
	kGuidance,	//유도 1
	kDirection,	//직진 2
	kArrow,		//포물선,3
	kMultiShot,	//분산샷 4
	kChain,		//체인 5
}

public enum MakeNicknameResult
{
	kNicknameMakeSuccess=0,
	kInvalidNickname, //부적합 단어
	kAlreadyMakeNickname,	//중복된 닉네임
	kSameNickname, //같은 닉네임으로 변경시도
}

public enum ItemTargetToolType
{
	kMove,		//움직이기
	kChangeHero,//계승하기
	kSell,		//판매하기
	kEnchant,	//강화하기
	kGrade,		//돌파하기
}

public enum PABattleScoreState
{
	NONE,		//점수없어
	KILL,		//킬
	ASSIST,		//어시스트
	DIE		//데드
}

public enum PAStartResult
{
	kSuccess,
	kPvpRoomFull,		//최대 인원 차서 못들어감
	kInvalidSession,
}

public enum PAJoinResult
{
	kSuccess,
	kNotEnoughPlayPoint,
	kNotEnoughJewel,
	kDailyAllUse,
}

public enum PAUserResponeResult
{
	kSuccess,					//리스폰 성공
	kWaitTime,					//리스폰 대기시간이 지나지 않음
	kNotEnoughGem,				//보석이 부족함
}

public enum GuildRankRewardType
{
	Success = 0,
	AlreadyReceive,
	NotGuildMember,
}

public enum GuildListState
{
	kInviteList = 0, 
	kMemberList,
	kGuildList,
}

public enum Guild_Notify_Msg_Result
{
	Success,
	NotGrade,// 권한 없음
}

public enum Mail_Fetch_Result
{
	Success,
	kNotGuild,//get된 오브젝트가 건물이 아님
	kFullTownResource, //Build 완료 시간 없음.
}

public enum Guild_Refresh_Result
{
	Success,
	NotEnoughCoin,
	kNoGuildMember,
}

public enum GuildShopMoneyState
{
	kGuildCoin = 0,
	kJuwel,
	kGold,
}
public enum GuildShopPurchaseResult
{
	kSuccess = 0,
	kAlreayGoods,  //이미 구입한 상품.
	kGuildCoinLack, // 길드코인 부족
	kNoGuildMember, //길드원이 아님
	kGuildMemberMax, //길드원 max
	kJuwelLack, //쥬얼 부족.
	kExpMax, //경험치  최대치 도달
	kGoldLack, //골드 부족.
}

public enum GuildShopPurchaseState
{
	kUpgrade = 0,          //업그레이드
	kGetExp,               //경험치 획득
	kGacha,                //영웅, 장비 뽑기
}

/// <summary>
/// kNone is -1 and kMax is 2, the count of real tabs.
/// </summary>
public enum GuildShopTabState
{
	kNone = -1,
	kHeroAbility = 0,		// 한 달 내 기여도 랭킹 1위 영웅의 새로운 능력으로 교체
	kEtc,					// 길드 영웅 뽑기권,(교체장비,길드 구매용 주화, 길드 영웅 뽑기용 장비)
    kMax,
}

public enum GuildSkillType
{
	kGuildNone = 0,
	kGuildBattlePassive,
	kGuildPassive,
	kGuildAdvResultPassive,
	kGuildTownPassive,
}

public enum GuildMemberBattleJoinState
{
	kNone = 0,
	kJoin,
	kNoJoin,
}

public enum AttributeChangeResult
{
	kSuccess,                    //진화 성공
	kNotEnoughAttributeMaterial,       //진화도달치 미달으로 재료 부족	비트 플래그 사용
	kNotEnoughMaterial,         //진화 재료 부족
	kNotChangeAttribute,	   //교체속성이 없음.
}

public enum ContentsListEnum
{
	/*CONTENTS*/		AdventureNormal = 0,			//일반 모험
	/*CONTENTS*/		AdventureMilestone,				//무한 모험
	/*CONTENTS*/		AdventureGolden,				//골든 던전
	/*CONTENTS*/		AdventureFriendSquad,			//동료영웅대여
	/*CONTENTS*/		AdventureRepeat,				//반복전투
	/*CONTENTS*/		BattleTeam,						//팀대전
	/*CONTENTS*/		BattleArena,					//아레나
	/*CONTENTS*/		TownSiege,						//성침공
}

/// <summary>
/// Each value packs its group into the digits. The thousands and hundreds give the main topic, for
/// example 1300 for items. Sub-topics count up from the next number: SUB_ITEM_CATEGORY is 1301 and
/// SUB_ITEM_SELL is 1308. A group that reaches 99 sub-topics would run into the next main value.
/// </summary>
public enum HELPUI_HELPTYPE
{
	// main 1000단위... mid 낮은 100 단위, 그 다음 10단위, 표시 1단위
	eTUTORIAL = 1000,
	// 튜토리얼
	eHELP_SUBTYPE_001,

	MAIN_HERO = 1100,
	// 영웅
	SUB_HERO_ENCHANT = 1101,
	SUB_HERO_MIX,
	SUB_HERO_EVOLUTION,
	SUB_HERO_ATTRIBUTE,

	/// <summary>
	/// This value is explicit, so the hero sub-topics ending at 1104 leave 1105 to 1199 free.
	/// </summary>
	MAIN_TEAMSET = 1200,
	// 편성
	SUB_TEAMSET_ADV,
	SUB_TEAMSET_PVP,
	SUB_TEAMSET_CASTLEATK,
	SUB_TEAMSET_CASTLEDEF,

	MAIN_ITEM = 1300,
	// 아이템
	SUB_ITEM_CATEGORY,
	SUB_ITEM_GRADE,
	SUB_ITEM_COLLECT,
	SUB_ITEM_SETnOFF,
	SUB_ITEM_ENCHANT,
	SUB_ITEM_OPTION,
	SUB_ITEM_MAKE,
	SUB_ITEM_SELL,

	MAIN_CASTLE = 1400,
	// 성
	SUB_CASTLE_KIND,
	SUB_CASTLE_UPGRADE,
	SUB_CASTLE_CHANGELOCATION,
	SUB_CASTLE_GUARDIAN,
	SUB_CASTLE_CONSTELLATION,

	MAIN_ADV = 1500,
	// 모험
	SUB_ADV_ADV,
	SUB_ADV_MONSTERPIECE,
	SUB_ADV_STAR,
	SUB_ADV_REPEAT,

	MAIN_PVP = 1600,
	// 대전
	SUB_PVP_TEAM,
	SUB_PVP_ARENA,
	SUB_PVP_RANK,

	MAIN_CASTLEBATTLE = 1700,
	// 공성
	SUB_CASTLEBATTLE_BATTLE,
	SUB_CASTLEBATTLE_MISSION
}

/// <summary>
/// Codes 0 to 9 are positional and match the numbers in the comments. kHspError is pinned at 97 and
/// kUnkownErr at 99, so 10 to 96 and 98 are free.
/// </summary>
public enum InAppResult
{
	kSuccess,					// 성공				- 0
	kFail,						// 실패				- 1
	kEventOverDue,				// 만료됨			- 2
	kPurchaseFail,				// 구매실패			- 3
	kBuyCountOver,				// 구매횟수 제한		- 4
	kInvenOver,					// 인벤토리 초과		- 5
	kUnique,					// 중복 상품			- 6
	kCoolTime,					// 쿨타임			- 7
	kHacking,					// 해킹				- 8
	kMonthLimitTime,			// 월정상 오픈 시간	- 9

	kHspError = 97,				// HSP CheckSum 값 오류
	
	kUnkownErr = 99,			// 알수없는 오류 - 99
}

public enum PassiveApplyTarget
{
	kNone = 0,
	Self,
	SelfTeam,
	SelfAlly,
	Target,
	TargetArea,
	DamagedTarget,
	DamagedSelfArea,
	SelfAllyArea,
}

/// <summary>
/// DB_ERROR is pinned at 99, so new results appended after NOT_ENOUGH_GOLD take 7 onward and leave
/// it unchanged.
/// </summary>
public enum S2C_Town_Object_Research_Normal_Result
{
	SUCCESS = 0,
	NOT_ENOUGH_TOWNOBJECT_LEVEL,
	NOT_ENOUGH_MATERIAL,
	NOT_ENOUGH_RESEARCH_GROUP,
	OTHER_RESEARCH_IN_PROGRESS,
	DATA_ALREADY_EXIST,
	NOT_ENOUGH_GOLD,
	DB_ERROR = 99,
}

/// <summary>
/// DB_ERROR is 99 here as well, although this list ends at 2 before it.
/// </summary>
public enum S2C_Town_Object_Research_Cash_Result
{
	SUCCESS = 0,
	NOT_ENOUTH_JEWEL,
	ALREADY_COMPLETE,
	DB_ERROR = 99,
}

/// <summary>
/// No member means success. AlreadyBattle is 0, so default(GuildBattleTownResultType) reads as
/// AlreadyBattle.
/// </summary>
public enum GuildBattleTownResultType
{
	AlreadyBattle,
	GuildMemberOut,
	NoDeployData,
}

public enum GuildBattleTownCampType
{
	my,
	enemy,
}

/// <summary>
/// Values follow the declaration order, close 0 through end 4, which is also the order the states
/// are listed in.
/// </summary>
public enum GuildBattleTownState
{
	close,		//비활성 상태
	recruit,	//모집 상태
	prepare,	//준비 상태
	battle,		//전투 상태
	end,		//종료
}

public enum UnitPassiveSortType
{
	Order = 0,
	KillCount = 1,
}

/**
 *	Constellation
 */
public enum ctmap
{
	/// <summary>
	/// Every value is explicit, so reordering these lines does not change any number. A new member
	/// needs its own unused value, the next being 38.
	/// </summary>
	없음 = 0,
	삭센빅조이기관 = 1,		//삭센 빅조이 기관
	마계기사요새 = 2,			//마계 기사 요새
	버려진광물창고 = 3,			//버려진 광물 창고
	네피라폐갱 = 4,			//네피라 폐갱
	잊혀진도서관 = 5,			//잊혀진 도서관
	삭센기관총진지 = 6,		//삭센 기관총 진지
	엘프장로의정원 = 7,		//엘프 장로의 정원
	폐허가된성터 = 8,			//폐허가 된 성터
	혼돈의시간 = 9,			//혼돈의 시간
	고대신전 = 10,			//고대신전
	켈티아해변 = 11,			//켈티아 해변
	녹림향 = 12,				//녹림향
	트로보아쉬숲 = 13,			//트로보아쉬 숲
	라크대협곡헤이2 = 14,		//라크 대협곡 헤이2
	라크대협곡헤이1 = 15,		//라크 대협곡 헤이1
	농장 = 16,				// 쟈야(농장)
	라크대협곡나트3 = 17,		//라크 대협곡 나트3
	라크대협곡나트2 = 18,		//라크 대협곡 나트2
	라크대협곡나트1 = 19,		//라크 대협곡 나트1
	수정동굴 = 20,			//수정 동굴
	엔젤산장 = 21,			//엔젤 산장
	빙안산맥 = 22,			//빙안 산맥
	제로화산 = 23,			//제로 화산
	제로화산맥 = 24,			//제로 화산맥
	기미시탑3 = 25,			//기미시 탑3
	라크대협곡나트4 = 26,		//라크 대협곡 나트4
	유적지 = 27,				//유적지
	린드발스산맥 = 28,		//린드발스 산맥
	제로화산구 = 29,			//제로 화산구
	기미시탑2 = 30,			//기미시 탑2
	기미시탑1 = 31,			//기미시 탑1
	망각의동굴 = 32,			//망각의 동굴
	나펠레숲 = 33,			//나펠레 숲
	로네퀴베르크계곡 = 34,		//로네퀴베르크계곡
	가면사원 = 35,			//가면사원
	아비스룸 = 36,			//아비스룸
	왕도 = 37,				//왕도
}
