/*
 * Maps a GachaInfoTable XML document onto gacha rows in the inherited DataList, one per GachaInfo
 * element. Season dates and times, button slots, store IDs and button texts are read as plain
 * attributes. The comma-separated SeasonHeroID attribute becomes a list of hero IDs only on first
 * access to SeasonHeroList.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;

[XmlRoot("GachaInfoTable")]
public class GachaInfoTable : Table<GachaInfoTableData>
{
	[XmlArray("GachaInfos")]
	[XmlArrayItem("GachaInfo")]
	public GachaInfoTableData[] GachaInfoTableList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class GachaInfoTableData : BaseProperty
{
	[XmlAttribute("GachaTitle")]
	public string GachaTitle;
	
	[XmlAttribute("GachaType")]
	public int GachaType;
	
	[XmlAttribute("GachaSlotGroup")]
	public int GachaSlotGroup;
	
	[XmlAttribute("Banner")]
	public string Banner;
	
	[XmlAttribute("SeasonStartDate")]
	public int SeasonStartDate;
	
	[XmlAttribute("SeasonStartTime")]
	public int SeasonStartTime;
	
	[XmlAttribute("SeasonEndDate")]
	public int SeasonEndDate;
	
	[XmlAttribute("SeasonEndTime")]
	public int SeasonEndTime;
	
	[XmlAttribute("ButtonSlotCount")]
	public int ButtonSlotCount;
	
	[XmlAttribute("StoreID1")]
	public int StoreID1;
	
	[XmlAttribute("StoreID2")]
	public int StoreID2;
	
	[XmlAttribute("ButtonText1")]
	public string ButtonText1;
	
	[XmlAttribute("ButtonText2")]
	public string ButtonText2;
	
	[XmlAttribute("Free_ResetTimeView")]
	public int Free_ResetTimeView;

	[XmlAttribute("SeasonHeroID")]
	public string SeasonHeroID;

	[XmlIgnore]
	private List<int> _seasonHeroList = null;

	/// <summary>
	/// Parses once and caches, so later changes to SeasonHeroID are not reflected. A null or empty
	/// attribute yields an empty list, never null.
	/// </summary>
	public List<int> SeasonHeroList
	{
		get
		{
			if (_seasonHeroList == null)
			{
				_seasonHeroList = new List<int>();

				if(string.IsNullOrEmpty(SeasonHeroID) == false)
				{
					string[] strNums = SeasonHeroID.Split(',');

					if(strNums != null && strNums.Length > 0)
					{
						int seasonHeroID = 0;

						for (int i = 0; i < strNums.Length; i++)
						{
							// A failed parse leaves seasonHeroID at 0, and the check below drops
							// it along with negatives. For "101,abc,0,205" the list is 101 and
							// 205.
							int.TryParse(strNums[i], out seasonHeroID);

							if (seasonHeroID > 0)
							{
								_seasonHeroList.Add(seasonHeroID);
							}
						}
					}
				}
			}

			return _seasonHeroList;
		}
	}
}
