/*
 * One row of two quest IDs and an icon name, the last read from the TabIconName attribute.
 */
using System.Xml.Serialization;

public class QuestListTableData : BaseProperty
{
	[XmlAttributeAttribute("StartQuestID")]
	public int StartQuestID;

	[XmlAttributeAttribute("LastQuestID")]
	public int LastQuestID;

	[XmlAttributeAttribute("TabIconName")]
	public string IconName = string.Empty;
}
