/// <summary>
/// C2S_Tutorial and C2S_Tutorial_Skip each carry a scenario step, and S2C_Tutorial packs two ints
/// into one long.
/// </summary>
public class C2S_Tutorial {
    public int scenarioStep;
}

public class S2C_Tutorial {
    /// <summary>
    /// tutorial1 fills the low 32 bits and tutorial2 the high 32 bits. The uint cast stops sign
    /// extension, so -1 sets only its own half. Setters OR into _tutorial, so they can set bits but
    /// never clear them.
    /// </summary>
    public int tutorial1 { set { _tutorial =  _tutorial | (uint)value; } }

    public int tutorial2 { set { _tutorial =  _tutorial | ((long)(uint)value << 32); } }

    public long _tutorial;

    public long tutorial { get { return _tutorial; } }
}

public class C2S_Tutorial_Skip {
    public int scenarioStep;
}
