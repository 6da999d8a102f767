/// <summary>
/// Carries an int array, named uid, of object ids.
/// </summary>
public class C2S_Town_Object_SavePoint
{
    public int[] uid;
}
