/*
 * Loads account level rows from XML and answers level queries from them: one level, an inclusive
 * range of levels, and the first level whose castle or plunder flag is 0. The two open-level
 * getters scan DataList once and keep the answer in a static field, so later calls skip the scan.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[XmlRoot("AccountLevelTable")]
public class AccountLevelTable : Table<AccountLevelTableData>
{
    [XmlArray("AccountLevels")]
    [XmlArrayItem("AccountLevel")]
    public AccountLevelTableData[] AccountLevelList
    {
        get { return DataList; }
        set { DataList = value; }
    }

	public static AccountLevelTableData GetAccountLevelData(Int32 Level)
    {
        return m_table.Find(val => val.Level == Level);
    }

    /// <summary>
    /// Both bounds are inclusive, so min 3 and max 5 returns the rows for levels 3, 4 and 5, and
    /// min above max gives an empty array.
    /// </summary>
    public static AccountLevelTableData[] GetAccountLevelList(Int32 min, Int32 max)
    {
        return m_table.FindAll(val => val.Level >= min && val.Level <= max).ToArray();
    }

	/// <summary>
	/// -1 means not yet found, and if no row has CastleOpen 0 the value stays -1, so each call
	/// scans again.
	/// </summary>
	private static Int32 _castleOpenNeedLevel = -1;
	public static Int32 GetCatleOpenNeedLevel()
	{
		// Rows are taken in array order, not sorted by Level, and null rows are skipped. With
		// levels 1, 2 and 3 flagged 1, 1 and 0, the result is 3.
		if (-1 == _castleOpenNeedLevel) {
			for (int i = 0; i < DataList.Length; ++i) {
				if (DataList[i] != null) {
					if (DataList[i].CastleOpen == 0) {
						_castleOpenNeedLevel = DataList[i].Level;
						break;
					}
				}
			}
		}

		return _castleOpenNeedLevel;
	}

	private static Int32 _plunderOpenNeedLevel = -1;
	public static Int32 GetPlunderOpenNeedLevel()
	{
		if (-1 == _plunderOpenNeedLevel) {
			for (int i = 0; i < DataList.Length; ++i) {
				if (DataList[i] != null) {
					if (DataList[i].Plunder == 0) {
						_plunderOpenNeedLevel = DataList[i].Level;
						break;
					}
				}
			}
		}
		
		return _plunderOpenNeedLevel;
	}
}

public class AccountLevelTableData : BaseProperty
{
    [XmlAttribute("Level")]     
    public Int32 Level = 0;

    [XmlAttribute("HeroInventory")] 
    public Int32 HeroInventory = 0;

    [XmlAttribute("ItemInventory")]   
    public Int32 ItemInventory = 0;

    [XmlAttribute("BuffItemSlotCount")]   
    public Int32 BuffItemSlotCount = 0;   //버프 슬롯 사용개수

    [XmlAttribute("GetJewelCount")]  
    public Int32 GetJewelCount = 0;

    [XmlAttribute("GetItemID")]       
    public Int32 GetItemID = 0;

	[XmlAttribute("ToolTip")]
	public string ToolTip = string.Empty;

	[XmlAttribute("LevelIcon")]
	public string LevelIcon = string.Empty;

	[XmlAttribute("Plunder")]         
    public Int32 Plunder = 0;

    [XmlAttribute("CastleOpen")]      
    public Int32 CastleOpen = 0;
}
