/// <summary>
/// Message class with no fields, so it carries no data of its own.
/// </summary>
public class C2S_Constellation_Open {
}
