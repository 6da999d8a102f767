using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The UI message table, read from InGameMessage as GameMessage elements like InGameSystemMessage.
/// </summary>
[XmlRootAttribute("InGameMessageTable")]
public class InGameMessageTable : Table<GameMessage>
{
	[XmlArrayAttribute("InGameMessage"), XmlArrayItemAttribute("GameMessage")]
	public GameMessage[] MessageList
	{
		get { return DataList; }
		set { DataList = value; }
	}

	// Table에서 UI에 표시될 문자열을 로드한다.
	static public string GetPropertyFromLanguage(string name)
	{
		if (name == null)
			return null;

		// A missing name, or a table not loaded yet, logs an error and returns null.
		GameMessage prop = m_table == null ? null : m_table.Find(rhs => rhs.name == name);
		if (prop == null)
		{
			Debug.LogError("ingamemessage not found" + name);
			return null;
		}

		return prop.koreanText;
	}
}
