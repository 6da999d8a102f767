/*
 * Declares the messages exchanged with the game server. C2S_ classes are filled by the client and
 * sent, S2C_ classes are filled from server replies, and the other classes are records nested
 * inside them. Most are plain field bags, but some setters act when a value is assigned. Filling
 * an S2C_Login can raise the daily-reward flag on UserInfo or send a C2S_ChangeCountry through
 * ClientSocket. Setting S2C_UserInfo.guild_id can reset guild skills and join a chat channel, and
 * setting GuildBuff.id pulls its data from the GuildSkillData table, so these effects run whenever
 * the object is populated.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reply to login. result, the unlock times and the UI flags are plain data, while reward,
/// tutorial1, tutorial2 and country have setters whose effects are described on each.
/// </summary>
public class S2C_Login
{
    public int result { get; set; }
    public int unlock_time_seconds = 0;
    public DailyRewardUIData dailyReward = null;
    /// <summary>
    /// Backing field for reward; only the reward setter writes it.
    /// </summary>
    private bool _reward = false;
    public bool reward
    {
        get { return _reward; }
        set
        {
            // Only a true value touches UserInfo, raising DailyRewardViewCheck; false leaves that
            // flag as it was. When no UserInfo instance exists the flag is skipped, but _reward is
            // stored either way.
            if (value && UserInfo.Instance != null)
                UserInfo.Instance.DailyRewardViewCheck = true;
            _reward = value;
        }
    }
    public bool ui_coupon = false;
    public bool ui_push = false;
    
    // 기존꺼에 또다른 데이터 이어붙이는거임
    public int tutorial1 { set 
        {
            // Casts to uint first so a negative value fills only the low 32 bits instead of
            // sign-extending into the upper half: -1 becomes 0xFFFFFFFF and ORs those 32 bits in,
            // leaving bits set by tutorial2 intact. OR only adds bits, so repeated sets accumulate
            // and never clear a bit.
            _tutorial |= (uint)value;
        } }

    /// <summary>
    /// Same OR merge as tutorial1, into the upper 32 bits of _tutorial; the value is taken as
    /// unsigned, so it is not sign-extended.
    /// </summary>
    public int tutorial2 { set 
        {
            _tutorial |= (long)(uint)value << 32;
        } }
    /// <summary>
    /// Public and writable directly as well as through tutorial, tutorial1 and tutorial2. Assigning
    /// tutorial replaces all 64 bits, so bits merged earlier by tutorial1 or tutorial2 are lost if
    /// tutorial is set after them.
    /// </summary>
    public long _tutorial = 0;
    public long tutorial {
        get
        {
            return _tutorial;
        }
        set
        {
            _tutorial = value;
        } }
    
    public bool isIosScreening = false;
    /// <summary>
    /// Written only by the country setter; nothing here reads it.
    /// </summary>
    int _country = 0;
    public int country
    {
        set
        {
            // A zero country is not stored. Instead a C2S_ChangeCountry carrying the country from
            // CountryManager is sent at once through ClientSocket.Instance, one packet per
            // assignment of 0. Any nonzero value is kept in _country.
            if (value == 0)
            {
                C2S_ChangeCountry sendpacket = new C2S_ChangeCountry();
                sendpacket.country = (int)CountryManager.GetCountry();
                CPacket packet = new CPacket();
                packet.AddBsonPacket(sendpacket, PacketType.ChangeCountry);
                ClientSocket.Instance.SendPacket(packet);
            }
            else
                _country = value;
        }
    }

    public string userID;

    public int block_unlock_time = 0;

}

/// <summary>
/// Sent to set the account's country; the login reply's country setter builds one when the server
/// reports 0.
/// </summary>
public class C2S_ChangeCountry
{
    public int country;
}

/// <summary>
/// Server answer to C2S_ChangeCountry.
/// </summary>
public class S2C_ChangeCountry
{
    public int country;
}

public class C2S_Change_Push
{
    /// <summary>
    /// The attribute does not set on_off itself; a new instance still starts at false until it is
    /// assigned.
    /// </summary>
    [System.ComponentModel.DefaultValue(true)]
    public bool on_off;
}

public class S2C_Change_Push
{
    [System.ComponentModel.DefaultValue(0)]
    public int result;
}

/// <summary>
/// Shown by the daily-reward UI; carried in S2C_Login.dailyReward, which starts null.
/// </summary>
public class DailyRewardUIData
{
    public int month;
    public int login_count;
}





/// <summary>
/// Nickname creation request, sent together with game_access_token.
/// </summary>
public class C2S_MakeNickname
{
    public string game_access_token;
    public string nickname { get; set; }
}

public class S2C_MakeNickname
{
    //0 success
    public int result;
    //1 fail
    //2 duplicatied.
    public long nickname_no;
    [System.ComponentModel.DefaultValue("")]
    public string nickname { get; set; }
}

/// <summary>
/// Server notice that carries only a result code.
/// </summary>
public class S2C_Kick
{
    public int result;
}

/// <summary>
/// Full user state from the server. Currency and stat values live in private SecureInt fields and
/// are reached only through int properties that convert on every get and set. The rest are plain
/// fields, except guild_id, whose setter affects guild skills and chat.
/// </summary>
public class S2C_UserInfo
{
    public int result;
    public int gold { 
        get {
            return (int)_gold;
        } set {
            // Each set replaces the field with a new SecureInt made by the explicit conversion
            // from int, and each get converts back, so callers only ever see plain ints.
            _gold = (SecureInt)value;
        } }
    public int gem { 
        get {
            return (int)_gem;
        } set {
            _gem = (SecureInt)value;
        } }
    public int friendship_point { 
        get {
            return (int)_friendship_point;
        } set {
            _friendship_point = (SecureInt)value;
        } }
    public int adv_clear_index { 
        get {
            return (int)_adv_clear_index;
        } set {
            _adv_clear_index = (SecureInt)value;
        } }
    public int adv_play_point { 
        get {
            return (int)_adv_play_point;
        } set {
            _adv_play_point = (SecureInt)value;
        } }
    [System.ComponentModel.DefaultValue(0)]
    public int adv_play_point_max { 
        get {
            return (int)_adv_play_point_max;
        } set {
            _adv_play_point_max = (SecureInt)value;
        } }    
    public long adv_play_point_charge_time;

    [System.ComponentModel.DefaultValue(0)]
    public int adv_play_point_next_charge_seconds;

    [System.ComponentModel.DefaultValue(0)]
    public int guild_coin { 
        get {
            return (int)_guild_coin;
        } set {
            _guild_coin = (SecureInt)value;
        } }
    [System.ComponentModel.DefaultValue(0)]
    public int attackPoint { 
        get {
            return (int)_attackPoint;
        } set {
            _attackPoint = (SecureInt)value;
        } }

    [System.ComponentModel.DefaultValue(0)]
    public int defencePoint { 
        get {
            return (int)_defencePoint;
        } set {
            _defencePoint = (SecureInt)value;
        } }
    [System.ComponentModel.DefaultValue(0)]
    public int hp { 
        get {
            return (int)_hp;
        } set {
            _hp = (SecureInt)value;
        } }
    public string nickname;
    public string kakaoid;
    public AreaBossShard[] areaBossShard;
    public AccountInfo accountInfo;

    [System.ComponentModel.DefaultValue(0)]
    public int adv_star_reward;
    [System.ComponentModel.DefaultValue(0)]
    public int sweep_point;

    [System.ComponentModel.DefaultValue(false)]
    public bool isBuyMonthPackage;

    [System.ComponentModel.DefaultValue(0)]
    public int constellationID;    //별자리 인덱스
    [System.ComponentModel.DefaultValue(0)]
    public int vip_point;
    /// <summary>
    /// Each field starts as a new SecureInt, so reading a property before it is set converts this
    /// initial instance.
    /// </summary>
    SecureInt _gold = new SecureInt();
    SecureInt _gem = new SecureInt();
    SecureInt _friendship_point = new SecureInt();
    SecureInt _adv_clear_index = new SecureInt();
    SecureInt _adv_play_point = new SecureInt();
    SecureInt _adv_play_point_max = new SecureInt();
    SecureInt _guild_coin = new SecureInt();
    SecureInt _attackPoint = new SecureInt();
    SecureInt _defencePoint = new SecureInt();
    SecureInt _hp = new SecureInt();
    /// <summary>
    /// Starts null. The getter returns null before any assignment, and also after null is assigned,
    /// since the setter stores the incoming value unchanged.
    /// </summary>
    private string _guild_id;
    [System.ComponentModel.DefaultValue("")]
    public string guild_id
    {
        get { return _guild_id; }
        set {
            // Turning null into an empty string lets Equals run below; on a null receiver that
            // call would throw on the first assignment.
            if (_guild_id == null)
                _guild_id = string.Empty;
            // An empty or null id means no guild, so the cached guild skills on UserInfo are
            // replaced with a fresh S2C_Guild_Skill. This happens on every such assignment, even
            // when the id was already empty.
            if (string.IsNullOrEmpty(value))
                UserInfo.Instance.Guild_Skill = new S2C_Guild_Skill();
            // Only a changed id is stored and passed to chat. For example, going from "" to a
            // guild id joins that guild's channel, while assigning the same id again does nothing
            // here. Leaving a guild also takes this branch, so Chat_Guild_Channel_Join receives
            // the empty or null id.
            if (!_guild_id.Equals(value))
            {
                _guild_id = value;
                // The channel is joined only if a ChattingUI exists; the new id is stored either
                // way.
                if (ChattingUI.Instance != null)
                {
                    ChattingUI.Instance.Chat_Guild_Channel_Join(_guild_id);
                }
            }
        }
    }

	[System.ComponentModel.DefaultValue(0)]
	public int leader_uid;
}
/// <summary>
/// A guild buff as carried in battle records. Setting id looks the skill up in the GuildSkillData
/// table and derives Data and persent from it. id and persent are marked JsonProperty so Json.NET
/// includes them and goes through these accessors.
/// </summary>
public class GuildBuff
	{
		int _id;
		[Newtonsoft.Json.JsonProperty]
		public int id{
			get{
				return this._id;
			}
			set{
				this._id = value;
				// Only a row with Grade above 0 counts as active: Data then holds the row and
				// persent takes its OptionPoint. A missing row or a grade of 0 sets Data to null
				// and persent to 0, so an unknown id yields no bonus.
				var data = Table<GuildSkillData>.GetProperty(this._id);
				if(data != null && data.Grade > 0)
				{
					this.Data = data;
					this._persent.Set(this.Data.OptionPoint);
				}
				else
				{
					this._persent.Set(0);
					this.Data = null;
				}
			}
		}

		/// <summary>
		/// Unlike in S2C_UserInfo, this SecureInt is updated in place with Set rather than
		/// replaced.
		/// </summary>
		SecureInt _persent = new SecureInt();
		[Newtonsoft.Json.JsonProperty]
		public int persent{ 
			get{ 
				return (int)this._persent;
			} 
			// persent can also be set directly. Whichever of id and persent is assigned last
			// decides the value, because the id setter overwrites persent from the table.
			set{
				this._persent.Set(value);
			}
		}
		/// <summary>
		/// A separate plain field; the id setter checks Data.Grade, not this.
		/// </summary>
		public int grade;
		public GuildSkillData Data;
		
	}

[System.ComponentModel.DefaultValue(0)]
public class AreaBossShard
{
    public int areaIndex;
    public int shardCount;
    public int getCountNormal;
    public int getCountBoss;
    public int next_normal_time;
    public int next_boss_time;
}


/// <summary>
/// Account level, experience and inventory capacities. level is kept in a SecureInt through Get and
/// Set, and heroInvenCount ignores values that are not positive.
/// </summary>
public class AccountInfo
{
    private SecureInt _level = new SecureInt();
    public int level
    {
        get { return _level.Get(); }
        set { _level.Set(value); }
    }

    public int exp;
    public int nextLevelExp;
    public int prevLevelExp;
    private int _heroInvenCount;
    public int heroInvenCount {
        get { return _heroInvenCount; }
        set {
            // Zero or negative capacities are dropped and the previous value is kept; setting 0
            // after 40 leaves 40.
            if (0 < value)
            {
                // After storing, MainLobbyUI.invenCountBefore is seeded with this value only when
                // a QuestLobbyUI instance exists and no count above 0 was recorded yet, so later
                // assignments leave it alone.
                _heroInvenCount = value;
                //영웅 퀘스트 확인을 위한..
                if (QuestLobbyUI.Instance != null && MainLobbyUI.Instance.invenCountBefore <= 0)
                    MainLobbyUI.Instance.invenCountBefore = value;
            }
        }
    }
    public int EquipInvenCount = 0;
    public int BuffItemSlotCount = 0;
    public int nowHeroInvenCount = 0;
    public int nowEquipInvenCount = 0;
    public int HeroInvenBuyCount = 0;
    public int EquipInvenBuyCount = 0;

    /// <summary>
    /// Stores in PlayerPrefs, under BeforeInvenCount, the last capacity heroInvenCount accepted, or
    /// 0 if it never accepted one.
    /// </summary>
    public void UpdateInvenCountBefore()
    {
        PlayerPrefs.SetInt("BeforeInvenCount", _heroInvenCount);
    }
}

/// <summary>
/// Has no fields; the packet type alone makes up the message.
/// </summary>
public class C2S_Ping
{

}

public class C2S_Book_Hero_Info
{

}

/// <summary>
/// take_pet_ids and take_get_jewelry_hero_ids are jagged arrays, so each inner array can have its
/// own length.
/// </summary>
public class S2C_Book_Hero_Info 
{
    public int result;

    //영웅을 가지고 있는지
    public PictureBookHeroData[] hero_data;
    //내가 육성한 펫 정보
    public int[][] take_pet_ids;
	public int[][] take_get_jewelry_hero_ids;
}

public class PictureBookHeroData
{
    public int id;
    public long createTime;
}


/// <summary>
/// index_num is the value C2S_Book_Hero_Assess_recommend sends to point at this review.
/// </summary>
public class AssessmentData
{
    public int index_num;
    //평가 텍스트
    public string input_text;
    //닉네임
    public string user_nickname;
    public int user_level;
    //평가
    public int assessment;
    //추천여부
    public bool recommend_status;
}

/// <summary>
/// assessment_score is a double, like S2C_Book_Hero_Assess_Score.assessment_total_score, while
/// my_assessment_score is an int like the score a user submits.
/// </summary>
public class HeroAssessmentData
{
    //영웅아이디
    public int hero_id;
    public AssessmentData[] assessment_data;
    public double assessment_score;

    public int my_assessment_score;
}

public class C2S_Book_Hero_Assess_Data
{
    //영웅아이디
    public int hero_id;
    public int sort_type;
}

public class S2C_Book_Hero_Assess_Data
{
    public int result;

    public HeroAssessmentData data;
    public bool is_input_score;
    public bool is_input_text;
}

public class C2S_Book_Hero_Assess_Text
{
    // 영웅아이디
    public int hero_id;
    //평가 텍스트
    public string input_text;
}

/// <summary>
/// result here is a bool, unlike the int result codes of most replies.
/// </summary>
public class S2C_Book_Hero_Assess_Text
{
    public bool result;
    public int hero_id;
    //자신의 데이터만 보낸다.
    public AssessmentData take_assessment_data;
    public bool is_input_text;
}

public class C2S_Book_Hero_Assess_recommend
{
    //추천대상의 index_num
    public int index_num;
    // 영웅아이디
    public int hero_id;
}

public class S2C_Book_Hero_Assess_recommend
{
    public int result;
}

public class C2S_Book_Hero_Assess_Score
{
    //영웅아이디
    public int hero_id;
    //해당 영웅의 평가점수
    public int assessment_score;
}

public class S2C_Book_Hero_Assess_Score
{
    public int result;
    //영웅아이디
    public int hero_id;
    public double assessment_total_score;
    public int assessment_score;
    public bool is_input_score;

}


public class C2S_Castle_Mission_Info
{

}

public class S2C_Castle_Mission_Info
{
    //나의 미션 포인트
    public int myMissionPoint;
    public MissionData[] MissionTryData;
    //다음 요일 시작 시간 
    public int weeklyDay;
    //내 등급
    public int myGrade;
    //주기적으로 도전한 횟수 초기화 되므로 필요
    public int injuryTime;
}

public class MissionData
{
    public int idx;
    public int MisstionId;
    public int tryCount;
    public int getPoint;
    public int getStarCount;
}

public class C2S_Castle_Mission_Start
{
    public int missionId;
    public bool is_auto_skill;
}

/// <summary>
/// C2S_Castle_Mission_End has a matching auth_key field for the key received here.
/// </summary>
public class S2C_Castle_Mission_Start 
{
    public int result;
    public TownObjectInfo[] town_object_info;
    public Town_Battle_SomeoneHero_Info[] someone_hero_list;
    public GuardianInfo[] guardian_list;
    public string auth_key;
}

public class C2S_Castle_Mission_End
{
    public int missionId;
    public DestroyTownObjectInfo[] destroy_object_info;
    public string auth_key;
}

public class S2C_Castle_Mission_End
{
    public int result;
    public DestroyTownObjectInfo[] destroy_object_info;
    public int getMissionPoint;
    //미션 보상 수령을 위한
    public int getTotalPoint;
    public int nextRewardPoint;
    public int rewardItemType;
    public int rewardItemTid;
    public int rewardItemCount;
}

public class C2S_Castle_Mission_Grade_Select
{
    public int grade_id;
}

public class S2C_Castle_Mission_Grade_Select
{
    public int result;
}

/// <summary>
/// This pair and the GuardianList pair below declare no fields.
/// </summary>
public class C2S_Mission_SomeoneHero
{
}

public class S2C_Mission_SomeoneHero
{
}
public class C2S_Mission_GuardianList
{
    
}

public class S2C_Mission_GuardianList
{
}

public class C2S_PAInfo
{
}
/// <summary>
/// DefaultValue(10) does not initialize pvp_arena_play_point; a new instance still holds 0 until
/// the field is assigned.
/// </summary>
public class S2C_PAInfo
{
    public int result;
    [System.ComponentModel.DefaultValue(10)]
    public int pvp_arena_play_point;
    public int pvp_arena_play_point_charge_time_seconds;
    [System.ComponentModel.DefaultValue(0)]
    public int pvp_arena_Jewel_Count;
    [System.ComponentModel.DefaultValue(0)]
    public int cur_season_group;
    [System.ComponentModel.DefaultValue(0)]
    public int cur_season_rank;
    [System.ComponentModel.DefaultValue(0)]
    public int cur_season_total_user_count;
    [System.ComponentModel.DefaultValue(0)]
    public int cur_season_point;
    [System.ComponentModel.DefaultValue(0)]
    public int cur_season_play_count;
    [System.ComponentModel.DefaultValue(0)]
    public int cur_season_end_seconds;
    [System.ComponentModel.DefaultValue(0)]
    public int next_season_start_seconds;
    [System.ComponentModel.DefaultValue(0)]
    public int pre_season_reward;
    [System.ComponentModel.DefaultValue(0)]
    public int cur_season_kill;
    [System.ComponentModel.DefaultValue(0)]
    public int cur_season_death;
    [System.ComponentModel.DefaultValue(0)]
    public int cur_season_assist;
    [System.ComponentModel.DefaultValue(0)]
    public int cur_season_group_rank;
}

public class C2S_PAJoin
{
    
    [System.ComponentModel.DefaultValue("")]   
    public int[] portion_uids;

    [System.ComponentModel.DefaultValue(false)]
    public bool isJewel;
 
}
public class S2C_PAJoin
{
    [System.ComponentModel.DefaultValue(0)]
    public int pvp_grade;
    [System.ComponentModel.DefaultValue(0)]
    public int PAJoinResult;
    [System.ComponentModel.DefaultValue("")]
    public string pvp_server;
    public int pvp_port;
}

/// <summary>
/// One arena participant's loadout and live position. Equipment slots are EquipInfo arrays, and
/// each guildBuff entry resolves its table data when its id is set.
/// </summary>
public class PAUserHeroInfo
{
    public string nick_name;
    public int user_uid;
    public HeroInfo[] hero;
    public int play_hero_index;
    public int start_zone_index;
    public HeroCharacter[] heroCharacter;
    public int killCount;
    public int hp;
    public float x;
    public float y;
    public float z;
    public int battleScore;
    public GuildBuff[] guildBuff;
    public EquipInfo[] weaponData;
    public EquipInfo[] helmatData;
    public EquipInfo[] armorData;
    public EquipInfo[] shoseData;
    public EquipInfo[] necklaceData;
    public EquipInfo[] ringData;
    public int constellation_id;
    public int leader_table_id;
}


// battle start후 해당 패킷을 보낸다.
public class C2S_PAAllUserHeroInfo
{
    public int pvp_room_uid;
}
public class S2C_PAAllUserHeroInfo
{
    public int result;
    public PAUserHeroInfo[] user_info_list;
}

public class S2C_PAOtherUserInfoHeroInfo
{
    public PAUserHeroInfo user_info;
}

/// <summary>
/// Reports hp, position and active hero when a user starts in the arena; S2C_PAStart answers with a
/// buff id and an end time.
/// </summary>
public class C2S_PAStart
{
    public int user_uid;
    public int hp;
    public float x;
    public float y;
    public float z;
    public int play_hero_index;
}

public class S2C_PAStart
{
    public int result;
    public int buffId;
    public int end_time_seconds;
}

/// <summary>
/// uid is a string here, while user_uid fields elsewhere in this file are ints.
/// </summary>
public class C2S_Pvp_Arena_Battle_Ready
{
    public string uid;
    public int pvp_grade;
}

public class S2C_Pvp_Arena_Battle_Ready
{
    public int result;
    public int user_uid;
    public int start_zone_index;
    public int end_time_seconds;
    public bool is_start;
}

// 재접시 시작시간 체크
public class C2S_Pvp_Arena_Battle_EndTime
{

}

// 시작시간 체크
public class S2C_Pvp_Arena_Battle_EndTime
{
    public int end_time_seconds;
    public bool is_start;
}

/// <summary>
/// Sent on a hero switch, with isRebirth marking a rebirth; the reply echoes user, max_hp, hero
/// index and position, but not isRebirth.
/// </summary>
public class C2S_PAChangeHero
{
    public int user_uid;
    public int max_hp;
    public int play_hero_index;
    public float x;
    public float y;
    public float z;
    public bool isRebirth;
}

public class S2C_PAChangeHero
{
    public int result;
    public int user_uid;
    public int max_hp;
    public int play_hero_index;
    public float x;
    public float y;
    public float z;
}

public class C2S_PAMove
{
    public int user_uid;
    public float x;
    public float y;
    public float z;
}

public class S2C_PAMove
{
    public int result;
    public int user_uid;
    public float x;
    public float y;
    public float z;
}

public class C2S_PAChangeTarget
{
    public int user_uid;
    public int target_user_uid;
}

public class S2C_PAChangeTarget
{
    public int result;
    public int user_uid;
    public int target_user_uid;
}

public class C2S_PABaseAttack
{
    public int attacker_uid;
    public int target_uid;
}

public class S2C_PABaseAttack
{
    public int result;
    public int attacker_uid;
    public int target_uid;
}

/// <summary>
/// target_uid is an array so one skill can name several users; the reply echoes the same list.
/// </summary>
public class C2S_PAUseSkill
{
    public int attacker_uid;
    public int[] target_uid;
    public int skill_number;
}

public class S2C_PAUseSkill
{
    public int result;
    public int attacker_uid;
    public int[] target_uid;
    public int skill_number;
}

/// <summary>
/// target_heroUid names which of the target's heroes took the damage; the reply adds target_hp and
/// target_shield.
/// </summary>
public class C2S_PASetDamage
{
    public int attacker_uid;
    public int target_uid;
    public int target_heroUid;
    public int damage;
    public bool is_summon;
}

public class S2C_PASetDamage
{
    public int result;
    public int attacker_uid;
    public int target_uid;
    public int target_heroUid;
    public int damage;
    public int target_hp;
    public int target_shield;
    public bool is_summon;
}

public class S2C_PAUserDead
{
    public int user_uid;
    public bool is_assist;
    public int attacker_uid;
}

public class C2S_PAUserResponse
{
    public int user_uid;
    public int start_zone_index;
}

public class S2C_PAUserResponse
{
    public int result;
    public int user_uid;
    public int start_zone_index;
}

public class C2S_PAImmedietUserRespone
{
    public int user_uid;
    public int start_zone_index;
}

public class S2C_PAImmediateUserRespone
{
    public int result;
    public int user_uid;
    public int start_zone_index;
}

public class S2C_PAKillCountInfo
{
    public int user_uid;
    public int kill_count;
}

/// <summary>
/// nick_name starts as an empty string rather than null.
/// </summary>
public class PAEndUserInfo
{
    public string nick_name = string.Empty;
    public int user_uid;
    public int get_score;
    public int rank;
    public int kill_count;
    public int death_count;
    public int before_score;
    public int assist_count;
    public int get_battle_point;
    public int eventGartherItemCount;
}

public class S2C_PAEnd
{
    public int result;
    public PAEndUserInfo[] end_userinfo_list;
    public int total_rank_score;
}

public class C2S_PAOut
{
    public int user_uid;
}

public class S2C_PAOut
{
    public int result;
    public int user_uid;
}

/// <summary>
/// Shared row shape for all four rank lists here: arena, arena group, team and team group.
/// </summary>
public class Rank_Info
{
    public int rank;
    public string profile_url;
    public string nickname;
    public string user_id;
    public int point;
    public int level;
    public int country;
    public int grade;
}

/// <summary>
/// start_rank and end_rank bound the span of ranks requested; the group and team list requests use
/// the same pair.
/// </summary>
public class C2S_PARankList
{
    public int start_rank;
    public int end_rank;
}

public class S2C_PARankList
{
    public int result;
    public Rank_Info[] pvp_arena_rank_list;
}

public class C2S_PAGroupRankList
{
    public int start_rank;
    public int end_rank;
}

public class S2C_PAGroupRankList
{
    public int result;
    public Rank_Info[] pvp_arena_group_rank_list;
}

public class C2S_PvpArenaPreSeasonInfo
{
}
/// <summary>
/// Only pre_season_rank carries a DefaultValue attribute; reward items come split into total and
/// group lists.
/// </summary>
public class S2C_PvpArenaPreSeasonInfo
{
    public int result;
    [System.ComponentModel.DefaultValue(0)]
    public int pre_season_rank;
    public int pre_season_point;
    public int pre_season_group_rank;
    public int pre_season_grade;
    public PvpArenaPreRewardList pre_season_reward_items;
}

public class PvpArenaPreRewardList
{
    public PvpArenaPreRewardItem[] total;
    public PvpArenaPreRewardItem[] group;
}

public class PvpArenaPreRewardItem
{
    public int table_id;
    public int count;
}

public class C2S_GetPvpArenaPreSeasonReward
{
}
public class S2C_GetPvpArenaPreSeasonReward
{
    public int result;
    public int rewardResult;
}

public class S2C_PvpArenaCreateBuff
{
    public int buffId;
}

public class C2S_PvpArenaGetBuff
{
    public int user_uid;
}

public class S2C_PvpArenaGetBuff
{
    public int buffId;
    public int user_uid;
}

public class C2S_PvpArenaRewardList
{
    public int rank_type;
    public int rank_grade;
}

/// <summary>
/// RewardListItem is the same shape used by S2C_PvpTeamRewardList.
/// </summary>
public class S2C_PvpArenaRewardList
{
    public int result;
    public RewardListItem[] reward_item;
}


public class S2C_PABattleScore
{
    public PAUserScoreData[] user_data;
}

public class PAUserScoreData
{
    public int user_uid;
    public int score;
    public int status;
}

public class S2C_Pvp_Arena_GetEventGatherItem
{
    public int eventGartherItemCount;
}

public class C2S_Pvp_Arena_Battle_ChangeIdle
{
    public int user_uid;
}

public class S2C_Pvp_Arena_Battle_ChangeIdle
{
    public int user_uid;
}

public class C2S_Pvp_Arena_Battle_Stun_Notice
{
    public int user_uid;
    public int skill_table_id;
    public int skill_level;
}

public class S2C_Pvp_Arena_Battle_Stun_Notice
{
    public int user_uid;
    public int skill_table_id;
    public int skill_level;
}

public class C2S_Pvp_Arena_Battle_Dash_Notice
{
    public int user_uid;
    public float x;
    public float y;
    public float z;
}

public class S2C_Pvp_Arena_Battle_Dash_Notice
{
    public int user_uid;
    public float x;
    public float y;
    public float z;
}

public class C2S_Pvp_Reward
{
}
/// <summary>
/// Four rank summaries in one reply, all of type PvpArenaReward.
/// </summary>
public class S2C_Pvp_Reward
{
    public int result;
    public PvpArenaReward pvpReward;
    public PvpArenaReward arenaReward;
    public PvpArenaReward guildReward;
    public PvpArenaReward wolrdBossReward;
}
public class PvpArenaReward
{
    public int rank;
    public int season_group;
    public float rank_per;
    public int joinCount;
    public int guildContribute;
}

public class C2S_Pvp_Arena_Battle_Passive
{
    public int user_uid;
}
public class S2C_Pvp_Arena_Battle_Passive
{
    public int user_uid;
}


/// <summary>
/// shield_gage and lifeTime are sent, but S2C_PvpArena_Battle_DefenceShield does not echo them
/// back.
/// </summary>
public class C2S_Pvp_Arena_Battle_DefenceShield
{
    public int user_uid;
    public int skill_table_id;
    public int skill_level;
    public int shield_gage;
    public float lifeTime;
    public bool isPassive;
}
public class S2C_PvpArena_Battle_DefenceShield
{
    public int user_uid;
    public int skill_table_id;
    public int skill_level;
    public bool isPassive;
}

public class S2C_PvpArena_Battle_Destroy_DefShield
{
    public int user_uid;
}
public class C2S_PvpTeamInfo
{
}

public class S2C_PvpTeamInfo
{
    public int result;
    public int cur_season_group;
    public int cur_season_rank;
    public int cur_season_total_user_count;
    public int cur_season_point;
    public int cur_season_win_count;
    public int cur_season_play_count;
    public int pvp_play_point;
    public int next_charge_pvp_play_point_seconds;
    public int cur_season_end_seconds;
    public int next_season_start_seconds;
    public int pre_season_reward;
	public int cur_season_group_rank;
    public int cur_season_lose_count;
    public int cur_season_group_total_user_count;
}

public class C2S_PvpTeamPreSeasonInfo
{
}
public class S2C_PvpTeamPreSeasonInfo
{
    public int result;
    public int pre_season_rank;
    public int pre_season_point;
    public int pre_season_group_rank;
    public int pre_season_grade;
    public PvpTeamPreRewardList pre_season_reward_items;
}

public class PvpTeamPreRewardList
{
    public PvpTeamPreRewardItem[] total;
    public PvpTeamPreRewardItem[] group;
}

public class PvpTeamPreRewardItem
{
    public int table_id;
    public int count;
}


public class C2S_GetPvpTeamPreSeasonReward
{
}
public class S2C_GetPvpTeamPreSeasonReward
{
    public int result;
}

public class C2S_PvpTeamStart
{

}

/// <summary>
/// One hero of a matched team. Its six equipment slots are single EquipInfo values rather than
/// arrays as in PAUserHeroInfo, and skill_list maps int keys to int values.
/// </summary>
public class pvpteamhero
{
    public int hero_table_id;
    public int hero_costume_table_id;
    public int hero_level;
    public int hero_trans_level;
    public int hero_enchant;
    public EquipInfo weaponData;
    public EquipInfo helmatData;
    public EquipInfo armorData;
    public EquipInfo shoseData;
    public EquipInfo necklaceData;
    public EquipInfo ringData;
    public int hero_attribute_id;
    public Dictionary<int, int> skill_list;
    public int position_index;
}

/// <summary>
/// auth_key here matches the auth_key field of C2S_PvpTeamEnd. S2C_PvpTeam_Ready carries the same
/// opponent fields without an auth_key.
/// </summary>
public class S2C_PvpTeamStart
{
    public int result;
    public string match_user_nickname = string.Empty;
    public string auth_key;
    public pvpteamhero[] match_user_hero;
    public int end_time_seconds;
    public int match_user_account_level;
    public int match_user_grade;
    public GuildBuff[] guildBuff;
    public int constellation_id;
    public int leader_table_id;
}

public class C2S_PvpTeamEnd
{
    /// <summary>
    /// is_win is an int, not a bool.
    /// </summary>
    public int is_win;
    public string guild_id;
    public string auth_key;
}

public class S2C_PvpTeamEnd
{
    public int result;
    public int current_point;
    public int eventGartherItemCount;
}

public class C2S_PvpTeamCancel
{

}

public class C2S_PvpTeamRankList
{
    public int start_rank;
    public int end_rank;
}

public class S2C_PvpTeamRankList
{
    public int result;
    public Rank_Info[] pvp_team_rank_list;
}

public class C2S_PvpTeamGroupRankList
{
    public int start_rank;
    public int end_rank;
}

public class S2C_PvpTeamGroupRankList
{
    public int result;
    public Rank_Info[] pvp_team_rank_list;
}

/// <summary>
/// One rank band with up to three rewards given as id and count pairs; min_ranking, max_ranking and
/// ranking_percent describe the band.
/// </summary>
public class RewardListItem
{
    public int rank_check_type;
    public int min_ranking;
    public int max_ranking;
    public int ranking_percent;
    public int reward_item_id_1;
    public int reward_item_count_1;
    public int reward_item_id_2;
    public int reward_item_count_2;
    public int reward_item_id_3;
    public int reward_item_count_3;
}

public class C2S_PvpTeamRewardList
{
    public int rank_type;
    public int rank_grade;
}

public class S2C_PvpTeamRewardList
{
    public int result;
    public RewardListItem[] reward_item;
}

public class C2S_PvpTeam_Cash
{

}

public class C2S_PvpTeam_Ready
{

}

public class S2C_PvpTeam_Ready
{
    public int result;
    public string match_user_nickname = string.Empty;
    public pvpteamhero[] match_user_hero;
    public int end_time_seconds;
    public int match_user_account_level;
    public int match_user_grade;
    public GuildBuff[] guildBuff;
    public int constellation_id;
    public int leader_table_id;
}

/// <summary>
/// Sends an area and a useType; the reply returns heroId and getCount.
/// </summary>
public class C2S_GetShardMonsterNormal
{
    public int areaIndex;

    public int useType;
}

public class S2C_GetShardMonsterNormal
{
    public int result;

    public int heroId;
    public int getCount;
}

public class C2S_GetShardMonsterBoss
{
    public int areaIndex;

    public int useType;
}

public class S2C_GetShardMonsterBoss
{
    public int result;
    public int heroId;
    public int getCount;
}

public class C2S_ShopUI
{
}
/// <summary>
/// appear_group maps int keys to int values, and seasonOpen starts false.
/// </summary>
public class S2C_ShopUI
{
    public int result;
    public int product_count;
    public Fixed_Event[] fixed_event;
    public ShopOverrideData[] override_datas;
    public Dictionary<int, int> appear_group;
    public Normal_Event[] normal_event;
    public ShopCoolTimeData[] cooltime_datas;
    public bool seasonOpen = false;
}

/// <summary>
/// buy_again and isVerify start false, and C2S_ShopUI_EventPurchase inherits all three fields.
/// </summary>
public class C2S_ShopUI_Purchase
{
    public bool buy_again = false;
    public int id;
    public bool isVerify = false;
}
public class S2C_ShopUI_Purchase
{
    public int result;
    public int count;
    public ShopProduct[] buy_items;
    public int cool_time;
    public int event_type;
    public bool isVerify = false;
}
/// <summary>
/// Adds no members, so it carries exactly the base purchase fields under its own type; the same
/// holds for S2C_ShopUI_EventPurchase.
/// </summary>
public class C2S_ShopUI_EventPurchase : C2S_ShopUI_Purchase
{ }

public class S2C_ShopUI_EventPurchase : S2C_ShopUI_Purchase
{ }

public class ShopProduct
{
    public int table_type;
    public int table_id;
    public int count;
    public int prefix_id;
    public int attribute;
}
public class ShopOverrideData
{
    public int id;
    public int buy_count;
}
public class ShopCoolTimeData
{
    public int id;
    public int cool_time;
}
public class Normal_Event
{
    public int id;
    public int bonus_count;
    public int sale_count;
    public int sale_percent;
    public bool limit_time;
    public int remain_time;
    public int continue_sale_count;
    public int start_date;
    public int end_date;

}
/// <summary>
/// Extends StoreTableData with purchase-limit fields and a long UpdateTime.
/// </summary>
public class EventStoreTableData : StoreTableData
{
    public int BuyLimitMax;
    public int BuyLimitCount;
	public int BuyLimitRate;
	public long UpdateTime;
}

