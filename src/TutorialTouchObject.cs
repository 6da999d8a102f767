using UnityEngine;

// Put by the scenario tutorial on the object the player is asked to touch; the touch moves the
// tutorial on, once.
public class TutorialTouchObject : MonoBehaviour
{
	void OnClick()
	{
		ScenarioTutorialManager.Instance.OnClickTouchObject();
		Destroy(this);
	}
}
