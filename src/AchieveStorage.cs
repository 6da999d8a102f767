/*
 * Holds the client's copy of the achievement list sent by the server and runs the request and
 * reply cycle for listing achievements and claiming rewards. Send_C2S_Achieve_List saves the
 * reason for the request in curUpdateType. Recv_S2C_Achieve_List rebuilds _infoList and then uses
 * that saved reason to pick which UI to refresh. Send_C2S_Achieve_Reward saves the claimed id in
 * curRewardId so the reward reply can find the matching entry. After a successful claim, the list
 * is requested again with kReward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchieveStorage : MonoBehaviour
{
    /// <summary>
    /// Cleared and refilled on every list reply, so references taken from it before a refresh point
    /// to the old entries.
    /// </summary>
    private List<AchieveInfo> _infoList = new List<AchieveInfo>();
    public List<AchieveInfo> InfoList { get { return _infoList; } }

    private bool isFirstLoad = true;
    /// <summary>
    /// Awake keeps the first instance and destroys the game object of any later one.
    /// </summary>
    public static AchieveStorage Instance;

    /// <summary>
    /// kUnknown has no case in the reply switch, so a reply for it only refreshes the list.
    /// </summary>
    public enum UpdateType
    {
        kUnknown    = 0,
        kBegin      = 1,
        kShow       = 2,
        kReward     = 3,
        kCheckNewSign = 4,
    };

    /// <summary>
    /// Holds only one pending purpose, so a second list request sent before the first reply arrives
    /// overwrites it.
    /// </summary>
    private UpdateType curUpdateType = UpdateType.kUnknown;
    private int curRewardId = 0;

    void Awake()
    {
        // Uses Unity's object-to-bool conversion, so an instance that has been destroyed counts as
        // absent.
        if (Instance){
            Destroy(gameObject);
            return;
        }
        Instance = this;

    }

    // Use this for initialization
    void Start ()
    {
        PacketManager.Instance.AddPacket(PacketType.Achieve_List, Recv_S2C_Achieve_List);
        PacketManager.Instance.AddPacket(PacketType.Achieve_Reward, Recv_S2C_Achieve_Reward);
    }

    public void Send_C2S_Achieve_List(UpdateType _updateType)
    {
        curUpdateType = _updateType;

        CPacket packet = new CPacket();
        C2S_Achieve_List request = new C2S_Achieve_List();
        // The stored value is server time in seconds, kept as a string. When the key is missing, 0
        // is sent; only a kShow reply writes this key.
        if (PlayerPrefs.HasKey("Achieve_List_UpdateTime"))
        { request.update_time = long.Parse(PlayerPrefs.GetString("Achieve_List_UpdateTime")); }
        else request.update_time = 0L;

        packet.AddBsonPacket(request, PacketType.Achieve_List);
        ClientSocket.Instance.SendPacketWaitRequest(packet);
    }
    public void Recv_S2C_Achieve_List(CPacket packet)
    {
        if (null != packet)
        {
            S2C_Achieve_List response = packet.GetBsonPacket<S2C_Achieve_List>();

            if (null != _infoList)
                _infoList.Clear();
            for (int i = 0; i < response.infos.Length; ++i)
            {
                // Fills in table data when the server left it empty. Later code reads
                // _data.ItemID, AccountEXP and MissionType from these entries.
                if (null == response.infos[i]._data)
                {
                    AchievementTableData achieveTable = Table<AchievementTableData>.GetProperty(response.infos[i].id);
                    response.infos[i]._data = achieveTable;
                }
                _infoList.Add(response.infos[i]);
            }

            switch (curUpdateType)
            {
                case UpdateType.kBegin:
                    if (null != LoginMain.Instance)
                        LoginMain.Instance.OnRecvLoginInfo(LoginMain.LoginRecvInfoType.kAchieve);
                    break;
                case UpdateType.kShow:
                    if (null != AchievementUI.Instance)
                        AchievementUI.Instance.Show();
                    
                    // Only opening the achievement screen stamps the update time. Begin, reward
                    // and new-sign refreshes do not change the time sent next.
                    long serverSec = GameUtil.GetServerTimeToSeconds();
                    PlayerPrefs.SetString("Achieve_List_UpdateTime", serverSec.ToString());
                    PlayerPrefs.Save();
                    break;
                case UpdateType.kReward:
                    if (null != AchievementUI.Instance)
                    {
                        AchievementUI.Instance.UpdateItemList();
                        AchievementUI.Instance.UpdateProgress();
                    }
                    break;
                case UpdateType.kCheckNewSign:
                    CheckLobbyNewSign();
                    break;
            }
        }
    }

    public void Send_C2S_Achieve_Reward(int id)
    {
        // Ids of zero or less send nothing and leave curRewardId unchanged.
        if (0 < id)
        {
            curRewardId = id;

            CPacket packet = new CPacket();
            C2S_Achieve_Reward request = new C2S_Achieve_Reward();
            request.id = id;
            packet.AddBsonPacket(request, PacketType.Achieve_Reward);
            ClientSocket.Instance.SendPacketWaitRequest(packet);
        }
    }
    
    void Recv_S2C_Achieve_Reward(CPacket packet)
    {
        if (null != packet)
        {
            S2C_Achieve_Reward response = packet.GetBsonPacket<S2C_Achieve_Reward>();
            // Uses the id of the most recent claim sent, not an id taken from the reply.
            AchieveInfo info = Util_GetAchieveInfo(curRewardId);

            if (null != response)
            {
                // 0 is success and 1 is already claimed. 2 shows a message box linked to this
                // object's ResetStorageData, and any other value shows a generic error.
                switch (response.result)
                {
                    case 0:
                        if (null != info)
                        {
                            ItemTableData itemTable = Table<ItemTableData>.GetProperty(info._data.ItemID); //item table.
                            if (null != itemTable)
                            {
                                info.reward = false;
                                string get_msg = string.Empty;
                                // The experience line is added only when AccountEXP is above zero.
                                // For example, 0 experience gives just the item line.
                                if (0 < info._data.AccountEXP)
                                    get_msg = string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxGetExp"), info._data.AccountEXP.ToString("N0"));
                                get_msg += string.Format(InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxGetItem"), itemTable.name, info._data.ItemCount.ToString("N0"));
                                MessageBoxUI.Instance.PushMessageBoxForGameOption(InGameMessageTable.GetPropertyFromLanguage("_valueAchieveMsgBoxTitle"), get_msg, null, string.Empty, string.Empty);

                                // Stopping by name before starting leaves at most one delayed list
                                // refresh pending, even after several successes in a row.
                                StopCoroutine("WaitAchieveReward");
                                StartCoroutine("WaitAchieveReward");
                            }
                        }
                        break;
                    case 1: //already reward.
                        if (null != info)
                        {
                            info.reward = false;
                            MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AchieveStorage_AlreadyGetReward"));
                            AchievementUI.Instance.UpdateItemList();
                        }
                        break;
                    case 2:
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("_txtAchieveMsgBoxNotEnoughGetReward"), gameObject, "ResetStorageData");
                        break;
                    default:
                        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("AchieveStorage_GetRewardError"));
                        break;
                }
            }
        }
    }

    IEnumerator WaitAchieveReward()
    {
        // Waits one fixed update before asking the server for the new list with kReward.
        yield return new WaitForFixedUpdate();
        
        Send_C2S_Achieve_List(UpdateType.kReward);
    }

    public AchieveInfo Util_GetAchieveInfo(int id)
    {
        if (0 < id && null != _infoList)
        {
            // Returns the first entry whose id matches, or null when none does.
            AchieveInfo findData = _infoList.Find(data => data.id == id);
            if (null != findData)
                return findData;
        }
        return null;
    }

    public void CheckLobbyNewSign()
    {
        // 2 means no entry is claimable. 1 means claimable entries exist but none is newer than
        // its tab's last click. 0 means one is newer, and the loop stops at the first such entry.
        int lobbyNewSign = 2;
        for (int idx = 0; idx < _infoList.Count; idx++)
        {
            if (_infoList[idx].reward)
            {
                // MissionType picks the tab click-time key and is capped at the tab count. For
                // example, MissionType 7 with 5 tabs reads "5_AchievementUI_ClickTime".
                int checkCount = _infoList[idx]._data.MissionType;
                if (checkCount > AchievementUI.Instance._tabs.Length)
                    checkCount = AchievementUI.Instance._tabs.Length;
                long checkRewardTime;

                if (PlayerPrefs.HasKey(checkCount.ToString() + "_AchievementUI_ClickTime"))
                { checkRewardTime = long.Parse(PlayerPrefs.GetString(checkCount.ToString() + "_AchievementUI_ClickTime")); }
                else checkRewardTime = 0L;
                
                // An update_time of 0 never counts as new. A missing click-time key reads as 0, so
                // any positive update_time counts as new.
                if (0 < _infoList[idx].update_time && checkRewardTime < _infoList[idx].update_time)
                {
                    lobbyNewSign = 0;
                    break;
                }
                else lobbyNewSign = 1;
            }
        }

        if (null != MainLobbyUI.Instance)
        {
            // Values 0 and 1 both turn on sprite 1 only, while 2 turns off both sprites.
            if (lobbyNewSign < 2)
                MainLobbyUI.Instance._spriteNewAchievements[1].gameObject.SetActive(true);
            else
            {
                MainLobbyUI.Instance._spriteNewAchievements[0].gameObject.SetActive(false);
                MainLobbyUI.Instance._spriteNewAchievements[1].gameObject.SetActive(false);
            }
        }
    }
}
