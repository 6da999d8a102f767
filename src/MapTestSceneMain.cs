/*
 * Test controller for a map scene. A left-click raycast sends this object's NavMeshAgent to the
 * point hit. Holding the right button orbits the camera around the object, the wheel zooms, and F7
 * and F8 set motion blur to 0 or 0.8. LateUpdate places the camera every frame from the stored
 * angles and zoom.
 */
using UnityEngine;

public class MapTestSceneMain : MonoBehaviour {
    public static MapTestSceneMain Instance;

    float _x;
    float _y = 30;
    float _zoom = -8;

    bool onRightButtonDown = false;

    NavMeshAgent _navMeshAgent;

	// Use this for initialization
	void Awake ()
	{
	    Instance = this;
	    // The agent must be on this same GameObject; the left-click handler uses it directly.
	    _navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update () {

	    if (Input.GetMouseButtonUp(0))
	    {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit))
            {
                _navMeshAgent.destination = hit.point;
            }
	    }
        
        if (Input.GetMouseButtonDown(1))
        {
            onRightButtonDown = true;
        }

        if (Input.GetMouseButtonUp(1))
        {
            onRightButtonDown = false;
        }

        if(Input.GetKeyUp(KeyCode.F7))
        {
            MotionBlur.Instance.blurAmount = 0.0f;
        }
        if (Input.GetKeyUp(KeyCode.F8))
        {
            MotionBlur.Instance.blurAmount = 0.8f;
        }
	}

    void LateUpdate()
    {
        {
            // 마우스 휠을 굴릴 때 확대 축소
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                // Zoom moves one unit per frame of wheel input and stays in the range from -30
                // (far) to -2 (near).
                _zoom--;
                if (_zoom < -30)
                {
                    _zoom = -30;
                }
            }

            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                _zoom++;
                if (_zoom > -2)
                {
                    _zoom = -2;
                }
            }
        }

        if (onRightButtonDown)
        {
            // Yaw moves 250 × 0.02 = 5 degrees and pitch 2.4 degrees per unit of mouse axis; pitch
            // is then held between 5 and 50.
            _x += Input.GetAxis("Mouse X") * 250 * .02f;
            _y -= Input.GetAxis("Mouse Y") * 120 * .02f;
            
            if (_y > 50)
            {
                _y = 50;
            }
            if (_y < 5)
            {
                _y = 5;
            }

            Quaternion rotation = Quaternion.Euler(_y, _x, 0);
            // Places the camera at -_zoom units behind the object along the view direction, raised
            // by 1. Example: pitch 30, yaw 0 and zoom -8 give an offset of (0, 4, -6.93), so the
            // camera sits 5 above the object.
            Vector3 position = (rotation * new Vector3(0.0f, 0.0f, _zoom)) + gameObject.transform.position;
            position.y += 1.0f;

            Camera.mainCamera.transform.rotation = rotation;
            Camera.mainCamera.transform.position = position;
        }
        else
        {
            // Recomputed without a drag as well, so the camera keeps following the object as the
            // agent moves it.
            Quaternion rotation = Quaternion.Euler(_y, _x, 0);
            Vector3 position = (rotation * new Vector3(0.0f, 0.0f, _zoom)) + gameObject.transform.position;
            position.y += 1.0f;

            Camera.mainCamera.transform.rotation = rotation;
            Camera.mainCamera.transform.position = position;
        }
    }
}
