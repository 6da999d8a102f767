/*
 * Animates one hero's experience bar after a battle, from the level and exp saved before the fight
 * to the hero's current values. Show rebuilds the hero card and sets the start and end points.
 * Update moves the bar forward each frame through any level-ups, and a coroutine plays a gauge
 * sound while the bar rises.
 */
using UnityEngine;
using System.Collections;

public class AdvQuestResultHeroSlot : MonoBehaviour
{
    public UISprite _filledSprite_Exp;
    public Animation _levelUpAnimation;
    public GameObject _levelUpEffectObj;
    public Transform _heroCardPos;
    public GameObject _cardPrefab;

    private int _showlevel;
    private float _showExp;
    private int _endLevel;
    private float _endExp;
    private int _transLevel;

    private HeroCharacter _hero;
    private bool isExpUp;
    
    public void Show(HeroCharacter hero)
    {
        gameObject.SetActive(true);
        _hero = hero;

        // Only the first child is destroyed, so a reused slot swaps its previous card for the new
        // one.
        int childCount = _heroCardPos.childCount;
        if (childCount > 0)
        {
            Destroy(_heroCardPos.GetChild(0).gameObject);
        }

        GameObject heroCardObj = NGUITools.AddChild(_heroCardPos.gameObject, _cardPrefab);
        ManageHeroCard card = heroCardObj.GetComponent<ManageHeroCard>();
        card.UpdateCard(hero._heroInfo.uid);

        // Turning off the collider stops the card from taking taps.
        BoxCollider collider = heroCardObj.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.enabled = false;
        }

        _showlevel = hero._saveLevel.Get();
        LevelTableData nextLevelData = LevelTable.GetPropertyFromLevel(_showlevel+1);
        // Exp is stored as a fraction of the next level's requirement for the hero's grade; for
        // example, 300 saved exp against 1200 needed gives 0.25.
        _showExp = (float)hero._saveExp / (float)nextLevelData.LevelUpExp[hero.Data.Grade - 1];
        _endLevel = hero._heroInfo.level;
        _endExp = (float)(hero._heroInfo.exp / (float)hero._heroInfo._nextLevelData.LevelUpExp[hero.Data.Grade - 1]);
        _transLevel = hero._heroInfo.trans_level;
        if (_endExp > 100.0f)
        {
            _endExp = 100.0f;
        }

        _filledSprite_Exp.fillAmount = _showExp;

        _levelUpEffectObj.SetActive(false);

        StartCoroutine("PlaySoundExp");
    }
    
    /// <summary>
    /// Runs until the object is deactivated, playing the gauge sound every 0.1 s while Update
    /// reports that the bar is rising.
    /// </summary>
    IEnumerator PlaySoundExp()
    {
        while (true)
        {
            if (isExpUp == true)
            {
                SoundManager.Instance.PlaySound("UIFX_Gauge_UP");
            }

            yield return new WaitForSeconds(0.1f);
        }
    }
    
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (_showlevel < _endLevel || _showExp < _endExp)
        {
            // Fills at 0.75 per second, so an empty bar takes about 1.33 s to fill. On reaching
            // 1.0 with levels still to go, it resets to 0 and plays the level-up clip, using the
            // AdvCleanUpResultPopup variant when that popup is active.
            _showExp += Time.deltaTime * 0.75f;
            if (_showlevel == _endLevel && _showExp > _endExp)
                _showExp = _endExp;

            if (_showExp >= 1.0f && _showlevel < _endLevel)
            {
                _showExp = 0.0f;
                _showlevel++;
                if(AdvCleanUpResultPopup.Instance != null && AdvCleanUpResultPopup.Instance.gameObject.activeInHierarchy)
                    _levelUpAnimation.Play("AdvCleanUpResult_levelup_A");
                else
                    _levelUpAnimation.Play("AdvResult_levelup_A");
                _levelUpEffectObj.SetActive(true);
            }

            _filledSprite_Exp.fillAmount = _showExp;
            isExpUp = true;
        }
        else
        {
            isExpUp = false;

            // At level 30 plus _transLevel, the bar is shown full once it stops rising.
            if ((30 + _transLevel) == _showlevel && _filledSprite_Exp.fillAmount != 1f)
            {
                _filledSprite_Exp.fillAmount = 1.0f;
            }
        }
    }

    /// <summary>
    /// Skips the animation by jumping straight to the end values; no level-up clip plays.
    /// </summary>
    public void ImmediateExpUpdate()
    {
        _showlevel = _endLevel;
        _showExp = _endExp;

        _filledSprite_Exp.fillAmount = _showExp;
    }
}
