/*
 * Plays the battle start banner and, once it has finished, starts the battle flow for the current
 * battle type. Show plays the appear animation directly. ChallengeShow first runs a countdown from
 * 3 to 0 and keeps isPlaying true so that Update does not act early. Both paths start a coroutine
 * that adds the battle start effect to the player character once it exists.
 */
using UnityEngine;
using System.Collections;

public class BattleStartUI : MonoBehaviour 
{
    /// <summary>
    /// Only the first instance registers itself and hides; later ones still activate their _uiObj.
    /// </summary>
    public static BattleStartUI Instance = null;
    public GameObject _uiObj = null;
    public Animation _ani;
    public UILabel _labelCount;

    private bool isPlaying = false;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        
            Hide();  
        }

        _uiObj.SetActive(true);
    }
	
	void Update() 
	{
        // Runs on the first frame the appear animation is not playing; Hide deactivates this
        // object, so Update stops until the next Show.
        if (_ani != null && !_ani.IsPlaying("appear") && !isPlaying)
        {
            Hide();

            if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kAdvQuest)
            {
                // While a scenario tutorial plays, or a tutorial UI is playing, nothing is started
                // here.
                if ((ScenarioTutorialManager.Instance && ScenarioTutorialManager.Instance._isScenarioTutorialPlay)
                    || (ScenarioTutorialManager.Instance && !ScenarioTutorialManager.Instance._isScenarioTutorialPlay && TutorialUI.Instance && TutorialUI.Instance.IsPlaying)
                    || (ScenarioTutorialManager.Instance == null && TutorialUI.Instance && TutorialUI.Instance.IsPlaying))
                {

                }
                else
                {
                    QuestManager.Instance.StartAdvQuestUI();

                    PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eIdle);

                    AdvQuestUI.Instance.StartPlayTimeCheck();
                }
            }
            else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kChallengeTower)
            {
                QuestManager.Instance.StartAdvQuestUI();
                PlayerManager.Instance.GetPlayCharacter().ChangeState(CharacterStateType.eIdle);

                QuestManager.Instance.QuestStateChange(QuestState.kPlaying);

                AdvQuestUI.Instance.StartPlayChallengeTime();

                CharacterManager.Instance.EnableStepMonster(1, true);
            }
            else if (BattleManager.Instance.GetCurrentBattleType() == BattleTypeEnum.kSkillTest)
            {
                QuestManager.Instance.StartAdvQuestUI();
            }
        }
    }

    public void ChallengeShow()
    {
        isPlaying = true;
        gameObject.SetActive(true);
        // The banner body stays hidden during the countdown and is shown only after it ends.
        _uiObj.gameObject.SetActive(false);

        StopCoroutine("startCounting");
        StartCoroutine("startCounting");
    }

    IEnumerator startCounting()
    {
        int count = 3;

        _labelCount.gameObject.SetActive(true);

        float time = 0;
        float scale = 0;
        float alpha = 0;

        while (true)
        {
            // count goes 3, 2, 1, 0 before the loop exits, so four numbers each show for about one
            // second.
            if (count < 0)
            {
                break;
            }

            _labelCount.text = count.ToString();

            // Within each second the number shrinks from scale 1.5 to 1.0 and fades from opaque to
            // clear; Lerp clamps time at 1.
            scale = Mathf.Lerp(1.5f, 1.0f, time);
            alpha = Mathf.Lerp(1.0f, 0, time);

            _labelCount.transform.localScale = new Vector3(scale, scale, 1.0f);
            _labelCount.alpha = alpha;

            yield return new WaitForEndOfFrame();

            time += Time.deltaTime;
            if (time >= 1.0f)
            {
                // time resets to 0 rather than carrying the excess, so each step lasts at least
                // one second.
                time = 0;
                count--;
            }
        }

        _labelCount.gameObject.SetActive(false);
        _uiObj.gameObject.SetActive(true);

        if (_ani != null)
        {
            _ani.Play("appear");

            StopCoroutine("ShowCharacterEffect");
            StartCoroutine("ShowCharacterEffect");
        }

        // Cleared only after the appear animation has started, so Update's next check sees it
        // playing.
        isPlaying = false;
    }

    public void Show()
    {
        isPlaying = false;

        gameObject.SetActive(true);

        if (_ani != null)
        {
            _ani.Play("appear");

            StopCoroutine("ShowCharacterEffect");
            StartCoroutine("ShowCharacterEffect");
        }
    }

    IEnumerator ShowCharacterEffect()
    {
        // Polls every 0.1 seconds because the player character may not exist yet when the banner
        // shows.
        while(PlayerManager.Instance.GetPlayCharacter() == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        PlayerManager.Instance.GetPlayCharacter().CharacterAddEffect(EffectID.kBattle_start, true);
        yield break;
    }



    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
