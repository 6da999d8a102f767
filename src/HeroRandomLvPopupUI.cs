/*
 * Runs a gem-paid random hero level-up: Setup opens the ask panel for one hero, OnClickRandomLv
 * checks the player's gems against _gemPrice and sends the request through HeroInven, and
 * OnAfterRandomLv handles the server reply. On success it swaps to the result panel and starts the
 * LevelUpEffect coroutine, which fills the experience gauge one level at a time from the hero's
 * previous state to the new level, keeping the buttons disabled until it finishes. _gemPrice is
 * loaded by Localization on the first Show, and _level, taken from the reply, decides whether
 * OnClickClose2 opens the max-level reward popup. Every failure goes through ClientError, which
 * shows a message box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroRandomLvPopupUI : MonoBehaviour
{
	/// <summary>
	/// Entries below 98 are raised on the client; kServerPass has the same raw value as the result
	/// code that OnAfterRandomLv compares against, and any entry without its own case in
	/// ClientError has its number written into the generic message.
	/// </summary>
	public enum ClientErrorEnum
	{
		kUnknown				= 0,
		kNeedGem,					// 젬이 부족할때
		kNoHeroUID,
		kMaxHeroLevel,
		kServerPass	= 98,
		kServerError = 99,
		kServerDataException	= 101,
	}

	public GameObject _objAsk;
    public UILabel _txtAskExplain;
    public UILabel _lblAskLevelUpScope;
    public UILabel _txtAskGemPrice;
    public UILabel _txtAskBtnClose;
    public UILabel _txtAskBtnConfirm;

    public GameObject _objResult;
    public UILabel _txtResultTitle;
    public UILabel _txtResultAttackA;
    public UILabel _txtResultDefenseA;
    public UILabel _txtResultHpA;
    public UILabel _txtResultAttackB;
    public UILabel _txtResultDefenseB;
    public UILabel _txtResultHpB;
    public UILabel _txtResultGemPrice;
    public UILabel _txtResultBtnClose;
    public UILabel _txtResultBtnContinue;
    public UILabel _txtResultBtnClose2;

    public UISprite _imgResultLevelGauge;
    public UILabel _lblResultAttackA;
    public UILabel _lblResultDefenseA;
    public UILabel _lblResultHpA;
    public UILabel _lblResultAttackB;
    public UILabel _lblResultDefenseB;
    public UILabel _lblResultHpB;
    public UILabel _lblResultLevel;
    public UILabel _lblResultLevelPercent;
    public UILabel _lblResultLevelUp1;

    public UIButton _btnResultContinue;
    public UIButton _btnClose_1;
    public UIButton _btnClose_2;

    private QuestHeroMaxLvRewardUI _maxLevelRewardUI;
    public GameObject _maxLevelRewardPrefab;

    /// <summary>
    /// Set by Setup and reset to 0 by Hide; it is the hero id sent with the level-up request.
    /// </summary>
    private int _uid;
    /// <summary>
    /// Holds the level from the last successful reply, not the level passed to Setup; OnClickClose2
    /// compares it with 30.
    /// </summary>
    private int _level;
    /// <summary>
    /// Only filled in by Localization, so it stays 0 until the first Show and also when either gem
    /// label is unassigned.
    /// </summary>
    private int _gemPrice;
    public Animation _heroRandomLvAni;

	/// <summary>
	/// Makes Show run Localization once, so the table texts and the gem price are read only on the
	/// first opening.
	/// </summary>
	bool _isFirstShow = true;

    /// <summary>
    /// Filled in lazily by LevelUpEffect the first time it is needed, then reused on later runs.
    /// </summary>
    private string _strResultLvUp1 = string.Empty;
    private string _strResultLvUp2 = string.Empty;

	// Use this for initialization
	void Start () 
	{
	}

	void Localization()
	{
		if (_txtAskExplain != null)
			_txtAskExplain.text = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_txtAskExplain");

		if(_txtAskGemPrice != null && _txtResultGemPrice != null)
		{
			// The price is taken from the Note field of the global table row and copied to both
			// gem labels, so both panels show the same cost.
			_gemPrice = Table<GlobalTableData>.GetProperty("HeroRandomLevUpJewelCount").Note;
			_txtAskGemPrice.text = _gemPrice.ToString();
			_txtResultGemPrice.text = _txtAskGemPrice.text;
		}

		if (_txtAskBtnClose != null)
			_txtAskBtnClose.text = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_txtAskBtnClose");

		if (_txtAskBtnConfirm != null)
			_txtAskBtnConfirm.text = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_txtAskBtnConfirm");

		if (_txtResultTitle != null)
			_txtResultTitle.text = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_txtResultTitle");

		if (_txtResultAttackA != null && _txtResultAttackB != null)
		{
			_txtResultAttackA.text = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_txtResultAttack");
			_txtResultAttackB.text = _txtResultAttackA.text;
		}

		if (_txtResultDefenseA != null && _txtResultDefenseB != null)
		{
			_txtResultDefenseA.text = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_txtResultDefense");
			_txtResultDefenseB.text = _txtResultDefenseA.text;
		}

		if (_txtResultHpA != null && _txtResultHpB != null)
		{
			_txtResultHpA.text = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_txtResultHp");
			_txtResultHpB.text = _txtResultHpA.text;
		}

		// When all three close labels exist, this overwrites the ask-panel close text set a few
		// lines above with the shared close key, so this later assignment wins.
		if (_txtAskBtnClose != null && _txtResultBtnClose != null && _txtResultBtnClose2 != null)
		{
			_txtAskBtnClose.text = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_txtBtnClose");
			_txtResultBtnClose.text = _txtAskBtnClose.text;
			_txtResultBtnClose2.text = _txtAskBtnClose.text;
		}

		if (_txtResultBtnContinue != null)
			_txtResultBtnContinue.text = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_txtResultBtnContinue");
	}

	public void Show()
	{
		if (_isFirstShow)
		{
			Localization();
			_isFirstShow = false;
		}

		if (_objAsk != null)
		{
			_objAsk.SetActive(true);
		}

		if (_objResult != null)
		{
			_objResult.SetActive(false);
		}

		// Hides a reward popup left over from an earlier run, so a reopened popup starts on the
		// ask panel alone.
		if(_maxLevelRewardUI != null)
		{
			_maxLevelRewardUI.Hide();
		}

		if(!gameObject.activeSelf)
			gameObject.SetActive(true);
	}

	public void Hide()
	{
		// Clearing the id means a later request needs a new Setup call to target a hero.
		_uid = 0;

		if (_objAsk != null && _objAsk.activeSelf)
		{
			_objAsk.SetActive(false);
		}

		if (_objResult != null && _objResult.activeSelf)
		{
			_objResult.SetActive(false);
		}

		if(_maxLevelRewardUI != null)
		{
			_maxLevelRewardUI.Hide();
		}

		if(gameObject.activeSelf)
			gameObject.SetActive(false);
	}

	public void Setup(int uid, int level)
	{
		// A uid or level of zero or less is ignored entirely: the popup is neither shown nor
		// changed.
		if (uid > 0 && level > 0)
		{
			Show();

			_uid = uid;

			if (_lblAskLevelUpScope != null)
			{
				RandomLevelUpInfoTableData data = RandomLevelUpInfoTable.GetPropertyFromLevel(level);
				if (data != null)
				{
					string format = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_lblAskLevelUpScope");
					// The localized format gets the table's Min as {0} and Max as {1}; when no row
					// exists for the level, the label is left blank.
					_lblAskLevelUpScope.text = string.Format(format, data.Min, data.Max);
				}
				else
				{
					_lblAskLevelUpScope.text = string.Empty;
				}
			}
			
            // LevelUpEffect disables these buttons while it animates, and deactivating the object
            // stops coroutines, so they are enabled again here in case an earlier animation was
            // cut off.
            if (_btnResultContinue != null)
            {
            	_btnResultContinue.isEnabled = true;
            }

            if (_btnClose_1 != null)
            {
            	_btnClose_1.isEnabled = true;
            }

            if (_btnClose_2 != null)
            {
            	_btnClose_2.isEnabled = true;
            }
		}
	}

	public void OnClickClose()
	{
		// Closes every managed popup, not only this one.
		ManagementPopupUI.Instance.HideAll();
	}

	public void OnClickClose2()
	{
		// The reward popup is created only once, as a child of this object, and then reused on
		// later clicks.
		if(_maxLevelRewardUI == null && _maxLevelRewardPrefab != null)
		{
			GameObject instantiatedGameObj = NGUITools.AddChild(gameObject, _maxLevelRewardPrefab);
			if(instantiatedGameObj != null)
			{
				_maxLevelRewardUI = instantiatedGameObj.GetComponent<QuestHeroMaxLvRewardUI>();
				UIPanel iPanel = instantiatedGameObj.GetComponent<UIPanel>();
				UIPanel rPanel = ManagementPopupUI.Instance.gameObject.GetComponent<UIPanel>();
				if( iPanel != null && rPanel != null)
				{
					// Placing its panel one depth above the ManagementPopupUI panel makes the
					// reward popup draw on top of the other popups.
					iPanel.depth = rPanel.depth + 1;
				}
			}
		}

		if(_maxLevelRewardUI != null)
		{
			// Asks the server for the hero inventory again so it reflects the new level before the
			// result panel goes away.
			HeroInven.Instance.Send_C2S_Hero_Inven();

			_objResult.gameObject.SetActive(false);
			// The reward popup appears only when the last reply reached level 30, and
			// AfterClickClose2 runs when it closes.
			if(_level == 30)
				_maxLevelRewardUI.Show(AfterClickClose2, _uid);
		}
		else
		{
			// If the prefab is missing or has no reward component, the button acts as a plain
			// close.
			OnClickClose();
		}
	}

	void AfterClickClose2()
	{
		ManagementPopupUI.Instance.HideAll();
	}

	public void OnClickRandomLv()
	{
		if (HeroInven.Instance != null && UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null)
		{
			// Uses the cached price, so a player short of gems is sent to the shop prompt without
			// any request reaching the server.
			if(UserInfo.Instance.UserInfoData.gem < _gemPrice)
			{
				ClientError(ClientErrorEnum.kNeedGem);
			}
			else
			{ 
				// OnAfterRandomLv is the callback that receives the server reply for this request.
				HeroInven.Instance.HeroRandomLevel(OnAfterRandomLv, _uid, _gemPrice);
			}
		}
	}

	/// <summary>
	/// 랜덤으로 영웅 레벨업 결과 서버패킷 받을때!
	/// </summary>
	/// <param name="recvPacket"></param>
	void OnAfterRandomLv(object recvPacket)
	{
		if (recvPacket != null)
		{
			// A direct cast, so a packet of any other type throws instead of producing null.
			S2C_Hero_RandomLv recvData = (S2C_Hero_RandomLv)recvPacket;
			if (recvData != null)
			{
				switch (recvData.result)
				{
					case (int)S2C_Hero_RandomLv.E_RESULT.OK:
						if (_objAsk != null && _objResult != null)
						{
							_objAsk.gameObject.SetActive(false);
							_objResult.gameObject.SetActive(true);
						}
						if(_txtResultBtnClose != null && _txtResultBtnContinue != null && _txtResultBtnClose2 != null)
						{
							// Below level 30 the close and continue buttons are shown; at 30 or
							// above only the second close, which leads to the reward flow in
							// OnClickClose2.
							if(recvData.level < 30)
							{
								_txtResultBtnClose.gameObject.SetActive(true);
								_txtResultBtnContinue.gameObject.SetActive(true);
								_txtResultBtnClose2.gameObject.SetActive(false);
							}
							else
							{
								_txtResultBtnClose.gameObject.SetActive(false);
								_txtResultBtnContinue.gameObject.SetActive(false);
								_txtResultBtnClose2.gameObject.SetActive(true);
							}
						}

						if (recvData.BeforeData != null)
						{
							if(_lblResultAttackA != null && _lblResultDefenseA != null && _lblResultHpA != null)
							{
								_lblResultAttackA.text = recvData.BeforeData.Attack.ToString("N0");
								_lblResultDefenseA.text = recvData.BeforeData.Defense.ToString("N0");
								_lblResultHpA.text = recvData.BeforeData.HP.ToString("N0");
							}

							// Started by name so that StopCoroutine by the same name can end a
							// running animation before a new reply drives the same labels.
							StopCoroutine("LevelUpEffect");
							StartCoroutine("LevelUpEffect", recvData);
						}
						else
						{
						}

						_level = recvData.level;
						break;
					case (int)S2C_Hero_RandomLv.E_RESULT.NEED_GEM:
						ClientError(ClientErrorEnum.kNeedGem);
						break;
					case (int)S2C_Hero_RandomLv.E_RESULT.NO_HEROUID:
						ClientError(ClientErrorEnum.kNoHeroUID);
						break;
					case (int)S2C_Hero_RandomLv.E_RESULT.MAX_HERO_LV:
						ClientError(ClientErrorEnum.kMaxHeroLevel);
						break;
					// Result code 98 ends quietly, because ClientError shows no message for
					// kServerPass.
					case (int)ClientErrorEnum.kServerPass:
						ClientError(ClientErrorEnum.kServerPass);
						break;
					// Any result code not listed above, including unexpected ones, shows the
					// generic server error.
					default:
						ClientError(ClientErrorEnum.kServerError);
						break;
				}
			}
			recvData = null;
		}
		recvPacket = null;
	}

    /// <summary>
    /// 레벨업 연출
    /// </summary>
    /// <param name="recvData"></param>
    /// <returns></returns>
    IEnumerator LevelUpEffect(S2C_Hero_RandomLv recvData)
    {
        // Without previous stats or a positive uid, the coroutine does nothing but clear
        // references, and the buttons stay as they were.
        if (recvData != null && recvData.BeforeData != null && recvData.uid > 0)
        {
            HeroInfo aHero = null;
            // Stats are worked out from this hero's formulas at each displayed level, so only its
            // enchant and table data matter, not its currently stored level.
            HeroInven.Instance.GetHeroInfo(recvData.uid, out aHero);
            if (aHero != null &&  aHero.tableData != null && _lblResultLevel != null && _lblResultLevelPercent != null && _imgResultLevelGauge != null &&
                _lblResultAttackB != null && _lblResultDefenseB != null && _lblResultHpB != null && _lblResultLevelUp1 != null)
            {
                float deltaTime = 0.0f;

                // 표기용(변수가 붙은건 전부 표기용. 레벨업을 하는 동안에 레벨 경험치 등의 정보는 변하지 말아야 함.)
                float viewPercent = 0.0f;
                // These values drive the display only; the walk starts at the level and experience
                // the hero had before the request.
                int viewLevel = recvData.BeforeData.level;
                float viewExpStart = recvData.BeforeData.exp;
                float viewExp = viewExpStart;
                float viewExpEnd = 0.0f;
                int levelEndExp = 0;

                if(_strResultLvUp1 == string.Empty)
                    _strResultLvUp1 = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_strResultLvUp");
                aHero.ClearEquipItemInfos();

                if (_btnResultContinue != null)
                {
                    _btnResultContinue.isEnabled = false;
                }
                if (_btnClose_1 != null)
                {
                    _btnClose_1.isEnabled = false;
                }
                if (_btnClose_2 != null)
                {
                    _btnClose_2.isEnabled = false;
                }

                // 실제 캐릭터 레벨이 올라간 레벨보다 표시되는 레벨이 많으면 루프로 레벨을 올리면서 보여준다.
                while (viewLevel <= recvData.level)
                {
                    // The experience needed to leave viewLevel comes from the next level's row,
                    // indexed by grade - 1. For example, level 5, grade 2 and 40 experience, with
                    // 100 needed, gives a starting fill of 0.4, shown as about 40 %.
                    LevelTableData levelData = LevelTable.GetPropertyFromLevel(viewLevel + 1);
                    if (levelData != null && levelData.LevelUpExp.Length > recvData.BeforeData.grade - 1)
                    {
                        levelEndExp = levelData.LevelUpExp[recvData.BeforeData.grade - 1];
                        viewPercent = (float)viewExpStart / (float)levelEndExp;

                        // 기본 정보
                        _lblResultLevel.text = "Lv. " + viewLevel;
                        _imgResultLevelGauge.fillAmount = viewPercent;
                        _lblResultLevelPercent.text = string.Format("{0:P0}", viewPercent);

                        // 업그레이드된 수치 표기
                        bool isTableDataOnly = false;
                        _lblResultAttackB.text = aHero.AttackFormula(viewLevel, aHero.enchant, isTableDataOnly).ToString("N0");
                        _lblResultDefenseB.text = aHero.DefenseFormula(viewLevel, aHero.enchant, isTableDataOnly).ToString("N0");
                        _lblResultHpB.text = aHero.HPFormula(viewLevel, aHero.enchant, isTableDataOnly).ToString("N0");
                        // 첫 레벨은 올라간 레벨 표기가 없음!
                        if (recvData.BeforeData.level == viewLevel)
                        {
                            if(_lblResultLevelUp1.gameObject.activeSelf)
                                _lblResultLevelUp1.gameObject.SetActive(false);
                        }
                        else
                        {
                            if(_lblResultLevelUp1.gameObject.activeSelf == false)
                                _lblResultLevelUp1.gameObject.SetActive(true);

                            _lblResultLevelUp1.text = string.Format(_strResultLvUp1, (viewLevel - recvData.BeforeData.level));
                            if (_heroRandomLvAni != null)
                            {
                                _heroRandomLvAni.Play();
                            }
                            SoundManager.Instance.PlaySound("UIFX_Gauge_UP");
                        }

                        // Only the final level stops at the experience the server returned; every
                        // earlier level fills the bar completely.
                        if (viewLevel == recvData.level) // viewLevel가 실제 레벨업 결과의 레벨과 같으면 레벨업 결과의 경험치까지 도달.
                        {
                            viewExpEnd = recvData.exp;
                        }
                        else// 아니면 레벨 MAX 경험치까지 도달
                        {
                            viewExpEnd = levelEndExp;
                        }

                        while (viewExp < viewExpEnd)
                        {
                            // t grows by twice the frame time, so a full bar from 0 takes about
                            // half a second. Starting at 40 of 100, the loop ends once 40 + 100t
                            // reaches 100, at t = 0.6, about 0.3 s; the int cast drops fractions.
                            viewExp = viewExpStart + (int)Mathf.Lerp(0.0f, (float)(levelEndExp), deltaTime);
                            viewPercent = (float)viewExp / (float)levelEndExp;

                            _imgResultLevelGauge.fillAmount = viewPercent;
                            _lblResultLevelPercent.text = string.Format("{0:P0}", viewPercent);

                            deltaTime += Time.deltaTime * 2.0f;

                            // Advances the gauge one step per rendered frame.
                            yield return new WaitForEndOfFrame();
                        }

                        viewLevel++;
                        // 만렙 도달
                        if (viewLevel == 30 && recvData.level == 30)
                        {
                            _lblResultLevel.text = "Lv. " + viewLevel;
                            _imgResultLevelGauge.fillAmount = 1.0f;
                            _lblResultLevelPercent.text = "MAX";

                            // 업그레이드된 수치 표기
                            _lblResultAttackB.text = aHero.AttackFormula(viewLevel, aHero.enchant, isTableDataOnly).ToString("N0");
                            _lblResultDefenseB.text = aHero.DefenseFormula(viewLevel, aHero.enchant, isTableDataOnly).ToString("N0");
                            _lblResultHpB.text = aHero.HPFormula(viewLevel, aHero.enchant, isTableDataOnly).ToString("N0");

                            _lblResultLevelUp1.text = string.Format(_strResultLvUp1, (viewLevel - recvData.BeforeData.level));
                            if (_lblResultLevelUp1.gameObject.activeSelf == false)
                                _lblResultLevelUp1.gameObject.SetActive(true);
                            if (_heroRandomLvAni != null)
                            {
                                _heroRandomLvAni.Play();
                            }
                            SoundManager.Instance.PlaySound("UIFX_Gauge_UP");
                            break;
                        }

                        // Each next level starts from an empty bar. For a result below 30, say 12,
                        // the pass for 12 stops at the returned experience and viewLevel 13 ends
                        // the loop.
                        deltaTime = 0.0f;
                        viewPercent = 0.0f;
                        viewExp = 0.0f;
                        viewExpStart = 0.0f;
                        viewExpEnd = 0.0f;
                        levelEndExp = 0;
                    }
                }

                // The buttons come back only after the whole walk, so the popup can't be closed in
                // the middle of the animation.
                if (_btnResultContinue != null)
                {
                    _btnResultContinue.isEnabled = true;
                }

                if (_btnClose_1 != null)
                {
                    _btnClose_1.isEnabled = true;
                }

                if (_btnClose_2 != null)
                {
                    _btnClose_2.isEnabled = true;
                }

                // The hero list is refreshed only when the hero management screen is the one
                // currently open.
                if (ManagementUI.Instance && HeroManageUI.Instance  && ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroManageUI)
                {
                    HeroManageUI.Instance.UpdateHeroList();
                    HeroManageUI.Instance.RefreshHeroDisplay();
                }
                aHero = null;
            }
            // Clears the previous-stats data on the packet object itself once the animation is
            // done.
            recvData.BeforeData = null;
        }
        recvData = null;

        yield break;
    }

	#region Errors
	/// <summary>
	/// 클라측 오류 메세지 표시
	/// </summary>
	/// <param name="errorType">Error type.</param>
	public void ClientError(ClientErrorEnum errorType)
	{
		// Each message box's callback closes all popups, except the gem case, which offers the
		// shop instead, and kServerPass, which shows nothing.
		string message = string.Empty;

		switch(errorType)
		{
		case ClientErrorEnum.kNeedGem:
			message = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_kNeedGem");
			// jewel shop 가기, TopInfoUI의 OnJewelButtonClick 을 직접 호출
			MessageBoxUI.Instance.PushMessageBox(message, TopInfoUI.Instance.gameObject, "OnJewelButtonClick", InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Shop"));
			// Returning here skips the generic message box at the end of the method.
			return;
		case ClientErrorEnum.kNoHeroUID:
			message = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_kNoHeroUID");
			break;
		case ClientErrorEnum.kMaxHeroLevel:
			message = InGameMessageTable.GetPropertyFromLanguage("HeroRandomLvPopupUI_kMaxHeroLevel");
			break;
		case ClientErrorEnum.kServerPass:
			return;
		case ClientErrorEnum.kServerError:
			message = InGameMessageTable.GetPropertyFromLanguage("ServerError");
			break;
		default:
			message = message = InGameMessageTable.GetPropertyFromLanguage("ClientError");
			// Puts the enum's number into the generic message; for example, kUnknown gives 0.
			message = string.Format(message, (int)errorType);
			break;
		}
		
		// Confirming the box calls OnClickClose on this object, which hides every managed popup.
		MessageBoxUI.Instance.PushMessageBox(message, gameObject, "OnClickClose");
	}
	#endregion
}
