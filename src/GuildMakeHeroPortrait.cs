/*
 * Fills one hero portrait with an icon sprite, a marker that is shown when the trans level is
 * above zero, and a row of grade stars laid out by a table. The two Setup overloads do the same
 * display work from different sources. One looks up an owned hero by uid in HeroInven; the other
 * reads HeroTableData by hero id and takes the trans level from the caller. An id of zero or
 * below, or a failed lookup, hides only the icon and leaves the marker and stars as the previous
 * call left them. GuildMakeSlotUI calls the id-based overload with (0, 0) to blank a portrait.
 */
using UnityEngine;

public class GuildMakeHeroPortrait : MonoBehaviour
{
    /// <summary>
    /// Its spriteName comes from the hero table's IconID, and it is the only widget that is hidden
    /// when no hero is found.
    /// </summary>
    public UISprite     _imgHeroIcon;
    public UISprite     _sprTransLevel;
    /// <summary>
    /// Stars are updated only when this table and the star array are both assigned.
    /// </summary>
    public UITable      _tblGradeStar;
    /// <summary>
    /// The stars are indexed from 0, and the first Grade entries are shown.
    /// </summary>
    public UISprite[]   _sprGradeStars;

    /// <summary>
    /// Resolves the uid to an owned HeroInfo, then takes the icon and grade from its tableData and
    /// the marker state from its trans_level.
    /// </summary>
    public void     Setup(int uid)    {
        if ( 0 < uid )
        {
            HeroInfo hero_info = null;
            // If HeroInven.Instance is null, hero_info stays null and the icon is hidden, just as
            // for an unknown uid.
            if ( null != HeroInven.Instance )
                HeroInven.Instance.GetHeroInfo(uid, out hero_info);
            if ( null != hero_info &&
                 null != hero_info )
            {
                // 아이콘 이미지 설정
                if ( null != _imgHeroIcon )
                {
                    if ( false == _imgHeroIcon.gameObject.activeSelf )
                        _imgHeroIcon.gameObject.SetActive(true);
                    _imgHeroIcon.spriteName = hero_info.tableData.IconID;
                }

                // 전직 스프라이트 설정
                if ( null != _sprTransLevel )
                {
                    // A trans level of 1 or more shows the marker; 0 or a negative value hides it.
                    if ( 0 < hero_info.trans_level )
                    {
                        if ( false == _sprTransLevel.gameObject.activeSelf )
                            _sprTransLevel.gameObject.SetActive(true);
                    }
                    else
                    {
                        if ( true == _sprTransLevel.gameObject.activeSelf )
                            _sprTransLevel.gameObject.SetActive(false);
                    }
                }

                // 랭크 스프라이트 설정
                int grade = hero_info.tableData.Grade;
                // A grade above the number of star sprites skips the star update entirely, so
                // grade 6 with 5 stars leaves the old stars in place. A grade of 0 or below hides
                // every star.
                if ( null != _tblGradeStar && null != _sprGradeStars &&
                     grade <= _sprGradeStars.Length )
                {
                    for ( int i=0; i < _sprGradeStars.Length; ++i )
                    {
                        if ( null != _sprGradeStars[i] )
                        {
                            // Index i is shown while i < grade, so grade 3 with 5 stars shows
                            // indices 0 to 2 and hides 3 and 4.
                            if ( i < grade )
                            {
                                if ( false == _sprGradeStars[i].gameObject.activeSelf )
                                    _sprGradeStars[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                if ( true == _sprGradeStars[i].gameObject.activeSelf )
                                    _sprGradeStars[i].gameObject.SetActive(false);
                            }
                        }
                    }
                    // Asks the NGUI table to lay out its children again so that the visible stars
                    // are rearranged after the visibility changes.
                    _tblGradeStar.repositionNow = true;
                }
            }
            else
            {
                // Only the icon is hidden here; the marker and stars keep their previous state.
                if ( null != _imgHeroIcon )
                {
                    if ( true == _imgHeroIcon.gameObject.activeSelf )
                        _imgHeroIcon.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if ( null != _imgHeroIcon )
            {
                if ( true == _imgHeroIcon.gameObject.activeSelf )
                    _imgHeroIcon.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Needs no inventory lookup, so it can show any hero that exists in the hero table. Setup(0,
    /// 0) falls to the final else branch and hides only the icon.
    /// </summary>
    public void     Setup(int hero_id, int trans_lv)
    {
        if ( 0 < hero_id )
        {
            HeroTableData hero_data = Table<HeroTableData>.GetProperty(hero_id);
            if ( null != hero_data &&
                 null != hero_data )
            {
                // 아이콘 이미지 설정
                if ( null != _imgHeroIcon )
                {
                    if ( false == _imgHeroIcon.gameObject.activeSelf )
                        _imgHeroIcon.gameObject.SetActive(true);
                    _imgHeroIcon.spriteName = hero_data.IconID;
                }

                // 전직 스프라이트 설정
                if ( null != _sprTransLevel )
                {
                    // The marker follows the trans_lv argument, not any stored hero data.
                    if ( 0 < trans_lv )
                    {
                        if ( false == _sprTransLevel.gameObject.activeSelf )
                            _sprTransLevel.gameObject.SetActive(true);
                    }
                    else
                    {
                        if ( true == _sprTransLevel.gameObject.activeSelf )
                            _sprTransLevel.gameObject.SetActive(false);
                    }
                }

                // 랭크 스프라이트 설정
                int grade = hero_data.Grade;
                // Applies the same grade rule as the uid overload: a grade above the star count
                // changes nothing.
                if ( null != _tblGradeStar && null != _sprGradeStars &&
                     grade <= _sprGradeStars.Length )
                {
                    for ( int i=0; i < _sprGradeStars.Length; ++i )
                    {
                        if ( null != _sprGradeStars[i] )
                        {
                            if ( i < grade )
                            {
                                if ( false == _sprGradeStars[i].gameObject.activeSelf )
                                    _sprGradeStars[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                if ( true == _sprGradeStars[i].gameObject.activeSelf )
                                    _sprGradeStars[i].gameObject.SetActive(false);
                            }
                        }
                    }
                    _tblGradeStar.repositionNow = true;
                }
            }
            else
            {
                if ( null != _imgHeroIcon )
                {
                    if ( true == _imgHeroIcon.gameObject.activeSelf )
                        _imgHeroIcon.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if ( null != _imgHeroIcon )
            {
                if ( true == _imgHeroIcon.gameObject.activeSelf )
                    _imgHeroIcon.gameObject.SetActive(false);
            }
        }
    }
}
