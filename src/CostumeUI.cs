/*
 * Top-level costume screen, kept as a static singleton, that switches between the costume list and
 * one hero's costume view and moves TopInfoUI to the matching state each time. It also sends the
 * costume limit request for a base hero and keeps the decoded reply.
 */
using UnityEngine;

public class CostumeUI : MonoBehaviour
{
	public static CostumeUI Instance = null;

	public GameObject _uiObj;

	S2C_Costume_Limit _costume_limit = null;

	/// <summary>
	/// Registers the singleton and starts hidden, so Start, and with it the activation of _uiObj,
	/// waits until Show first activates this object.
	/// </summary>
	void Awake()
	{
		Instance = this;
		this.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start()
	{
		_uiObj.SetActive(true);
	}

	public void Show()
	{
		this.gameObject.SetActive(true);
		ShowCostumeListUI();
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Requests a fresh costume inventory before switching to the list view.
	/// </summary>
	public void ShowCostumeListUI()
	{
		UserInfo.Instance.Send_C2S_Costume_Inven();

		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kCostumeListUI);
		this.gameObject.SetActive(true);
		CostumeListUI.Instance.Show();
		HeroCostumeUI.Instance.Hide();
	}

	public void ShowHeroCostumeUI(HeroTableData heroData)
	{
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kHeroCostumeUI);
		this.gameObject.SetActive(true);
		CostumeListUI.Instance.Hide();
		HeroCostumeUI.Instance.Show(heroData);
	}

	public void Send_C2S_Costume_Limit(int baseHeroId)
	{
		CPacket packet = new CPacket();

		C2S_Costume_Limit data = new C2S_Costume_Limit();
		data.base_hero_id = baseHeroId;

		packet.AddBsonPacket(data, PacketType.Costume_Limit);
		ClientSocket.Instance.SendPacketWaitRequest(packet);
	}

	/// <summary>
	/// Stores the reply in this object's own field. Every listed result only breaks, so storing the
	/// reply is the whole effect.
	/// </summary>
	public void Recv_S2C_Costume_Limit(CPacket packet)
	{
		if (packet == null)
			return;

		_costume_limit = packet.GetBsonPacket<S2C_Costume_Limit>();
		if (_costume_limit == null)
			return;

		switch (_costume_limit.result)
		{
			case (int)CostumeLimitResult.kSuccess:
			{
				break;
			}
			case (int)CostumeLimitResult.kBaseHeroError:
			{
				break;
			}
			case (int)CostumeLimitResult.kConfigError:
			{
				break;
			}
			case (int)CostumeLimitResult.kLimitError:
			{
				break;
			}
		}
	}
}
