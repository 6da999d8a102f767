/*
 * Describes one attack-attribute row loaded from XML: five seven-slot defense arrays plus grade
 * and note text. The serializer sees only flat attributes, because each DefenseX_n property reads
 * or writes slot n of an XmlIgnore'd array. Code can index the arrays while the file keeps one
 * attribute per slot. Setting AttackAttributeType also rebuilds IconID, which is never written to
 * XML and so is recomputed from the type on each load.
 */
using System.Xml.Serialization;

public class AttributeTableData : BaseProperty
{
	/// <summary>
	/// The setter both stores the type and derives IconID. IconID stays in step only when the type
	/// is assigned through this property and not through the private field.
	/// </summary>
	[XmlAttributeAttribute("AttackAttributeType")]
	public OptionTypeEnum AttackAttributeType
	{
		get{return attackAttributeType;}
		set
		{
			attackAttributeType = value;

			// The check reads back the value just stored. kNONE_OPTION gives "attribute_space";
			// any other member uses its enum name, so a member named X gives "attribute_X".
			if (AttackAttributeType == OptionTypeEnum.kNONE_OPTION)
				IconID = "attribute_space";
			else
				IconID = string.Format("attribute_{0}", attackAttributeType.ToString());
		}
	}

	/// <summary>
	/// Read as a single integer, not as a seven-slot array like the Defense arrays below.
	/// </summary>
	[XmlAttributeAttribute("DefenseNothing")]
	public int DefenseNothing;
	/// <summary>
	/// Seven slots, indexed 0 to 6 by DefenseFire_0 to DefenseFire_6. Replacing it with a shorter
	/// array makes those properties throw IndexOutOfRangeException. It is excluded from XML, so
	/// only the per-slot attributes are read and written.
	/// </summary>
	[XmlIgnoreAttribute]
	public int[] DefenseFire = new int[7];

	/// <summary>
	/// Each wrapper maps one XML attribute onto a fixed slot: DefenseFire_3="15" stores 15 in
	/// DefenseFire[3]. An attribute missing from the file leaves its slot at 0.
	/// </summary>
	[XmlAttributeAttribute("DefenseFire_0")]
	public int DefenseFire_0
	{
		get {return DefenseFire[0];}
		set {DefenseFire[0] = value;}
	}

	[XmlAttributeAttribute("DefenseFire_1")]
	public int DefenseFire_1
	{
		get {return DefenseFire[1];}
		set {DefenseFire[1] = value;}
	}

	[XmlAttributeAttribute("DefenseFire_2")]
	public int DefenseFire_2
	{
		get {return DefenseFire[2];}
		set {DefenseFire[2] = value;}
	}

	[XmlAttributeAttribute("DefenseFire_3")]
	public int DefenseFire_3
	{
		get {return DefenseFire[3];}
		set {DefenseFire[3] = value;}
	}

	[XmlAttributeAttribute("DefenseFire_4")]
	public int DefenseFire_4
	{
		get {return DefenseFire[4];}
		set {DefenseFire[4] = value;}
	}

	[XmlAttributeAttribute("DefenseFire_5")]
	public int DefenseFire_5
	{
		get {return DefenseFire[5];}
		set {DefenseFire[5] = value;}
	}

	[XmlAttributeAttribute("DefenseFire_6")]
	public int DefenseFire_6
	{
		get {return DefenseFire[6];}
		set {DefenseFire[6] = value;}
	}

	/// <summary>
	/// Same seven-slot layout as DefenseFire, filled through DefenseWater_0 to DefenseWater_6.
	/// </summary>
	[XmlIgnoreAttribute]
	public int[] DefenseWater = new int[7];

	[XmlAttributeAttribute("DefenseWater_0")]
	public int DefenseWater_0
	{
		get {return DefenseWater[0];}
		set {DefenseWater[0] = value;}
	}

	[XmlAttributeAttribute("DefenseWater_1")]
	public int DefenseWater_1
	{
		get {return DefenseWater[1];}
		set {DefenseWater[1] = value;}
	}

	[XmlAttributeAttribute("DefenseWater_2")]
	public int DefenseWater_2
	{
		get {return DefenseWater[2];}
		set {DefenseWater[2] = value;}
	}

	[XmlAttributeAttribute("DefenseWater_3")]
	public int DefenseWater_3
	{
		get {return DefenseWater[3];}
		set {DefenseWater[3] = value;}
	}

	[XmlAttributeAttribute("DefenseWater_4")]
	public int DefenseWater_4
	{
		get {return DefenseWater[4];}
		set {DefenseWater[4] = value;}
	}

	[XmlAttributeAttribute("DefenseWater_5")]
	public int DefenseWater_5
	{
		get {return DefenseWater[5];}
		set {DefenseWater[5] = value;}
	}

	[XmlAttributeAttribute("DefenseWater_6")]
	public int DefenseWater_6
	{
		get {return DefenseWater[6];}
		set {DefenseWater[6] = value;}
	}

	/// <summary>
	/// Same seven-slot layout, filled through DefenseTree_0 to DefenseTree_6.
	/// </summary>
	[XmlIgnoreAttribute]
	public int[] DefenseTree = new int[7];

