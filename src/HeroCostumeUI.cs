/*
 * Costume view for one base hero. Show records the hero; CreateListPrefab collects that hero's
 * costume rows from the table and makes sure an active slot exists for each; UpdateUI fills every
 * slot with its row and the player's owned record, counts owned costumes and rebuilds the 3D
 * model. Awake registers receivers for the buy, equip, unequip and limit replies, and an equip or
 * unequip success redraws the view. Slots read the stored limit reply back through
 * GetCostumeLimitTableID. Holding the left or right button spins the model each frame.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class HeroCostumeUI : MonoBehaviour
{
	/// <summary>
	/// Spin speed in degrees per second. At 30 frames per second, a deltaTime of about 0.033 turns
	/// the model about 2 degrees per frame.
	/// </summary>
	private const float _heroRotateSpeed = 60.0f;

	public static HeroCostumeUI Instance;

	public GameObject _uiObj;

	private GameObject _heroModel;
	public GameObject _heroModelDummy;

	public GameObject _costumeListRoot;
	public GameObject _costumeListSlot;

	public UILabel _label_NameTitle;
	public UILabel _label_Name;
	public UILabel _staticLabel_ChangeCostume;
	public UILabel _label_costume_count;

	public UIDraggableCamera _draggableCamera;

	private List<CostumeTableData> _costumeList = new List<CostumeTableData>();

	private UICharacter _uiChr = null;

	private HeroTableData _baseHeroTableData;

	private int _curEquipIdx = 0;
	private int _costumeMaxCount = 0;
	private int _costumeMyCount = 0;

	private bool _isMouseLeftDown;
	private bool _isMouseRightDown;

	public S2C_Costume_Limit _costume_limit = null;

	/// <summary>
	/// Registers the handlers once here, before the object hides itself, so the delegates stay in
	/// place while the view is hidden.
	/// </summary>
	void Awake()
	{
		Instance = this;
		this.gameObject.SetActive(false);

		PacketManager.Instance.AddPacket(PacketType.Costume_Buy, Recv_S2C_Costume_Buy);
		PacketManager.Instance.AddPacket(PacketType.Costume_Equip, Recv_S2C_Costume_Equip);
		PacketManager.Instance.AddPacket(PacketType.Costume_UnEquip, Recv_S2C_Costume_UnEquip);
		PacketManager.Instance.AddPacket(PacketType.Costume_Limit, Recv_S2C_Costume_Limit);
	}

	// Use this for initialization
	void Start()
	{
		_uiObj.SetActive(true);
	}

	// Update is called once per frame
	void Update()
	{
		// The left and right buttons spin the model in opposite directions around the vertical
		// axis; holding both cancels out.
		if (_isMouseLeftDown)
		{
			if (_uiChr != null)
			{
				_uiChr.gameObject.transform.Rotate(Vector3.up * (Time.deltaTime * _heroRotateSpeed));
			}
		}

		if (_isMouseRightDown)
		{
			if (_uiChr != null)
			{
				_uiChr.gameObject.transform.Rotate(Vector3.down * (Time.deltaTime * _heroRotateSpeed));
			}
		}
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// _baseHeroTableData must be set before CreateListPrefab and UpdateUI run, because both read
	/// its ID. A null heroData reuses the previous hero and leaves this object's active state
	/// unchanged.
	/// </summary>
	public void Show(HeroTableData heroData)
	{
		_staticLabel_ChangeCostume.text = InGameMessageTable.GetPropertyFromLanguage("CostumeApply");

		if (heroData != null)
		{
			_baseHeroTableData = (HeroTableData)heroData;

			_label_NameTitle.text = heroData.Title;
			_label_Name.text = heroData.Name;

			this.gameObject.SetActive(true);

			CreateHeroModel(
				heroData.DataCode,
				heroData.UIScale);
		}

		CreateListPrefab();
		UpdateUI();

		if (_draggableCamera != null)
		{
            _draggableCamera.transform.localPosition = new Vector3(10000, -300, 0);
		}
	}

	/// <summary>
	/// Redraws every slot and shows the owned count against the hero's total; for example, 2 owned
	/// out of 5 costumes shows "2 / 5". Slots beyond the costume list get null records and hide
	/// themselves in SetSlot.
	/// </summary>
	public void UpdateUI()
	{
		_costumeMyCount = 0;

		_curEquipIdx = 0;
		// Fetches inactive children too, since CreateListPrefab may have hidden some slots or
		// added new ones.
		slots = _costumeListRoot.GetComponentsInChildren<CostumeSlotUI>(true);
		for (int i = 0; i < slots.Length; i++)
		{
			if (i < _costumeList.Count)
			{
				var com = UserInfo.Instance.GetCostumeInfo(_costumeList[i].ID);
				slots[i].SetSlot(_costumeList[i], com, _baseHeroTableData.ID, false);

				if (com != null)
				{
					_costumeMyCount++;
				}
			}
			else
			{
				slots[i].SetSlot(null, null, _baseHeroTableData.ID, false);
			}
		}

		// Rebuilds the model on every redraw, so it follows the costume that is currently
		// equipped.
		CreateHeroModel(_baseHeroTableData.DataCode, _baseHeroTableData.UIScale);

		if (_label_costume_count != null)
		{
			_label_costume_count.text = string.Format("{0} / {1}", _costumeMyCount, _costumeMaxCount);
		}
	}

	/// <summary>
	/// Hides every existing slot, then for each costume either re-enables slot i or, when the root
	/// has too few children, adds a new slot from the prefab. Only newly added slots get the
	/// draggable camera wired.
	/// </summary>
	void CreateListPrefab()
	{
		_costumeList.Clear();

		for (int i = 0; i < Table<CostumeTableData>.Count; i++)
		{
			if (Table<CostumeTableData>.DataList[i].BaseHeroID == _baseHeroTableData.ID)
			{
				_costumeList.Add(Table<CostumeTableData>.DataList[i]);
			}
		}
		// Total for the count label; it includes every table row of this hero, whatever its sell
		// type.
		_costumeMaxCount = _costumeList.Count;

		if (slots != null)
		{
			slots.Initialize();
		}
		slots = _costumeListRoot.GetComponentsInChildren<CostumeSlotUI>(true);

		if (slots.Length > 0)
		{
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i].gameObject.SetActive(false);
			}
		}

		for (int i = 0; i < _costumeList.Count; i++)
		{
			if (i >= _costumeListRoot.transform.childCount)
			{
				objList = NGUITools.AddChild(_costumeListRoot, _costumeListSlot);
				if (objList != null)
				{
					CostumeSlotUI uiSlot = objList.GetComponent<CostumeSlotUI>();
					if (uiSlot != null)
					{
						uiSlot.SetDraggableCamera(_draggableCamera);
					}
				}
			}
			else
			{
				if (slots.Length > 0)
				{
					slots[i].gameObject.SetActive(true);
				}
			}
		}

		// Asks the NGUI table to lay out its children again after slots were shown, hidden or
		// added.
		UITable table = _costumeListRoot.GetComponent<UITable>();
        table.repositionNow = true;
	}

	CostumeSlotUI[] slots = null;
	GameObject objList = null;

	/// <summary>
	/// Loads the equipped costume's prefab when one exists, otherwise DataCode. The scale is 252
	/// times uiScale percent; for example, uiScale 80 gives 201.6. The old model is destroyed only
	/// after the new prefab loads, so a failed load keeps the previous model.
	/// </summary>
	public void CreateHeroModel(string DataCode, float uiScale = 100)
	{
		string path = ResourceManager.CharacterPath() + DataCode;

        CostumeTableData costumeData = UserInfo.Instance.GetEquipCostume(_baseHeroTableData.ID);
        if (costumeData != null)
        {
            path = ResourceManager.CharacterPath() + costumeData.CostumePrefab;
        }

		GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>(path);

		if (obj != null)
		{
			if (_heroModel != null)
			{
				Destroy(_heroModel);
			}

			_heroModel = NGUITools.AddChild(_heroModelDummy.gameObject, obj);
			_heroModel.transform.localPosition = new Vector3(0, 0, -100);
			_heroModel.transform.localScale = new Vector3(252.0f, 252.0f, 252.0f) * (uiScale * 0.01f);
			_heroModel.transform.Rotate(new Vector3(0, 180, 0));

			_uiChr = _heroModel.AddComponent<UICharacter>();
			_uiChr.SetLayerName("Popup");
			_uiChr.SetParticleScale(252.0f * (uiScale * 0.01f));
		}
	}

	public void OnChangeToggle()
	{
		
	}

	public void OnChangeApply()
	{
		
	}

	/// <summary>
	/// A successful buy shows a message and requests the inventory without redrawing here. Results
	/// not listed show the "StoveError" text with the numeric result filled in.
	/// </summary>
	void Recv_S2C_Costume_Buy(CPacket packet)
	{
		S2C_Costume_Buy data = packet.GetBsonPacket<S2C_Costume_Buy>();
		if (data == null)
			return;

		switch ((Costume_Buy_Result)data.result)
		{
			case Costume_Buy_Result.kSuccess:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Costume_Buy_Result.kSuccess"));
				UserInfo.Instance.Send_C2S_Costume_Inven();
				break;
			}

			case Costume_Buy_Result.kAlreadyBuy:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Costume_Buy_Result.kAlreadyBuy"));
				break;
			}

			case Costume_Buy_Result.kNotEnoughGem:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Costume_Buy_Result.kNotEnoughGem"));
				break;
			}

			case Costume_Buy_Result.kNotEnoughGold:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Costume_Buy_Result.kNotEnoughGold"));
				break;
			}

			default:
			{
				MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("StoveError"), data.result));
				break;
			}
		}

	}

	/// <summary>
	/// A successful equip redraws the view from UserInfo's current data right after requesting a
	/// new inventory. Results other than the two listed show nothing.
	/// </summary>
	void Recv_S2C_Costume_Equip(CPacket packet)
	{
		S2C_Costume_Equip data = packet.GetBsonPacket<S2C_Costume_Equip>();
		if (data == null)
			return;

		switch ((Costume_Equip_Result)data.result)
		{
			case Costume_Equip_Result.kSuccess:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Costume_Equip_Result.kSuccess"));
				UserInfo.Instance.Send_C2S_Costume_Inven();
				UpdateUI();
				break;
			}

			case Costume_Equip_Result.kNotBuy:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("NotBuyCostume"));
				break;
			}
		}

	}

	void Recv_S2C_Costume_UnEquip(CPacket packet)
	{
		S2C_Costume_UnEquip data = packet.GetBsonPacket<S2C_Costume_UnEquip>();
		if (data == null)
			return;

		// The unequip reply's result is read as a Costume_Equip_Result.
		switch ((Costume_Equip_Result)data.result)
		{
			case Costume_Equip_Result.kSuccess:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("Costume_Equip_Result.kSuccess"));
				UserInfo.Instance.Send_C2S_Costume_Inven();
				UpdateUI();
				break;
			}

			case Costume_Equip_Result.kNotBuy:
			{
				MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("NotBuyCostume"));
				break;
			}
		}
	}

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

	/// <summary>
	/// Searches the stored reply linearly and returns the sell_time of the entry whose table_id
	/// matches. It returns -100000 when no reply or an empty list is held, and -10000 when a reply
	/// is held but no entry matches.
	/// </summary>
	public int GetCostumeLimitTableID(int tableId)
	{
		if (_costume_limit != null && _costume_limit.costume_limits.Length > 0)
		{
			for (int i = 0; i < _costume_limit.costume_limits.Length; i++)
			{
				if (tableId == _costume_limit.costume_limits[i].table_id)
				{
					return _costume_limit.costume_limits[i].sell_time;
				}
			}
		}
		else
		{
			return -100000;
		}

		return -10000;
	}

	/// <summary>
	/// These button handlers only set the flags that Update reads each frame.
	/// </summary>
	public void OnLeftMoveDown()
	{
		_isMouseLeftDown = true;
	}

	public void OnLeftMoveUp()
	{
		_isMouseLeftDown = false;
	}

	public void OnRightMoveDown()
	{
		_isMouseRightDown = true;
	}

	public void OnRigthMoveUp()
	{
		_isMouseRightDown = false;
	}
}
