/*
 * Lists every hero that has at least one costume. On first activation, Start builds the hero list
 * from the costume table and spawns one slot per hero under objListRoot. Show requests the hero
 * inventory, and CheckHero marks slots for heroes the player does not own. Slots are looked up by
 * position among objListRoot's children, so slot i belongs to _costumeHeroList[i].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CostumeListUI : MonoBehaviour
{
	public static CostumeListUI Instance;
	private const int kMaxSlot = 10;

	public GameObject _uiObj;
	public UILabel label_title_sub;
	public GameObject objListRoot;
	public GameObject objListSlot;
	public UIDraggableCamera draggableCamera;

	List<HeroInfo> _heroList;
	List<HeroTableData> _costumeHeroList = new List<HeroTableData>();

	void Awake()
	{
		Instance = this;
		// The object is hidden at load, so Start first runs when Show activates it, and the slots
		// are built only once.
		gameObject.SetActive(false);
	}

	void Start ()
	{
		_uiObj.SetActive(true);
		SetCostumeHeroList();
		CreateListPrefab();
	}

	public void Show()
	{
		gameObject.SetActive(true);
		HeroInven.Instance.Send_C2S_Hero_Inven();
		if (label_title_sub != null)
		{
			label_title_sub.text = InGameMessageTable.GetPropertyFromLanguage("static_label_custume_title_sub");	
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnCloseButtonClick()
	{
		gameObject.SetActive(false);
		// Closing also hides the costume screen and returns the top bar to the lobby state.
		CostumeUI.Instance.Hide();
		TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kMainLobbyUI);
	}

	void SetCostumeHeroList()
	{
		_costumeHeroList.Clear();
		HeroTableData heroData;
		
		for (int i = 0; i < Table<CostumeTableData>.DataList.Length; ++i)
		{
			heroData = Table<HeroTableData>.GetProperty(Table<CostumeTableData>.DataList[i].BaseHeroID);

			// Each hero is added once: two costumes with the same BaseHeroID give a single slot.
			// Rows whose base hero is missing are skipped.
			if (heroData != null && !_costumeHeroList.Contains(heroData))
			{
				_costumeHeroList.Add(heroData);
			}
		}
	}
	
	void CreateListPrefab()
	{
		GameObject cellChild;
		for (int i = 0; i < _costumeHeroList.Count; ++i)
		{
			// Each new child is appended under objListRoot, so looking the children up by index i
			// afterwards finds this slot.
			cellChild = NGUITools.AddChild(objListRoot, objListSlot);
			if (cellChild)
			{
				// The component is taken from the new child, so
				// the camera is set on the spawned slot itself.
				CostumeListSlotUI component = cellChild.GetComponent<CostumeListSlotUI>();
				
				if (component)
				{
					component.SetDragCamera(draggableCamera);
				}
			}
			//Setting Slot Item Infomation
			objListRoot.GetComponentsInChildren<CostumeListSlotUI>()[i].SetSlot(_costumeHeroList[i]);
		}
	}

	public void CheckHero()
	{
		ICollection<HeroInfo> values = HeroInven.Instance.InfoLists.Values;
		_heroList = values.ToList();
		// Every slot is first marked unknown, then the mark is cleared for each owned hero whose
		// table id matches.
		for (int i = 0; i < _costumeHeroList.Count; ++i)
		{
			objListRoot.GetComponentsInChildren<CostumeListSlotUI>()[i]._heroUnknown.gameObject.SetActive(true);
		}
		foreach (HeroInfo hero in _heroList)
		{
			for (int i = 0; i< _costumeHeroList.Count;++i)
			{
				if (hero.hero_table_id == _costumeHeroList[i].ID)
				{
					objListRoot.GetComponentsInChildren<CostumeListSlotUI>()[i]._heroUnknown.gameObject.SetActive(false);
				}
			}
		}
	}
}
