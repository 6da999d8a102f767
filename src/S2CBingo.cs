using UnityEngine;

//빙고 정보 가져오기 요청
public class C2S_BingoLobbyEvent
{

}

public class S2C_BingoLobbyEvnet
{
    public int result;
}

//빙고 정보 가져오기 요청
public class C2S_BingoEvent
{

}

public class S2C_BingoEvnet
{
    public int result;
    //이벤트 마감 시간
    public long endTime;

    //요정이 뽑아줄 숫자들
    public int[] bingoAllNumber;
    //플레이어가 입력한 숫자들
    public int[] bingoGetNumber;
    /// <summary>
    /// Reward state for each bingo line.
    /// </summary>
    public BingoRewardInfo[] bingoReward;
    public BingoGetContents[] getInfo;

    //번호를 뽑기 위해 필요한 젬의 개수(1개당 +1)
    public int getNumberGem;
}

public class BingoRewardInfo
{
    public int lineIdx;     // 몇번째 보상이 열려있는지
    public int isGet;
    public int itemId;
    public int itemType;

    public int amount;
}



public class BingoGetContents
{
    public int min;
    public int max;
    public int contentsType;
}

//번호 배치하기 요청
public class C2S_GetBingoNumber
{
    //0~24인 숫자
    public int number;
}

public class S2C_GetBingoNumber
{
    public int result;
}

//보상 받기 요청
public class C2S_GetBingoReward
{
    /// <summary>
    /// Index of the line whose reward is claimed.
    /// </summary>
    public int lineIdx;
}

//보상 받기 요청
public class S2C_GetBingoReward
{
    public int result;
}

//요정이 뽑아 준 번호 요청
public class S2C_BingoGetNumber
{
    public int result;

    //소환한 번호
    public int number;
    //65개 완성 되었는지
    public bool is_need_num;

    //젬 보충되었으면..
    public int gold;

}
