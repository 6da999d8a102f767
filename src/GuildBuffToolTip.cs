/*
 * Shows a tooltip for a pressed guild buff icon and hides it on release. OnPressBuff maps the
 * pressed object's name to a guild option type and searches the user's guild skill buffs for the
 * first entry of that type. It formats that entry's tooltip text with its option points divided by
 * 100. The tooltip background is then sized to the label, and the buff table is laid out again
 * whenever the object is enabled.
 */
using UnityEngine;

public class GuildBuffToolTip : MonoBehaviour
{
    public enum BattleType
    {
        kUnknown = 0,
        kAdv = 1,
        kTown = 2,
        kTeam = 3,
        kArena = 4,
    }

    public UITable _tblMain;

    public UISprite _spriteBuffToolTip;
    public UILabel _lblBuffToolTip;

    public UISprite _sp_atk_buff;
    public UISprite _sp_def_buff;
    public UISprite _sp_con_buff;

    private void OnEnable()
    {
        // Flags the NGUI table to lay its children out again on its next update, so the layout
        // follows the icons that are currently active.
        BuffReposition();   
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetPotionBuff(BattleType battleType)
    {
        gameObject.SetActive(false);
    }

    public void BuffReposition()
    {
        if (_tblMain != null)
        {
            _tblMain.repositionNow = true;
        }
    }

    public void OnPressBuff(GameObject buffObj)
    {
        if (buffObj != null)
        {
            if (_spriteBuffToolTip != null && _lblBuffToolTip != null)
            {
                // Matching goes by GameObject name, so renaming an icon stops its tooltip; if no
                // buff has the wanted type, the tooltip is left as it was.
                if (buffObj.name == "Sprite_Buff_Atk")
                {
                    for (int i = 0; i < UserInfo.Instance.Guild_Skill.guildBuff.Length; i++)
                    {
                        if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType.Equals(OptionTypeEnum.kGUILD_ATTACK_RATE))
                        {
                            _spriteBuffToolTip.gameObject.SetActive(true);
                            // OptionPoint is divided by 100 as a float, so 150 becomes 1.5 before
                            // it is placed into the ToolTip format string.
                            _lblBuffToolTip.text = string.Format(UserInfo.Instance.Guild_Skill.guildBuff[i].Data.ToolTip, ((float)UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionPoint /100));
                            break;
                        }
                    }                    
                }
                else if (buffObj.name == "Sprite_Buff_Def")
                {
                    for (int i = 0; i < UserInfo.Instance.Guild_Skill.guildBuff.Length; i++)
                    {
                        if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType.Equals(OptionTypeEnum.kGUILD_DEFENCE_RATE))
                        {
                            _spriteBuffToolTip.gameObject.SetActive(true);
                            _lblBuffToolTip.text = string.Format(UserInfo.Instance.Guild_Skill.guildBuff[i].Data.ToolTip, ((float)UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionPoint / 100));
                            break;
                        }
                    }                  
                }
                else if (buffObj.name == "Sprite_Buff_Con")
                {
                    for (int i = 0; i < UserInfo.Instance.Guild_Skill.guildBuff.Length; i++)
                    {
                        if (UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionType.Equals(OptionTypeEnum.kGUILD_MAX_HP_RATE))
                        {
                            _spriteBuffToolTip.gameObject.SetActive(true);
                            _lblBuffToolTip.text = string.Format(UserInfo.Instance.Guild_Skill.guildBuff[i].Data.ToolTip, ((float)UserInfo.Instance.Guild_Skill.guildBuff[i].Data.OptionPoint / 100));
                            break;
                        }
                    }
                }
                else
                {
                    // Any other pressed object hides both the background and the label.
                    _spriteBuffToolTip.gameObject.SetActive(false);
                    _lblBuffToolTip.gameObject.SetActive(false);                    
                }
            }
        }

        // Makes the background 20 wider than the label so the text fits inside it.
        _spriteBuffToolTip.width = _lblBuffToolTip.width + 20;
    }

    /// <summary>
    /// Hides only the background sprite; the label's own active state is not touched.
    /// </summary>
    public void OnReleaseBuff()
    {
        if (_spriteBuffToolTip != null)
        {
            _spriteBuffToolTip.gameObject.SetActive(false);
        }          
    }
}
