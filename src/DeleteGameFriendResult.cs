/// <summary>
/// Results of deleting a friend: kSuccess is 0 and kInvalidError is 1.
/// </summary>
public enum DeleteGameFriendResult
{
    kSuccess = 0,
    kInvalidError = 1,
}
