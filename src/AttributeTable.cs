/*
 * Root of an AttributeTable XML file: AttributeList exposes the inherited DataList as Attributes
 * containing Attribute elements.
 */
using System;
using System.Xml.Serialization;

[XmlRootAttribute("AttributeTable")]
public class AttributeTable : Table<AttributeTableData>
{
	[XmlArrayItemAttribute("Attribute"), XmlArrayAttribute("Attributes")]
	public AttributeTableData[] AttributeList
	{
		get { return DataList;  }
		set { DataList = value; }
	}
}
