/*
 * Runs the reward card pick shown after an adventure quest is cleared. Show stores three rewards
 * and starts FirstShuffle, which reveals them, turns the boxes face down and shuffles them;
 * SelectBox then assigns the rewards so that the picked box gets the first one. ShowButton then
 * offers an extra draw and an OK button. OnGetSecondItem cuts the pick to two boxes holding the
 * remaining rewards, and the next SelectBox sends a request to the server; the reply, handled in
 * S2C_AdvSecondGetItem_Recv, reveals the second reward. _state gates each step, so clicks count
 * only in the two waiting states.
 */
using System.Collections;
using UnityEngine;

public class AdvQuestClear : MonoBehaviour
{
    /// <summary>
    /// Number of reward boxes in the first pick; the reward arrays and FirstShuffle are sized by
    /// it.
    /// </summary>
    private const int MaxItemBox = 3;
    /// <summary>
    /// Number of boxes in the extra draw; only _itemBox[0] and [1] take part, because
    /// OnGetSecondItem hides _itemBox[2].
    /// </summary>
    private const int MaxSecondItemBox = 2;

    /// <summary>
    /// Clip names on _randomBoxAnimation for the three-box layout; the 2card names below serve the
    /// two-box extra draw.
    /// </summary>
    private const string kCard3_Ani_Idle = "3card_idle";
    private const string kCard3_Ani_Shuffle = "3card_shuffle";
    private const string kCard3_Ani_Appear = "3card_appear";

    private const string kCard2_Ani_Idle = "2card_idle";
    private const string kCard2_Ani_Shuffle = "2card_shuffle";
    private const string kCard2_Ani_Appear = "2card_appear";

    /// <summary>
    /// The single live instance, set by the first Awake and cleared in OnDestroy.
    /// </summary>
    public static AdvQuestClear Instance;
    public GameObject _uiObj;

    public QuestRandomBox[] _itemBox;
    public UILabel _selectLabel;
    public UIButton _secondItemGetButton;
    public UIButton _okButton;

    /// <summary>
    /// Box picked in the extra draw, kept across the server round trip so that
    /// S2C_AdvSecondGetItem_Recv knows which box to highlight.
    /// </summary>
    private int tempSelectBoxIndex;

    /// <summary>
    /// Parallel arrays indexed by reward order, not by box: entry 0 goes to the first pick, and
    /// entries 1 and 2 are the candidates for the extra draw.
    /// </summary>
    public string[] _itemType = new string[MaxItemBox];
    public int[] _itemID = new int[MaxItemBox];
    public int[] _itemCount = new int[MaxItemBox];
    /// <summary>
    /// Rewards obtained so far: 0 after ItemClear, 1 after the first pick, 2 after a successful
    /// extra draw.
    /// </summary>
    public int _getItemCount;

    public Animation _randomBoxAnimation;

    public UILabel _txtRewardAgain;
    public UILabel _txtRewardOK;

    public UILabel _lblRewardAgainPrice;
    /// <summary>
    /// Cached price of the extra draw; 0 means it has not been read yet, and ShowButton fills it on
    /// first use.
    /// </summary>
    private int _playerAgainPrice;

    /// <summary>
    /// Steps advance in the declared order; SelectBox acts only in the two Wait states, so clicks
    /// during animations or after a pick are ignored.
    /// </summary>
    private enum AdvQuestClearState
    {
        kFirstBoxSelectWait, kFirstBoxSelected, kSecondBoxSelectWait, kSecondBoxSelected
    };

    private AdvQuestClearState _state;

    /// <summary>
    /// Lets Show run Localization only once per instance.
    /// </summary>
    private bool _isFirstShow = true;

    /// <summary>
    /// The first instance claims Instance and deactivates itself until Show is called; any later
    /// copy destroys itself. Because the object starts inactive, Start runs only on the first Show.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;

            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Only the registered instance removes the packet handler and clears Instance, so destroying a
    /// duplicate leaves both untouched.
    /// </summary>
    private void OnDestroy()
    {
        if (Instance != this)
        {
            return;
        }

        if (PacketManager.Instance != null)
        {
            PacketManager.Instance.RemovePacket(PacketType.Adv_Clear_RewardAgain);
        }

        Instance = null;
    }

    /// <summary>
    /// Runs at first activation: enables the UI root and registers the reply handler for the
    /// extra-draw request, which OnDestroy later removes.
    /// </summary>
    private void Start()
    {
        _uiObj.SetActive(true);

        PacketManager.Instance.AddPacket(
            PacketType.Adv_Clear_RewardAgain,
            new EventHandler(S2C_AdvSecondGetItem_Recv));
    }

