/*
 * Creates the player's nickname. The button lowercases the input and rejects it if it contains a
 * word from the first two filter tables or matches a word in the third exactly. Each character
 * then goes through a Unicode check, and only then is the nickname sent while ConnectUI waits. The
 * reply handler registered in Start hides ConnectUI. On success it hides the panel and asks for
 * login info; otherwise it shows a message for the result code.
 */
using System.Globalization;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public class MakeNicknameUI : MonoBehaviour
{
    public static MakeNicknameUI Instance;

    public UIInput _nicknameInput;

    // Use this for initialization
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            Hide();
        }
    }

    void Start()
    {
        // Registered in Start rather than Awake, after Awake has already hidden the panel.
        PacketManager.Instance.AddPacket(PacketType.User_Nickname, S2C_MakeNickname_Recv);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void OnLoginButtonClick()
    {
        // Empty input skips all checks and shows kPleaseEnterNickname.
        if (_nicknameInput.value.Length > 0)
        {
            // Lowercasing is only for the filter match; the value sent keeps its original case.
            string sendString = _nicknameInput.value.ToLower();
            string filterstring = string.Empty;

            {
                // 금지단어테이블에서 포함된 문자열로 설정되어있다면... SlangNickname 메세지 팝업발생... nickname파라메터 리턴처리..
                foreach (ChatFilterTableData ch in Table<ChatFilterTableData>.DataList)
                {
                    filterstring = ch.FilterStr;

                    // Substring match: a filter entry "ab" rejects "xaby".
                    if (sendString.Contains(filterstring))
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SlangNickname"));
                        return;
                    }
                }
                // Filter 1 체크
                foreach (SlangFilter1TableData ch1 in Table<SlangFilter1TableData>.DataList)
                {
                    filterstring = ch1.FilterStr;

                    if (sendString.Contains(filterstring))
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SlangNickname"));
                        return;
                    }
                }

                foreach (SlangFilter2TableData ch2 in Table<SlangFilter2TableData>.DataList)
                {
                    filterstring = ch2.FilterStr;

                    // Whole-string match: "ab" rejects "ab" but not "abc".
                    if (sendString.Equals(filterstring))
                    {
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("SlangNickname"));
                        return;
                    }
                }
            }

            // The character check runs on the original-case input.
            if(!CheckVaildNick(_nicknameInput.value))
            {
                MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("kInvalidNickname"));
                return;
            }

            CPacket send = new CPacket();
            C2S_MakeNickname data = new C2S_MakeNickname();
            data.nickname = _nicknameInput.value;
            data.game_access_token = string.Empty;
            send.AddBsonPacket(data, PacketType.User_Nickname);
            ClientSocket.Instance.SendPacketWaitRequest(send);
            ConnectUI.Instance.Show();

        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("kPleaseEnterNickname"));
        }
    }

    bool CheckVaildNick(string nick)
    {
        //서로게이트 사용에 대한 vaild 체크
        for (var i = 0; i < nick.Length; i++) {
            if(!IsValidChar(nick[i]))
            {
                return false;
            }
        }
        return true;
    }

    bool IsValidChar(char chr)
    {
        // Letters, decimal digits, OtherPunctuation such as '.' or '!', and
        // InitialQuotePunctuation pass; the listed symbol, number, spacing, unassigned and other
        // punctuation categories fail.
        if(char.GetUnicodeCategory(chr) == UnicodeCategory.OtherSymbol
         || char.GetUnicodeCategory(chr) == UnicodeCategory.CurrencySymbol
         || char.GetUnicodeCategory(chr) == UnicodeCategory.MathSymbol
         || char.GetUnicodeCategory(chr) == UnicodeCategory.ModifierSymbol
         || char.GetUnicodeCategory(chr) == UnicodeCategory.OpenPunctuation
         || char.GetUnicodeCategory(chr) == UnicodeCategory.ClosePunctuation
         || char.GetUnicodeCategory(chr) == UnicodeCategory.DashPunctuation
         || char.GetUnicodeCategory(chr) == UnicodeCategory.FinalQuotePunctuation
         || char.GetUnicodeCategory(chr) == UnicodeCategory.LetterNumber
         || char.GetUnicodeCategory(chr) == UnicodeCategory.OtherNumber
         || char.GetUnicodeCategory(chr) == UnicodeCategory.OtherNotAssigned
         || char.GetUnicodeCategory(chr) == UnicodeCategory.ConnectorPunctuation
         || char.GetUnicodeCategory(chr) == UnicodeCategory.Surrogate
         || char.GetUnicodeCategory(chr) == UnicodeCategory.SpaceSeparator
        )
        {
            return false;
        }

        // CJK 한글 자음모음까지 차단
        if (chr >= 0x3130 && chr <= 0x318F) 
        {
            return false;
        }

        // CJK 초성
        if (chr >= 0x1100 && chr <= 0x11ff) 
        {
            return false;
        }

        // CJK 한글 완성형
        if (chr >= 0xAC00 && chr <= 0xD7AF)
        {
            return false;
        }

        return true;
    }

    void S2C_MakeNickname_Recv(CPacket packet)
    {
        // Hidden before the result is read, so the waiting UI closes whatever the outcome.
        ConnectUI.Instance.Hide();

        S2C_MakeNickname response = packet.GetBsonPacket<S2C_MakeNickname>();

        Debug.LogError("[OnLoginButtonClick] S2C_MakeNickname_Recv   resultCode : " + response.result);
        if (response != null)
        {
            switch ((MakeNicknameResult)response.result)
            {
                case MakeNicknameResult.kNicknameMakeSuccess:
                    Hide();
                    // Only success closes the panel and moves the login on by asking for login
                    // info.
                    ClientSocket.Instance.SendLoginInfo();
                    break;
                case MakeNicknameResult.kInvalidNickname:
                    MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("kInvalidNickname"));
                    break;
                case MakeNicknameResult.kAlreadyMakeNickname:
                    MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("kSameNickname"));
                    break;
                case MakeNicknameResult.kSameNickname:
                    MessageBoxUI.Instance.PushMessageBox(InGameSystemMessage.GetPropertyFromLanguage("kAlreadyMakeNickname"));
                    break;
                default:
                    // Unknown codes are shown raw in the message.
                    MessageBoxUI.Instance.PushMessageBox(string.Format("Error Code : [{0}]", response.result));
                    break;
            }
        }
    }
}
