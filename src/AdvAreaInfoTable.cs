/*
 * Describes how the XML area info document maps onto AdvAreaInfoTableData rows held in the shared
 * Table storage.
 */
using System.Xml.Serialization;

[XmlRoot( "AdvAreaInfoTable" )]
public class AdvAreaInfoTable : Table< AdvAreaInfoTableData >
{
	[XmlArray("AdvAreaInfos")]
	[XmlArrayItem("AdvAreaInfo")]
	public AdvAreaInfoTableData[] AdvAreaList
	{
		get
		{
			return DataList;
		}
		set
		{
			DataList = value;
		}
	}
}


public class AdvAreaInfoTableData : BaseProperty
{
	[XmlAttribute( "AreaIcon" )]
	public string	AreaIcon = string.Empty;
	
	[XmlAttribute( "Attribute" )]
	public int		Attribute;
	
	[XmlAttribute( "MapIcon" )]
	public string	MapIcon = string.Empty;
	
	/// <summary>
	/// Unlike the other strings here, BossImage has no initializer, so it stays null when the
	/// attribute is absent.
	/// </summary>
	[XmlAttribute( "BossImage" )]
	public string	BossImage;

	[XmlAttribute( "OpenHardText" )]
	public string	OpenHardText = string.Empty;
	
	[XmlAttribute( "OpenHellText" )]
	public string	OpenHellText = string.Empty;

}
