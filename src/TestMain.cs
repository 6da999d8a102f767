using UnityEngine;

/// <summary>
/// Driver of the test battle scene: its object is where the test party starts, and
/// onLeftButtonDown stands in for Main's while it is present.
/// </summary>
public class TestMain : MonoBehaviour
{
	public static TestMain Instance;

	public bool onLeftButtonDown = false;

	void Awake()
	{
		Instance = this;
		onLeftButtonDown = false;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// Called by LoadingUI once the test scene's background is loaded: spawns the test party.
	/// </summary>
	public void LoadedBackGround()
	{
		PlayerManager.Instance.CreateTestPlayerParty();
	}
}
