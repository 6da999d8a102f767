/*
 * Root of a BundleTable XML file: BundleDataList maps BundleInfo containing Data elements onto the
 * inherited DataList.
 */
using System.Xml.Serialization;

[XmlRootAttribute("BundleTable")]
public class BundleTable : Table<BundleProperty>
{
	[XmlArrayAttribute("BundleInfo"), XmlArrayItemAttribute("Data")]
	public BundleProperty[] BundleDataList
	{
		get { return DataList;  }
		set { DataList = value; }
	}
}
