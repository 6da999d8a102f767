/*
 * Starts the tutorial tied to this UI when the UI becomes enabled, if a tutorial is due and none
 * is already playing.
 */
using UnityEngine;

public class TutorialStartConditionUI : MonoBehaviour
{
	public TutorialUI.StartUIEnum _startUI;
	
	void OnEnable()
	{
        if (TutorialUI.Instance != null && TutorialUI.Instance.IsTutorial() && !TutorialUI.Instance.IsPlaying)
        {
            // The quest result panel never starts its tutorial from here.
            if (_startUI == TutorialUI.StartUIEnum.kQuestResultPanel) return;

            // The castle lobby only starts its tutorial once loading has reached the castle lobby
            // state.
            if (_startUI == TutorialUI.StartUIEnum.kCastleLobbyUI && LoadingUI.Instance.State != LoadingUI.LoadingUIState.kCastleLobby)
                return;

            TutorialUI.Instance.Play(_startUI, gameObject);
        }
	}
}
