/*
 * Two plain data holders. Town_Battle_HeroInfo carries one hero's ids, levels, skill map, guild
 * buffs and six EquipInfo slots. Town_Battle_SomeoneHero_Info groups such heroes under an int town
 * object type.
 */
using System.Collections.Generic;

public class Town_Battle_HeroInfo {
    public int hero_table_id;
    public int hero_costume_table_id;
    public int hero_level;
    public int hero_trans_level;
    public int hero_enchant;
    public int hero_attribute_table_id;
    public Dictionary<int, int> skill_list;
    public GuildBuff[] guildBuff;

    public EquipInfo weaponData;
    public EquipInfo helmatData;
    public EquipInfo armorData;
    public EquipInfo shoseData;
    public EquipInfo necklaceData;
    public EquipInfo ringData;
}

public class Town_Battle_SomeoneHero_Info {
    public int town_object_type;
    public Town_Battle_HeroInfo[] heroes;
}
