using UnityEngine;

//프리팹 Reference 모음
public class LinkObjects : MonoBehaviour {
	
	/// <summary>
	/// Set once by the first instance to wake; later copies keep running but never replace it, so
	/// callers always reach the first one.
	/// </summary>
	public static LinkObjects Instance;
	
	//===============================================================//
	public GameObject AdvQuestUIRes;	
	/// <summary>
	/// Prefab and atlas slots are assigned in the inspector; any left unassigned stays null until
	/// used.
	/// </summary>
	public GameObject ApplyEffect;		//스킬 아이콘 주변 이펙트
	public GameObject DamageFont_Blue;
	public GameObject DamageFont_Green;
	public GameObject DamageFont_Red;
	public GameObject HPBarPanel;		//전투에 나온 유닛체력 바 프리팹
	public GameObject BossHpBar;		//전투에 나온 보스 몬스터 체력 바
	public GameObject RankSlotUI;		//랭크 리스트에 보여질 슬롯    
	public GameObject TownObjectHPBar;	//자원 머릿 위에 뜨는 hp
	
	public UIAtlas HeroAtlas;	//영웅 이미지 얻어오기
	public UIAtlas ItemAtlas;	//아이템 이미지 얻어오기
	public UIAtlas CostumeAtlas;//코스튬 이미지 얻어오기
	public UIAtlas SkillAtlas;	//스킬 이미지 얻어오기
	public UIAtlas GameUIAtlas;	//게임 UI 얻어오기
	
	//공용 라벨
	public GameObject CriticalText;			//데미지 크리티컬 글자
	/// <summary>
	/// Used instead of CriticalText in pvp team battles.
	/// </summary>
	public GameObject CriticalTextPvpTeam;	//데미지 크리티컬 글자 -> pvp 팀전에서 사용하는 글자
	public GameObject EvasionText;			//회피 글자
	public GameObject TownObjectIcon_Coin;	//리소스 이미지 - 코인
	public GameObject TownObjectIcon_Iron;	//리소스 이미지 - 철
	public GameObject TownObjectIcon_Leather;//리소스 이미지 - 가죽
	public GameObject TownObjectIcon_Mineral;//리소스 이미지 - 광물
	public GameObject TownObjectIcon_Mana;		//리소스 이미지 - 마나
	public GameObject TownObjectIcon_Wood;		//리소스 이미지 - 나무
	/// <summary>
	/// Four gate icons, suffixed 0 to 3, one per gate image.
	/// </summary>
	public GameObject TownObjectIcon_Gate_0;	//리소스 이미지 - 성문
	public GameObject TownObjectIcon_Gate_1;	//리소스 이미지 - 성문
	public GameObject TownObjectIcon_Gate_2;	//리소스 이미지 - 성문
	public GameObject TownObjectIcon_Gate_3;	//리소스 이미지 - 성문
	/// <summary>
	/// The Get variants are the icons shown when a resource is collected, separate from the
	/// standing resource icons above.
	/// </summary>
	public GameObject TownObjectIconGet_Coin;		//획득 리소스 이미지 - 코인
	public GameObject TownObjectIconGet_Iron;		//획득 리소스 이미지 - 철
	public GameObject TownObjectIconGet_Leather;	//획득 리소스 이미지 - 가죽
	public GameObject TownObjectIconGet_Mineral;	//획득 리소스 이미지 - 광물
	public GameObject TownObjectIconGet_Mana;		//획득 리소스 이미지 - 마나
	public GameObject TownObjectIconGet_Wood;		//획득 리소스 이미지 - 나무
	
	public GameObject CriticalScreenEffect;	//크리티컬 터지면 화면 빨갛게
	public GameObject SkillText;			//스킬 사용했을 때 기술 글자
	public GameObject ExclamationMark;		//업적 느끼표 아이콘
	
	public GameObject AdvHeroSlotBuff;		//어드벤처에서 영웅 슬롯의 버프 이미지
	public GameObject AdvStarReward;		//어드벤처 에서 보상 별
	public GameObject LineBoxObject;        //박스 class
	//===============================================================//
	
	void Awake() {
		// Only the first instance deactivates itself; its serialized prefab and atlas references
		// stay readable while the object is inactive.
		if(Instance == null) {
			Instance = this;
		    gameObject.SetActive(false);
		 }
	}
}
