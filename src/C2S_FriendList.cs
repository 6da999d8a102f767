using UnityEngine;

/// <summary>
/// Shared friend record, used by list, request, search and recommendation replies.
/// </summary>
public class FriendInfo
{
    public string user_uid;
    public string nickname;
    public string profile_url;
    public int rep_chr_table_id;
    /// <summary>
    /// Times are ints in seconds, so they are bound to the 32-bit range.
    /// </summary>
    public int last_connect_time;
    public int last_send_friendship_point_time;
    public int trans_level;
    // 돋보기 보기 위한 정보들
    public int hero_level;
    public int hero_enchant;
    public int hero_attribute_id;
}

public class C2S_FriendList
{
    
}
/// <summary>
/// Every accepted friend.
/// </summary>
public class S2C_FriendList
{
    public FriendInfo[] friend_list;
}
//////////////////////////////////////////////////////////////////////////
// 친구 요청
public class C2S_FriendRequest
{
    public string friend_request_user_uid;
}
/// <summary>
/// result is a status code. Only its meaning for the find reply is listed below.
/// </summary>
public class S2C_FriendRequest
{
    public int result;
}
//////////////////////////////////////////////////////////////////////////
// 친구 요청 온 목록
public class C2S_FriendRequestList
{

}
public class S2C_FriendRequestList
{
    public FriendInfo[] friend_request_list;
}
//////////////////////////////////////////////////////////////////////////
// 받은 친구요청 수락
public class C2S_FriendRequestAnswer
{
    public bool answer;                     // 수락여부 true 수락 false 거절
    public string request_user_uid;
}
public class S2C_FriendRequestAnswer
{
    public int result;
}
//////////////////////////////////////////////////////////////////////////
// 친구 검색
public class C2S_FriendFind
{
    public string nickname;                 // 친구를 찾을 닉네임
}
public class S2C_FriendFind
{
    public int result;               // 0:이미 친구 / 1:친구 요청에 보냄 / 2:찾음 / 3:친구 목록에 없음 / 4:친구 요청 받은 상태
    public FriendInfo friend_data;  // 검색한 친구의 정보 // S2C_FriendList 친구정보,친구요청 정보 와 동일한 FriendInfo 구조체
}
//////////////////////////////////////////////////////////////////////////
// 추천 친구 리스트 요청
public class C2S_RecommandFriendList
{

}
public class S2C_RecommandFriendList
{
    public FriendInfo[] find_friend_list;
}
//////////////////////////////////////////////////////////////////////////
// 친구 우정포인트 보내기
public class C2S_SendFriendshipPoint
{
    // 친구 ID
    public string user_uid;
}
public class S2C_SendFriendshipPoint
{
    public string user_uid;
    public int result ;            // 0:성공 1:오늘 이미 보냄 2:친구추가 3:해당 시간대에 보냄
}

//////////////////////////////////////////////////////////////////////////
// 게임 진행중인 친구 삭제
public class C2S_DeleteGameFriend
{
    // 친구 ID
    public string user_uid;
}
public class S2C_DeleteGameFriend
{
    public int result;              // 삭제 결과 0=성공 
    public string user_uid;
}
//////////////////////////////////////////////////////////////////////////
// 전체 보내기
public class C2S_SendFriendAll
{
    // nothing
}
/// <summary>
/// result is the count for today. user also counts the sending user, so it is one higher for the
/// same send.
/// </summary>
public class S2C_SendFriendAll
{
    public int result;              // 오늘 프렌드 포인트를 보낸 인원 수
    public int user;    // 보낸 인원 해당유저도 포함한 인원 수
}
//////////////////////////////////////////////////////////////////////////
// 친구 대결으로 입장
public class C2S_FriendPvpStart
{
    public string friend_uid;
}
