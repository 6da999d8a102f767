/*
 * Draws a character's overhead health and shield bars and spawns floating damage numbers under
 * them. SetPlayer binds the character and picks sprites by side and attribute. LateUpdate hides or
 * shows the bar by character state, battle type and quest state, projects the character's top bone
 * into GUI space and updates the fills. SetProgress and SetShield set the main fill directly and
 * let a trailing fill fall toward it over time.
 */
using UnityEngine;

public class HpBarUI : MonoBehaviour 
{
    public GameObject _progressBar;
    public UISprite _bg;
    public UISprite _filledSpriteHp;
    public UISprite _filledSpriteAniHp;
    public UILabel _label_NickName;
    public UISprite _sprite_AttributeIcon;
    public UISprite _sprite_AttributeBackIcon;
    public UISprite _sprite_AttributeDefault;
    public UISprite _sprite_ShieldGageBar;

    Character _owner;
    public Character Owner { get { return _owner; } }

    public GameObject _progressBarObj;
    private Camera worldCam;
    private Camera guiCam;
    private Vector3 pos = Vector3.zero;
    /// <summary>
    /// Stays -1 until LateUpdate has positioned the bar once; after that it holds the truncated hp
    /// from the last positioned frame.
    /// </summary>
    private int _lastHP = -1;

    /// <summary>
    /// The bar starts hidden and is shown only if an owner is already set, active and not in the
    /// hide state.
    /// </summary>
    void Start()
    {
        _progressBar.SetActive(false);

        worldCam = Camera.main;
        guiCam = NGUITools.FindCameraForLayer(gameObject.layer);

        _progressBar.SetActive(false);

		if (_owner != null &&
			_owner.gameObject.activeSelf && 
			_owner._currentState != null && 
			_owner._currentState.StateType != CharacterStateType.eHide)
		{
			_progressBar.SetActive(true);
	    }
    }

    /// <summary>
    /// An empty or null nickname still writes the text but hides the label.
    /// </summary>
    public void SetNickName(string nickName)
    {
		if (string.IsNullOrEmpty(nickName) == false)
		{
			_label_NickName.text = nickName;
			_label_NickName.gameObject.SetActive(true);
		}
		else
		{
			_label_NickName.text = nickName;
			_label_NickName.gameObject.SetActive(false);
		}
    }

    void LateUpdate()
    {
        if (_owner == null)
            return;

        // An inactive owner hides the bar object and skips all positioning and fill work for this
        // frame.
        if (_owner.gameObject.activeSelf == false)
        {
            if (_progressBarObj.activeSelf)
            {
                _progressBarObj.SetActive(false);
            }
            return;
        }

        if (_progressBar.activeSelf == false)
        {
            _progressBarObj.SetActive(true);
        }

        if (_owner.gameObject.activeSelf == false && _owner.IsDead && _lastHP != -1)
        {
            Destroy(gameObject);
            _owner._barUI = null;
            return;
        }

        //UI 숨겼다 보여줘야 한다
        //캐릭터 체력이 풀피면 숨겨준다
		if (_owner._hp != _owner._maxHp || 
			_owner._isEnemy == false ||
            _owner._pvpMode == true )
        {
            // Visibility changes only for damaged enemies, allies or pvp characters; a full-health
            // enemy outside pvp keeps its current state. In quest and challenge tower battles the
            // bar hides during the boss appearance and at zero hp.
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest ||
                BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
            {
                if (_owner._hp > 0 )
                {
                    if (QuestManager.Instance.GetQuestState() != QuestState.kBossAppear)
                    {
                        if (!_progressBarObj.activeSelf)
                        {
                            _progressBarObj.SetActive(true);
                        }
                    }
                    else
                    {
                        if (_progressBarObj.activeSelf)
                        {
                            _progressBarObj.SetActive(false);
                        }
                    }
                }
                else
                {
                    _progressBarObj.SetActive(false);
                }
            }
            else
            {
                if (!_progressBarObj.activeSelf)
                {
                    _progressBarObj.SetActive(true);
                }
            }
        }

      
        
        //ngui 표시 위치 조정
        if (_owner._topBoneObj != null &&
            guiCam != null &&
            worldCam != null)
        {
            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid && _owner._isBoss )
            {
                pos = guiCam.ViewportToWorldPoint(worldCam.WorldToViewportPoint(_owner._topBoneObj.transform.position));
            }
            else
            {
                pos = guiCam.ViewportToWorldPoint(worldCam.WorldToViewportPoint(_owner._topBoneObj.transform.position));
            }

            // Z is zeroed so that the bar lies on the GUI plane.
            pos.z = 0;
            _progressBar.transform.position = pos;
            // After the bar is placed at the projected point, its local position is shifted 50
            // units left and its local z is set to -5.
            _progressBar.transform.localPosition = new Vector3(_progressBar.transform.localPosition.x - 50, _progressBar.transform.localPosition.y, -5);

            if (_owner._isEnemy)
            {
                SetProgress((float)_owner._hp / (float)_owner._maxHp);
            }
            else
            {
                SetProgress((float)_owner._hp / (float)_owner._maxHp);
            }

            //쉴드가 있는 상태라면 표시해준다
            if (_owner._maxShield > 0)
            {
                // Shield ratio, e.g. 30 of 120 gives 0.25; with no shield capacity the else branch
                // passes 0 and skips the division.
                SetShield((float)_owner._shield / (float)_owner._maxShield);
            }
            else
            {
                SetShield(0f);
            }

            _lastHP = (int)_owner._hp;
        }

