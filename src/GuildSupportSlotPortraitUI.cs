/*
 * Draws one hero portrait in a guild support slot from a Dispatch_Hero record. The one-argument
 * Setup sets the icon, trans mark, grade stars, dim overlay and own-hero mark. The slot-type
 * overload then fills the extra label with the dispatch member name, a countdown, or the hero's
 * title and name. The countdown runs in a coroutine started by name that each Setup stops first,
 * and RemainTime reads the same clock as the label. Show and Hide toggle only the hero icon
 * object, not this component's GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 길드 용병 초상화
public class GuildSupportSlotPortraitUI : MonoBehaviour
{
	public UISprite		_heroIcon;		// Hero portrait icon
	public UISprite		_heroTrans;		// Hero trans mark
	public UITable		_heroGradeTable;// Hero Grade Table
	public UISprite[]	_heroGradeStars;// Hero Grade Star (set all star order)
	public UILabel		_extendLabel;	// Extended Text (Hero owner(main), Hero Name(support confirm), timer(dispatch) )
	public UISprite		_sprBlackScreen;
	public UISprite		_sprMySupportHeroIcon;	// 내가 파견 보낸 정보 표시 마크

	/// <summary>
	/// Seconds left when the countdown started; RemainTime and the coroutine both subtract whole
	/// elapsed seconds from it.
	/// </summary>
	private long		_svrRemainTime;
	private DateTime	_startRemainTime;

	public void Show()
	{
		if (_heroIcon != null && !_heroIcon.gameObject.activeSelf)
			_heroIcon.gameObject.SetActive(true);
	}

	public void Hide()
	{
		if (_heroIcon != null && _heroIcon.gameObject.activeSelf)
			_heroIcon.gameObject.SetActive(false);
	}

	/// <summary>
	/// A null record hides the icon; slot types other than the three handled leave the extra label
	/// untouched.
	/// </summary>
	public void Setup(S2C_Guild_Support_Info.Dispatch_Hero info, GuildSupportSlotUI.SlotTypeEnum slotType)
	{
		if (info != null)
		{
			Setup(info);

			// 메인보유, 파견중, 선택/확인 용병에 따라 표시 되는 내용이 다름
			if (slotType == GuildSupportSlotUI.SlotTypeEnum.kMain)
			{
				if (_extendLabel != null && !string.IsNullOrEmpty(info.dispatch_member_name))
				{
					_extendLabel.text = info.dispatch_member_name;
				}
			}
			else if (slotType == GuildSupportSlotUI.SlotTypeEnum.kDispatch)
			{
				// Treats dispatch_time as seconds remaining, so zero or less shows the expired
				// text at once.
				StartUpdateRemainTime(info.dispatch_time);
			}
			else if (slotType == GuildSupportSlotUI.SlotTypeEnum.kSupportConfirm)
			{
				if (_extendLabel != null && info.hero_tid > 0)
				{
					HeroTableData heroData = Table<HeroTableData>.GetProperty(info.hero_tid);
					if (heroData != null)
					{
						_extendLabel.text = string.Format("{0} [c]{1}[/c]", heroData.Title, heroData.Name);
					}
				}
			}
		}
		else
		{
			Hide();
		}
	}

	/// <summary>
	/// Expects a non-null record, which the slot-type overload checks. The countdown is stopped
	/// first so a reused slot does not keep ticking for a previous hero.
	/// </summary>
	public void Setup(S2C_Guild_Support_Info.Dispatch_Hero info)
	{
		StopCoroutine("UpdateRemainTime");
		// Drawing needs a positive hero_tid, a trans of zero or more and a table row; otherwise
		// control falls through to Hide.
		if (info.hero_tid > 0 && info.trans >= 0)
		{
			HeroTableData heroData = Table<HeroTableData>.GetProperty(info.hero_tid);
			if (heroData != null)
			{
				Show();

				if (_heroIcon != null)
				{
					UIButton heroIconButton = _heroIcon.GetComponent<UIButton>();
					// When the icon carries a UIButton, the hero icon goes into its normalSprite;
					// otherwise it goes straight into spriteName.
					if (heroIconButton != null)
					{
						heroIconButton.normalSprite = heroData.IconID;
					}
					else
					{
						_heroIcon.spriteName = heroData.IconID;
					}
				}
				if (_heroTrans != null)
				{
					if (info.trans > 0)
					{
						if (!_heroTrans.gameObject.activeSelf)
							_heroTrans.gameObject.SetActive(true);
					}
					else
					{
						if (_heroTrans.gameObject.activeSelf)
							_heroTrans.gameObject.SetActive(false);
					}
				}
				
				if (_heroGradeTable != null && _heroGradeStars != null)
				{
					for (int i = 0; i < _heroGradeStars.Length; ++i)
					{
						if (_heroGradeStars[i] != null)
						{
							// A star is shown when its index is below the hero's Grade, e.g. Grade
							// 2 shows stars 0 and 1.
							if (heroData.Grade > i)
							{
								if (!_heroGradeStars[i].gameObject.activeSelf)
									_heroGradeStars[i].gameObject.SetActive(true);
							}
							else
							{
								if (_heroGradeStars[i].gameObject.activeSelf)
									_heroGradeStars[i].gameObject.SetActive(false);
							}
						}
					}
					
					_heroGradeTable.repositionNow = true;
				}

				if (_sprBlackScreen != null)
				{
					// Heroes without isMyHero are dimmed by the black screen, and only heroes with
					// isMyHero get the own-support mark.
					if (info.isMyHero)
					{
						_sprBlackScreen.gameObject.SetActive(false);
					}
					else
					{
						_sprBlackScreen.gameObject.SetActive(true);
					}
				}
				if (_sprMySupportHeroIcon != null)
				{
					if (info.isMyHero)
					{
						_sprMySupportHeroIcon.gameObject.SetActive(true);
					}
					else
					{
						_sprMySupportHeroIcon.gameObject.SetActive(false);
					}
				}			
				return;
			}
		}

		Hide();
	}

	public long RemainTime
	{
		get
		{
			// Once the countdown has run past zero the result goes negative, because the stored
			// base values are not reset.
			TimeSpan diff = DateTime.UtcNow - _startRemainTime;

			return _svrRemainTime - (long)System.Math.Floor (diff.TotalSeconds);
		}
	}

	private void StartUpdateRemainTime(long time)
	{
		if (_extendLabel != null)
		{
			StopCoroutine("UpdateRemainTime");

			if (time <= 0)
			{
				_svrRemainTime = 0;
				string expiredStr = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildSupport_Expired");
				if (_extendLabel != null)
				{
                    if (!string.IsNullOrEmpty(expiredStr))
						_extendLabel.text = expiredStr;
                    else
						_extendLabel.text = "-";
				}
			}
			else
			{
				_svrRemainTime = time;

				StartCoroutine("UpdateRemainTime");
			}
		}
	}

	private IEnumerator UpdateRemainTime()
	{
		if (_extendLabel != null)
		{
			if (0 < _svrRemainTime)
			{
				_startRemainTime = DateTime.UtcNow;
				long	remainTime = 0;
				do
				{
					TimeSpan diff = DateTime.UtcNow - _startRemainTime;

					remainTime = _svrRemainTime - (long)System.Math.Floor (diff.TotalSeconds);
					
					// 초단위로 짤라서 보여준다.
					_extendLabel.text = GameUtil.GetTimeStringShort((int)remainTime);
					yield return new WaitForSeconds(1f);
				}while (0 < remainTime);
			}

			string expiredStr = InGameMessageTable.GetPropertyFromLanguage("Msg_GuildSupport_Expired");
			if (_extendLabel != null)
			{
                if (!string.IsNullOrEmpty(expiredStr))
					_extendLabel.text = expiredStr;
                else
					_extendLabel.text = "-";
			}

			// Expiry also dims the portrait with the black screen.
			if (!_sprBlackScreen.gameObject.activeSelf)
				_sprBlackScreen.gameObject.SetActive(true);
		}

		yield break;
	}
}
