/*
 * Maps an XML help table onto rows grouped by number, each with an icon, image and last-page
 * value.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("HelpTable")]
public class HelpTable : Table<HelpTableData> 
{
    [XmlArrayAttribute("Helps")]
    [XmlArrayItemAttribute("Help")]
    public HelpTableData[] HelpList
    {
        get { return DataList; }
        set { DataList = value; }
    }

	/// <summary>
	/// Returns null when the shared DataList is null or empty. Otherwise it returns every row whose
	/// Group equals groupNum, which is an empty array when no row matches. The new modifier hides a
	/// base member of the same name.
	/// </summary>
	public static new HelpTableData[] GetCategoryDatasFromGroup(int groupNum)
	{
		HelpTableData[] groupList = null;
		if (Table<HelpTableData>.DataList != null && 0 < Table<HelpTableData>.DataList.Length)
		{
			groupList = Array.FindAll<HelpTableData>(Table<HelpTableData>.DataList, delegate(HelpTableData data) 
				                                       { return data.Group == groupNum; } );
		}
		return groupList;
	}
}

public class HelpTableData : BaseProperty
{
    [XmlAttribute("Group")]     public int Group;
    [XmlAttribute("IconID")]    public string IconID;
	[XmlAttribute("ImageName")] public string ImageName;
	[XmlAttribute("LastPage")]  public int LastPage = 0;
}
