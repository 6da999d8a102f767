/*
 * Plain message classes: buying a costume by table id, and asking for costume limits by base hero
 * id, whose reply lists table ids with their sell times.
 */
using UnityEngine;

public class C2S_Costume_Buy
{
	public int costume_table_id;
}


public class S2C_Costume_Buy
{
	public int result;
	
}

public class C2S_Costume_Limit
{
	public int base_hero_id;
}

public class S2C_Costume_Limit
{
	public int result;
	public CostumeLimit[] costume_limits;
}

public class CostumeLimit
{
	public int table_id;
	public int sell_time;
}