    /// <summary>
    /// Hides the shard panel whenever this screen becomes active, so the two never show at the same
    /// time.
    /// </summary>
    private void OnEnable()
    {
        if (AdvShardPanelUI.Instance.gameObject.activeSelf)
        {
            AdvShardPanelUI.Instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets three labels from the language table; a label keeps its current text when its key has
    /// no entry or the label is unassigned.
    /// </summary>
    private void Localization()
    {
        string textStr = string.Empty;

        textStr = InGameMessageTable.GetPropertyFromLanguage("AdvQuestUI_RewardAgain");
        if (!string.IsNullOrEmpty(textStr))
        {
            if (_txtRewardAgain != null)
            {
                _txtRewardAgain.text = textStr;
            }
        }

        textStr = InGameMessageTable.GetPropertyFromLanguage("AdvQuestUI_RewardOK");
        if (!string.IsNullOrEmpty(textStr))
        {
            if (_txtRewardOK != null)
            {
                _txtRewardOK.text = textStr;
            }
        }

        textStr = InGameMessageTable.GetPropertyFromLanguage("AdvQuestClear_TitleLabel");
        if (!string.IsNullOrEmpty(textStr))
        {
            if (_selectLabel != null)
            {
                _selectLabel.text = textStr;
            }
        }
    }

    /// <summary>
    /// Resets the reward arrays and the count to empty values.
    /// </summary>
    public void ItemClear()
    {
        _getItemCount = 0;

        for (int i = 0; i < MaxItemBox; i++)
        {
            _itemType[i] = string.Empty;
            _itemID[i] = 0;
            _itemCount[i] = 0;
        }
    }

    /// <summary>
    /// Each array must hold at least MaxItemBox entries, and extra entries are ignored. Resets the
    /// flow to the first pick, turns every box face down, hides the buttons and starts the
    /// reveal-and-shuffle coroutine.
    /// </summary>
    public void Show(int[] itemID, int[] itemCount, string[] itemType)
    {
        if (_isFirstShow == true)
        {
            Localization();
            _isFirstShow = false;
        }

        _state = AdvQuestClearState.kFirstBoxSelectWait;

        for (int i = 0; i < MaxItemBox; i++)
        {
            _itemType[i] = itemType[i];
            _itemID[i] = itemID[i];
            _itemCount[i] = itemCount[i];

            _itemBox[i].ShowRandomBox();
        }

        gameObject.SetActive(true);

        ButtonAllHide();

        // Started by name, so it can also be stopped by name.
        StartCoroutine("FirstShuffle");
    }

    private IEnumerator FirstShuffle()
    {
        // Integer Random.Range excludes its upper bound, so boxIndex is 0 or 1. Rotation example
        // with boxIndex 1: reward 0 shows in box 1, reward 1 in box 2, and reward 2 wraps around
        // to box 0.
        int boxIndex = Random.Range(0, MaxItemBox - 1); // 아이템 위치
        int index = 0;

        for (int i = 0; i < MaxItemBox; i++)
        {
            index = boxIndex + i;
            if (index > MaxItemBox - 1)
            {
                index -= MaxItemBox;
            }

            // This face-up view is only a preview, because SelectBox later rewrites every box
            // based on the index that was picked.
            _itemBox[index].ShowRandomBoxItem(_itemID[i], _itemCount[i], _itemType[i]);
            _itemBox[index].SetVisibleSelectEffect(false);

            _itemBox[i].ButtonEnable(false);
        }

        //======================== 애니메이션-이펙트 시작
        _randomBoxAnimation.Play(kCard3_Ani_Appear);
        // Polls every 0.1 s until the appear clip ends, then keeps the revealed rewards on screen
        // for one more second before turning the boxes face down.
        while (_randomBoxAnimation.IsPlaying(kCard3_Ani_Appear))
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < MaxItemBox; i++)
        {
            _itemBox[i].ShowRandomBox();
        }

        //======================== 애니메이션-이펙트 시작
        _randomBoxAnimation.Play(kCard3_Ani_Shuffle);
        while (_randomBoxAnimation.IsPlaying(kCard3_Ani_Shuffle))
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Boxes become clickable only after the shuffle clip has ended, so SelectBox cannot fire
        // in the middle of the animation.
        for (int i = 0; i < MaxItemBox; i++)
        {
            _itemBox[i].ShowRandomBox();
            _itemBox[i].ButtonEnable(true);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Lays out the buttons for the current state after a 0.3 s pause. After the first pick, the
    /// extra-draw and OK buttons sit side by side at x -150 and 150; after the extra draw, only OK
    /// shows, centred at x 0.
    /// </summary>
    private IEnumerator ShowButton()
    {
        if (_state == AdvQuestClearState.kFirstBoxSelected)
        {
            _secondItemGetButton.gameObject.transform.localPosition = new Vector3(-150f, -280f, 0f);
            _okButton.gameObject.transform.localPosition = new Vector3(150f, -280f, 0f);

            ButtonAllHide();

            yield return new WaitForSeconds(0.3f);

            _secondItemGetButton.gameObject.SetActive(true);
            _okButton.gameObject.SetActive(true);

            if (_lblRewardAgainPrice != null &&
                UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null)
            {
                string getStr = string.Empty;

                if (_playerAgainPrice <= 0)
                {
                    // The price comes from the Note of the AgainRewardCount global entry when that
                    // value is positive, and is 5 otherwise; it is read once and cached in
                    // _playerAgainPrice.
                    var Data = Table<GlobalTableData>.GetProperty("AgainRewardCount");
                    if (Data != null && 0 < Table<GlobalTableData>.GetProperty("AgainRewardCount").Note)
                    {
                        _playerAgainPrice = Table<GlobalTableData>.GetProperty("AgainRewardCount").Note;
                        Data = null;
                    }
                    else
                    {
                        _playerAgainPrice = 5;
                    }
                }

                // The affordable and unaffordable texts use separate keys, each formatted with the
                // price as {0}; when no localized string exists, the bare number is shown.
                if (UserInfo.Instance.UserInfoData.gem >= _playerAgainPrice)
                {
                    getStr = InGameMessageTable.GetPropertyFromLanguage("AdvQuestUI_RewardAgainPrice_True");
                    if (!string.IsNullOrEmpty(getStr))
                    {
                        _lblRewardAgainPrice.text = string.Format(getStr, _playerAgainPrice);
                    }
                    else
                    {
                        _lblRewardAgainPrice.text = _playerAgainPrice.ToString();
                    }
                }
                else
                {
                    getStr = InGameMessageTable.GetPropertyFromLanguage("AdvQuestUI_RewardAgainPrice_False");
                    if (!string.IsNullOrEmpty(getStr))
                    {
                        _lblRewardAgainPrice.text = string.Format(getStr, _playerAgainPrice);
                    }
                    else
                    {
                        _lblRewardAgainPrice.text = _playerAgainPrice.ToString();
                    }
                }
            }
        }
        else if (_state == AdvQuestClearState.kSecondBoxSelected)
        {
            _okButton.gameObject.transform.localPosition = new Vector3(0f, -280f, 0f);

            ButtonAllHide();

            yield return new WaitForSeconds(0.3f);

            _okButton.gameObject.SetActive(true);
        }
    }

    public void ButtonAllHide() // 모든 버튼 숨김
    {
        _secondItemGetButton.gameObject.SetActive(false);
        _okButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// First pick: fills the boxes so the clicked box receives reward 0. Extra draw: records the
    /// chosen box, shows the connecting overlay and sends the request; the result arrives in
    /// S2C_AdvSecondGetItem_Recv.
    /// </summary>
    public void SelectBox(int boxIndex)
    {
        if (_state == AdvQuestClearState.kFirstBoxSelectWait)
        {
            // The rewards are spread forward or backward from the clicked box with equal chance.
            // Example for box 2: forward gives rewards 0, 1, 2 to boxes 2, 0, 1, and backward
            // gives them to boxes 2, 1, 0.
            int index = boxIndex;

            // 선택된 Box를 기준으로 아이템 정보를 설정 한다(순차적, 역순차적)
            if (Random.Range(0, 100) < 50)
            {
                for (int i = 0; i < MaxItemBox; i++)
                {
                    index = boxIndex + i;
                    if (index > MaxItemBox - 1)
                    {
                        index -= MaxItemBox;
                    }

                    _itemBox[index].ShowRandomBoxItem(_itemID[i], _itemCount[i], _itemType[i]);
                }
            }
            else
            {
                for (int i = 0; i < MaxItemBox; i++)
                {
                    index = boxIndex - i;
                    if (index < 0)
                    {
                        index += MaxItemBox;
                    }

                    _itemBox[index].ShowRandomBoxItem(_itemID[i], _itemCount[i], _itemType[i]);
                }
            }

            _itemBox[boxIndex].SetVisibleSelectEffect(true);

            _state = AdvQuestClearState.kFirstBoxSelected;
            StartCoroutine("ShowButton");

            _getItemCount = 1;
        }
        else if (_state == AdvQuestClearState.kSecondBoxSelectWait)
        {
            tempSelectBoxIndex = boxIndex;

            // The overlay stays up until the reply handler hides it.
            ConnectUI.Instance.Show();

            CPacket send = new CPacket();
            C2S_AdvSecondGetItem sendData = new C2S_AdvSecondGetItem();

            send.AddBsonPacket(sendData, PacketType.Adv_Clear_RewardAgain);
            ClientSocket.Instance.SendPacketWaitRequest(send);
        }
    }

    /// <summary>
    /// Hides the connecting overlay for every result. On success, places rewards 1 and 2 in boxes 0
    /// and 1 so the picked box gets reward 1; with box 1, reward 1 goes to box 1 and reward 2 wraps
    /// around to box 0. Failure results only show a message and leave the state at
    /// kSecondBoxSelectWait, so the player can pick again.
    /// </summary>
    private void S2C_AdvSecondGetItem_Recv(CPacket packet)
    {
        ConnectUI.Instance.Hide();

        S2C_AdvSecondGetItem recvData = packet.GetBsonPacket<S2C_AdvSecondGetItem>();
        AdvSecondGetItemResult result = (AdvSecondGetItemResult)recvData.result;
        switch (result)
        {
            case AdvSecondGetItemResult.kAdvSecondGetItemSuccess:
                {
                    int index = tempSelectBoxIndex;

                    for (int i = 0; i < MaxSecondItemBox; i++)
                    {
                        index = tempSelectBoxIndex + i;
                        if (index > MaxSecondItemBox - 1)
                        {
                            index -= MaxSecondItemBox;
                        }

                        _itemBox[index].ShowRandomBoxItem(_itemID[i + 1], _itemCount[i + 1], _itemType[i + 1]);
                    }

                    _itemBox[tempSelectBoxIndex].SetVisibleSelectEffect(true);

                    _state = AdvQuestClearState.kSecondBoxSelected;
                    StartCoroutine("ShowButton");

                    _getItemCount = 2;
                }
                break;

            case AdvSecondGetItemResult.kAdvSecondGetItemInvalidSesion:
                {
                    MessageBoxUI.Instance.PushMessageBox(
                        InGameMessageTable.GetPropertyFromLanguage("kAdvSecondGetItemInvalidSesion"));
                }
                break;

            case AdvSecondGetItemResult.kAdvSecondGetItemNotEnoughRuby:
                {
                    MessageBoxUI.Instance.PushMessageBox(
                        InGameMessageTable.GetPropertyFromLanguage("kAdvSecondGetItemNotEnoughRuby"));
                }
                break;
        }
    }

    /// <summary>
    /// Compares gems against the table price directly, not against the cached one. When the player
    /// can afford it, hides the third box, preloads rewards 1 and 2 into boxes 0 and 1, opens the
    /// extra-draw wait state and starts SecondShuffle; otherwise shows the not-enough message.
    /// </summary>
    public void OnGetSecondItem()  // 추가 보상 요청
    {
        if (UserInfo.Instance.UserInfoData.gem >= Table<GlobalTableData>.GetProperty("AgainRewardCount").Note)
        {
            ButtonAllHide();

            _itemBox[2].Hide();
            int index = tempSelectBoxIndex;
            for (int i = 0; i < MaxSecondItemBox; i++)
            {
                index = tempSelectBoxIndex + i;
                if (index > MaxSecondItemBox - 1)
                {
                    index -= MaxSecondItemBox;
                }

                _itemBox[index].ShowRandomBoxItem(_itemID[i + 1], _itemCount[i + 1], _itemType[i + 1]);
            }

            _state = AdvQuestClearState.kSecondBoxSelectWait;

            StartCoroutine("SecondShuffle");
        }
        else
        {
            MessageBoxUI.Instance.PushMessageBox(
                InGameMessageTable.GetPropertyFromLanguage("kAdvSecondGetItemNotEnoughRuby"));
        }
    }

    /// <summary>
    /// Follows the same sequence as FirstShuffle on two boxes: disable clicks, play the appear clip
    /// with the rewards showing, hold for one second, turn both boxes face down with no highlight,
    /// shuffle, then enable clicks.
    /// </summary>
    private IEnumerator SecondShuffle()
    {
        int boxIndex = Random.Range(0, MaxSecondItemBox - 1); // 아이템 위치
        int index = 0;

        for (int i = 0; i < MaxSecondItemBox; i++)
        {
            _itemBox[i].ButtonEnable(false);
        }

        //======================== 애니메이션-이펙트 시작
        _randomBoxAnimation.Play(kCard2_Ani_Appear);
        while (_randomBoxAnimation.IsPlaying(kCard2_Ani_Appear))
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < MaxSecondItemBox; i++)
        {
            _itemBox[i].ShowRandomBox();
            _itemBox[i].SetVisibleSelectEffect(false);
        }

        //======================== 애니메이션-이펙트 시작
        _randomBoxAnimation.Play(kCard2_Ani_Shuffle);
        while (_randomBoxAnimation.IsPlaying(kCard2_Ani_Shuffle))
        {
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < MaxSecondItemBox; i++)
        {
            _itemBox[i].ButtonEnable(true);
        }
    }

    /// <summary>
    /// Closes this screen and hands over to the quest result panel.
    /// </summary>
    public void OnOkButtonClick() // 확인 버튼 클릭
    {
        Hide();

        AdvQuestUI.Instance.ShowQuestResultPanel();
    }

    public void PrcGetShard()
    {
    }
}
