/// <summary>
/// An empty request paired with a reply that holds one int, blockTime.
/// </summary>
public class C2S_Town_Check_Attack {
}


public class S2C_Town_Check_Attack {
    public int blockTime;
}
