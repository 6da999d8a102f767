/// <summary>
/// Reply with an int result and a constellation id.
/// </summary>
public class S2C_Constellation_Open {
    public int result;
    public int constellationID;
}
