using UnityEngine;

//리뷰 정보 가져오기 요청
public class C2S_Review
{

}
/// <summary>
/// is_review true means not yet reviewed; false means already reviewed.
/// </summary>
public class S2C_Review
{
    //true: 미리뷰, false: 이미 리뷰
    public bool is_review;
}

//리뷰 보상 받기 요청
public class C2S_Review_Reward
{

}
public class S2C_Review_Reward
{
    public int result;
}
