/// <summary>
/// town_object_table_id tells which table the research belongs to.
/// </summary>
public class S2C_Town_Object_Research_Endtime {
    public int research_id;
    public int research_endtime;
    public int town_object_table_id;	//	무슨 테이블 인지 
}
