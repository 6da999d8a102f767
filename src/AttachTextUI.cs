/*
 * Keeps this UI object pinned over a world object. SetAttachObj caches the main camera, the GUI
 * camera for this layer and the target, and Update repeats the same viewport mapping each frame.
 */
using UnityEngine;

public class AttachTextUI : MonoBehaviour 
{
    private Camera _worldCam = null;
    private Camera _guiCam = null;
    private Vector3 _startPos;
    private GameObject _attachObj;

    public void SetAttachObj(GameObject attachObj)
    {
        _worldCam = Camera.main;
        _guiCam = NGUITools.FindCameraForLayer(gameObject.layer);
        _attachObj = attachObj;

        Vector3 newPos = _guiCam.ViewportToWorldPoint(_worldCam.WorldToViewportPoint(_attachObj.transform.position));
        newPos.z = 0;
        gameObject.transform.position = newPos;
    }

    // Update is called once per frame
    void Update()
    {
        // Until SetAttachObj has run, all three references are null and Update does nothing.
        if (_guiCam != null && _worldCam != null && _attachObj != null)
        {
            Vector3 newPos = _guiCam.ViewportToWorldPoint(_worldCam.WorldToViewportPoint(_attachObj.transform.position));
            newPos.z = 0;
            gameObject.transform.position = newPos;
        }
    }
}
