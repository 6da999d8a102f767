using UnityEngine;

// Holds the cut scenes of the tutorial battle scene. They stay inactive until played, so they
// are looked up here by name rather than found in the scene.
public class TutorialSceneManager : MonoBehaviour
{
	public static TutorialSceneManager Instance;

	public GameObject[] _sceneList;

	void Awake()
	{
		Instance = this;
	}

	public GameObject GetSceneFromName(string sceneName)
	{
		for (int i = 0; i < _sceneList.Length; ++i)
		{
			if (_sceneList[i] != null && _sceneList[i].name == sceneName)
				return _sceneList[i];
		}
		return null;
	}
}
