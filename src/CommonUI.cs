/*
 * Drives one shared result overlay: a hero model with grade stars, an item card, tooltips, a gold
 * box, multi-card hero and item draws, ten-card reveals and a before-and-after evolution view.
 * Each Display or ToolTip method fills labels, sprites and cards, may replace the spawned model
 * and effect, and wires close-button callbacks to the calling UI. It then calls SwitchState, which
 * shows the object, turns on one entry of _stages by fixed index, spawns an effect, flags tables
 * for reposition and hides the top info bar. Hide and OnClickCloseButton close every stage,
 * deactivate the object and restore the top info bar. State shared across calls includes the one
 * live _effect, _effectType (set by DisplayDrawCard and consumed by the next model display),
 * _purchaseUI for the buy-again button, and _isTopInfo, which links TurnOffTopInfo to
 * TurnOnTopInfo. A model must be spawned before SwitchState enters kCharacterModel or kDrawCard,
 * because TurnOnEffect reads a bone from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Most methods index fixed positions in serialized arrays, so the scene must supply _stages with
/// at least eleven entries and must give the button and card arrays the slots the methods touch.
/// </summary>
public class CommonUI : MonoBehaviour
{
	/// <summary>
	/// Selects which stage SwitchState opens; kUnknown is ignored and kCloseAll turns every stage
	/// off. The mapping from state to stage index lives in SwitchState, not in the enum values.
	/// </summary>
	public enum LocalState
	{
		kUnknown,
		kCharacterModel,
		kToolTip,
		kDrawCard,
		kDrawItem,
		kToolTipItem,
		kShopGold,
		kDrawHeroArray,
		kDrawItemArray,
		kHeroEvolution,
		kDrawHeroArray10,
		kDrawItemArray10,
		kDrawGoldArray10,
		kCloseAll
	}

	/// <summary>
	/// Names the effect that TurnOnEffect spawns. kUnknown in _effectType means no draw effect is
	/// pending, so a model display falls back to the normal effect.
	/// </summary>
	public enum LocalEnum
	{
		kPurchaseAgain = -1,
		kUnknown,
		kResultNomalEffect,
		kResultDrawEffect,
		kResultItemEffect,
		kResultHeroArrayEffect,
		kResultItemArrayEffect,
		kResultHeroArray10Effect,
		kResultItemArray10Effect,
		kResultGoldArray10Effect
	}

	/// <summary>
	/// Set by the first instance to wake; later instances destroy their own game object in Awake.
	/// The package methods also read stages through it.
	/// </summary>
	public static CommonUI Instance;

	/// <summary>
	/// Last state passed to SwitchState, written after the stage switch; kUnknown calls leave it
	/// untouched.
	/// </summary>
	public CommonUI.LocalState _state;

	/// <summary>
	/// Stage roots indexed by SwitchState: 0 model, 1 tooltip, 2 item, 3 item tooltip, 4 gold box,
	/// 5 hero array, 6 item array, 7 evolution, 8 hero ten-draw, 9 item ten-draw, 10 gold ten-draw.
	/// </summary>
	public GameObject[] _stages;

	public GameObject _lightObj;

	/// <summary>
	/// True only when TurnOffTopInfo hid TopInfoUI itself, so TurnOnTopInfo re-shows only what this
	/// class hid.
	/// </summary>
	private bool _isTopInfo;

	public UILabel _okButtonText;

	public UILabel _backTitleText;

	public UILabel _againButtonText;

	public UILabel _okButtonText2;

	public UILabel _backTitleText2;

	public UILabel _againButtonText2;

	public UILabel _okCenterButtonText2;

	public UILabel _okButtonText3;

	public UILabel _s1HeroMixRetryTitleText;

	public UILabel _s1HeroMixRetryExplainText;

	public UILabel _s1HeroMixRetryBtnOkText;

	public Animation _s1Animation;

	public GameObject _s1Effect;

	/// <summary>
	/// Title table to reposition; stays null until a hero model display copies _modelTitleRoot into
	/// it, so WaitReposition skips it before then.
	/// </summary>
	private UITable _repositionTitleRoot;

	public GameObject _modelPosition;

	public UITable _gradePostion;

	/// <summary>
	/// Star objects for the model stage; the first grade entries are turned on, so for grade 3 that
	/// is indices 0 to 2.
	/// </summary>
	public GameObject[] _gradeObjs;

	public UILabel _modelName;

	public UILabel _modelTitle;

	public UITable _modelTitleRoot;

	/// <summary>
	/// Close buttons of the model stage. The layouts set by the Display methods show index 0 beside
	/// the buy-again button or index 2 alone in the centre. Each button needs at least one onClick
	/// entry because slot 0 is rewritten.
	/// </summary>
	public UIButton[] _closeButtons;

	public UIButton _purchaseAgain;

	public UIButton _heroMixAgain;

	public UILabel _heroMixAgainPrice;

	public GameObject[] _effectPrefabs;

	public GameObject _s1EffectPosition;

	/// <summary>
	/// The one live effect instance; displays destroy it before spawning another, and TurnOnEffect
	/// overwrites it.
	/// </summary>
	private GameObject _effect;

	/// <summary>
	/// Pending effect for the next model display. DisplayDrawCard sets it; DisplayCharacterModel or
	/// DisplayHeroShopUI reads it to choose kDrawCard over kCharacterModel, then resets it to
	/// kUnknown.
	/// </summary>
	private CommonUI.LocalEnum _effectType;

	/// <summary>
	/// Hero model spawned under _modelPosition. It is replaced only when a new prefab loads, and
	/// TurnOnEffect searches it for its Bip001 bone.
	/// </summary>
	private GameObject _modelObject;

	public GameObject _soundPrefabs;

	/// <summary>
	/// UI whose product can be bought again; OnClickPurchaseAgainButton casts it to ShopUI, so only
	/// a ShopUI should be stored here.
	/// </summary>
	private MonoBehaviour _purchaseUI;

	public UISprite _s1PurchaseItemImage;

	public UILabel _s1PurchaseItemCount;

	private bool _s1MemoTopinfo;

	public UISprite _stage1_constellation_icon;

	public GameObject _heroCardHighLvParticle;

	public UISprite _attriButeSprite_1;

	public UISprite _toolTipBackSprite;

	public GameObject _toolTipScaleObj;

	public UILabel[] _toolTipLabels;

	/// <summary>
	/// Camera cached by ToolTip and looked up again only when a different camera name is passed.
	/// </summary>
	private Camera _mainCamera;

	public UISprite _itemImage;

	public UILabel _itemName;

	public UILabel _label_Item_Grade;

	public UILabel _label_Item_Main_Option;

	public UITable _gradePostion2;

	public GameObject[] _gradeObjs2;

	public GameObject _effectPosition;

	public UIButton _closeButtonItem;

	public UIButton _closeButtonItemCenter;

	public UIButton _purchaseAgainItem;

	public UISprite _s3PurchaseItemImage;

	public UILabel _s3PurchaseItemCount;

	public UILabel _materialItemCount;

	public GameObject _itemCardHighLvParticle;

	/// <summary>
	/// Character component added to the current model; TurnOnEffect plays animations through it.
	/// </summary>
	private UICharacter uiChr;

	public ManageItemCard get_item_card;

	public UILabel _goldItemName;

	public UILabel _txt_closeBtn;

	public UIButton _boxCloseButton;

	public HeroUIEquipListPopup _s4ItemInfoPopup;

	public UIButton _heroArrayCloseButton;

	public HeroCard[] _heroCards;

	public UILabel _heroArrayLabelTitle;

	public UISprite _s6PurchaseItemImage;

	public UILabel _s6PurchaseItemCount;

	public GameObject _s6EffectPosition;

	public UIButton _itemArrayCloseButton;

	public UILabel _itemArrayLabelTitle;

	public UISprite _s7PurchaseItemImage;

	public UILabel _s7PurchaseItemCount;

	public GameObject _s7EffectPosition;

	public DrawItemCard[] _itemCards;

	public GameObject[] _itemCardHighLvParticles;

	public UIButton _s8CloseButton;

	public UILabel _s8ModelTitle;

	public UILabel _s8ModelName;

	public UITable _s8RepositionTitleRoot;

	public UISprite[] _s8GradeSprites;

	public UITable _s8GradeRepositionRoot;

	private GameObject _s8BeforeModelObject;

	public GameObject _s8BeforeModelPosition;

	private GameObject _s8AfterModelObject;

	public GameObject _s8AfterModelPosition;

	public GameObject _s8HeroCardHighLvParticle;

	public HeroCard[] _s8HeroCards;

	public UIButton _heroArray10CloseButton;

	public UIButton _heroArray10AgainButton;

	public UIButton _heroArray10AllOpenButton;

	public HeroCard[] _heroArray10Cards;

	public UILabel _heroArray10LabelTitle;

	public UILabel _s9PurchaseOK;

	public UISprite _s9PurchaseItemImage;

	public UILabel _s9PurchaseItemCount;

	public UILabel _s9PurchaseItemtext;

	public GameObject _s9EffectPosition;

	public UILabel _s9PurchaseAllOpentext;

	public UIButton _itemArray10CloseButton;

	public DrawItemCard[] _itemArray10Cards;

	public UILabel _itemArray10LabelTitle;

	public UISprite _s10PurchaseItemImage;

	public UILabel _s10PurchaseItemCount;

	public GameObject _s10EffectPosition;

	public GameObject _s10AgainButton;

	public UIButton _goldArray10CloseButton;

	public DrawItemCard[] _goldItemArray10Cards;

	public HeroCard[] _goldHeroArray10Cards;

	public UILabel _goldArray10LabelTitle;

	public UISprite _s11PurchaseItemImage;

	public UILabel _s11PurchaseItemCount;

	public GameObject _s11EffectPosition;

	public Animation _ani_getHero;

	public Animation _ani_getHerox10;

	public Animation _ani_getItem;

	/// <summary>
	/// Makes Show run Localization once, on the first call, rather than in Start.
	/// </summary>
	private bool _isFirstShow = true;

	/// <summary>
	/// Counts cards revealed in the ten-hero draw; reset by DisplayPackageHero10 and incremented by
	/// hero10CardOpenCounting.
	/// </summary>
	public int _heroArray10_openCount
	{
		get;
		set;
	}

	private void Awake()
	{
		// Unity's bool conversion treats a destroyed instance as absent, so a replacement can
		// claim the slot after the first is destroyed.
		if (CommonUI.Instance)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		CommonUI.Instance = this;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Pulls button and title text from InGameMessageTable. For the first group a label is only
	/// overwritten when it exists and the lookup returned text, so scene defaults survive a missing
	/// key; the last five labels are assigned without those checks.
	/// </summary>
	private void Localization()
	{
		string empty = string.Empty;
		empty = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
		if (this._okButtonText != null && !string.IsNullOrEmpty(empty))
		{
			this._okButtonText.text = empty;
		}
		empty = InGameMessageTable.GetPropertyFromLanguage("CommonUI_BackTitle_Text");
		if (this._backTitleText != null && !string.IsNullOrEmpty(empty))
		{
			this._backTitleText.text = empty;
		}
		empty = InGameMessageTable.GetPropertyFromLanguage("CommonUI_Again_Button");
		if (this._againButtonText != null && !string.IsNullOrEmpty(empty))
		{
			this._againButtonText.text = empty;
		}
		empty = InGameMessageTable.GetPropertyFromLanguage("CommonUI_OK_Button2");
		if (this._okButtonText2 != null && !string.IsNullOrEmpty(empty))
		{
			this._okButtonText2.text = empty;
		}
		// _okButtonText3 takes the same CommonUI_OK_Button2 text as _okButtonText2, because empty
		// still holds that lookup.
		if (this._okButtonText3 != null && !string.IsNullOrEmpty(empty))
		{
			this._okButtonText3.text = empty;
		}
		empty = InGameMessageTable.GetPropertyFromLanguage("CommonUI_BackTitle_Text2");
		if (this._backTitleText2 != null && !string.IsNullOrEmpty(empty))
		{
			this._backTitleText2.text = empty;
		}
		empty = InGameMessageTable.GetPropertyFromLanguage("CommonUI_Again_Button2");
		if (this._againButtonText2 != null && !string.IsNullOrEmpty(empty))
		{
			this._againButtonText2.text = empty;
		}
		empty = InGameMessageTable.GetPropertyFromLanguage("CommonUI_MixAgain_Title");
		if (this._s1HeroMixRetryTitleText != null && !string.IsNullOrEmpty(empty))
		{
			this._s1HeroMixRetryTitleText.text = empty;
		}
		empty = InGameMessageTable.GetPropertyFromLanguage("CommonUI_MixAgain_Explain");
		if (this._s1HeroMixRetryExplainText != null && !string.IsNullOrEmpty(empty))
		{
			this._s1HeroMixRetryExplainText.text = empty;
		}
		empty = InGameMessageTable.GetPropertyFromLanguage("CommonUI_MixAgain_MixAgain");
		if (this._s1HeroMixRetryBtnOkText != null && !string.IsNullOrEmpty(empty))
		{
			this._s1HeroMixRetryBtnOkText.text = empty;
		}
		this._s9PurchaseItemtext.text = InGameMessageTable.GetPropertyFromLanguage("CommonUI_Again_Button");
		this._s9PurchaseOK.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
		this._txt_closeBtn.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
		this._okCenterButtonText2.text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
		this._s9PurchaseAllOpentext.text = InGameMessageTable.GetPropertyFromLanguage("Txt_s9PurchaseAllOpentext");
	}

	/// <summary>
	/// While the item-array stage (index 6) is active, every frame re-lays out each item card's
	/// Grade table so star rows stay packed after stars are toggled. Each card needs a child named
	/// Grade that holds a UITable.
	/// </summary>
	private void Update()
	{
		if (this._stages[6].gameObject.activeSelf)
		{
			for (int i = 0; i < this._itemCards.Length; i++)
			{
				this._itemCards[i].transform.Find("Grade").GetComponent<UITable>().Reposition();
			}
		}
	}

	public void Show()
	{
		// Text is fetched the first time the overlay is shown, not when it wakes.
		if (this._isFirstShow)
		{
			this.Localization();
			this._isFirstShow = false;
		}
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		// Tooltip text is cleared so that ToolTip, which compares new text with the current
		// labels, treats the next tooltip as new rather than as a repeat to close.
		if (this._toolTipLabels.Length == 2)
		{
			if (this._toolTipLabels[0] != null)
			{
				this._toolTipLabels[0].text = string.Empty;
			}
			if (this._toolTipLabels[1] != null)
			{
				this._toolTipLabels[1].text = string.Empty;
			}
		}
		// kCloseAll turns off every stage before the root is deactivated; TurnOnTopInfo then
		// restores the bar hidden on entry.
		this.SwitchState(CommonUI.LocalState.kCloseAll);
		base.gameObject.SetActive(false);
		this.TurnOnTopInfo();
	}

	/// <summary>
	/// Skips at most one animation per click, checking the hero, ten-hero and item animations in
	/// that order; setting normalizedTime to 1 moves the clip's state to its end.
	/// </summary>
	public void OnClickAnimationSkipButton()
	{
		if (this._ani_getHero.isPlaying)
		{
			this._ani_getHero[this._ani_getHero.clip.name].normalizedTime = 1f;
		}
		else if (this._ani_getHerox10.isPlaying)
		{
			this._ani_getHerox10[this._ani_getHerox10.clip.name].normalizedTime = 1f;
		}
		else if (this._ani_getItem.isPlaying)
		{
			this._ani_getItem[this._ani_getItem.clip.name].normalizedTime = 1f;
		}
	}

	public void SwitchState(CommonUI.LocalState state)
	{
		// kUnknown and a missing stage array are ignored before any side effect, so _state keeps
		// its previous value.
		if (state == CommonUI.LocalState.kUnknown || this._stages == null)
		{
			return;
		}
		// The light is switched on for every accepted state, kCloseAll included.
		this.TurnOnLight();
		switch (state)
		{
		case CommonUI.LocalState.kCharacterModel:
			this.Show();
			// The model and item stages share the screen, so each turns the other off before
			// showing; the other cases open their stage without closing the rest.
			if (this._stages[2].activeSelf)
			{
				this._stages[2].SetActive(false);
			}
			this._stages[0].SetActive(true);
			// TurnOnEffect reads a bone from _modelObject, so a model must already exist when this
			// state is entered.
			this.TurnOnEffect(CommonUI.LocalEnum.kResultNomalEffect);
			this.WaitReposition();
			this.TurnOffTopInfo();
			break;
		case CommonUI.LocalState.kToolTip:
			this.Show();
			this._stages[1].SetActive(true);
			break;
		case CommonUI.LocalState.kDrawCard:
			this.Show();
			this._stages[0].SetActive(true);
			this.TurnOnEffect(CommonUI.LocalEnum.kResultDrawEffect);
			this.WaitReposition();
			this.TurnOffTopInfo();
			break;
		case CommonUI.LocalState.kDrawItem:
			this.Show();
			if (this._stages[0].activeSelf)
			{
				this._stages[0].SetActive(false);
			}
			this._materialItemCount.gameObject.SetActive(false);
			this._stages[2].SetActive(true);
			this.TurnOnEffect(CommonUI.LocalEnum.kResultItemEffect);
			this.WaitReposition2();
			this.TurnOffTopInfo();
			break;
		case CommonUI.LocalState.kToolTipItem:
			this.Show();
			this._stages[3].SetActive(true);
			break;
		case CommonUI.LocalState.kShopGold:
			this.Show();
			this._stages[4].SetActive(true);
			this.TurnOffTopInfo();
			break;
		case CommonUI.LocalState.kDrawHeroArray:
			this.Show();
			this._stages[5].SetActive(true);
			this.TurnOnEffect(CommonUI.LocalEnum.kResultHeroArrayEffect);
			this.WaitReposition2();
			this.TurnOffTopInfo();
			break;
		case CommonUI.LocalState.kDrawItemArray:
			this.Show();
			this._stages[6].SetActive(true);
			this.TurnOnEffect(CommonUI.LocalEnum.kResultItemArrayEffect);
			this.WaitReposition2();
			this.TurnOffTopInfo();
			break;
		case CommonUI.LocalState.kDrawHeroArray10:
			this.Show();
			this._stages[8].SetActive(true);
			this.TurnOnEffect(CommonUI.LocalEnum.kResultHeroArray10Effect);
			this.WaitReposition2();
			this.TurnOffTopInfo();
			break;
		case CommonUI.LocalState.kDrawItemArray10:
			this.Show();
			this._stages[9].SetActive(true);
			this.TurnOnEffect(CommonUI.LocalEnum.kResultItemArray10Effect);
			this.WaitReposition2();
			this.TurnOffTopInfo();
			break;
		case CommonUI.LocalState.kDrawGoldArray10:
			this.Show();
			this._stages[10].SetActive(true);
			this.TurnOnEffect(CommonUI.LocalEnum.kResultGoldArray10Effect);
			this.WaitReposition2();
			this.TurnOffTopInfo();
			break;
		case CommonUI.LocalState.kHeroEvolution:
			this.Show();
			this._stages[7].SetActive(true);
			this.TurnOffTopInfo();
			break;
		case CommonUI.LocalState.kCloseAll:
			// Only active stages are touched, so inactive ones get no extra disable call.
			if (this._stages != null && 0 < this._stages.Length)
			{
				for (int i = 0; i < this._stages.Length; i++)
				{
					if (this._stages[i].activeSelf)
					{
						this._stages[i].SetActive(false);
					}
				}
			}
			break;
		}
		// Recorded after the switch, so while it runs _state still holds the previous state.
		this._state = state;
	}

	/// <summary>
	/// Sets NGUI's repositionNow flags, so the title and grade tables lay out on their next update
	/// instead of at once.
	/// </summary>
	private void WaitReposition()
	{
		if (this._repositionTitleRoot != null)
		{
			this._repositionTitleRoot.repositionNow = true;
		}
		this._gradePostion.repositionNow = true;
	}

	/// <summary>
	/// Shows a hero model with a colored name, constellation and attribute icons and grade stars,
	/// with only the centre close button visible. It returns without change unless dataCode and
	/// name are non-empty and grade is at least 1. With uiScale 80, the model is scaled to 0.8 and
	/// its particles to 160.
	/// </summary>
	public void DisplayCharacterModel(string dataCode, string title, string name, int grade, string constellation_icon_name, int attribute = 0, float uiScale = 100f)
	{
		if (!string.IsNullOrEmpty(dataCode) && !string.IsNullOrEmpty(name) && 0 < grade)
		{
			for (int i = 0; i < this._closeButtons.Length; i++)
			{
				this._closeButtons[i].gameObject.SetActive(true);
				// Slot 0 of each button is pointed at this class's close handler; the overload
				// that takes a UI may redirect it afterwards.
				this._closeButtons[i].onClick[0].target = this;
				this._closeButtons[i].onClick[0].methodName = "OnClickCloseButton";
			}
			this._modelTitle.text = title;
			// The color prefix comes from the grade and [-] ends NGUI color markup, so only the
			// name is tinted.
			this._modelName.text = string.Format("{0}{1}[-]", HeroGradeColor.GetHeroGradeColor(grade), name);
			this._repositionTitleRoot = this._modelTitleRoot;
			this._stage1_constellation_icon.spriteName = constellation_icon_name;
			// The attribute id is tried as an equipment entry first, then as an attribute entry.
			// The default icon is used if both lookups miss or the id is zero or negative.
			if (attribute > 0)
			{
				EquipItemTableData property = Table<EquipItemTableData>.GetProperty(attribute);
				if (property != null)
				{
					this._attriButeSprite_1.spriteName = property.Icon_Name;
				}
				else
				{
					AttributeTableData property2 = Table<AttributeTableData>.GetProperty(attribute);
					if (property2 != null)
					{
						this._attriButeSprite_1.spriteName = property2.IconID;
					}
					else
					{
						this._attriButeSprite_1.spriteName = EquipItemTableData.AttrIconDefault;
					}
				}
			}
			else
			{
				this._attriButeSprite_1.spriteName = EquipItemTableData.AttrIconDefault;
			}
			// Turns on the first grade stars; with grade 4 and six objects, indices 0 to 3 show
			// and 4 and 5 hide. A grade above the array length shows them all.
			for (int j = 0; j < this._gradeObjs.Length; j++)
			{
				if (j < grade)
				{
					this._gradeObjs[j].SetActive(true);
				}
				else
				{
					this._gradeObjs[j].SetActive(false);
				}
			}
			// Final layout: no buy-again button and only the centre close button.
			this._purchaseAgain.gameObject.SetActive(false);
			this._closeButtons[0].gameObject.SetActive(false);
			this._closeButtons[1].gameObject.SetActive(false);
			this._closeButtons[2].gameObject.SetActive(true);
			string id = ResourceManager.CharacterPath() + dataCode;
			GameObject gameObject = ResourceManager.Instance.RetrieveObject<GameObject>(id);
			// If the prefab cannot be loaded, the previous model and effect stay in place and are
			// reused.
			if (gameObject != null)
			{
				if (this._modelObject != null)
				{
					// DestroyImmediate removes the old model in this frame, so it is gone before
					// the new child is added under the same anchor.
					UnityEngine.Object.DestroyImmediate(this._modelObject);
				}
				if (this._effect != null)
				{
					UnityEngine.Object.DestroyImmediate(this._effect);
				}
				this._modelObject = NGUITools.AddChild(this._modelPosition.gameObject, gameObject);
				// uiScale is a percentage: 100 keeps the prefab scale, and the particle scale
				// follows as 200 times the same factor.
				this._modelObject.transform.localScale = Vector3.one * (uiScale * 0.01f);
				this.uiChr = this._modelObject.AddComponent<UICharacter>();
				this.uiChr.SetParticleScale(200f * (uiScale * 0.01f));
			}
			if (this._heroCardHighLvParticle != null)
			{
				// The high-level particle is shown for grade 5 and up.
				if (4 < grade)
				{
					this._heroCardHighLvParticle.SetActive(true);
				}
				else
				{
					this._heroCardHighLvParticle.SetActive(false);
				}
			}
			// A pending draw effect selects kDrawCard; the type is reset afterwards so it applies
			// to this one display only.
			if (this._effectType == CommonUI.LocalEnum.kUnknown || this._effectType == CommonUI.LocalEnum.kResultNomalEffect)
			{
				this.SwitchState(CommonUI.LocalState.kCharacterModel);
			}
			else
			{
				this.SwitchState(CommonUI.LocalState.kDrawCard);
			}
			this._effectType = CommonUI.LocalEnum.kUnknown;
			if (this._heroMixAgain != null)
			{
				this._heroMixAgain.gameObject.SetActive(false);
			}
			if (this._s1Effect != null && !this._s1Effect.activeSelf)
			{
				this._s1Effect.SetActive(true);
			}
			// Restores the OK label, which the hero-mix path in the other overload can change to a
			// select label.
			string propertyFromLanguage = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
			if (this._okButtonText3 != null && !string.IsNullOrEmpty(propertyFromLanguage) && !this._okButtonText3.text.Equals(propertyFromLanguage))
			{
				this._okButtonText3.text = propertyFromLanguage;
			}
		}
	}

	/// <summary>
	/// Overload for a calling UI that needs the close callback. It runs the basic display, then
	/// rewires the close buttons and picks a button layout from the caller's game object name:
	/// ShopUI, StateMix(OFF) or any other. It returns without change if any argument is missing or
	/// _closeButtons is null.
	/// </summary>
	public void DisplayCharacterModel(string dataCode, string title, string name, int grade, MonoBehaviour ui, string function, string constellation_icon_name, int atturibute = 0, float uiScale = 100f)
	{
		if (!string.IsNullOrEmpty(dataCode) && !string.IsNullOrEmpty(name) && 0 < grade && ui != null && !string.IsNullOrEmpty(function) && this._closeButtons != null)
		{
			string text = string.Empty;
			this.DisplayCharacterModel(dataCode, title, name, grade, constellation_icon_name, atturibute, uiScale);
			for (int i = 0; i < this._closeButtons.Length; i++)
			{
				this._closeButtons[i].gameObject.SetActive(true);
				bool flag = true;
				// If any delegate on the button already calls function, slot 0 keeps the close
				// handler set above; otherwise slot 0 is redirected to ui.function, replacing that
				// handler.
				for (int j = 0; j < this._closeButtons[i].onClick.Count; j++)
				{
					if (this._closeButtons[i].onClick[j].methodName.Equals(function))
					{
						flag = false;
					}
				}
				if (flag)
				{
					this._closeButtons[i].onClick[0].target = ui;
					this._closeButtons[i].onClick[0].methodName = function;
				}
			}
			if (this._heroMixAgain != null && this._heroMixAgain.gameObject.activeSelf)
			{
				this._heroMixAgain.gameObject.SetActive(false);
			}
			if (this._s1Effect != null && !this._s1Effect.activeSelf)
			{
				this._s1Effect.SetActive(true);
			}
			if (this._heroMixAgainPrice != null)
			{
				// The mix-again price comes from the HeroMixAgainCount global entry and is written
				// only when positive; otherwise the label is left as it was.
				GlobalTableData property = Table<GlobalTableData>.GetProperty("HeroMixAgainCount");
				if (property != null)
				{
					int note = property.Note;
					if (0 < note)
					{
						this._heroMixAgainPrice.text = note.ToString();
					}
				}
			}
			text = InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok");
			if (this._okButtonText3 != null && !string.IsNullOrEmpty(text) && !this._okButtonText3.text.Equals(text))
			{
				this._okButtonText3.text = text;
			}
			if (this._purchaseAgain != null && this._closeButtons[0] != null)
			{
				// A component's Unity name is its game object's name, so these branches key on the
				// caller's object name.
				if (ui.name == "ShopUI")
				{
					StoreBaseTableData activeProduct = ((ShopUI)ui).GetActiveProduct();
					// A product with free draws left shows only the centre close button; a paid
					// product shows the side close button with buy-again.
					if (activeProduct.Free_Count > 0)
					{
						this._closeButtons[0].gameObject.SetActive(false);
						this._closeButtons[1].gameObject.SetActive(false);
						this._closeButtons[2].gameObject.SetActive(true);
						this._purchaseAgain.gameObject.SetActive(false);
					}
					else
					{
						this._closeButtons[0].gameObject.SetActive(true);
						this._closeButtons[1].gameObject.SetActive(false);
						this._closeButtons[2].gameObject.SetActive(false);
						this._purchaseAgain.gameObject.SetActive(true);
					}
					if (activeProduct != null && this._s1PurchaseItemCount != null && this._s1PurchaseItemImage != null)
					{
						this._s1PurchaseItemImage.spriteName = Table<ItemTableData>.GetProperty(activeProduct.Sell_Item_ID).IconID;
						// Price label: if an event entry matches the active product, its
						// continue_sale_count is shown. Otherwise each non-matching pass writes
						// the discount gem price with N0 group separators, for example 1500 as
						// 1,500 under an English culture. A match later in the list overwrites
						// those earlier writes.
						if (ShopUI.Instance._prShopUI.normal_event.Length > 0)
						{
							for (int k = 0; k < ShopUI.Instance._prShopUI.normal_event.Length; k++)
							{
								if (ShopUI.Instance.GetActiveProduct().ID == ShopUI.Instance._prShopUI.normal_event[k].id)
								{
									this._s1PurchaseItemCount.text = ShopUI.Instance._prShopUI.normal_event[k].continue_sale_count.ToString();
									break;
								}
								this._s1PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
							}
						}
						else
						{
							this._s1PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
						}
					}
					// Kept from the first call. This overload does not replace an existing
					// purchase UI, unlike the item and package methods, which always assign it.
					if (this._purchaseUI == null)
					{
						this._purchaseUI = ui;
					}
				}
				else if (ui.name.Equals("StateMix(OFF)"))
				{
					this._purchaseAgain.gameObject.SetActive(false);
					this._closeButtons[0].gameObject.SetActive(false);
					this._closeButtons[1].gameObject.SetActive(false);
					this._closeButtons[2].gameObject.SetActive(true);
					// For a grade 6 result while the mix screen exists, a caller other than the
					// mix-select handler gets a mix-again button wired to HeroUIMix, while the
					// select handler relabels OK instead.
					if (grade == 6 && HeroUIMix.Instance != null && this._heroMixAgain != null)
					{
						if (!function.Equals("OnClickMixAgainSelect"))
						{
							this._heroMixAgain.gameObject.SetActive(true);
							if (0 < this._heroMixAgain.onClick.Count)
							{
								this._heroMixAgain.onClick[0].Set(HeroUIMix.Instance, "OnClickMixAgain");
							}
							// In the shop-back mix state the glow effect is hidden while the
							// mix-again button shows.
							if (HeroUIStateMix.Instance != null && HeroUIStateMix.Instance.MixSelectState == HeroUIStateMix.MixSelectType.kShopBack && this._s1Effect != null && this._s1Effect.activeSelf)
							{
								this._s1Effect.SetActive(false);
							}
						}
						else
						{
							text = InGameMessageTable.GetPropertyFromLanguage("TownLobby_HeroMix_SelectBtnOk");
							if (this._okButtonText3 != null && !string.IsNullOrEmpty(text))
							{
								this._okButtonText3.text = text;
							}
						}
					}
				}
				else
				{
					this._purchaseAgain.gameObject.SetActive(false);
					this._closeButtons[0].gameObject.SetActive(false);
					this._closeButtons[1].gameObject.SetActive(false);
					this._closeButtons[2].gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Jumps the appear_getHero state to its end, so _s1Animation must contain a clip by that name.
	/// </summary>
	public void DisplayCharacterModelStopAni()
	{
		if (this._s1Animation != null)
		{
			this._s1Animation["appear_getHero"].normalizedTime = 1f;
		}
	}

	/// <summary>
	/// Records effectType before delegating, so the model display runs the draw effect. If the
	/// inner guards reject the call, the pending type stays set and applies to the next model
	/// display.
	/// </summary>
	public void DisplayDrawCard(string dataCode, string title, string name, int grade, string constellation_icon_name, MonoBehaviour ui, string function, CommonUI.LocalEnum effectType, int attribute = 0)
	{
		if (!string.IsNullOrEmpty(dataCode) && !string.IsNullOrEmpty(name) && 0 < grade && ui != null && !string.IsNullOrEmpty(function) && effectType != CommonUI.LocalEnum.kUnknown)
		{
			this._effectType = effectType;
			this.DisplayCharacterModel(dataCode, title, name, grade, ui, function, constellation_icon_name, attribute, 100f);
		}
	}

	/// <summary>
	/// Closes the overlay, then destroys the effect at once.
	/// </summary>
	public void OnClickCloseButton()
	{
		this.Hide();
		if (this._effect != null)
		{
			UnityEngine.Object.DestroyImmediate(this._effect);
		}
		// Re-shows TopInfoUI when a ShardUI instance exists and the bar is hidden, apart from the
		// _isTopInfo flag that Hide uses.
		if (ShardUI.Instance != null && !TopInfoUI.Instance.gameObject.activeSelf)
		{
			TopInfoUI.Instance.Show();
		}
		// Shop info is reopened after a close only when the shop exists and is showing.
		if (ShopUI.Instance != null && ShopUI.Instance.gameObject.activeSelf)
		{
			ShopUI.Instance.Send_Shop_Info(ShopUI.Instance._isGachaState, ShopUI.LocalState.kUnknown);
		}
	}

	/// <summary>
	/// Does nothing until a Display method has stored a purchase UI.
	/// </summary>
	public void OnClickPurchaseAgainButton()
	{
		if (this._purchaseUI != null)
		{
			((ShopUI)this._purchaseUI).OnClickProduct(-1, false);
		}
	}

	/// <summary>
	/// Shows or toggles off a text tooltip at a screen position. It shows when exactly two labels
	/// exist and either the title and explain both differ from the current text or the overlay is
	/// hidden. Any other call, such as repeating the same text while visible, closes the overlay
	/// instead.
	/// </summary>
	public void ToolTip(string title, string explain, string cameraName, Vector3 position)
	{
		if (0 < this._toolTipLabels.Length && this._toolTipLabels.Length == 2 && this._toolTipLabels[0] != null && this._toolTipLabels[1] != null && ((!this._toolTipLabels[0].text.Equals(title) && !this._toolTipLabels[1].text.Equals(explain)) || !base.gameObject.activeSelf))
		{
			// The camera is matched by name among the enabled cameras; with no match, nothing is
			// shown.
			if (this._mainCamera == null || this._mainCamera.name != cameraName)
			{
				this._mainCamera = Array.Find<Camera>(Camera.allCameras, (Camera cam) => cam.name == cameraName);
			}
			if (this._stages[1] != null && this._mainCamera != null)
			{
				this.SwitchState(CommonUI.LocalState.kToolTip);
				// An empty title or explain opens the stage but leaves the text and position
				// unchanged.
				if (!string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(explain) && this._toolTipLabels != null)
				{
					this._toolTipLabels[0].text = title;
					this._toolTipLabels[1].text = explain;
					int num = 1;
					// The stage is first placed at the camera to record a baseline local position,
					// then moved to the screen point converted to world space, where position.z is
					// the distance from the camera. The local x difference is the tooltip's offset
					// from that baseline.
					this._stages[num].transform.position = this._mainCamera.transform.position;
					Vector3 localPosition = this._stages[num].transform.localPosition;
					this._stages[num].transform.position = this._mainCamera.ScreenToWorldPoint(position);
					if (this._toolTipBackSprite != null && this._toolTipScaleObj != null)
					{
						// Right-edge check: half the back sprite width times the scale object's x
						// scale, plus the local x offset, each truncated to int. For example,
						// width 400 at scale 1 gives 200 and an offset of 500 gives 700, which
						// exceeds 640 by 60, so the stage moves 60 left. Only the right side is
						// clamped.
						int num2 = (int)(this._toolTipBackSprite.localSize.x / 2f * this._toolTipScaleObj.transform.localScale.x) + (int)(this._stages[num].transform.localPosition.x - localPosition.x);
						if (640 < num2)
						{
							num2 -= 640;
							this._stages[num].transform.localPosition = new Vector3(this._stages[num].transform.localPosition.x - (float)num2, this._stages[num].transform.localPosition.y, this._stages[num].transform.localPosition.z);
						}
					}
				}
			}
		}
		else
		{
			this.OnClickToolTip();
		}
	}

	public void OnClickToolTip()
	{
		this.Hide();
	}

	/// <summary>
	/// Spawns the effect for a state. Model effects are placed at the Bip001 bone's x and y with z
	/// 0, or at (0, 0.2, 0) without that bone. Every effect except the normal one uses prefab 1,
	/// with the sound prefab, when set, attached as a child.
	/// </summary>
	private void TurnOnEffect(CommonUI.LocalEnum effectType)
	{
		if (effectType == CommonUI.LocalEnum.kResultNomalEffect || effectType == CommonUI.LocalEnum.kResultDrawEffect)
		{
			GameObject gameObject = SystemUtil.FindChild(this._modelObject.transform, "Bip001");
			Vector3 vector;
			if (gameObject != null)
			{
				vector = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0f);
			}
			else
			{
				vector = new Vector3(0f, 0.2f, 0f);
			}
			if (effectType == CommonUI.LocalEnum.kResultNomalEffect)
			{
				if (this._s1EffectPosition != null)
				{
					// The normal model effect is skipped while the shop is open, leaving _effect
					// null so the anchor is not moved.
					if (ShopUI.Instance == null || !ShopUI.Instance.gameObject.activeSelf)
					{
						this._effect = NGUITools.AddChild(this._s1EffectPosition, this._effectPrefabs[0]);
					}
					else
					{
						this._effect = null;
					}
					if (this._soundPrefabs != null)
					{
						NGUITools.AddChild(this._effect, this._soundPrefabs);
					}
					// Plays stand1, falling back to touch when PlayAnimation returns false.
					if (this.uiChr != null && !this.uiChr.PlayAnimation("stand1"))
					{
						this.uiChr.PlayAnimation("touch");
					}
				}
			}
			else if (effectType == CommonUI.LocalEnum.kResultDrawEffect)
			{
				if (this._s1EffectPosition != null)
				{
					this._effect = NGUITools.AddChild(this._s1EffectPosition, this._effectPrefabs[1]);
					if (this._soundPrefabs != null)
					{
						NGUITools.AddChild(this._effect, this._soundPrefabs);
					}
					this.uiChr.PlayAnimation("stand1");
				}
			}
			// The anchor is moved only when an effect was created.
			if (this._effect != null)
			{
				this._s1EffectPosition.transform.position = vector;
			}
		}
		else if (effectType == CommonUI.LocalEnum.kResultItemEffect)
		{
			this._effect = NGUITools.AddChild(this._effectPosition, this._effectPrefabs[1]);
			if (this._soundPrefabs != null)
			{
				NGUITools.AddChild(this._effect, this._soundPrefabs);
			}
		}
		else if (effectType == CommonUI.LocalEnum.kResultHeroArrayEffect)
		{
			this._effect = NGUITools.AddChild(this._s6EffectPosition, this._effectPrefabs[1]);
			if (this._soundPrefabs != null)
			{
				NGUITools.AddChild(this._effect, this._soundPrefabs);
			}
		}
		else if (effectType == CommonUI.LocalEnum.kResultItemArrayEffect)
		{
			this._effect = NGUITools.AddChild(this._s7EffectPosition, this._effectPrefabs[1]);
			if (this._soundPrefabs != null)
			{
				NGUITools.AddChild(this._effect, this._soundPrefabs);
			}
		}
		else if (effectType == CommonUI.LocalEnum.kResultHeroArray10Effect)
		{
			this._effect = NGUITools.AddChild(this._s9EffectPosition, this._effectPrefabs[1]);
			if (this._soundPrefabs != null)
			{
				NGUITools.AddChild(this._effect, this._soundPrefabs);
			}
		}
		else if (effectType == CommonUI.LocalEnum.kResultItemArray10Effect)
		{
			this._effect = NGUITools.AddChild(this._s10EffectPosition, this._effectPrefabs[1]);
			if (this._soundPrefabs != null)
			{
				NGUITools.AddChild(this._effect, this._soundPrefabs);
			}
		}
		else if (effectType == CommonUI.LocalEnum.kResultGoldArray10Effect)
		{
			this._effect = NGUITools.AddChild(this._s11EffectPosition, this._effectPrefabs[1]);
			if (this._soundPrefabs != null)
			{
				NGUITools.AddChild(this._effect, this._soundPrefabs);
			}
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, unlike the DestroyImmediate calls elsewhere.
	/// Afterwards the field compares equal to null under Unity equality, so later checks skip it.
	/// </summary>
	public void TurnOffEffect()
	{
		if (this._effect != null)
		{
			UnityEngine.Object.Destroy(this._effect);
		}
	}

	/// <summary>
	/// Shows an equipment card by table id, with a colored name and an optional prefix line, then
	/// opens the item stage. When get_item_card is assigned, the card renders itself, and the grade
	/// letter, stars, particle and icon below are skipped.
	/// </summary>
	public void DisplayItem(int dataCode, int prefixId)
	{
		if (this._effect != null)
		{
			UnityEngine.Object.DestroyImmediate(this._effect);
		}
		EquipItemTableData property = Table<EquipItemTableData>.GetProperty(dataCode);
		this._itemName.text = string.Format("{0}{1}[-]", HeroGradeColor.GetHeroGradeColor(property.Star), property.Name);
		// With prefixId above zero but no matching prefix entry, the label keeps its previous
		// visibility and text.
		if (prefixId > 0)
		{
			EquipItemPrefixTableData property2 = Table<EquipItemPrefixTableData>.GetProperty(prefixId);
			if (this._label_Item_Main_Option != null && property2 != null)
			{
				this._label_Item_Main_Option.gameObject.SetActive(true);
				this._label_Item_Main_Option.text = property2.Prefix_Text;
			}
		}
		else if (this._label_Item_Main_Option != null)
		{
			this._label_Item_Main_Option.gameObject.SetActive(false);
		}
		if (this.get_item_card != null)
		{
			this.get_item_card.UpdateCardFromTid(dataCode);
			this.get_item_card.SetItemRarity(property.Rare);
			this.SwitchState(CommonUI.LocalState.kDrawItem);
			return;
		}
		string text = string.Empty;
		if (this._label_Item_Grade != null)
		{
			// Rarity letters: Normal C, Magic B, Rare A, Hero S, Legendary SS; any other rarity
			// leaves an empty label.
			switch (property.Rare)
			{
			case EquipEnum.Rarity.kNormal:
				text = "C";
				break;
			case EquipEnum.Rarity.kMagic:
				text = "B";
				break;
			case EquipEnum.Rarity.kRare:
				text = "A";
				break;
			case EquipEnum.Rarity.kHero:
				text = "S";
				break;
			case EquipEnum.Rarity.kLegendary:
				text = "SS";
				break;
			}
			this._label_Item_Grade.text = text;
		}
		// A star count of zero or less hides every star; otherwise the first Star objects show, so
		// Star 5 shows five stars and also the particle below.
		if (0 < property.Star)
		{
			for (int i = 0; i < this._gradeObjs2.Length; i++)
			{
				if (i < property.Star)
				{
					this._gradeObjs2[i].SetActive(true);
				}
				else
				{
					this._gradeObjs2[i].SetActive(false);
				}
			}
		}
		else
		{
			for (int j = 0; j < this._gradeObjs2.Length; j++)
			{
				this._gradeObjs2[j].SetActive(false);
			}
		}
		if (this._itemCardHighLvParticle != null)
		{
			// Shown for five stars and up.
			if (4 < property.Star)
			{
				this._itemCardHighLvParticle.SetActive(true);
			}
			else
			{
				this._itemCardHighLvParticle.SetActive(false);
			}
		}
		this._itemImage.spriteName = property.Icon_Name;
		this.SwitchState(CommonUI.LocalState.kDrawItem);
	}

	/// <summary>
	/// Item display with close and buy-again wiring chosen by the caller's object name: ShopUI,
	/// MailUI or BossRaidStoreUI. Both close lists are cleared first, so for any other name neither
	/// button has a callback and the button visibility is left as it was.
	/// </summary>
	public void DisplayItem(int dataCode, int prefixId, MonoBehaviour ui, string function)
	{
		this.DisplayItem(dataCode, prefixId);
		if (this._purchaseAgainItem != null && this._closeButtonItem != null)
		{
			this._closeButtonItemCenter.onClick.Clear();
			this._closeButtonItem.onClick.Clear();
			if (ui != null && ui.name == "ShopUI")
			{
				StoreBaseTableData activeProduct = ((ShopUI)ui).GetActiveProduct();
				// With free draws left, only the centre close button shows; otherwise buy-again
				// shows with the side close button.
				if (activeProduct.Free_Count > 0)
				{
					this._purchaseAgainItem.gameObject.SetActive(false);
					this._closeButtonItem.gameObject.SetActive(false);
					this._closeButtonItemCenter.gameObject.SetActive(true);
				}
				else
				{
					this._purchaseAgainItem.gameObject.SetActive(true);
					this._closeButtonItem.gameObject.SetActive(true);
					this._closeButtonItemCenter.gameObject.SetActive(false);
				}
				this._purchaseUI = ui;
				if (activeProduct != null && this._s3PurchaseItemCount != null && this._s3PurchaseItemImage != null)
				{
					this._s3PurchaseItemImage.spriteName = Table<ItemTableData>.GetProperty(activeProduct.Sell_Item_ID).IconID;
					if (ShopUI.Instance._prShopUI.normal_event.Length > 0)
					{
						for (int i = 0; i < ShopUI.Instance._prShopUI.normal_event.Length; i++)
						{
							if (ShopUI.Instance.GetActiveProduct().ID == ShopUI.Instance._prShopUI.normal_event[i].id)
							{
								this._s3PurchaseItemCount.text = ShopUI.Instance._prShopUI.normal_event[i].continue_sale_count.ToString();
								break;
							}
							this._s3PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
						}
					}
					else
					{
						this._s3PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
					}
				}
				// The caller's handler goes on whichever close button is visible, skipping a
				// duplicate with the same target and method.
				EventDelegate item = new EventDelegate(ui, function);
				if (this._closeButtonItem.gameObject.activeSelf)
				{
					if (this._closeButtonItem.onClick == null)
					{
						this._closeButtonItem.onClick.Add(item);
					}
					else if (!this._closeButtonItem.onClick.Exists((EventDelegate val) => val.target.Equals(ui) && val.methodName.Equals(item.methodName)))
					{
						this._closeButtonItem.onClick.Add(item);
					}
				}
				else if (this._closeButtonItemCenter.gameObject.activeSelf)
				{
					if (this._closeButtonItemCenter.onClick == null)
					{
						this._closeButtonItemCenter.onClick.Add(item);
					}
					else if (!this._closeButtonItemCenter.onClick.Exists((EventDelegate val) => val.target.Equals(ui) && val.methodName.Equals(item.methodName)))
					{
						this._closeButtonItemCenter.onClick.Add(item);
					}
				}
			}
			else if (ui != null && ui.name == "MailUI")
			{
				// Mail results close the overlay through this class's own handler.
				EventDelegate item2 = new EventDelegate(this, "OnClickCloseButton");
				this._closeButtonItemCenter.onClick.Add(item2);
				if (this._purchaseAgainItem != null)
				{
					this._purchaseAgainItem.gameObject.SetActive(false);
				}
				if (this._closeButtonItem != null)
				{
					this._closeButtonItem.gameObject.SetActive(false);
				}
				if (this._closeButtonItemCenter != null)
				{
					this._closeButtonItemCenter.gameObject.SetActive(true);
				}
			}
			else if (ui != null && ui.name == "BossRaidStoreUI")
			{
				EventDelegate item3 = new EventDelegate(ui, function);
				this._closeButtonItemCenter.onClick.Add(item3);
				if (this._purchaseAgainItem != null)
				{
					this._purchaseAgainItem.gameObject.SetActive(false);
				}
				if (this._closeButtonItem != null)
				{
					this._closeButtonItem.gameObject.SetActive(false);
				}
				if (this._closeButtonItemCenter != null)
				{
					this._closeButtonItemCenter.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Shows a box result on the item stage, using dataCode directly as the sprite name. All grade
	/// stars are hidden whatever the grade; grade only colors the name and turns on the particle
	/// from 5 up. The centre close list is cleared and given only ui.function.
	/// </summary>
	public void DisPlayForSerineBox(string dataCode, string name, int grade, MonoBehaviour ui, string function)
	{
		if (!string.IsNullOrEmpty(dataCode) && !string.IsNullOrEmpty(name))
		{
			this._closeButtonItemCenter.onClick.Clear();
			if (this._effect != null)
			{
				UnityEngine.Object.DestroyImmediate(this._effect);
			}
			this._itemName.text = string.Format("{0}{1}[-]", HeroGradeColor.GetHeroGradeColor(grade), name);
			for (int i = 0; i < this._gradeObjs2.Length; i++)
			{
				this._gradeObjs2[i].SetActive(false);
			}
			if (this._itemCardHighLvParticle != null)
			{
				if (4 < grade)
				{
					this._itemCardHighLvParticle.SetActive(true);
				}
				else
				{
					this._itemCardHighLvParticle.SetActive(false);
				}
			}
			this._itemImage.spriteName = dataCode;
			this._purchaseAgainItem.gameObject.SetActive(false);
			this._closeButtonItem.gameObject.SetActive(false);
			this._closeButtonItemCenter.gameObject.SetActive(true);
			EventDelegate item = new EventDelegate(ui, function);
			this._closeButtonItemCenter.onClick.Add(item);
			this.SwitchState(CommonUI.LocalState.kDrawItem);
		}
	}

	/// <summary>
	/// Flags the item stage's grade table for layout on its next update; used by the item and array
	/// states.
	/// </summary>
	private void WaitReposition2()
	{
		this._gradePostion2.repositionNow = true;
	}

	/// <summary>
	/// Opens the gold box stage with a title. The box close button's list is not cleared here, so
	/// each distinct ui and function pair registered stays on it, while repeats of the same pair
	/// are skipped.
	/// </summary>
	public void DisplayBox(MonoBehaviour ui, string title, string function)
	{
		if (ui != null)
		{
			if (this._effect != null)
			{
				UnityEngine.Object.DestroyImmediate(this._effect);
			}
			this.SwitchState(CommonUI.LocalState.kShopGold);
			if (this._goldItemName != null)
			{
				this._goldItemName.text = title;
			}
			// The item close and buy-again buttons are set to the centre-close layout as well.
			this._purchaseAgainItem.gameObject.SetActive(false);
			this._closeButtonItem.gameObject.SetActive(false);
			this._closeButtonItemCenter.gameObject.SetActive(true);
			EventDelegate item = new EventDelegate(ui, function);
			if (!this._boxCloseButton.onClick.Exists((EventDelegate val) => val.target == ui && val.methodName == function))
			{
				this._boxCloseButton.onClick.Add(item);
			}
		}
	}

	/// <summary>
	/// Previews a hero model with no close or buy-again buttons, at prefab scale with a particle
	/// scale of 200, and without attribute or constellation icons. It has the same guards and
	/// _effectType handling as DisplayCharacterModel.
	/// </summary>
	public void DisplayHeroShopUI(string dataCode, string title, string name, int grade)
	{
		if (!string.IsNullOrEmpty(dataCode) && !string.IsNullOrEmpty(name) && 0 < grade)
		{
			for (int i = 0; i < this._closeButtons.Length; i++)
			{
				this._closeButtons[i].gameObject.SetActive(false);
			}
			this._purchaseAgain.gameObject.SetActive(false);
			this._modelTitle.text = title;
			this._modelName.text = string.Format("{0}{1}[-]", HeroGradeColor.GetHeroGradeColor(grade), name);
			this._repositionTitleRoot = this._modelTitleRoot;
			for (int j = 0; j < this._gradeObjs.Length; j++)
			{
				if (j < grade)
				{
					this._gradeObjs[j].SetActive(true);
				}
				else
				{
					this._gradeObjs[j].SetActive(false);
				}
			}
			string id = ResourceManager.CharacterPath() + dataCode;
			GameObject gameObject = ResourceManager.Instance.RetrieveObject<GameObject>(id);
			if (gameObject != null)
			{
				if (this._modelObject != null)
				{
					UnityEngine.Object.DestroyImmediate(this._modelObject);
				}
				if (this._effect != null)
				{
					UnityEngine.Object.DestroyImmediate(this._effect);
				}
				this._modelObject = NGUITools.AddChild(this._modelPosition.gameObject, gameObject);
				this.uiChr = this._modelObject.AddComponent<UICharacter>();
				this.uiChr.SetParticleScale(200f);
			}
			if (this._effectType == CommonUI.LocalEnum.kUnknown || this._effectType == CommonUI.LocalEnum.kResultNomalEffect)
			{
				this.SwitchState(CommonUI.LocalState.kCharacterModel);
			}
			else
			{
				this.SwitchState(CommonUI.LocalState.kDrawCard);
			}
			this._effectType = CommonUI.LocalEnum.kUnknown;
		}
	}

	/// <summary>
	/// Shows a multi-hero draw for the shop, filling one card per item and the repeat price, and
	/// registers the close callback. ui must be a ShopUI, since it is cast for the active product,
	/// and items may not outnumber _heroCards; extra cards keep their previous data.
	/// </summary>
	public void DisplayPackageHero(MonoBehaviour ui, ShopProduct[] items, string function)
	{
		// An already active stage is toggled off and on so its children get disable and enable
		// again; the later SwitchState call then finds it active.
		if (CommonUI.Instance._stages[5].gameObject.activeSelf)
		{
			this._stages[5].gameObject.SetActive(false);
			this._stages[5].gameObject.SetActive(true);
		}
		else
		{
			this._stages[5].gameObject.SetActive(true);
		}
		if (this._effect != null)
		{
			UnityEngine.Object.DestroyImmediate(this._effect);
		}
		this._purchaseUI = ui;
		if (this._heroArrayLabelTitle != null)
		{
			this._heroArrayLabelTitle.text = InGameMessageTable.GetPropertyFromLanguage("ShopUIDrawArrayTitleHero");
		}
		this.SwitchState(CommonUI.LocalState.kDrawHeroArray);
		for (int i = 0; i < items.Length; i++)
		{
			HeroTableData property = Table<HeroTableData>.GetProperty(items[i].table_id);
			this._heroCards[i].SetShopUiData(property, items[i].attribute);
		}
		StoreBaseTableData activeProduct = ((ShopUI)ui).GetActiveProduct();
		if (activeProduct != null && this._s6PurchaseItemCount != null && this._s6PurchaseItemImage != null)
		{
			this._s6PurchaseItemImage.spriteName = Table<ItemTableData>.GetProperty(activeProduct.Sell_Item_ID).IconID;
			if (ShopUI.Instance._prShopUI.normal_event.Length > 0)
			{
				for (int j = 0; j < ShopUI.Instance._prShopUI.normal_event.Length; j++)
				{
					if (ShopUI.Instance.GetActiveProduct().ID == ShopUI.Instance._prShopUI.normal_event[j].id)
					{
						this._s6PurchaseItemCount.text = ShopUI.Instance._prShopUI.normal_event[j].continue_sale_count.ToString();
						break;
					}
					this._s6PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
				}
			}
			else
			{
				this._s6PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
			}
		}
		EventDelegate item = new EventDelegate(ui, function);
		// Added only once per target and method pair, so repeated draws do not stack callbacks.
		if (!this._heroArrayCloseButton.onClick.Exists((EventDelegate val) => val.target == ui && val.methodName == function))
		{
			this._heroArrayCloseButton.onClick.Add(item);
		}
	}

	/// <summary>
	/// Ten-hero draw: cards start hidden, and the close and again buttons stay off until every card
	/// is revealed, as counted by hero10CardOpenCounting.
	/// </summary>
	public void DisplayPackageHero10(MonoBehaviour ui, ShopProduct[] items, string function)
	{
		this._heroArray10_openCount = 0;
		if (CommonUI.Instance._stages[8].gameObject.activeSelf)
		{
			this._stages[8].gameObject.SetActive(false);
			this._stages[8].gameObject.SetActive(true);
		}
		else
		{
			this._stages[8].gameObject.SetActive(true);
		}
		if (this._effect != null)
		{
			UnityEngine.Object.DestroyImmediate(this._effect);
		}
		this._purchaseUI = ui;
		if (this._heroArray10LabelTitle != null)
		{
			this._heroArray10LabelTitle.text = InGameMessageTable.GetPropertyFromLanguage("ShopUIDrawArrayTitleHero");
		}
		this.SwitchState(CommonUI.LocalState.kDrawHeroArray10);
		for (int i = 0; i < items.Length; i++)
		{
			HeroTableData property = Table<HeroTableData>.GetProperty(items[i].table_id);
			// Cards whose hero id has no table entry are skipped and keep their previous content.
			if (property != null)
			{
				this._heroArray10Cards[i].SetShopUiData(property, items[i].attribute);
				this._heroArray10Cards[i].SetGradeStarPos(property.Grade, 22f);
				this._heroArray10Cards[i].SetHiddenCard(property.Grade);
			}
		}
		StoreBaseTableData activeProduct = ((ShopUI)ui).GetActiveProduct();
		if (activeProduct != null && this._s9PurchaseItemCount != null && this._s9PurchaseItemImage != null)
		{
			this._s9PurchaseItemImage.spriteName = Table<ItemTableData>.GetProperty(activeProduct.Sell_Item_ID).IconID;
			if (ShopUI.Instance._prShopUI.normal_event.Length > 0)
			{
				for (int j = 0; j < ShopUI.Instance._prShopUI.normal_event.Length; j++)
				{
					if (ShopUI.Instance.GetActiveProduct().ID == ShopUI.Instance._prShopUI.normal_event[j].id)
					{
						this._s9PurchaseItemCount.text = ShopUI.Instance._prShopUI.normal_event[j].continue_sale_count.ToString();
						break;
					}
					this._s9PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
				}
			}
			else
			{
				this._s9PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
			}
		}
		// Unlike the other array methods, this one detects duplicates by method name alone,
		// ignoring the target.
		bool flag = true;
		if (this._heroArray10CloseButton.onClick != null)
		{
			for (int k = 0; k < this._heroArray10CloseButton.onClick.Count; k++)
			{
				if (this._heroArray10CloseButton.onClick[k].methodName.Equals(function))
				{
					flag = false;
				}
			}
		}
		if (flag)
		{
			EventDelegate item = new EventDelegate(ui, function);
			this._heroArray10CloseButton.onClick.Add(item);
		}
		this._heroArray10CloseButton.gameObject.SetActive(false);
		this._heroArray10AgainButton.gameObject.SetActive(false);
		this._heroArray10AllOpenButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Stopping by name first makes a second press restart the reveal rather than run two
	/// sequences. String-based StopCoroutine only stops coroutines started by name, which is why
	/// both calls use the string.
	/// </summary>
	public void heroArray10CardAllOpen()
	{
		base.StopCoroutine("hero10CardOpenEvent");
		base.StartCoroutine("hero10CardOpenEvent");
	}

	/// <summary>
	/// Flips each card still showing a back, high or normal, by simulating a press and release,
	/// then pauses 0.1 seconds after each flip. Cards that are already open cost no wait, so ten
	/// face-down cards take about one second.
	/// </summary>
	private IEnumerator hero10CardOpenEvent()
	{
		for (int i = 0; i < this._heroArray10Cards.Length; i++)
		{
			if ((this._heroArray10Cards[i]._cardBackImg_High != null && this._heroArray10Cards[i]._cardBackImg_High.activeSelf) || (this._heroArray10Cards[i]._cardBackImg_Nomal != null && this._heroArray10Cards[i]._cardBackImg_Nomal.activeSelf))
			{
				this._heroArray10Cards[i].OnPressCardBack();
				this._heroArray10Cards[i].OnReleaseCardBack();
				yield return new WaitForSeconds(0.1f);
			}
		}
		yield break;
	}

	/// <summary>
	/// Called per revealed card. Once the count reaches the card array length, for example on the
	/// tenth of ten cards, the close and again buttons replace reveal-all; further calls keep that
	/// layout.
	/// </summary>
	public void hero10CardOpenCounting()
	{
		this._heroArray10_openCount++;
		if (this._heroArray10_openCount >= this._heroArray10Cards.Length)
		{
			this._heroArray10CloseButton.gameObject.SetActive(true);
			this._heroArray10AgainButton.gameObject.SetActive(true);
			this._heroArray10AllOpenButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows a shop item on the item stage. Grade 0 is accepted and shows no stars, and dataCode is
	/// used as the sprite name.
	/// </summary>
	public void DisplayItemShopUI(string dataCode, string name, int grade)
	{
		if (!string.IsNullOrEmpty(dataCode) && !string.IsNullOrEmpty(name) && 0 <= grade)
		{
			if (this._effect != null)
			{
				UnityEngine.Object.DestroyImmediate(this._effect);
			}
			this._itemName.text = string.Format("{0}{1}[-]", HeroGradeColor.GetHeroGradeColor(grade), name);
			for (int i = 0; i < this._gradeObjs2.Length; i++)
			{
				if (i < grade)
				{
					this._gradeObjs2[i].SetActive(true);
				}
				else
				{
					this._gradeObjs2[i].SetActive(false);
				}
			}
			if (this._itemCardHighLvParticle != null)
			{
				if (4 < grade)
				{
					this._itemCardHighLvParticle.SetActive(true);
				}
				else
				{
					this._itemCardHighLvParticle.SetActive(false);
				}
			}
			this._itemImage.spriteName = dataCode;
			this._purchaseAgainItem.gameObject.SetActive(false);
			this._closeButtonItem.gameObject.SetActive(false);
			this._closeButtonItemCenter.gameObject.SetActive(true);
			// The centre close button's list is cleared, so this method's close callback is the only one.
			EventDelegate item = new EventDelegate(this, "OnClickCloseButton");
			this._closeButtonItemCenter.onClick.Clear();
			this._closeButtonItemCenter.onClick.Add(item);
			this.SwitchState(CommonUI.LocalState.kDrawItem);
		}
	}

	/// <summary>
	/// Shows a multi-item draw for a ShopUI caller. Each card gets its item data; then every
	/// descendant of its Grade child is turned on, those named Star are collected in hierarchy
	/// order, and the first Star-count of them stay on. For Star 3 with five Star objects, indices
	/// 0 to 2 show. An item with no equipment entry shows no stars and keeps its particle state.
	/// </summary>
	public void DisplayPackageItem(MonoBehaviour ui, ShopProduct[] items, string function)
	{
		if (CommonUI.Instance._stages[6].gameObject.activeSelf)
		{
			this._stages[6].gameObject.SetActive(false);
			this._stages[6].gameObject.SetActive(true);
		}
		else
		{
			this._stages[6].gameObject.SetActive(true);
		}
		if (this._effect != null)
		{
			UnityEngine.Object.DestroyImmediate(this._effect);
		}
		if (this._itemArrayLabelTitle != null)
		{
			this._itemArrayLabelTitle.text = InGameMessageTable.GetPropertyFromLanguage("ShopUIDrawArrayTitleItem");
		}
		this._purchaseUI = ui;
		this.SwitchState(CommonUI.LocalState.kDrawItemArray);
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < items.Length; i++)
		{
			list.Clear();
			EquipItemTableData property = Table<EquipItemTableData>.GetProperty(items[i].table_id);
			this._itemCards[i].SetItemData(items[i]);
			Transform transform = this._itemCards[i].transform.Find("Grade");
			// GetComponentsInChildren with true includes inactive objects and the Grade transform
			// itself, so stars hidden by an earlier draw are found and reset.
			for (int j = 0; j < transform.GetComponentsInChildren<Transform>(true).Length; j++)
			{
				if (!transform.GetComponentsInChildren<Transform>(true)[j].gameObject.activeSelf)
				{
					transform.GetComponentsInChildren<Transform>(true)[j].gameObject.SetActive(true);
				}
				if (transform.GetComponentsInChildren<Transform>(true)[j].name == "Star")
				{
					list.Add(transform.GetComponentsInChildren<Transform>(true)[j]);
				}
			}
			for (int k = 0; k < list.Count; k++)
			{
				if (property != null && k < property.Star)
				{
					list[k].gameObject.SetActive(true);
				}
				else
				{
					list[k].gameObject.SetActive(false);
				}
			}
			transform.GetComponent<UITable>().Reposition();
			// Particle slots are optional per card: indices past the particle array are skipped,
			// and five stars or more turn the particle on.
			if (i < this._itemCardHighLvParticles.Length && property != null)
			{
				if (this._itemCardHighLvParticles[i] != null && 4 < property.Star)
				{
					this._itemCardHighLvParticles[i].SetActive(true);
				}
				else if (this._itemCardHighLvParticles[i] != null)
				{
					this._itemCardHighLvParticles[i].SetActive(false);
				}
			}
		}
		StoreBaseTableData activeProduct = ((ShopUI)ui).GetActiveProduct();
		if (activeProduct != null && this._s7PurchaseItemCount != null && this._s7PurchaseItemImage != null)
		{
			this._s7PurchaseItemImage.spriteName = Table<ItemTableData>.GetProperty(activeProduct.Sell_Item_ID).IconID;
			if (ShopUI.Instance._prShopUI.normal_event.Length > 0)
			{
				for (int l = 0; l < ShopUI.Instance._prShopUI.normal_event.Length; l++)
				{
					if (ShopUI.Instance.GetActiveProduct().ID == ShopUI.Instance._prShopUI.normal_event[l].id)
					{
						this._s7PurchaseItemCount.text = ShopUI.Instance._prShopUI.normal_event[l].continue_sale_count.ToString();
						break;
					}
					this._s7PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
				}
			}
			else
			{
				this._s7PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
			}
		}
		EventDelegate item = new EventDelegate(ui, function);
		if (!this._itemArrayCloseButton.onClick.Exists((EventDelegate val) => val.target == ui && val.methodName == function))
		{
			this._itemArrayCloseButton.onClick.Add(item);
		}
	}

	/// <summary>
	/// Ten-item draw in which the caller's object name decides the layout. ShopUI shows the again
	/// button and shifts close left to x -152, and BossRaidStoreUI hides again and centres close at
	/// x 0. Other names keep the previous layout and get no price.
	/// </summary>
	public void DisplayPackageItem10(MonoBehaviour ui, ShopProduct[] items, string function)
	{
		if (CommonUI.Instance._stages[9].gameObject.activeSelf)
		{
			this._stages[9].gameObject.SetActive(false);
			this._stages[9].gameObject.SetActive(true);
		}
		else
		{
			this._stages[9].gameObject.SetActive(true);
		}
		if (this._effect != null)
		{
			UnityEngine.Object.DestroyImmediate(this._effect);
		}
		if (this._itemArray10LabelTitle != null)
		{
			this._itemArray10LabelTitle.text = InGameMessageTable.GetPropertyFromLanguage("ShopUIDrawArrayTitleItem");
		}
		this._purchaseUI = ui;
		this.SwitchState(CommonUI.LocalState.kDrawItemArray10);
		for (int i = 0; i < items.Length; i++)
		{
			// Cards beyond items.Length keep the data from an earlier draw.
			this._itemArray10Cards[i].SetItemData(items[i]);
		}
		if (ui != null && ui.name == "ShopUI")
		{
			this._s10AgainButton.SetActive(true);
			this._itemArray10CloseButton.transform.localPosition = new Vector3(-152f, -300f, 0f);
			StoreBaseTableData activeProduct = ((ShopUI)ui).GetActiveProduct();
			if (activeProduct != null && this._s10PurchaseItemCount != null && this._s10PurchaseItemImage != null)
			{
				this._s10PurchaseItemImage.spriteName = Table<ItemTableData>.GetProperty(activeProduct.Sell_Item_ID).IconID;
				if (ShopUI.Instance._prShopUI.normal_event.Length > 0)
				{
					for (int j = 0; j < ShopUI.Instance._prShopUI.normal_event.Length; j++)
					{
						if (ShopUI.Instance.GetActiveProduct().ID == ShopUI.Instance._prShopUI.normal_event[j].id)
						{
							this._s10PurchaseItemCount.text = ShopUI.Instance._prShopUI.normal_event[j].continue_sale_count.ToString();
							break;
						}
						this._s10PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
					}
				}
				else
				{
					this._s10PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
				}
			}
		}
		else if (ui != null && ui.name == "BossRaidStoreUI")
		{
			this._s10AgainButton.SetActive(false);
			this._itemArray10CloseButton.transform.localPosition = new Vector3(0f, -300f, 0f);
		}
		EventDelegate item = new EventDelegate(ui, function);
		if (!this._itemArray10CloseButton.onClick.Exists((EventDelegate val) => val.target == ui && val.methodName == function))
		{
			this._itemArray10CloseButton.onClick.Add(item);
		}
	}

	/// <summary>
	/// Ten-result gold draw mixing heroes and items: an id found in the hero table shows the hero
	/// card at that slot and hides the item card; otherwise the item card shows. Both card arrays
	/// must hold at least items.Length entries, and ui must be a ShopUI.
	/// </summary>
	public void DisplayPackageGold10(MonoBehaviour ui, ShopProduct[] items, string function)
	{
		if (CommonUI.Instance._stages[10].gameObject.activeSelf)
		{
			this._stages[10].gameObject.SetActive(false);
			this._stages[10].gameObject.SetActive(true);
		}
		else
		{
			this._stages[10].gameObject.SetActive(true);
		}
		if (this._effect != null)
		{
			UnityEngine.Object.DestroyImmediate(this._effect);
		}
		this._purchaseUI = ui;
		this.SwitchState(CommonUI.LocalState.kDrawGoldArray10);
		for (int i = 0; i < items.Length; i++)
		{
			HeroTableData property = Table<HeroTableData>.GetProperty(items[i].table_id);
			if (property != null)
			{
				this._goldHeroArray10Cards[i].gameObject.SetActive(true);
				this._goldItemArray10Cards[i].gameObject.SetActive(false);
				this._goldHeroArray10Cards[i].SetShopUiData(property, items[i].attribute);
				this._goldHeroArray10Cards[i].SetGradeStarPos(property.Grade, 22f);
			}
			else
			{
				this._goldHeroArray10Cards[i].gameObject.SetActive(false);
				this._goldItemArray10Cards[i].gameObject.SetActive(true);
				this._goldItemArray10Cards[i].SetItemData(items[i]);
			}
		}
		StoreBaseTableData activeProduct = ((ShopUI)ui).GetActiveProduct();
		if (activeProduct != null && this._s11PurchaseItemCount != null && this._s11PurchaseItemImage != null)
		{
			this._s11PurchaseItemImage.spriteName = Table<ItemTableData>.GetProperty(activeProduct.Sell_Item_ID).IconID;
			if (ShopUI.Instance._prShopUI.normal_event.Length > 0)
			{
				for (int j = 0; j < ShopUI.Instance._prShopUI.normal_event.Length; j++)
				{
					if (ShopUI.Instance.GetActiveProduct().ID == ShopUI.Instance._prShopUI.normal_event[j].id)
					{
						this._s11PurchaseItemCount.text = ShopUI.Instance._prShopUI.normal_event[j].continue_sale_count.ToString();
						break;
					}
					this._s11PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
				}
			}
			else
			{
				this._s11PurchaseItemCount.text = activeProduct.Discount_Gem.ToString("N0");
			}
		}
		EventDelegate item = new EventDelegate(ui, function);
		if (!this._goldArray10CloseButton.onClick.Exists((EventDelegate val) => val.target == ui && val.methodName == function))
		{
			this._goldArray10CloseButton.onClick.Add(item);
		}
	}

	/// <summary>
	/// Shows a hero evolution with before and after models, grade stars and material cards, then
	/// wires the close button. It returns unless every argument is present and cardInfos matches
	/// _s8HeroCards in length.
	/// </summary>
	public void DisplayEvolutionCharacterModel(string beforeDataCode, string afterDataCode, string title, string name, int grade, MonoBehaviour ui, string function, HeroInfo[] cardInfos)
	{
		if (!string.IsNullOrEmpty(beforeDataCode) && !string.IsNullOrEmpty(afterDataCode) && !string.IsNullOrEmpty(name) && 0 < grade && ui != null && !string.IsNullOrEmpty(function) && this._closeButtons != null && cardInfos != null && this._s8HeroCards != null && cardInfos.Length == this._s8HeroCards.Length)
		{
			this._s8ModelTitle.text = title;
			this._s8ModelName.text = string.Format("{0}{1}[-]", HeroGradeColor.GetHeroGradeColor(grade), name);
			this.SwitchState(CommonUI.LocalState.kHeroEvolution);
			for (int i = 0; i < this._s8GradeSprites.Length; i++)
			{
				if (i < grade)
				{
					this._s8GradeSprites[i].gameObject.SetActive(true);
				}
				else
				{
					this._s8GradeSprites[i].gameObject.SetActive(false);
				}
			}
			// Reposition lays the tables out now, and the flag repeats the layout on the next
			// update after the stars toggle.
			this._s8RepositionTitleRoot.Reposition();
			this._s8RepositionTitleRoot.repositionNow = true;
			this._s8GradeRepositionRoot.Reposition();
			this._s8GradeRepositionRoot.repositionNow = true;
			string id = ResourceManager.CharacterPath() + beforeDataCode;
			GameObject gameObject = ResourceManager.Instance.RetrieveObject<GameObject>(id);
			UICharacter uicharacter = null;
			if (gameObject != null)
			{
				// Each model is replaced only when its prefab loads; otherwise the previous one
				// stays.
				if (this._s8BeforeModelObject != null)
				{
					UnityEngine.Object.DestroyImmediate(this._s8BeforeModelObject);
				}
				this._s8BeforeModelObject = NGUITools.AddChild(this._s8BeforeModelPosition, gameObject);
				uicharacter = this._s8BeforeModelObject.AddComponent<UICharacter>();
				uicharacter.SetParticleScale(200f);
			}
			id = ResourceManager.CharacterPath() + afterDataCode;
			gameObject = ResourceManager.Instance.RetrieveObject<GameObject>(id);
			if (gameObject != null)
			{
				if (this._s8AfterModelObject != null)
				{
					UnityEngine.Object.DestroyImmediate(this._s8AfterModelObject);
				}
				this._s8AfterModelObject = NGUITools.AddChild(this._s8AfterModelPosition, gameObject);
				uicharacter = this._s8AfterModelObject.AddComponent<UICharacter>();
				uicharacter.SetParticleScale(200f);
			}
			if (this._s8HeroCardHighLvParticle != null)
			{
				if (4 < grade)
				{
					this._s8HeroCardHighLvParticle.SetActive(true);
				}
				else
				{
					this._s8HeroCardHighLvParticle.SetActive(false);
				}
			}
			// With a hero inventory, each card is updated and the caller's cardInfos entry is set
			// to null, which changes the caller's array; without one, all cards are hidden.
			if (HeroInven.Instance != null)
			{
				for (int j = 0; j < this._s8HeroCards.Length; j++)
				{
					if (this._s8HeroCards[j] != null && cardInfos[j] != null)
					{
						this._s8HeroCards[j].UpdateCard(cardInfos[j]);
						cardInfos[j] = null;
					}
				}
			}
			else
			{
				for (int k = 0; k < this._s8HeroCards.Length; k++)
				{
					if (this._s8HeroCards[k] != null)
					{
						this._s8HeroCards[k].gameObject.SetActive(false);
					}
				}
			}
			// Needs at least two onClick entries: slot 0 closes this overlay and slot 1 calls the
			// caller's handler.
			this._s8CloseButton.gameObject.SetActive(true);
			this._s8CloseButton.onClick[0].target = this;
			this._s8CloseButton.onClick[0].methodName = "OnClickCloseButton";
			this._s8CloseButton.onClick[1].target = ui;
			this._s8CloseButton.onClick[1].methodName = function;
		}
	}

	/// <summary>
	/// SwitchState turns the light on for every accepted state; only callers of TurnOffLight turn
	/// it off.
	/// </summary>
	public void TurnOnLight()
	{
		if (this._lightObj != null)
		{
			this._lightObj.gameObject.SetActive(true);
		}
	}

	public void TurnOffLight()
	{
		if (this._lightObj != null)
		{
			this._lightObj.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the item tooltip stage and shows the popup for an owned item by its uid.
	/// </summary>
	public void ToolTipItem(ItemInfo item)
	{
		this.SwitchState(CommonUI.LocalState.kToolTipItem);
		this._s4ItemInfoPopup.Show(item.uid);
	}

	/// <summary>
	/// Uses the same stage as ToolTipItem, but fills the popup from a table id.
	/// </summary>
	public void ToolTipSomeoneHeroItem(int tableId)
	{
		this.SwitchState(CommonUI.LocalState.kToolTipItem);
		this._s4ItemInfoPopup.ShowSomeoneHeroItem(tableId);
	}

	/// <summary>
	/// While the shop is open, its own top info is hidden and the flag stays false; otherwise
	/// TopInfoUI is hidden and remembered only if it was showing.
	/// </summary>
	private void TurnOffTopInfo()
	{
		this._isTopInfo = false;
		if (ShopUI.Instance != null && ShopUI.Instance.gameObject.activeSelf)
		{
			ShopUI.Instance.ShopTopInfoOff();
		}
		else if (TopInfoUI.Instance != null && TopInfoUI.Instance.gameObject.activeSelf)
		{
			this._isTopInfo = true;
			TopInfoUI.Instance.Hide();
		}
	}

	/// <summary>
	/// The flag is cleared afterwards so a later Hide does not show TopInfoUI again.
	/// </summary>
	private void TurnOnTopInfo()
	{
		if (ShopUI.Instance != null && ShopUI.Instance.gameObject.activeSelf)
		{
			ShopUI.Instance.ShopTopInfoOn();
		}
		else if (this._isTopInfo && TopInfoUI.Instance != null && !TopInfoUI.Instance.gameObject.activeSelf)
		{
			TopInfoUI.Instance.Show();
		}
		this._isTopInfo = false;
	}
}
