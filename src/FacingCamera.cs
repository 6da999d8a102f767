using UnityEngine;

[AddComponentMenu("Scripts/Effect/FacingCamera")]
public class FacingCamera : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Needs a camera tagged MainCamera; Camera.main is looked up again every frame.
        transform.LookAt(Camera.main.transform) ;
    }
}
