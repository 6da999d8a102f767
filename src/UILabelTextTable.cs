/*
 * Root of the UILabelText XML, whose MessageList fills DataList. GetPropertyFromLanguage returns
 * the Korean text of the named message, or null.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRootAttribute("UILabelText")]
public class UILabelTextTable : Table<GameMessage>
{
	[XmlArrayAttribute("InGameMessage"), XmlArrayItemAttribute("GameMessage")]
	public GameMessage[] MessageList
	{
		get { return DataList;  }
		set { DataList = value; }
	}

	// Table에서 UI에 표시될 문자열을 로드한다.
	static public string GetPropertyFromLanguage(string name)
	{
		// The system language appears only in the log message; a found row returns koreanText
		// whatever the language.
		SystemLanguage language = Application.systemLanguage;
		if (name == null)
			return null;

		string s = string.Empty;

		GameMessage prop = m_table.Find(rhs => rhs.name == name);
		s = prop != null ? prop.koreanText : null;

		if (s == null)
		{
			Debug.Log(string.Format("System Msg Language(" + language + ") Not Found : " + name));
			return null;
		}

		return s;
	}
}
