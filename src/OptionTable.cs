/*
 * Root of an OptionTable XML file. GetPropertyFromOptionType returns the m_table row with the
 * given OptionType, or null if none has it.
 */
using System.Xml.Serialization;

[XmlRootAttribute("OptionTable")]
public class OptionTable : Table<OptionTableData>
{
	[XmlArrayAttribute("Options"), XmlArrayItemAttribute("Option")]
	public OptionTableData[] OptionList
	{
		get { return DataList;  }
		set { DataList = value; }
	}

	static public OptionTableData GetPropertyFromOptionType(OptionTypeEnum optionType)
	{
		OptionTableData prop = m_table.Find(rhs => rhs.OptionType == optionType);

		if (prop == null)
			return null;

		return prop;
	}
}
