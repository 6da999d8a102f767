/*
 * One summon row from XML. MoveSpeed, SightDistance, Distance and LifeTime divide the file's value
 * by 100 when set, while DamageRate is stored unscaled.
 */
using System.Xml.Serialization;

public class SummonTableData : BaseProperty
{
	[XmlAttributeAttribute("DataCode")]
	public string DataCode = string.Empty;

	[XmlAttributeAttribute("AttachType")]
	public bool AttachType;

	[XmlAttributeAttribute("SummonBoneName")]
	public string SummonBoneName = string.Empty;

	[XmlAttributeAttribute("AttachBoneName")]
	public string AttachBoneName = string.Empty;

	[XmlAttributeAttribute("MoveActive")]
	public bool MoveActive;

	[XmlAttributeAttribute("OwnerFollow")]
	public bool OwnerFollow;


	/// <summary>
	/// MoveSpeed="250" stores 2.5. The getter returns the scaled value, so serializing this object
	/// back writes 2.5, not 250.
	/// </summary>
	[XmlAttributeAttribute("MoveSpeed")]
	public float MoveSpeed
	{
		get { return fMoveSpeed; }
		set { fMoveSpeed = value / 100; }
	}

	[XmlIgnoreAttribute]
	private float fMoveSpeed;

	[XmlAttributeAttribute("SightDistance")]
	public float SightDistance
	{
		get { return fSightDistance; }
		set { fSightDistance = value / 100; }
	}

	[XmlIgnoreAttribute]
	private float fSightDistance;

	[XmlAttributeAttribute("Distance")]
	public float Distance
	{
		get { return fDistance; }
		set { fDistance = value / 100; }
	}

	[XmlIgnoreAttribute]
	private float fDistance;

	/// <summary>
	/// No scaling on set: DamageRate="50" stays 50.
	/// </summary>
	[XmlAttributeAttribute("DamageRate")]
	public float DamageRate;

	[XmlAttributeAttribute("LifeTime")]
	public float LifeTime
	{
		get { return fLifeTime; }
		set { fLifeTime = value / 100; }
	}

	[XmlIgnoreAttribute]
	private float fLifeTime;

	/// <summary>
	/// The skill IDs and their use counts are plain integers, 0 when absent.
	/// </summary>
	[XmlAttributeAttribute("UseSkill1_Count")]
	public int UseSkill1_Count;

	[XmlAttributeAttribute("Skill_1")]
	public int Skill_1;

	[XmlAttributeAttribute("UseSkill2_Count")]
	public int UseSkill2_Count;

	[XmlAttributeAttribute("Skill_2")]
	public int Skill_2;
}
