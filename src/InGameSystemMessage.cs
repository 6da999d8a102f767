/*
 * Root of the InGameSystemMessage XML, whose MessageList fills the inherited DataList.
 * GetPropertyFromLanguage searches the static m_table by name and returns the Korean text, or
 * null.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRootAttribute("InGameSystemMessage")]
public class InGameSystemMessage : Table<GameSystemMessage>
{
	[XmlArrayAttribute("InGameMessage"), XmlArrayItemAttribute("GameMessage")]
	public GameSystemMessage[] MessageList
	{
		get { return DataList; }
		set { DataList = value; }
	}

	// Table에서 UI에 표시될 문자열을 로드한다.
	static public string GetPropertyFromLanguage(string name)
	{
		if (name == null)
			return null;

		string language = string.Empty;

		// A missing name is logged as an error and returns null. The second Find repeats the same
		// search to read koreanText.
		if (m_table.Find(rhs => rhs.name == name) == null)
		{
			Debug.LogError("ingamesystemmessage not found" + name);
			return null;
		}
		language = m_table.Find(rhs => rhs.name == name).koreanText;

		// Only null reaches here; an empty koreanText is returned as is.
		if (language == null)
		{
			Debug.Log(string.Format("System Msg Not Found : " + name));
			return null;
		}

		return language;
	}
}
