// The scenes of the Unity player stand-in, built in code: Unity built each from its scene file,
// which did not come with the scripts. Each holds the game's own objects and components, named as
// the code finds them, active or inactive as the code expects, and the values that only the scene
// set. What a field would have pointed at and nothing here builds is a blank placeholder.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	static readonly string[] byIndex = { "Login" };

	/// <summary>The scene's name for a name or a build index.</summary>
	public static string Name(string nameOrIndex)
	{
		int i;
		return int.TryParse(nameOrIndex, out i) && i >= 0 && i < byIndex.Length ? byIndex[i] : nameOrIndex;
	}

	public static void Build(string name)
	{
		switch (name)
		{
			case "Login": Login(); break;
			case "UIScene": UIScene(); break;
			case "LobbyBridge": Add<LobbyBridge>("LobbyBridge"); break;
			case "main_lobby_01": MainLobby(); break;
			default: Debug.LogWarning("The player has no scene " + name); break;
		}
	}

	/// <summary>The object at path (parents made as needed) with a new T, set up while inactive, then
	/// activated when active is true, so that Awake sees what setup gave it.</summary>
	public static T Add<T>(string path, Action<T> setup = null, bool active = true) where T : Component
	{
		GameObject g = Make(path);
		bool was = g.activeSelf;
		g.SetActive(false);
		T c = g.GetComponent<T>() ?? g.AddComponent<T>();
		if (setup != null) setup(c);
		g.SetActive(active && was);
		return c;
	}

	static GameObject Make(string path)
	{
		GameObject g = null;
		foreach (string part in path.Split('/'))
		{
			Transform t = g == null ? Engine.Roots().Select(r => r.transform).FirstOrDefault(r => r.name == part) : g.transform.Find(part);
			if (t == null)
			{
				var made = new GameObject(part);
				if (g != null) made.transform.SetParent(g.transform, false);
				t = made.transform;
			}
			g = t.gameObject;
		}
		return g;
	}

	static void Login()
	{
		Add<Main>("Main");
		Add<ResourceManager>("ResourceManager");
		Add<PlatformHelper>("PlatformHelper");
		Add<SocialManager>("SocialManager");
		Add<UserInfo>("UserInfo");
		// the scene names the development server: with the default (kStove) no CDN info is asked for
		Add<ClientSocket>("ClientSocket", c => c.connectServer = ClientSocket.ServerType.kDevServer);
		// these never call DontDestroyOnLoad: the persistent ClientSocket carries them
		Add<PacketManager>("ClientSocket/PacketManager");
		Add<HeroInven>("ClientSocket/HeroInven");
		Add<ItemInven>("ClientSocket/ItemInven");
		Add<EquipInven>("ClientSocket/EquipInven");
		Add<AchieveStorage>("ClientSocket/AchieveStorage");
		Add<PvpArenaManager>("ClientSocket/PvpArenaManager");
		Add<PvpTeamManager>("ClientSocket/PvpTeamManager");
		Add<TownInfo>("ClientSocket/TownInfo");

		Add<LoginMain>("LoginUI/LoginMain");
		Add<ConnectUI>("LoginUI/ConnectUI");
		Add<MessageBoxUI>("LoginUI/MessageBoxUI");
		Add<ExitMessageBoxUI>("LoginUI/ExitMessageBoxUI");
		Add<SocialLoginPanel>("LoginUI/SocialLoginPanel");
		Add<MakeNicknameUI>("LoginUI/MakeNicknameUI");
		// LoginLoadingUI keeps only its _root alive, so it stands under that root
		UIRoot root = Add<UIRoot>("LoginLoading");
		Add<LoginLoadingUI>("LoginLoading/LoginLoadingUI", l => l._root = root);
	}

	static void UIScene()
	{
		Add<UIManager>("UIManager", m =>
		{
			m._nguiLayerUIRoot = Add<UIRoot>("NGUILayer");
			m._popupLayerUIRoot = Add<UIRoot>("PopupLayer");
			m._messageBoxLayerUIRoot = Add<UIRoot>("MessageBoxLayer");
		});
		Add<ConnectUI>("MessageBoxLayer/ConnectUI");
		Add<MessageBoxUI>("MessageBoxLayer/MessageBoxUI");
		Add<ExitMessageBoxUI>("MessageBoxLayer/ExitMessageBoxUI");
		Add<LoadingUI>("PopupLayer/LoadingUI");
		Add<TopInfoUI>("NGUILayer/TopInfoUI");
		Add<AccountUI>("NGUILayer/AccountUI");
		Add<MainLobbyUI>("NGUILayer/MainLobbyUI");
	}

	static void MainLobby()
	{
	}
}
