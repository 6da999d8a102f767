/// <summary>
/// Reply with a start result and a target's town data, including objects, defence record,
/// guardians, levels, rank, grade and an auth key. Assigning town_objects also sets castleLevel
/// from the first castle-type object's table Grade.
/// </summary>
public class S2C_Town_Battle_Start {
    public int town_battle_start_result;
    public string uid;
    public string nickname;
    public int town_table_id;

    public TownObjectInfo[] _town_objects;
    public TownObjectInfo[] town_objects {
        get { return _town_objects; }
        // The value and each scanned entry's tableData must be non-null. With no castle present,
        // castleLevel keeps its previous value, which is 0 by default. For example, a castle row
        // with Grade 5 gives a castleLevel of 5.
        set {
            _town_objects = value;
            for( int i=0; i<_town_objects.Length; ++i ) {
                if( _town_objects[i].tableData.TownObjectType == TownObjectTypeEnum.kCastle) {
                    this.castleLevel = _town_objects[i].tableData.Grade;
                    break;
                }
            }
        }
    }

    public int defence_win_count;
    public int defence_lose_count;
    public GuardianInfo[] guardian_list;
    public int account_level;
    public int main_hero_tid;
    public int townbattle_rank;
    public int townbattle_grade;
    public string auth_key;
    public int castleLevel;
}
