/// <summary>
/// Message class with no fields, so it carries no data.
/// </summary>
public class C2S_Town_Object_Update
{
}
