/*
 * Root of a LevelTable XML file. GetPropertyFromLevel searches m_table for the row whose Level
 * equals the argument, or returns null.
 */
using System.Xml.Serialization;

[XmlRootAttribute("LevelTable")]
public class LevelTable : Table<LevelTableData>
{
	[XmlArrayAttribute("Levels"), XmlArrayItemAttribute("Level")]
	public LevelTableData[] LevelList
	{
		get { return DataList;  }
		set { DataList = value; }
	}

	static public LevelTableData GetPropertyFromLevel(int level)
	{
		LevelTableData prop = m_table.Find(rhs => rhs.Level == level);

		if (prop == null)
			return null;

		return prop;
	}
}
