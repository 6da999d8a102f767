/*
 * Shows screen width, height and a frame count on _labelFPS.
 */
using UnityEngine;
public class TestScene : MonoBehaviour
{
	public UILabel _labelFPS;
	public UIButton _button;
	
	float _updateTime;
	int _fps;
	int _lastFps;
	
	public Camera _uiCamera;
	
	int _screenX;
	int _screenY;
	
	UIRoot root;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Frames are counted until over a second passes, then shown and restarted at 0.
		if(Time.timeSinceLevelLoad - _updateTime <= 1)
		{
			++_fps;	
		}
		else
		{
			_lastFps = _fps;
			
			_updateTime = Time.timeSinceLevelLoad;
			_fps = 0;
			
			_labelFPS.text = 
				"Screen W : " + Screen.width + 
				" H : " + Screen.height +
				" FPS : " + _lastFps;
		}
	}


	void LateUpdate()
	{
	}

}
