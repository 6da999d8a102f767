/*
 * Holds global settings rows read from GlobalTables/GlobalTable XML elements into the shared
 * DataList, and GetData treats the first row as the global data. PreloadEffect parses the
 * comma-separated StringNote of the "PreloadEffect" row into effect IDs once and caches them in
 * effectIDList. On every call it then asks ResourceManager for each effect's prefab.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("GlobalTable")]
public class GlobalTable : Table<GlobalTableData>
{
	[XmlArray("GlobalTables"), XmlArrayItem("GlobalTable")]
	public GlobalTableData[] GlobalTableList
	{
		get { return DataList; }
		set { DataList = value; }
	}

	/// <summary>
	/// Returns the first row whatever its ID; the logged ID 0 refers to that index.
	/// </summary>
	public static GlobalTableData GetData()
	{
		if(DataList == null)
		{
			UnityEngine.Debug.Log( string.Format( "Not Found GlobalTable Data ID = {0}", 0 ) );
			return null;
		}
		return DataList[0];
	}

	public static EffectID[] effectIDList = null;
	public static void PreloadEffect()
	{
		// Parsing runs only while the cache is null, so later calls reuse the IDs; names match
		// case-insensitively, and "a,b" yields two entries.
		if ( effectIDList == null )
		{
			{
				GlobalTableData tempData = GlobalTable.GetProperty( "PreloadEffect" );
				if ( tempData != null )
				{
					string[] tempEffectList = tempData.StringNote.Split( ',' );
					if ( tempEffectList != null )
					{
						effectIDList = new EffectID[tempEffectList.Length];
						for ( int i = 0; i < tempEffectList.Length; i++ )
						{
							effectIDList[i] = (EffectID)Enum.Parse( typeof( EffectID ), tempEffectList[i] , true);
						}
					}
					tempEffectList = null;
				}
			}
		}
		
		if ( effectIDList != null )
		{
			for ( int i = 0; i < effectIDList.Length; i++ )
			{
				EffectInfo tempInfo = EffectInfoTable.GetPropertyFromEffectID( (EffectID)effectIDList[i] );
				if ( tempInfo != null )
				{
					ResourceManager.Instance.RetrieveObject<UnityEngine.GameObject>( tempInfo.PrefabPath );
				}
			}
		}
	}
}

public class GlobalTableData : BaseProperty
{
	[XmlAttribute("Note")]
	public int Note;

	[XmlAttribute("StringNote")]
	public string StringNote = string.Empty;
}
