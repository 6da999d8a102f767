/*
 * Root of a QuestListTable XML file; QuestListList maps QuestLists of QuestList elements onto
 * DataList.
 */
using System.Xml.Serialization;

[XmlRootAttribute("QuestListTable")]
public class QuestListTable : Table<QuestListTableData>
{
	[XmlArrayAttribute("QuestLists"), XmlArrayItemAttribute("QuestList")]
	public QuestListTableData[] QuestListList
	{
		get { return DataList;  }
		set { DataList = value; }
	}
}
