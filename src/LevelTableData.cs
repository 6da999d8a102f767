/*
 * Holds one level row from XML: integer fields, two seven-slot experience arrays filled through
 * numbered attributes, and three bracketed number lists. Setting HeroAttack, HeroDefence or HeroHP
 * parses the string into the matching List<int>. The lists are therefore filled as a side effect
 * of reading those attributes, not from attributes of their own.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class LevelTableData : BaseProperty
{
	[XmlAttributeAttribute("Level")]
	public int Level;

	[XmlAttributeAttribute("MakeUpExp")]
	public int MakeUpExp;

	[XmlAttributeAttribute("IsLevelUp")]
	public int IsLevelUp;

	/// <summary>
	/// Seven slots filled by LevelUpEXP_1 to LevelUpEXP_7, so attribute number n lands at index
	/// n-1: LevelUpEXP_1 is LevelUpExp[0] and LevelUpEXP_7 is LevelUpExp[6].
	/// </summary>
	[XmlIgnoreAttribute]
	public int[] LevelUpExp = new int[7];

	[XmlAttributeAttribute("LevelUpEXP_1")]
	public int LevelUpEXP_1
	{
		get {return LevelUpExp[0];}
		set {LevelUpExp[0] = value;}
	}

	[XmlAttributeAttribute("LevelUpEXP_2")]
	public int LevelUpEXP_2
	{
		get {return LevelUpExp[1];}
		set {LevelUpExp[1] = value;}
	}

	[XmlAttributeAttribute("LevelUpEXP_3")]
	public int LevelUpEXP_3
	{
		get {return LevelUpExp[2];}
		set {LevelUpExp[2] = value;}
	}

	[XmlAttributeAttribute("LevelUpEXP_4")]
	public int LevelUpEXP_4
	{
		get {return LevelUpExp[3];}
		set {LevelUpExp[3] = value;}
	}

	[XmlAttributeAttribute("LevelUpEXP_5")]
	public int LevelUpEXP_5
	{
		get {return LevelUpExp[4];}
		set {LevelUpExp[4] = value;}
	}

	[XmlAttributeAttribute("LevelUpEXP_6")]
	public int LevelUpEXP_6
	{
		get {return LevelUpExp[5];}
		set {LevelUpExp[5] = value;}
	}

	[XmlAttributeAttribute("LevelUpEXP_7")]
	public int LevelUpEXP_7
	{
		get {return LevelUpExp[6];}
		set {LevelUpExp[6] = value;}
	}

	/// <summary>
	/// Same one-based mapping: PetUpEXP_1 to PetUpEXP_7 fill indices 0 to 6.
	/// </summary>
	[XmlIgnoreAttribute]
	public int[] PetLevelUpExp = new int[7];

	[XmlAttributeAttribute("PetUpEXP_1")]
	public int PetUpEXP_1
	{
		get {return PetLevelUpExp[0];}
		set {PetLevelUpExp[0] = value;}
	}

	[XmlAttributeAttribute("PetUpEXP_2")]
	public int PetUpEXP_2
	{
		get {return PetLevelUpExp[1];}
		set {PetLevelUpExp[1] = value;}
	}

	[XmlAttributeAttribute("PetUpEXP_3")]
	public int PetUpEXP_3
	{
		get {return PetLevelUpExp[2];}
		set {PetLevelUpExp[2] = value;}
	}

	[XmlAttributeAttribute("PetUpEXP_4")]
	public int PetUpEXP_4
	{
		get {return PetLevelUpExp[3];}
		set {PetLevelUpExp[3] = value;}
	}

	[XmlAttributeAttribute("PetUpEXP_5")]
	public int PetUpEXP_5
	{
		get {return PetLevelUpExp[4];}
		set {PetLevelUpExp[4] = value;}
	}

	[XmlAttributeAttribute("PetUpEXP_6")]
	public int PetUpEXP_6
	{
		get {return PetLevelUpExp[5];}
		set {PetLevelUpExp[5] = value;}
	}

	[XmlAttributeAttribute("PetUpEXP_7")]
	public int PetUpEXP_7
	{
		get {return PetLevelUpExp[6];}
		set {PetLevelUpExp[6] = value;}
	}

	[XmlAttributeAttribute("AttackGrade")]
	public int AttackGrade;

	[XmlIgnoreAttribute]
	private string heroAttackStr = string.Empty;
	/// <summary>
	/// The setter keeps the bracket-free string and parses it: "[10,20,30]" becomes "10,20,30", and
	/// 10, 20 and 30 are appended to HeroAttackList. Spaces around numbers are accepted. An empty
	/// string or a non-number throws FormatException, and null throws NullReferenceException. The
	/// list is not cleared first, so each assignment adds to what is already there.
	/// </summary>
	[XmlAttributeAttribute("HeroAttack")]
	public string HeroAttack
	{
		get {return heroAttackStr;}
		set
		{
			heroAttackStr = value;
			heroAttackStr = heroAttackStr.Replace("[", string.Empty);
			heroAttackStr = heroAttackStr.Replace("]", string.Empty);

			string[] attackStr = heroAttackStr.Split(new Char [] {','});
			for(int i=0; i<attackStr.Length; i++)
			{
				HeroAttackList.Add(int.Parse(attackStr[i]));
			}
		}
	}

	private string heroDefenceStr = string.Empty;
	/// <summary>
	/// Parses the same way as HeroAttack, appending to HeroDefenceList.
	/// </summary>
	[XmlAttributeAttribute("HeroDefence")]
	public string HeroDefence
	{
		get {return heroDefenceStr;}
		set
		{
			heroDefenceStr = value;
			heroDefenceStr = heroDefenceStr.Replace("[", string.Empty);
			heroDefenceStr = heroDefenceStr.Replace("]", string.Empty);

			string[] defenceStr = heroDefenceStr.Split(new Char [] {','});
			for(int i=0; i<defenceStr.Length; i++)
			{
				HeroDefenceList.Add(int.Parse(defenceStr[i]));
			}
		}
	}

	private string heroHPStr = string.Empty;
	/// <summary>
	/// Parses the same way as HeroAttack, appending to HeroHPList.
	/// </summary>
	[XmlAttributeAttribute("HeroHP")]
	public string HeroHP
	{
		get {return heroHPStr;}
		set
		{
			heroHPStr = value;
			heroHPStr = heroHPStr.Replace("[", string.Empty);
			heroHPStr = heroHPStr.Replace("]", string.Empty);

			string[] hpStr = heroHPStr.Split(new Char [] {','});
			for(int i=0; i<hpStr.Length; i++)
			{
				HeroHPList.Add(int.Parse(hpStr[i]));
			}
		}
	}

	/// <summary>
	/// Field initializers run at construction, before the serializer assigns the string properties,
	/// so these lists exist when the setters add to them.
	/// </summary>
	public List<int> HeroAttackList = new List<int>();
	public List<int> HeroDefenceList = new List<int>();
	public List<int> HeroHPList = new List<int>();

	[XmlAttributeAttribute("IsMakeLevelUP")]
	public bool IsMakeLevelUP;
}
