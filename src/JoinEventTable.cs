/*
 * Root of a JoinEventTable XML file. The two static lookups search m_table by GroupID alone, or by
 * GroupID and JoinNO, and return null when no row matches.
 */
using System.Xml.Serialization;

[XmlRootAttribute("JoinEventTable")]
public class JoinEventTable : Table<JoinEventTableData>
{
	[XmlArrayAttribute("JoinEvents"), XmlArrayItemAttribute("JoinEvent")]
	public JoinEventTableData[] JoinEventList
	{
		get { return DataList;  }
		set { DataList = value; }
	}

	static public JoinEventTableData GetPropertyFromGroup(int groupID)
	{
		JoinEventTableData prop = m_table.Find(rhs => rhs.GroupID == groupID);

		if (prop == null)
			return null;

		return prop;
	}

	/// <summary>
	/// Both keys must match, so rows sharing a GroupID are narrowed by JoinNO.
	/// </summary>
	static public JoinEventTableData GetPropertyFromGroup(int groupID, int joinNO)
	{
		JoinEventTableData prop = m_table.Find(
			rhs => (rhs.GroupID == groupID && rhs.JoinNO == joinNO));

		if (prop == null)
			return null;

		return prop;
	}
}
