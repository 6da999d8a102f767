// The scenes of the Unity player stand-in, built in code: Unity built each from its scene file,
// which did not come with the scripts. Each holds the game's own objects and components, named as
// the code finds them, active or inactive as the code expects, and the values that only the scene
// set. What a field would have pointed at and nothing here builds is a blank placeholder.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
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
			default:
				bool built = false;
				BattleScene(name, ref built);
				PvpScene(name, ref built);
				TowerScene(name, ref built);
				TownScene(name, ref built);
				if (!built) Debug.LogWarning("The player has no scene " + name);
				break;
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

	/// <summary>A field the scene left empty (set when the game runs): no placeholder.</summary>
	public static T None<T>(T placeholder) where T : Component
	{
		Object.DestroyImmediate(placeholder.gameObject);
		return null;
	}

	/// <summary>Slots of an array that the scene filled and the code indexes: blank placeholders.</summary>
	static void Slots(Component c, string field, int count)
	{
		FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		Type e = f.FieldType.GetElementType();
		Array slots = Array.CreateInstance(e, count);
		for (int i = 0; i < count; i++)
		{
			var g = new GameObject(field + i);
			g.transform.SetParent(c.transform, false);
			slots.SetValue(e == typeof(GameObject) ? (object)g : e == typeof(Transform) ? g.transform : g.AddComponent(e), i);
		}
		f.SetValue(c, slots);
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

	/// <summary>The message box as its prefab built it: on the OK button a button message that closes the
	/// box, then the one that the code points at the box's target, so that a click on OK does both (and a
	/// box that the target opens stays up); and the objects of the basic box, which ClearMessageBox shows
	/// again after a box that hid them.</summary>
	static void MessageBox(string path)
	{
		Add<MessageBoxUI>(path, b =>
		{
			GameObject ok = b._okButton.gameObject;
			UIButtonMessage close = ok.AddComponent<UIButtonMessage>();
			close.target = b.gameObject;
			close.functionName = "OnCloseButtonClick";
			Object.DestroyImmediate(b._okButtonMessage.gameObject);
			b._okButtonMessage = ok.AddComponent<UIButtonMessage>();
			b._basicMessageObjs = new[] { b._message.gameObject, ok, b._cancelButton.gameObject, Make(path + "/Background"), Make(path + "/BackgroundMesh") };
		});
	}

	static void Login()
	{
		// the scene holds no target character yet: one is set when a battle starts
		Add<Main>("Main", m => m._targetCharacter = None(m._targetCharacter));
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
		MessageBox("LoginUI/MessageBoxUI");
		Add<ExitMessageBoxUI>("LoginUI/ExitMessageBoxUI");
		Add<SocialLoginPanel>("LoginUI/SocialLoginPanel");
		Add<MakeNicknameUI>("LoginUI/MakeNicknameUI");
		// LoginLoadingUI keeps only its _root alive, so it stands under that root
		UIRoot root = Add<UIRoot>("LoginLoading");
		Add<LoginLoadingUI>("LoginLoading/LoginLoadingUI", l => l._root = root);
	}

	static void UIScene()
	{
		Add<UIRoot>("NGUILayer");
		Add<UIRoot>("PopupLayer");
		Add<UIRoot>("MessageBoxLayer");
		// the managers that the screens ask about outside battles
		Add<BattleManager>("NGUILayer/BattleManager");
		Add<ConnectUI>("MessageBoxLayer/ConnectUI");
		MessageBox("MessageBoxLayer/MessageBoxUI");
		Add<ExitMessageBoxUI>("MessageBoxLayer/ExitMessageBoxUI");
		Add<LoadingUI>("PopupLayer/LoadingUI");
		Add<JoyStickManager>("NGUILayer/JoyStickManager", j => j._character = None(j._character));
		Add<TopInfoUI>("NGUILayer/TopInfoUI", t => Slots(t, "_ppIcon", 1));
		Add<AccountUI>("NGUILayer/AccountUI");
		Add<MainLobbyUI>("NGUILayer/MainLobbyUI", m =>
		{
			m.particle_gachButton.gameObject.AddComponent<Renderer>();
			m.heroUiDatas = Enumerable.Range(1, 3).Select(i => new MainLobbyUI.HeroUiData
			{
				name = Add<UILabel>("NGUILayer/MainLobbyUI/Hero" + i + "/Name"),
				table_stars = Add<UITable>("NGUILayer/MainLobbyUI/Hero" + i + "/Stars"),
				stars = Enumerable.Range(1, 5).Select(n => Add<UISprite>("NGUILayer/MainLobbyUI/Hero" + i + "/Stars/Star" + n)).ToArray(),
			}).ToArray();
		});
		Add<PvpModeUI>("NGUILayer/PvpModeUI");
		Add<MailUI>("NGUILayer/MailUI");
		Add<TutorialUI>("NGUILayer/TutorialUI");
		Add<ManagementUI>("NGUILayer/ManagementUI");
		Add<CommonUI>("NGUILayer/CommonUI", c => Slots(c, "_stages", 11));
		Add<QuestLobbyUI>("NGUILayer/QuestLobbyUI");
		Add<ShopUI>("NGUILayer/ShopUI");
		Add<PictureBookUI>("NGUILayer/PictureBookUI");
		// the event popup: a layout per Pop_Type, the buy buttons' sprites under the names that the
		// buy handler tells apart, and the picture that it downloads
		Add<BigSizeEventPopupUI>("PopupLayer/BigSizeEventPopupUI", b =>
		{
			Slots(b, "_PopupType", 3);
			Slots(b, "_label_Type_1_btn", 3);
			Slots(b, "_btn_Event", 5);
			string[] buttons = { "Btn_Package", "Btn_First_0", "Btn_First_1", "Btn_First_2", "Btn_Type2" };
			for (int i = 0; i < buttons.Length; i++)
			{
				b._btn_Event[i].name = buttons[i];
				b._btn_Event[i].AddComponent<UISprite>();
			}
			b._image_Popup_Main.gameObject.AddComponent<UITexture>();
		});
		Add<DailyRewardUI>("PopupLayer/DailyRewardUI");
		Add<LootedHistoryUI>("PopupLayer/LootedHistoryUI");
		Add<BingoEventUI>("PopupLayer/BingoEventUI");
		Add<BingoGetPopupUI>("PopupLayer/BingoGetPopupUI");
		Add<ImageNoticeUI>("PopupLayer/ImageNoticeUI");
		Add<InGameNoticeUI>("PopupLayer/InGameNoticeUI");
		LobbyScreens();
		HeroScreens();
		ItemScreens();
		ShopScreens();
		EventScreens();
		BattleScreens();
		TowerScreens();
		PvpScreens();
		TownScreens();
		GuildScreens();
		Add<UIManager>("UIManager", m =>
		{
			m._nguiLayerUIRoot = Make("NGUILayer").GetComponent<UIRoot>();
			m._popupLayerUIRoot = Make("PopupLayer").GetComponent<UIRoot>();
			m._messageBoxLayerUIRoot = Make("MessageBoxLayer").GetComponent<UIRoot>();
			m._questLobbyUI = Add<UIPanel>("NGUILayer/QuestLobbyUI");
			m._shopUI = Add<UIPanel>("NGUILayer/ShopUI");
			m._mailUI = Add<UIPanel>("NGUILayer/MailUI");
			m._pictureBookUI = Add<UIPanel>("NGUILayer/PictureBookUI");
			m._commonUI = Add<UIPanel>("NGUILayer/CommonUI");
			m._dailyRewardUI = Add<UIPanel>("PopupLayer/DailyRewardUI");
			m._loadingUI = Add<UIPanel>("PopupLayer/LoadingUI");
		});
	}

	// the screens and scenes of each part of the game, in Scenes.<part>.cs
	static partial void LobbyScreens();
	static partial void HeroScreens();
	static partial void ItemScreens();
	static partial void ShopScreens();
	static partial void EventScreens();
	static partial void BattleScreens();
	static partial void TowerScreens();
	static partial void PvpScreens();
	static partial void TownScreens();
	static partial void GuildScreens();
	static partial void BattleScene(string name, ref bool built);
	static partial void PvpScene(string name, ref bool built);
	static partial void TowerScene(string name, ref bool built);
	static partial void TownScene(string name, ref bool built);

	static void MainLobby()
	{
		for (int i = 1; i <= 3; i++) Make("CH_Position_Group/CH0" + i);
		Make("LobbyLight").tag = "Lobby_Light";
	}
}
