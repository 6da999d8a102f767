/*
 * A singleton battle-failure screen. Show plays the "appear" clip, hides the explanation text in
 * challenge tower battles, and starts a coroutine that reports the failure to the server and stops
 * all characters.
 */
using UnityEngine;
using System.Collections;

public class AdvQuestFail : MonoBehaviour
{
    public static AdvQuestFail Instance;
    public GameObject _uiObj;

    public UILabel label_fail_explain;

    public Animation _ani;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            _uiObj.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        label_fail_explain.text = InGameMessageTable.GetPropertyFromLanguage("AdvQuestFailExplain");
    }

    void Update()
    {
       
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _ani.Play("appear");
        StartCoroutine("ResultFailShow");

        if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            label_fail_explain.gameObject.SetActive(false);
        }
        else
        {
            label_fail_explain.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Waits a single 0.1 s if the clip is playing, rather than until it ends. Then it sends the
    /// challenge-tower or adventure-quest fail report that matches the battle type.
    /// </summary>
    IEnumerator ResultFailShow()
    {
        if (_ani.isPlaying == true)
            yield return new WaitForSeconds(0.1f);
      
        if (BattleManager.Instance != null && BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
        {
            QuestManager.Instance.SendChallengeFail();
        }
        else
        {
            QuestManager.Instance.SendAdvQuestFail();
        }
        CharacterManager.Instance.SetAllStop();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
