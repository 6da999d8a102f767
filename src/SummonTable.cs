/*
 * Root of a SummonTable XML file; SummonList maps Summons of Summon elements onto DataList.
 */
using System.Xml.Serialization;

[XmlRootAttribute("SummonTable")]
public class SummonTable : Table<SummonTableData>
{
	[XmlArrayAttribute("Summons"), XmlArrayItemAttribute("Summon")]
	public SummonTableData[] SummonList
	{
		get { return DataList;  }
		set { DataList = value; }
	}
}
