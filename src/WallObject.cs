/*
 * Redirects any Character that enters or stays in this trigger by setting its navigation agent's
 * destination to the child object named "Target", which is looked up once in Awake. Because the
 * destination is set again on every stay callback, any destination assigned in between is
 * overridden.
 */
using UnityEngine;

public class WallObject : MonoBehaviour
{
    public GameObject _target;
    public int _monsterTableID = 0;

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
        Character character = other.GetComponent<Character>();

        if (character != null)
        {
            Vector3 targetPos = _target.gameObject.transform.position;
            character.NavAgent.destination = targetPos;
        }
    }

    void OnTriggerStay(Collider other)
    {
        Character character = other.GetComponent<Character>();

        if(character != null)
        {
            Vector3 targetPos = _target.gameObject.transform.position;
            character.NavAgent.destination = targetPos;
        }
    }
}
