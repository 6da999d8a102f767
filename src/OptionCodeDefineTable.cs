/*
 * Maps the OptionCodeDefineTable XML onto OptionCodeDefineData rows and adds lookup by option
 * code.
 */
using System.Xml.Serialization;

[XmlRoot( "OptionCodeDefineTable" )]
public class OptionCodeDefineTable : Table< OptionCodeDefineData >
{
	[XmlArray("OptionCodeDefineTables")]
	[XmlArrayItem("OptionCodeDefine")]
	public OptionCodeDefineData[] OptionCodeList
	{
		get
		{
			return DataList;
		}
		set
		{
			DataList = value;
		}
	}


	public static OptionCodeDefineData GetOptionCode( string OptionCode )
	{
		// Lowercases both codes before comparing, so "ABC" matches a row coded "abc".
		return  m_table.Find( val => val.OptionCode.ToLower().Equals( OptionCode.ToLower() ) );
	}
}
