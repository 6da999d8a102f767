/*
 * Shows the boss raid reward list as a tabbed screen. Show localizes once, hides the top bar and
 * opens on the rank tab; Hide brings back the top bar and the boss raid info screen. Switching to
 * the rank tab rebuilds the list from rank reward group 0, while the join tab only records the
 * state.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossRaidRewardListUI : MonoBehaviour
{
    public static BossRaidRewardListUI Instance = null;
    public GameObject _uiObj;

    public enum REWARDSTATE
    {
        RANK,
        JOIN,

        MAX,
    }

    public REWARDSTATE _curState;
    public GameObject _listItem;   //랭킹 보상 list

    public UITable _rewardTable;

    public UIDraggableCamera _draggableCamera;
    
    public UILabel[] static_labels;

    private bool _isFirstShow = true;

    void Awake()
    {
        // The first copy becomes the instance and starts hidden; later copies destroy themselves.
        if (Instance == null)
        {
            Instance = this;
            gameObject.SetActive(false);
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }

    void Start()
    {
        _uiObj.SetActive(true);

        Camera uiCam = System.Array.Find<Camera>(Camera.allCameras, (Camera cam) => { return cam.name == "UI Camera1"; });
        if (uiCam != null)
            _draggableCamera.gameObject.GetComponent<UIViewport>().sourceCamera = uiCam;
    }
    
    void Localization()
    {
        // Filled by fixed index, so static_labels needs at least four entries.
        static_labels[0].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidRewardListUI_Title");
        static_labels[1].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidRewardListUI_RankReward");
        static_labels[2].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidRewardListUI_JoinReward");
        static_labels[3].text = InGameMessageTable.GetPropertyFromLanguage("BossRaidRewardListUI_Info");
    }

    public void Show()
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        TopInfoUI.Instance.Hide();

        gameObject.SetActive(true);
        SwitchState(REWARDSTATE.RANK);
    }

    public void Hide()
    {
        TopInfoUI.Instance.Show();
        BossRaidInfoUI.Instance.Show();

        gameObject.SetActive(false);
    }

    public void OnClickTabRank()
    {
        SwitchState(REWARDSTATE.RANK);
    }

    public void OnClickTabJoin()
    {
        SwitchState(REWARDSTATE.JOIN);
    }

    void SwitchState(REWARDSTATE state)
    {
        // _curState is always updated, but only RANK rebuilds the table, so after switching to
        // JOIN the rank rows stay in place.
        _curState = state;

        switch (_curState)
        {
            case REWARDSTATE.RANK:
                RankRewardSet();
                break;
            case REWARDSTATE.JOIN:
                break;
        }
    }
    
    void RankRewardSet()
    {
        if( _rewardTable != null)
        {
            if( _rewardTable.transform.childCount > 0)
            {
                // Destroy is deferred to the end of the frame, so the indices stay valid while the
                // old rows are removed.
                for(int i = 0; i < _rewardTable.transform.childCount; i++)
                {
                    GameObject deleteObj = _rewardTable.transform.GetChild(i).gameObject;
                    if (deleteObj != null)
                        GameObject.Destroy(deleteObj);
                }
            }

            
            // Group 0 is always used. Each entry becomes one PvpTeamRewardListItem, and
            // repositionNow lays them out.
            List<DungeonRankRewardTableData> rankReward = DungeonRankRewardTable.GetPvPRankGroupList(0);

            for (int i = 0; i < rankReward.Count; i++)
            {
                PvpTeamRewardListItem item = NGUITools.AddChild(_rewardTable.gameObject, _listItem).GetComponent<PvpTeamRewardListItem>();
                item.Set(rankReward[i]);
            }

            _rewardTable.repositionNow = true;
        }
    }

}
