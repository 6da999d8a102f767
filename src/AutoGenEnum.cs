/// <summary>
/// Result codes for two friend sends, and a store constant set to 6.
/// </summary>
public enum SendFriendAllResult
{
	kSuccess,
	kFail,
}

public enum SendFriendshipPointResult
{
	kSuccess,
	kWaitTime,
}

public enum StoreEnum
{
	kMaxSellItemCount = 6,
}
