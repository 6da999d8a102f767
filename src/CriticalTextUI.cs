/*
 * Keeps a UI object over a fixed world point. SetCriticalText caches both cameras and the point,
 * and Update maps the point through viewport space every frame so it tracks camera motion.
 */
using UnityEngine;

public class CriticalTextUI : MonoBehaviour 
{
    private Camera _worldCam = null;
    private Camera _guiCam = null;
    private Vector3 _startPos;

    public void SetCriticalText(Vector3 startPos)
    {
        _worldCam = Camera.main;
        _guiCam = NGUITools.FindCameraForLayer(gameObject.layer);
        _startPos = startPos;
    }

    // Update is called once per frame
    void Update()
    {
        if (_guiCam != null && _worldCam != null)
        {
            Vector3 newPos = _guiCam.ViewportToWorldPoint(_worldCam.WorldToViewportPoint(_startPos));
            newPos.z = 0;
            gameObject.transform.position = newPos;
        }
    }
}
