using UnityEngine;

/// <summary>
/// Hero card of the hero screens' lists and slots (share list, enhance, mix, team, guild dispatch
/// and support): draws one hero and shows its card state.
/// </summary>
public class HeroUISlotHero : MonoBehaviour
{
	/// <summary>
	/// Number given to the next list card set up; the list resets it before it fills its cards.
	/// </summary>
	private static int _cardObjNum = 0;

	public GameObject _background;
	public GameObject _objHero;
	public UISprite _imgPortrait;
	public UILabel _lblLevel;
	public UILabel _lblEnchant;
	public UISprite[] _sprGrade;

	public GameObject _objSelect;
	public GameObject _objActive;
	public GameObject _objDispatch;

	public UIDragCamera[] _dragCameras;

	public HeroInfo _heroData;

	private HeroUIConst.StateTypeCard _state = HeroUIConst.StateTypeCard.kNormal;

	/// <summary>
	/// Uid of the hero on the card; 0 while the card is empty.
	/// </summary>
	public int slotUID
	{
		get { return _heroData == null ? 0 : _heroData.uid; }
	}

	public static void ResetCardObjNum()
	{
		_cardObjNum = 0;
	}

	/// <summary>
	/// Draws the hero; the card state stays as it was.
	/// </summary>
	public void Setup(HeroInfo hero)
	{
		_heroData = hero;

		if (_objHero != null)
		{
			_objHero.SetActive(hero != null && hero.tableData != null);
		}

		if (hero != null && hero.tableData != null)
		{
			if (_imgPortrait != null)
			{
				_imgPortrait.spriteName = hero.tableData.IconID;
			}
			if (_lblLevel != null)
			{
				_lblLevel.text = string.Format("LV {0}", hero.level);
			}
			if (_lblEnchant != null)
			{
				_lblEnchant.text = 0 < hero.enchant ? string.Format("+{0}", hero.enchant) : string.Empty;
			}
			if (_sprGrade != null)
			{
				for (int i = 0; i < _sprGrade.Length; i++)
				{
					_sprGrade[i].gameObject.SetActive(i < hero.tableData.Grade);
				}
			}
		}
	}

	/// <summary>
	/// A card of the shared hero list: numbered in list order, scrolled by the list camera and shown
	/// in the normal state.
	/// </summary>
	public void Setup(HeroUIShareList list, HeroInfo hero, UIDraggableCamera scrollCamera)
	{
		gameObject.name = string.Format("{0}HeroUISlotHero", (_cardObjNum++).ToString("00"));
		Setup(HeroUIConst.StateTypeCard.kNormal, hero, scrollCamera);
	}

	/// <summary>
	/// A card scrolled by scrollCamera, drawn with the hero (empty for null) in the given state.
	/// </summary>
	public void Setup(HeroUIConst.StateTypeCard state, HeroInfo hero, UIDraggableCamera scrollCamera)
	{
		if (_dragCameras != null)
		{
			for (int i = 0; i < _dragCameras.Length; i++)
			{
				if (_dragCameras[i] != null)
				{
					_dragCameras[i].draggableCamera = scrollCamera;
				}
			}
		}

		Setup(hero);
		ChangeState(state);
	}

	public void ChangeState(HeroUIConst.StateTypeCard state)
	{
		_state = state;

		bool isEmpty = _state == HeroUIConst.StateTypeCard.kNoTeamCard || _state == HeroUIConst.StateTypeCard.kGuildMakeNone;
		bool isSelect = _state == HeroUIConst.StateTypeCard.kSelect || _state == HeroUIConst.StateTypeCard.kGuildMakeSelect;
		bool isDispatch = _state == HeroUIConst.StateTypeCard.kGuildMakeDispatch || _state == HeroUIConst.StateTypeCard.kGuildSupportDispatch;

		// An empty card drops its hero, so slotUID reads 0.
		if (isEmpty)
		{
			Setup((HeroInfo)null);
		}

		if (_objSelect != null)
		{
			_objSelect.SetActive(isSelect);
		}
		if (_objActive != null)
		{
			_objActive.SetActive(_state == HeroUIConst.StateTypeCard.kActive);
		}
		if (_objDispatch != null)
		{
			_objDispatch.SetActive(isDispatch);
		}
	}
}
