/// <summary>
/// A float held as its bits XORed with a key of its own, like SecureInt. It converts implicitly
/// to and from float; Set changes the value in place.
/// </summary>
public class SecureFloat
{
	static System.Random _random = new System.Random();

	int _key;
	int _masked;

	public SecureFloat()
	{
		_key = _random.Next();
		Set(0f);
	}

	public SecureFloat(float value)
	{
		_key = _random.Next();
		Set(value);
	}

	public float Get()
	{
		return System.BitConverter.Int32BitsToSingle(_masked ^ _key);
	}

	public void Set(float value)
	{
		_masked = System.BitConverter.SingleToInt32Bits(value) ^ _key;
	}

	public override string ToString()
	{
		return Get().ToString();
	}

	public static implicit operator float(SecureFloat value)
	{
		return value.Get();
	}

	public static implicit operator SecureFloat(float value)
	{
		return new SecureFloat(value);
	}
}
