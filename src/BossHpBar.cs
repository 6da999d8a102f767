/*
 * Shows the boss's health as a bar, a trailing bar and a percentage. SetCharacter sets the tracked
 * boss and looks up its name in the monster table for the current battle type. Update keeps the
 * bar hidden until the boss first loses health. After that it sets the fill every frame and lets
 * the trailing bar drain toward it.
 */
using UnityEngine;

public class BossHpBar : MonoBehaviour 
{
    public GameObject bossHpBarUIObj;

    public UISprite _filledSprite_BossHp;
    public UISprite _filledSprite_AniBossHp;
    public UILabel _label_bossName;

    private Character _owner = null;

    public UILabel _label_HP;

    private float lastFillAmount;


	void Start () 
    {
        bossHpBarUIObj.SetActive(false);
        _filledSprite_AniBossHp.fillAmount = 1.0f;
	}

    public void Show()
    {
        gameObject.SetActive(true);
        bossHpBarUIObj.gameObject.SetActive(true);

        if (AdvQuestUI.Instance != null && AdvQuestUI.Instance._battleBuffToolTipUI != null)
        {
            AdvQuestUI.Instance._battleBuffToolTipUI.Hide();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Battle types other than the three listed leave property null, which gives an empty name.
    /// </summary>
    public void SetCharacter(Character owner)
    {
        _owner = owner;
        
        MonsterTableData property = null;

        //보스 이름 전내
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
        {
            property = Table<MonsterTableData>.GetProperty( QuestManager.Instance.AdvStageData.MonsterInfo_Boss );
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            property = Table<MonsterTableData>.GetProperty( ChallengeTowerUI.Instance._data.BossMob_ID );
        }
        else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid)
        {
            property = Table<MonsterTableData>.GetProperty( BossRaidManager.Instance._nowDungeonTableData.BossMob_ID );
        }

        if (property != null)
        {
            _label_bossName.text = property.Name;
        }
        else
        {
            _label_bossName.text = string.Empty;
        }
    	
        property = null;
    }

    void Update()
    {
        if (_owner != null)
        {
            // 보스 HP
            if (!bossHpBarUIObj.activeSelf)
            {
                // The bar appears only after the boss takes its first damage; at full health it
                // stays hidden.
                if (_owner._hp < _owner._maxHp)
                {
                    bossHpBarUIObj.SetActive(true);
                    lastFillAmount = 0;
                }
            }

            else
            {
                // e.g. 750 of 1000 hp gives 0.75 and the label shows 75%; the int cast truncates,
                // so 0.999 shows 99%.
                float fillAmountValue = (float)_owner._hp / (float)_owner._maxHp;
                _filledSprite_BossHp.fillAmount = fillAmountValue;
                float aniAmountValue = _filledSprite_AniBossHp.fillAmount;
                
                if (fillAmountValue < aniAmountValue)
                {
                    // The trailing bar falls by one full bar per second and is clamped so it never
                    // drops below the real fill; it is not raised when health rises.
                    aniAmountValue -= Time.deltaTime;
                    if (aniAmountValue < fillAmountValue)
                    {
                        aniAmountValue = fillAmountValue;
                    }

                    _filledSprite_AniBossHp.fillAmount = aniAmountValue;
                }
                if (fillAmountValue != lastFillAmount)
                {
                    _label_HP.text = string.Format("{0}%", (int)(fillAmountValue * 100.0f));
                }
            }
        }
    }

    /// <summary>
    /// Writes a fixed 0% label without touching either bar.
    /// </summary>
    public void SetZero()
    {
        _label_HP.text = string.Format("0%");
    }
}
