using UnityEngine;
/// <summary>
/// Both Start and Update are empty, so adding this component to an object has no effect at runtime.
/// </summary>
public class CreateXML : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
