using UnityEngine;

// Points of the arena scene: where each start zone puts its heroes, and where the buff appears.
public class PvpArenaPositionInfo : MonoBehaviour
{
	public static PvpArenaPositionInfo Instance;

	public GameObject[] StartPosition;
	public GameObject BuffPosition;

	void Awake()
	{
		Instance = this;
	}
}
