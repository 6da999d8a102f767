/// <summary>
/// Reward claim results; 0 is success.
/// </summary>
public enum BingoRewardResult
{
    success = 0,
    notLineCompleted,   // 완성된 리워드행이 없음
    alreadyGet,         // 이미 보상을 받음
    notAllCompleted,    // 전체완성 보상인데 아직 모든 칸이 채워지지 않음
}
