/*
 * Delegates for a byte-buffer transform switched by an encrypt flag, and for passing on an
 * invitation or turn-based match with an auto flag.
 */
namespace GooglePlayGames.BasicApi
{
	public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);

	public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
