/*
 * Holds tip texts read from XML, one Text attribute per row, stored in the static DataList.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("TipStringTable")]
public class TipStringTable : Table<TipStringTableData>
{
	[XmlArray("TipStrings"), XmlArrayItem("TipString")]
	public TipStringTableData[] TipStringList { get { return DataList; } set { DataList = value; } }
}

public class TipStringTableData : BaseProperty
{
	[XmlAttribute("Text")]
	public string Text = string.Empty;
}
