/*
 * Reads town rows from Towns/Town XML elements. Each row's PlacePos and PlaceRot attributes list
 * places as space-separated items of comma-separated numbers. The string-array properties parse
 * these into the Unity placePos and placeRot arrays and format them back for output.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("TownTable")]
public class TownTable : Table<TownTableData>
{
	[XmlArray("Towns"), XmlArrayItem("Town")]
	public TownTableData[] TownList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class TownTableData : BaseProperty
{
	[XmlAttribute("BGSceneName")]
	public string BGSceneName = string.Empty;
	
	[XmlAttribute("UIImage")]
	public string UIImage = string.Empty;

	[XmlIgnore]
	public Vector3[] placePos;
	[XmlIgnore]
	public int PlaceCount { get { return ( placePos != null ) ? placePos.Length : 0; } }
	[XmlAttribute("PlacePos")]
	public string[] PlacePos
	{
		// With no positions the getter still returns one "0.00,0.00,0.00" item, so the output
		// always has at least one place.
		get 
		{ 
			string[] temps = null;

			if ( placePos != null && placePos.Length > 0 )
			{
				temps = new string[placePos.Length];
				
				for ( int i = 0; i < placePos.Length; ++i )
				{
					temps[i] = string.Format( CultureInfo.InvariantCulture, "{0:F2},{1:F2},{2:F2}", placePos[i].x, placePos[i].y, placePos[i].z );
				}
			}
			else
			{
				temps = new string[1];
				temps[0] = string.Format( CultureInfo.InvariantCulture, "{0:F2},{1:F2},{2:F2}", 0, 0, 0 );
			}

			return temps;
		}
		set 
		{
			// The array is allocated only while placePos is null, sized to the incoming list:
			// "1,0,2 3,0,4" gives two positions, (1,0,2) and (3,0,4).
			if ( placePos == null && value.Length > 0 )
			{
				placePos = new Vector3[value.Length];
			}

			for ( int i = 0; i < value.Length; ++i )
			{
				string[] temps = value[i].Split( ',' );

				placePos[i].x = float.Parse( temps[0], CultureInfo.InvariantCulture );
				placePos[i].y = float.Parse( temps[1], CultureInfo.InvariantCulture );
				placePos[i].z = float.Parse( temps[2], CultureInfo.InvariantCulture );
			}
		}
	}

	[XmlIgnore]
	public Quaternion[] placeRot;
	[XmlAttribute("PlaceRot")]
	public string[] PlaceRot
	{
		get 
		{ 
			string[] temps = null;

			if ( placeRot != null && placeRot.Length > 0 )
			{
				temps = new string[placeRot.Length];
				
				for ( int i = 0; i < placeRot.Length; ++i )
				{
					temps[i] = string.Format( CultureInfo.InvariantCulture, "{0:F2},{1:F2},{2:F2},{3:F2}", placeRot[i].x, placeRot[i].y, placeRot[i].z, placeRot[i].w);
				}
			}
			else
			{
				temps = new string[1];
				temps[0] = string.Format( CultureInfo.InvariantCulture, "{0:F2},{1:F2},{2:F2},{3:F2}", 0, 0, 0, 0 );
			}

			return temps;
		}
		set 
		{
			// Allocates under the same rule as placePos, and each item supplies four numbers taken
			// as x, y, z and w; the getter's fallback is one all-zero, four-part item.
			if ( placeRot == null && value.Length > 0 )
			{
				placeRot = new Quaternion[value.Length];
			}

			for ( int i = 0; i < value.Length; ++i )
			{
				string[] temps = value[i].Split( ',' );

				placeRot[i].x = float.Parse( temps[0], CultureInfo.InvariantCulture );
				placeRot[i].y = float.Parse( temps[1], CultureInfo.InvariantCulture );
				placeRot[i].z = float.Parse( temps[2], CultureInfo.InvariantCulture );
				placeRot[i].w = float.Parse( temps[3], CultureInfo.InvariantCulture );
			}
		}
	}
}
