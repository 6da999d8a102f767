/*
 * Brings a character onto the field. Execute reactivates the object, shows or creates its HP bar,
 * re-enables navigation and the collider, and moves a quest that is warping into playing. Update
 * then plays the appear animation for monsters and bosses and switches to idle once it ends; any
 * other character switches to idle on its first frame.
 */
using UnityEngine;




public class CharacterShowState : CharacterState
{
	private bool _animationStart;

	public CharacterShowState()
	{
	}

	public override void Awake()
	{
		base.Awake();
		base.StateType = CharacterStateType.eShow;
	}

	private void Update()
	{
		if (!this._animationStart)
		{
			if (base.CharacterObj._isMonster || base.CharacterObj._isBoss)
			{
				base.CharacterObj.PlayAnimation("appear");
			}
			else
			{
				base.CharacterObj.ChangeState(CharacterStateType.eIdle);
			}
			base.CharacterObj.CharacterAddEffect(EffectID.kPlayer_Change, false);
			this._animationStart = true;
		}
		else if (!base.CharacterObj.IsPlayAnimation("appear"))
		{
			base.CharacterObj.ChangeState(CharacterStateType.eIdle);
		}
	}

	public override void Execute()
	{
		base.Execute();
		if (base.CharacterObj != null)
		{
			// Cleared on every Execute so that each showing replays the appear animation and adds
			// the change effect again.
			this._animationStart = false;
			base.CharacterObj.gameObject.SetActive(true);
			if (base.CharacterObj._barUI != null)
			{
				base.CharacterObj._barUI.Show();
			}
			else
			{
				base.CharacterObj.CreateHpBar();
			}
			base.CharacterObj.NavAgentEnable(true);
			base.CharacterObj.ResetHitShader();
			if (QuestManager.Instance && QuestManager.Instance.GetQuestState() == QuestState.kWarping)
			{
				QuestManager.Instance.SetQuestState(QuestState.kPlaying);
			}
			base.CharacterObj.SetColliderEnable(true);
		}
	}
}
