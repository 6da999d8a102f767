using UnityEngine;
using System;

//챌린지참가 가능 여부
public class C2S_ChallengeInfo
{

}
public class S2C_ChallengeInfo
{
    public int result;
    /// <summary>
    /// Highest cleared floor.
    /// </summary>
    public int myfloor;
    public BestPlayerInfo[] bestInfo; // 챌린지 층별 1등 유저 정보
}

//챌린지모드 관련 정보 가져오기
public class C2S_Challenge_ModeInfo
{
}
public class S2C_Challenge_ModeInfo
{
    public int result;
    public ChallengeModeInfo[] mode_info_list;

    public int secretkey_count; //비밀 열쇠의 숫자 정보
}





public class ChallengeModeInfo
{
    //챌린지 모드 테이블 Idx
    public int challenge_mode_tid;

    //챌린지 보스 토글로 사용할 그룹 ID의 몬스터 정보
    public int[] group_id;

    //챌린지 현재 난이도 ( 0,1,2 난이도 )
    public int select_difficuty;

    //챌린지모드 자신의 최고 층
    public int[] myfloor;

    //비밀 보스 등장 여부
    public bool[] secret_open; //비밀 보스가 열려있는지 여부

    //챌린지 모드 열림 / 닫힘
    public bool is_open;

    /// <summary>
    /// Open window times for this mode as ints.
    /// </summary>
    public int start_time;
    public int end_time;



    /// <summary>
    /// Filled on the client side, not by the server.
    /// </summary>
    public ChallengeTowerSelectUI.ChallengeModeNum _modeNum; //챌린지 모드의 Enum 형식 정보
    public int _groupID; //보스 그룹 아이디만 가져오는 defaul m_group_id
}

//챌린지모드 시간 관련하여 서버 전송..
public class C2S_ChallegeTimeStart
{
    public int challengeIdx;
}

//챌린지모드 시작
public class C2S_ChallengeStart
{
    /// <summary>
    /// Challenge table index.
    /// </summary>
    public int challengeIdx;

    //선택한 포션을 먹는지 여부..
    //클라이언트에서 전송..
    public int[] select_potions;
}

//챌린지모드 클리어
public class C2S_ChallengeClear
{
    public bool is_clear;
    public int challengeIdx;
    /// <summary>
    /// The auth key issued when the challenge started.
    /// </summary>
    public string auth_key;
    /// <summary>
    /// Time taken to clear, sent along with the result.
    /// </summary>
    public int clear_time;
}
