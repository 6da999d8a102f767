/*
 * Reads quest monster rows from QuestMonsters/QuestMonster XML elements. Spawn position and
 * rotation arrive as comma-separated text; string properties parse them into Unity creationPos and
 * creationRotate values and format them back with two decimals.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("QuestMonsterTable")]
public class QuestMonsterTable : Table<QuestMonsterTableData>
{
	[XmlArray("QuestMonsters"), XmlArrayItem("QuestMonster")]
	public QuestMonsterTableData[] QuestMonsterList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class QuestMonsterTableData : BaseProperty
{
	[XmlAttribute("MonsterTableDataCode")]
	public int MonsterTableDataCode;

	[XmlIgnore]
	public Vector3 creationPos;
	[XmlAttribute("CreationPos")]
	public string CreationPos
	{
		get { return string.Format( CultureInfo.InvariantCulture, "{0:F2},{1:F2},{2:F2}", creationPos.x, creationPos.y, creationPos.z ); }
		// Parses x, y and z with the invariant culture, so "1.5,0,-2" gives (1.5, 0, -2) under any
		// device locale; the getter writes it back as "1.50,0.00,-2.00".
		set 
		{ 
			string[] temp = value.Split( ',' );

			creationPos.x = float.Parse( temp[0], CultureInfo.InvariantCulture );
			creationPos.y = float.Parse( temp[1], CultureInfo.InvariantCulture );
			creationPos.z = float.Parse( temp[2], CultureInfo.InvariantCulture );
		}
	}

	[XmlIgnore]
	public Quaternion creationRotate;
	[XmlAttribute("CreationRotate")]
	public string CreationRotate
	{
		get { return string.Format( CultureInfo.InvariantCulture, "{0:F2},{1:F2},{2:F2},{3:F2}", creationRotate.x, creationRotate.y, creationRotate.z, creationRotate.w ); }
		// Uses the same scheme with four parts, taken in x, y, z, w order.
		set 
		{ 
			string[] temp = value.Split( ',' );

			creationRotate.x = float.Parse( temp[0], CultureInfo.InvariantCulture );
			creationRotate.y = float.Parse( temp[1], CultureInfo.InvariantCulture );
			creationRotate.z = float.Parse( temp[2], CultureInfo.InvariantCulture );
			creationRotate.w = float.Parse( temp[3], CultureInfo.InvariantCulture );
		}
	}

	[XmlAttribute("AppearType")]
	public AppearTypeEnum AppearType;

	/// <summary>
	/// XmlSerializer reads an array attribute as a space-separated list, so "3 5" gives {3, 5}.
	/// </summary>
	[XmlAttribute("AppearNote")]
	public int[] AppearNote;

	[XmlAttribute("AppearDelay")]
	public int AppearDelay;

	/// <summary>
	/// The defaults of 1 for Step and -1 for GroupID hold when the attribute is absent.
	/// </summary>
	[XmlAttribute("Step")]
	public int Step = 1;

	[XmlAttribute("GroupID")]
	public int GroupID = -1;
}
