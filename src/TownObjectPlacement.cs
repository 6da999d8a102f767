/// <summary>
/// The request and the reply each carry an array of uid and place index pairs.
/// </summary>
public class C2S_TownObjectPlacement {
    public TownObjectPlacement[] objects;
}

public class S2C_TownObjectPlacement {
    public TownObjectPlacement[] objects;
}

public class TownObjectPlacement {
    public int uid;
    public int place_index;
}
