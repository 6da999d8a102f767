/// <summary>
/// Character_code를 통해 Data Table에 등록된 애니메이션을 가져옴
/// 
///		ex >
///		void Start()
///		{
///			animation.Play( Table<CharacterTableData>.GetProperty(Code).Attack02Tid );
///		}
/// </summary>

public class CharacterAnimationName
{
	/// <summary>
	/// '대기' 모션 : 전투 중이 아닐 때 (행동 준비 전)
	/// </summary>
	public const string Idle						= "idle";
	/// <summary>
	/// '걷기' 모션 : 이동 시 (행동 중. 속도는 이동 속도로 변경됨)
	/// </summary>
	public const string Run							= "run";						
	/// <summary>
	/// '등장' 모션 : 맵 입장할 때 (행동 중. 속도는 100%로 고정됨)
	/// </summary>
	public const string Appear					= "appear";
	/// <summary>
	/// '퇴장' 모션 : 맵 이동할 때 (행동 중. 속도는 100%로 고정됨)
	/// </summary>
	public const string Die						= "die";
	/// <summary>
	/// '피격' 모션 : 대미지 입을때 모션 실행
	/// </summary>
	public const string Damaged					= "damage";
	/// <summary>
	/// '스킬' 모션 : 평타는 스킬 인덱스 '0' 번을 사용합니다.(행동 중. 행동 완료까지 속도는 위와 같음)
	/// </summary>
	public const string BaseAttack					= "attack1";
	/// <summary>
	/// These strings must match the clip names on the character animations exactly, or Play finds
	/// no clip.
	/// </summary>
	public const string BaseAttack2					= "attack2";
	public const string Skill						= "skill";
	public const string Skill1						= "skill1";
	public const string Skill2						= "skill2";
	public const string Skill3						= "skill3";
	public const string Skill4						= "skill4";
	public const string Skill5						= "skill5";
	public const string Skill6						= "skill6";
	public const string Stun						= "stun";
	/// <summary>
	/// Stand, Stand1, Dash and Evasion only play when they are forced.
	/// </summary>
	public const string Stand						= "stand";						// 준비 모션 (강제로만 실행가능).
	public const string Stand1						= "stand1";						// 준비 모션 (강제로만 실행가능)
	public const string Dash						= "dash";							// 대쉬 모션(강제로만 실행가능).
	public const string Evasion						= "evasion";				// 회피모션 (강제로만 실행가능)	
}
