/*
 * Shows one hero's result row for a boss raid. Set fills the icon, attribute, level,
 * transcendence, enchant and grade stars from HeroInven and table data, then resets the damage
 * display. Update then counts the shown damage up toward the hero's total. The bar is scaled
 * against the team score held by BossRaidbattleUI.Instance, so that instance must exist while this
 * slot updates.
 */
using UnityEngine;

public class BossRaidTotalSlot : MonoBehaviour
{
    public UISprite _icon;
    public UISprite _attributeBg;
    public UISprite _attribute;
    public UISprite[] _grade;
    public GameObject _transLvObj;
    public UILabel _label_level;
    public UILabel _label_enchant;
    public UILabel _label_transLevel;
    
    public UIProgressBar _bar_damage;
    public UILabel _label_damage;

    private int _myDamage;
    private int _nowDamage;
    private float deltaTime;

    public void Set(int heroUID, int damage)
    {
        HeroInfo hero = HeroInven.Instance.GetHeroInfo(heroUID);
        _icon.spriteName = hero.tableData.IconID;
        EquipItemTableData _euip = Table<EquipItemTableData>.GetProperty(hero.attribute_id);
        if(_euip != null)
        {
            AttributeTableData _attriData = Table<AttributeTableData>.GetProperty(_euip.AttributeID);
			if(_attriData != null)
			{
            	_attribute.spriteName = _attriData.IconID;
            	_attributeBg.spriteName = EquipItemTableData.AttrIconBackName(_attriData.AttackAttributeGrade);
			}
        }
        _label_level.text = string.Format("LV {0}", hero.level);

        if(hero.trans_level > 0) {
            HeroTranscendenceTableData _data = Table<HeroTranscendenceTableData>.GetProperty(hero.hero_table_id);
            if(_data != null) {
              _transLvObj.SetActive(true);
              // The quotient is truncated; for example, trans_level 7 with MaxLevelUp 3 shows 2.
              _label_transLevel.text = ((int)(hero.trans_level / _data.MaxLevelUp)).ToString();
            }
        }
        else {
            _transLvObj.SetActive(false);
        }

        if (hero.enchant > 0)
        {
            _label_enchant.text = string.Format("+{0}", hero.enchant);
        }
        else
        {
			_label_enchant.text = string.Empty;
        }


        for(int i = 0; i < _grade.Length; i++)
        {
            // A star is shown for each index below the hero's grade, so grade 3 lights stars 0 to
            // 2 and hides the rest.
            _grade[i].gameObject.SetActive((i < hero.tableData.Grade));
        }

        _label_damage.text = "0";
        _bar_damage.value = 0;
        _nowDamage = 0;
        _myDamage = damage;
        deltaTime = 0;
    }

    /// <summary>
    /// The Lerp factor grows by half the frame time, so the count eases toward _myDamage and
    /// reaches it by the time the factor hits 1, about two seconds in. The second branch runs only
    /// when the count is above the target, for example a negative damage passed to Set, and snaps
    /// to it.
    /// </summary>
    void Update()
    {
        if(_nowDamage < _myDamage)
        {
            float _tempScore = Mathf.Lerp((float)_nowDamage, (float)_myDamage, deltaTime);
            _nowDamage = (int)(_tempScore);
            _label_damage.text =_nowDamage.ToString("N0");
            // Fill is the hero's shown damage as a fraction of the team's total score.
            _bar_damage.value = (_tempScore / BossRaidbattleUI.Instance._score.Get());
            deltaTime += Time.deltaTime * 0.5f;
        }
        else if(_nowDamage != _myDamage)
        {
            _nowDamage = _myDamage;
            _label_damage.text =_myDamage.ToString("N0");
            _bar_damage.value = (((float)_myDamage) / (float)BossRaidbattleUI.Instance._score.Get());
        }
    }
}
