/// <summary>
/// The request carries a uid, and the reply echoes that uid with a GuardianInfo array.
/// </summary>
public class C2S_Guardian_List {
    public string uid;
}

public class S2C_Guardian_List {
    public enum S2C_GUARDIAN_LIST_RESULT {
        S2C_GUARDIAN_LIST_RESULT_SUCESS = 0,
        S2C_GUARDIAN_LIST_RESULT_ERROR
    }
    public string uid;
    public GuardianInfo[] guardian_list;
}
