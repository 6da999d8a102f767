
/// <summary>
/// Costume inventory messages: the request is empty and the reply holds CostumeInfo entries.
/// Setting an entry's table_id also fills tableData through
/// Table&lt;CostumeTableData&gt;.GetProperty, while writing _table_id directly skips that lookup.
/// </summary>
public class CostumeInfo
{
	public int uid;
	public int _table_id;
	public int table_id
	{
		get { return _table_id; }
		set
		{
			_table_id = value;
			tableData = Table<CostumeTableData>.GetProperty(_table_id);
		}
	}
	public bool is_equip;
	
	public CostumeTableData tableData;
}


public class C2S_Costume_Inven
{
	
}

public class S2C_Costume_Inven
{
	public CostumeInfo[] costumes;
}
