using UnityEngine;

public enum MarkerType
{
	AttackSection,		//공격 판정
	ObjectCreate,		//오브젝트 생성
	ExternalAnimation,	//별도 애니메이션
	OperateOther,		//다른 오브젝트에 영향
};

/// <summary>
/// Every value is explicit and the numbers are not in rank order; all fall between 1 and 95.
/// Reordering the lines changes nothing, but editing a number does.
/// </summary>
public enum NavAvoidanceCost
{
	TownObject = 1,	// 건물
	Hero = 50,		// 영웅
	Enemy = 80,		// 보스
	Rush = 30,		// 돌진
	RushPierce = 90, // 돌진관통(성문, 벽)
	Summon = 95,	// 소환
}

public enum MailSortType
{
	RECV, // 날짜
	EXPIRE, // 남은 기간
	ITEM, // 받을수 있는 것 먼저
}

public enum ReviewRewardResult
{
	Success, //완료
	AlreadyReceive, //이미 받음
}
