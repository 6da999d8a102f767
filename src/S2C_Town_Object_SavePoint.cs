using System.Collections.Generic;

/// <summary>
/// Reply holding one save_point dictionary.
/// </summary>
public class S2C_Town_Object_SavePoint
{
    public Dictionary<int, int> save_point;//<Town_object_id, savePoint>;
}
