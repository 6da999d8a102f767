/*
 * Reads hero promotion rows from HeroUps/HeroUp XML elements. Each row spreads its required item
 * numbers and tooltip IDs over numbered attributes, and properties copy these into the UseItemNO
 * and ToolTip arrays so callers can loop over them by index.
 */
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("HeroUpTable")]
public class HeroUpTable : Table<HeroUpTableData>
{
	[XmlArray("HeroUps"), XmlArrayItem("HeroUp")]
	public HeroUpTableData[] HeroUpList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

// 영웅의 승급은 인텐시티 방식임. 필요재료가 고정
// base의 UnitName과 UnitHead는 필요재료 이미지.
public class HeroUpTableData : BaseProperty
{
	[XmlAttribute("MainStep")]
	public int MainStep;	
	[XmlAttribute("UseItemID")]
	public int UseItemID;

	/// <summary>
	/// Has five slots, one per UseItemNO_n attribute, with n = index + 1. The initializer runs in
	/// the constructor, so the array exists before XmlSerializer calls the setters, and an absent
	/// attribute leaves its slot at 0.
	/// </summary>
	[XmlIgnore]
	public int[] UseItemNO = new int[5];
	[XmlAttribute("UseItemNO_1")]
	public int UseItemNO_1
	{
		get{	return UseItemNO[0];}
		set { UseItemNO[0] = value; }
	}
	[XmlAttribute("UseItemNO_2")]
	public int UseItemNO_2
	{
		get{	return UseItemNO[1];}
		set { UseItemNO[1] = value; }
	}
	[XmlAttribute("UseItemNO_3")]
	public int UseItemNO_3
	{
		get{	return UseItemNO[2];}
		set { UseItemNO[2] = value; }
	}
	[XmlAttribute("UseItemNO_4")]
	public int UseItemNO_4
	{
		get{	return UseItemNO[3];}
		set { UseItemNO[3] = value; }
	}
	[XmlAttribute("UseItemNO_5")]
	public int UseItemNO_5
	{
		get{	return UseItemNO[4];}
		set { UseItemNO[4] = value; }
	}

	/// <summary>
	/// Has seven slots filled the same way from ToolTip_1 to ToolTip_7; ToolTip_3, for example,
	/// reads and writes index 2.
	/// </summary>
	[XmlIgnore]
	public int[] ToolTip = new int[7];	
	[XmlAttribute("ToolTip_1")]
	public int ToolTip_1
	{
		get { return ToolTip[0]; }
		set { ToolTip[0] = value; }
	}
	[XmlAttribute("ToolTip_2")]
	public int ToolTip_2
	{
		get { return ToolTip[1]; }
		set { ToolTip[1] = value; }
	}
	[XmlAttribute("ToolTip_3")]
	public int ToolTip_3
	{
		get { return ToolTip[2]; }
		set { ToolTip[2] = value; }
	}
	[XmlAttribute("ToolTip_4")]
	public int ToolTip_4
	{
		get { return ToolTip[3]; }
		set { ToolTip[3] = value; }
	}
	[XmlAttribute("ToolTip_5")]
	public int ToolTip_5
	{
		get { return ToolTip[4]; }
		set { ToolTip[4] = value; }
	}
	[XmlAttribute("ToolTip_6")]
	public int ToolTip_6
	{
		get { return ToolTip[5]; }
		set { ToolTip[5] = value; }
	}
	[XmlAttribute("ToolTip_7")]
	public int ToolTip_7
	{
		get { return ToolTip[6]; }
		set { ToolTip[6] = value; }
	}
}
