using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the program as its user does (the player stand-in with the server stand-in), for the job tests.
public static class Game
{
	/// <summary>Frames until the condition holds, for at most the given seconds.</summary>
	public static bool WaitFor(Player player, Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f) player.Wait(0.5f);
		return done();
	}

	/// <summary>A first start with fresh saved data, up to the login panel, on the given server stand-in
	/// (else on the player's own).</summary>
	public static Player Start(GameServer server = null)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid()));
		Environment.SetEnvironmentVariable("GAME_SERVER", server == null ? null : "127.0.0.1:" + server.HttpPort);
		var player = new Player { Out = TextWriter.Null };
		player.Start();
		if (!WaitFor(player, () => SocialLoginPanel.Instance != null && SocialLoginPanel.Instance.gameObject.activeSelf, 20))
		{
			player.Dispose();
			Assert.Fail("no login panel");
		}
		return player;
	}

	/// <summary>A first start, logged in as a guest, in the lobby.</summary>
	public static Player StartInLobby(GameServer server = null)
	{
		Player player = Start(server);
		player.Call("SocialLoginPanel", "GuestLogin");
		Assert.True(WaitFor(player, () => Application.loadedLevelName == "main_lobby_01" && MainLobbyUI.Instance != null && MainLobbyUI.Instance.gameObject.activeInHierarchy, 20));
		return player;
	}

	/// <summary>The server stand-in with the test account's data, entries changed (each followed by its change), for Start.</summary>
	public static GameServer ServerWith(params string[] changes)
	{
		string data = Path.Combine(Path.GetTempPath(), "account-" + Guid.NewGuid() + ".json");
		string account = File.ReadAllText(Path.Combine(Player.RepoRoot(), "stubs", "GameServer", "account.json"));
		for (int i = 0; i < changes.Length; i += 2)
		{
			Assert.Contains(changes[i], account);
			account = account.Replace(changes[i], changes[i + 1]);
		}
		File.WriteAllText(data, account);
		var server = new GameServer(data);
		server.Start();
		return server;
	}
}
