/*
 * Maps the Position elements inside a ConstellationStarPoss list of a ConstellationStarPosTable
 * XML document onto the rows held in the base DataList.
 */
using System.Xml.Serialization;

[XmlRoot("ConstellationStarPosTable")]
public class ConstellationStarPosTable : Table<ConstellationStarPosTableData>
{
	[XmlArray("ConstellationStarPoss")]
	[XmlArrayItem("Position")]
	public ConstellationStarPosTableData[] Constellation_TableData
	{ 
		get{ return DataList; }
		set{ DataList = value; }
	}
}