	[XmlAttributeAttribute("DefenseTree_0")]
	public int DefenseTree_0
	{
		get {return DefenseTree[0];}
		set {DefenseTree[0] = value;}
	}

	[XmlAttributeAttribute("DefenseTree_1")]
	public int DefenseTree_1
	{
		get {return DefenseTree[1];}
		set {DefenseTree[1] = value;}
	}

	[XmlAttributeAttribute("DefenseTree_2")]
	public int DefenseTree_2
	{
		get {return DefenseTree[2];}
		set {DefenseTree[2] = value;}
	}

	[XmlAttributeAttribute("DefenseTree_3")]
	public int DefenseTree_3
	{
		get {return DefenseTree[3];}
		set {DefenseTree[3] = value;}
	}

	[XmlAttributeAttribute("DefenseTree_4")]
	public int DefenseTree_4
	{
		get {return DefenseTree[4];}
		set {DefenseTree[4] = value;}
	}

	[XmlAttributeAttribute("DefenseTree_5")]
	public int DefenseTree_5
	{
		get {return DefenseTree[5];}
		set {DefenseTree[5] = value;}
	}

	[XmlAttributeAttribute("DefenseTree_6")]
	public int DefenseTree_6
	{
		get {return DefenseTree[6];}
		set {DefenseTree[6] = value;}
	}

	/// <summary>
	/// Same seven-slot layout, filled through DefenseLight_0 to DefenseLight_6.
	/// </summary>
	[XmlIgnoreAttribute]
	public int[] DefenseLight = new int[7];

	[XmlAttributeAttribute("DefenseLight_0")]
	public int DefenseLight_0
	{
		get {return DefenseLight[0];}
		set {DefenseLight[0] = value;}
	}

	[XmlAttributeAttribute("DefenseLight_1")]
	public int DefenseLight_1
	{
		get {return DefenseLight[1];}
		set {DefenseLight[1] = value;}
	}

	[XmlAttributeAttribute("DefenseLight_2")]
	public int DefenseLight_2
	{
		get {return DefenseLight[2];}
		set {DefenseLight[2] = value;}
	}

	[XmlAttributeAttribute("DefenseLight_3")]
	public int DefenseLight_3
	{
		get {return DefenseLight[3];}
		set {DefenseLight[3] = value;}
	}

	[XmlAttributeAttribute("DefenseLight_4")]
	public int DefenseLight_4
	{
		get {return DefenseLight[4];}
		set {DefenseLight[4] = value;}
	}

	[XmlAttributeAttribute("DefenseLight_5")]
	public int DefenseLight_5
	{
		get {return DefenseLight[5];}
		set {DefenseLight[5] = value;}
	}

	[XmlAttributeAttribute("DefenseLight_6")]
	public int DefenseLight_6
	{
		get {return DefenseLight[6];}
		set {DefenseLight[6] = value;}
	}

	/// <summary>
	/// Same seven-slot layout, filled through DefenseDark_0 to DefenseDark_6.
	/// </summary>
	[XmlIgnoreAttribute]
	public int[] DefenseDark = new int[7];

	[XmlAttributeAttribute("DefenseDark_0")]
	public int DefenseDark_0
	{
		get {return DefenseDark[0];}
		set {DefenseDark[0] = value;}
	}

	[XmlAttributeAttribute("DefenseDark_1")]
	public int DefenseDark_1
	{
		get {return DefenseDark[1];}
		set {DefenseDark[1] = value;}
	}

	[XmlAttributeAttribute("DefenseDark_2")]
	public int DefenseDark_2
	{
		get {return DefenseDark[2];}
		set {DefenseDark[2] = value;}
	}

	[XmlAttributeAttribute("DefenseDark_3")]
	public int DefenseDark_3
	{
		get {return DefenseDark[3];}
		set {DefenseDark[3] = value;}
	}

	[XmlAttributeAttribute("DefenseDark_4")]
	public int DefenseDark_4
	{
		get {return DefenseDark[4];}
		set {DefenseDark[4] = value;}
	}

	[XmlAttributeAttribute("DefenseDark_5")]
	public int DefenseDark_5
	{
		get {return DefenseDark[5];}
		set {DefenseDark[5] = value;}
	}

	[XmlAttributeAttribute("DefenseDark_6")]
	public int DefenseDark_6
	{
		get {return DefenseDark[6];}
		set {DefenseDark[6] = value;}
	}

	[XmlAttributeAttribute("AttackAttributeGrade")]
	public int AttackAttributeGrade;

	/// <summary>
	/// TooTip, GradeNote and TypeNote are copied verbatim from their attributes. They have no
	/// initializer, so they stay null when an attribute is absent.
	/// </summary>
	[XmlAttributeAttribute("TooTip")]
	public string TooTip;

	[XmlAttributeAttribute("GradeNote")]
	public string GradeNote;
	[XmlAttributeAttribute("TypeNote")]
	public string TypeNote;

	/// <summary>
	/// Backing field for AttackAttributeType, excluded from XML; the property carries the attribute
	/// instead.
	/// </summary>
	[XmlIgnoreAttribute]
	private OptionTypeEnum attackAttributeType;

	/// <summary>
	/// Set only in the AttackAttributeType setter and not serialized, so it is null until a type
	/// has been assigned.
	/// </summary>
	[XmlIgnoreAttribute]
	public string IconID;
}
