/// <summary>
/// Challenge start reply carrying a result code, challenge index and auth key string.
/// </summary>
public class S2C_ChallengeStart
{
    public int result;
	public int challengeIdx;
    public string auth_key;
}
