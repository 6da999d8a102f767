/*
 * Drives one pop-up info panel that holds several mutually exclusive stages: user info, hero
 * stats, item info, set-item info, a chat-block list and a hero-sale picker. Each public Show
 * overload checks its input, calls ShowStage to activate the panel and the GameObject in
 * _stageObjs indexed by the stage enum, then fills that stage's widgets from table data. Button
 * handlers later read the per-stage fields that Show stored, such as the user id, the hero level
 * and step, the skill list or the sale selection. They then either refresh the stage or hand off
 * to other UI singletons and call Hide, which deactivates every stage and then the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonInfoUI : MonoBehaviour
{
	/// <summary>
	/// Values double as indexes into _stageObjs, so that array must be ordered to match, with
	/// kUserInfo at 0 through kSellHeroes at 5; kUnknown is rejected before indexing.
	/// </summary>
	public enum StageTypeEnum
	    {
	        kUnknown = -1,
	        kUserInfo = 0,
	        kCharInfo = 1,
	        kItemInfo = 2,
	        kSetItemInfo = 3,
	        kChatBlockInfo = 4,
	        kSellHeroes = 5
	    }

	    public enum CharTypeEnum
	    {
	        kUnknown = -1,
	        kHero = 0,
	        kPet = 1
	    }

	    /// <summary>
	    /// ShowGetWay passes the member name itself, via ToString, as the message-table key, so
	    /// renaming a member changes which localized text is looked up.
	    /// </summary>
	    public enum GetWayEnum
	    {
	        kUnknown = 0,
	        kPictureBookGetWayArea1 = 1,
	        kPictureBookGetWayArea2,
	        kPictureBookGetWayArea3,
	        kPictureBookGetWayArea4,
	        kPictureBookGetWayArea5,
	        kPictureBookGetWayArea6,
	        kPictureBookGetWayArea7,
	        kPictureBookGetWayArea8,
	        kPictureBookGetWayArea9,
	        kPictureBookGetWayArea10,
	        kPictureBookGetWayArea11,
	        kPictureBookGetWayArea12,
	        kPictureBookGetWayArea13,
	        kPictureBookGetWayArea14,
	        kPictureBookGetWayArea15,
	        kPictureBookGetWayArea16,
	        kPictureBookGetWayArea17,
	        kPictureBookGetWayArea18,
	        kPictureBookGetWayArea19,
	        kPictureBookGetWayArea20,
	        kPictureBookGetWayArea21,
	        kPictureBookGetWayArea22,
	        kPictureBookGetWayArea23,
	        kPictureBookGetWayArea24
	    }

		/// <summary>
		/// Block-list size above which the chat-block drag camera gets a vertical scale of 1; at or
		/// below it the scale is 0. For example, 3 names give 0 and 4 give 1.
		/// </summary>
		private const int S5_ONEPAGESLOTNUM = 3;

		/// <summary>
		/// Set by the first Awake; any later instance destroys its own GameObject.
		/// </summary>
		public static CommonInfoUI Instance;

		private bool _isFirstShow = true;

		public GameObject[] _stageObjs;
		/// <summary>
		/// Recorded by ShowStage only when it activates a stage that was inactive; OnClickItemInfo
		/// uses it to pick which stage to close.
		/// </summary>
		private StageTypeEnum _stageState;
		private CharTypeEnum _charState;

		#region Stage_2
			public UILabel _s2CharNameLabel;		// 캐릭터 이름

			public GameObject _s2ModelRoot;		// 캐릭터 모델 출력 위치

			public UILabel _s2CharTypeLabel;		// 계급
			public UILabel _s2CharLevelLabel;		// Level
			public UILabel _s2CharAttackLabel;		// 공격력
			public UILabel _s2CharDefenseLabel;	// 방어력
			public UILabel _s2CharHpLabel;		// 체력

			public UIButton[] _s2CharSkillButtons;	// 스킬 버튼(skill1, skill2, attribute1, attribute2)
			public UILabel _s2CharGetLocationLabel;

			public UIButton _s2CloseButton;	// 닫기 버튼

			public UILabel _s2LblGrade;	// 캐릭터 등급 text
			private float _s2GradePosition;	// 캐릭터/펫 등급 Text 위치

			/// <summary>
			/// Holds only the skills that resolved in ActiveSkillLevelTable, in button order;
			/// OnclickSkill1 to OnclickSkill4 index it through ShowToolTip.
			/// </summary>
			List<ActiveSkillLevelData> _s2SkillInfos = new List<ActiveSkillLevelData>();

			public GameObject[] _skillPositions;	// 툴팁 나올 위치
			/// <summary>
			/// Looked up lazily by name on the first tooltip and cached afterwards.
			/// </summary>
			private Camera _mainCamera;

			HeroTableData _s2HeroData;
			PetTableData _s2PetData;

			private GameObject _s2CharModelObj;

			/// <summary>
			/// Current preview level and enchant step, kept within 1 to 30 and 0 to 5 by the add
			/// and subtract handlers.
			/// </summary>
			private int _s2CharLevel;
			private int _s2CharEnchant;
		#endregion Stage_2

		#region Stage_3
			public GameObject[] _s3MainInfoObjs;

			public UILabel _s3ItemNameLabel;	// 아이템 이름
			public UILabel _s3ItemTypeLabel;	// 아이템 타입

			public UILabel _s3ItemBaseAttackLabel;	// 기본 공격력
			public UILabel _s3ItemBaseDefenseLabel;	// 기본 방어력

			public UILabel[] _s3OptionNameLabels;	// 옵션 이름(0,1,2)
			public UILabel[] _s3OptionValueLabels;	// 옵션 수치(0,1,2)

			public UISprite _s3ItemImage;			// 아이템 이미지
			public UISprite _s3ItemImageBack;		// 어투리뷰트 전용

			public UISprite[] _s3ItemGrade;	// 아이템 등급

			public UITable _s3GradeRoot;		// 아이템 등급 출력 위치
			public UILabel _s3SkillEffectText;
			public UILabel _s3SkillEffectLabel;
			public UILabel _s3AttributeEffectLabel;

			private float _s3GradePosition;	// 아이템 등급 출력 위치
			/// <summary>
			/// Zero means the image's original size has not yet been saved; it is captured the
			/// first time an attribute item forces the image to 80x80.
			/// </summary>
			private int _s3ItemImageWidth;	// 아이템 이미지 기본 크기
			private int _s3ItemImageHeight;
		#endregion Stage_3

		#region Stage_1
			public UILabel _s1UserNickNameLbl;
			/// <summary>
			/// Stored by the user-info Show so that the visit, friend and block buttons know whom
			/// to act on.
			/// </summary>
			private string _s1UserId;
			private string _s1UserName;

			public UILabel _s1TxtUserInfoButton;
			public UILabel _s1TxtUserInfoFriendButton;
		#endregion Stage_1

		#region Stage_4
			public GameObject _s4ObjPosition;
			public CommonInfoItemCard[] _s4ItemCards;
			public UILabel[] _s4LblItemCardNames;
			public UILabel[] _s4LblItemOptionNames;
			public UILabel[] _s4LblItemOptionValues;
		#endregion

		#region Stage_5
			public UITable _s5ObjChatBlockTableRoot;
			public GameObject _s5ObjChatBlockSlot;
			public UIDraggableCamera _s5CamChatBlock;
			public SpringPosition _s5CamSpringPosition;

			/// <summary>
			/// Pool of instantiated block-list slots; it is reused and grown, never shrunk, and
			/// slots beyond the current list are hidden.
			/// </summary>
			private List<CommonInfoBlockChatSlot> _s5ChatBlockList = new List<CommonInfoBlockChatSlot>();
			/// <summary>
			/// Number of names currently shown. ChatBlockListScroll also adjusts it and re-derives
			/// the camera scale from it.
			/// </summary>
			private int _s5BlockListCnt;
		#endregion Stage_5

		#region Stage_6
			/// <summary>
			/// kGradeOne to kGradeEach map to toggle indexes 0 to 3, and kMax (4) is the toggle
			/// count that OnClickSellHeroes requires.
			/// </summary>
			public enum SellHeroesEnum
			{
				kGradeOne,
	        	kGradeTwo,
				kGradeThree,
				kGradeEach,
				kMax
			}

			public UIToggle[] _s6TglSellHeroes;
			public UILabel _s6LblSellPrice;

			/// <summary>
			/// Index of the selected sale toggle; it is passed to HeroTeamUI when the sale is
			/// confirmed.
			/// </summary>
			private int _s6SelectState;

			public UIButton _s6BtnSellConfirm;
		#endregion Stage_6

		#region Localization
			public UILabel _s1UserInfoTxt;
			public UILabel _s1RequestFriendTxt;
			public UILabel _s1BlockChatUserTxt;
			public UILabel _s1BlockChatUserListTxt;

			public UILabel _s2CharTypeText;
			public UILabel _s2CharLevelText;
			public UILabel _s2CharAttackText;
			public UILabel _s2CharDefenseText;
			public UILabel _s2CharHpText;
			public UILabel _s2CharSkillText;
			public UILabel _s2CharGetLocationText;

			public UILabel _s3ItemBaseAttackText;
			public UILabel _s3ItemBaseDefenseText;

			public UILabel _s4SetItemEffectTxt;

			public UILabel _s5BlockChatUserListTitle;

			public UILabel _s6TxtSellHeroesTitle;
			public UILabel _s6TxtSellHeroesSubTitle;
			public UILabel _s6TxtSellHeroesSelect1;
			public UILabel _s6TxtSellHeroesSelect2;
			public UILabel _s6TxtSellHeroesSelect3;
			public UILabel _s6TxtSellHeroesSelectEach;
			public UILabel _s6TxtSellHeroesExplain;
			public UILabel _s6TxtSellHeroesConfirm;
			public UILabel _s6TxtSellHeroesCancel;
		#endregion Localization

		#region Initialize
		/// <summary>
		/// Only the first instance keeps Instance; both paths then reset the stage and character
		/// state to kUnknown.
		/// </summary>
		private void Awake()
		{
			if(Instance)
			{
				Destroy(this.gameObject);
			}
			else
			{
				Instance = this;
			}

			_stageState = StageTypeEnum.kUnknown;
			_charState = CharTypeEnum.kUnknown;
		}

		private void Start()
		{
			// Hiding first means the panel starts inactive with every stage closed, and it stays
			// so until a Show overload opens it.
			this.Hide();
			this.Localization();
		}

		/// <summary>
		/// Writes fixed, localized captions once. The first and last blocks assign directly, so
		/// those labels must be wired; the middle blocks skip missing labels or empty texts, which
		/// leaves the prefab's text in place.
		/// </summary>
		private void Localization()
		{
			// 유저정보
			_s1UserInfoTxt.text = InGameMessageTable.GetPropertyFromLanguage("Txt_TownBattleDefenceSlot_BtnVisit");
			_s1RequestFriendTxt.text = InGameMessageTable.GetPropertyFromLanguage("_valueCommonInfo1Friend");

			// 캐릭터정보
			_s2CharTypeText.text = InGameMessageTable.GetPropertyFromLanguage("Type");
			_s2CharLevelText.text = InGameMessageTable.GetPropertyFromLanguage("Level");
			_s2CharAttackText.text = InGameMessageTable.GetPropertyFromLanguage("Attack");
			_s2CharDefenseText.text = InGameMessageTable.GetPropertyFromLanguage("Defense");
			_s2CharHpText.text = InGameMessageTable.GetPropertyFromLanguage("HP");
			_s2CharSkillText.text = InGameMessageTable.GetPropertyFromLanguage("Text_PictureBookUI2_Skill");
			_s2CharGetLocationText.text = InGameMessageTable.GetPropertyFromLanguage("Text_PictureBookUI2_InfoGet");

			string tmp = string.Empty;

			// 세트아이템정보
			tmp = InGameMessageTable.GetPropertyFromLanguage("CommonInfo_TxtSetItem");
			if(_s4SetItemEffectTxt != null && !string.IsNullOrEmpty(tmp))
				_s4SetItemEffectTxt.text = tmp;

			// 무기정보
			tmp = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemAttack");
			if(_s3ItemBaseAttackText != null && !string.IsNullOrEmpty(tmp))
				_s3ItemBaseAttackText.text = tmp;

			// 방어구,장신구정보
			tmp = InGameMessageTable.GetPropertyFromLanguage("HeroUIAdvItemDefense");
			if(_s3ItemBaseDefenseText != null && !string.IsNullOrEmpty(tmp))
				_s3ItemBaseDefenseText.text = tmp;

			// 유저정보 - 채팅 차단
			tmp = InGameMessageTable.GetPropertyFromLanguage("CommonInfo_BlockChatUser");
			if(_s1BlockChatUserTxt != null && !string.IsNullOrEmpty(tmp))
				_s1BlockChatUserTxt.text = tmp;

			// 유저정보 - 차단 목록
			tmp = InGameMessageTable.GetPropertyFromLanguage("CommonInfo_BlockChatUserList");
			if(_s1BlockChatUserListTxt != null && !string.IsNullOrEmpty(tmp))
				_s1BlockChatUserListTxt.text = tmp;

			// 채팅차단 - 차단 목록
			tmp = InGameMessageTable.GetPropertyFromLanguage("CommonInfo_BlockChatUserListTitle");
			if(_s5BlockChatUserListTitle != null && !string.IsNullOrEmpty(tmp))
				_s5BlockChatUserListTitle.text = tmp;

			// 캐릭터/펫 판매 정보
			tmp = InGameMessageTable.GetPropertyFromLanguage("Txt_CommonInfo_SellHeroes_Title");
			if(_s6TxtSellHeroesTitle != null && !string.IsNullOrEmpty(tmp))
				_s6TxtSellHeroesTitle.text = tmp;

			tmp = InGameMessageTable.GetPropertyFromLanguage("Txt_CommonInfo_SellHeroes_SubTitle");
			if(_s6TxtSellHeroesSubTitle != null && !string.IsNullOrEmpty(tmp))
				_s6TxtSellHeroesSubTitle.text = tmp;

			// One template string serves all three grade options. Its format placeholder receives
			// 1, 2 or 3, so a template with {0} yields a distinct caption for each toggle.
			tmp = InGameMessageTable.GetPropertyFromLanguage("Txt_CommonInfo_SellHeroes_SelectGrade");
			if(!string.IsNullOrEmpty(tmp))
			{
				if(_s6TxtSellHeroesSelect1 != null)
					_s6TxtSellHeroesSelect1.text = string.Format(tmp, 1);

				if(_s6TxtSellHeroesSelect2 != null)
					_s6TxtSellHeroesSelect2.text = string.Format(tmp, 2);

				if(_s6TxtSellHeroesSelect3 != null)
					_s6TxtSellHeroesSelect3.text = string.Format(tmp, 3);

			}
			tmp = InGameMessageTable.GetPropertyFromLanguage("Txt_CommonInfo_SellHeroes_SelectEach");
			if(_s6TxtSellHeroesSelectEach != null && !string.IsNullOrEmpty(tmp))
				_s6TxtSellHeroesSelectEach.text = tmp;

			tmp = InGameMessageTable.GetPropertyFromLanguage("Txt_CommonInfo_SellHeroes_Explain");
			if(_s6TxtSellHeroesExplain != null && !string.IsNullOrEmpty(tmp))
				_s6TxtSellHeroesExplain.text = tmp;

			tmp = InGameMessageTable.GetPropertyFromLanguage("Txt_CommonInfo_SellHeroes_BtnOK");
			if(_s6TxtSellHeroesConfirm != null && !string.IsNullOrEmpty(tmp))
				_s6TxtSellHeroesConfirm.text = tmp;

			tmp = InGameMessageTable.GetPropertyFromLanguage("Txt_CommonInfo_SellHeroes_BtnCancel");
			if(_s6TxtSellHeroesCancel != null && !string.IsNullOrEmpty(tmp))
				_s6TxtSellHeroesCancel.text = tmp;


			_s1TxtUserInfoButton.text = InGameMessageTable.GetPropertyFromLanguage("_valueCommonInfo1User");
			_s1TxtUserInfoFriendButton.text = InGameMessageTable.GetPropertyFromLanguage("_valueCommonInfo1Friend");
		}
		#endregion Initialize

		#region Open Info UI.
			/// <summary>
			/// 보고자 하는 인포 UI 출력하는 메서드.
			/// </summary>
			public void Show()
			{
				// This only clears the first-show flag and activates the panel; it opens no stage,
				// which the typed Show overloads do through ShowStage.
				if((_isFirstShow))
				{
					_isFirstShow = false;
				}
				gameObject.SetActive(true);
			}

			/// <summary>
			/// 인포 ui 사라지게 함.
			/// </summary>
			public void Hide()
			{
				// Stages are closed before the panel is deactivated, so the next Show starts with
				// no stage left open; _stageState is not reset here.
				CloseStages();
				gameObject.SetActive(false);
			}

			/// <summary>
			/// 스테이지 체크.
			/// </summary>
			/// <param name="stageType"></param>
			private void ShowStage(StageTypeEnum stageType)
			{
				// Stages that are already open are not closed here, so opening a second stage
				// without Hide leaves both active.
				if(stageType != StageTypeEnum.kUnknown)
				{
					GameObject allObj = this.gameObject;
					if(allObj.activeSelf == false)
					{
						allObj.SetActive(true);
					}

					allObj = _stageObjs[(int)stageType];
					if(allObj.activeSelf == false)
					{
						allObj.SetActive(true);
						// Set only on the inactive-to-active path; calling this again for an
						// already open stage leaves _stageState as it was.
						_stageState = stageType;	// stage 설정.
					}
				}
			}

			/// <summary>
			/// 인포 UI의 모든 스테이지 닫기.
			/// </summary>
			private void CloseStages()
			{
				if(_stageObjs != null)
				{
					foreach(var stage in _stageObjs)
					{
						if(stage != null && stage.activeSelf == true)
						{
							stage.SetActive(false);
						}
					}
				}
			}
		#endregion Open Info UI.

		#region CharacterInfo
			/// <summary>
			/// 캐릭터 정보 UI Open
			/// </summary>
			/// <param name="stageType"></param>
			/// <param name="charType"></param>
			/// <param name="charData"></param>
			public void Show(StageTypeEnum stageType, CharTypeEnum charType, HeroTableData charData)
			{
				// Any failed check means nothing is shown at all, not even the panel.
				if(stageType != StageTypeEnum.kUnknown &&
					charType != CharTypeEnum.kUnknown &&
					_stageObjs[(int)stageType] != null &&
					charData != null)
				{
					ShowStage(stageType);

					// Clearing both data fields matters because DisplayModel prefers the hero data
					// and falls back to the pet data, so stale data from an earlier call could
					// pick the wrong model.
					_s2HeroData = null;
					_s2PetData = null;
					_s2CharLevel = 1;
					_s2CharEnchant = 0;

					this._charState = charType;
					// Only the hero case fills the name, grade, stats, model and skills; the
					// preview starts at level 1, step 0.
					if(charType == CharTypeEnum.kHero)
					{
						this._s2HeroData = charData;
						this._s2CharNameLabel.text = _s2HeroData.Name;
						this.SetGradeStar2(_s2HeroData.Grade);
						OnClickInfoChange(_s2CharLevel, _s2CharEnchant);
						this.DisplayModel();
						this.ShowSkills(_s2HeroData.SkillID);
					}
				}
			}

			private void OnClickInfoChange(int level, int step)
			{
				// The ranges here match the limits of the add and subtract buttons. Out-of-range
				// values, a missing HeroUIDataManager or a non-hero state leave every label
				// unchanged.
				if(level > 0 && level <= 30 && step >= 0 && step <= 5 &&
					HeroUIDataManager.Instance != null && _charState == CharTypeEnum.kHero)
				{
					// Stats come from HeroUIDataManager for the given level and enchant step and
					// are shown with thousands separators, for example 12345 becomes "12,345".
					HeroUIConst.HeroStatus heroStatus = HeroUIDataManager.Instance.HeroStatusGet(_s2HeroData, level, step);

					this._s2CharLevelLabel.text		= level.ToString();
					this._s2CharAttackLabel.text	= heroStatus.attack.ToString("N0");
					this._s2CharDefenseLabel.text	= heroStatus.defense.ToString("N0");
					this._s2CharHpLabel.text		= heroStatus.hp.ToString("N0");
					this._s2CharTypeLabel.text		= LabelCharacterType(_s2HeroData.HeroType);
					this.ShowGetWay(_s2HeroData.GetWay);
				}
			}

			/// <summary>
			///  영웅의 type 값에 따라 분류.
			/// </summary>
			/// <param name="type"></param>
			/// <returns></returns>
			string LabelCharacterType(int type)
			{
				string result = string.Empty;
				// Compares against HeroSlot.HeroType values cast to int; any other value,
				// including an unknown type, falls back to the attack-type text.
				if(type == (int)HeroSlot.HeroType.AttackType)
				{
					result = InGameMessageTable.GetPropertyFromLanguage("AttackType");
				}
				else if(type == (int)HeroSlot.HeroType.DefenseType)
				{
					result = InGameMessageTable.GetPropertyFromLanguage("DefenseType");
				}
				else if(type == (int)HeroSlot.HeroType.SupportType)
				{
					result = InGameMessageTable.GetPropertyFromLanguage("SupportType");
				}
				else
				{
					result = InGameMessageTable.GetPropertyFromLanguage("AttackType");
				}
				return result;
			}

			/// <summary>
			/// 캐릭터 모델 출력.
			/// </summary>
			private void DisplayModel()
			{
				// Builds the resource path as the character folder prefix plus the table's
				// DataCode; with neither hero nor pet data it returns and keeps any model already
				// shown.
				string dataCode = string.Empty;
				if(_s2HeroData != null)
				{
					dataCode = ResourceManager.CharacterPath() + _s2HeroData.DataCode;
				}
				else if(_s2PetData != null)
				{
					dataCode = ResourceManager.CharacterPath() + _s2PetData.DataCode;
				}
				else
				{
					return;
				}

				GameObject obj = ResourceManager.Instance.RetrieveObject<GameObject>(dataCode);
				if(obj != null)
				{
					// The previous model is destroyed only once a new prefab has loaded, so a
					// failed load leaves the old model on screen.
					if(_s2CharModelObj != null)
					{
						NGUITools.DestroyImmediate(_s2CharModelObj);
					}
					this._s2CharModelObj = NGUITools.AddChild(_s2ModelRoot, obj);

					// The UICharacter component, particle scale and layer are applied to the new
					// instance. SetChildLayer puts every child on the same layer as the root so
					// the whole model renders on that layer.
					UICharacter uiPort = this._s2CharModelObj.AddComponent<UICharacter>();
					uiPort.SetParticleScale(200);
					uiPort.gameObject.layer = 15;
					NGUITools.SetChildLayer(uiPort.gameObject.transform, 15);
				}
			}

			/// <summary>
			/// Character의 skill 출력.
			/// </summary>
			/// <param name="skills"></param>
			private void ShowSkills(int[] skills)
			{
				// An empty skill array or no buttons leaves the buttons and _s2SkillInfos exactly
				// as the previous hero left them.
				if(0 < skills.Length && 0 < _s2CharSkillButtons.Length)
				{
					_s2SkillInfos.Clear();

					ActiveSkillLevelData skillInfo = null;
					for(int idx = 0; idx < _s2CharSkillButtons.Length; idx++)
					{
						// Buttons past the end of the skill array, or with an ID of zero or less,
						// are hidden. For example, skills {11, 0} with four buttons shows only
						// button 0.
						if(idx < skills.Length && 0 < skills[idx])
						{
							_s2CharSkillButtons[idx].gameObject.SetActive(true);
							// Level 0 data is requested. A null result keeps the button visible
							// with its old sprite and adds nothing to _s2SkillInfos, so later
							// entries shift down one slot.
							skillInfo = ActiveSkillLevelTable.GetPropertySkillData(skills[idx], 0);
							if(skillInfo != null)
							{
								_s2SkillInfos.Add(skillInfo);
								_s2CharSkillButtons[idx].normalSprite = skillInfo.skillInfoData.SkillIcon;
							}
						}
						else
						{
							_s2CharSkillButtons[idx].gameObject.SetActive(false);
						}
					}
				}
			}

			/// <summary>
			/// character get way 정보 출력.
			/// </summary>
			/// <param name="getWay"></param>
			private void ShowGetWay(GetWayEnum getWay)
			{
				// With kUnknown, no label or no localized text, the label keeps whatever it showed
				// for the previous hero.
				if(getWay != GetWayEnum.kUnknown && _s2CharGetLocationLabel != null)
				{
					string result = InGameMessageTable.GetPropertyFromLanguage(getWay.ToString());
					if(!string.IsNullOrEmpty(result))
					{
						this._s2CharGetLocationLabel.text = result;
					}
				}
			}
		#endregion CharacterInfo

		#region ItemInfo
			/// <summary>
			/// 아이템 정보 UI Open
			/// </summary>
			/// <param name="stageType"></param>
			/// <param name="itemData"></param>
			public void Show(StageTypeEnum stageType, EquipItemTableData itemData)
			{
				if(stageType != StageTypeEnum.kUnknown && _stageObjs[(int)stageType] != null && itemData != null)
				{
					// Only weapon, armor, accessory and attribute items open this stage; other
					// types are ignored and the panel is not opened.
					if(itemData.ItemType == ItemTypeEnum.kWeapon ||
						itemData.ItemType == ItemTypeEnum.kArmor ||
						itemData.ItemType == ItemTypeEnum.kAccessory ||
						itemData.ItemType == ItemTypeEnum.kAttribute)
					{
						// This stage needs exactly three main info objects. Index 0 is shared, and
						// 1 and 2 are switched between attribute and non-attribute items.
						if(_s3MainInfoObjs.Length == 3 &&
							_s3MainInfoObjs[0] != null &&
							_s3MainInfoObjs[1] != null &&
							_s3MainInfoObjs[2] != null)
						{
							ShowStage(stageType);
							// 공통
							_s3MainInfoObjs[0].SetActive(true);

							if(_s3ItemNameLabel != null)
							{
								_s3ItemNameLabel.text = itemData.name;
							}
							if(_s3ItemImage != null)
							{
								_s3ItemImage.spriteName = itemData.Icon_Name;
							}
							// Star count drives how many grade sprites SetGradeStar3 turns on.
							this.SetGradeStar3(itemData.Star);

							// SetItem 중 어트리뷰트.
							if(itemData.ItemType == ItemTypeEnum.kAttribute)
							{
								_s3MainInfoObjs[1].SetActive(false);
								_s3MainInfoObjs[2].SetActive(true);

								string typeStr = InGameMessageTable.GetPropertyFromLanguage("ItemType_Attribute");
								if(_s3ItemTypeLabel != null && !string.IsNullOrEmpty(typeStr))
								{
									_s3ItemTypeLabel.text = typeStr;
								}

								if(_s3ItemImage != null && _s3ItemImageBack != null)
								{
									_s3ItemImage.spriteName = itemData.Icon_Name;
									_s3ItemImageBack.gameObject.SetActive(true);
									// Attribute icons are forced to 80x80 and shown over a
									// background sprite. The original size is kept for later
									// non-attribute items.
									if(_s3ItemImageWidth == 0)
									{
										_s3ItemImageWidth = _s3ItemImage.width;
										_s3ItemImageHeight = _s3ItemImage.height;
									}
									_s3ItemImage.width = 80;
									_s3ItemImage.height = 80;
								}
							}
							else
							{
								// Non-attribute items restore the image size saved earlier, but
								// only if an attribute item has already captured it; otherwise the
								// prefab size is left untouched.
								_s3MainInfoObjs[1].SetActive(true);
								_s3MainInfoObjs[2].SetActive(false);

								if(_s3ItemTypeLabel != null)
								{
									_s3ItemTypeLabel.text = string.Empty;
								}

								if(_s3ItemImageBack != null)
								{
									_s3ItemImageBack.gameObject.SetActive(false);
								}
								if(_s3ItemImage != null && _s3ItemImageWidth > 0)
								{
									_s3ItemImage.width = _s3ItemImageWidth;
									_s3ItemImage.height = _s3ItemImageHeight;
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// CharacterInfo의 grade 출력.
			/// </summary>
			/// <param name="grade"></param>
			private void SetGradeStar2(int grade)
			{
				if(_s2LblGrade != null)
				{
					// Non-positive grades show "0" rather than a negative or empty value.
					if(grade > 0)
					{
						_s2LblGrade.text = grade.ToString();
					}
					else
					{
						// grade가 잘못될 경우
						_s2LblGrade.text = "0";
					}
				}
			}

			/// <summary>
			/// 아이템별로 다른 Grade를 출력.
			/// </summary>
			/// <param name="grade"></param>
			private void SetGradeStar3(int grade)
			{
				// A grade from 0 to the sprite count is accepted; larger or negative grades leave
				// the sprites as they were. With 5 sprites and grade 3, sprites 0 to 2 turn on and
				// 3 to 4 turn off.
				if(0 <= grade && grade <= _s3ItemGrade.Length && _s3GradeRoot != null)
				{
					// 등급 출력 설정.
					for(int idx = 0; idx < _s3ItemGrade.Length; idx++)
					{
						if(idx < grade)
						{
							_s3ItemGrade[idx].gameObject.SetActive(true);
						}
						else
						{
							_s3ItemGrade[idx].gameObject.SetActive(false);
						}
					}

					// 위치 조정.
					_s3GradeRoot.Reposition();
				}
			}
		#endregion ItemInfo

		#region ClickMethods

		/// <summary>
		/// 아이템 정보 닫기.
		/// </summary>
		public void OnClickItemInfo()
		{
			// Closes only the stage recorded in _stageState; the panel itself stays active.
			_stageObjs[(int)_stageState].gameObject.SetActive(false);
		}

		/// <summary>
		/// 캐릭터 Level 증가.
		/// </summary>
		public void OnClickAddLevel()
		{
			// Pre-increment stores the new level before it is passed on. At level 30 the click
			// does nothing, so with 29 the preview moves to 30 and stops.
			if(_s2CharLevel < 30)
			{
				this.OnClickInfoChange(++_s2CharLevel, _s2CharEnchant);
			}
		}

		/// <summary>
		/// 캐릭터 Level 감소.
		/// </summary>
		public void OnClickSubtractLevel()
		{
			if(_s2CharLevel > 1)
			{
				this.OnClickInfoChange(--_s2CharLevel, _s2CharEnchant);
			}
		}

		/// <summary>
		/// 캐릭터 Step 증가.
		/// </summary>
		public void OnClickAddStep()
		{
			// Step runs from 0 to 5 and is sent with the current level so both stay in sync with
			// the labels.
			if(_s2CharEnchant < 5)
			{
				this.OnClickInfoChange(_s2CharLevel, ++_s2CharEnchant);
			}
		}

		/// <summary>
		/// 캐릭터 Step 감소.
		/// </summary>
		public void OnClickSubtractStep()
		{
			if(_s2CharEnchant > 0)
			{
				this.OnClickInfoChange(_s2CharLevel, --_s2CharEnchant);
			}
		}

		/// <summary>
		/// The four skill handlers pass 1-based positions, and each checks that the list holds that
		/// many entries before asking ShowToolTip.
		/// </summary>
		public void OnclickSkill1()
		{
			if(1 <= _s2SkillInfos.Count)
			{
				this.ShowToolTip(1);
			}
		}

		public void OnclickSkill2()
		{
			if(2 <= _s2SkillInfos.Count)
			{
				this.ShowToolTip(2);
			}
		}

		public void OnclickSkill3()
		{
			if(3 <= _s2SkillInfos.Count)
			{
				this.ShowToolTip(3);
			}
		}

		public void OnclickSkill4()
		{
			if(4 <= _s2SkillInfos.Count)
			{
				this.ShowToolTip(4);
			}
		}

		/// <summary>
		/// Takes a 1-based position and converts it to a list index after the camera lookup. The
		/// tooltip is anchored at the screen point of the matching _skillPositions entry, so that
		/// array must follow the button order.
		/// </summary>
		private void ShowToolTip(int skill)
		{
			if(0 < skill && skill <= _s2SkillInfos.Count)
			{
				if(_mainCamera == null)
				{
					// The camera is found by its exact GameObject name among the enabled cameras;
					// if none matches, the tooltip is skipped and the search repeats on the next
					// click.
					_mainCamera = Array.Find(Camera.allCameras, delegate (Camera cam) { return cam.name == "Stage2(CharInfo)"; });
				}

				if(_s2HeroData != null && _mainCamera != null)
				{
					skill--;
					if(skill < _s2SkillInfos.Count && _s2SkillInfos[skill] != null && skill < _skillPositions.Length && _skillPositions[skill] != null && CommonUI.Instance != null)
					{
						CommonUI.Instance.ToolTip(_s2SkillInfos[skill].skillInfoData.Name,
							_s2SkillInfos[skill].optionDesc,
							_mainCamera.name,
							_mainCamera.WorldToScreenPoint(_skillPositions[skill].transform.position));
					}
				}
			}
		}


		/// <summary>
		/// 캐릭터 정보 닫기
		/// </summary>
		public void OnClickInfoClose()
		{
			Hide();
		}
		#endregion ClickMethods

		#region UserInfo
			/// <summary>
			/// 타향구 방문 UI Open
			/// </summary>
			/// <param name="userId"></param>
			public void Show(StageTypeEnum stageType, string userId, string userName)
			{
				// Both the id and the display name are required; they are kept so the button
				// handlers below can act on this user.
				if(stageType == StageTypeEnum.kUserInfo &&
					!string.IsNullOrEmpty(userId) &&
					!string.IsNullOrEmpty(userName))
				{
					this.ShowStage(StageTypeEnum.kUserInfo);
					this._s1UserNickNameLbl.text = userName;
					this._s1UserId = userId;
					this._s1UserName = userName;
				}
			}

			/// <summary>
			/// 타향구 전송 요청.
			/// </summary>
			public void OnClickShowUser()
			{
				// Sends the visit request for the stored user and closes the panel, even when no
				// id was stored.
				if(!string.IsNullOrEmpty(_s1UserId))
                	SomeoneUI.Instance.Send_C2S_Someone_Hero(_s1UserId, _s1UserName);
				Hide();
			}

			/// <summary>
			/// 친구 신청 요청.
			/// </summary>
			public void OnClickRequestFriend()
			{
				// Friend requests go through a MessageBoxUI confirmation that receives the stored
				// id and name; the panel closes either way.
				if(!string.IsNullOrEmpty(_s1UserId))
					MessageBoxUI.Instance.PushMessageBoxForRequestFriend(true, _s1UserId, _s1UserName);
				Hide();
			}

			/// <summary>
			/// 채팅 차단 유저 추가.
			/// </summary>
			public void OnClickBlockChatUser()
			{
				// Blocking is keyed by the display name, not the id.
				if(!string.IsNullOrEmpty(_s1UserName) && ChattingUI.Instance != null)
					ChattingUI.Instance.AskBlockChatUser(_s1UserName);
				Hide();
			}

			/// <summary>
			/// 채팅 차단 유저 목록.
			/// </summary>
			public void OnClickBlockChatUserList()
			{
				// Hiding first closes the user-info stage before ChattingUI shows either the block
				// list or its empty-list notice.
				Hide();
				if(ChattingUI.Instance != null)
				{
					if(ChattingUI.Instance.IsBlockUser)
					{
						ChattingUI.Instance.ShowBlockChatUserList();
					}
					else
					{
						ChattingUI.Instance.NoBlockChatuser();
					}
				}
			}

			public void None()
			{
			}
		#endregion UserInfo

		#region SetItemInfo
			public void Show(StageTypeEnum stageType, int setItemID, Vector3 position)
			{
				// A zero position is treated as missing. The set ID must be positive, and the item
				// table must be loaded.
				if (stageType == StageTypeEnum.kSetItemInfo && 0 < setItemID && position != Vector3.zero &&
					Table<ItemTableData>.DataList != null)
				{
					ShowStage(stageType);

					if(_s4ObjPosition != null)
					{
						// Only x and y are taken from the caller; z is forced to 0.
						_s4ObjPosition.transform.position = new Vector3(position.x, position.y, 0);

						// 아이템 카드 설정.
						ItemTableData itemTblData = null;

						// Cards 0, 1 and 2 show the set's weapon, armor and accessory. Each is the
						// first table match on SetID and type, and a card with no match is hidden.
						int idx = 0;
						if(idx < _s4ItemCards.Length && _s4ItemCards[idx] != null)
						{
							ItemTableData weaponItemData = Array.Find(Table<ItemTableData>.DataList, delegate (ItemTableData item)
							{
								return item != null && item.SetID == setItemID && item.ItemType == ItemTypeEnum.kWeapon;
							});

							if(weaponItemData != null)
							{
								// The first piece found supplies the set options below. If the set
								// has no weapon but has armor, the armor's SetOptionType and
								// SetOptionPoint are used.
								if(itemTblData == null)
								{
									itemTblData = weaponItemData;
								}
								_s4ItemCards[idx].Show();
								_s4ItemCards[idx].Setup(weaponItemData);
							}
							else
							{
								_s4ItemCards[idx].Hide();
							}
						}

						idx = 1;
						if(idx < _s4ItemCards.Length && _s4ItemCards[idx] != null)
						{
							ItemTableData armorItemData = Array.Find(Table<ItemTableData>.DataList, delegate (ItemTableData item)
							{
								return item != null && item.SetID == setItemID && item.ItemType == ItemTypeEnum.kArmor;
							});

							if(armorItemData != null)
							{
								if(itemTblData == null)
								{
									itemTblData = armorItemData;
								}
								_s4ItemCards[idx].Show();
								_s4ItemCards[idx].Setup(armorItemData);
							}
							else
							{
								_s4ItemCards[idx].Hide();
							}
						}

						idx = 2;
						if(idx < _s4ItemCards.Length && _s4ItemCards[idx] != null)
						{
							ItemTableData accesoryItemData = Array.Find(Table<ItemTableData>.DataList, delegate (ItemTableData item)
							{
								return item != null && item.SetID == setItemID && item.ItemType == ItemTypeEnum.kAccessory;
							});

							if(accesoryItemData != null)
							{
								if(itemTblData == null)
								{
									itemTblData = accesoryItemData;
								}
								_s4ItemCards[idx].Show();
								_s4ItemCards[idx].Setup(accesoryItemData);
							}
							else
							{
								_s4ItemCards[idx].Hide();
							}
						}

						// 아이템 옵션 설정.
						if(itemTblData != null && Table<OptionTableData>.DataList != null)
						{
							int divider = 0;

							// Walks every name label. Options that are missing, kNONE_OPTION or
							// have a non-positive point hide their name label, but the value label
							// keeps its last text.
							for(int itemOptIdx = 0; itemOptIdx < _s4LblItemOptionNames.Length; itemOptIdx++)
							{
								if(itemOptIdx < itemTblData.SetOptionType.Length &&
									itemTblData.SetOptionType[itemOptIdx] != OptionTypeEnum.kNONE_OPTION &&
									itemOptIdx < itemTblData.SetOptionPoint.Length &&
									0 < itemTblData.SetOptionPoint[itemOptIdx] &&
									
									itemOptIdx < _s4LblItemOptionNames.Length &&
									_s4LblItemOptionNames[itemOptIdx] != null &&
									
									itemOptIdx < _s4LblItemOptionValues.Length &&
									_s4LblItemOptionValues[itemOptIdx] != null)
								{
									OptionTableData optionData = OptionTable.GetPropertyFromOptionType(itemTblData.SetOptionType[itemOptIdx]);
									if(optionData != null)
									{
										if(_s4LblItemOptionNames[itemOptIdx].gameObject.activeSelf == false)
										{
											_s4LblItemOptionNames[itemOptIdx].gameObject.SetActive(true);
										}
										_s4LblItemOptionNames[itemOptIdx].text = optionData.name;
										
										divider = optionData.Divide_1;
										// With a Divide_1 of 100 the point is divided by 100 in
										// integer math and shown as a percent, so 1550 becomes
										// "15%". Any other divide value shows the raw point, for
										// example 1550 becomes "1,550".
										if(divider == 100)
										{
											divider = itemTblData.SetOptionPoint[itemOptIdx] / divider;
											_s4LblItemOptionValues[itemOptIdx].text = divider.ToString("N0") + "%";
										}
										else
										{
											_s4LblItemOptionValues[itemOptIdx].text = itemTblData.SetOptionPoint[itemOptIdx].ToString("N0");
										}
									}
									else
									{
										if(_s4LblItemOptionNames[itemOptIdx].gameObject.activeSelf)
										{
											_s4LblItemOptionNames[itemOptIdx].gameObject.SetActive(false);
										}
									}
								}
								else if(itemOptIdx < _s4LblItemOptionNames.Length &&
									_s4LblItemOptionNames[itemOptIdx] != null &&
									_s4LblItemOptionNames[itemOptIdx].gameObject.activeSelf)
								{
									_s4LblItemOptionNames[itemOptIdx].gameObject.SetActive(false);
								}
							}
						}
					}
				}
			}
		#endregion

		#region ChatBlockListInfo
			/// <summary>
			/// 채팅 차단 목록.
			/// </summary>
			public void Show(StageTypeEnum stageType, List<string> blockList)
			{
				// A null or empty list opens nothing; the caller handles the empty case, as
				// OnClickBlockChatUserList does through NoBlockChatuser.
				if(stageType == StageTypeEnum.kChatBlockInfo && blockList != null && 0 < blockList.Count)
				{
					if(_s5ChatBlockList != null)
					{
						ShowStage(stageType);

						_s5BlockListCnt = blockList.Count;

						// When the pool is smaller than the list, one new slot is instantiated per
						// name on top of the existing ones. A pool of 2 with 5 names grows to 7,
						// and the last two are hidden below.
						if(_s5ChatBlockList.Count < _s5BlockListCnt)
						{
							GameObject tmpObj = null;
							CommonInfoBlockChatSlot tmpBlockSlot = null;

							for(int nextCnt = 0; nextCnt < _s5BlockListCnt; nextCnt++)
							{
								// Slots whose prefab lacks CommonInfoBlockChatSlot are still added
								// to the table, but they are not pooled or filled.
								tmpObj = NGUITools.AddChild(this._s5ObjChatBlockTableRoot.gameObject, _s5ObjChatBlockSlot);
								if(tmpObj != null)
								{
									tmpBlockSlot = tmpObj.GetComponent<CommonInfoBlockChatSlot>();
									if(tmpBlockSlot != null)
									{
										_s5ChatBlockList.Add(tmpBlockSlot);
									}
								}
							}
						}

						if(_s5ChatBlockList.Count >= _s5BlockListCnt)
						{
							for(int setCount = 0; setCount < _s5ChatBlockList.Count; setCount++)
							{
								// Slots are filled in list order with the drag camera, and slots
								// past the list length are hidden. All slots stay hidden if the
								// camera is not wired.
								if(setCount < _s5BlockListCnt && _s5CamChatBlock != null)
								{
									_s5ChatBlockList[setCount].gameObject.SetActive(true);
									_s5ChatBlockList[setCount].Setup(blockList[setCount], _s5CamChatBlock);
								}
								else
								{
									_s5ChatBlockList[setCount].gameObject.SetActive(false);
								}
							}

							// The spring is disabled before the camera is snapped back to the
							// origin, so the list reopens at the top instead of animating. The
							// table then repositions the visible slots.
							_s5CamSpringPosition.enabled = false;
							_s5CamChatBlock.transform.localPosition = Vector3.zero;
							_s5ObjChatBlockTableRoot.repositionNow = true;
						}
					}

					// The vertical drag scale is 1 only when the names exceed one page of 3 slots,
					// so short lists cannot be dragged.
					if(_s5BlockListCnt > S5_ONEPAGESLOTNUM)
					{
						_s5CamChatBlock.scale.y = 1.0f;
					}
					else
					{
						_s5CamChatBlock.scale.y = 0.0f;
					}
				}
			}

			/// <summary>
			/// Keeps _s5BlockListCnt in step as names are added or removed elsewhere and recomputes
			/// the vertical drag scale. The count never drops below zero, so removing from 4 names
			/// gives 3 and scale 0.
			/// </summary>
			public void ChatBlockListScroll(bool isAdd)
			{
				if(isAdd)
				{
					if(0 <= _s5BlockListCnt)
					{
						_s5BlockListCnt++;
						if(_s5BlockListCnt > S5_ONEPAGESLOTNUM)
						{
							_s5CamChatBlock.scale.y = 1.0f;
						}
						else
						{
							_s5CamChatBlock.scale.y = 0.0f;
						}
					}
				}
				else
				{
					if(0 < _s5BlockListCnt)
					{
						_s5BlockListCnt--;
						if(_s5BlockListCnt > S5_ONEPAGESLOTNUM)
						{
							_s5CamChatBlock.scale.y = 1.0f;
						}
						else
						{
							_s5CamChatBlock.scale.y = 0.0f;
						}
					}
				}
			}
		#endregion ChatBlockListInfo

		#region Stage6 Sell Heroes
			///<summary>
			/// 캐릭터/펫 판매 UI 출력.
			///</summary>
			public void ShowSellHeroes()
			{
				// Always starts on toggle 0, the first grade option.
				ShowStage(StageTypeEnum.kSellHeroes);

				this._s6SelectState = 0;
				// If toggle 0 is already on, the price is set directly. Otherwise it is switched
				// on, and NGUI then notifies the toggle's change listeners, which are expected to
				// run OnClickSellHeroes.
				if(_s6TglSellHeroes != null && _s6TglSellHeroes[_s6SelectState] != null)
				{
					if(_s6TglSellHeroes[_s6SelectState].value)
					{
						SetSellHeroesPrice(_s6SelectState);
					}
					else
					{
						_s6TglSellHeroes[_s6SelectState].value = true;
					}
				}
				else
				{
					// A missing toggle array or first toggle reports code 6 to HeroTeamUI and
					// closes the panel.
					if(HeroTeamUI.Instance != null)
					{
						HeroTeamUI.Instance.ClientError(HeroTeamUI.ClientErrorEnum.kheroSellSeriesPopup, 6);
					}
					Hide();
				}
			}

			public void OnClickSellHeroes(UIToggle selectTgl)
			{
				// Toggles turning off are ignored, so only the newly selected toggle in a group
				// triggers a price update.
				if(selectTgl != null && selectTgl.value)
				{
					int maxCnt = (int)SellHeroesEnum.kMax;
					// Requires exactly kMax (4) toggles. Every toggle that is on updates the
					// selection and price, so the highest index that is on wins.
					if(_s6TglSellHeroes != null && _s6TglSellHeroes.Length == maxCnt)
					{
						for(int tglCheckIdx = 0; tglCheckIdx < maxCnt; tglCheckIdx++)
						{
							if(_s6TglSellHeroes[tglCheckIdx] != null && _s6TglSellHeroes[tglCheckIdx].value)
							{
								this._s6SelectState = tglCheckIdx;
								SetSellHeroesPrice(tglCheckIdx);
							}
						}
					}
				}
			}

			/// <summary>
			/// 판매버튼 클릭.
			/// </summary>
			public void OnClickSellHeroesConfirm()
			{
				if(HeroTeamUI.Instance != null)
				{
					// Passes the stored toggle index, which matches a SellHeroesEnum value, then
					// closes the panel whether or not HeroTeamUI exists.
					HeroTeamUI.Instance.OnClickSellHeroesConfirm(_s6SelectState);
				}

				Hide();
			}

			public void OnClickSellHeroesCancel()
			{
				Hide();
			}

			private void SetSellHeroesPrice(int idx)
			{
				if(HeroTeamUI.Instance != null && _s6LblSellPrice != null && _s6BtnSellConfirm != null)
				{
					// The price sign picks the outcome. A positive price is shown with separators
					// and enables confirm, zero shows "0" and disables it, and a negative price
					// closes the panel and reports code 5.
					int returnPrice = HeroTeamUI.Instance.GetPriceSellHeroes((SellHeroesEnum)idx);
					if(returnPrice > 0)
					{
						_s6LblSellPrice.text = returnPrice.ToString("N0");
						_s6BtnSellConfirm.isEnabled = true;
					}
					else if(returnPrice == 0)
					{
						_s6LblSellPrice.text = "0";
						_s6BtnSellConfirm.isEnabled = false;
					}
					else
					{
						Hide();
						HeroTeamUI.Instance.ClientError(HeroTeamUI.ClientErrorEnum.kheroSellSeriesPopup, 5);
					}
				}
				else
				{
					// Missing HeroTeamUI, price label or confirm button closes the panel and, when
					// HeroTeamUI exists, reports code 4.
					Hide();
					if(HeroTeamUI.Instance != null)
					{
						HeroTeamUI.Instance.ClientError(HeroTeamUI.ClientErrorEnum.kheroSellSeriesPopup, 4);
					}
				}
			}
		#endregion Stage6 Sell Heroes
}
