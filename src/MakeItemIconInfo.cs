/*
 * Unity component with an empty constructor, Start and Update.
 */
using UnityEngine;

public class MakeItemIconInfo : MonoBehaviour
{
	public MakeItemIconInfo ()
	{
	}

	void Start(){
	}

	void Update(){

	}
}
