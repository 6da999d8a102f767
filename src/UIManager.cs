/*
 * Keeps a single UIManager alive across scene loads and holds the UI panels and three NGUI layer
 * roots assigned in the inspector. Awake keeps the first instance, destroys any later copy and
 * marks the manager and the layer roots persistent. Start then hides five panels and leaves the
 * hero, daily reward and loading panels as they are.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    [Header("QuestLobbyUI 오브젝트를 UIManager 객체에 넣어주세요")]
    public UIPanel _questLobbyUI;
    [Header("ShopUI 오브젝트를 UIManager 객체에 넣어주세요")]
    public UIPanel _shopUI;
    [Header("MailUI 오브젝트를 UIManager 객체에 넣어주세요")]
    public UIPanel _mailUI;
    [Header("PictureUI 오브젝트를 UIManager 객체에 넣어주세요")]
    public UIPanel _pictureBookUI;
    [Header("HeroUpgradeUI 오브젝트를 UIManager 객체에 넣어주세요")]
    public UIPanel _heroUI;
    [Header("DailyRewardUI 오브젝트를 UIManager 객체에 넣어주세요")]
    public UIPanel _dailyRewardUI;
    [Header("CommonUI 오브젝트를 UIManager 객체에 넣어주세요")]
    public UIPanel _commonUI;
    [Header("NGUILayer")]public UIRoot _nguiLayerUIRoot;
    [Header("PopupLayer")]public UIRoot _popupLayerUIRoot;
    [Header("MessageBoxLayer")]public UIRoot _messageBoxLayerUIRoot;
    [Header("로딩화면")]public UIPanel _loadingUI;

    void Awake()
    {
        // A second copy destroys itself and returns before it touches Instance or the layer roots,
        // so the first instance stays in charge.
        if(Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // Each layer root is marked on its own, so all three fields must be assigned or this line
        // throws.
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(_nguiLayerUIRoot.gameObject);
        DontDestroyOnLoad(_popupLayerUIRoot.gameObject);
        DontDestroyOnLoad(_messageBoxLayerUIRoot.gameObject);
    }

    void Start()
    {
        NGUITools.SetActive(_questLobbyUI.gameObject, false);
        NGUITools.SetActive(_shopUI.gameObject, false);
        NGUITools.SetActive(_mailUI.gameObject, false);
        NGUITools.SetActive(_pictureBookUI.gameObject, false);
        NGUITools.SetActive(_commonUI.gameObject, false);
    }

    void Update()
    {
    }

    void LateUpdate()
    {
    }


}
