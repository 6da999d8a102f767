/*
 * Loads constellation rows from XML and answers static lookups over them. Each
 * ConstellationTableData row is filled attribute by attribute, and assigning either option type
 * also fetches the matching OptionTableData, so those lookups run while the XML is being read. The
 * static helpers work from the base table's loaded rows: a filter by star level, an ID taken from
 * the first row and cached, and a check of the first row's unlock level against the current
 * account level.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("ConstellationTable")]
public class ConstellationTable : Table<ConstellationTableData>
{

	#region GetValueFunc
	
	[XmlArray("Constellations")]
	[XmlArrayItem("Constellation")]
	public ConstellationTableData[] Constellation_TableData
	{
		get{ return DataList; }
		set{ DataList = value; }
	}
	/// <summary>
	/// A value of -1 means not yet computed. The first GetMinTableID call overwrites it, and every
	/// later call returns the stored value.
	/// </summary>
	private static int minID = -1;
	#endregion

	#region PublicFunc
	
	public static List<ConstellationTableData> GetStarLevelList( int level )
	{
		// List.FindAll builds a new list, so callers can change it without touching the table.
		// With no matches it returns an empty list, not null; for example, level 3 with no
		// Star_Level 3 rows gives a count of 0.
		List<ConstellationTableData> constellationTableDataList = m_table.FindAll( val => val.Star_Level == level  );
		
		return constellationTableDataList ;
	}


	public static int GetMinTableID()
	{
		// The value is the ID of whichever row comes first in DataList, and no other row is
		// compared, so the result follows the row order in the XML.
		if (minID < 0)
		{
			// A null DataList, an empty one or a null first row stores 0, and that 0 is cached
			// like any other result.
			if (DataList == null || DataList.Length == 0 || DataList[0] == null)
			{
				minID = 0; //これで召喚される碑石は一個もないはずなので０を返します
			}
			else
			{
					minID = DataList[0].ID;
			}
		}
		return minID;
	}

	/// <summary>おまもり開放レベルを満たしたか</summary>
	/// <returns><c>true</c>, if level setted was opened, <c>false</c> otherwise.</returns>
	public static bool OpenAccountLevelCheck()
	{
		// Reads only the first row's Open_Level. For example, Open_Level 20 with account level 20
		// gives true, and with account level 19 gives false.
		return  m_table[0].Open_Level <= UserInfo.Instance.UserInfoData.accountInfo.level;
	}

	#endregion
}


public class ConstellationTableData : BaseProperty
{
	/// <summary> アイテム開放に必要な上級冒険着レベル </summary>
	[XmlAttribute("Open_Level")]
	public int Open_Level;

	/// <summary>お守り星の階層</summary>
	[XmlAttribute("Star_Level")]
	public int Star_Level;

	/// <summary>お守り星の順番</summary>
	[XmlAttribute("Star_No")]
	public int Star_No;

	/// <summary>召喚されるレート</summary>
	[XmlAttribute("Rate")]
	public int Rate;

	/// <summary>お守りエッセンスのＩＤ</summary>
	[XmlAttribute("EssenceID")]
	public int EssenceID;

	/// <summary>必要なエッセンスの量</summary>
	[XmlAttribute("Essence")]
	public int Essence;

	/// <summary>ゴールド</summary>
	[XmlAttribute("Gold")]
	public int Gold;

	[XmlIgnore]
	private OptionTypeEnum _optionType;

	public OptionTableData OptionData;


	/// <summary>お守りの成長値</summary>
	[XmlAttribute("OptionType")]
	public OptionTypeEnum OptionType
	{
		get { return _optionType;}
		// Every assignment, including the one the XML reader makes for the OptionType attribute,
		// also calls OptionTable.GetPropertyFromOptionType, so OptionData holds whatever that
		// lookup returned at that moment.
		set { _optionType = value; OptionData = OptionTable.GetPropertyFromOptionType(value); }
	}

	/// <summary>付与数値</summary>
	[XmlAttribute("Option_Count")]
	public int Option_Count;


	[XmlIgnore]
	private OptionTypeEnum _add_Option_Type;

	public OptionTableData Add_Option_Data;

	[XmlAttribute("Add_Option_Type")]
	public OptionTypeEnum Add_Option_Type
	{
		get { return _add_Option_Type;}
		// Uses the same pairing: each set of Add_Option_Type refreshes Add_Option_Data.
		set { _add_Option_Type = value; Add_Option_Data = OptionTable.GetPropertyFromOptionType(value); }
	}


	/// <summary>お守りの成長加算値</summary>
	[XmlAttribute("Add_Option_Count")]
	public int Add_Option_Count;

	/// <summary>召喚されるアイコン</summary>
	[XmlAttribute("Simbol_Icon")]
	public string Simbol_Icon;

	/// <summary>星図にある星座画像（１個目の階級でしか読み込まない）</summary>
	[XmlAttribute("Constellation_Image")]
	public string Constellation_Image;

	/// <summary>上位のＩＤ</summary>
	[XmlAttribute("Next_ID")]
	public int Next_ID;

	/// <summary>開放できる条件の文字表示</summary>
	[XmlAttribute("OpenToolTip")]
	public string OpenToolTip;

}
