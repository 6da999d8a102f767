/*
 * Holds the label that displays a damage number; SetDamage writes the value as text.
 */
using UnityEngine;

public class DamageFont : MonoBehaviour 
{
    public UILabel _damageLabel;

	void Awake () 
    {
	
	}

    void Start()
    { 
    }

	void Update () 
    {
	}

    public void SetDamage(int damage)
    {
        _damageLabel.text = damage.ToString();
    }
}
