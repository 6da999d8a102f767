/*
 * Shows a skill name by writing it into one label.
 */
using UnityEngine;

public class SkillTextUI : MonoBehaviour
{
	public UILabel _label_SkillName;
	
	public void SetSkillName(string str)
	{
		_label_SkillName.text = str;
	}
}
