/*
 * Maps hero collection book rows from HeroCollectionBooks/HeroCollection XML elements, and the
 * CharacterID setter parses each row's character list into _CharacterID. GetGroupType searches
 * those lists to find the GroupType of the row that contains a given character.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("HeroCollectionBookTable")]
public class HeroCollectionBookTable : Table<HeroCollectionBookTableData>
{
	[XmlArray("HeroCollectionBooks"), XmlArrayItem("HeroCollection")]
	public HeroCollectionBookTableData[] HeroCollectionList
	{
		get { return DataList; }
		set { DataList = value; }
	}

	/// <summary>
	/// Scans rows in order and returns the GroupType of the first row that lists id, or -1 when
	/// none does; rows without a CharacterID attribute keep a null list and are skipped.
	/// </summary>
	public static int GetGroupType(int id)
	{
		int tempIndex = -1;

		for(int i = 0; i < m_table.Count; ++i)
		{
			if(m_table[i]._CharacterID == null)
				continue;
			for(int j = 0; j < m_table[i]._CharacterID.Length; ++j)
			{
				if(id == m_table[i]._CharacterID[j])
				{
					tempIndex = m_table[i].GroupType;
					return tempIndex;
				}
			}
		}

		return tempIndex;
	}
}

public class HeroCollectionBookTableData : BaseProperty
{
	[XmlAttribute("MaxCount")]
	public int MaxCount;

	[XmlAttribute("GetItem")]
	public int GetItem;

	[XmlAttribute("GroupType")]
	public int GroupType;			// 그룹의 타입이 1이면 루카스 외.1그룹 2이면 세바스찬 외.1그룹..

	[XmlAttribute("SubName")]
	public string SubName;

	[XmlAttribute("SubGroupType")]
	public int SubGroupType;

	[XmlIgnore]
	public int[] _CharacterID;
	private string _temp;
	[XmlAttribute("CharacterID")]
	public string CharacterID
	{
		get{	return _temp;}
		// Keeps the raw text for the getter and parses each comma-separated part as an int, so
		// "12,15" gives {12, 15}.
		set 
		{
			_temp = value;
			string[] tempstr = value.Split(',');
			int length = tempstr.Length;
			_CharacterID = new int[length];
			
			for( int i=0; i<length; ++i)
			{
				_CharacterID[i] = int.Parse (tempstr[i]);
			}
		}
	}

	[XmlAttribute("Offset_Y")]
	public int Offset_Y;
	[XmlAttribute("UIScale")]
	public int UIScale;
}
