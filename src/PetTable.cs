/*
 * Forwards PetList to the shared DataList so that Pets/Pet XML elements fill the pet table.
 */
using System.Xml.Serialization;

[XmlRoot("PetTable")]
public class PetTable : Table<PetTableData>
{
	#region UI Data Tabale
	[XmlArray("Pets"), XmlArrayItem("Pet")]
	public PetTableData[] PetList
	{
		get { return DataList; }
		set { DataList = value; }
	}
	#endregion
}