        //owner보다 활성화가 늦으면 그것도 따라가줌.
        if (_owner.gameObject.activeSelf != gameObject.activeSelf)
        {
            // Keeps the bar's active state matching the owner's whenever this object and the owner
            // differ.
            _progressBar.SetActive(_owner.gameObject.activeSelf);
        }
    }

    /// <summary>
    /// Positive damage is healing and uses the green font. Zero or negative damage is a hit: red
    /// for fixed damage or an allied target, blue for an enemy target.
    /// </summary>
    public void AddDamageEffect(int damage, bool isFixDamage = false)
    {
    GameObject font = null;

        //회복 포션 먹었을 때
        if (damage > 0)
        {
            font = LinkObjects.Instance.DamageFont_Green;
        }
        else
        {
            if (isFixDamage)
            {
                font = LinkObjects.Instance.DamageFont_Red;
            }
           else if (_owner._isEnemy)
            {
                font = LinkObjects.Instance.DamageFont_Blue;
            }
            else
            {
                font = LinkObjects.Instance.DamageFont_Red;
            }
        }
        

        if (font != null)
        {
            if (damage < 0)
            {
                // The sign only selects the color, so the number shown is never negative; e.g.
                // -120 shows as 120.
                damage *= -1;
            }

            // The spawned font is parented to the bar, so it follows the bar's projected position.
            font = NGUITools.AddChild(_progressBar.gameObject, font);
            DamageFont project = font.GetComponent<DamageFont>();

            if (project != null)
            {
                // Fixed damage draws on panel depth 1, and its tween starts and ends 30 units
                // higher than ordinary numbers.
                if (isFixDamage)
                {
                    project.GetComponent<UIPanel>().depth = 1;
                    TweenPosition tmpTweenPosition = project.GetComponent<TweenPosition>();
                    if (tmpTweenPosition != null)
                    {
                        Vector3 tmpPosition = tmpTweenPosition.from;
                        tmpPosition.y += 30;
                        tmpTweenPosition.from = tmpPosition;

                        tmpPosition = tmpTweenPosition.to;
                        tmpPosition.y += 30;
                        tmpTweenPosition.to = tmpPosition;
                    }
                }

                project.SetDamage(damage);
            } 
        }
    }
        
    public void Show()
    {
        gameObject.SetActive(true);
        _progressBar.SetActive(true);
    }

    /// <summary>
    /// LateUpdate does nothing until an owner is set here.
    /// </summary>
    public void SetPlayer(Character charObj)
    {
        _owner = charObj;
        
        // Attribute and back icons come from the owner's attribute data; with no data they keep
        // their current sprites.
        if (_owner._attributeTableData != null)
        {
            if (_sprite_AttributeBackIcon != null && _sprite_AttributeIcon != null)
            {
                if (_owner._attributeTableData != null)
                {
                    _sprite_AttributeIcon.spriteName = _owner._attributeTableData.IconID;
                    _sprite_AttributeBackIcon.spriteName = EquipItemTableData.AttrIconBackName(_owner._attributeTableData.AttackAttributeGrade);
                }
                else
                {
                    _sprite_AttributeIcon.spriteName = EquipItemTableData.AttrIconDefault;
                    _sprite_AttributeBackIcon.spriteName = EquipItemTableData.AttrIconBackName(0);
                }
            }
        }
        else
        {
        }

        // Enemies and allies use different gauge sprites for both the main and the trailing fill.
        if (_owner._isEnemy)
        {
            _filledSpriteHp.spriteName = "guage_etc2";
            _filledSpriteAniHp.spriteName = "guage_etc2";
        }
        else
        {
            _filledSpriteHp.spriteName = "expguage_pc";
            _filledSpriteAniHp.spriteName = "expguage_pc";
        }

        // For a boss in a boss raid, every overhead element except the shield gauge is hidden.
        if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kBossRaid && _owner._isBoss)
        {
            _filledSpriteHp.gameObject.SetActive(false);
            _filledSpriteAniHp.gameObject.SetActive(false);
            _sprite_AttributeIcon.gameObject.SetActive(false);
            _sprite_AttributeBackIcon.gameObject.SetActive(false);
            _bg.gameObject.SetActive(false);
            _label_NickName.gameObject.SetActive(false);
            _sprite_AttributeDefault.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The trailing fill drops by one full bar per second until it reaches val, and jumps straight
    /// to val when val is at or above it; e.g. trailing 0.8, val 0.5 and a 0.1 s frame give 0.7.
    /// </summary>
    public void SetProgress(float val)
    {
        _filledSpriteHp.fillAmount = val;
        float aniAmountValue = _filledSpriteAniHp.fillAmount;

        if (aniAmountValue > val)
        {
            aniAmountValue -= Time.deltaTime;
            if (aniAmountValue < _filledSpriteHp.fillAmount)
            {
                aniAmountValue = val;
            }

            _filledSpriteAniHp.fillAmount = aniAmountValue;
        }
        else
        {
            _filledSpriteAniHp.fillAmount = val;
        }
    }

    public void SetShield(float val)
    {
        //만약 쉴드가 0보다 작다면 따로 계산을 해줄 필요가 없이 그냥 0으로 표현
        if (val <= 0)
        {
            _sprite_ShieldGageBar.fillAmount = 0;

            return;
        }

        // Same trailing logic as SetProgress, but on the single shield sprite: it falls by one bar
        // per second toward a lower val and jumps up to a higher one.
        float AniShieldGauge = _sprite_ShieldGageBar.fillAmount;

        if (AniShieldGauge > val)
        {
            AniShieldGauge -= Time.deltaTime;
            if (AniShieldGauge < val)
            {
                AniShieldGauge = val;
            }

            _sprite_ShieldGageBar.fillAmount = AniShieldGauge;
        }
        else
        {
            _sprite_ShieldGageBar.fillAmount = val;
        }
    }
}
