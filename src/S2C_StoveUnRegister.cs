using UnityEngine;

public class C2S_StoveUnRegister
{

}

public class S2C_StoveUnRegister
{
    /// <summary>
    /// Result codes: 0 success, 2 DB error, 3 no such user.
    /// </summary>
    public int result;    // 0:성공 / 2:DB 에러 / 3:해당유저없음
}
