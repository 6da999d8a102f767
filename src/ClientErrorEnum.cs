/// <summary>
/// kServerPass marks server errors that show no message to the player.
/// </summary>
public enum ClientErrorEnum
{
    kSucess = 0,
    kEquipSellNoUID = 1,
    kEquipSellLock = 2,
    //플레이어에게 에러메세지를 띄워주지 않는 일반적인 서버측 에러
    kServerPass = 98,
    kServerError = 99,
    kServerDataError = 101,
    kClientDataError = 102,
    
}
