/*
 * A portal character that, when not flagged as a start warp, advances the quest to its next
 * position once every monster of the current step is dead and the player character is within
 * _warpRange. The check is throttled rather than run every frame.
 */
using UnityEngine;

public class WarpZone : Character
{
    private const float _updateTime = 0.2f;

    public float _warpRange = 0f;
    public int _monsterTableID = 0;
    public bool _startWarp = false;

    private float _updateTimer = 0f;

    // Use this for initialization
    void Start()
    {
        ShowObj();

		// A start warp is registered as non-enemy; every other warp is registered as an enemy.
		_isEnemy = ! _startWarp;
		_isPortal = true;

        if(CharacterManager.Instance != null)
            CharacterManager.Instance.AddCharacter(this);

        _updateTimer = 0;
	}

    void LateUpdate()
    {
        _updateTimer += Time.deltaTime;

        // The timer must exceed 0.2 seconds; at 60 fps, for example, it passes on roughly every
        // 13th frame and then resets.
        if (_updateTimer <= _updateTime)
            return;

        _updateTimer = 0;

        if (_startWarp == false && CharacterManager.Instance.AllDeadCurrentStepMonster() == true)
        {
            Character playCharacter = PlayerManager.Instance.GetPlayCharacter();

            if (playCharacter && QuestManager.Instance && Vector3.Distance(gameObject.transform.position, playCharacter.transform.position) <= _warpRange)
            {               
                QuestManager.Instance.NextPosition();
            }
        }        
    }
}
