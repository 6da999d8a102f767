/*
 * Reads rows whose Select_ItemID attribute holds a comma-separated ID list, and parses it into an
 * int array as the attribute is set.
 */
using System.Xml.Serialization;

[XmlRoot("SelectPluckTable")]
public class SelectPluckTable : Table<SelectPluckTableData>
{
	[XmlArray("SelectPlucks")]
	[XmlArrayItem("SelectPluck")]
	public SelectPluckTableData[] SelectPluckTableList
	{
		get{ return DataList; }
		set{ DataList = value; }
	}
}
public class SelectPluckTableData : BaseProperty
{

	/// <summary>  任意アイテム　ID</summary>
	[XmlIgnore]
	public int[] _SelectItemIDs;
	private string _temp;
	[XmlAttribute("Select_ItemID")]
	public string Select_ItemID
	{
		// Returns the original text, so writing the row back produces the same string that was
		// read.
		get { return _temp; }
		set
		{
			_temp = value;
			// For example, "3,5,8" gives {3,5,8}. int.Parse accepts spaces around each number, but
			// an empty piece, as in "3,,8", throws FormatException. The array is rebuilt on each
			// assignment, so it always matches the latest string.
			string[] strArry = value.Split(',');
			_SelectItemIDs = new int[strArry.Length];
			for (int i = 0; i < strArry.Length; i++)
			{
				_SelectItemIDs[i] = int.Parse(strArry[i]);
			}
		}

	}
	[XmlAttribute("Type")]
	public int Type;

}
