using System.Xml.Serialization;

/// <summary>
/// Base of every table row: the ID and Name attributes that each table's XML rows carry. Rows are
/// found by ID (and by Name, for keyed tables such as GlobalTable) through Table&lt;T&gt;.
/// </summary>
public class BaseProperty
{
	[XmlAttribute("ID")]
	public int id;

	[XmlAttribute("Name")]
	public string name = string.Empty;

	[XmlIgnore]
	public int ID
	{
		get { return id; }
		set { id = value; }
	}

	[XmlIgnore]
	public string Name
	{
		get { return name; }
		set { name = value; }
	}
}
