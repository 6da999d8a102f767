/*
 * Reads pet collection rows from PetCollections/PetCollection XML elements into DataList, and each
 * row's CharacterID text is parsed into the _CharacterID integer array.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("PetCollectionTable")]
public class PetCollectionTable : Table<PetCollectionTableData>
{
	[XmlArray("PetCollections"), XmlArrayItem("PetCollection")]
	public PetCollectionTableData[] PetCollectionList
	{
		get { return DataList; }
		set { DataList = value; }
	}	
}

public class PetCollectionTableData : BaseProperty
{
	[XmlAttribute("MaxCount")]
	public int MaxCount;

	[XmlAttribute("GetItem")]
	public int GetItem;

	[XmlIgnore]
	public int[] _CharacterID;
	private string _temp;
	[XmlAttribute("CharacterID")]
	public string CharacterID
	{
		get{	return _temp;}
		// Stores the raw text for the getter, then splits on commas and parses each part, so "4,9"
		// becomes {4, 9}.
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
}
