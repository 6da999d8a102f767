/*
 * Collects a new guild name, checks it locally and asks the server to create the guild.
 * OnClickGuildCreate rejects an empty name and reads the creation gold cost from the global table.
 * It then strips newlines, backslashes and spaces and tests the result against each chat filter
 * pattern before showing a confirmation whose OK calls Send_GuildCreate. Send_GuildCreate builds a
 * C2S_Guild_Create packet from the input field. Recv_GuildCreate turns the server's result code
 * into a message, refreshing user info and closing on success, or offering the gold shop through
 * MoveShopGoldPanel when gold is short.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class GuildCreateUI : MonoBehaviour
{
    public static GuildCreateUI Instance;

    public GameObject _uiObj;

    public UIInput input_guildName;

    public UILabel label_input_guildName;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Every copy hides itself here, including one that does not become Instance.
        gameObject.SetActive(false);
    }
    
    private void Start()
    {
        _uiObj.SetActive(true);
        if (label_input_guildName != null)
        {
            label_input_guildName.text = InGameMessageTable.GetPropertyFromLanguage("input_guildName");
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Each opening re-localizes the hint and clears the previously typed name.
        if (label_input_guildName != null)
        {
            label_input_guildName.text = InGameMessageTable.GetPropertyFromLanguage("input_guildName");
        }
        if (input_guildName != null)
        {
            input_guildName.value = string.Empty;
        }
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickGuildCreate()
    {
        if ( input_guildName != null )
        { 
            string checkGuildNameRule = input_guildName.value;
            // The Note field of the GuildMakeGold entry holds the gold cost; a value of zero or
            // less takes the client error branch and no confirmation is shown.
            int createGuildCost = Table<GlobalTableData>.GetProperty("GuildMakeGold").Note;

            // An empty field is rejected before the cost or the filters are checked.
            if (string.IsNullOrEmpty(checkGuildNameRule))
            {
                MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("input_guildName_Waring"));
            }
            else if ( createGuildCost <= 0 )
            {
                string guildClientError_Message = InGameMessageTable.GetPropertyFromLanguage("GuildManage_ClientError");

                if (!string.IsNullOrEmpty(guildClientError_Message))
                {
                    string changeMessage = string.Format(guildClientError_Message, 100);
                    MessageBoxUI.Instance.PushMessageBox(changeMessage);
                }
            }
            else
            {
                // Removes newlines, backslashes and every space, so "My Guild" is checked and
                // shown as "MyGuild".
                checkGuildNameRule = checkGuildNameRule.Replace(System.Environment.NewLine, string.Empty);
                checkGuildNameRule = checkGuildNameRule.Replace("\\", string.Empty);
                checkGuildNameRule = checkGuildNameRule.Replace(" ", string.Empty);

                if (!string.IsNullOrEmpty(checkGuildNameRule) && Table<ChatFilterTableData>.DataList != null)
                {
                    string filter_Str = string.Empty;

                    for (int i = 0; i < Table<ChatFilterTableData>.DataList.Length; i++)
                    {
                        // Each filter string is lower-cased and used as a regular expression
                        // matched anywhere in the name, ignoring case; the first match rejects the
                        // name.
                        filter_Str = Table<ChatFilterTableData>.DataList[i].FilterStr.ToLower();

                        if (Regex.IsMatch(checkGuildNameRule, filter_Str, RegexOptions.IgnoreCase))
                        {
                            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("create_guild_name_warning"));
                            return;
                        }
                    }

                    // The confirmation shows the cleaned name and the cost formatted with N0, so
                    // 5000 appears as 5,000 in an English culture; OK calls Send_GuildCreate.
                    MessageBoxUI.Instance.PushMessageBox(string.Format(InGameMessageTable.GetPropertyFromLanguage("OnClickGuildCreate"), checkGuildNameRule, createGuildCost.ToString("N0")), gameObject, "Send_GuildCreate", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
                    return;
                }
            }
        }

        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("input_guildName_Waring"));
    }

    /// <summary>
    /// Closes this window before opening the gold shop from the top bar; does nothing when
    /// TopInfoUI has no instance.
    /// </summary>
    public void MoveShopGoldPanel()
    {
        if (TopInfoUI.Instance != null)
        {
            if (Instance != null)
            {
                Instance.Hide();
            }

            TopInfoUI.Instance.OnGoldButtonClick();
        }
    }

    public void Send_GuildCreate()
    {
        // Reads the field again and only trims its ends, so the space and backslash stripping done
        // in OnClickGuildCreate does not apply to the name that is sent.
        string guildName = input_guildName.value;

        if (!string.IsNullOrEmpty(guildName))
        {
            guildName = guildName.Trim();

            if (!string.IsNullOrEmpty(guildName))
            {
                CPacket send = new CPacket();

                C2S_Guild_Create sendPacket = new C2S_Guild_Create();

                sendPacket.guild_name = guildName;

                send.AddBsonPacket(sendPacket, PacketType.Guild_Create);

                ClientSocket.Instance.SendPacketWaitRequest(send);
                return;
            }
        }

        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("create_guild_name_warning"));
    }

    public void Recv_GuildCreate(CPacket packet)
    {
        if (packet != null)
        {
            S2C_Guild_Create recvPacket = packet.GetBsonPacket<S2C_Guild_Create>();

            if (recvPacket != null)
            {
                // The raw result is cast to guild_create_result; any value without a case falls to
                // default, which shows the number itself.
                switch ((guild_create_result)recvPacket.result)
                {
                    case guild_create_result.kSuccess:
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kSuccess"));
                        // Requests fresh user info before closing the window.
                        UserInfo.Instance.SendUserInfo();
                        Hide();
                    }
                    break;

                    case guild_create_result.kGuildIn:
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kGuildIn"));
                    }
                    break;

                    case guild_create_result.kGoldLack:
                    {
                        // The OK button of this message names MoveShopGoldPanel, which closes this
                        // window and opens the gold shop.
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kGoldLack"), gameObject, "MoveShopGoldPanel", InGameMessageTable.GetPropertyFromLanguage("_staticButtonLabel_Ok"));
                    }
                    break;

                    case guild_create_result.kLevelLack:
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("GuildMakeFail"));
                    }
                    break;

                    case guild_create_result.kNameErr:
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kNameErr"));
                }
                    break;

                    case guild_create_result.kDataErr:
                    {
                            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kDataEr"));
                    }
                    break;

                    case guild_create_result.kDailyErr:
                    {
                            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("guild_create_result.kDailyErr"));
                    }
                    break;

                    default:
                    {
                        MessageBoxUI.Instance.PushMessageBox(string.Format("Err Code : {0}", recvPacket.result));
                    }
                    break;
                }
            }
        }
    }
}
