/*
 * Deactivates its GameObject LengthFrame / 30 seconds of scaled time after Start, so 60 frames
 * gives two seconds.
 */
using UnityEngine;
using System.Collections ;

public class DisableTimer : MonoBehaviour
{
    public float LengthFrame ;

    void Start()
    {
        StartCoroutine("StartDisable") ;
    }

    IEnumerator StartDisable()
    {
        yield return new WaitForSeconds(LengthFrame / 30) ;
        gameObject.SetActive(false);
    }
}
