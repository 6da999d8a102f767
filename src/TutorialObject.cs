/*
 * Holds a tutorial spot's child object named "Target" and a monster table ID that callers set.
 */
using UnityEngine;

public class TutorialObject : MonoBehaviour
{
	public GameObject _target;
	public int _monsterTableID;

	public void SetMonsterTableID(int id)
	{
		_monsterTableID = id;
	}

	void Awake()
	{
		_target = SystemUtil.GetChildObjectByName(gameObject, "Target");
	}


	void OnTriggerEnter(Collider other)
	{

	}
}
