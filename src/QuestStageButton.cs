/*
 * Stage button on the quest stage panel. A click opens the adventure hero UI for its index while
 * the panel is in NORMAL state, press and release show and hide that stage's clear reward, and
 * Show hides the number label on stages past the cleared one.
 */
using UnityEngine;

public class QuestStageButton : MonoBehaviour 
{
    public UIButton _button;
    public UILabel _stageNumberLabel;
    public UISprite _stageSprite;

    public int _idx;
    public QuestStagePanel _parentPanel;

    public UISprite _clearSprite;
    public UISprite _curStepSprite;
    public UISprite _closeSprite;
    public GameObject _clearRewardButton;

    public void OnQuestButtonClick()
    {
        if (HeroUIStateAdv.Instance != null && QuestStagePanel.Instance._state == QuestStagePanel.QuestStageState.NORMAL)
        {     
            HeroUIManager.Instance.Show(HeroUIConst.ContentType.kAdv);
            HeroUIStateAdv.Instance.OnClickQuestButton(_idx);
        }
	}

    /// <summary>
    /// Disables the UIButton before deactivating the object.
    /// </summary>
    public void Hide()
    {
        UIButton button = GetComponent<UIButton>();
        if (button)
            button.isEnabled = false;

        gameObject.SetActive(false);

        _stageNumberLabel.gameObject.SetActive(false);        
    }

    public void Show()
    {        
        gameObject.SetActive(true);

        _stageNumberLabel.gameObject.SetActive(true);

        // For example, _idx 4 on page 2 gives 4 + 2 * 10 = 24, and a clear index of 10023 gives
        // 23; since 24 is greater than 23, the label is hidden.
        if(_idx  + QuestStagePanel.Instance.GetStageIdx() * 10 > UserInfo.Instance.UserInfoData.adv_clear_index - 10000)
        {
            _stageNumberLabel.gameObject.SetActive(false);
        }
    }

    public void OnClearRewardPress()
    {
        QuestLobbyUI.Instance._questStagePanel.ShowClearReward(_idx);
    }

    public void OnClearRewardRelease()
    {
        QuestLobbyUI.Instance._questStagePanel.HideClearReward();
    }
}
