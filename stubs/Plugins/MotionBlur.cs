// Stand-in for the MotionBlur camera image effect (Unity's standard assets, with the singleton the
// game reads): there is no renderer here, so it only keeps its blur amount.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
	public static MotionBlur Instance;
	public float blurAmount = 0.8f;

	void Awake()
	{
		Instance = this;
	}
}
