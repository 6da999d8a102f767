/*
 * One selectable guild mark in the guild creation screen. Guild_MakeUI.Instance.SelectObj holds
 * the single selected slot, so picking a slot clears the previous highlight and refreshes the main
 * preview.
 */
using UnityEngine;

public class GuildMarkSlot : MonoBehaviour {

    public UISprite _guildMark;
    public GameObject _select;
    public UIDragCamera _dragCam;

    public GuildMarkTableData Data;

    public void Set(GuildMarkTableData _data)
    {
        Data = _data;
        _guildMark.spriteName = _data.Mark_Icon;
        _select.SetActive(false);
    }

    public void OnClickSelect()
    {
        // Clicking the slot that is already selected returns before the sound plays; selection is
        // compared by mark ID, not by object.
        if (Guild_MakeUI.Instance.SelectObj != null && Guild_MakeUI.Instance.SelectObj.Data.ID == Data.ID)
        {
            return;
        }

        SoundManager.Instance.PlaySound("UIFX_Button_01");

        Select();
    }

    /// <summary>
    /// Order matters: the old slot is deselected before SelectObj is replaced, and SetMainSlot runs
    /// last so it reads the new selection.
    /// </summary>
    public void Select()
    {
        if (Guild_MakeUI.Instance.SelectObj != null && Data.ID == Guild_MakeUI.Instance.SelectObj.Data.ID)
        {
            return;
        }

        _select.SetActive(true);

        if (Guild_MakeUI.Instance.SelectObj != null)
        {
            Guild_MakeUI.Instance.SelectObj.DisSelect();
        }

        Guild_MakeUI.Instance.SelectObj = this;

        Guild_MakeUI.Instance.SetMainSlot();
    }

    public void DisSelect()
    {
        _select.SetActive(false);
    }
}
