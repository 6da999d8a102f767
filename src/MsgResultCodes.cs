/// <summary>
/// Common result codes of hero replies. kCCooltime is the server's pass code (98) for a request
/// sent again too soon, which the screens ignore without a message.
/// </summary>
public enum MsgResultCodes
{
	kCOk = 0,
	kCCooltime = 98,
}
