/*
 * Fills one row of the guild invitation list and handles its buttons. SetData keeps the invite
 * data and shows a medal sprite for ranks 1 to 3, or a localized rank label otherwise, along with
 * the guild name and member count. The accept and reject buttons send the stored guild id to
 * GuildUI with 1 or 0. The info button switches GuildUI to its guild info panels and requests that
 * guild's member list.
 */
using System;
using UnityEngine;

public class GuildInviteUISlot : MonoBehaviour
{
    /// <summary>
    /// Null until Awake caches it, so SetDraggableCamera depends on Awake having run.
    /// </summary>
    private UIDragCamera _dragCamera;
    /// <summary>
    /// Invite from the last SetData; every button handler reads guild_id from it, so SetData must
    /// run before any click.
    /// </summary>
    private GuildInviteSlot _data;

    public GameObject obj_rank_images;
    public GameObject obj_rank_labels;

    public UILabel static_label_guild_rank;

    public UILabel label_guild_rank;
    public UILabel label_guild_name;
    public UILabel label_guild_member_count;

    public UISprite sp_1st;
    public UISprite sp_2nd;
    public UISprite sp_3rd;

    /// <summary>
    /// Reply codes sent with the invite confirmation: 0 rejects, 1 accepts.
    /// </summary>
    private readonly int confirmRejection = 0;
    private readonly int confirmAccept = 1;

    private void Awake()
    {
        _dragCamera = gameObject.GetComponent<UIDragCamera>();
    }

    public void SetDraggableCamera(UIDraggableCamera draggableCamera)
    {
        _dragCamera.draggableCamera = draggableCamera;
    }

    public void SetData(GuildInviteSlot data)
    {
        // A null argument leaves the slot and _data unchanged.
        if (data != null)
        {
            _data = data;
            // Ranks up to 3 use medal images; each branch sets all three sprites so a slot set
            // again with another rank does not keep the earlier medal.
            if (data.rank <= 3)
            {
                if (obj_rank_images != null)
                {
                    obj_rank_images.gameObject.SetActive(true);
                }

                if (obj_rank_labels != null)
                {
                    obj_rank_labels.gameObject.SetActive(false);
                }

                if (data.rank == 1)
                {
                    if (sp_1st != null)
                    {
                        sp_1st.gameObject.SetActive(true);
                    }

                    if(sp_2nd != null)
                    {
                        sp_2nd.gameObject.SetActive(false);
                    }

                    if (sp_3rd != null)
                    {
                        sp_3rd.gameObject.SetActive(false);
                    }
                }
                else if (data.rank == 2)
                {
                    if (sp_1st != null)
                    {
                        sp_1st.gameObject.SetActive(false);
                    }

                    if (sp_2nd != null)
                    {
                        sp_2nd.gameObject.SetActive(true);
                    }

                    if (sp_3rd != null)
                    {
                        sp_3rd.gameObject.SetActive(false);
                    }
                }
                else if (data.rank == 3)
                {
                    if (sp_1st != null)
                    {
                        sp_1st.gameObject.SetActive(false);
                    }

                    if (sp_2nd != null)
                    {
                        sp_2nd.gameObject.SetActive(false);
                    }

                    if (sp_3rd != null)
                    {
                        sp_3rd.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                if (obj_rank_images != null)
                {
                    obj_rank_images.gameObject.SetActive(false);
                }

                if (obj_rank_labels != null)
                {
                    obj_rank_labels.gameObject.SetActive(true);
                }

                if (static_label_guild_rank != null)
                {
                    static_label_guild_rank.text = InGameMessageTable.GetPropertyFromLanguage("StaticLabel_RankAt");
                }

                if (label_guild_rank != null)
                {
                    label_guild_rank.text = data.rank.ToString();
                }
            }

            if (label_guild_name != null)
            {
                label_guild_name.text = data.name;
            }

            if (label_guild_member_count != null)
            {
                // The localized template receives the member count and the maximum, e.g. 12 and 30
                // for a guild with 12 of 30 places filled.
                label_guild_member_count.text = String.Format(InGameMessageTable.GetPropertyFromLanguage("label_guild_member_count"), data.memberCount, data.maxMemberCount);
            }
        }
    }

    public void OnClickConfirmOk()
    {
        GuildUI.Instance.Send_C2S_Guild_Invite_Confirm(_data.guild_id, confirmAccept);
    }

    public void OnClickConfirmNo()
    {
        GuildUI.Instance.Send_C2S_Guild_Invite_Confirm(_data.guild_id, confirmRejection);
    }

    public void OnClickGuildInfo()
    {
        // Shows the guild info panel and guild area, hides the normal area and the list, then
        // passes the invite to GuildUI and requests the member list for its guild id.
        if (GuildUI.Instance != null)
        {
            if (GuildUI.Instance.obj_guild_infoUI != null)
            {
                GuildUI.Instance.obj_guild_infoUI.gameObject.SetActive(true);
            }

            if (GuildUI.Instance.obj_guild_area != null)
            {
                GuildUI.Instance.obj_guild_area.gameObject.SetActive(true);
            }

            if (GuildUI.Instance.obj_normal_area != null)
            {
                GuildUI.Instance.obj_normal_area.gameObject.SetActive(false);
            }

            if (GuildUI.Instance.obj_guild_listUI != null)
            {
                GuildUI.Instance.obj_guild_listUI.gameObject.SetActive(false);
            }

            GuildUI.Instance.SetOtherInviteToGuildInfo(_data);
            GuildUI.Instance.Send_C2S_Guild_Member_List(_data.guild_id);
        }
    }
}
