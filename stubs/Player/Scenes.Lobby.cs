// The lobby's part of the player's scenes (Scenes.cs): the screens of the lobby, the account, the
// options and the tutorials, as their code finds them.
using UnityEngine;

public static partial class Scenes
{
	static partial void LobbyScreens()
	{
		// the lobby's badges: two achievement sprites (the code updates them only when there are two)
		// and the friend sprites it indexes
		MainLobbyUI lobby = Make("NGUILayer/MainLobbyUI").GetComponent<MainLobbyUI>();
		Slots(lobby, "_spriteNewAchievements", 2);
		Slots(lobby, "_spriteNewFriends", 2);
	}
}
